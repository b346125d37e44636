/*
 * Makes a vulture mask whose sprite override is "QuirrelMask" into a separate mask type that is
 * drawn white, tracked across cycles, ignored by lizards and used as armor. Hook loads the mask
 * atlas and then attaches On and IL hooks. The graphics constructor hook sets maskType to QUIRREL,
 * and most of the other hooks test for that value, so they only recognise a Quirrel mask once its
 * graphics exist. When the player's Quirrels().WearArmor is set, spears do not stick, the spear
 * damage bonus becomes zero, and every hit reaching Violence is turned into a zero-damage blunt
 * hit with its own sound and effects.
 */
using System;
using UnityEngine;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using MoreSlugcats;
using RWCustom;
using BepInEx;
using Random = UnityEngine.Random;
using static PlayerGraphics;
using static QuirrelCat.code.QuirrelFeatures;


namespace Selroza.QuirrelCat.code.Quirrel
{
    public class Mask
    {
        /// <summary>
        /// Registered extensible enum value that the hooks below compare against maskGfx.maskType.
        /// </summary>
        public static VultureMask.MaskType QUIRREL = new VultureMask.MaskType("QUIRREL", true);



        public static void Hook()
        {
			
			// Loads the atlas before any hook runs, so the "QuirrelMask" override sprite exists by
			// the time a mask is drawn.
			Load();

			On.Player.GraphicsModuleUpdated += Player_GraphicsModuleUpdated;
            On.AbstractPhysicalObject.UsesAPersistantTracker += AbstractPhysicalObject_UsesAPersistantTracker;
			On.VultureMask.Update += VultureMask_Update;


			//改材质
			On.MoreSlugcats.VultureMaskGraphics.ctor_PhysicalObject_AbstractVultureMask_int += VultureMaskGraphics_ctor_PhysicalObject_AbstractVultureMask_int;
			On.MoreSlugcats.VultureMaskGraphics.DrawSprites += VultureMaskGraphics_DrawSprites;
			
			
			On.Player.ReleaseGrasp += Player_ReleaseGrasp;
			On.Creature.Violence += Creature_Violence;
			
			//armor
			On.Player.SpearStick += Player_SpearStick;
			IL.Spear.HitSomething += Spear_HitSomething;
			IL.LizardAI.IUseARelationshipTracker_UpdateDynamicRelationship+= LizardAI_IUseARelationshipTracker_UpdateDynamicRelationship;

		}
		
		private static void VultureMask_Update(On.VultureMask.orig_Update orig, VultureMask self, bool eu)
        {
			orig(self, eu);
			if (self.maskGfx.maskType == QUIRREL)
			{
				// While the mask is held in a story session with MMF key item tracking on, it is
				// offered to the persistent tracker on every update. The tracker check passes
				// because of the UsesAPersistantTracker hook below.
				if (self.grabbedBy.Count > 0)
				{
					if (ModManager.MMF)
					{
						if (MoreSlugcats.MMF.cfgKeyItemTracking.Value)
						{
							if (self.room.game.session is StoryGameSession)
							{
								if (VultureMask.AbstractVultureMask.UsesAPersistantTracker(self.abstractPhysicalObject))
								{
									(self.room.game.session as StoryGameSession).AddNewPersistentTracker(self.abstractPhysicalObject);
								}
							}
						}
					}
				}
			}
		}

		private static bool AbstractPhysicalObject_UsesAPersistantTracker(On.AbstractPhysicalObject.orig_UsesAPersistantTracker orig, AbstractPhysicalObject abs)
        {
			// Recognises the mask by its spriteOverride string rather than by maskType, so it also
			// works for abstract masks that have no graphics. The type check comes first so that
			// the cast never gets a non-mask object.
			if (abs.type == AbstractPhysicalObject.AbstractObjectType.VultureMask && (abs as VultureMask.AbstractVultureMask).spriteOverride == "QuirrelMask")
            {
				return true;
            }
			else
				return orig(abs);
		}



