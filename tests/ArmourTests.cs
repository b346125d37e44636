/*
 * Checks the character's armour through whole-game scenarios. Each test builds a fresh story game
 * through Host and runs a few frames so player 0 holds the run-start mask. It then spears, hits or
 * explodes the player and checks health, stun, the mask's donned value, the sparks spawned and the
 * sound lines written to the console. Spear and Hit are the two probes: Spear reports whether a
 * new spear lodged, and Hit captures the console while one Violence call runs. Mod flags a test
 * sets after calling Game only last for that test, because Start resets them on every Game call.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Selroza.QuirrelCat.code.Quirrel;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class ArmourTests
    {
        // Player 0 after run start: on cycle 0 it holds the mask it is handed.
        static Player Armoured(out VultureMask mask, int cycle = 0)
        {
            RainWorldGame game = Game(cycle: cycle);
            // Two frames are needed because the mask is handed over on the second update of a
            // cycle-0 run, as StartTests shows; after one frame grasps[0] would still be empty.
            Frames(game, 2);
            Player p = Player(game);
            // On a cycle above 0 no mask is handed, so the null-conditional access and the as-cast
            // leave mask null instead of throwing.
            mask = p.grasps[0]?.grabbed as VultureMask;
            return p;
        }

        static bool Spear(Player p)
        {
            // A bare spear with no world, room or position is enough, since only the result of one
            // HitSomething call is inspected.
            var spear = new Spear(new AbstractPhysicalObject(null, AbstractPhysicalObject.AbstractObjectType.Spear, null, default, default), null);
            spear.HitSomething(new SharedPhysics.CollisionResult(p, p.mainBodyChunk, null, true, default), false);
            // stuckInObject equal to p means the spear lodged in the player; false is read as the
            // armour having deflected it.
            return spear.stuckInObject == p;
        }

        // A hit of 1 damage and 30 stun, momentum 2 to the right; gives the console lines (sounds).
        static string Hit(Player p, Creature.DamageType type)
        {
            var log = new StringWriter();
            TextWriter console = Console.Out;
            // Console.Out is swapped so the sound lines written during Violence can be read back;
            // the finally block restores it even if Violence throws, otherwise later tests would
            // keep writing into this StringWriter.
            Console.SetOut(log);
            try
            {
                p.Violence(null, new Vector2(2f, 0f), p.mainBodyChunk, null, type, 1f, 30f);
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        [Fact]
        public void SpearNeitherSticksInNorAddsItsBonusToTheArmoured()
        {
            Player p = Armoured(out _);
            Assert.False(Spear(p));
            // Stun does not remove the armour against spears, unlike the Violence case in
            // UnconsciousArmouredTakesTheHit, where stun 5 makes the hit land.
            p.stun = 5;
            Assert.False(Spear(p));
            // Health still at 1 shows that neither spear added its bonus damage.
            Assert.Equal(1f, p.health);
        }

        [Fact]
        public void ArmouredHitDonsTheMaskAndBlocksWithSparks()
        {
            Player p = Armoured(out VultureMask mask);
            Assert.Contains("Sound Spear_Bounce_Off_Creauture_Shell", Hit(p, Creature.DamageType.Stab));
            Assert.Equal(1f, mask.donned);
            Assert.Equal(1f, p.health);
            Assert.Equal(0, p.stun);
            // One blocked hit is expected to leave a block count of 2.
            Assert.Equal(2, p.Quirrels().blockCount);
            // The block adds ten sparks to the room's update list.
            Assert.Equal(10, p.room.updateList.OfType<Spark>().Count());
        }

        [Fact]
        public void MaskIsNotDroppedWhileLeftOrRightIsHeld()
        {
            Player p = Armoured(out VultureMask mask);
            // Holding right (x = 1) makes ReleaseGrasp keep the mask; once input is back to
            // neutral, the same call empties the hand.
            Input(p, 1, 0);
            p.ReleaseGrasp(0);
            Assert.Same(mask, p.grasps[0].grabbed);
            Input(p, 0, 0);
            p.ReleaseGrasp(0);
            Assert.Null(p.grasps[0]);
        }

        [Fact]
        public void HeldMaskBecomesAPersistentTracker()
        {
            RainWorldGame game = Game();
            // MMF and its key-item tracking option are both needed; NoTrackerWithTrackingOff shows
            // MMF alone adds no tracker.
            ModManager.MMF = true;
            MoreSlugcats.MMF.cfgKeyItemTracking.Value = true;
            // An extra QuirrelMask lies in the room but is not held, so it must not get a tracker;
            // Assert.Single fails if it does.
            Mask(Player(game).room, "QuirrelMask");
            Frames(game, 3);
            Assert.Same(Player(game).grasps[0].grabbed.abstractPhysicalObject, Assert.Single(game.GetStorySession.persistentTrackers));
        }

        [Fact]
        public void LizardFearsTheOrdinaryMaskOnly()
        {
            Player p = Armoured(out _);
            // A bare LizardAI, used only through its relationship-tracker interface.
            IUseARelationshipTracker ai = new LizardAI();
            Assert.Equal(CreatureTemplate.Relationship.Eats, ai.UpdateDynamicRelationship(p));
            // Handing the player an ordinary mask (no sprite override) turns Eats into Afraid,
            // while the Quirrel mask held since run start leaves it at Eats.
            p.SlugcatGrab(Mask(p.room), 0);
            Assert.Equal(CreatureTemplate.Relationship.Afraid, ai.UpdateDynamicRelationship(p));
        }

        [Fact]
        public void UnconsciousArmouredTakesTheHit()
        {
            Player p = Armoured(out VultureMask mask);
            // With stun above zero the player counts as unconscious: no block sound, full damage,
            // and the mask stays undonned.
            p.stun = 5;
            Assert.DoesNotContain("Sound", Hit(p, Creature.DamageType.Blunt));
            Assert.Equal(0f, p.health);
            Assert.Equal(0f, mask.donned);
        }

        [Fact]
        public void ExplosionFlingsTheMaskUnlessLeftIsHeld()
        {
            Player p = Armoured(out VultureMask mask);
            // An explosion knocks the mask out of the hand instead of blocking; the velocity range
            // checks it flies right, the same way as the hit's momentum, and much faster.
            Assert.Contains("Sound Spear_Fragment_Bounce", Hit(p, Creature.DamageType.Explosion));
            Assert.Null(p.grasps[0]);
            Assert.InRange(mask.firstChunk.vel.x, 15f, 25f);
            Assert.Equal(1f, p.health);
            p.SlugcatGrab(mask, 0);
            // Holding left (x = -1) keeps the mask through a second explosion.
            Input(p, -1, 0);
            Hit(p, Creature.DamageType.Explosion);
            Assert.Same(mask, p.grasps[0].grabbed);
        }

        [Fact]
        public void RollingArmoursOnlyTheCharacterTheMaskAnyPlayer()
        {
            // Cycle 1, so no mask is handed and the only armour left comes from rolling.
            Player p = Armoured(out _, 1);
            p.animation = Player.AnimationIndex.Roll;
            Assert.False(Spear(p));
            p.animation = Player.AnimationIndex.None;
            // Not rolling and without a mask, the spear sticks and health drops to 0.
            Assert.True(Spear(p));
            Assert.Equal(0f, p.health);
            // Another character gets no armour from rolling, but holding a QuirrelMask gives it
            // armour; for that character, holding left or right does not keep the mask on release.
            p = Player(Game("White"));
            p.animation = Player.AnimationIndex.Roll;
            Assert.True(Spear(p));
            p.SlugcatGrab(Mask(p.room, "QuirrelMask"), 0);
            Assert.False(Spear(p));
            Input(p, 1, 0);
            p.ReleaseGrasp(0);
            Assert.Null(p.grasps[0]);
        }

        [Fact]
        public void NoTrackerWithTrackingOff()
        {
            RainWorldGame game = Game();
            // MMF is on but key-item tracking stays false from Start, so the mask handed at run
            // start must get no tracker.
            ModManager.MMF = true;
            Frames(game, 3);
            Assert.Empty(game.GetStorySession.persistentTrackers);
        }
    }
}
