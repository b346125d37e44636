// Stand-in for the game's dialogue: conversations and their events, dialogue files from the active mod folders, and the HUD's dialogue box, text prompt and subregion tracker.
using System.Collections.Generic;
using System.IO;

public interface IOwnAConversation
{
    RainWorld rainWorld { get; }
}

public class Conversation(IOwnAConversation interfaceOwner, Conversation.ID id, HUD.DialogBox dialogBox)
{
    public class ID(string value, bool register = false) : ExtEnum<ID>(value, register)
    {
        public static readonly ID MoonFirstPostMarkConversation = new ID("MoonFirstPostMarkConversation", true);
        public static readonly ID MoonSecondPostMarkConversation = new ID("MoonSecondPostMarkConversation", true);
        public static readonly ID Moon_Misc_Item = new ID("Moon_Misc_Item", true);
    }

    public class DialogueEvent(Conversation owner, int initialWait)
    {
        public Conversation owner = owner;
        /// <summary>
        /// initialWait is stored but never read in this stub, so Update sends each event out with
        /// no wait before it.
        /// </summary>
        public int initialWait = initialWait;

        public virtual void Activate()
        {
        }
    }

    public class TextEvent(Conversation owner, int initialWait, string text, int textLinger) : DialogueEvent(owner, initialWait)
    {
        public string text = text;
        public int textLinger = textLinger;

        public override void Activate()
        {
            owner.dialogBox.NewMessage(text, textLinger);
        }
    }

    /// <summary>
    /// SpecialEvent keeps the empty Activate here, so its eventName goes nowhere, whereas in the
    /// game the event is handed to the owner's SpecialEvent.
    /// </summary>
    public class SpecialEvent(Conversation owner, int initialWait, string eventName) : DialogueEvent(owner, initialWait)
    {
        public string eventName = eventName;
    }

    public IOwnAConversation interfaceOwner = interfaceOwner;
    public ID id = id;
    public HUD.DialogBox dialogBox = dialogBox;
    public List<DialogueEvent> events = new List<DialogueEvent>();

    public virtual void AddEvents()
    {
    }

    // text/text_eng/<n>.txt of the active mod folders, one text event a non-empty line.
    public void LoadEventsFromFile(int fileName)
    {
        foreach (string line in File.ReadAllLines(AssetManager.ResolveFilePath("text/text_eng/" + fileName + ".txt")))
        {
            if (line.Trim().Length > 0)
            {
                events.Add(new TextEvent(this, 0, line, 0));
            }
        }
    }

    // The next event goes out as soon as the dialogue box is free.
    public void Update()
    {
        if (events.Count > 0 && !dialogBox.ShowingAMessage)
        {
            DialogueEvent next = events[0];
            events.RemoveAt(0);
            next.Activate();
        }
    }
}

namespace HUD
{
    public class DialogBox
    {
        public class Message(string text, int linger)
        {
            public string text = text;
            public int linger = linger;
        }

        public List<Message> messages = new List<Message>();
        public List<string> shown = new List<string>();
        public int showCounter;

        public bool ShowingAMessage => messages.Count > 0;

        public void NewMessage(string text, int extraLinger)
        {
            messages.Add(new Message(text, extraLinger));
        }

        // A message shows for 20 frames, two more a character, plus its linger.
        public void Update()
        {
            if (messages.Count == 0)
            {
                return;
            }
            if (showCounter == 0)
            {
                shown.Add(messages[0].text);
            }
            if (++showCounter > 20 + 2 * messages[0].text.Length + messages[0].linger)
            {
                messages.RemoveAt(0);
                showCounter = 0;
            }
        }
    }

    public class SubregionTracker
    {
        public int counter;
    }

    public class TextPrompt
    {
        public SubregionTracker subregionTracker = new SubregionTracker();
    }

    public class HUD
    {
        public TextPrompt textPrompt = new TextPrompt();
        public DialogBox dialogBox = new DialogBox();

        public void Update()
        {
            textPrompt.subregionTracker.counter++;
            dialogBox.Update();
        }
    }
}
