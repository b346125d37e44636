using System;
using RWCustom;
using UnityEngine;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public partial class Dress
    {
        public static void Hook()
        {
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

            Vector2 vector = (self.owner as Creature).bodyChunks[1].pos - (self.owner as Creature).bodyChunks[0].pos;

            vector = vector.normalized;
            Vector2 vector2 = (self.tail[1].pos - self.tail[0].pos).normalized;
            float num = Mathf.Clamp(Vector2.SignedAngle(vector, vector2), -90f, 90f);
            // The tail's bend against the body, clamped to ±90 degrees, maps to at most one
            // texture height; at 45 degrees movelength is half of elementLength.
            quirrel.movelength = num * (elementLength / 90f);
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

            // The hood and tail crust go after the game's own sprites, so their indices equal the
            // old array length and never shift existing ones.
            quirrel.hoodIndex = sLeaser.sprites.Length;
            Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + 1);
            var name = sLeaser.sprites[3].element.name;
            // Head sprite names are mapped onto QuirrelHeadA*, so only the A variants must exist
            // in the atlas.
            name = name.Replace("Head", "QuirrelHead");
            name = name.Replace("HeadC", "HeadA");
            name = name.Replace("HeadB", "HeadA");
            sLeaser.sprites[quirrel.hoodIndex] = new FSprite(Futile.atlasManager.GetElementWithName(name));

            quirrel.tailCrustIndex = sLeaser.sprites.Length;
            Array.Resize(ref sLeaser.sprites, sLeaser.sprites.Length + 1);
            // Thirteen triangles over a strip of 15 vertices; DrawSprites moves indices 0 to 14
            // (three full segments of four plus the tip).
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

            // Called again because orig already placed the original array, before the two extra
            // sprites existed.
            self.AddToContainer(sLeaser, rCam, null);
        }

        private static void PlayerGraphics_AddToContainer(On.PlayerGraphics.orig_AddToContainer orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
        {
            orig(self, sLeaser, rCam, newContatiner);


            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            // hoodIndex is 0 until InitiateSprites has run for this character; a real hood index
            // is always larger than 3.
            if (quirrel.hoodIndex > 0 && sLeaser.sprites.Length > quirrel.hoodIndex)
            {
                var sprite = sLeaser.sprites[quirrel.hoodIndex];
                var head = sLeaser.sprites[3];
                var newContainer = newContatiner ?? rCam.ReturnFContainer("Midground");

                newContainer.AddChild(sprite);
                // Each move goes in front of the one before, so the hood ends up above the head
                // and sprites 5 and 6.
                sprite.MoveInFrontOfOtherNode(head);
                sprite.MoveInFrontOfOtherNode(sLeaser.sprites[5]);
                sprite.MoveInFrontOfOtherNode(sLeaser.sprites[6]);

                var Sprite = sLeaser.sprites[quirrel.tailCrustIndex];
                newContainer.AddChild(Sprite);
                Sprite.MoveInFrontOfOtherNode(sLeaser.sprites[2]);
            }
        }

        public static void DrawQuirrelHat(PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos, Quirrel quirrel)
        {
            Vector2 drawPosition = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
            Vector2 drawPosition2 = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);
            Vector2 drawPosition3 = Vector2.Lerp(self.head.lastPos, self.head.pos, timeStacker);
            float face = Custom.AimFromOneVectorToAnother(Vector2.Lerp(drawPosition2, drawPosition, 0.5f), drawPosition3);
            // Maps the facing angle onto a frame number, 34 steps per turn; a face of 90 degrees
            // gives frame 9.
            int num = Mathf.RoundToInt(Mathf.Abs(face / 360f * 34f));
            if (self.player.sleepCurlUp > 0f)
            {
                num = 7;
                // When sleeping, the frame goes from 7 toward 4 as sleepCurlUp rises, then is
                // clamped to 0..8.
                num = Custom.IntClamp((int)Mathf.Lerp(num, 4f, self.player.sleepCurlUp), 0, 8);
            }

            if (self.player.sleepCurlUp > 0f)
                ;
            else if (self.owner.room != null && self.owner.EffectiveRoomGravity == 0f) num = 0;
            else if (self.player.Consious)
            {
                if ((self.player.bodyMode == Player.BodyModeIndex.Stand && self.player.input[0].x != 0) || self.player.bodyMode == Player.BodyModeIndex.Crawl)
                {
                    if (self.player.bodyMode == Player.BodyModeIndex.Crawl)
                    {
                        num = 7;
                    }
                    else
                    {
                        num = 6;
                    }
                }
            }
            else
                num = 0;

            (sLeaser.sprites[quirrel.hoodIndex] as FFacetElementNode).element = Futile.atlasManager.GetElementWithName($"QuirrelHeadA" + num);

            var hood = sLeaser.sprites[quirrel.hoodIndex];
            var head = sLeaser.sprites[3];
            hood.isVisible = head.isVisible;
            hood.SetPosition(head.GetPosition());
            hood.scale = head.scale;
            hood.scaleX = head.scaleX;
            hood.scaleY = head.scaleY;
            hood.rotation = head.rotation;
            hood.MoveInFrontOfOtherNode(head);
            // Re-run each frame because orig may reorder the head; the hood must stay between the
            // head and sprite 9.
            hood.MoveBehindOtherNode(sLeaser.sprites[9]);
        }

        //精灵绘制
        private static void PlayerGraphics_DrawSprites(On.PlayerGraphics.orig_DrawSprites orig, PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            orig(self, sLeaser, rCam, timeStacker, camPos);

            Quirrel quirrel;
            if (!self.isQuirrel(out quirrel)) return;

            if (quirrel.hoodIndex == 0 || !(sLeaser.sprites.Length > quirrel.hoodIndex)) return;

            DrawQuirrelHat(self, sLeaser, rCam, timeStacker, camPos, quirrel);

            FAtlasElement tailTexture = Futile.atlasManager.GetElementWithName("QuirrelTailTexture");

            TriangleMesh tailCrust = sLeaser.sprites[quirrel.tailCrustIndex] as TriangleMesh;

            Vector2 drawPosition = Vector2.Lerp(self.drawPositions[0, 1], self.drawPositions[0, 0], timeStacker);
            Vector2 drawPosition2 = Vector2.Lerp(self.drawPositions[1, 1], self.drawPositions[1, 0], timeStacker);

            // The tail crust starts a quarter of the way from the hip chunk toward the torso
            // chunk.
            Vector2 lastPos = (drawPosition2 * 3f + drawPosition) / 4f;
            float num = 1f - 0.2f * self.malnourished;
            float num2 = 6f;
            // Four tail segments of four vertices each; the last one puts only a single tip vertex
            // at index 14.
            for (int i = 0; i < 4; i++)
            {
                Vector2 posVect = Vector2.Lerp(self.tail[i].lastPos, self.tail[i].pos, timeStacker);
                Vector2 normalized = (posVect - lastPos).normalized;
                Vector2 vector4 = Custom.PerpendicularVector(normalized);
                float num4 = Vector2.Distance(posVect, lastPos) / 5f;
                if (i == 0)
                {
                    num4 = 0f;
                }

                tailCrust.MoveVertice(i * 4, lastPos - vector4 * num2 * num + normalized * num4 - camPos);
                tailCrust.MoveVertice(i * 4 + 1, lastPos + vector4 * num2 * num + normalized * num4 - camPos);
                if (i < 3)
                {
                    tailCrust.MoveVertice(i * 4 + 2, posVect - vector4 * self.tail[i].StretchedRad * num - normalized * num4 - camPos);
                    tailCrust.MoveVertice(i * 4 + 3, posVect + vector4 * self.tail[i].StretchedRad * num - normalized * num4 - camPos);
                }
                else
                {
                    tailCrust.MoveVertice(i * 4 + 2, posVect - camPos);
                }

                // The next segment's near edge uses this segment's radius, so neighbouring quads
                // share width.
                num2 = self.tail[i].StretchedRad;
                lastPos = posVect;
            }

            float num9 = tailTexture.uvTopLeft.y - tailTexture.uvBottomLeft.y;
            // For 15 UV vertices, num10 is 6 and num11 is 7, giving divisors of 14 for even and 12
            // for odd vertices.
            int num10 = tailCrust.UVvertices.Length - 2;
            num10 /= 2;
            var num11 = num10 + 1;
            float num14 = 0f;
            for (int j = 0; j < tailCrust.UVvertices.Length; j++)
            {
                bool flag5 = j % 2 == 0;
                Vector2 vector5 = Vector2.zero;
                vector5.x = Mathf.Lerp(tailTexture.uvBottomLeft.x, tailTexture.uvTopRight.x, num14);
                // Even vertices sample the quarter line and odd ones the three-quarter line of the
                // texture, both shifted by a quarter of movelength so the pattern slides as the
                // tail bends.
                vector5.y = Mathf.Lerp(tailTexture.uvBottomLeft.y + 0.25f * num9, tailTexture.uvBottomLeft.y + 0.75f * num9, (!flag5) ? 1f : 0f) + 0.25f * quirrel.movelength;

                int var14;
                float num15;
                if (flag5)
                {
                    var14 = j;
                    num15 = 2f * (float)num11;
                }
                else
                {
                    var14 = j - 1;
                    num15 = 2f * (float)num10;
                }

                // num14 is set after vector5 uses it, so every U coordinate comes from the
                // previous vertex's index.
                num14 = var14 / num15;
                tailCrust.UVvertices[j] = vector5;
            }
        }
    }
}
