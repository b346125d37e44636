/*
 * Checks Pebbles' meeting flow for the character. Enter moves the player, with whatever it holds,
 * into SS_AI through JollyCustom.MovePlayerWithItems. The tests then step frames and check the
 * oracle's sub-behaviour, action and conversation, the saved mark and karma cap, and where the
 * mask ends up. The frame counts follow the meeting's timing, so each count marks the point where
 * a stage is expected to begin. Further tests cover meeting without the mask, a later meeting,
 * another character and co-op players moved into the chamber.
 */
using System.Linq;
using Selroza.QuirrelCat.code.Quirrel;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class PebblesTests
    {
        /// <summary>
        /// Takes the first Oracle in the room and casts it; an oracle with another behaviour type
        /// would throw.
        /// </summary>
        static SSOracleBehavior Pebbles(Room room) => (SSOracleBehavior)room.updateList.OfType<Oracle>().First().oracleBehavior;

        // The player walks into Pebbles' room with what it holds, as co-op moves players.
        static SSOracleBehavior Enter(Player p)
        {
            // The chamber room is activated first so it exists when the player is moved to its
            // node 0.
            Room ss = p.room.world.ActivateRoom(p.room.world.GetAbstractRoom("SS_AI"));
            JollyCoop.JollyCustom.MovePlayerWithItems(p, p.room, "SS_AI", ss.LocalCoordinateOfNode(0));
            return Pebbles(ss);
        }

        [Fact]
        public void MeetingWithTheMaskTakesItGivesTheMarkAndSaysFarewell()
        {
            RainWorldGame game = Game(cycle: 1);
            // MSC is set after Game because Start resets it, so it stays on for this test only.
            ModManager.MSC = true;
            Player p = Player(game);
            VultureMask mask = Mask(p.room, "QuirrelMask");
            p.SlugcatGrab(mask, 0);
            SSOracleBehavior b = Enter(p);
            // The save state is read once; the same object is checked for the conversation count,
            // the mark and the karma cap.
            SaveState save = game.GetStorySession.saveState;
            Frames(game, 1);
            Assert.Equal(Enums.Meet_Quirrel, b.currSubBehavior.ID);
            Assert.Equal("Get_Quirrel_Mask", b.action.value);
            Assert.Equal(Enums.FP_Quirrel_AndMask_FristMeet, b.conversation.id);
            // getToWorking is 0 while Pebbles deals with the player and goes back to 1 with the
            // farewell.
            Assert.Equal(0f, b.getToWorking);
            Assert.Equal(1, save.miscWorldSaveData.SSaiConversationsHad);
            // The mask stays in the hand for 80 frames and is taken on the 81st, leaving nothing
            // holding it.
            Frames(game, 80);
            Assert.Same(mask, p.grasps[0].grabbed);
            Frames(game, 1);
            Assert.Empty(mask.grabbedBy);
            Assert.Null(p.grasps[0]);
            // Seven sparks appear at the moment the mask is taken.
            Assert.Equal(7, b.oracle.room.updateList.OfType<Spark>().Count());
            Frames(game, 20);
            // Twenty frames later the mask sits at Pebbles' second hand.
            Assert.Equal(((OracleGraphics)b.oracle.graphicsModule).hands[1].pos, mask.firstChunk.pos);
            // The eleven lines of the meeting show for 2493 frames; the mark follows over 80 silent frames later.
            Frames(game, 2469);
            Assert.Equal("Get_Quirrel_Mask", b.action.value);
            Frames(game, 20);
            // The action has switched to giving the mark, but the save flag is only set within the
            // next 200 frames.
            Assert.Equal(SSOracleBehavior.Action.General_GiveMark, b.action);
            Assert.False(save.theMark);
            Frames(game, 200);
            Assert.True(save.theMark);
            // The mark raises the karma cap to 5 here, against 4 for another character in
            // AnotherCharacterKeepsTheGamesMeetingTalkAndKarmaCap.
            Assert.Equal(5, save.karmaCap);
            Frames(game, 200);
            Assert.Equal("SayByeByeQuirrel", b.action.value);
            Assert.Equal(1f, b.getToWorking);
            Frames(game, 300);
            // The expected farewell is the FP_SeeMask_FristTalk string split into lines, with
            // empty lines dropped.
            Assert.Equal(Enums.FP_SeeMask_FristTalk.Split('\n').Where(l => l.Length > 0), game.cameras[0].hud.dialogBox.shown);
            // The mask is still at the hand after the farewell.
            Assert.Equal(((OracleGraphics)b.oracle.graphicsModule).hands[1].pos, mask.firstChunk.pos);
        }

        [Fact]
        public void WithoutTheMaskPebblesOnlySendsThePlayerAway()
        {
            RainWorldGame game = Game(cycle: 1, room: "SS_AI");
            SSOracleBehavior b = Pebbles(Player(game).room);
            Frames(game, 1);
            // Without the mask the meeting goes straight to the farewell conversation; after 400
            // frames its first line is on screen and getToWorking is back at 1.
            Assert.Equal("SayByeByeQuirrel", b.action.value);
            Assert.Equal(Enums.FP_Quirrel_FristMeet, b.conversation.id);
            Assert.Equal(0f, b.getToWorking);
            Frames(game, 400);
            Assert.Equal("Another visitor.", game.cameras[0].hud.dialogBox.shown[0]);
            Assert.Equal(1f, b.getToWorking);
        }

        [Fact]
        public void OnALaterMeetingPebblesStartsNoTalk()
        {
            RainWorldGame game = Game(cycle: 1, room: "SS_AI");
            // One conversation already had makes this a later meeting; the count still rises to 2,
            // but no conversation starts.
            game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad = 1;
            SSOracleBehavior b = Pebbles(Player(game).room);
            Frames(game, 400);
            Assert.Equal(Enums.MeetQuirrel, b.action);
            Assert.Null(b.conversation);
            Assert.Equal(0f, b.getToWorking);
            Assert.Equal(2, game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad);
        }

        [Fact]
        public void AnotherCharacterKeepsTheGamesMeetingTalkAndKarmaCap()
        {
            RainWorldGame game = Game("White", 1, room: "SS_AI");
            ModManager.MSC = true;
            SSOracleBehavior b = Pebbles(Player(game).room);
            Frames(game, 1);
            Assert.Equal(SSOracleBehavior.Action.MeetWhite_Shocked, b.action);
            Assert.Equal(SSOracleBehavior.SubBehavior.SubBehavID.MeetWhite, b.currSubBehavior.ID);
            // The expected conversation is the game's own, a single text event naming the ID.
            b.InitateConversation(Conversation.ID.MoonFirstPostMarkConversation, null);
            Assert.Equal("MoonFirstPostMarkConversation", ((Conversation.TextEvent)b.conversation.events.Single()).text);
            // Forcing the give-mark action shows the karma cap stays at 4 for another character.
            b.NewAction(SSOracleBehavior.Action.General_GiveMark);
            Frames(game, 200);
            Assert.True(game.GetStorySession.saveState.theMark);
            Assert.Equal(4, game.GetStorySession.saveState.karmaCap);
        }

        [Fact]
        public void InCoopPlayersOutsideAreMovedInAndTheNeuronCarrierIsFocused()
        {
            RainWorldGame game = Game(cycle: 1, players: 3);
            ModManager.CoopAvailable = true;
            Player p1 = Player(game, 1), p2 = Player(game, 2);
            // Player 2 is moved out to SS_D07 and given an NSHSwarmer in its stomach; player 1
            // stays where it started.
            JollyCoop.JollyCustom.MovePlayerWithItems(p2, p2.room, "SS_D07", default);
            var t = AbstractPhysicalObject.AbstractObjectType.NSHSwarmer;
            p2.objectInStomach = new AbstractPhysicalObject(game.world, t, null, default, default);
            SSOracleBehavior b = Enter(Player(game));
            Room ss = b.oracle.room;
            // A neuron realized at node 1 of the chamber; greenNeuron must be this one, not the
            // one in the stomach.
            var n = new AbstractPhysicalObject(game.world, t, null, ss.LocalCoordinateOfNode(1), default);
            n.RealizeInRoom();
            Frames(game, 1);
            Assert.Same(ss, p1.room);
            Assert.Same(ss, p2.room);
            // Player 1 comes in at node 0 with player 0, while the carrier arrives at node 1 and
            // becomes the player Pebbles attends to.
            Assert.Equal(0, p1.abstractPhysicalObject.pos.abstractNode);
            Assert.Equal(1, p2.abstractPhysicalObject.pos.abstractNode);
            Assert.Same(p2, b.player);
            Assert.Same(n.realizedObject, b.greenNeuron);
        }
    }
}
