// The host's part: starts the plug-in as the game's loader does, then plays the first frames of the
// character's run with a scripted input, printing what happens to the character.
using System;
using System.IO;
using System.Reflection;
using BepInEx;
using UnityEngine;

// Registers the mod folder's full path as active before the plug-in is loaded and the game is
// initialised.
ModManager.ActiveMods.Add(Path.GetFullPath("mod"));
// LoadPlugins creates each [BepInPlugin] class in QuirrelCat.dll that derives from BaseUnityPlugin
// and calls its OnEnable, all before any game object below exists.
Chainloader.LoadPlugins(Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "QuirrelCat.dll")));
RainWorld rainWorld = new RainWorld();
rainWorld.OnModsInit();
RainWorldGame game = new RainWorldGame(rainWorld, new SlugcatStats.Name("selroza.quirrelcat"), 0, 1, "SU_C01");
Player player = (Player)game.Players[0].realizedCreature;
Console.WriteLine($"Cycle {game.GetStorySession.saveState.cycleNumber} starts with a pre-cycle: {game.world.rainCycle.preTimer > 0}");

// held and animation keep the last printed values, so the loop prints only on a change.
string held = "nothing";
Player.AnimationIndex animation = player.animation;
for (int frame = 1; frame <= 40; frame++)
{
    // A dash to the right on frame 25, then down-right with pickup held from frame 30: a roll.
    player.input[0] = new Player.InputPackage(frame == 25 || frame >= 30 ? 1 : 0, frame >= 30 ? -1 : 0, frame == 25, frame == 25 || frame >= 30);
    // Taken before Update, so the distance checked below is the movement over this one frame.
    Vector2 before = player.mainBodyChunk.pos;
    game.Update();
    string where = $"in {player.room.abstractRoom.name} at {player.mainBodyChunk.pos}";
    string holds = player.grasps[0]?.grabbed is VultureMask mask ? $"a vulture mask of type {mask.maskGfx.maskType}" : "nothing";
    if (holds != held)
    {
        Console.WriteLine($"Frame {frame} (fade {game.manager.fadeToBlack:0.00}): player 0 holds {holds} {where}");
        held = holds;
    }
    // A move of over 20 units in one frame is reported as a dash; for example, going from (100,
    // 50) to (130, 50) prints 30.0.
    if (Vector2.Distance(before, player.mainBodyChunk.pos) > 20f)
    {
        Console.WriteLine($"Frame {frame}: player 0 dashed {Vector2.Distance(before, player.mainBodyChunk.pos):0.0} {where}");
    }
    if (player.animation != animation)
    {
        Console.WriteLine($"Frame {frame}: player 0's animation is {player.animation} {where}");
        animation = player.animation;
    }
}

RoomCamera.SpriteLeaser leaser = game.cameras[0].spriteLeasers[player.graphicsModule];
// The last sprite is cast to TriangleMesh and printed as the tail crust, and the second-to-last is
// printed as the hood.
TriangleMesh crust = (TriangleMesh)leaser.sprites[^1];
Console.WriteLine($"Player 0 is drawn with {leaser.sprites.Length} sprites: hood {leaser.sprites[^2].element.name}, tail crust of {crust.vertices.Length} vertices ({crust.element.name})");
// Assumes a vulture mask is still held after frame 40; otherwise the cast or grasp access throws.
VultureMask held0 = (VultureMask)player.grasps[0].grabbed;
FSprite maskSprite = game.cameras[0].spriteLeasers[held0].sprites[0];
Console.WriteLine($"Its mask is {held0.maskGfx.maskType}, drawn in {(maskSprite.color.Equals(Color.white) ? "white" : "colour")}");
