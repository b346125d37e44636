// Stand-in for the game's creatures and player: grasps, damage and stun, input, movement and the player's graphics (sprites laid out as the game lays them).
using System;
using RWCustom;
using UnityEngine;

public class GenericBodyPart
{
    public Vector2 pos;
    public Vector2 lastPos;
}

public class PlayerState(int playerNumber)
{
    public int playerNumber = playerNumber;
    public bool permaDead;
}

public class AbstractCreature(World world, WorldCoordinate pos, EntityID ID, int playerNumber) : AbstractPhysicalObject(world, AbstractObjectType.Creature, null, pos, ID)
{
    public PlayerState state = new PlayerState(playerNumber);

    public Creature realizedCreature => realizedObject as Creature;

    public override void Realize()
    {
        realizedObject = new Player(this, world);
    }
}

public class Creature(AbstractCreature abstractCreature) : PhysicalObject(abstractCreature)
{
    public class DamageType(string value, bool register = false) : ExtEnum<DamageType>(value, register)
    {
        public static readonly DamageType Blunt = new DamageType("Blunt", true);
        public static readonly DamageType Stab = new DamageType("Stab", true);
        public static readonly DamageType Explosion = new DamageType("Explosion", true);
    }

    public class Grasp(Creature grabber, PhysicalObject grabbed, int graspUsed)
    {
        public Creature grabber = grabber;
        public PhysicalObject grabbed = grabbed;
        public int graspUsed = graspUsed;

        public void Release()
        {
            if (grabber.grasps[graspUsed] == this)
            {
                grabber.grasps[graspUsed] = null;
            }
            grabbed.grabbedBy.Remove(this);
        }
    }

    public Grasp[] grasps = new Grasp[2];
    public int stun;
    public bool dead;
    public float health = 1f;

    public bool Consious => !dead && stun <= 0;

    public BodyChunk mainBodyChunk => bodyChunks[0];

    public override void Update(bool eu)
    {
        base.Update(eu);
        if (stun > 0)
        {
            stun--;
        }
    }

    public virtual bool SpearStick(Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction) => true;

    public void Violence(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
    {
        On.Creature.ViolenceChain.Run(this, source, directionAndMomentum, hitChunk, hitAppendage, type, damage, stunBonus);
    }

    // The hit pushes the chunk by its momentum, takes health and stuns.
    internal void ViolenceBody(BodyChunk source, Vector2? directionAndMomentum, BodyChunk hitChunk, PhysicalObject.Appendage.Pos hitAppendage, DamageType type, float damage, float stunBonus)
    {
        if (directionAndMomentum.HasValue && hitChunk != null)
        {
            hitChunk.vel += directionAndMomentum.Value / hitChunk.mass;
        }
        health -= damage;
        stun = Math.Max(stun, (int)(damage * 30f + stunBonus));
        dead = dead || health <= 0f;
    }

    public virtual void ReleaseGrasp(int grasp)
    {
        grasps[grasp]?.Release();
    }
}

public class Player : Creature
{
    public class AnimationIndex(string value, bool register = false) : ExtEnum<AnimationIndex>(value, register)
    {
        public static readonly AnimationIndex None = new AnimationIndex("None", true);
        public static readonly AnimationIndex Roll = new AnimationIndex("Roll", true);
    }

    public class BodyModeIndex(string value, bool register = false) : ExtEnum<BodyModeIndex>(value, register)
    {
        public static readonly BodyModeIndex Stand = new BodyModeIndex("Stand", true);
        public static readonly BodyModeIndex Crawl = new BodyModeIndex("Crawl", true);
        public static readonly BodyModeIndex Swimming = new BodyModeIndex("Swimming", true);
    }

    public enum ObjectGrabability
    {
        CantGrab
    }

    public struct InputPackage(int x, int y, bool jmp, bool pckp)
    {
        public int x = x;
        public int y = y;
        public bool jmp = jmp;
        public bool pckp = pckp;
        public Vector2 analogueDir = new Vector2(x, y).normalized;
        public int downDiagonal = y < 0 ? x : 0;
    }

    public class SlugOnBack
    {
        /// <summary>
        /// Does nothing in this stub, unlike the game, where this takes the slugcat off the
        /// player's back.
        /// </summary>
        public void DropSlug()
        {
        }
    }

