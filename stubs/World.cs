// Stand-in for the game's world and session: the story game, its save state, rooms with a tile grid and nodes, the rain cycle, the process manager, the camera that draws, and one frame.
using System;
using System.Collections.Generic;
using System.Linq;
using RWCustom;
using UnityEngine;

public class ProcessManager(RainWorld rainWorld)
{
    public float fadeToBlack = 1f;
}

public class SaveState(SlugcatStats.Name saveStateNumber, int cycleNumber)
{
    public class MiscWorldSaveData
    {
        public int SSaiConversationsHad;
    }

    public SlugcatStats.Name saveStateNumber = saveStateNumber;
    public int cycleNumber = cycleNumber;
    public MiscWorldSaveData miscWorldSaveData = new MiscWorldSaveData();
    public int karmaCap = 4;
    public bool theMark;
}

public class GameSession(RainWorldGame game);

public class StoryGameSession(RainWorldGame game, SlugcatStats.Name character, int cycleNumber) : GameSession(game)
{
    public SaveState saveState = new SaveState(character, cycleNumber);
    public List<AbstractPhysicalObject> persistentTrackers = new List<AbstractPhysicalObject>();

    public void AddNewPersistentTracker(AbstractPhysicalObject obj)
    {
        if (!persistentTrackers.Contains(obj))
        {
            persistentTrackers.Add(obj);
        }
    }
}

public class RainCycle
{
    public int cycleLength;
    public int preTimer;

    public RainCycle(World world, float minutes)
    {
        On.RainCycle.ctorChain.Run(this, world, minutes);
    }

    // With forced pre-cycles the cycle starts with a pre-cycle of a tenth of its length.
    internal void ctorBody(World world, float minutes)
    {
        cycleLength = (int)(minutes * 40f * 60f);
        preTimer = world.game.rainWorld.setup.forcePrecycles ? cycleLength / 10 : 0;
    }
}

public class RoomSpecificScript
{
    public static void AddRoomSpecificScript(Room room) => On.RoomSpecificScript.AddRoomSpecificScriptChain.Run(room);

    internal static void AddRoomSpecificScriptBody(Room room)
    {
    }
}

public class AbstractRoom(string name, int index)
{
    public string name = name;
    public int index = index;
    public bool firstTimeRealized = true;
    public Room realizedRoom;

    /// <summary>
    /// Does nothing here, so the room keeps no record of its entities, unlike the game, where the
    /// abstract room stores each entity added to it.
    /// </summary>
    public void AddEntity(AbstractPhysicalObject entity)
    {
    }
}

public class World(RainWorldGame game)
{
    public RainWorldGame game = game;
    public RainCycle rainCycle;
    public List<AbstractRoom> abstractRooms = new List<AbstractRoom>();

    public AbstractRoom GetAbstractRoom(int index) => abstractRooms[index];

    // Rooms are made on first ask, by name.
    public AbstractRoom GetAbstractRoom(string name)
    {
        AbstractRoom room = abstractRooms.FirstOrDefault(r => r.name == name);
        if (room == null)
        {
            room = new AbstractRoom(name, abstractRooms.Count);
            abstractRooms.Add(room);
        }
        return room;
    }

    // Realizing a room the first time runs the room specific scripts.
    public Room ActivateRoom(AbstractRoom abstractRoom)
    {
        if (abstractRoom.realizedRoom == null)
        {
            abstractRoom.realizedRoom = new Room(game, this, abstractRoom);
            RoomSpecificScript.AddRoomSpecificScript(abstractRoom.realizedRoom);
            abstractRoom.firstTimeRealized = false;
        }
        return abstractRoom.realizedRoom;
    }
}

public class Room
{
    public RainWorldGame game;
    public World world;
    public AbstractRoom abstractRoom;
    public List<UpdatableAndDeletable> updateList = new List<UpdatableAndDeletable>();
    public float gravity = 1f;
    public bool[,] solid = new bool[48, 35];
    public IntVector2[] nodes = { new IntVector2(5, 3), new IntVector2(42, 3) };

