/*
 * Creates and registers the extensible enum values this mod adds to the game: one oracle action,
 * one sub-behavior ID and two conversation IDs, plus a block of dialogue text. The values are
 * built when the class's static fields first initialize, on first access to Enums; passing true
 * registers each name so the game can find the entry by that string.
 */
using Selroza.QuirrelCat.code;
using Selroza.QuirrelCat.code.Quirrel.Start;
using RWCustom;
using System.Reflection.Emit;

namespace Selroza.QuirrelCat.code.Quirrel
{
    public static class Enums
    {
        //SSOracleBehavior.Action
        public static SSOracleBehavior.Action MeetQuirrel = new SSOracleBehavior.Action("SSOrcaleMeetQuirrel", true);

        //SSOracleBehavior.SubBehavior.SubBehavID
        public static SSOracleBehavior.SubBehavior.SubBehavID Meet_Quirrel = new SSOracleBehavior.SubBehavior.SubBehavID("SSOrcaleMeet_Quirrel", true);

        //Conversation.ID
        public static Conversation.ID FP_Quirrel_FristMeet = new Conversation.ID("FP_Quirrel_FristMeet", true);

        public static Conversation.ID FP_Quirrel_AndMask_FristMeet = new Conversation.ID("FP_Quirrel_AndMask_FristMeet", true);

        /// <summary>
        /// A verbatim string: its line breaks, the blank line included, are part of the text, and
        /// the curly quotes need no escaping.
        /// </summary>
        public static string FP_SeeMask_FristTalk = @"What’s that?
A message that cover with composite material. What a strange, this kind of storage medium is rare, but it’s absolutely not to me. I don’t believe that they will have annoying stubbornness in distributing me.

“BIOLOGICAL-ABA-ORIGIN-OREXIS-CORRUPT-SPREAD-O-CH-CYCLE, LIGHT-RACE-FLOW-EM-ENTER-CYCLE-SUFFERING, DEGENERATE-CH-O-SLUGGISH-ETERNAL-INEXTRICABLE.”
“RETURN. RETURN. RETURN!”
…
I can’t imagine who should accept this message.
It looks like a narrative poem, I want to know the author if it’s possible. But I cannot spare precious time and memory to analyse what it really means. You can’t understand it neither.
I should remind you. You bring an unknown hyperplasia coming in, little creature.
…But that isn’t totally as same as mine.
I will help you to solve the final problem, find a way out that all creatures are looking forward to together. from the microbes in the processing strata to me, who am, if you excuse me, godlike in comparison. We all want a way out. Only I can achieve it.
But I truly doesn’t that one who specifically solve the medical issue for you. The only thing I can do is buy a little time for you.
You’ll have to go now, strange creature. I must resume my work.";

    }
}
