// Stand-in for the game's objects: the update and draw bases, physical objects with their body chunks, abstract objects, vulture masks, spears, sparks, lights, the neuron and the lizard's relationship test.
using System;
using System.Collections.Generic;
using MonoMod.RuntimeDetour;
using RWCustom;
using UnityEngine;

/// <summary>
/// Hookable methods here call their On.* chain's Run, and Spear.HitSomething and LizardAI's
/// relationship test run the IL.* hook's Compiled delegate when there is one. The stubs call hooks
/// themselves, where the game's methods are patched in place, and the bodies are far simpler than
/// the game's.
/// </summary>
public interface IDrawable
{
    void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam);
    void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos);
    void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette);
    void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner);
}

public class RoomPalette
{
}

public class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletion;

    public virtual void Update(bool eu)
    {
    }

    public virtual void Destroy()
    {
        slatedForDeletion = true;
    }
}

public class CosmeticSprite : UpdatableAndDeletable, IDrawable
{
    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[0];
    }

    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
    }

    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }

    public virtual void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
    }
}

public class Spark(Vector2 pos, Vector2 vel, Color color, object lizard, int standardLifeTime, int exceptionalLifeTime) : CosmeticSprite
{
    public int life = standardLifeTime;

    /// <summary>
    /// Only counts life down from standardLifeTime. Pos, vel and color are ignored and nothing
    /// moves or is drawn, whereas the game's spark flies along its velocity and shows on screen.
    /// </summary>
    public override void Update(bool eu)
    {
        if (--life <= 0)
        {
            Destroy();
        }
    }
}

public class Explosion
{
    public class ExplosionLight(Vector2 pos, float rad, float alpha, int lifeTime, Color color) : UpdatableAndDeletable
    {
        public int life = lifeTime;

        /// <summary>
        /// Only counts life down; the game's explosion light also lights the room.
        /// </summary>
        public override void Update(bool eu)
        {
            if (--life <= 0)
            {
                Destroy();
            }
        }
    }
}

public struct WorldCoordinate(int room, int x, int y, int abstractNode)
{
    public int room = room;
    public int x = x;
    public int y = y;
    public int abstractNode = abstractNode;
}

public struct EntityID(int spawner, int number);

public class AbstractPhysicalObject(World world, AbstractPhysicalObject.AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
{
    public class AbstractObjectType(string value, bool register = false) : ExtEnum<AbstractObjectType>(value, register)
    {
        public static readonly AbstractObjectType Creature = new AbstractObjectType("Creature", true);
        public static readonly AbstractObjectType VultureMask = new AbstractObjectType("VultureMask", true);
        public static readonly AbstractObjectType NSHSwarmer = new AbstractObjectType("NSHSwarmer", true);
        public static readonly AbstractObjectType Spear = new AbstractObjectType("Spear", true);
    }

    public World world = world;
    public AbstractObjectType type = type;
    public PhysicalObject realizedObject = realizedObject;
    public WorldCoordinate pos = pos;

    public AbstractRoom Room => world.GetAbstractRoom(pos.room);

    public virtual void Realize()
    {
        // The base realizes only NSHSwarmer here and leaves realizedObject null for any other
        // plain type, whereas the game realizes every object type it knows.
        if (type == AbstractObjectType.NSHSwarmer)
        {
            realizedObject = new NSHSwarmer(this);
        }
    }

    public void RealizeInRoom()
    {
        Realize();
        realizedObject.PlaceInRoom(Room.realizedRoom);
    }

    public static bool UsesAPersistantTracker(AbstractPhysicalObject abs) => On.AbstractPhysicalObject.UsesAPersistantTrackerChain.Run(abs);

    // The game's own key items are not stood in for, so none is tracked by default.
    internal static bool UsesAPersistantTrackerBody(AbstractPhysicalObject abs) => false;
}

public class BodyChunk(PhysicalObject owner, int index, Vector2 pos, float rad, float mass)
{
    public PhysicalObject owner = owner;
    public int index = index;
    public Vector2 pos = pos;
    public Vector2 lastPos = pos;
    public Vector2 vel;
    public float mass = mass;

    // Moves by the velocity; a move into a solid tile stops the chunk there and is an impact.
    public void Update()
    {
        // No gravity or friction is applied (the owner's gravity field is never read), and a solid
        // tile zeroes the whole velocity, whereas the game's chunks fall and slide along terrain.
        lastPos = pos;
        Vector2 next = pos + vel;
        if (owner.room != null && vel != Vector2.zero && owner.room.IsSolid(owner.room.GetTilePosition(next)))
        {
            owner.TerrainImpact(index, new IntVector2(Math.Sign(vel.x), Math.Sign(vel.y)), vel.magnitude, true);
            vel = Vector2.zero;
            return;
        }
        pos = next;
    }

    public void HardSetPosition(Vector2 newPos)
    {
        pos = newPos;
        lastPos = newPos;
    }

    public void MoveFromOutsideMyUpdate(bool eu, Vector2 moveTo)
    {
        pos = moveTo;
    }
}

public class PhysicalObject : UpdatableAndDeletable
{
    public class Appendage
    {
        public class Pos
        {
        }
    }

    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public GraphicsModule graphicsModule;
    public List<Creature.Grasp> grabbedBy = new List<Creature.Grasp>();
    public float gravity = 0.9f;

    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject)
    {
        this.abstractPhysicalObject = abstractPhysicalObject;
        abstractPhysicalObject.realizedObject = this;
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 5f, 0.1f) };
    }

    public BodyChunk firstChunk => bodyChunks[0];

    public float EffectiveRoomGravity => room.gravity;

    public override void Update(bool eu)
    {
        for (int i = 0; i < bodyChunks.Length; i++)
        {
            bodyChunks[i].Update();
        }
    }

    public virtual void GraphicsModuleUpdated(bool actuallyViewed, bool eu)
    {
    }

    public virtual void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact)
    {
    }

    public virtual void PlaceInRoom(Room placeRoom)
    {
        placeRoom.AddObject(this);
        for (int i = 0; i < bodyChunks.Length; i++)
        {
            bodyChunks[i].HardSetPosition(placeRoom.MiddleOfTile(abstractPhysicalObject.pos) + new Vector2(0f, -5f * i));
        }
    }
}

