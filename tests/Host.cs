/*
 * Drives the game for all test classes. Start loads the plug-in and initialises mods the first
 * time it is called. On every call it resets the mod flags and replaces the setup values, so
 * earlier tests leave no trace. Frames advances a game by calling Update, Mask realises a vulture
 * mask with an optional sprite override, and Input writes the player's current input. The state is
 * static and shared by every test class, which is why parallel test runs are switched off in this
 * file.
 */
using System.IO;
using BepInEx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuirrelCat.Tests
{
    // The host's part for the tests: the plug-in is started once per process as the game starts
    // it, and each test gets a fresh story game with the game's settings reset.
    public static class Host
    {
        /// <summary>
        /// Null until the first Start; it is also the guard that keeps plug-in loading and mod
        /// initialisation to one run per process.
        /// </summary>
        public static RainWorld rainWorld;
        /// <summary>
        /// Captured before OnModsInit so StartTests can show that the QuirrelMask type only appears
        /// once mods are initialised.
        /// </summary>
        public static VultureMask.MaskType maskTypeBeforeModsInit;

        public static void Start()
        {
            // These flags are reset before the early return, so every Game call starts from the
            // same settings even if an earlier test changed them.
            ModManager.MSC = false;
            ModManager.MMF = false;
            ModManager.CoopAvailable = false;
            MoreSlugcats.MMF.cfgKeyItemTracking.Value = false;
            if (rainWorld != null)
            {
                // A fresh SetupValues drops any setup changes left by a previous test's game.
                rainWorld.setup = new RainWorldGame.SetupValues();
                return;
            }
            string dir = System.AppContext.BaseDirectory;
            // Walks up from the test binary's folder until one contains mod/slugbase; if none
            // does, Path.GetDirectoryName eventually returns null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(dir, "mod", "slugbase")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            ModManager.ActiveMods.Add(Path.Combine(dir, "mod"));
            // The plug-in is loaded before the mask below is built and before OnModsInit, so
            // maskTypeBeforeModsInit records the state between these two steps.
            Chainloader.LoadPlugins(typeof(Plugin.Plugin).Assembly);
            maskTypeBeforeModsInit = Mask(null, "QuirrelMask").maskGfx.maskType;
            rainWorld = new RainWorld();
            rainWorld.OnModsInit();
        }

        public static RainWorldGame Game(string character = "selroza.quirrelcat", int cycle = 0, int players = 1, string room = "SU_C01")
        {
            Start();
            // The defaults give the mod's character on cycle 0, the run-start case, with one
            // player in SU_C01.
            return new RainWorldGame(rainWorld, new SlugcatStats.Name(character), cycle, players, room);
        }

        public static Player Player(RainWorldGame game, int number = 0) => game.Players[number].realizedCreature as Player;

        public static void Frames(RainWorldGame game, int count)
        {
            for (int i = 0; i < count; i++)
            {
                game.Update();
            }
        }

        // A realized vulture mask in the room, or unplaced without one.
        public static VultureMask Mask(Room room, string spriteOverride = "")
        {
            // Tile (20, 10) of the room; without a room the default coordinate leaves the mask
            // unplaced.
            WorldCoordinate pos = room == null ? default : new WorldCoordinate(room.abstractRoom.index, 20, 10, -1);
            var abs = new VultureMask.AbstractVultureMask(room?.world, null, pos, default, 0, false, false, spriteOverride);
            // Realize creates the physical object; PlaceInRoom is still needed for the mask to
            // join the room's update list.
            abs.Realize();
            if (room != null)
            {
                abs.realizedObject.PlaceInRoom(room);
            }
            return abs.realizedObject as VultureMask;
        }

        public static void Input(Player player, int x, int y, bool jmp = false, bool pckp = false)
        {
            // Only slot 0, the current frame's input, is written.
            player.input[0] = new Player.InputPackage(x, y, jmp, pckp);
        }
    }
}
