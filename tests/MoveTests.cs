/*
 * Checks the character's dash and roll over whole-game frames. Keys writes one input, runs frames
 * and returns chunk 0's last x step. Line finds the single SprintLine trail a dash leaves. The
 * tests read chunk positions and velocities, the animation and the room's update list, and expect
 * the character to start in SU_C01 on cycle 0.
 */
using System.Linq;
using Selroza.QuirrelCat.code.CustomStaff;
using UnityEngine;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class MoveTests
    {
        // Sets the keys (jump and pickup together) for n frames; gives chunk 0's x move on the last.
        static float Keys(RainWorldGame game, int x, int y, bool dash, int n = 1)
        {
            Player p = Player(game);
            Input(p, x, y, dash, dash);
            Frames(game, n);
            // pos minus lastPos is the distance moved in the last frame, so 60 is a full dash
            // step.
            return p.bodyChunks[0].pos.x - p.bodyChunks[0].lastPos.x;
        }

        /// <summary>
        /// Single throws unless exactly one trail exists, so each use also checks that no duplicate
        /// was left.
        /// </summary>
        static SprintLine Line(Player p) => p.room.updateList.OfType<SprintLine>().Single();

        [Fact]
        public void DashJumpsTheFeatureDistanceWithLightSparksAndADiamondTrail()
        {
            RainWorldGame game = Game();
            Player p = Player(game);
            Keys(game, 1, 0, true);
            // Every chunk moves 60 right in the dash frame and keeps a velocity of 10 afterwards.
            Assert.All(p.bodyChunks, c => Assert.Equal(new Vector2(60f, 0f), c.pos - c.lastPos));
            Assert.All(p.bodyChunks, c => Assert.Equal(new Vector2(10f, 0f), c.vel));
            Assert.Single(p.room.updateList.OfType<Explosion.ExplosionLight>());
            Assert.Equal(5, p.room.updateList.OfType<Spark>().Count());
            SprintLine line = Line(p);
            var mesh = Assert.IsType<TriangleMesh>(game.cameras[0].spriteLeasers[line].sprites[0]);
            Assert.Equal("Futile_White", mesh.element.name);
            Assert.Same(game.cameras[0].ReturnFContainer("Midground"), mesh.container);
            // The diamond's half-width shrinks linearly with the remaining share of life, starting
            // from 4 at full life.
            float w = 4f * line.life / line.maxLife;
            Assert.True(w > 0f);
            // The diamond runs from x 190 to 290, centred at 240 on y 47.5, with its top and
            // bottom points offset by w.
            Vector2[] diamond = { new(190f, 47.5f), new(240f, 47.5f + w), new(290f, 47.5f), new(240f, 47.5f - w) };
            Assert.Equal(diamond, mesh.vertices);
        }

        [Fact]
        public void HeldDownDiagonalWithPickupRollsAndHoldingKeepsTheRoll()
        {
            RainWorldGame game = Game();
            Player p = Player(game);
            Input(p, -1, -1, false, true);
            // Three frames are not enough; the roll starts on the fourth frame with the keys held.
            Frames(game, 3);
            Assert.Equal(Player.AnimationIndex.None, p.animation);
            Frames(game, 1);
            Assert.Equal(Player.AnimationIndex.Roll, p.animation);
            Assert.Equal(-1, p.rollDirection);
            // 0.7 of the way from 0 to -9, then the roll's own push of -1.
            Assert.All(p.bodyChunks, c => Assert.Equal(-7.3f, c.vel.x, 3));
            // Holding the keys for 15 more frames does not end the roll.
            Frames(game, 15);
            Assert.Equal(Player.AnimationIndex.Roll, p.animation);
        }

        [Fact]
        public void DashStopsAtTheFloorAndIgnoresHardImpactsUntilItEnds()
        {
            RainWorldGame game = Game();
            Player p = Player(game);
            Keys(game, 0, -1, true);
            // A downward dash stops at the floor, at (210, 20) for both chunks.
            Assert.All(p.bodyChunks, c => Assert.Equal(new Vector2(210f, 20f), c.pos));
            // For five frames after the dash, a downward speed of 20 on chunk 1 causes no stun;
            // the next such impact after the dash ends does.
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal(0, p.stun);
                p.bodyChunks[1].vel.y = -20f;
                Frames(game, 1);
            }
            Assert.True(p.stun > 0);
        }

        [Fact]
        public void NoSecondDashInTheAirUntilTheCooldownTicksOnTheGround()
        {
            RainWorldGame game = Game();
            Player p = Player(game);
            // canJump 0 puts the player in the air.
            p.canJump = 0;
            // Trace: the first dash moves 60; after six frames in the air a second dash moves only
            // 10; after five frames with canJump 5 the dash works again and moves 70.
            Assert.Equal(60f, Keys(game, 1, 0, true), 3);
            Keys(game, 1, 0, false, 6);
            Assert.Equal(10f, Keys(game, 1, 0, true), 3);
            p.canJump = 5;
            Keys(game, 1, 0, false, 5);
            Assert.Equal(70f, Keys(game, 1, 0, true), 3);
        }

        [Fact]
        public void TrailIsDestroyedOnTheUpdateAfterItsLifeReachesZero()
        {
            RainWorldGame game = Game();
            Player p = Player(game);
            Keys(game, 1, 0, true);
            SprintLine line = Line(p);
            var mesh = (TriangleMesh)game.cameras[0].spriteLeasers[line].sprites[0];
            // Running line.life frames brings life exactly to 0; the line stays for one more
            // update, with the diamond's top and bottom points meeting at width 0.
            Frames(game, line.life);
            Assert.Equal(0, line.life);
            Assert.Contains(line, p.room.updateList);
            Assert.Equal(mesh.vertices[1], mesh.vertices[3]);
            Frames(game, 1);
            Assert.DoesNotContain(line, p.room.updateList);
        }

        [Fact]
        public void AnotherCharacterNeitherDashesNorRolls()
        {
            RainWorldGame game = Game("White");
            Player p = Player(game);
            // A zero x step on dash input shows another character does not dash.
            Assert.Equal(0f, Keys(game, 1, 0, true));
            Assert.Empty(p.room.updateList.OfType<SprintLine>());
            Input(p, 1, -1, false, true);
            Frames(game, 5);
            Assert.Equal(Player.AnimationIndex.None, p.animation);
        }
    }
}