		private static void LizardAI_IUseARelationshipTracker_UpdateDynamicRelationship(ILContext il)
        {
			ILCursor c = new ILCursor(il);
			// Only the first isinst VultureMask is patched. The inserted delegate swaps a Quirrel
			// mask on the stack for null, so the isinst then fails and the lizard treats the
			// creature as holding no vulture mask. If the pattern is not found, the method is left
			// as it is.
			if (c.TryGotoNext(MoveType.Before, i => i.MatchIsinst(typeof(VultureMask))))
			{
				c.EmitDelegate<Func<PhysicalObject, PhysicalObject>>(delegate (PhysicalObject result)
				{
					if (result is VultureMask && (result as VultureMask).maskGfx.maskType == QUIRREL)
					{
						return null;
					}
					return result;
				});
			}
		}
        private static void Spear_HitSomething(ILContext il)
        {
			ILCursor c = new ILCursor(il);
			// Right after spearDamageBonus is loaded, pushes the collision result and multiplies
			// the bonus by the delegate's factor. For example, a bonus of 1.5 becomes 0 against an
			// armored player and stays 1.5 against anyone else.
			if (c.TryGotoNext(MoveType.After, i => i.MatchLdarg(0), i => i.MatchLdfld<Spear>("spearDamageBonus")))
			{
				c.Emit(OpCodes.Ldarg_1);
				c.EmitDelegate<Func<SharedPhysics.CollisionResult, float>>(delegate (SharedPhysics.CollisionResult result)
				{
					if (result.obj is Player && (result.obj as Player).Quirrels().WearArmor)
					{
						return 0f;
					}
					return 1f;
				});
				c.Emit(OpCodes.Mul);
			}
		}

       
        private static void Player_ReleaseGrasp(On.Player.orig_ReleaseGrasp orig, Player self, int grasp)
        {

			// Uses a non-short-circuit &, so isQuirrel is always evaluated. While a horizontal
			// direction is held, a Quirrel cannot let go of a held Quirrel mask.
			if (self.isQuirrel(out _) & self.input[0].x != 0)
			{
				if (self.grasps[grasp] != null && self.grasps[grasp].grabbed is VultureMask && ((self.grasps[grasp].grabbed) as VultureMask).maskGfx.maskType == QUIRREL)
					return;
			}
			orig(self, grasp);
		}

		private static bool Player_SpearStick(On.Player.orig_SpearStick orig, Player self, Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction)
        {
			// An armored player never has a spear stuck in them, whatever the damage.
			if (self.Quirrels().WearArmor) return false;
			return orig(self, source, dmg, chunk, appPos, direction);
		}

		private static void Creature_Violence(On.Creature.orig_Violence orig, Creature self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, Creature.DamageType type, float damage, float stunBonus)
        {
			

			// Only conscious players are changed; every other call reaches orig with its arguments
			// untouched.
			if (self is Player && self.Consious)
				{
			Player player = self as Player;
			if (player.Quirrels().WearArmor)
			{
				for (int i = 0; i < player.grasps.Length; i++)
				{
					// Only the first held Quirrel mask found is set fully donned.
					if (player.grasps[i] != null && player.grasps[i].grabbed is VultureMask && ((player.grasps[i].grabbed) as VultureMask).maskGfx.maskType == QUIRREL)
					{
						VultureMask mask = player.grasps[i].grabbed as VultureMask;
						mask.donned = 1f;
						break;
					}
				}

				// Explosions play a bounce sound and throw off the first held Quirrel mask. It is
				// pushed by ten times the hit momentum plus a random vector of length 5.
				if (type == Creature.DamageType.Explosion)
				{
					self.room.PlaySound(SoundID.Spear_Fragment_Bounce, self.firstChunk.pos);
					for (int i = 0; i < player.grasps.Length; i++)
					{
						if (player.grasps[i] != null && player.grasps[i].grabbed is VultureMask && ((player.grasps[i].grabbed) as VultureMask).maskGfx.maskType == QUIRREL)
						{
							VultureMask mask = player.grasps[i].grabbed as VultureMask;
							// This goes through Player_ReleaseGrasp above, so a Quirrel who is
							// holding a horizontal direction keeps the mask.
							player.ReleaseGrasp(i);
							if (directionAndMomentum != null)
							{
								mask.firstChunk.vel += directionAndMomentum.Value * 10f + Custom.RNV() * 5f;
							}
							break;
						}
					}
				}
				else
				{
					// A non-explosive hit plays a shell-bounce sound and scatters 10 white sparks
					// around the first body chunk.
					self.room.PlaySound(SoundID.Spear_Bounce_Off_Creauture_Shell, self.mainBodyChunk);
					for (int j = 0; j < 10; j++)
					{
						self.room.AddObject(new Spark(self.firstChunk.pos + Custom.DegToVec(UnityEngine.Random.value * 360f) * 5f * UnityEngine.Random.value, self.firstChunk.vel * -0.1f + Custom.DegToVec(UnityEngine.Random.value * 360f) * Mathf.Lerp(0.2f, 0.4f, UnityEngine.Random.value) * self.firstChunk.vel.magnitude, new Color(1f, 1f, 1f), null, 10, 170));
					}
				}
				// The parameters are rewritten before orig runs, so the hit still lands but as a
				// blunt hit with no damage or stun. For example, a 1.0 stab becomes a 0 blunt hit,
				// and blockCount is set to 2.
				stunBonus = 0f;
				damage = 0f;
				type = Creature.DamageType.Blunt;
				player.Quirrels().blockCount = 2;
			}
		}
			orig(self, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);

	}

