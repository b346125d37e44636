// Stand-in for MonoMod HookGen's generated namespaces On and IL: for each method the plug-in hooks, its orig and hook delegates, its hook chain and its event.
using System;
using MonoMod.Cil;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static HookChain<hook_OnModsInit, orig_OnModsInit> OnModsInitChain = new("OnModsInitBody");
        /// <summary>
        /// Removing a handler does nothing in this stub, so a hook once added stays, whereas with
        /// HookGen a -= takes the hook off again.
        /// </summary>
        public static event hook_OnModsInit OnModsInit { add => OnModsInitChain.Add(value); remove { } }

        /// <summary>
        /// Only the orig delegate is declared for LoadSetupValues, with no hook delegate or event,
        /// so it cannot be hooked through this class, whereas HookGen gives every method a hook_
        /// delegate and an event.
        /// </summary>
        public delegate global::RainWorldGame.SetupValues orig_LoadSetupValues(bool distributionBuild);
    }

    public static class RainCycle
    {
        public delegate void orig_ctor(global::RainCycle self, World world, float minutes);
        public delegate void hook_ctor(orig_ctor orig, global::RainCycle self, World world, float minutes);
        public static HookChain<hook_ctor, orig_ctor> ctorChain = new("ctorBody");
        public static event hook_ctor ctor { add => ctorChain.Add(value); remove { } }
    }

    public static class RoomSpecificScript
    {
        public delegate void orig_AddRoomSpecificScript(Room room);
        public delegate void hook_AddRoomSpecificScript(orig_AddRoomSpecificScript orig, Room room);
        public static HookChain<hook_AddRoomSpecificScript, orig_AddRoomSpecificScript> AddRoomSpecificScriptChain = new(global::RoomSpecificScript.AddRoomSpecificScriptBody);
        public static event hook_AddRoomSpecificScript AddRoomSpecificScript { add => AddRoomSpecificScriptChain.Add(value); remove { } }
    }

    public static class Player
    {
        public delegate void orig_Update(global::Player self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::Player self, bool eu);
        public static HookChain<hook_Update, orig_Update> UpdateChain = new("UpdateBody");
        public static event hook_Update Update { add => UpdateChain.Add(value); remove { } }

        public delegate void orig_MovementUpdate(global::Player self, bool eu);
        public delegate void hook_MovementUpdate(orig_MovementUpdate orig, global::Player self, bool eu);
        public static HookChain<hook_MovementUpdate, orig_MovementUpdate> MovementUpdateChain = new("MovementUpdateBody");
        public static event hook_MovementUpdate MovementUpdate { add => MovementUpdateChain.Add(value); remove { } }

        public delegate void orig_TerrainImpact(global::Player self, int chunk, IntVector2 direction, float speed, bool firstContact);
        public delegate void hook_TerrainImpact(orig_TerrainImpact orig, global::Player self, int chunk, IntVector2 direction, float speed, bool firstContact);
        public static HookChain<hook_TerrainImpact, orig_TerrainImpact> TerrainImpactChain = new("TerrainImpactBody");
        public static event hook_TerrainImpact TerrainImpact { add => TerrainImpactChain.Add(value); remove { } }

        public delegate void orig_GraphicsModuleUpdated(global::Player self, bool actuallyViewed, bool eu);
        public delegate void hook_GraphicsModuleUpdated(orig_GraphicsModuleUpdated orig, global::Player self, bool actuallyViewed, bool eu);
        public static HookChain<hook_GraphicsModuleUpdated, orig_GraphicsModuleUpdated> GraphicsModuleUpdatedChain = new("GraphicsModuleUpdatedBody");
        public static event hook_GraphicsModuleUpdated GraphicsModuleUpdated { add => GraphicsModuleUpdatedChain.Add(value); remove { } }

        public delegate void orig_ReleaseGrasp(global::Player self, int grasp);
        public delegate void hook_ReleaseGrasp(orig_ReleaseGrasp orig, global::Player self, int grasp);
        public static HookChain<hook_ReleaseGrasp, orig_ReleaseGrasp> ReleaseGraspChain = new("ReleaseGraspBody");
        public static event hook_ReleaseGrasp ReleaseGrasp { add => ReleaseGraspChain.Add(value); remove { } }

        public delegate bool orig_SpearStick(global::Player self, Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction);
        public delegate bool hook_SpearStick(orig_SpearStick orig, global::Player self, Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction);
        public static HookChain<hook_SpearStick, orig_SpearStick> SpearStickChain = new("SpearStickBody");
        public static event hook_SpearStick SpearStick { add => SpearStickChain.Add(value); remove { } }

        /// <summary>
        /// Grabability and GrabUpdate likewise have only their orig delegates here, with no hook
        /// delegate or event to add to.
        /// </summary>
        public delegate global::Player.ObjectGrabability orig_Grabability(global::Player self, PhysicalObject obj);
        public delegate void orig_GrabUpdate(global::Player self, bool eu);
    }

    public static class AbstractPhysicalObject
    {
        public delegate bool orig_UsesAPersistantTracker(global::AbstractPhysicalObject abs);
        public delegate bool hook_UsesAPersistantTracker(orig_UsesAPersistantTracker orig, global::AbstractPhysicalObject abs);
        public static HookChain<hook_UsesAPersistantTracker, orig_UsesAPersistantTracker> UsesAPersistantTrackerChain = new(global::AbstractPhysicalObject.UsesAPersistantTrackerBody);
        public static event hook_UsesAPersistantTracker UsesAPersistantTracker { add => UsesAPersistantTrackerChain.Add(value); remove { } }
    }

    public static class VultureMask
    {
        public delegate void orig_Update(global::VultureMask self, bool eu);
        public delegate void hook_Update(orig_Update orig, global::VultureMask self, bool eu);
        public static HookChain<hook_Update, orig_Update> UpdateChain = new("UpdateBody");
        public static event hook_Update Update { add => UpdateChain.Add(value); remove { } }
    }

    public static class Creature
    {
        public delegate void orig_Violence(global::Creature self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public delegate void hook_Violence(orig_Violence orig, global::Creature self, BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, global::Creature.DamageType type, float damage, float stunBonus);
        public static HookChain<hook_Violence, orig_Violence> ViolenceChain = new("ViolenceBody");
        public static event hook_Violence Violence { add => ViolenceChain.Add(value); remove { } }
    }

    public static class PlayerGraphics
    {
        public delegate void orig_Update(global::PlayerGraphics self);
        public delegate void hook_Update(orig_Update orig, global::PlayerGraphics self);
        public static HookChain<hook_Update, orig_Update> UpdateChain = new("UpdateBody");
        public static event hook_Update Update { add => UpdateChain.Add(value); remove { } }

        public delegate void orig_InitiateSprites(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public delegate void hook_InitiateSprites(orig_InitiateSprites orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
        public static HookChain<hook_InitiateSprites, orig_InitiateSprites> InitiateSpritesChain = new("InitiateSpritesBody");
        public static event hook_InitiateSprites InitiateSprites { add => InitiateSpritesChain.Add(value); remove { } }

        public delegate void orig_AddToContainer(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
        public delegate void hook_AddToContainer(orig_AddToContainer orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
        public static HookChain<hook_AddToContainer, orig_AddToContainer> AddToContainerChain = new("AddToContainerBody");
        public static event hook_AddToContainer AddToContainer { add => AddToContainerChain.Add(value); remove { } }

        public delegate void orig_DrawSprites(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static HookChain<hook_DrawSprites, orig_DrawSprites> DrawSpritesChain = new("DrawSpritesBody");
        public static event hook_DrawSprites DrawSprites { add => DrawSpritesChain.Add(value); remove { } }

        public delegate void orig_ApplyPalette(global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
        public delegate void hook_ApplyPalette(orig_ApplyPalette orig, global::PlayerGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
        public static HookChain<hook_ApplyPalette, orig_ApplyPalette> ApplyPaletteChain = new("ApplyPaletteBody");
        public static event hook_ApplyPalette ApplyPalette { add => ApplyPaletteChain.Add(value); remove { } }
    }

    public static class Oracle
    {
        public delegate void orig_GraphicsModuleUpdated(global::Oracle self, bool actuallyViewed, bool eu);
        public delegate void hook_GraphicsModuleUpdated(orig_GraphicsModuleUpdated orig, global::Oracle self, bool actuallyViewed, bool eu);
        public static HookChain<hook_GraphicsModuleUpdated, orig_GraphicsModuleUpdated> GraphicsModuleUpdatedChain = new("GraphicsModuleUpdatedBody");
        public static event hook_GraphicsModuleUpdated GraphicsModuleUpdated { add => GraphicsModuleUpdatedChain.Add(value); remove { } }
    }

    public static class SSOracleBehavior
    {
        public delegate void orig_SeePlayer(global::SSOracleBehavior self);
        public delegate void hook_SeePlayer(orig_SeePlayer orig, global::SSOracleBehavior self);
        public static HookChain<hook_SeePlayer, orig_SeePlayer> SeePlayerChain = new("SeePlayerBody");
        public static event hook_SeePlayer SeePlayer { add => SeePlayerChain.Add(value); remove { } }

        public delegate void orig_NewAction(global::SSOracleBehavior self, global::SSOracleBehavior.Action nextAction);
        public delegate void hook_NewAction(orig_NewAction orig, global::SSOracleBehavior self, global::SSOracleBehavior.Action nextAction);
        public static HookChain<hook_NewAction, orig_NewAction> NewActionChain = new("NewActionBody");
        public static event hook_NewAction NewAction { add => NewActionChain.Add(value); remove { } }

        public static class PebblesConversation
        {
            public delegate void orig_AddEvents(global::SSOracleBehavior.PebblesConversation self);
            public delegate void hook_AddEvents(orig_AddEvents orig, global::SSOracleBehavior.PebblesConversation self);
            public static HookChain<hook_AddEvents, orig_AddEvents> AddEventsChain = new("AddEventsBody");
            public static event hook_AddEvents AddEvents { add => AddEventsChain.Add(value); remove { } }
        }
    }

    public static class SLOracleBehaviorHasMark
    {
        public delegate void orig_InitateConversation(global::SLOracleBehaviorHasMark self);
        public delegate void hook_InitateConversation(orig_InitateConversation orig, global::SLOracleBehaviorHasMark self);
        public static HookChain<hook_InitateConversation, orig_InitateConversation> InitateConversationChain = new("InitateConversationBody");
        public static event hook_InitateConversation InitateConversation { add => InitateConversationChain.Add(value); remove { } }

        public delegate global::SLOracleBehaviorHasMark.MiscItemType orig_TypeOfMiscItem(global::SLOracleBehaviorHasMark self, PhysicalObject testItem);
        public delegate global::SLOracleBehaviorHasMark.MiscItemType hook_TypeOfMiscItem(orig_TypeOfMiscItem orig, global::SLOracleBehaviorHasMark self, PhysicalObject testItem);
        public static HookChain<hook_TypeOfMiscItem, orig_TypeOfMiscItem> TypeOfMiscItemChain = new("TypeOfMiscItemBody");
        public static event hook_TypeOfMiscItem TypeOfMiscItem { add => TypeOfMiscItemChain.Add(value); remove { } }

        public static class MoonConversation
        {
            public delegate void orig_AddEvents(global::SLOracleBehaviorHasMark.MoonConversation self);
            public delegate void hook_AddEvents(orig_AddEvents orig, global::SLOracleBehaviorHasMark.MoonConversation self);
            public static HookChain<hook_AddEvents, orig_AddEvents> AddEventsChain = new("AddEventsBody");
            public static event hook_AddEvents AddEvents { add => AddEventsChain.Add(value); remove { } }
        }
    }
}

namespace On.MoreSlugcats
{
    public static class VultureMaskGraphics
    {
        public delegate void orig_ctor_PhysicalObject_AbstractVultureMask_int(global::MoreSlugcats.VultureMaskGraphics self, PhysicalObject attached, global::VultureMask.AbstractVultureMask abstractMask, int firstSprite);
        public delegate void hook_ctor_PhysicalObject_AbstractVultureMask_int(orig_ctor_PhysicalObject_AbstractVultureMask_int orig, global::MoreSlugcats.VultureMaskGraphics self, PhysicalObject attached, global::VultureMask.AbstractVultureMask abstractMask, int firstSprite);
        public static HookChain<hook_ctor_PhysicalObject_AbstractVultureMask_int, orig_ctor_PhysicalObject_AbstractVultureMask_int> ctorChain = new("ctorBody");
        public static event hook_ctor_PhysicalObject_AbstractVultureMask_int ctor_PhysicalObject_AbstractVultureMask_int { add => ctorChain.Add(value); remove { } }

        public delegate void orig_DrawSprites(global::MoreSlugcats.VultureMaskGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public delegate void hook_DrawSprites(orig_DrawSprites orig, global::MoreSlugcats.VultureMaskGraphics self, RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
        public static HookChain<hook_DrawSprites, orig_DrawSprites> DrawSpritesChain = new("DrawSpritesBody");
        public static event hook_DrawSprites DrawSprites { add => DrawSpritesChain.Add(value); remove { } }
    }
}

namespace On.Menu
{
    public static class SlideShowMenuScene
    {
        public delegate void orig_ApplySceneSpecificAlphas(global::Menu.SlideShowMenuScene self);
        public delegate void hook_ApplySceneSpecificAlphas(orig_ApplySceneSpecificAlphas orig, global::Menu.SlideShowMenuScene self);
        public static HookChain<hook_ApplySceneSpecificAlphas, orig_ApplySceneSpecificAlphas> ApplySceneSpecificAlphasChain = new("ApplySceneSpecificAlphasBody");
        public static event hook_ApplySceneSpecificAlphas ApplySceneSpecificAlphas { add => ApplySceneSpecificAlphasChain.Add(value); remove { } }

        /// <summary>
        /// Update has only its orig delegate here, with no hook delegate or event.
        /// </summary>
        public delegate void orig_Update(global::Menu.SlideShowMenuScene self);
    }
}

namespace IL
{
    public static class Spear
    {
        public static ILHook<Func<global::Spear, SharedPhysics.CollisionResult, bool, bool>> HitSomethingHook = new(typeof(global::Spear), "HitSomethingBody");
        /// <summary>
        /// As with the On events, removing a manipulator does nothing in this stub.
        /// </summary>
        public static event ILContext.Manipulator HitSomething { add => HitSomethingHook.Add(value); remove { } }
    }

    public static class LizardAI
    {
        public static ILHook<Func<global::LizardAI, global::Creature, CreatureTemplate.Relationship>> UpdateDynamicRelationshipHook = new(typeof(global::LizardAI), "UpdateDynamicRelationshipBody");
        public static event ILContext.Manipulator IUseARelationshipTracker_UpdateDynamicRelationship { add => UpdateDynamicRelationshipHook.Add(value); remove { } }
    }

    public static class SSOracleBehavior
    {
        public static ILHook<Action<global::SSOracleBehavior, bool>> UpdateHook = new(typeof(global::SSOracleBehavior), "UpdateBody");
        public static event ILContext.Manipulator Update { add => UpdateHook.Add(value); remove { } }
    }
}