    // A room is a box of tiles with a solid border; the oracles' rooms hold their oracle.
    public Room(RainWorldGame game, World world, AbstractRoom abstractRoom)
    {
        this.game = game;
        this.world = world;
        this.abstractRoom = abstractRoom;
        // The tiles always form the same 48 by 35 box with a solid border, whereas the game loads
        // each room's geometry from that room's own files.
        for (int x = 0; x < solid.GetLength(0); x++)
        {
            for (int y = 0; y < solid.GetLength(1); y++)
            {
                solid[x, y] = x == 0 || y == 0 || x == solid.GetLength(0) - 1 || y == solid.GetLength(1) - 1;
            }
        }
        if (abstractRoom.name == "SS_AI" || abstractRoom.name == "SL_AI")
        {
            AbstractPhysicalObject abs = new AbstractPhysicalObject(world, AbstractPhysicalObject.AbstractObjectType.Creature, null, new WorldCoordinate(abstractRoom.index, 24, 17, -1), game.GetNewID());
            new Oracle(abs, this).PlaceInRoom(this);
        }
    }

    public void AddObject(UpdatableAndDeletable obj)
    {
        obj.room = this;
        updateList.Add(obj);
    }

    public void RemoveObject(UpdatableAndDeletable obj)
    {
        updateList.Remove(obj);
    }

    public IntVector2 GetTilePosition(Vector2 pos) => new IntVector2((int)Math.Floor(pos.x / 20f), (int)Math.Floor(pos.y / 20f));

    public bool IsSolid(IntVector2 tile) => tile.x < 0 || tile.y < 0 || tile.x >= solid.GetLength(0) || tile.y >= solid.GetLength(1) || solid[tile.x, tile.y];

    public FloatRect TileRect(IntVector2 tile) => new FloatRect(tile.x * 20f, tile.y * 20f, tile.x * 20f + 20f, tile.y * 20f + 20f);

    public Vector2 MiddleOfTile(WorldCoordinate pos) => new Vector2(pos.x * 20f + 10f, pos.y * 20f + 10f);

    public WorldCoordinate LocalCoordinateOfNode(int node) => new WorldCoordinate(abstractRoom.index, nodes[node].x, nodes[node].y, node);

    public void PlaySound(SoundID soundId, Vector2 pos)
    {
        // Only writes the sound's name to the log, where the game plays the sound at that
        // position.
        Debug.Log("Sound " + soundId.value);
    }

    public void PlaySound(SoundID soundId, BodyChunk chunk)
    {
        PlaySound(soundId, chunk.pos);
    }

    /// <summary>
    /// Here loop, vol and pitch are ignored, and the sound is only logged like a one-shot.
    /// </summary>
    public void PlaySound(SoundID soundId, BodyChunk chunk, bool loop, float vol, float pitch)
    {
        PlaySound(soundId, chunk.pos);
    }

    public void Update()
    {
        for (int i = 0; i < updateList.Count; i++)
        {
            if (!updateList[i].slatedForDeletion)
            {
                updateList[i].Update(game.evenUpdate);
            }
        }
        updateList.RemoveAll(obj => obj.slatedForDeletion);
        foreach (PhysicalObject obj in updateList.OfType<PhysicalObject>().ToList())
        {
            obj.graphicsModule?.Update();
            obj.GraphicsModuleUpdated(obj.graphicsModule != null, game.evenUpdate);
        }
    }
}

public class RoomCamera(RainWorldGame game)
{
    public class SpriteLeaser
    {
        public FSprite[] sprites;

        public SpriteLeaser(IDrawable obj, RoomCamera rCam)
        {
            obj.InitiateSprites(this, rCam);
        }
    }

    public RainWorldGame game = game;
    public Room room;
    public Vector2 pos;
    public HUD.HUD hud = new HUD.HUD();
    public RoomPalette currentPalette = new RoomPalette();
    public Dictionary<string, FContainer> containers = new Dictionary<string, FContainer>();
    public Dictionary<IDrawable, SpriteLeaser> spriteLeasers = new Dictionary<IDrawable, SpriteLeaser>();