public class GraphicsModule(PhysicalObject owner) : IDrawable
{
    public PhysicalObject owner = owner;

    public virtual void Update()
    {
    }

    public virtual void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[0];
    }

    public virtual void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
    }

    public virtual void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }

    public virtual void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
    }
}

public class PlayerCarryableItem(AbstractPhysicalObject abstractPhysicalObject) : PhysicalObject(abstractPhysicalObject)
{
    /// <summary>
    /// Empty body here; the game's Forbid keeps players from picking the item up for a short time.
    /// </summary>
    public void Forbid()
    {
    }
}

public class Weapon(AbstractPhysicalObject abstractPhysicalObject) : PlayerCarryableItem(abstractPhysicalObject);

public class Spear(AbstractPhysicalObject abstractPhysicalObject, World world) : Weapon(abstractPhysicalObject)
{
    public float spearDamageBonus = 1f;
    public Creature stuckInObject;

    public bool HitSomething(SharedPhysics.CollisionResult result, bool eu)
    {
        Func<Spear, SharedPhysics.CollisionResult, bool, bool> patched = IL.Spear.HitSomethingHook.Compiled;
        return patched != null ? patched(this, result, eu) : HitSomethingBody(result, eu);
    }

    // Read by IL hooks: the damage of the hit is spearDamageBonus, loaded as this.spearDamageBonus.
    internal bool HitSomethingBody(SharedPhysics.CollisionResult result, bool eu)
    {
        Creature creature = result.obj as Creature;
        if (creature == null)
        {
            return false;
        }
        float damage = spearDamageBonus;
        if (creature.SpearStick(this, damage, result.chunk, result.onAppendagePos, firstChunk.vel))
        {
            stuckInObject = creature;
        }
        creature.Violence(firstChunk, firstChunk.vel * firstChunk.mass, result.chunk, result.onAppendagePos, Creature.DamageType.Stab, damage, 20f);
        return true;
    }
}

public class VultureMask : PlayerCarryableItem, IDrawable
{
    public class MaskType(string value, bool register = false) : ExtEnum<MaskType>(value, register)
    {
        public static readonly MaskType NORMAL = new MaskType("NORMAL", true);
    }

    public class AbstractVultureMask(World world, PhysicalObject obj, WorldCoordinate pos, EntityID ID, int colorSeed, bool king, bool scavKing = false, string spriteOverride = "") : AbstractPhysicalObject(world, AbstractObjectType.VultureMask, obj, pos, ID)
    {
        public string spriteOverride = spriteOverride;

        public override void Realize()
        {
            realizedObject = new VultureMask(this, world);
        }
    }

    public MoreSlugcats.VultureMaskGraphics maskGfx;
    public float donned;
    public Vector2 rotationA;

    public VultureMask(AbstractPhysicalObject abstractPhysicalObject, World world) : base(abstractPhysicalObject)
    {
        maskGfx = new MoreSlugcats.VultureMaskGraphics(this, abstractPhysicalObject as AbstractVultureMask, 0);
    }