    public SlugcatStats slugcatStats;
    public PlayerState playerState;
    public InputPackage[] input = new InputPackage[10];
    public AnimationIndex animation = AnimationIndex.None;
    public BodyModeIndex bodyMode = BodyModeIndex.Stand;
    public int rollDirection;
    public int rollCounter;
    public bool standing = true;
    public int canJump = 5;
    public float sleepCurlUp;
    public SlugOnBack slugOnBack;
    public AbstractPhysicalObject objectInStomach;

    public Player(AbstractCreature abstractCreature, World world) : base(abstractCreature)
    {
        slugcatStats = new SlugcatStats(world.game.StoryCharacter);
        playerState = abstractCreature.state;
        bodyChunks = new[] { new BodyChunk(this, 0, Vector2.zero, 9f, 0.35f), new BodyChunk(this, 1, Vector2.zero, 8f, 0.35f) };
        graphicsModule = new PlayerGraphics(this);
    }

    public override void Update(bool eu) => On.Player.UpdateChain.Run(this, eu);

    internal void UpdateBody(bool eu)
    {
        base.Update(eu);
        MovementUpdate(eu);
        GrabUpdate(eu);
    }

    public void MovementUpdate(bool eu) => On.Player.MovementUpdateChain.Run(this, eu);

    // A roll pushes along rollDirection and ends after 15 updates.
    internal void MovementUpdateBody(bool eu)
    {
        if (animation != AnimationIndex.Roll)
        {
            return;
        }
        rollCounter++;
        bodyChunks[0].vel.x += rollDirection;
        bodyChunks[1].vel.x += rollDirection;
        if (rollCounter > 15)
        {
            animation = AnimationIndex.None;
        }
    }

    // What the player holds stays at its hand.
    public void GrabUpdate(bool eu)
    {
        for (int i = 0; i < grasps.Length; i++)
        {
            if (grasps[i] != null)
            {
                grasps[i].grabbed.firstChunk.HardSetPosition(mainBodyChunk.pos + new Vector2(i == 0 ? -10f : 10f, 0f));
            }
        }
    }

    public override void TerrainImpact(int chunk, IntVector2 direction, float speed, bool firstContact) => On.Player.TerrainImpactChain.Run(this, chunk, direction, speed, firstContact);

    // A hard impact stuns.
    internal void TerrainImpactBody(int chunk, IntVector2 direction, float speed, bool firstContact)
    {
        if (speed > 12f)
        {
            stun = Math.Max(stun, (int)speed);
        }
    }

    public override void GraphicsModuleUpdated(bool actuallyViewed, bool eu) => On.Player.GraphicsModuleUpdatedChain.Run(this, actuallyViewed, eu);

    /// <summary>
    /// Empty in this stub, while the game places held objects at the hands in this call; here
    /// GrabUpdate does that instead, at fixed offsets from the main chunk.
    /// </summary>
    internal void GraphicsModuleUpdatedBody(bool actuallyViewed, bool eu)
    {
    }

    public override void ReleaseGrasp(int grasp) => On.Player.ReleaseGraspChain.Run(this, grasp);

    internal void ReleaseGraspBody(int grasp)
    {
        base.ReleaseGrasp(grasp);
    }

    public override bool SpearStick(Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction) => On.Player.SpearStickChain.Run(this, source, dmg, chunk, appPos, direction);

    internal bool SpearStickBody(Weapon source, float dmg, BodyChunk chunk, PhysicalObject.Appendage.Pos appPos, Vector2 direction) => true;

    public void SlugcatGrab(PhysicalObject obj, int graspUsed)
    {
        ReleaseGrasp(graspUsed);
        grasps[graspUsed] = new Grasp(this, obj, graspUsed);
        obj.grabbedBy.Add(grasps[graspUsed]);
    }
}

public class PlayerGraphics : GraphicsModule
{
    public class TailSegment : GenericBodyPart
    {
        public float rad;

        /// <summary>
        /// Returns rad unchanged in this stub, while in the game the radius changes with how far
        /// the segment is stretched.
        /// </summary>
        public float StretchedRad => rad;
    }

    public Player player;
    public Vector2[,] drawPositions = new Vector2[2, 2];
    public TailSegment[] tail = new TailSegment[4];
    public GenericBodyPart head = new GenericBodyPart();
    public float malnourished;

