// Stand-in for the game's two oracles: the oracle body with its hands, Pebbles' behaviour with actions, sub-behaviours, conversations and the mark, Moon's behaviour with her conversations, and co-op's player moving.
using System;
using System.Collections.Generic;
using MoreSlugcats;
using UnityEngine;

/// <summary>
/// Oracles here pick Pebbles' or Moon's behaviour from the room name. Each behaviour's Update finds
/// the player and starts the first action or conversation, and Pebbles' Update also gives the mark.
/// Hookable steps call On.* chains or IL.* Compiled delegates explicitly, where the game patches
/// its own far larger methods.
/// </summary>
public class Oracle : PhysicalObject
{
    public OracleBehavior oracleBehavior;

    public Oracle(AbstractPhysicalObject abstractPhysicalObject, Room room) : base(abstractPhysicalObject)
    {
        this.room = room;
        graphicsModule = new OracleGraphics(this);
        // Any other room gets Moon's has-mark behaviour, whereas the game gives Moon
        // SLOracleBehaviorNoMark while the player lacks the mark.
        oracleBehavior = room.abstractRoom.name == "SS_AI" ? new SSOracleBehavior(this) : new SLOracleBehaviorHasMark(this);
    }

    public override void Update(bool eu)
    {
        base.Update(eu);
        oracleBehavior.Update(eu);
    }

    public override void GraphicsModuleUpdated(bool actuallyViewed, bool eu) => On.Oracle.GraphicsModuleUpdatedChain.Run(this, actuallyViewed, eu);

    internal void GraphicsModuleUpdatedBody(bool actuallyViewed, bool eu)
    {
    }
}

public class OracleGraphics(PhysicalObject ow) : GraphicsModule(ow)
{
    public GenericBodyPart[] hands = { new GenericBodyPart(), new GenericBodyPart() };

    // The hands hang either side of the body.
    public override void Update()
    {
        for (int i = 0; i < hands.Length; i++)
        {
            hands[i].lastPos = hands[i].pos;
            // Hands sit at fixed offsets from the first chunk, whereas the game's hands move with
            // the oracle's arms.
            hands[i].pos = owner.firstChunk.pos + new Vector2(i == 0 ? -25f : 25f, -15f);
        }
    }
}

public class OracleBehavior(Oracle oracle) : IOwnAConversation
{
    public Oracle oracle = oracle;
    public Player player;

    public RainWorld rainWorld => oracle.room.game.rainWorld;

    public HUD.DialogBox dialogBox => oracle.room.game.cameras[0].hud.dialogBox;

    public virtual void Update(bool eu)
    {
    }

    // The first realized player in the oracle's room is the one it attends to.
    public void FindPlayer()
    {
        for (int i = 0; player == null && i < oracle.room.game.Players.Count; i++)
        {
            Player p = oracle.room.game.Players[i].realizedCreature as Player;
            if (p != null && p.room == oracle.room)
            {
                player = p;
            }
        }
    }
}

public class SSOracleBehavior : OracleBehavior
{
    public class Action(string value, bool register = false) : ExtEnum<Action>(value, register)
    {
        public static readonly Action General_Idle = new Action("General_Idle", true);
        public static readonly Action MeetWhite_Shocked = new Action("MeetWhite_Shocked", true);
        public static readonly Action General_GiveMark = new Action("General_GiveMark", true);
    }

    public class MovementBehavior(string value, bool register = false) : ExtEnum<MovementBehavior>(value, register)
    {
        public static readonly MovementBehavior Idle = new MovementBehavior("Idle", true);
        public static readonly MovementBehavior Talk = new MovementBehavior("Talk", true);
    }

    public class SubBehavior(SSOracleBehavior owner, SSOracleBehavior.SubBehavior.SubBehavID ID)
    {
        public class SubBehavID(string value, bool register = false) : ExtEnum<SubBehavID>(value, register)
        {
            public static readonly SubBehavID General = new SubBehavID("General", true);
            public static readonly SubBehavID MeetWhite = new SubBehavID("MeetWhite", true);
        }

        public SSOracleBehavior owner = owner;
        public SubBehavID ID = ID;
        public bool Gravity;

        public Oracle oracle => owner.oracle;
        public Player player => owner.player;
        public Action action => owner.action;
        public int inActionCounter => owner.inActionCounter;
        public HUD.DialogBox dialogBox => owner.dialogBox;

        public virtual void Update()
        {
        }

