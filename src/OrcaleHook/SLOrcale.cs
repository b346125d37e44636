/*
 * Changes how the two oracle behaviors treat a Quirrel story character, using MonoMod On and IL
 * hooks attached by the two Hook methods. On the SLOracleBehaviorHasMark side, the first post-mark
 * conversation is swapped for a custom one, and a Quirrel vulture mask is classified as its own
 * misc item so that custom dialogue loads. On the SSOracleBehavior side, SeePlayer is redirected
 * to QuirrelOracleSeePlayer, which requests the MeetQuirrel action; the NewAction hook then
 * activates the SSOracleMeetQuirrel sub-behavior. That sub-behavior chooses a conversation, may
 * pull the player's mask to the oracle's hand, and steps through give-mark and farewell actions.
 * Talk exposes string resources by key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using MonoMod.Cil;
using Selroza.QuirrelCat.code.Quirrel;

using On;

namespace Selroza.QuirrelCat.code.OrcaleHook
{
    class SLOrcale
    {
        /// <summary>
        /// Registered as a new Conversation.ID; InitateConversation creates a conversation with it
        /// and MoonConversation_AddEvents matches it to load custom events.
        /// </summary>
        public static Conversation.ID Moon_Quirrel_First_Conversation = new Conversation.ID("Moon_Quirrel_First_Conversation", true);
        /// <summary>
        /// Returned by the TypeOfMiscItem hook for Quirrel masks and matched against describeItem
        /// in MoonConversation_AddEvents.
        /// </summary>
        public static SLOracleBehaviorHasMark.MiscItemType QuirrelMask = new SLOracleBehaviorHasMark.MiscItemType("QuirrelMask", true);

        /// <summary>
        /// Each call attaches the handlers again, so calling it twice makes every hook run twice
        /// per original call.
        /// </summary>
        public static void Hook()
        {
            On.SLOracleBehaviorHasMark.InitateConversation += SLOracleBehaviorHasMark_InitateConversation;
            On.SLOracleBehaviorHasMark.MoonConversation.AddEvents += MoonConversation_AddEvents;

            On.SLOracleBehaviorHasMark.TypeOfMiscItem += SLOracleBehaviorHasMark_TypeOfMiscItem;
        }

        private static SLOracleBehaviorHasMark.MiscItemType SLOracleBehaviorHasMark_TypeOfMiscItem(On.SLOracleBehaviorHasMark.orig_TypeOfMiscItem orig, SLOracleBehaviorHasMark self, PhysicalObject testItem)
        {
            // Only vulture masks whose graphics report the QUIRREL mask type are reclassified;
            // every other item uses the original classification.
            if(testItem is VultureMask mask && mask.maskGfx.maskType == Quirrel.Mask.QUIRREL)
            {
                return QuirrelMask;
            }
            return orig(self, testItem);
        }
        /// <summary>
        /// Builds conversation events from a text block, one event per line; empty lines, two-part
        /// lines with other keywords, and lines with more than three parts add nothing.
        /// </summary>
        public static void AddEventUseDocument(Conversation conversation, string document)
        {


            // Splits only on CRLF, so a block that uses bare LF line endings is handled as a
            // single line.
            string[] array = document.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            List<Conversation.DialogueEvent> events = conversation.events;
            for (int i = 0; i < array.Length; i++)
            {
                // Each line is translated before it is split, so the translated text must keep the
                // same instruction layout.
                array[i] = conversation.interfaceOwner.rainWorld.inGameTranslator.Translate(array[i]);
                string[] array2 = LocalizationTranslator.ConsolidateLineInstructions(array[i]);
                if (array2.Length == 3)
                {
                    // With MSC enabled and a "wait : text : linger" layout (middle part not a
                    // number, last part a number), e.g. "10 : Hello : 40", the event waits 10 and
                    // lingers 40; any other three-part line is read as "wait : linger : text", and
                    // int.Parse throws if those fields are not numbers.
                    if (ModManager.MSC && !int.TryParse(array2[1], NumberStyles.Any, CultureInfo.InvariantCulture, out var _) && int.TryParse(array2[2], NumberStyles.Any, CultureInfo.InvariantCulture, out var _))
                    {
                        events.Add(new Conversation.TextEvent(conversation, int.Parse(array2[0], NumberStyles.Any, CultureInfo.InvariantCulture), array2[1], int.Parse(array2[2], NumberStyles.Any, CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        events.Add(new Conversation.TextEvent(conversation, int.Parse(array2[0], NumberStyles.Any, CultureInfo.InvariantCulture), array2[2], int.Parse(array2[1], NumberStyles.Any, CultureInfo.InvariantCulture)));
                    }
                }
                else if (array2.Length == 2)
                {
                    // SPECEVENT lines add a special event named by the second part with no initial
                    // wait.
                    if (array2[0] == "SPECEVENT")
                    {
                        events.Add(new Conversation.SpecialEvent(conversation, 0, array2[1]));
                    }
                    else if (array2[0] == "PEBBLESWAIT")
                    {
                        // PEBBLESWAIT lines add a pause whose length is parsed from the second
                        // part.
                        events.Add(new SSOracleBehavior.PebblesConversation.PauseAndWaitForStillEvent(conversation, null, int.Parse(array2[1], NumberStyles.Any, CultureInfo.InvariantCulture)));
                    }
                }
                else if (array2.Length == 1 && array2[0].Length > 0)
                {
                    // A bare line becomes a text event with zero wait and zero linger.
                    events.Add(new Conversation.TextEvent(conversation, 0, array2[0], 0));
                }
            }
        }
        /// <summary>
        /// The id check comes first, so the first Quirrel conversation wins over a described
        /// Quirrel mask; any other conversation loads its events through the original method.
        /// </summary>
        private static void MoonConversation_AddEvents(On.SLOracleBehaviorHasMark.MoonConversation.orig_AddEvents orig, SLOracleBehaviorHasMark.MoonConversation self)
        {
            if(self.id == Moon_Quirrel_First_Conversation)
            {
                self.LoadEventsFromFile(113117);
            }else if(self.describeItem == QuirrelMask)
            {
                self.LoadEventsFromFile(113118);
            }
            else
            {
                orig(self);
            }
        }

        /// <summary>
        /// Runs the original first and only then replaces its result, so the replacement applies
        /// only when the original chose MoonFirstPostMarkConversation for a Quirrel story with no
        /// prior encounters with the mark.
        /// </summary>
        private static void SLOracleBehaviorHasMark_InitateConversation(On.SLOracleBehaviorHasMark.orig_InitateConversation orig, SLOracleBehaviorHasMark self)
        {
            orig(self);
            if (self.currentConversation.id == Conversation.ID.MoonFirstPostMarkConversation && self.oracle.room.game.StoryCharacter == Quirrel.Quirrel.QuirrelName && self.State.playerEncountersWithMark <= 0)
            {
                // Negative encounter counts are raised to zero before the custom conversation is
                // created.
                if (self.State.playerEncounters < 0)
                {
                    self.State.playerEncounters = 0;
                }
                self.currentConversation = new SLOracleBehaviorHasMark.MoonConversation(Moon_Quirrel_First_Conversation, self, SLOracleBehaviorHasMark.MiscItemType.NA);
            }
        }
    }

    class SSOracle
    {
        /// <summary>
        /// Attaches four On hooks and one IL hook; calling it more than once attaches them again.
        /// </summary>
        public static void Hook()
        {
            On.SSOracleBehavior.SeePlayer += SSOracleBehavior_SeePlayer;
            On.SSOracleBehavior.NewAction += SSOracleBehavior_NewAction;
            On.SSOracleBehavior.PebblesConversation.AddEvents += PebblesConversation_AddEvents;
            On.Oracle.GraphicsModuleUpdated += Oracle_GraphicsModuleUpdated;

            IL.SSOracleBehavior.Update += SSOracleBehavior_Update;
        }
        /// <summary>
        /// Rewrites SSOracleBehavior.Update so the branch taken for a Gourmand story character is
        /// also taken for Quirrel; if the instruction pattern is not found, nothing is emitted and
        /// Update is left as it was.
        /// </summary>
        private static void SSOracleBehavior_Update(MonoMod.Cil.ILContext il)
        {
            MonoMod.Cil.ILCursor c = new MonoMod.Cil.ILCursor(il);

            // The cursor stops after the sequence; the call that ends the sequence
            // leaves the bool result on the stack for the delegate below.
            if (c.TryGotoNext(MonoMod.Cil.MoveType.After,
               x => x.MatchLdsfld<ModManager>("MSC"),
               x => x.Match(Mono.Cecil.Cil.OpCodes.Brfalse),
               x => x.MatchLdarg(0),
               x => x.MatchLdfld<OracleBehavior>("oracle"),
               x => x.MatchLdfld<UpdatableAndDeletable>("room"),
               x => x.MatchLdfld<Room>("game"),
               x => x.MatchCallvirt<RainWorldGame>("get_StoryCharacter"),
               x => x.MatchLdsfld<MoreSlugcats.MoreSlugcatsEnums.SlugcatStatsName>("Gourmand"),
               x => x.Match(Mono.Cecil.Cil.OpCodes.Call)
                ))
            {
                UnityEngine.Debug.Log("奎若见面迭代只上升一业力:定位正确");
                // Pushing this puts the behavior on top of the bool, matching the delegate's
                // parameter order; the delegate's result replaces the bool that the following
                // branch reads.
                c.Emit(Mono.Cecil.Cil.OpCodes.Ldarg_0);
                c.EmitDelegate<Func<bool, SSOracleBehavior, bool>>((bool isGourmand, SSOracleBehavior behavior) =>
                {
                    return (behavior.oracle.room.game.StoryCharacter == Quirrel.Quirrel.QuirrelName) || isGourmand;
                });
            }
        }
        /// <summary>
        /// Keeps the held mask moving once per graphics update while the current SS sub-behavior is
        /// SSOracleMeetQuirrel; other sub-behaviors are unaffected.
        /// </summary>
        private static void Oracle_GraphicsModuleUpdated(On.Oracle.orig_GraphicsModuleUpdated orig, Oracle self, bool actuallyViewed, bool eu)
        {
            orig(self, actuallyViewed, eu);
            if (self.oracleBehavior is SSOracleBehavior &&
                (self.oracleBehavior as SSOracleBehavior).currSubBehavior is SSOracleMeetQuirrel)
            {
                ((self.oracleBehavior as SSOracleBehavior).currSubBehavior as SSOracleMeetQuirrel).HoldingMaskUpdate(eu);
            }
        }
        /// <summary>
        /// Loads a different event file for each of the two Quirrel first-meet conversation ids;
        /// all other conversations go through the original method.
        /// </summary>
        private static void PebblesConversation_AddEvents(On.SSOracleBehavior.PebblesConversation.orig_AddEvents orig, SSOracleBehavior.PebblesConversation self)
        {
            if (self.id == Enums.FP_Quirrel_FristMeet)
            {
                self.LoadEventsFromFile(113119);
            }
            else if (self.id == Enums.FP_Quirrel_AndMask_FristMeet)
            {
                self.LoadEventsFromFile(113120);
            }
            else
            {
                orig(self);
            }
        }
        /// <summary>
        /// Sub-behavior with ID Meet_Quirrel, created or reused by the NewAction hook when
        /// MeetQuirrel is requested. Update runs a one-time conversation choice, then steps the
        /// owner through Get_Quirrel_Mask, General_GiveMark and SayByeByeQuirrel based on
        /// idle-dialog and in-action counters, while HoldingMaskUpdate moves the mask whenever hold
        /// is set.
        /// </summary>
        public class SSOracleMeetQuirrel : SSOracleBehavior.ConversationBehavior
        {
            public static SSOracleBehavior.Action Get_Quirrel_Mask = new SSOracleBehavior.Action("Get_Quirrel_Mask", true);
            public static SSOracleBehavior.Action Cure_Quirrel = new SSOracleBehavior.Action("Cure_Quirrel", true);
            public static SSOracleBehavior.Action SayByeByeQuirrel = new SSOracleBehavior.Action("SayByeByeQuirrel", true);
            public static SSOracleBehavior.Action Check_Quirrel_Mask = new SSOracleBehavior.Action("Check_Quirrel_Mask", true);

            /// <summary>
            /// The first QUIRREL mask in the room's update list when the sub-behavior was
            /// constructed; null if none was there then.
            /// </summary>
            public VultureMask mask;
            /// <summary>
            /// The oracle's second hand once a graphics module exists, otherwise its first body
            /// chunk.
            /// </summary>
            public UnityEngine.Vector2 GrabPos
            {
                get
                {
                    if (this.oracle.graphicsModule != null)
                    {
                        return ((this.oracle.graphicsModule as OracleGraphics).hands[1]).pos;
                    }
                    return this.oracle.firstChunk.pos;
                }
            }
            /// <summary>
            /// Counts updates with no dialogue showing after the first message was set up; compared
            /// against 13 and 80 in Update.
            /// </summary>
            public int noMessageCount = 0;
            /// <summary>
            /// Keeps the conversation-choice block in Update to a single run per sub-behavior
            /// instance.
            /// </summary>
            public bool initMessage = false;
            /// <summary>
            /// Set while the Get_Quirrel_Mask action runs and cleared whenever Gravity is on.
            /// </summary>
            public bool hold = false;
            /// <summary>
            /// Stops the owner from returning to work and triggers its enter-room reaction before
            /// searching for the mask.
            /// </summary>
            public SSOracleMeetQuirrel(SSOracleBehavior owner) : base(owner, Enums.Meet_Quirrel, Enums.FP_Quirrel_FristMeet)
            {
                this.owner.getToWorking = 0f;
                this.owner.SlugcatEnterRoomReaction();
                for(int i = 0; i < oracle.room.updateList.Count; i++)
                {
                    if(oracle.room.updateList[i] is VultureMask m && m.maskGfx.maskType == Quirrel.Mask.QUIRREL)
                    {
                        mask = m;
                        return;
                    }
                }
            }
            /// <summary>
            /// Within 20 units the mask is snapped to GrabPos with zero velocity. Further out its
            /// velocity points at GrabPos with a speed from LerpMap over 1 to 10 units; because
            /// LerpMap clamps and this branch needs at least 20 units, the speed is always 30.
            /// </summary>
            public void HoldingMaskUpdate(bool eu)
            {
                if (hold)
                {
                    if (UnityEngine.Vector2.Distance(mask.firstChunk.pos, GrabPos) < 20)
                    {
                        mask.firstChunk.MoveFromOutsideMyUpdate(eu,GrabPos);
                        mask.firstChunk.vel *= 0;
                    }else
                        mask.firstChunk.vel = RWCustom.Custom.LerpMap(UnityEngine.Vector2.Distance(mask.firstChunk.pos, GrabPos), 1, 10, 1, 30) * RWCustom.Custom.DirVec(mask.firstChunk.pos, GrabPos);
                    mask.rotationA = UnityEngine.Vector2.up * 20f;
                }
            }
            public override void Update()
            {
                base.Update();
                // Nothing below runs until the behavior has a player.
                if (player == null)
                    return;
                if (Gravity)
                    hold = false;

                // Runs once, only after the dialogue box is empty and the owner's action is
                // MeetQuirrel, which QuirrelOracleSeePlayer requests.
                if(!initMessage && !dialogBox.ShowingAMessage && dialogBox.messages.Count == 0 && owner.action == Enums.MeetQuirrel)
                {

                    // A conversation is started only on the first SS conversation of the save;
                    // later visits just mark the message as done.
                    if(oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad == 0)
                    {
                        bool quirrelHasMask = false;
                        // If any player in the oracle's room is wearing the mask, the mask
                        // conversation and the Get_Quirrel_Mask action are chosen; otherwise the
                        // sub-behavior goes straight to SayByeByeQuirrel.
                        foreach(var abPlayer in oracle.room.game.Players)
                        {
                            if (abPlayer.realizedCreature is Player player && player.Quirrels().WearMask && player.room == oracle.room)
                            {
                                quirrelHasMask = true;
                            }
                        }
                        if (quirrelHasMask)
                        {
                            owner.NewAction(Get_Quirrel_Mask);
                            owner.InitateConversation(Enums.FP_Quirrel_AndMask_FristMeet, this);
                        }
                        else
                        {
                            owner.NewAction(SayByeByeQuirrel);
                            owner.InitateConversation(Enums.FP_Quirrel_FristMeet, this);
                        }
                    }
                    // Incremented whenever the block runs, so the conversation start above only
                    // happens while the count is still zero.
                    oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad++;
                    initMessage = true;
                }


                // Holding starts with the action and stays on until the idle counter reaches 13.
                if (owner.action == Get_Quirrel_Mask && noMessageCount < 13)
                {
                    hold = true;
                    // After 80 updates in the action, any grasps on the mask are released;
                    // iterating backward keeps the loop valid if Release removes entries from
                    // grabbedBy. The mask is then tossed up with seven sparks.
                    if (this.inActionCounter > 80)
                    {
                        if (mask.grabbedBy.Count > 0)
                        {
                            for (int i = mask.grabbedBy.Count - 1; i >= 0; i--)
                            {
                                mask.grabbedBy[i].Release();
                            }
                            mask.firstChunk.vel.y = 7f;
                            for (int i = 0; i < 7; i++)
                            {
                                oracle.room.AddObject(new Spark(mask.firstChunk.pos, RWCustom.Custom.RNV() * UnityEngine.Mathf.Lerp(4f, 16f, UnityEngine.Random.value), UnityEngine.Color.white, null, 9, 40));
                            }
                        }
                        // Once the mask is within 10 units of the hand, the owner switches to its
                        // Talk movement.
                        if (RWCustom.Custom.DistLess(this.GrabPos, mask.firstChunk.pos, 10f))
                        {
                            owner.movementBehavior = SSOracleBehavior.MovementBehavior.Talk;
                        }
                    }

                }
                if(!dialogBox.ShowingAMessage && dialogBox.messages.Count == 0 && initMessage)
                    noMessageCount++;
                // Steps through the actions: 81 idle updates in Get_Quirrel_Mask lead to
                // General_GiveMark with the counter reset; 401 updates in General_GiveMark lead to
                // SayByeByeQuirrel, with that file's events added to the current conversation; 81
                // idle updates in SayByeByeQuirrel send the owner back to work.
                if(noMessageCount > 80 && this.action == Get_Quirrel_Mask)
                {
                    noMessageCount = 0;
                    owner.NewAction(SSOracleBehavior.Action.General_GiveMark);
                }else if(this.inActionCounter > 400 && this.action == SSOracleBehavior.Action.General_GiveMark)
                {
                    owner.NewAction(SayByeByeQuirrel);
                    owner.conversation.LoadEventsFromFile(113121);
                }else if(noMessageCount > 80 && owner.action == SayByeByeQuirrel)
                {
                    owner.getToWorking = 1f;
                }
            }
        }

        /// <summary>
        /// Replaces SeePlayer for a Quirrel story: it may gather co-op players into the oracle's
        /// room, picks the green neuron, and requests MeetQuirrel, which the NewAction hook
        /// handles.
        /// </summary>
        public static void QuirrelOracleSeePlayer(SSOracleBehavior self)
        {

            if (self.timeSinceSeenPlayer < 0) self.timeSinceSeenPlayer = 0;
            // Only runs in co-op during the first few updates after the player is seen; players
            // without a slugcat on their back come first, since OrderBy puts false before true.
            if (ModManager.CoopAvailable && self.timeSinceSeenPlayer < 5)
            {
                Player rescuePlayer = null;
                var rescueCounter = 0;
                foreach (var player in self.oracle.room.game.NonPermaDeadPlayers.Where(x => x.Room != self.oracle.room.abstractRoom).Select(x => x.realizedCreature as Player).OrderBy(x => x.slugOnBack != null))
                {
                    if (player.slugOnBack != null) player.slugOnBack.DropSlug();
                    JollyCoop.JollyCustom.Log($"Warping player to 5P room, {player} - back occupied?{player.slugOnBack}");

                    try
                    {
                        // Players coming from SS_D07 arrive at node 1, all others at node 0.
                        var node = (player.room.abstractRoom.name == "SS_D07") ? 1 : 0;
                        WorldCoordinate pos = self.oracle.room.LocalCoordinateOfNode(node);
                        JollyCoop.JollyCustom.MovePlayerWithItems(player, player.room, self.oracle.room.abstractRoom.name, pos);
                        var offset = UnityEngine.Vector2.down;
                        for (int j = 0; j < player.bodyChunks.Length; j++)
                        {
                            // Offset is down, so chunk 0 sits 2.5 units below the tile middle and
                            // chunk 1 sits 2.5 units above it, both given a small downward
                            // velocity.
                            player.bodyChunks[j].HardSetPosition(self.oracle.room.MiddleOfTile(pos) - offset * (-0.5f + j) * 5f);
                            player.bodyChunks[j].vel = (offset * 2f);
                        }
                        rescueCounter++;
                    }
                    catch (Exception ex) { JollyCoop.JollyCustom.Log("Failed to move player " + ex, true); }
                    

                    // The first moved player carrying the neuron-swarmer type in its stomach
                    // becomes the behavior's focus player.
                    if (rescuePlayer == null && (player?.objectInStomach?.type == AbstractPhysicalObject.AbstractObjectType.NSHSwarmer))
                    {
                        rescuePlayer = player; JollyCoop.JollyCustom.Log($"Found player with neuron in stomach, focusing ...{player}");
                    }
                }

                if (rescuePlayer != null)
                {
                    self.player = rescuePlayer;
                }
            }

            // Reset first, so it stays null when no NSHSwarmer is in the room's update list.
            self.greenNeuron = null;
            for (int i = 0; i < self.oracle.room.updateList.Count; i++)
            {
                if (self.oracle.room.updateList[i] is NSHSwarmer)
                {
                    self.greenNeuron = (self.oracle.room.updateList[i] as NSHSwarmer);
                    break;
                }
            }
            self.NewAction(Enums.MeetQuirrel);
            RWCustom.Custom.Log("See player", self.oracle.room.game.GetStorySession.saveState.miscWorldSaveData.SSaiConversationsHad.ToString(), "gn?:",(self.greenNeuron != null).ToString() );
        }
        /// <summary>
        /// Uses the Quirrel path only when some realized player is Quirrel and the story character
        /// is Quirrel; otherwise the original SeePlayer runs.
        /// </summary>
        private static void SSOracleBehavior_SeePlayer(On.SSOracleBehavior.orig_SeePlayer orig, SSOracleBehavior self)
        {
           
            Quirrel.Quirrel quirrel = null;
            foreach (var abPlayer in self.oracle.room.game.Players)
            {
                if (abPlayer.realizedCreature is Player player && player.isQuirrel() &&
                    self.oracle.room.game.StoryCharacter == Quirrel.Quirrel.QuirrelName
                    )
                {
                    quirrel = player.Quirrels();
                    break;
                }
            }
            if (quirrel != null)
            {
                QuirrelOracleSeePlayer(self);
            }
            else
            {
                orig(self);
            }
        }
        /// <summary>
        /// Handles MeetQuirrel without calling the original; every other action goes through the
        /// original NewAction.
        /// </summary>
        private static void SSOracleBehavior_NewAction(On.SSOracleBehavior.orig_NewAction orig, SSOracleBehavior self, SSOracleBehavior.Action nextAction)
        {
            if (nextAction == Enums.MeetQuirrel)
            {
                


                // A repeat request while Meet_Quirrel is already current is ignored, so
                // inActionCounter is not reset.
                if (self.currSubBehavior.ID == Enums.Meet_Quirrel)
                    return;
                self.inActionCounter = 0;
                self.action = nextAction;
                SSOracleBehavior.SubBehavior subBehavior = null;
                // An existing Meet_Quirrel sub-behavior is reused, keeping its mask, counters and
                // initMessage; a new one is created and registered only on the first request.
                for (int i = 0; i < self.allSubBehaviors.Count; i++)
                {
                    if (self.allSubBehaviors[i].ID == Enums.Meet_Quirrel)
                    {
                        subBehavior = self.allSubBehaviors[i];
                        break;
                    }
                }
                if (subBehavior == null)
                {
                    subBehavior = new SSOracleMeetQuirrel(self);
                    self.allSubBehaviors.Add(subBehavior);
                }
                // Both arguments are the same action here because self.action was just assigned;
                // the old sub-behavior is deactivated before the new one becomes current.
                subBehavior.Activate(self.action, nextAction);
                self.currSubBehavior.Deactivate();
                self.currSubBehavior = subBehavior;
            }
            else
            {
                orig(self, nextAction);
            }
        }
    }
    /// <summary>
    /// Exposes string resources embedded in this assembly through static properties looked up by
    /// key.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Talk
    {

        /// <summary>
        /// Created on first access to ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null means lookups use the thread's current UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Internal, so other assemblies cannot create instances; all members are static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Talk()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation without a lock; concurrent first calls can each build a manager,
                // and the last one assigned is kept.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource name, or every lookup fails
                    // when it runs.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Selroza.QuirrelCat.code.OrcaleHook.Talk", typeof(Talk).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture for every later string property lookup.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each string property returns the resource stored under its own name, or null if the key
        /// is missing.
        /// </summary>
        public static string FP_Say_ByeBye
        {
            get
            {
                return ResourceManager.GetString("FP_Say_ByeBye", resourceCulture);
            }
        }

        public static string FP_SeeMask_FristTalk
        {
            get
            {
                return ResourceManager.GetString("FP_SeeMask_FristTalk", resourceCulture);
            }
        }

        public static string Moon_Quireel_See_Mask
        {
            get
            {
                return ResourceManager.GetString("Moon_Quireel_See_Mask", resourceCulture);
            }
        }

        public static string Moon_Quirrel_First_Conversation
        {
            get
            {
                return ResourceManager.GetString("Moon_Quirrel_First_Conversation", resourceCulture);
            }
        }
    }
}
