/*
 * Checks Moon's dialogue for the character. Most tests start a cycle-1 game in SL_AI and find
 * Moon's behaviour through the first Oracle in the player's room. They then run enough frames for
 * a conversation to reach the dialog box and compare the shown lines with English text files found
 * through AssetManager. Other characters, later encounters and ordinary items must keep the game's
 * own choice, and the Talk texts are compared with the Enums strings.
 */
using System.IO;
using System.Linq;
using Selroza.QuirrelCat.code.OrcaleHook;
using Selroza.QuirrelCat.code.Quirrel;
using Xunit;
using static QuirrelCat.Tests.Host;

namespace QuirrelCat.Tests
{
    public class MoonTests
    {
        /// <summary>
        /// Takes the first Oracle in the room and casts it; an oracle with another behaviour type
        /// would throw InvalidCastException.
        /// </summary>
        static SLOracleBehaviorHasMark Moon(RainWorldGame game) => (SLOracleBehaviorHasMark)Player(game).room.updateList.OfType<Oracle>().First().oracleBehavior;

        /// <summary>
        /// The file's line order is the order the dialog box is expected to show.
        /// </summary>
        static string[] Lines(int n) => File.ReadAllLines(AssetManager.ResolveFilePath("text/text_eng/" + n + ".txt"));

        [Fact]
        public void FirstMeetingSpeaksTheLinesOf113117()
        {
            RainWorldGame game = Game(cycle: 1, room: "SL_AI");
            SLOracleBehaviorHasMark moon = Moon(game);
            // Starting from -2, the first conversation is expected to leave the count at 0.
            moon.State.playerEncounters = -2;
            // 700 frames give the whole conversation time to reach the dialog box.
            Frames(game, 700);
            Assert.Equal("Moon_Quirrel_First_Conversation", moon.currentConversation.id.value);
            Assert.Equal(0, moon.State.playerEncounters);
            Assert.Equal(Lines(113117), moon.dialogBox.shown);
        }

        [Fact]
        public void AnotherCharacterOrALaterEncounterKeepsTheGamesChoice()
        {
            RainWorldGame game = Game("White", 1, room: "SL_AI");
            Frames(game, 2);
            // The shown line is the game's conversation name, which is enough to tell the game's
            // choice apart from the mod's.
            Assert.Equal(new[] { "MoonFirstPostMarkConversation" }, Moon(game).dialogBox.shown);
            game = Game(cycle: 1, room: "SL_AI");
            // One encounter with the mark already counted makes this a later meeting, so the
            // game's second conversation is expected.
            Moon(game).State.playerEncountersWithMark = 1;
            Frames(game, 2);
            Assert.Equal(new[] { "MoonSecondPostMarkConversation" }, Moon(game).dialogBox.shown);
        }

        [Fact]
        public void HandedTheMaskMoonSpeaks113118()
        {
            RainWorldGame game = Game(cycle: 1, room: "SL_AI");
            SLOracleBehaviorHasMark moon = Moon(game);
            VultureMask mask = Mask(Player(game).room, "QuirrelMask");
            // TypeOfMiscItem must report the overridden mask as QuirrelMask for the mod's reply to
            // be chosen.
            Assert.Equal("QuirrelMask", moon.TypeOfMiscItem(mask).value);
            moon.HandItem(mask);
            Frames(game, 700);
            Assert.Equal(Lines(113118), moon.dialogBox.shown);
        }

        [Fact]
        public void AnotherItemKeepsTheGamesDescription()
        {
            RainWorldGame game = Game(cycle: 1, room: "SL_AI");
            SLOracleBehaviorHasMark moon = Moon(game);
            moon.HandItem(Mask(Player(game).room));
            Frames(game, 2);
            // An ordinary mask falls through to the game's description.
            Assert.Equal(new[] { "It is a VultureMask." }, moon.dialogBox.shown);
        }

        [Fact]
        public void TalkReturnsItsTexts()
        {
            Start();
            // Start runs first so the texts are read after the plug-in has loaded; the farewell
            // must also be the last line of the first talk.
            Assert.Equal(Enums.FP_SeeMask_FristTalk, Talk.FP_SeeMask_FristTalk);
            Assert.EndsWith("\n" + Talk.FP_Say_ByeBye, Talk.FP_SeeMask_FristTalk);
            Assert.All(new[] { Talk.Moon_Quireel_See_Mask, Talk.Moon_Quirrel_First_Conversation }, s => Assert.NotEmpty(s));
        }
    }
}