    public FContainer ReturnFContainer(string layerName)
    {
        if (!containers.TryGetValue(layerName, out FContainer container))
        {
            container = containers[layerName] = new FContainer();
        }
        return container;
    }

    // Draws every drawable of the followed player's room; new ones get a leaser and the palette first.
    public void DrawUpdate(float timeStacker)
    {
        room = game.Players[0].realizedCreature?.room ?? room;
        List<IDrawable> drawables = new List<IDrawable>();
        foreach (UpdatableAndDeletable obj in room.updateList)
        {
            if (obj is IDrawable drawable)
            {
                drawables.Add(drawable);
            }
            if (obj is PhysicalObject physical && physical.graphicsModule != null)
            {
                drawables.Add(physical.graphicsModule);
            }
        }
        foreach (IDrawable drawable in drawables)
        {
            if (!spriteLeasers.TryGetValue(drawable, out SpriteLeaser sLeaser))
            {
                sLeaser = spriteLeasers[drawable] = new SpriteLeaser(drawable, this);
                drawable.ApplyPalette(sLeaser, this, currentPalette);
            }
            drawable.DrawSprites(sLeaser, this, timeStacker, pos);
        }
    }
}

public class RainWorldGame
{
    public class SetupValues
    {
        public bool forcePrecycles;
    }

    public RainWorld rainWorld;
    public ProcessManager manager;
    public GameSession session;
    public World world;
    public RoomCamera[] cameras;
    public List<AbstractCreature> Players = new List<AbstractCreature>();
    public bool evenUpdate;
    public int nextID;

    // A story game for a character on a cycle: the save, the world and its rain cycle, the
    // players (known before their room is realized, then placed in it) and the camera.
    public RainWorldGame(RainWorld rainWorld, SlugcatStats.Name character, int cycleNumber, int playerCount, string startRoom)
    {
        this.rainWorld = rainWorld;
        manager = new ProcessManager(rainWorld);
        session = new StoryGameSession(this, character, cycleNumber);
        world = new World(this);
        world.rainCycle = new RainCycle(world, 10f);
        AbstractRoom room = world.GetAbstractRoom(startRoom);
        for (int i = 0; i < playerCount; i++)
        {
            Players.Add(new AbstractCreature(world, new WorldCoordinate(room.index, 10 + 2 * i, 2, -1), GetNewID(), i));
        }
        cameras = new[] { new RoomCamera(this) };
        world.ActivateRoom(room);
        foreach (AbstractCreature player in Players)
        {
            room.AddEntity(player);
            player.RealizeInRoom();
        }
    }

    public bool IsStorySession => session is StoryGameSession;

    public StoryGameSession GetStorySession => session as StoryGameSession;

    public SlugcatStats.Name StoryCharacter => GetStorySession?.saveState.saveStateNumber;

    public List<AbstractCreature> NonPermaDeadPlayers => Players.Where(p => !p.state.permaDead).ToList();

    public EntityID GetNewID() => new EntityID(-1, nextID++);

    // One frame: the HUD, every realized room, the camera's drawing, then the fade-in goes on and
    // this frame's input becomes last frame's.
    public void Update()
    {
        evenUpdate = !evenUpdate;
        cameras[0].hud.Update();
        foreach (AbstractRoom room in world.abstractRooms)
        {
            room.realizedRoom?.Update();
        }
        // Draws once per update with timeStacker fixed at 1, so sprites never blend between the
        // last and current positions; the game draws on its own render frames with a fractional
        // timeStacker.
        cameras[0].DrawUpdate(1f);
        manager.fadeToBlack = Mathf.Max(0f, manager.fadeToBlack - 0.05f);
        foreach (AbstractCreature player in Players)
        {
            if (player.realizedCreature is Player p)
            {
                Array.Copy(p.input, 0, p.input, 1, p.input.Length - 1);
            }
        }
    }
}
