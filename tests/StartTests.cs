/*
 * Checks plug-in start and the run start. The plug-in loads, its hooks only take effect at
 * OnModsInit, and they do not stack when it runs again. On a cycle-0 game the character gets a
 * forced precycle and a cleared subregion prompt. On the second frame player 0 receives a
 * QuirrelMask that follows it into other rooms. Later cycles, other characters and co-op players
 * after player 0 get none of this.
 */
using System.Linq;
using BepInEx;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class StartTests
    {
        [Fact]
        public void PluginStartsAndItsModulesHookAtModsInit()
        {
            Start();
            Assert.Contains(Chainloader.Plugins, p => p is Plugin.Plugin);
            // Before OnModsInit the mask type was still NORMAL; afterwards the same override
            // yields QUIRREL.
            Assert.Equal(VultureMask.MaskType.NORMAL, maskTypeBeforeModsInit);
            Assert.Equal("QUIRREL", Mask(null, "QuirrelMask").maskGfx.maskType.value);
            // Mods initialised again, as when they are reapplied, hook nothing twice.
            rainWorld.OnModsInit();
            RainWorldGame game = Game();
            Frames(game, 2);
            // One mask in the room and 14 player sprites (the game's 12 plus hood and crust) show
            // that no hook ran twice.
            Assert.Single(Player(game).room.updateList.OfType<VultureMask>());
            Assert.Equal(14, game.cameras[0].spriteLeasers[Player(game).graphicsModule].sprites.Length);
        }

        [Fact]
        public void RunStartForcesPrecycleAndHandsPlayerZeroTheMaskOnFadeIn()
        {
            RainWorldGame game = Game();
            // forcePrecycles stays false in the setup; the precycle applies to this run only,
            // shown by a positive preTimer, while a cycle-1 game with the same setup has none.
            Assert.False(rainWorld.setup.forcePrecycles);
            Assert.True(game.world.rainCycle.preTimer > 0);
            Assert.Equal(0, new RainWorldGame(rainWorld, game.StoryCharacter, 1, 1, "SU_C01").world.rainCycle.preTimer);
            Player player = Player(game);
            // The counter is set to 30 so the test can see the first frame reset it to 0.
            game.cameras[0].hud.textPrompt.subregionTracker.counter = 30;
            Frames(game, 1);
            Assert.Equal(0, game.cameras[0].hud.textPrompt.subregionTracker.counter);
            // The mask arrives on the second frame, not the first.
            Assert.Null(player.grasps[0]);
            Frames(game, 1);
            var mask = Assert.IsType<VultureMask>(player.grasps[0].grabbed);
            Assert.Equal("QuirrelMask", (mask.abstractPhysicalObject as VultureMask.AbstractVultureMask).spriteOverride);
            Assert.Equal("QUIRREL", mask.maskGfx.maskType.value);
            // No object of type QuirrelStart remains in the room after the hand-over.
            Assert.DoesNotContain(player.room.updateList, o => o.GetType().Name == "QuirrelStart");
            Room next = game.world.ActivateRoom(game.world.GetAbstractRoom("SU_A22"));
            // Activating the next room and running frames must neither drop the mask nor spawn
            // another one there.
            Frames(game, 2);
            Assert.Same(mask, player.grasps[0].grabbed);
            Assert.Empty(next.updateList.OfType<VultureMask>());
        }

        [Theory]
        [InlineData("selroza.quirrelcat", 1)]
        [InlineData("White", 0)]
        public void NoRunStartOnLaterCycleOrForAnotherCharacter(string character, int cycle)
        {
            RainWorldGame game = Game(character, cycle);
            Frames(game, 5);
            Assert.False(rainWorld.setup.forcePrecycles);
            Assert.Equal(0, game.world.rainCycle.preTimer);
            Assert.Null(Player(game).grasps[0]);
        }

        [Fact]
        public void InCoopOnlyPlayerZeroGetsAMask()
        {
            ModManager.CoopAvailable = true;
            RainWorldGame game = Game(players: 2);
            // After three frames only player 0 holds a mask, and the room contains exactly one.
            Frames(game, 3);
            Assert.IsType<VultureMask>(Player(game, 0).grasps[0].grabbed);
            Assert.All(Player(game, 1).grasps, g => Assert.Null(g));
            Assert.Single(Player(game).room.updateList.OfType<VultureMask>());
        }
    }
}
