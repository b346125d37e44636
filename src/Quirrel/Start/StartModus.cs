/*
 * Sets up the start of this character's campaign. On cycle 0 of its save, the rain cycle is built
 * with the pre-cycle start forced, and the first realization of room SU_C01 gets a QuirrelStart
 * object. Once the screen fade drops below 1, QuirrelStart spawns a mask with the "QuirrelMask"
 * override at room coordinate (350, 13). It puts the mask in grasp 0 of player 0 and then destroys
 * itself after that single pass. With co-op available, the work goes through one QuirrelPlayers
 * per player, but only player number 0 receives a mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Cecil.Cil;
using MonoMod.Cil;
using HUD;
using Menu;
using MoreSlugcats;
using UnityEngine;
using RWCustom;
using MonoMod.RuntimeDetour;
using BepInEx;

namespace Selroza.QuirrelCat.code.Quirrel.Start
{
	public static class StartModus
	{
		public static void Hook()
		{
			On.RainCycle.ctor += RainCycle_ctor;
			On.RoomSpecificScript.AddRoomSpecificScript += RoomSpecificScript_AddRoomSpecificScript;
		}

        private static void RainCycle_ctor(On.RainCycle.orig_ctor orig, RainCycle self, World world, float minutes)
        {
            // Forces the pre-cycle start only on the very first cycle of this character's story
            // save; the setting is put back once this cycle is built.
            bool forcePrecycles = world.game.rainWorld.setup.forcePrecycles;
            if (world.game.IsStorySession && world.game.GetStorySession.saveState.saveStateNumber == Quirrel.QuirrelName && world.game.GetStorySession.saveState.cycleNumber == 0)
            {
				world.game.rainWorld.setup.forcePrecycles = true;
			}
			orig(self, world, minutes);
			world.game.rainWorld.setup.forcePrecycles = forcePrecycles;
		}
		private static RainWorldGame.SetupValues RainWorld_LoadSetupValues(On.RainWorld.orig_LoadSetupValues orig, bool distributionBuild)
        {
			var setup = orig(distributionBuild);
			// Whenever this runs, the returned setup has forcePrecycles set, whatever the session.
			setup.forcePrecycles = true;
			return setup;
		}

		private static void RoomSpecificScript_AddRoomSpecificScript(On.RoomSpecificScript.orig_AddRoomSpecificScript orig, Room room)
		{
			orig(room);
			switch (room.abstractRoom.name)
			{
				case "SU_C01":
				// Only the start room, realized the first time on cycle 0 of this save, gets the
				// start script.
					if (!room.game.IsStorySession || room.game.GetStorySession.saveState.saveStateNumber != Quirrel.QuirrelName || !room.abstractRoom.firstTimeRealized || room.game.GetStorySession.saveState.cycleNumber != 0)
						return;
					room.AddObject(new QuirrelStart(room));
					return;
			}
		}
	}

	class QuirrelStart : UpdatableAndDeletable
	{
		public Room room;
		List<Player> players;
		VultureMask.AbstractVultureMask mask;
		int maskCount = 0;
		public List<QuirrelPlayers> quirrelmodePlayers;
        public QuirrelStart(Room room)
        {
			this.room = room;


			
			// An entry is null when that player's creature is not realized as a Player.
			players = new List<Player>(room.game.Players.Select(x=>x.realizedCreature as Player));
			if (ModManager.CoopAvailable)
            {
				quirrelmodePlayers = new List<QuirrelPlayers>();
				for (int i = 0; i < players.Count; i++)
					quirrelmodePlayers.Add(new QuirrelPlayers(this, i));
			}
		}

        public override void Update(bool eu)
        {
			base.Update(eu);

			// The HUD subregion tracker's counter is held at 0 on every update for as long as this
			// object exists.
			if (room.game.cameras[0].hud != null && room.game.cameras[0].hud.textPrompt != null && room.game.cameras[0].hud.textPrompt.subregionTracker != null)
			{
				room.game.cameras[0].hud.textPrompt.subregionTracker.counter = 0;
			}

			// Does nothing until fadeToBlack drops below 1.
			if (this.room.game.manager.fadeToBlack < 1f)
			{
				Debug.Log("加载奎若起始状态");
				if (ModManager.CoopAvailable)
					CoopModeUpdate();
				else
					SinglePlayerUpdate();
			}
			
		}
		void SinglePlayerUpdate()
        {
			if (room.game.Players[0].realizedCreature is Player player)
			{
				// The "QuirrelMask" override is what the hooks in Mask use to treat this object as
				// the Quirrel mask. The random integer is a rounded value from 0 to 100.
				VultureMask.AbstractVultureMask mask = new VultureMask.AbstractVultureMask(this.room.world, null, new WorldCoordinate(this.room.abstractRoom.index, 350 /*x*/, 13/*y*/,  0), this.room.game.GetNewID(), Mathf.RoundToInt(UnityEngine.Random.Range(0f, 100f)), false, false, "QuirrelMask");
				this.room.abstractRoom.AddEntity(mask);
				mask.RealizeInRoom();
				player.SlugcatGrab(mask.realizedObject, 0);

			}
			// The object is destroyed after one attempt, even when player 0 is not realized, so
			// the mask spawns at most once.
			Destroy();
		}

		void CoopModeUpdate()
        {
			bool flag = true;

			foreach (var q in quirrelmodePlayers)
			{
				q.Update();
			}

			// flag is never changed, so the object is always destroyed after the first pass over
			// the players.
			if (flag)
			{
				Destroy();
			}
		}

		public class QuirrelPlayers
		{
			QuirrelStart owner;
			int playerNumber;

			/// <summary>
			/// True only for a realized Player whose playerNumber is 0.
			/// </summary>
			public bool MainPlayer => Player is Player player && player.playerState.playerNumber == 0;

			/// <summary>
			/// Gives null if the room is null or the creature at this index is not a realized
			/// Player.
			/// </summary>
			public Player Player => owner.room?.game.Players[playerNumber].realizedCreature as Player;

			public QuirrelPlayers(QuirrelStart owner, int playerNumber)
			{
				this.owner = owner;
				this.playerNumber = playerNumber;
			}



			public void Update()
			{
				if (MainPlayer)
				{
					// Spawns and hands over the mask the same way SinglePlayerUpdate does.
					VultureMask.AbstractVultureMask mask = new VultureMask.AbstractVultureMask(owner.room.world, null, new WorldCoordinate(owner.room.abstractRoom.index, 350, 13, 0) , owner.room.game.GetNewID(), Mathf.RoundToInt(UnityEngine.Random.Range(0f, 100f)), false, false, "QuirrelMask");
					owner.room.abstractRoom.AddEntity(mask);
					mask.RealizeInRoom();
					Player.SlugcatGrab(mask.realizedObject, 0);
				}
			}



		}
	}
}
