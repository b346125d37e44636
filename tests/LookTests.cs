/*
 * Checks how the character and its masks are drawn and how the intro slideshow scenes animate.
 * Upended builds a game and draws one frame. It then poses the body and tail by hand and returns
 * the camera's sprites for the player. Hood runs one more frame and reads the hood sprite's
 * element name, so each test changes one state and reads which head frame was chosen. Show builds
 * a slideshow scene from an ID suffix and a layer count, updates it once and prints one number per
 * layer.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class LookTests
    {
        // The character drawn once, then upside down (faces 180 degrees) with its tail bent 45 degrees off the body.
        static (RainWorldGame, Player, FSprite[]) Upended(string who = "selroza.quirrelcat")
        {
            // Cycle 1, so no mask is handed at run start.
            RainWorldGame g = Game(who, 1);
            Frames(g, 1);
            Player p = Player(g);
            var pg = p.graphicsModule as PlayerGraphics;
            // Chunk 1 sits 20 units straight above chunk 0, and the tail points are laid out from
            // there in steps of (-5, 5), so tail[3] ends at c + (-20, 20).
            Vector2 c = p.bodyChunks[1].pos = p.bodyChunks[0].pos + new Vector2(0f, 20f);
            for (int i = 0; i < 4; i++)
            {
                pg.tail[i].pos = c + new Vector2(-5f, 5f) * (i + 1);
            }
            // The array belongs to the sprite leaser, so later frames update the same FSprite
            // objects the tests keep reading.
            return (g, p, g.cameras[0].spriteLeasers[pg].sprites);
        }

        static string Hood(RainWorldGame g, FSprite[] s)
        {
            Frames(g, 1);
            // Index 12 is the hood; the game's own player sprites take 0 to 11, as the twelve
            // sprites in AnotherCharacterKeepsTheGameSprites show.
            return s[12].element.name;
        }

        // Each layer's alpha, or minus its scale where no alpha was set.
        static string Show(string id, float time, int layers)
        {
            Start();
            // The scene ID is the intro prefix plus the suffix; an unknown suffix, as in
            // AnotherSceneIdIsLeftAlone, leaves every layer untouched.
            var scene = new Menu.SlideShowMenuScene(new Menu.MenuScene.SceneID("quirrelcat_intro" + id), layers) { displayTime = time };
            scene.Update();
            // setAlpha is nullable; where it is null the negated scale is printed, so -1.05 means
            // scale 1.05 with no alpha set.
            return string.Join(" ", scene.depthIllustrations.Select(d => $"{d.setAlpha ?? -d.sprite.scale:0.##}"));
        }

        [Fact]
        public void CameraDrawsHoodOverHeadAndCrustOverTail()
        {
            var (g, p, s) = Upended();
            // Head sprite 3 gets a rotation, a scale and a hidden state so the test can see the
            // hood copy all of them.
            s[3].rotation = 30f;
            s[3].scale = 2f;
            s[3].isVisible = false;
            Assert.Equal("QuirrelHeadA17", Hood(g, s));
            FSprite hood = s[12];
            var crust = Assert.IsType<TriangleMesh>(s[13]);
            Assert.Equal((s[3].GetPosition(), 2f, 2f, 30f, false), (hood.GetPosition(), hood.scaleX, hood.scaleY, hood.rotation, hood.isVisible));
            Assert.Equal(new Color(0x3B / 255f, 0x4A / 255f, 0x78 / 255f), hood.color);
            Assert.Equal(hood.color, crust.color);
            // Expected container order: the crust (13) sits just before sprite 3, and the hood
            // (12) just before sprite 9.
            Assert.Equal(new[] { 0, 1, 2, 13, 3, 4, 5, 6, 7, 8, 12, 9, 10, 11 }, g.cameras[0].ReturnFContainer("Midground").children.Select(n => System.Array.IndexOf(s, n)));
            // Fifteen vertices, the last one pinned to the tail tip tail[3].
            Assert.Equal(15, crust.vertices.Length);
            Assert.Equal((p.graphicsModule as PlayerGraphics).tail[3].pos, crust.vertices[14]);
            Assert.Equal(0.375f, crust.UVvertices[0].y, 4);
            Assert.Equal(0.875f, crust.UVvertices[1].y, 4);
        }

        [Fact]
        public void HoodFrameForSleepZeroGravityWalkCrawlAndStun()
        {
            var (g, p, s) = Upended();
            p.sleepCurlUp = 0.5f;
            p.room.gravity = 0f;
            // Each step changes one condition: curl-up 0.5 in zero gravity gives frame 5, no
            // curl-up gives 0, gravity with right input gives 6, crawling gives 7, and stun 9
            // brings it back to 0.
            Assert.Equal("QuirrelHeadA5", Hood(g, s));
            p.sleepCurlUp = 0f;
            Assert.Equal("QuirrelHeadA0", Hood(g, s));
            p.room.gravity = 1f;
            Input(p, 1, 0);
            Assert.Equal("QuirrelHeadA6", Hood(g, s));
            p.bodyMode = Player.BodyModeIndex.Crawl;
            Assert.Equal("QuirrelHeadA7", Hood(g, s));
            p.stun = 9;
            Assert.Equal("QuirrelHeadA0", Hood(g, s));
        }

        [Fact]
        public void AnotherCharacterKeepsTheGameSprites()
        {
            var (g, p, s) = Upended("White");
            Frames(g, 1);
            // Twelve sprites, and a container holding exactly those, show no hood or crust was
            // added for another character.
            Assert.Equal(12, s.Length);
            Assert.Equal(s, g.cameras[0].ReturnFContainer("Midground").children);
        }

        [Fact]
        public void MaskHandedOnRunStartIsQuirrelAndDrawnWhite()
        {
            RainWorldGame g = Game();
            // Two frames so the run-start mask is in the hand.
            Frames(g, 2);
            var mask = Player(g).grasps[0].grabbed as VultureMask;
            FSprite sprite = g.cameras[0].spriteLeasers[mask].sprites[0];
            Assert.Equal("QUIRREL", mask.maskGfx.maskType.value);
            // The QuirrelMask element is drawn in plain white rather than a tinted colour.
            Assert.Equal(("QuirrelMask", Color.white), (sprite.element.name, sprite.color));
        }

        [Fact]
        public void AnotherMaskKeepsItsTypeAndColour()
        {
            RainWorldGame g = Game(cycle: 1);
            // At cycle 1 no mask is handed, so this ordinary mask is the only one drawn.
            VultureMask mask = Mask(Player(g).room);
            Frames(g, 1);
            Assert.Equal(VultureMask.MaskType.NORMAL, mask.maskGfx.maskType);
            Assert.Equal(new Color(0.9f, 0.85f, 0.7f), g.cameras[0].spriteLeasers[mask].sprites[0].color);
        }

        [Fact]
        public void IntroScenesFadeAndZoomWithDisplayTime()
        {
            // Positive numbers are alphas set at that display time and negative ones are untouched
            // scales; for example, _5_adventure at 0.5 changes only scales.
            Assert.Equal("-1 1 0 0.5", Show("_3_give_mask", 0.35f, 4));
            Assert.Equal("-1.05 -1.05 -1.25 -1.05 -1.05 -1.05 -1.25", Show("_5_adventure", 0.5f, 7));
            Assert.Equal("0.5 0 0 0.5 1 1 0.5 0.5 0.5 0.5", Show("_11_wake", 0.55f, 10));
            Assert.Equal("0.2 0.8 -1 -1 -1", Show("_12_new_adventure", 0.81f, 5));
            Assert.Equal("-1 0.5", Show("_7_bridge", 0.975f, 2));
            Assert.Equal("-1 0.75", Show("_8_mask_fall", 0.025f, 2));
        }

        [Fact]
        public void AnotherSceneIdIsLeftAlone()
        {
            Assert.Equal("-1 -1 -1", Show("-3", 0.35f, 3));
        }
    }
}