		/// <summary>
		/// Passes straight through to the original with no change.
		/// </summary>
		private static void Player_GraphicsModuleUpdated(On.Player.orig_GraphicsModuleUpdated orig, Player self, bool actuallyViewed, bool eu)
        {
			orig(self, actuallyViewed, eu);
		}

		/// <summary>
		/// For a Quirrel, the mask stored as quirrelMask reports CantGrab; every other object keeps
		/// its original grabability.
		/// </summary>
		private static Player.ObjectGrabability Player_Grabability(On.Player.orig_Grabability orig, Player self, PhysicalObject obj)
		{
			Player.ObjectGrabability result = orig(self, obj);
			if (!self.isQuirrel(out Quirrel quirrel))
				return result;
			return obj == quirrel.quirrelMask ? Player.ObjectGrabability.CantGrab : result;
		}
		private static void Player_GrabUpdate(On.Player.orig_GrabUpdate orig, Player self, bool eu)
		{
			orig(self, eu);
			if (!self.isQuirrel(out Quirrel quirrel))
				return;
			for (int i = 0; i < self.grasps.Length; i++)
			{
				if (self.grasps[i] != null && self.grasps[i].grabbed != null)
				{
					VultureMask mask = self.grasps[i].grabbed as VultureMask;
					// Needs up held plus a pickup press that was not held on the previous frame,
					// so a single press equips a mask once.
					bool grab = self.input[0].y > 0 && self.input[0].pckp && !self.input[1].pckp;
					if (mask != null && mask.maskGfx.maskType == QUIRREL && grab)
					{
						Debug.Log("装备面具");
						// Equipping stores the mask on the Quirrel, forbids it, plays the stash
						// sound and lets go of it.
						quirrel.quirrelMask = mask;
						mask.Forbid();
						self.room.PlaySound(SoundID.Slugcat_Stash_Spear_On_Back, self.firstChunk);
						self.ReleaseGrasp(i);
					}
				}
			}
		}

		private static void Load()
        {
			Futile.atlasManager.LoadAtlas("atlas/QuirrelMask");
        }


		private static void VultureMaskGraphics_ctor_PhysicalObject_AbstractVultureMask_int(On.MoreSlugcats.VultureMaskGraphics.orig_ctor_PhysicalObject_AbstractVultureMask_int orig, MoreSlugcats.VultureMaskGraphics self, PhysicalObject attached, VultureMask.AbstractVultureMask abstractMask, int firstSprite)
		{
			orig(self, attached, abstractMask, firstSprite);
			// This assignment is what marks a mask as QUIRREL for the other hooks.
			if (self.overrideSprite == "QuirrelMask")
				self.maskType = QUIRREL;
		}


		private static void VultureMaskGraphics_DrawSprites(On.MoreSlugcats.VultureMaskGraphics.orig_DrawSprites orig, MoreSlugcats.VultureMaskGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
			orig(self, sLeaser, rCam, timeStacker, camPos);
			// Runs after the original draw, so white is the last colour applied to sprite 0 on
			// each frame.
			if (self.overrideSprite == "QuirrelMask")
				sLeaser.sprites[0].color = Color.white;
		}
	}
}
