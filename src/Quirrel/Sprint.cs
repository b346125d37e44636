/*
 * Gives players who have the Sprint feature a short dash. A fresh jump press made while pickup is
 * held and a direction is pushed moves every body chunk the feature's distance along that
 * direction, stopping at the first solid tile. The dash then adds a light, a line and sparks. Each
 * dash adds 5 to sprintCd, which only counts down on frames spent on the ground, in low gravity or
 * swimming. While sprintCount is above zero, terrain impacts are skipped.
 */
using System;
using UnityEngine;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MoreSlugcats;
using RWCustom;
using Random = UnityEngine.Random;
using Selroza.QuirrelCat.code.CustomStaff;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public class Sprint
    {
        public static void Hook()
        {
            On.Player.MovementUpdate += Player_MovementUpdate;
            On.Player.TerrainImpact += Player_TerrainImpact;

        }


        private static void Player_TerrainImpact(On.Player.orig_TerrainImpact orig, Player self, int chunk, IntVector2 direction, float speed, bool firstContact)
        {
			if (self.isQuirrel(out Quirrel quirrel))
			{
				// During a dash the original impact handling is skipped.
				if (quirrel.sprintCount > 0)
				{
					return;
				}
			}
			orig(self, chunk, direction, speed, firstContact);

		}

        private static void Player_MovementUpdate(On.Player.orig_MovementUpdate orig, Player self, bool eu)
        {
            orig(self, eu);

			// Players without the feature return here; sprintSpeed is the dash distance.
			if (!global::QuirrelCat.code.QuirrelFeatures.Sprint.TryGet(self, out float sprintSpeed))
				return;

			Quirrel quirrel = self.Quirrels();


			// The jump must be newly pressed this frame, because input[1] is the previous frame's
			// input.
			bool dashInput = self.input[0].jmp && !self.input[1].jmp && self.input[0].pckp;
			if (self.Consious & dashInput && quirrel.sprintCd <= 0 && self.input[0].analogueDir != Vector2.zero)
            {

				// Example: sprintCd goes from 0 to 5, so the next dash needs 5 qualifying frames
				// of cooldown first.
				quirrel.sprintCd += 5;
				quirrel.sprintCount = 5;
				self.room.PlaySound(SoundID.Centipede_Shock, self.mainBodyChunk, false, 1.4f, 1f);

				Vector2 dir = self.input[0].analogueDir.normalized;
				for (int i = 0; i < self.bodyChunks.Length; i++)
				{
					var chunk = self.bodyChunks[i];
					
					Vector2 pos = chunk.pos + dir * sprintSpeed;
					// Traces from the chunk toward the target; if a solid tile is hit, the
					// position is taken from RectCollision against that tile's rectangle.
					IntVector2? tile = SharedPhysics.RayTraceTilesForTerrainReturnFirstSolid(self.room, chunk.pos, chunk.pos + dir * sprintSpeed);
					if (tile != null)
					{
						pos = Custom.RectCollision(pos, chunk.pos, self.room.TileRect(tile.Value)).GetCorner(FloatRect.CornerLabel.D);
					}

					self.bodyChunks[i].pos = pos;
					// Every chunk leaves with speed 10 along the dash direction.
					self.bodyChunks[i].vel = dir * 10;

				}
				// The midpoints of the first two chunks before and after the dash give the ends of
				// the trail line; the light sits halfway between them.
				Vector2 p0 = (self.bodyChunks[0].lastPos + self.bodyChunks[1].lastPos) / 2;
				Vector2 p1 = (self.bodyChunks[0].pos + self.bodyChunks[1].pos) / 2;
				self.room.AddObject(new Explosion.ExplosionLight((p0 + p1) / 2, sprintSpeed, 0.3f, 10, Color.white));

				self.room.AddObject(new SprintLine(self, p0, p1, 10));

				for (int i = 0; i < 5; i++)
				{
					Vector2 e = Custom.RNV();
					self.room.AddObject(new Spark(self.bodyChunks[1].pos + e * Random.value * 20, e * Mathf.Lerp(4f, 30f, Random.value), Color.white, null, 4, 18));
				}
			}
            else if (quirrel.sprintCd > 0 && (self.canJump > 0 || self.gravity <= 0.7f || self.bodyMode == Player.BodyModeIndex.Swimming))
            {
                quirrel.sprintCd--;
            }

        }

	}
}
