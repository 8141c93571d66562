/*
 * UI tests put a TranscriptContainer on screen and check how it lists, highlights, selects and
 * scrolls transcript rows, and how it switches its message, buy and language panels. Talk builds
 * transcripts in reverse id order so that the container's own sorting can be seen. Each test works
 * on a fresh container, and the scrolling check uses a second, shorter one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlsV5;
using Eleven.Common;
using GrayPlayer;
using Xunit;

namespace Tests
{
    public class TranscriptContainerTests
    {
        /// <summary>
        /// Builds count transcripts from t(count-1) down to t0, with alice on even indexes and bob
        /// on odd ones, each five seconds later per index from midnight today; only t30 carries the
        /// search phrase. For count 5 the list runs t4 down to t0, with t3 at 15 s and t1 at 5 s.
        /// </summary>
        private static List<Transcript> Talk(int count)
        {
            return Enumerable.Range(0, count).Reverse().Select(i => new Transcript
            {
                internalId = "t" + i, username = i % 2 == 0 ? "alice" : "bob", time = DateTime.Today.AddSeconds(i * 5),
                transcript = i == 30 ? "the secret word is Pizza here" : "line number " + i
            }).ToList();
        }

        private static BufferedScrollableControl<TranscriptInControl, TranscriptControl> Rows(TranscriptContainer view)
        {
            return Ui.Get<BufferedScrollableControl<TranscriptInControl, TranscriptControl>>(view, "_bufferedTranscripts");
        }

        [Fact]
        public void TranscriptsAreShownSortedSearchedAndCleared()
        {
            var view = new TranscriptContainer();
            using (Ui.Show(view, 600, 500))
            {
                view.ShowTranscripts(Talk(40), "alice");
                var rows = Rows(view);
                // The rows come back sorted t0 to t39, although Talk supplied them in reverse.
                Assert.Equal(Enumerable.Range(0, 40).Select(i => "t" + i), rows.TDataCollection.Select(t => t.internalId));
                TranscriptControl first = view.TranscriptControls[0], second = view.TranscriptControls[1];
                // t0 is by alice, the user passed in, so it is flagged as the current user, and
                // neighbouring rows get different back colors.
                Assert.True(first.GetData().IsCurrentUser);
                Assert.NotEqual(first.BackColor, second.BackColor);

                // The lowercase query matches "Pizza", and the view scrolls away from the top
                // towards row t30.
                view.SearchForText("pizza", Color.Yellow);
                Assert.True(rows.ScrollbarCurrentValue > 0);
                Assert.True(Ui.PumpUntil(() => Ui.Get<Panel>(rows, "ScrollingPanel").Top > 0));
                TranscriptControl match = view.TranscriptControls.Single(c => c.GetData().internalId == "t30");
                var text = Ui.Get<RichTextBox>(match, "textBox");
                // In "the secret word is Pizza here" the match starts at index 19 and spans 5
                // characters.
                text.Select(19, 5);
                Assert.Equal(Color.Yellow.ToArgb(), text.SelectionBackColor.ToArgb());
                Assert.True(text.SelectionFont.Bold);
                // ResetSearch removes both the highlight color and the bold font.
                view.ResetSearch();
                text.Select(19, 5);
                Assert.NotEqual(Color.Yellow.ToArgb(), text.SelectionBackColor.ToArgb());
                Assert.False(text.SelectionFont.Bold);

                // Null and empty lists leave the existing row control in place instead of
                // rebuilding it.
                view.ShowTranscripts(null, "alice");
                view.ShowTranscripts(new List<Transcript>(), "alice");
                Assert.Same(rows, Rows(view));
                view.HideAllTranscripts();
                Assert.False(rows.Visible);
                // RemoveTranscripts disposes the row control and empties TranscriptControls,
                // whereas HideAllTranscripts only hides it.
                view.RemoveTranscripts();
                Assert.True(rows.IsDisposed);
                Assert.Empty(view.TranscriptControls);
            }
        }

        [Fact]
        public void RowsAreSelectedByClickAndByCuesAndScrollIsReported()
        {
            var view = new TranscriptContainer();
            using (Ui.Show(view, 600, 500))
            {
                view.ShowTranscripts(Talk(5), "alice");
                TranscriptControl first = view.TranscriptControls[0], third = view.TranscriptControls[2];
                // Clicking a row selects it and deselects the row that was selected before.
                Ui.Click(first);
                Assert.True(first.Selected);
                Ui.Click(third);
                Assert.True(third.Selected);
                Assert.False(first.Selected);

                // The cues are given out of time order: t3 starts at 15 s and t1 at 5 s.
                view.Cues = new List<TrackbarCue>
                {
                    new TrackbarCue { TranscriptId = "t3", Starting = TimeSpan.FromSeconds(15) },
                    new TrackbarCue { TranscriptId = "t1", Starting = TimeSpan.FromSeconds(5) }
                };
                // At exactly 5 s the third row stays selected, at 6 s the row of t1 takes over,
                // and at 16 s the row of t3 does. A cue therefore applies only once the time is
                // past its start.
                view.SelectTranscript(TimeSpan.FromSeconds(5));
                Assert.True(third.Selected);
                view.SelectTranscript(TimeSpan.FromSeconds(6));
                Assert.True(view.TranscriptControls[1].Selected);
                Assert.False(third.Selected);
                view.SelectTranscript(TimeSpan.FromSeconds(16));
                Assert.True(view.TranscriptControls[3].Selected);
            }

            view = new TranscriptContainer();
            // A view 300 pixels high makes the 40 rows overflow, so there is room to scroll.
            using (Ui.Show(view, 600, 300))
            {
                view.ShowTranscripts(Talk(40), "alice");
                var reported = new List<double[]>();
                view.ScrolledAction = (start, end) => reported.Add(new[] { start, end });
                // A fraction above 1 is ignored, and nothing is reported to ScrolledAction.
                view.ScrollTo(1.5);
                Assert.Empty(reported);
                // A fraction of 0.5 moves the scrollbar to half its maximum, within one unit.
                view.ScrollTo(0.5);
                var rows = Rows(view);
                Assert.True(Ui.PumpUntil(() => Ui.Get<Panel>(rows, "ScrollingPanel").Top > 0));
                Assert.Equal(rows.ScrollbarMaximumValue / 2, rows.ScrollbarCurrentValue, 1.0);
                // The reported start and end are fractions of the full content height, which is
                // the scroll maximum plus the visible height. For example, a maximum of 900, a
                // height of 300 and a value of 450 give 450/1200 = 0.375 and 750/1200 = 0.625.
                double full = rows.ScrollbarMaximumValue + rows.Height;
                Assert.Equal(rows.ScrollbarCurrentValue / full, reported.Last()[0], 3);
                Assert.Equal((rows.ScrollbarCurrentValue + rows.Height) / full, reported.Last()[1], 3);
            }
        }

        [Fact]
        public void MessagesLanguagesAndButtons()
        {
            var view = new TranscriptContainer();
            using (Ui.Show(view, 600, 500))
            {
                view.ShowTranscripts(Talk(3), "alice");
                var messages = Ui.Get<Panel>(view, "_messageContainer");
                var buy = Ui.Get<Panel>(view, "_buyButtonContainer");
                var languages = Ui.Get<Panel>(view, "_languageContainer");

                // A plain message hides the rows and the inner message panel.
                view.ShowMessage("Loading...");
                Assert.True(messages.Visible);
                Assert.False(Rows(view).Visible);
                Assert.False(Ui.Get<Panel>(view, "_innerMessagePanel").Visible);
                // ReRecognize shows the buy container and hides the language picker. Translate
                // does the reverse, and an undefined type value throws
                // InvalidEnumArgumentException.
                view.ShowMessage("Recognize again?", TranscriptContainerMessageType.ReRecognize);
                Assert.True(buy.Visible);
                Assert.False(languages.Visible);
                view.ShowMessage("Translate?", TranscriptContainerMessageType.Translate);
                Assert.False(buy.Visible);
                Assert.True(languages.Visible);
                Assert.Throws<InvalidEnumArgumentException>(() => view.ShowMessage("?", (TranscriptContainerMessageType)7));
                // Hiding the message brings the rows back.
                view.HideMessage();
                Assert.False(messages.Visible);
                Assert.True(Rows(view).Visible);

                // The box lists Russian, then English, and selects the given name; an unknown name
                // leaves nothing selected.
                view.SetLanguages("English");
                var box = Ui.Get<ComboBox>(view, "_languageBox");
                Assert.Equal(new[] { "Russian", "English" }, box.Items.Cast<string>());
                Assert.Equal("English", box.SelectedItem);
                view.SetLanguages("Klingon");
                Assert.Null(box.SelectedItem);

                LanguageChangedEventArgs asked = null;
                view.ReRecognizeEvent += (sender, e) => asked = (LanguageChangedEventArgs)e;
                // In Translate mode the re-recognize button raises ReRecognizeEvent with
                // ReRecognizeSameLanguage set.
                view.ShowMessage("Translate?", TranscriptContainerMessageType.Translate);
                Ui.Get<Button>(view, "_reRecognizeButton").PerformClick();
                Assert.True(asked.ReRecognizeSameLanguage);

                object buyer = null;
                // The buy button invokes OnBuyHandler with the view itself as the sender.
                view.OnBuyHandler = (sender, e) => buyer = sender;
                view.ShowMessage("Recognize again?", TranscriptContainerMessageType.ReRecognize);
                Ui.Get<Button>(view, "_buyButton").PerformClick();
                Assert.Same(view, buyer);
            }
        }
    }
}
