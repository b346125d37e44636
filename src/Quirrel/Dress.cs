/*
 * Adds a hood sprite and a tail crust mesh to this character's graphics and keeps them in step
 * with the body. Hook loads two atlases, then InitiateSprites appends both sprites after the
 * game's own and stores their indices on the player's Quirrel object. AddToContainer and
 * DrawSprites read those indices and treat a hood index of 0 as not yet created. Each graphics
 * update turns the angle between body and tail into movelength, which DrawSprites adds to the
 * tail's texture coordinates.
 */
using System;
using RWCustom;
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public partial class Dress
    {
        public static void Hook()
        {
            // Atlases load before any hook is added, since every element lookup by name below
            // needs them present.
            LoadTexture();
            On.PlayerGraphics.Update += PlayerGraphics_Update;
            On.PlayerGraphics.InitiateSprites += PlayerGraphics_InitiateSprites;
            On.PlayerGraphics.AddToContainer += PlayerGraphics_AddToContainer;
            On.PlayerGraphics.DrawSprites += PlayerGraphics_DrawSprites;
            On.PlayerGraphics.ApplyPalette += PlayerGraphics_ApplyPalette;
        }
        public static string QuirrelPrefix = "Quirrel";
        private static void PlayerGraphics_Update(On.PlayerGraphics.orig_Update orig, PlayerGraphics self)
        {
            orig(self);

            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            FAtlasElement tailTexture = Futile.atlasManager.GetElementWithName("QuirrelTailTexture");
            float elementLength = tailTexture.uvTopRight.y - tailTexture.uvBottomLeft.y;

            Vector2 bodyDir = self.owner.bodyChunks[1].pos - self.owner.bodyChunks[0].pos;

            bodyDir = bodyDir.normalized;
            Vector2 tailDir = (self.tail[1].pos - self.tail[0].pos).normalized;
            // Signed angle from the body axis (chunk 0 to chunk 1) to the first tail segment, held
            // within ±90 degrees.
            float angle = Mathf.Clamp(Vector2.SignedAngle(bodyDir, tailDir), -90f, 90f);
            // Maps the angle linearly onto the tail texture's UV height: with a height of 0.5, 45
            // degrees gives 0.25 and -90 gives -0.5.
            quirrel.movelength = angle * (elementLength / 90f);
        }

        private static void LoadTexture()
        {
            Futile.atlasManager.LoadAtlas("atlas/quirrelhead");
            Futile.atlasManager.LoadAtlas("atlas/quirreltail");
        }

        //精灵创建
        private static void PlayerGraphics_InitiateSprites(On.PlayerGraphics.orig_InitiateSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            orig(self, sLeaser, rCam);
            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            // The new slot takes the old length as its index, so the hood sits just past the
            // game's sprites.
            quirrel.hoodIndex = sLeaser.sprites.Length;
            Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + 1);
            // The hood's element name comes from the head sprite's current one: a name such as
            // HeadB3 becomes QuirrelHeadB3 and then QuirrelHeadA3, so only A-variant elements are
            // looked up.
            var name = sLeaser.sprites[3].element.name;
            name = name.Replace("Head", "QuirrelHead");
            name = name.Replace("HeadC", "HeadA");
            name = name.Replace("HeadB", "HeadA");
            sLeaser.sprites[quirrel.hoodIndex] = new FSprite(Futile.atlasManager.GetElementWithName(name));

            quirrel.tailCrustIndex = sLeaser.sprites.Length;
            Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + 1);
            // Thirteen triangles in a strip, each sharing two vertices with the one before;
            // indices run to 14, giving the 15 vertices that DrawSprites fills.
            TriangleMesh.Triangle[] tris = new TriangleMesh.Triangle[]
            {
                new TriangleMesh.Triangle(0, 1, 2),
                new TriangleMesh.Triangle(1, 2, 3),
                new TriangleMesh.Triangle(2, 3, 4),
                new TriangleMesh.Triangle(3, 4, 5),
                new TriangleMesh.Triangle(4, 5, 6),
                new TriangleMesh.Triangle(5, 6, 7),
                new TriangleMesh.Triangle(6, 7, 8),
                new TriangleMesh.Triangle(7, 8, 9),
                new TriangleMesh.Triangle(8, 9, 10),
                new TriangleMesh.Triangle(9, 10, 11),
                new TriangleMesh.Triangle(10, 11, 12),
                new TriangleMesh.Triangle(11, 12, 13),
                new TriangleMesh.Triangle(12, 13, 14)
            };
            TriangleMesh sprite = new TriangleMesh("QuirrelTailTexture", tris, false, false);
            sLeaser.sprites[quirrel.tailCrustIndex] = sprite;

            // Runs the container hook again now that both extra sprites exist, with null so they
            // land in Midground.
            self.AddToContainer(sLeaser, rCam, null);
        }

        private static void PlayerGraphics_AddToContainer(On.PlayerGraphics.orig_AddToContainer orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
        {
            orig(self, sLeaser, rCam, newContatiner);


            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            // Skipped until InitiateSprites has set the hood index, and whenever the sprite array
            // is too short for it.
            if (quirrel.hoodIndex > 0 && sLeaser.sprites.Length > quirrel.hoodIndex)
            {
                var sprite = sLeaser.sprites[quirrel.hoodIndex];
                var head = sLeaser.sprites[3];
                var newContainer = newContatiner ?? rCam.ReturnFContainer("Midground");

                newContainer.AddChild(sprite);
                sprite.MoveInFrontOfOtherNode(head);
                sprite.MoveInFrontOfOtherNode(sLeaser.sprites[5]);
                sprite.MoveInFrontOfOtherNode(sLeaser.sprites[6]);

                var tailCrust = sLeaser.sprites[quirrel.tailCrustIndex];
                newContainer.AddChild(tailCrust);
                tailCrust.MoveInFrontOfOtherNode(sLeaser.sprites[2]);
            }
        }

        public static void DrawQuirrelHat(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos, Quirrel quirrel)
        {
            Vector2 drawPosition = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
            Vector2 drawPosition2 = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);
            Vector2 drawPosition3 = Vector2.Lerp(self.head.lastPos, self.head.pos, timeStacker);
            // face is the aim angle from the midpoint of the two interpolated body positions to
            // the head.
            float face = Custom.AimFromOneVectorToAnother(Vector2.Lerp(drawPosition2, drawPosition, 0.5f), drawPosition3);
            // The hood frame follows that angle: a face of -45 gives 45/360*34 = 4.25, rounded to
            // 4.
            int frame = Mathf.RoundToInt(Mathf.Abs(face / 360f * 34f));
            if (self.player.sleepCurlUp > 0f)
            {
                frame = 7;
                // While sleeping, the frame slides from 7 toward 4 as sleepCurlUp grows and is
                // clamped to 0..8: at 0.5 it is (int)5.5 = 5.
                frame = Custom.IntClamp((int)Mathf.Lerp(frame, 4f, self.player.sleepCurlUp), 0, 8);
            }

            // A sleeping frame is kept; zero room gravity or an unconscious player shows frame 0;
            // a conscious player crawling shows 7, or walking with sideways input 6; any other
            // case keeps the angle frame.
            if (self.player.sleepCurlUp > 0f)
                ;
            else if (self.owner.room != null && self.owner.EffectiveRoomGravity == 0f) frame = 0;
            else if (self.player.Consious)
            {
                if ((self.player.bodyMode == Player.BodyModeIndex.Stand && self.player.input[0].x != 0) || self.player.bodyMode == Player.BodyModeIndex.Crawl)
                {
                    if (self.player.bodyMode == Player.BodyModeIndex.Crawl)
                    {
                        frame = 7;
                    }
                    else
                    {
                        frame = 6;
                    }
                }
            }
            else
                frame = 0;

            // Each frame value reached above needs a matching element of this name in the loaded
            // atlas.
            sLeaser.sprites[quirrel.hoodIndex].element = Futile.atlasManager.GetElementWithName("QuirrelHeadA" + frame);

            var hood = sLeaser.sprites[quirrel.hoodIndex];
            var head = sLeaser.sprites[3];
            // Copies the head's visibility, position, scale and rotation every frame, so the hood
            // stays on the head.
            hood.isVisible = head.isVisible;
            hood.SetPosition(head.GetPosition());
            hood.scale = head.scale;
            hood.scaleX = head.scaleX;
            hood.scaleY = head.scaleY;
            hood.rotation = head.rotation;
            hood.MoveInFrontOfOtherNode(head);
            hood.MoveBehindOtherNode(sLeaser.sprites[9]);
        }

        //精灵绘制
        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            orig(self, sLeaser, rCam, timeStacker, camPos);

            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            // Nothing is drawn until the hood exists; the tail crust is created in the same call,
            // so its index is valid too.
            if (quirrel.hoodIndex == 0 || !(sLeaser.sprites.Length > quirrel.hoodIndex)) return;

            DrawQuirrelHat(self, sLeaser, rCam, timeStacker, camPos, quirrel);

            FAtlasElement tailTexture = Futile.atlasManager.GetElementWithName("QuirrelTailTexture");

            TriangleMesh tailCrust = sLeaser.sprites[quirrel.tailCrustIndex] as TriangleMesh;

            Vector2 drawPosition = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
            Vector2 drawPosition2 = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);

            // The crust starts three quarters of the way from body chunk 0's draw position to
            // chunk 1's.
            Vector2 lastPos = (drawPosition2 * 3f + drawPosition) / 4f;
            // Width shrinks by up to 20% with malnourishment: fully malnourished gives 0.8.
            float widthScale = 1f - 0.2f * self.malnourished;
            float lastRad = 6f;
            // Builds one quad per tail segment, from the previous point at width lastRad to the
            // segment's point at its stretched radius; the first starts at radius 6.
            for (int i = 0; i < 4; i++)
            {
                Vector2 posVect = Vector2.Lerp(self.tail[i].lastPos, self.tail[i].pos, timeStacker);
                Vector2 dir = (posVect - lastPos).normalized;
                Vector2 perp = Custom.PerpendicularVector(dir);
                // Start vertices move forward and end vertices back along the segment by a fifth
                // of its length, except on the first segment.
                float overlap = Vector2.Distance(posVect, lastPos) / 5f;
                if (i == 0)
                {
                    overlap = 0f;
                }

                tailCrust.MoveVertice(i * 4, lastPos - perp * lastRad * widthScale + dir * overlap - camPos);
                tailCrust.MoveVertice(i * 4 + 1, lastPos + perp * lastRad * widthScale + dir * overlap - camPos);
                if (i < 3)
                {
                    tailCrust.MoveVertice(i * 4 + 2, posVect - perp * self.tail[i].StretchedRad * widthScale - dir * overlap - camPos);
                    tailCrust.MoveVertice(i * 4 + 3, posVect + perp * self.tail[i].StretchedRad * widthScale - dir * overlap - camPos);
                }
                else
                {
                    // The last segment closes in one vertex, 14, at the tail tip.
                    tailCrust.MoveVertice(i * 4 + 2, posVect - camPos);
                }

                lastRad = self.tail[i].StretchedRad;
                lastPos = posVect;
            }

            float textureHeight = tailTexture.uvTopLeft.y - tailTexture.uvBottomLeft.y;
            // For 15 UV vertices, oddSteps is 6 and evenSteps is 7, giving divisors of 14 for even and 12
            // for odd vertices.
            int oddSteps = tailCrust.UVvertices.Length - 2;
            oddSteps /= 2;
            var evenSteps = oddSteps + 1;
            float u = 0f;
            for (int j = 0; j < tailCrust.UVvertices.Length; j++)
            {
                bool even = j % 2 == 0;
                Vector2 uv = Vector2.zero;
                uv.x = Mathf.Lerp(tailTexture.uvBottomLeft.x, tailTexture.uvTopRight.x, u);
                // V alternates between 25% of the texture height for even vertices and 75% for odd
                // ones, the strip's two edges, and the whole strip shifts by a quarter of
                // movelength.
                uv.y = Mathf.Lerp(tailTexture.uvBottomLeft.y + 0.25f * textureHeight, tailTexture.uvBottomLeft.y + 0.75f * textureHeight, (!even) ? 1f : 0f) + 0.25f * quirrel.movelength;

                int index;
                float divisor;
                if (even)
                {
                    index = j;
                    divisor = 2f * evenSteps;
                }
                else
                {
                    index = j - 1;
                    divisor = 2f * oddSteps;
                }

                // u is set after uv uses it, so every U coordinate comes from the
                // previous vertex's index.
                u = index / divisor;
                // Traced: vertices 0 to 2 get U 0, vertex 3 gets 2/14 ≈ 0.14, and vertex 14 gets
                // 12/12 = 1 from vertex 13, so the strip spans the full texture width.
                tailCrust.UVvertices[j] = uv;
            }
        }
    }
}