    public override void Update(bool eu) => On.VultureMask.UpdateChain.Run(this, eu);

    internal void UpdateBody(bool eu)
    {
        base.Update(eu);
    }

    public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        sLeaser.sprites = new FSprite[1];
        maskGfx.InitiateSprites(sLeaser, rCam);
        AddToContainer(sLeaser, rCam, null);
    }

    public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        maskGfx.DrawSprites(sLeaser, rCam, timeStacker, camPos);
    }

    public void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }

    public void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        (newContatiner ?? rCam.ReturnFContainer("Items")).AddChild(sLeaser.sprites[0]);
    }
}

namespace MoreSlugcats
{
    public class VultureMaskGraphics
    {
        public PhysicalObject attachedTo;
        public VultureMask.MaskType maskType;
        public string overrideSprite;
        public int firstSprite;
        public Color color = new Color(0.9f, 0.85f, 0.7f);

        public VultureMaskGraphics(PhysicalObject attached, VultureMask.AbstractVultureMask abstractMask, int firstSprite)
        {
            On.MoreSlugcats.VultureMaskGraphics.ctorChain.Run(this, attached, abstractMask, firstSprite);
        }

        internal void ctorBody(PhysicalObject attached, VultureMask.AbstractVultureMask abstractMask, int firstSprite)
        {
            attachedTo = attached;
            this.firstSprite = firstSprite;
            overrideSprite = abstractMask.spriteOverride;
            maskType = VultureMask.MaskType.NORMAL;
        }

        public void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
        {
            // Builds one sprite only, whereas the game's mask graphics use several.
            sLeaser.sprites[firstSprite] = new FSprite(string.IsNullOrEmpty(overrideSprite) ? "KrakenMask0" : overrideSprite);
        }

        public void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.MoreSlugcats.VultureMaskGraphics.DrawSpritesChain.Run(this, sLeaser, rCam, timeStacker, camPos);

        internal void DrawSpritesBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
        {
            // Places the sprite at the first chunk's current position with a fixed color and
            // ignores rotationA, donned and timeStacker, whereas the game rotates and tints the
            // mask and interpolates between frames.
            sLeaser.sprites[firstSprite].SetPosition(attachedTo.firstChunk.pos - camPos);
            sLeaser.sprites[firstSprite].color = color;
        }
    }
}

public class NSHSwarmer(AbstractPhysicalObject abstractPhysicalObject) : PhysicalObject(abstractPhysicalObject);

public static class CreatureTemplate
{
    /// <summary>
    /// A bare two-value enum here; the game's relationship is a struct that carries a type and an
    /// intensity.
    /// </summary>
    public enum Relationship
    {
        Eats,
        Afraid
    }
}

public interface IUseARelationshipTracker
{
    CreatureTemplate.Relationship UpdateDynamicRelationship(Creature other);
}

public class LizardAI : IUseARelationshipTracker
{
    CreatureTemplate.Relationship IUseARelationshipTracker.UpdateDynamicRelationship(Creature other)
    {
        Func<LizardAI, Creature, CreatureTemplate.Relationship> patched = IL.LizardAI.UpdateDynamicRelationshipHook.Compiled;
        return patched != null ? patched(this, other) : UpdateDynamicRelationshipBody(other);
    }

    // Read by IL hooks: a creature holding a vulture mask frightens a lizard.
    internal CreatureTemplate.Relationship UpdateDynamicRelationshipBody(Creature other)
    {
        for (int i = 0; i < other.grasps.Length; i++)
        {
            if (other.grasps[i] != null && other.grasps[i].grabbed is VultureMask)
            {
                return CreatureTemplate.Relationship.Afraid;
            }
        }
        return CreatureTemplate.Relationship.Eats;
    }
}

public static class SharedPhysics
{
    public struct CollisionResult(PhysicalObject obj, BodyChunk chunk, PhysicalObject.Appendage.Pos onAppendagePos, bool hitSomething, Vector2 collisionPoint)
    {
        public PhysicalObject obj = obj;
        public BodyChunk chunk = chunk;
        public PhysicalObject.Appendage.Pos onAppendagePos = onAppendagePos;
    }

    // Walks the line a pixel at a time and gives the first solid tile it enters.
    public static IntVector2? RayTraceTilesForTerrainReturnFirstSolid(Room room, Vector2 from, Vector2 to)
    {
        int steps = Math.Max(1, (int)Math.Ceiling(Vector2.Distance(from, to)));
        for (int i = 0; i <= steps; i++)
        {
            IntVector2 tile = room.GetTilePosition(Vector2.Lerp(from, to, i / (float)steps));
            if (room.IsSolid(tile))
            {
                return tile;
            }
        }
        return null;
    }
}