        public virtual void Activate(Action oldAction, Action newAction)
        {
        }

        public virtual void Deactivate()
        {
        }
    }

    public class ConversationBehavior(SSOracleBehavior owner, SubBehavior.SubBehavID ID, Conversation.ID convoID) : SubBehavior(owner, ID);

    public class PebblesConversation : Conversation
    {
        public class PauseAndWaitForStillEvent(Conversation owner, ConversationBehavior convBehav, int pauseFrames) : DialogueEvent(owner, 0)
        {
            public int pauseFrames = pauseFrames;
        }

        public PebblesConversation(SSOracleBehavior owner, ConversationBehavior convBehav, ID id, HUD.DialogBox dialogBox) : base(owner, id, dialogBox)
        {
            AddEvents();
        }

        public override void AddEvents() => On.SSOracleBehavior.PebblesConversation.AddEventsChain.Run(this);

        // The game's own lines are not stood in for: a conversation says its id.
        internal void AddEventsBody()
        {
            events.Add(new TextEvent(this, 0, id.value, 0));
        }
    }

    public Action action = Action.General_Idle;
    public int inActionCounter;
    public SubBehavior currSubBehavior;
    public List<SubBehavior> allSubBehaviors = new List<SubBehavior>();
    public float getToWorking = 1f;
    public MovementBehavior movementBehavior = MovementBehavior.Idle;
    public PebblesConversation conversation;
    public NSHSwarmer greenNeuron;
    public int timeSinceSeenPlayer = -1;

    public SSOracleBehavior(Oracle oracle) : base(oracle)
    {
        currSubBehavior = new SubBehavior(this, SubBehavior.SubBehavID.General);
        allSubBehaviors.Add(currSubBehavior);
    }

    public void SeePlayer() => On.SSOracleBehavior.SeePlayerChain.Run(this);

    internal void SeePlayerBody()
    {
        // Always goes to MeetWhite_Shocked, whereas the game chooses the first action from the
        // slugcat and the save.
        timeSinceSeenPlayer = 0;
        NewAction(Action.MeetWhite_Shocked);
    }

    public void NewAction(Action nextAction) => On.SSOracleBehavior.NewActionChain.Run(this, nextAction);

    // An action without a sub-behaviour of its own keeps the current one.
    internal void NewActionBody(Action nextAction)
    {
        Action oldAction = action;
        inActionCounter = 0;
        action = nextAction;
        // Only MeetWhite_Shocked switches sub-behaviour here; the game switches to the
        // sub-behaviour that each action belongs to.
        if (nextAction != Action.MeetWhite_Shocked || currSubBehavior.ID == SubBehavior.SubBehavID.MeetWhite)
        {
            return;
        }
        SubBehavior next = allSubBehaviors.Find(s => s.ID == SubBehavior.SubBehavID.MeetWhite);
        if (next == null)
        {
            next = new SubBehavior(this, SubBehavior.SubBehavID.MeetWhite);
            allSubBehaviors.Add(next);
        }
        next.Activate(oldAction, nextAction);
        currSubBehavior.Deactivate();
        currSubBehavior = next;
    }

    public void SlugcatEnterRoomReaction()
    {
        getToWorking = 0f;
    }

    public void InitateConversation(Conversation.ID convoId, ConversationBehavior convBehav)
    {
        conversation = new PebblesConversation(this, convBehav, convoId, dialogBox);
    }

    public override void Update(bool eu)
    {
        System.Action<SSOracleBehavior, bool> patched = IL.SSOracleBehavior.UpdateHook.Compiled;
        if (patched != null)
        {
            patched(this, eu);
        }
        else
        {
            UpdateBody(eu);
        }
    }

    // Read by IL hooks: the mark is given at frame 200 of General_GiveMark, and the karma cap
    // raised as the game does for the Gourmand under MSC.
    internal void UpdateBody(bool eu)
    {
        FindPlayer();
        if (player != null && timeSinceSeenPlayer < 0)
        {
            SeePlayer();
        }
        if (player != null)
        {
            timeSinceSeenPlayer++;
        }
        inActionCounter++;
        if (conversation != null)
        {
            conversation.Update();
        }
        currSubBehavior.Update();
        if (action == Action.General_GiveMark && inActionCounter == 200)
        {
            SaveState saveState = oracle.room.game.GetStorySession.saveState;
            // The mark is a field of the save state here; the game keeps it in the
            // death-persistent save data.
            saveState.theMark = true;
            if (ModManager.MSC && oracle.room.game.StoryCharacter == MoreSlugcatsEnums.SlugcatStatsName.Gourmand)
            {
                saveState.karmaCap = Math.Min(saveState.karmaCap + 1, 9);
            }
            else
            {
                saveState.karmaCap = Math.Max(saveState.karmaCap, 4);
            }
        }
    }
}

