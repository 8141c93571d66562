/*
 * Tests the conversation list control. Each test shows a ConversationsContainer in a form, feeds
 * it calls built by Ui.Call and drives it through its public methods. It then reads the private
 * buffered list and its row controls to check what is shown. The container gets data from its host
 * through delegate properties such as progress, transcripts, call length and date-filter state,
 * and reports back through events and actions. The tests set these to lambdas over local variables
 * and change the variables to steer the container. The longer tests scroll lists with more calls
 * than row controls and check that rows, data and scroll position stay matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ControlsV5;
using Eleven;
using Eleven.Common;
using Xunit;

namespace Tests
{
    public class ConversationsContainerTests
    {
        /// <summary>
        /// Taken once, so every call and every expected date label share one instant.
        /// </summary>
        private static readonly DateTime Now = DateTime.Now;

        /// <summary>
        /// Reaches the container's private buffered list, which holds the data collection and the
        /// smaller set of live row controls.
        /// </summary>
        private static BufferedScrollableControlConversations<ConversationWithTranscriptsFilter> List(ConversationsContainer container)
        {
            return Ui.Get<BufferedScrollableControlConversations<ConversationWithTranscriptsFilter>>(container, "_bufferedConversations");
        }

        /// <summary>
        /// Finds the live row control showing a call. Single fails when the call has no row or more
        /// than one.
        /// </summary>
        internal static ConversationBase Row(ConversationsContainer container, string id)
        {
            return List(container).TControlsCollection.Single(row => row.GetData().Id == id);
        }

        [Fact]
        public void RowsShowTheCallAndRecognitionRowsTurnCompleted()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                int processed = 1, completions = 0;
                var updated = new List<UserConversationV5>();
                // Progress is read from processed, so changing that variable below moves the busy
                // row forward.
                container.GetProgressFunc = id => new ProgressReport(id, processed, 4);
                container.UpdateUserConversationAction = updated.Add;
                container.RecognitionCompletedHandler = (sender, e) => completions++;
                container.GetCallLengthFunc = c => "1:05";
                container.InitializeConversations(new[]
                {
                    Ui.Call("done", CallState.Completed, Now, "alice", "bob", "carol", "dave"),
                    Ui.Call("busy", CallState.RecognitionInProcess, Now.AddHours(-1), "alice", "erin")
                });
                // Starts updating in-process rows. Their progress shows only while messages are
                // pumped, as the waits below do.
                container.StartUpdatingRecognitionInProcess();

                ConversationBase done = Row(container, "done");
                Assert.IsType<ConversationV5>(done);
                // The first of the three other participants is named, and the rest are counted.
                Assert.Equal("bob and 2 more", Ui.Get<Label>(done, "lb_SendersName").Text);
                Assert.Equal(Now.ToShortDateString(), Ui.Get<Label>(done, "lb_InitialDate").Text);
                Assert.Equal("1:05", Ui.Get<Label>(done, "lbTime").Text);

                var busy = Assert.IsType<RecognitionInProcess>(Row(container, "busy"));
                // Progress of 1 out of 4 chunks shows as 25 percent.
                Assert.True(Ui.PumpUntil(() => busy.Percent == 25));
                processed = 4;
                // With all 4 chunks processed the row completes. The host gets one update with
                // state Completed and 4 chunks, the completion handler runs once, and the row is
                // rebuilt as a ConversationV5.
                Assert.True(Ui.PumpUntil(() => updated.Count == 1));
                Assert.Equal(1, completions);
                Assert.Equal(CallState.Completed, updated[0].CallState);
                Assert.Equal(4, updated[0].ProcessedChunks);
                Assert.IsType<ConversationV5>(Row(container, "busy"));
            }
        }

        [Fact]
        public void ConversationsAreAddedSelectedUpdatedAndRemoved()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                var transcripts = Ui.Lines("first words");
                // The lambda reads the local variable, so reassigning it below changes what
                // UpdateTranscripts fetches.
                container.GetConversationTranscriptsFunc = id => transcripts;
                int selections = 0;
                container.OnConversationSelect += () => selections++;
                container.InitializeConversations(new[] { Ui.Call("a", CallState.Completed, Now, "alice", "bob") });
                // Initializing again, here with an empty array, is expected to throw.
                Assert.Throws<Exception>(() => container.InitializeConversations(new UserConversationV5[0]));

                container.AddConversation(Ui.Call("created", CallState.Created, Now, "alice", "bob"));
                container.AddConversation(Ui.Call("b", CallState.Completed, Now, "alice", "carol"));
                // The call in state Created is not listed, and the later-added call comes first.
                Assert.Equal(new[] { "b", "a" }, container.UnfilteredConversations.Select(c => c.Id));

                // Each click selects a row and raises OnConversationSelect. Only the last clicked
                // row stays selected.
                Ui.Click(Row(container, "b"));
                Assert.Equal("b", container.SelectedConversationId);
                Ui.Click(Row(container, "a"));
                Assert.Equal("a", container.SelectedConversationId);
                Assert.Equal(2, selections);
                Assert.False(Row(container, "b").Selected);
                Assert.True(Row(container, "a").Selected);

                transcripts = Ui.Lines("new words");
                container.UpdateTranscripts("a");
                Assert.Equal("new words", container.GetConversationDataById("a").Transcripts.Single().transcript);

                // Removal drops the call from the data, so looking it up by id returns null.
                container.RemoveConversation("a");
                Assert.Equal(new[] { "b" }, container.UnfilteredConversations.Select(c => c.Id));
                Assert.Null(container.GetConversationDataById("a"));
            }

            var tutorial = new ConversationsContainer();
            using (Ui.Show(tutorial))
            {
                // The tutorial call must carry the configured tutorial id, and its row is marked
                // as a tutorial. A second call here, with another id, throws.
                tutorial.InitializeWithTutorial(Ui.Call(Eleven.Common.Utilities.Configuration.TutorialIncomingCallConversationId, CallState.Completed, Now, "alice", "guide"));
                Assert.True(List(tutorial).TControlsCollection.Single().IsTutorial);
                Assert.Throws<Exception>(() => tutorial.InitializeWithTutorial(Ui.Call("x", CallState.Completed, Now)));
            }
        }

        [Fact]
        public void FiltersNarrowTheListAndEmptyResultsShowTheMessage()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                var texts = new Dictionary<string, List<Transcript>> { { "bob", Ui.Lines("pizza tonight") }, { "carol", Ui.Lines("nice weather") }, { "dave", Ui.Lines() } };
                container.GetConversationTranscriptsFunc = id => texts[id];
                bool dateFilterOn = true;
                container.IsDateFilterEnabled = () => dateFilterOn;
                container.InitializeConversations(new[]
                {
                    Ui.Call("bob", CallState.Completed, Now, "alice", "bob"),
                    Ui.Call("carol", CallState.Completed, Now.AddDays(-3), "alice", "carol"),
                    Ui.Call("dave", CallState.Completed, Now.AddDays(-10), "alice", "dave")
                });
                Func<string[]> shown = () => List(container).TDataCollection.Select(c => c.Id).ToArray();
                Label noConversations = Ui.Get<Label>(container, "_lblNoConversations");

                // The contact filter matches part of a name regardless of case. The owner's name
                // matches no call, so only other participants are searched. An empty result shows
                // the message label.
                container.FilterByContactName("CAR");
                Assert.Equal(new[] { "carol" }, shown());
                container.FilterByContactName("alice");
                Assert.Empty(shown());
                Assert.True(noConversations.Visible);
                container.FilterByContactName("");
                Assert.False(noConversations.Visible);

                // A range reaching four days back keeps the calls from now and from three days
                // ago, and drops the one from ten days ago.
                container.FilterByDate(Now.AddDays(-4), Now);
                Assert.Equal(new[] { "bob", "carol" }, shown());
                // IsDateFilterEnabled is asked each time the list is filtered. Turning it off and
                // filtering again by empty text therefore shows all three calls.
                dateFilterOn = false;
                container.FilterByTranscriptsText("");
                Assert.Equal(3, shown().Length);
                dateFilterOn = true;
                // Text search ignores case, and only one call contains the word.
                container.FilterByTranscriptsText("PIZZA");
                Assert.Equal(new[] { "bob" }, shown());
                // No row has been selected in this test, and the check expects false.
                Assert.True(container.SelectedConversationSatisfiesFilters() == false);
                container.FilterByTranscriptsText("nothing said");
                Assert.Empty(shown());
                Assert.True(noConversations.Visible);
            }
        }

        [Fact]
        public void LongListsScrollThroughABufferOfRows()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                // 25 calls a minute apart, newest first, against a buffer of 18 row controls at
                // the default form size.
                var calls = Enumerable.Range(0, 25).Select(i => Ui.Call("call" + i, CallState.Completed, Now.AddMinutes(-i), "alice", "user" + i)).ToList();
                container.InitializeConversations(calls);
                var list = List(container);
                Assert.Equal(18, list.TControlsCollection.Count);

                // At the bottom, the buffer must show the last 18 calls, 7 to 24, stacked one row
                // height apart from 0.
                list.ScrollToPixelOffset(list.ScrollbarMaximumValue);
                Assert.True(Ui.PumpUntil(() => Ui.Get<Panel>(list, "ScrollingPanel").Top > 0));
                var rows = list.TControlsCollection;
                Assert.Equal("call24", rows.Last().GetData().Id);
                Assert.Equal(Enumerable.Range(7, 18).Select(i => "call" + i), rows.Select(r => r.GetData().Id));
                Assert.Equal(Enumerable.Range(0, 18).Select(i => i * rows[0].Height), rows.Select(r => r.Top));

                // Back at the top, the buffer again holds calls 0 to 17.
                list.ScrollToPixelOffset(0);
                Assert.True(Ui.PumpUntil(() => Ui.Get<Panel>(list, "ScrollingPanel").Top > 0));
                Assert.Equal(Enumerable.Range(0, 18).Select(i => "call" + i), list.TControlsCollection.Select(r => r.GetData().Id));

                // "user1" matches user1 and user10 to user19, which is 11 calls, fewer than the
                // buffer. Clearing the filter restores 18 rows.
                container.FilterByContactName("user1");
                Assert.Equal(11, list.TDataCollection.Count);
                container.FilterByContactName("");
                Assert.Equal(18, list.TControlsCollection.Count);
                // Removing a call takes it out of both the data and the live rows.
                container.RemoveConversation("call3");
                Assert.Equal(24, list.TDataCollection.Count);
                Assert.DoesNotContain(list.TControlsCollection, r => r.GetData().Id == "call3");
            }
        }

        [Fact]
        public void RemovalsKeepALongListInStep()
        {
            var container = new ConversationsContainer();
            using (Form form = Ui.Show(container))
            {
                // 30 calls, more than the 18-row buffer, so the list has to scroll.
                container.InitializeConversations(Enumerable.Range(0, 30).Select(i => Ui.Call("call" + i, CallState.Completed, Now.AddMinutes(-i), "alice", "user" + i)).ToList());
                var list = List(container);
                var content = Ui.Get<Panel>(list, "panelContent");
                int height = list.TControlsCollection[0].Height;
                // shownOnTop finds the live row that covers the top pixel of the visible area,
                // allowing for the content panel's offset. onTop derives the same call from the
                // data and the scroll value. For example, a scroll value of 10 row heights gives
                // data index 10.
                Func<string> shownOnTop = () => list.TControlsCollection.Single(r => r.Top + content.Top <= 0 && r.Top + content.Top + r.Height > 0).GetData().Id;
                Func<string> onTop = () => list.TDataCollection[list.ScrollbarCurrentValue / height].Id;
                // Scrolls in 20 px steps. Only whole steps are taken, so any remainder under 20 px
                // is dropped.
                Action<int> scrollBy = pixels =>
                {
                    for (int i = 0; i < Math.Abs(pixels) / 20; i++)
                        list.ScrollToPixelOffset(list.ScrollbarCurrentValue + Math.Sign(pixels) * 20);
                };

                container.FilterByContactName("user1");
                // The list's end then lies 10 px into a row, so the first 20 px step up from it crosses a row.
                form.Height += height - (list.Height + 10) % height;
                // With 11 matching calls, the scroll range is their total height less the visible
                // height.
                Assert.True(Ui.PumpUntil(() => list.ScrollbarMaximumValue == 11 * height - list.Height));
                // This call is hidden by the filter when it is removed, yet after the filter is
                // cleared 29 calls remain, without it.
                container.RemoveConversation("call5");
                container.FilterByContactName("");
                Assert.Equal(29, list.TDataCollection.Count);
                Assert.DoesNotContain(list.TDataCollection, c => c.Id == "call5");

                scrollBy(10 * height);
                // After 10 rows of scrolling, removing the call on top must leave the live rows
                // matching the data at the same scroll value.
                container.RemoveConversation(onTop());
                Assert.Equal(onTop(), shownOnTop());
                // Removing a call above the view and then scrolling 8 rows further must still keep
                // rows and data in step.
                container.RemoveConversation("call0");
                scrollBy(8 * height);
                Assert.Equal(onTop(), shownOnTop());

                list.ScrollToPixelOffset(list.ScrollbarMaximumValue);
                Assert.True(Ui.PumpUntil(() => Ui.Get<Panel>(list, "ScrollingPanel").Top > 0));
                // At the bottom, the last call is removed and the view is scrolled 8 rows up.
                container.RemoveConversation("call29");
                scrollBy(-8 * height);
                Assert.Equal(onTop(), shownOnTop());

                // Leaving 17 calls, one fewer than the buffer, must shrink the live rows to 17.
                foreach (string id in list.TDataCollection.Skip(17).Select(c => c.Id).ToList())
                    container.RemoveConversation(id);
                Assert.Equal(17, list.TControlsCollection.Count);
            }

            var tall = new ConversationsContainer();
            using (Ui.Show(tall, 340, 1600))
            {
                // A 1600 px tall form fits all 18 rows, so the scroll maximum is 0. Neither a 20
                // px scroll nor a wheel notch down (delta -120) may move the view, since the new
                // call must land in the first row.
                tall.InitializeConversations(Enumerable.Range(0, 18).Select(i => Ui.Call("call" + i, CallState.Completed, Now.AddMinutes(-i), "alice", "user" + i)).ToList());
                var list = List(tall);
                Assert.Equal(0, list.ScrollbarMaximumValue);
                list.ScrollToPixelOffset(20);
                typeof(Control).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120) });
                tall.AddConversation(Ui.Call("new", CallState.Completed, Now, "alice", "bob"));
                Assert.Equal("new", list.TControlsCollection[0].GetData().Id);
            }
        }

        [Fact]
        public void DeleteExportAndCancelButtonsReachTheHost()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                object cancelled = null;
                container.OnConversationControlCancelRecognitionClicked += (sender, e) => cancelled = sender;
                container.GetProgressFunc = id => new ProgressReport(id, 0, 4);
                container.InitializeConversations(new[]
                {
                    Ui.Call("done", CallState.Completed, Now, "alice", "bob"),
                    Ui.Call("busy", CallState.RecognitionInProcess, Now.AddHours(-1), "alice", "erin")
                });
                var done = (ConversationV5)Row(container, "done");
                Ui.Click(done);

                ConversationV5 deleted = null;
                container.OnDeleteAction = control => deleted = control;
                // Delete hands the row control itself to OnDeleteAction.
                Ui.Get<Button>(done, "btnDelete").PerformClick();
                Assert.Same(done, deleted);

                string exported = null;
                container.OnExportExecute += (control, text, audio) =>
                    exported = control.GetData().Id + (text == TextExport.Pdf ? " pdf" : " ?") + (audio == AudioExport.Audio ? " mp3" : " ?");
                // The export button opens an ExportControl. This timer checks every 200 ms for the
                // dialog to be shown and then presses its export button. The expected result is
                // PDF text with audio.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (sender, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ExportControl>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible)
                        return;
                    timer.Stop();
                    Ui.Get<Button>(dialog, "btnExport").PerformClick();
                };
                timer.Start();
                done.btnExport.PerformClick();
                Assert.Equal("done pdf mp3", exported);

                var busy = Row(container, "busy");
                Ui.Click(busy);
                // Cancel on an in-process row raises the cancel event with the row as sender, then
                // disables the button.
                Ui.Get<Button>(busy, "btnCancel").PerformClick();
                Assert.Same(busy, cancelled);
                Assert.False(Ui.Get<Button>(busy, "btnCancel").Enabled);
            }
        }

        [Fact]
        public void RowsWhoseStateChangedAreRebuiltAsTheRightControl()
        {
            var container = new ConversationsContainer();
            using (Ui.Show(container))
            {
                container.GetProgressFunc = id => new ProgressReport(id, 0, 4);
                container.InitializeConversations(new[] { Ui.Call("x", CallState.Completed, Now, "alice", "bob") });
                Row(container, "x").GetData().CallState = CallState.RecognitionInProcess;
                // CheckConversationControlType rebuilds the row as the control for its current
                // state. A call with no state change keeps the control type.
                container.CheckConversationControlType("x");
                Assert.IsType<RecognitionInProcess>(Row(container, "x"));
                Row(container, "x").GetData().CallState = CallState.Completed;
                container.CheckConversationControlType("x");
                Assert.IsType<ConversationV5>(Row(container, "x"));
                container.CheckConversationControlType("x");
                Assert.IsType<ConversationV5>(Row(container, "x"));
            }
        }

        [Fact]
        public void FilterRules()
        {
            var filter = new ConversationWithTranscriptsFilter();
            int changes = 0;
            filter.FilterChanged += () => changes++;
            // The call starts at 23:00, and its transcript holds a single line.
            var call = new UserConversationWithTranscripts(Ui.Call("c", CallState.Completed, new DateTime(2026, 5, 10, 23, 0, 0), "alice", "Bob"), Ui.Lines("Hello There"));

            Assert.True(filter.DataSatisfiesFilters(call));
            filter.ContactNameFilter = "ali";
            // Only other participants are matched. A prefix of the owner's name fails, while a
            // lowercase prefix of the other participant's name matches.
            Assert.False(filter.DataSatisfiesFilters(call));
            filter.ContactNameFilter = "bo";
            Assert.True(filter.DataSatisfiesFilters(call));

            // A range beginning the day after the call excludes it. The count of 2 at this point
            // equals the two contact filter changes.
            filter.InitializeDateFilter(new DateFilter(new DateTime(2026, 5, 11), new DateTime(2026, 5, 12)));
            Assert.Equal(2, changes);
            Assert.False(filter.DataSatisfiesFilters(call));
            filter.IsDateFilterEnabled = () => false;
            Assert.True(filter.DataSatisfiesFilters(call));
            filter.IsDateFilterEnabled = () => true;
            // This range ends at midnight at the start of the call's day, yet the 23:00 call
            // passes, so the end is compared by date.
            filter.DateFilter = new DateFilter(new DateTime(2026, 5, 1), new DateTime(2026, 5, 10));
            Assert.True(filter.DataSatisfiesFilters(call));

            // Text search ignores case, so "there" matches "There".
            filter.TranscriptsTextFilter = "there";
            Assert.True(filter.DataSatisfiesFilters(call));
            filter.TranscriptsTextFilter = "where";
            Assert.False(filter.DataSatisfiesFilters(call));
            // The count ends at 5 after the new date range and the two text filters have been set.
            Assert.Equal(5, changes);
        }
    }
}
