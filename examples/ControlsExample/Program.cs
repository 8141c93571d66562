// Example form of the ControlsV5 controls over a local call store (the StoreExample makes one):
// the conversation list with its filters, search and buttons, and the selected call's transcripts
// beside it (the search box also highlights matches there). Deleting removes the call from the
// store; exporting saves its audio through KinveyFileDal.SaveBothChannels next to the store and
// reports the text mode (there is no text exporter here). What the form does is printed.
// Usage: ControlsExample.exe <store folder> [owner, default alice]
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ControlsV5;
using ControlsV5.Filters;
using Eleven.Common;
using Eleven.DAL.FileKinvey;

namespace ControlsExample
{
    /// <summary>
    /// The store folder gets a trailing separator so the export path below can step up from it.
    /// Each control event is wired to the store and to the other controls.
    /// </summary>
    public class ExampleForm : Form
    {
        public readonly ConversationsContainer Conversations = new ConversationsContainer { Dock = DockStyle.Fill };
        public readonly FiltersPanel Filters = new FiltersPanel { Dock = DockStyle.Top };
        public readonly FrontButtons Buttons = new FrontButtons { Dock = DockStyle.Top };
        public readonly TranscriptContainer Transcripts = new TranscriptContainer { Dock = DockStyle.Fill };

        public ExampleForm(string store, string owner)
        {
            // The trailing separator matters at export: for "C:\calls\store\" the first
            // GetDirectoryName gives "C:\calls\store" and the second "C:\calls", so files land
            // beside the store.
            string folder = Path.GetFullPath(store) + Path.DirectorySeparatorChar;
            var dal = new KinveyFileDal(folder);
            Text = "Calls of " + owner;
            Width = 930;
            Height = 800;
            // WinForms docks the last-added control first, so Buttons sits at the very top,
            // Filters below it, and Conversations fills the rest. The left panel is added after
            // Transcripts, so it takes the left edge before Transcripts fills.
            var left = new Panel { Dock = DockStyle.Left, Width = 330 };
            left.Controls.Add(Conversations);
            left.Controls.Add(Filters);
            left.Controls.Add(Buttons);
            Controls.Add(Transcripts);
            Controls.Add(left);

            Conversations.GetConversationTranscriptsFunc = id => dal.GetTranscripts(id, owner);
            // The TimeSpan format "m" shows only the minutes component, so 95 seconds gives 1:35,
            // while a call of 1 h 2 min 5 s gives 2:05.
            Conversations.GetCallLengthFunc = c => (c.EndTime - c.StartTime).ToString(@"m\:ss");
            // Given as a function, so the list reads the checkbox's state at the moment it
            // filters.
            Conversations.IsDateFilterEnabled = () => Filters.FilterMain.checkBoxDate.Checked;
            Conversations.OnConversationSelect += () =>
            {
                Console.WriteLine("selected " + Conversations.SelectedConversationId);
                Transcripts.ShowTranscripts(dal.GetTranscripts(Conversations.SelectedConversationId, owner), owner);
                // The search text is highlighted after the new transcripts are shown, so matches
                // appear in the newly selected call as well.
                Transcripts.SearchForText(Filters.searchControl.SearchText, Color.Yellow);
            };
            Conversations.OnDeleteAction = control =>
            {
                string id = control.GetData().Id;
                dal.DeleteConversation(id);
                Conversations.RemoveConversation(id);
                Console.WriteLine("deleted " + id);
            };
            Conversations.OnExportExecute += (control, textMode, audioMode) =>
            {
                string id = control.GetData().Id;
                string output = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(folder)), id);
                // Wav mode sets the first flag and Audio the second; any other mode passes both as
                // false.
                bool saved = dal.SaveBothChannels(id, owner, output, audioMode == AudioExport.Wav, audioMode == AudioExport.Audio);
                Console.WriteLine("export " + id + ": audio " + audioMode + (saved ? " saved to " + output : " not saved") + ", text " + textMode);
            };
            Conversations.OnConversationControlCancelRecognitionClicked += (sender, e) =>
                Console.WriteLine("cancel recognition " + ((ConversationBase)sender).GetData().Id);
            // Only completed calls and calls still being recognized are listed.
            Conversations.InitializeConversations(dal.GetAllConversations(owner)
                .Where(c => c.CallState == CallState.Completed || c.CallState == CallState.RecognitionInProcess).ToList());
            Conversations.StartUpdatingRecognitionInProcess();

            Filters.searchControl.SearchChanged += (sender, e) =>
            {
                // One search change both narrows the list and re-marks the shown transcripts.
                Conversations.FilterByTranscriptsText(Filters.searchControl.SearchText);
                Transcripts.SearchForText(Filters.searchControl.SearchText, Color.Yellow);
            };
            Filters.DateFilterControl.DateFilterChanged += (sender, e) =>
                Conversations.FilterByDate(Filters.DateFilterControl.StartDate, Filters.DateFilterControl.EndDate);
            Filters.contactFilter.ContactFilterChanged += (sender, e) => Conversations.FilterByContactName(Filters.contactFilter.ContactName);

            Buttons.AddAudioFreeClick += (sender, e) => Console.WriteLine("add audio (free)");
            Buttons.AddAudioPremClick += (sender, e) => Console.WriteLine("add audio (premium)");
            Buttons.GetPremiumClick += (sender, e) => Console.WriteLine("get premium");
            Buttons.SettingsClick += (sender, e) => Console.WriteLine("settings");
        }
    }

    static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // args[0] must be given; a missing one throws before any window opens.
            Application.Run(new ExampleForm(args[0], args.Length > 1 ? args[1] : "alice"));
        }
    }
}