public class SLOracleState
{
    public int playerEncounters;
    public int playerEncountersWithMark;
}

public class SLOracleBehaviorHasMark(Oracle oracle) : OracleBehavior(oracle)
{
    public class MiscItemType(string value, bool register = false) : ExtEnum<MiscItemType>(value, register)
    {
        public static readonly MiscItemType NA = new MiscItemType("NA", true);
        public static readonly MiscItemType Spear = new MiscItemType("Spear", true);
        public static readonly MiscItemType VultureMask = new MiscItemType("VultureMask", true);
    }

    public class MoonConversation : Conversation
    {
        public MiscItemType describeItem;

        public MoonConversation(ID id, OracleBehavior slOracleBehaviorHasMark, MiscItemType describeItem) : base(slOracleBehaviorHasMark, id, slOracleBehaviorHasMark.dialogBox)
        {
            this.describeItem = describeItem;
            AddEvents();
        }

        public override void AddEvents() => On.SLOracleBehaviorHasMark.MoonConversation.AddEventsChain.Run(this);

        // The game's own lines are not stood in for: a conversation says its id, an item talk
        // names the item's type.
        internal void AddEventsBody()
        {
            events.Add(new TextEvent(this, 0, id == ID.Moon_Misc_Item ? "It is a " + describeItem.value + "." : id.value, 0));
        }
    }

    public SLOracleState State = new SLOracleState();
    public MoonConversation currentConversation;

    public void InitateConversation() => On.SLOracleBehaviorHasMark.InitateConversationChain.Run(this);

    internal void InitateConversationBody()
    {
        Conversation.ID id = State.playerEncountersWithMark <= 0 ? Conversation.ID.MoonFirstPostMarkConversation : Conversation.ID.MoonSecondPostMarkConversation;
        currentConversation = new MoonConversation(id, this, MiscItemType.NA);
    }

    public MiscItemType TypeOfMiscItem(PhysicalObject testItem) => On.SLOracleBehaviorHasMark.TypeOfMiscItemChain.Run(this, testItem);

    internal MiscItemType TypeOfMiscItemBody(PhysicalObject testItem)
    {
        // Only vulture masks are recognised, so a spear gives NA even though MiscItemType lists
        // Spear, whereas the game tells spears and many other items apart.
        if (testItem is VultureMask)
        {
            return MiscItemType.VultureMask;
        }
        return MiscItemType.NA;
    }

    // The host's way of handing Moon an item: she talks about it.
    public void HandItem(PhysicalObject item)
    {
        currentConversation = new MoonConversation(Conversation.ID.Moon_Misc_Item, this, TypeOfMiscItem(item));
    }

    // Moon starts talking when a player first comes in.
    public override void Update(bool eu)
    {
        FindPlayer();
        if (player != null && currentConversation == null)
        {
            InitateConversation();
        }
        currentConversation?.Update();
    }
}

namespace JollyCoop
{
    public static class JollyCustom
    {
        public static void Log(string logText, bool throwException = false)
        {
            Debug.Log(logText);
        }

        // The player and what it holds leave their room for the named one, at pos.
        public static void MovePlayerWithItems(Player player, Room oldRoom, string newRoomName, WorldCoordinate pos)
        {
            World world = player.abstractPhysicalObject.world;
            Room newRoom = world.ActivateRoom(world.GetAbstractRoom(newRoomName));
            List<PhysicalObject> moving = new List<PhysicalObject> { player };
            for (int i = 0; i < player.grasps.Length; i++)
            {
                if (player.grasps[i] != null)
                {
                    moving.Add(player.grasps[i].grabbed);
                }
            }
            foreach (PhysicalObject obj in moving)
            {
                oldRoom.RemoveObject(obj);
                newRoom.AddObject(obj);
                obj.abstractPhysicalObject.pos = pos;
                for (int j = 0; j < obj.bodyChunks.Length; j++)
                {
                    obj.bodyChunks[j].HardSetPosition(newRoom.MiddleOfTile(pos));
                }
            }
        }
    }
}
