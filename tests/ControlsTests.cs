/*
 * Shows each control in a test form through the Ui helper, then drives it by setting checkboxes
 * and text, clicking buttons or calling its handlers. It checks the events raised and the
 * resulting layout. The filter panel is checked for resizing as its filters show and hide, and the
 * buttons for which event the premium button raises. A language item and a label are checked for
 * font and width. Conversation rows are checked for icons loaded from a local IconStub process.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlsV5;
using ControlsV5.Filters;
using Eleven;
using Eleven.Common;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        [Fact]
        public void FiltersPanelShowsFiltersAndRaisesTheirEvents()
        {
            var panel = new FiltersPanel();
            using (Ui.Show(panel, 340, 700, DockStyle.Top))
            {
                // This is the height with no filter shown. Showing the date filter must grow the
                // panel by exactly that filter's height, and hiding both filters must return it to
                // this height.
                int collapsed = panel.Height;
                panel.FilterMain.checkBoxDate.Checked = true;
                Assert.True(panel.DateFilterControl.Visible);
                Assert.Equal(collapsed + panel.DateFilterControl.Height, panel.Height);
                panel.FilterMain.checkBoxContact.Checked = true;
                Assert.True(panel.contactFilter.Visible);

                int dateChanges = 0;
                panel.DateFilterControl.DateFilterChanged += (sender, e) => dateChanges++;
                panel.DateFilterControl.SetDefaultStartEndDates(new DateTime(2026, 1, 1), new DateTime(2026, 12, 31));
                // The start here is later than the end and carries a time of day. Both dates must
                // land on the start's day with the time dropped, and setting dates in code must
                // raise no DateFilterChanged.
                panel.DateFilterControl.SetStartEndDates(new DateTime(2026, 3, 5, 10, 0, 0), new DateTime(2026, 3, 1));
                Assert.Equal(new DateTime(2026, 3, 5), panel.DateFilterControl.StartDate);
                Assert.Equal(new DateTime(2026, 3, 5), panel.DateFilterControl.EndDate);
                Assert.Equal(0, dateChanges);
                // Closing the date filter raises its change event, unchecks and hides it, and
                // restores the default start date.
                panel.DateFilterControl.BtnClose_Click(panel, EventArgs.Empty);
                Assert.True(dateChanges > 0);
                Assert.False(panel.FilterMain.checkBoxDate.Checked);
                Assert.False(panel.DateFilterControl.Visible);
                Assert.Equal(new DateTime(2026, 1, 1), panel.DateFilterControl.StartDate);

                string contact = null;
                panel.contactFilter.ContactFilterChanged += (sender, e) => contact = panel.contactFilter.ContactName;
                // Typing into the private name box raises ContactFilterChanged. Unchecking the
                // contact filter afterwards empties the name.
                Ui.Get<TextBox>(panel.contactFilter, "nameBox").Text = "bob";
                Assert.Equal("bob", contact);
                panel.FilterMain.checkBoxContact.Checked = false;
                Assert.False(panel.contactFilter.Visible);
                Assert.Equal("", contact);
                Assert.Equal(collapsed, panel.Height);

                string searched = null;
                panel.searchControl.SearchChanged += (sender, e) => searched = panel.searchControl.SearchText;
                panel.searchControl.SearchText = "pizza";
                Assert.Equal("pizza", searched);
                // ClearSearch empties the text, which raises SearchChanged, and restores the
                // Search placeholder.
                panel.ClearSearch();
                Assert.Equal("", searched);
                Assert.Equal("Search", panel.searchControl.SearchPhrase);
            }
        }

        [Fact]
        public void ButtonsLanguageItemAndUserLabelsWork()
        {
            var buttons = new FrontButtons();
            using (Ui.Show(buttons, 400, 100))
            {
                string clicked = null;
                buttons.AddAudioFreeClick += (sender, e) => clicked = "free";
                buttons.AddAudioPremClick += (sender, e) => clicked = "premium";
                buttons.GetPremiumClick += (sender, e) => clicked = "get premium";
                buttons.SettingsClick += (sender, e) => clicked = "settings";
                // The same premium button raises the free event until Premium is set, and the
                // premium event after that.
                Ui.Get<Button>(buttons, "btnPremium").PerformClick();
                Assert.Equal("free", clicked);
                buttons.Premium = true;
                Ui.Get<Button>(buttons, "btnPremium").PerformClick();
                Assert.Equal("premium", clicked);
                Ui.Get<Button>(buttons, "btnGetPremium").PerformClick();
                Assert.Equal("get premium", clicked);
                Ui.Get<Button>(buttons, "btnAddSettings").PerformClick();
                Assert.Equal("settings", clicked);
            }

            var language = new LanguageItem();
            using (Ui.Show(language, 200, 60))
            {
                language.checkLanguage.Checked = true;
                Assert.True(language.checkLanguage.Font.Bold);
                language.checkLanguage.Checked = false;
                Assert.False(language.checkLanguage.Font.Bold);
            }

            var users = new RemoveUserFromList();
            using (Ui.Show(users, 400, 60))
            {
                Label label = Ui.Get<Label>(users, "labelFullName");
                label.Text = "a much longer user name than before";
                // The label's width must follow its text, matching the width TextRenderer measures
                // for the new text.
                Assert.Equal(TextRenderer.MeasureText(label.Text, label.Font).Width, label.Width);
            }
        }

        [Fact]
        public void ContactIconsComeFromTheIconServiceOrDefault()
        {
            // Only one contact has an icon file, a 5 by 7 image, so a row that shows that size was
            // served by the stub.
            string folder = Path.Combine(Path.GetTempPath(), "icons" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            using (var icon = new Bitmap(5, 7))
                icon.Save(Path.Combine(folder, "bob.png"), ImageFormat.Png);

            // Requests left in the shared queue by earlier tests' rows are dropped.
            object queue = typeof(CyvotraIconGetter).GetField("_userIconsQueue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            queue.GetType().GetMethod("Clear").Invoke(queue, null);
            var container = new ConversationsContainer { GetProgressFunc = id => new ProgressReport(id, 1, 4) };
            // This telephony call's contact is a phone number. The last check expects no icon
            // request for that number.
            UserConversationV5 phone = Ui.Call("phone", CallState.Completed, DateTime.Now, "alice", "5550100");
            phone.CallType = CallType.Telephony.ToString();
            using (var icons = new StubProcess("IconStub", 8093, folder))
            using (Ui.Show(container))
            {
                container.InitializeConversations(new[]
                {
                    phone,
                    Ui.Call("bob", CallState.Completed, DateTime.Now.AddMinutes(-1), "alice", "bob"),
                    Ui.Call("busy", CallState.RecognitionInProcess, DateTime.Now.AddMinutes(-2), "alice", "bob"),
                    Ui.Call("nobody", CallState.Completed, DateTime.Now.AddMinutes(-3), "alice", "nobody")
                });
                Func<string, Image> icon = id => ConversationsContainerTests.Row(container, id).pnlUserPix.BackgroundImage;
                // This is the image a row holds before any answer. The row with no icon file must
                // end up with a different image, a 32 by 32 default.
                Image unset = icon("nobody");
                // Messages are pumped for up to 10 s while icons arrive. The in-progress row must
                // get its icon just as the completed one does.
                Assert.True(Ui.PumpUntil(() => icon("bob").Size == new Size(5, 7) && icon("busy").Size == new Size(5, 7) && icon("nobody") != unset, 10000));
                Assert.Equal(new Size(32, 32), icon("nobody").Size);
                Assert.DoesNotContain("icon 5550100.png", icons.WaitFor(line => line.StartsWith("icon ")));
            }
        }
    }
}