    public PlayerGraphics(PhysicalObject ow) : base(ow)
    {
        player = ow as Player;
        for (int i = 0; i < tail.Length; i++)
        {
            tail[i] = new TailSegment { rad = 6f - 1.5f * i };
        }
    }

    public override void Update() => On.PlayerGraphics.UpdateChain.Run(this);

    // The body follows its chunks, the head sits above the first, the tail hangs from the second.
    internal void UpdateBody()
    {
        for (int i = 0; i < 2; i++)
        {
            drawPositions[i, 1] = drawPositions[i, 0];
            drawPositions[i, 0] = player.bodyChunks[i].pos;
        }
        head.lastPos = head.pos;
        head.pos = player.bodyChunks[0].pos + new Vector2(0f, 5f);
        Vector2 anchor = player.bodyChunks[1].pos;
        for (int i = 0; i < tail.Length; i++)
        {
            Vector2 dir = (tail[i].pos - anchor).normalized;
            tail[i].lastPos = tail[i].pos;
            tail[i].pos = anchor + (dir == Vector2.zero ? Vector2.down : dir) * 7f;
            anchor = tail[i].pos;
        }
    }

    public override void InitiateSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam) => On.PlayerGraphics.InitiateSpritesChain.Run(this, sLeaser, rCam);

    // 0 body, 1 hips, 2 tail, 3 head, 4 legs, 5 and 6 arms, 7 and 8 hands, 9 face, 10 glow, 11 mark.
    internal void InitiateSpritesBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam)
    {
        TriangleMesh.Triangle[] tris = new TriangleMesh.Triangle[13];
        for (int i = 0; i < tris.Length; i++)
        {
            tris[i] = new TriangleMesh.Triangle(i, i + 1, i + 2);
        }
        sLeaser.sprites = new FSprite[]
        {
            new FSprite("BodyA"), new FSprite("HipsA"), new TriangleMesh("Futile_White", tris, false, false), new FSprite("HeadA0"),
            new FSprite("LegsA0"), new FSprite("PlayerArm0"), new FSprite("PlayerArm0"), new FSprite("Futile_White"),
            new FSprite("Futile_White"), new FSprite("FaceA0"), new FSprite("Futile_White"), new FSprite("pixel")
        };
        AddToContainer(sLeaser, rCam, null);
    }

    public override void AddToContainer(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner) => On.PlayerGraphics.AddToContainerChain.Run(this, sLeaser, rCam, newContatiner);

    internal void AddToContainerBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, FContainer newContatiner)
    {
        FContainer container = newContatiner ?? rCam.ReturnFContainer("Midground");
        for (int i = 0; i < 12; i++)
        {
            container.AddChild(sLeaser.sprites[i]);
        }
    }

    public override void DrawSprites(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos) => On.PlayerGraphics.DrawSpritesChain.Run(this, sLeaser, rCam, timeStacker, camPos);

    /// <summary>
    /// Only body, hips, head and face get a position here; the game also rotates its sprites, picks
    /// their elements and lays out the tail, legs, arms, hands, glow and mark.
    /// </summary>
    internal void DrawSpritesBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, float timeStacker, Vector2 camPos)
    {
        sLeaser.sprites[0].SetPosition(Vector2.Lerp(drawPositions[0, 1], drawPositions[0, 0], timeStacker) - camPos);
        sLeaser.sprites[1].SetPosition(Vector2.Lerp(drawPositions[1, 1], drawPositions[1, 0], timeStacker) - camPos);
        sLeaser.sprites[3].SetPosition(Vector2.Lerp(head.lastPos, head.pos, timeStacker) - camPos);
        sLeaser.sprites[9].SetPosition(sLeaser.sprites[3].GetPosition());
    }

    public override void ApplyPalette(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette) => On.PlayerGraphics.ApplyPaletteChain.Run(this, sLeaser, rCam, palette);

    /// <summary>
    /// Empty in this stub, whereas the game colours the sprites from the palette and the slugcat's
    /// colour.
    /// </summary>
    internal void ApplyPaletteBody(RoomCamera.SpriteLeaser sLeaser, RoomCamera rCam, RoomPalette palette)
    {
    }
}
