/*
 * A WinForms user control that shows a conversation's transcript rows in a buffered scrolling
 * control, or shows a message panel in their place. The message panel has three forms: loading, a
 * buy prompt, and a language picker with a re-recognize button. ShowTranscripts sorts the rows and
 * builds a new buffered control each time, disposing the old one. Nearly every other operation
 * goes through RunOnTranscriptControls, so it does nothing before the first list arrives or after
 * removal. Rows are selected either by a click or by a playback position matched against sorted
 * cues, and both paths share LastTranscriptInControl to skip reselecting the same row. Search
 * phrase and colour are stored so highlights can be reapplied when rows are rebound, and scrolling
 * reports the visible range as fractions through ScrolledAction.
 */
using Eleven.Common;
using GrayPlayer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ControlsV5
{
    public class TranscriptContainer : UserControl
    {
        /// <summary>
        /// Playback cues used by SelectTranscript(TimeSpan). While null, position-based selection
        /// does nothing.
        /// </summary>
        private List<TrackbarCue> _cues;
        /// <summary>
        /// Click handler given to every row control. The constructor makes it include
        /// SelectTranscript.
        /// </summary>
        private EventHandler _clicked;
        /// <summary>
        /// Replaced on each ShowTranscripts call. After RemoveTranscripts it still holds the
        /// disposed instance, which RunOnTranscriptControls skips.
        /// </summary>
        private BufferedScrollableControl<TranscriptInControl, TranscriptControl> _bufferedTranscripts;
        /// <summary>
        /// Raised by the re-recognize button. The constructor adds an empty handler, so raising it
        /// never meets a null delegate.
        /// </summary>
        public event EventHandler ReRecognizeEvent;
        private IContainer components;
        private Label _emptyMessageLabel;
        private Panel TranscriptContainerPanel;
        private Panel _messageContainer;
        private Button _buyButton;
        private Panel _outerMessagePanel;
        private Button _reRecognizeButton;
        private ComboBox _languageBox;
        private Panel _languageContainer;
        private Panel _spacer;
        private Panel _reRecognizeContainer;
        private Panel _buyButtonContainer;
        private Panel _innerMessagePanel;
        private Panel _languageSpacer;
        private Panel _languageMessagePreSpacer;
        private Label _languageMessageLabel;
        private EventHandler _onInviteClickedHandler;
        private EventHandler _onBuyHandler;
        private Action<double, double> _scrolledAction;

        private UserConversationV5 _conversation;

        public List<TrackbarCue> Cues
        {
            set
            {
                _cues = value;
                // Sorts the list the caller passed in place and keeps that reference. The
                // comparison is the start difference cast to int milliseconds: cues at 2 s and 5 s
                // give -3000, so the earlier cue sorts first.
                if (_cues != null)
                    _cues.Sort((first, second) => (int) (first.Starting - second.Starting).TotalMilliseconds);
            }
        }

        public EventHandler OnInviteClickedHandler
        {
            get => _onInviteClickedHandler;
            set => _onInviteClickedHandler = value;
        }

        public EventHandler OnBuyHandler
        {
            get => _onBuyHandler;
            set => _onBuyHandler = value;
        }

        /// <summary>
        /// Receives the start and end fractions, from 0 to 1, of the visible part of the
        /// transcript.
        /// </summary>
        public Action<double, double> ScrolledAction
        {
            get => _scrolledAction;
            set => _scrolledAction = value;
        }

        /// <summary>
        /// Hidden from designer serialization, so the delegate is never written into designer code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler TranscriptClick
        {
            get { return _clicked; }
            set
            {
                // At design time, repaints the parent so the change shows.
                if (DesignMode && Parent != null)
                { Parent.Refresh(); }

                _clicked = value;
                // Rows that already exist get the new handler here. Rows built later in
                // ShowTranscripts read TranscriptClick when they are created.
                RunOnTranscriptControls((bufferedTranscripts) =>
                {
                    foreach (var transcriptInControl in bufferedTranscripts.TControlsCollection)
                    {
                        transcriptInControl.TranscriptClicked = _clicked;
                    }
                });
            }
        }

        public ReadOnlyCollection<TranscriptControl> TranscriptControls
        {
            get
            {
                ReadOnlyCollection<TranscriptControl> controlsCollection = null;
                // The local stays null when there is no live buffered control, because the lambda
                // then never runs.
                RunOnTranscriptControls(bufferedTranscripts => controlsCollection = bufferedTranscripts.TControlsCollection);
                // Never returns null. It returns an empty collection when no rows exist.
                return controlsCollection ?? new ReadOnlyCollection<TranscriptControl>(new List<TranscriptControl>());
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Sets WS_EX_COMPOSITED so Windows paints this control and all its children in one
                // double-buffered pass, bottom to top. Without it, scrolling many child rows
                // flickers.
                cp.ExStyle |= 0x2000000;
                return cp;
            }
        }

        /// <summary>
        /// Set by SearchForText and kept across ResetSearch. UpdateAfterSearch does nothing while
        /// this is null or empty.
        /// </summary>
        private string SearchPhrase { get; set; }

        private Color HighLightColor { get; set; }

        public UserConversationV5 Conversation
        {
            get { return _conversation; }
            set { _conversation = value; }
        }

        /// <summary>
        /// Data object of the row selected last. It is shared by both SelectTranscript overloads to
        /// skip repeat work, and cleared by HideAllTranscripts.
        /// </summary>
        private TranscriptInControl LastTranscriptInControl { get; set; }

        public TranscriptContainer()
        {
            // Must run first, because HideMessage and the event wiring below use controls it
            // creates.
            InitializeComponent();
            HideMessage();
            // No-op defaults let RefreshPlayerSelection and OnReRecognizeButtonClicked invoke
            // these without null checks.
            ScrolledAction = delegate { };
            // The += goes through the property: the getter returns _clicked, the combined delegate
            // is passed to the setter, and no rows exist yet to receive it.
            TranscriptClick += SelectTranscript;
            // No buffered control exists at this point, so this call changes nothing. Later
            // resizes reach AfterHeightChanged through the handler below and the SizeChanged
            // handler set in InitializeComponent.
            AfterHeightChanged();
            TranscriptContainerPanel.SizeChanged += delegate { AfterHeightChanged(); };
            ReRecognizeEvent += delegate { };
        }

        /// <summary>
        /// Hides the rows and drops the current selection without showing the message panel.
        /// ShowTranscripts relies on this clearing before it disposes the old rows.
        /// </summary>
        public void HideAllTranscripts()
        {
            RunOnTranscriptControls((bufferedTranscripts) =>
            {
                bufferedTranscripts.Visible = false;
                if (LastTranscriptInControl != null)
                {
                    LastTranscriptInControl.Selected = false;
                    LastTranscriptInControl = null;
                }
            });
        }

        private void RunOnTranscriptControls(Action<BufferedScrollableControl<TranscriptInControl, TranscriptControl>> action)
        {
            // _bufferedTranscripts is null until ShowTranscripts runs, and stays disposed after
            // RemoveTranscripts. Every call through here is then a no-op.
            if ((_bufferedTranscripts != null) && !_bufferedTranscripts.IsDisposed)
            {
                action(_bufferedTranscripts);
            }
        }

        /// <summary>
        /// Reverses ShowMessage by hiding the message and showing the rows again, if any exist.
        /// </summary>
        public void HideMessage()
        {
            _messageContainer.Visible = false;
            RunOnTranscriptControls((bufferedTranscripts) => { bufferedTranscripts.Visible = true; });
        }

        /// <summary>
        /// Each scroll of the rows reports the new visible range to ScrolledAction.
        /// </summary>
        private void OnTranscriptsScroll(object sender, ScrollEventArgs e)
        {
            RefreshPlayerSelection();
        }

        private void ResetPositionOnScreenResized(object sender, EventArgs e)
        {
            AfterHeightChanged();
        }

        /// <summary>
        /// Changes no row selection. It only computes the visible range and passes it to
        /// ScrolledAction.
        /// </summary>
        public void RefreshPlayerSelection()
        {
            RunOnTranscriptControls((bufferedTranscripts) =>
            {
                // Fractions are taken over the full content height (scroll maximum plus visible
                // height). With maximum 900, height 100 and current 450, the result is 0.45 to
                // 0.55. Both ends are clamped to [0, 1] before being reported.
                double scrollBarFullMaxPosition = bufferedTranscripts.ScrollbarMaximumValue + bufferedTranscripts.Height;
                var scrollPercentage = bufferedTranscripts.ScrollbarCurrentValue / scrollBarFullMaxPosition;
                var endScrollPercentage = (bufferedTranscripts.ScrollbarCurrentValue + bufferedTranscripts.Height) /
                                        scrollBarFullMaxPosition;

                scrollPercentage = Math.Max(0, scrollPercentage);
                scrollPercentage = Math.Min(1, scrollPercentage);
                endScrollPercentage = Math.Max(0, endScrollPercentage);
                endScrollPercentage = Math.Min(1, endScrollPercentage);
                ScrolledAction(scrollPercentage, endScrollPercentage);
            });
        }

        /// <summary>
        /// Disposes the buffered control but keeps the field set.
        /// </summary>
        public void RemoveTranscripts()
        {
            RunOnTranscriptControls((bufferedTranscripts) => { bufferedTranscripts.Dispose(); });
        }

        /// <summary>
        /// Clears highlighting on every row control but keeps SearchPhrase, so a later row rebind
        /// still reapplies the last search.
        /// </summary>
        public void ResetSearch()
        {
            RunOnTranscriptControls(bufferedTranscripts =>
            {
                foreach (var control in bufferedTranscripts.TControlsCollection)
                {
                    control.RemoveHighLight();
                }
            });
        }

        /// <summary>
        /// Scrolls, then reports the range so ScrolledAction matches the new position.
        /// </summary>
        public void ScrollTo(double percent)
        {
            // Out-of-range values are ignored, and the scroll position and reported range are left
            // unchanged.
            if (percent < 0 || percent > 1)
            {
                return;
            }

            RunOnTranscriptControls((bufferedTranscripts) => { bufferedTranscripts.ScrollToPercentage(percent); });
            RefreshPlayerSelection();
        }

        public void SearchForText(string searchPhrase, Color highlightColor)
        {
            HighLightColor = highlightColor;
            // Stored so UpdateAfterSearch can reapply the same phrase and colour after the rows
            // change.
            SearchPhrase = searchPhrase;

            ResetSearch();

            RunOnTranscriptControls(bufferedTranscripts =>
            {
                // A result other than -1 is used as a pixel offset to scroll to.
                var searchResult = bufferedTranscripts.SearchData(searchPhrase);
                // -1 means no match. Earlier highlights stay cleared and the view does not scroll.
                if (searchResult == -1)
                {
                    return;
                }

                // Scrolls to the match first, then highlights the phrase in every row control the
                // buffered control currently holds. On no match SearchPhrase still stays set, so a
                // later rebind highlights it anyway.
                bufferedTranscripts.ScrollToPixelOffset(searchResult);
                foreach (var controlToHighlight in bufferedTranscripts.TControlsCollection)
                {
                    controlToHighlight.HighLightText(searchPhrase, highlightColor);
                }
            });
        }

        public void ShowMessage(string messageToShow, TranscriptContainerMessageType messageType = TranscriptContainerMessageType.Loading)
        {
            // Width padding is subtracted so the label fits inside the 40 px side padding set in
            // InitializeComponent; with 586 px and 80 px of padding the label is 506 px wide.
            _emptyMessageLabel.Text = messageToShow;
            // Height 0 leaves height unbounded, so with the width pinned the AutoSize label wraps
            // and grows downward. Text and width must be set before reading Height on the next
            // lines.
            _emptyMessageLabel.MaximumSize = new Size(_messageContainer.Width - _messageContainer.Padding.Horizontal, 0);
            _emptyMessageLabel.MinimumSize = new Size(_messageContainer.Width - _messageContainer.Padding.Horizontal, 0);
            _emptyMessageLabel.AutoSize = true;
            // The outer panel follows the wrapped label height, and the centring below uses that
            // height.
            _outerMessagePanel.Height = _emptyMessageLabel.Height;

            switch (messageType)
            {
                case TranscriptContainerMessageType.Loading:
                    // Loading shows only the label, with a fixed 40 px top padding.
                    _innerMessagePanel.Visible = false;
                    _messageContainer.Padding = new Padding(_messageContainer.Padding.Left, 40, _messageContainer.Padding.Right, 0);
                    break;
                case TranscriptContainerMessageType.ReRecognize:
                    // This mode shows the buy button row and hides the language row that holds the
                    // re-recognize button.
                    _innerMessagePanel.Visible = true;
                    _buyButtonContainer.Visible = true;
                    _languageContainer.Visible = false;
                    var topPaddingReRecognize = _innerMessagePanel.Padding.Top;
                    var innerMessagePanelHeightReRecognize = _outerMessagePanel.Height + _buyButtonContainer.Height + topPaddingReRecognize;
                    // Centres the inner panel vertically, then lifts it 40 px, using integer
                    // division. With a 550 px container, a 123 px label, a 40 px buy row and 15 px
                    // top padding: 275 - 178/2 - 40 = 146.
                    _messageContainer.Padding = new Padding(_messageContainer.Padding.Left, _messageContainer.Height/2 - innerMessagePanelHeightReRecognize/2 - 40, _messageContainer.Padding.Right, 0);
                    break;
                case TranscriptContainerMessageType.Translate:
                    // This mode shows the language picker and re-recognize button and hides the
                    // buy row.
                    _innerMessagePanel.Visible = true;
                    _buyButtonContainer.Visible = false;
                    _languageContainer.Visible = true;
                    var topPaddingTranslate = _innerMessagePanel.Padding.Top;
                    var innerMessagePanelHeightTranslate = _outerMessagePanel.Height + _languageContainer.Height + topPaddingTranslate;
                    // Same centring as the re-recognize case. With a 550 px container, a 123 px
                    // label, the 143 px language row and 15 px top padding: 275 - 281/2 - 40 = 95.
                    _messageContainer.Padding = new Padding(_messageContainer.Padding.Left, _messageContainer.Height/2 - innerMessagePanelHeightTranslate/2 - 40, _messageContainer.Padding.Right, 0);
                    break;
                default:
                    // Throws before anything is hidden or shown, so the panel's visibility is
                    // unchanged.
                    throw new InvalidEnumArgumentException(nameof(messageType), (int) messageType, typeof (TranscriptContainerMessageType));
            }
            // Rows are hidden only after a valid message type, so the message and the rows are
            // never both hidden by this method.
            RunOnTranscriptControls(bufferedTranscripts => { bufferedTranscripts.Visible = false; });
            _messageContainer.Visible = true;
        }

        public void ShowTranscripts(List<Transcript> transcripts, string currentUserName)
        {
            // A null or empty list leaves the current rows and any shown message untouched.
            if ((transcripts == null) || !transcripts.Any())
            {
                return;
            }
            try
            {
                // ResumeLayout sits in finally, so layout resumes even if building the new rows
                // throws.
                SuspendLayout();
                HideMessage();
                // Clears the selection while the old buffered control is still alive. Otherwise
                // LastTranscriptInControl would keep old data, and the equality checks in
                // SelectTranscript would compare against it.
                HideAllTranscripts();
                // The field is not cleared. Until the next assignment, RunOnTranscriptControls
                // skips the disposed instance.
                RemoveTranscripts();
                // Sorts the caller's list in place.
                transcripts.Sort(CompareTranscriptRows);
                // A row counts as the current user's only when the username matches exactly.
                var transcriptsInControl = transcripts.ConvertAll(c => new TranscriptInControl(c, c.username == currentUserName));
                // The factory lambda builds one row control from a data item. The buffered control
                // is sized to the panel at creation.
                _bufferedTranscripts = new BufferedScrollableControl<TranscriptInControl, TranscriptControl>(transcriptsInControl,
                    c =>
                    {
                        // Takes the current combined click handler, which includes
                        // SelectTranscript from the constructor.
                        var transcriptControl = new TranscriptControl
                        {
                            TranscriptClicked = TranscriptClick,
                            Dock = DockStyle.None,
                            Transcript = c
                        };
                        // Focus moves to a row on hover, without a click.
                        transcriptControl.MouseEnter += FocusOnMouseEnter;
                        return transcriptControl;
                    },
                    TranscriptContainerPanel.Width,
                    TranscriptContainerPanel.Height);
                _bufferedTranscripts.Scroll += OnTranscriptsScroll;
                // Highlights are reapplied whenever the buffered control swaps data into its row
                // controls. This works only while SearchPhrase is non-empty.
                _bufferedTranscripts.TControlsTDataChanged += UpdateAfterSearch;
                // Added beside _messageContainer in the same panel. HideMessage and ShowMessage
                // switch between them with Visible.
                TranscriptContainerPanel.Controls.Add(_bufferedTranscripts);
                // Clears highlights on the new rows. An earlier phrase still in SearchPhrase comes
                // back on the next TControlsTDataChanged.
                ResetSearch();
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Asks the buffered control to recompute row heights, for example after row content
        /// changes size.
        /// </summary>
        public void UpdateHeight()
        {
            RunOnTranscriptControls(bufferedTranscripts => bufferedTranscripts.UpdateTControlsHeight());
        }

        private static int CompareTranscriptRows(Transcript first, Transcript second)
        {
            // Orders by time. When times are equal, the row whose username sorts later comes
            // first, and rows of the same user are equal.
            var difference = (int) (first.time - second.time).TotalMilliseconds;
            if (difference != 0)
                return difference;
            if (first.username == second.username)
                return 0;
            var list = new List<string> { first.username, second.username };
            list.Sort();
            // With first "bob" and second "amy", the sorted list is amy, bob. list[0] is not
            // "bob", so the result is -1 and bob sorts before amy.
            return list[0] != first.username ? -1 : 1;
        }

        /// <summary>
        /// Runs when the buffered control rebinds data into its row controls. It clears and
        /// reapplies highlights but does not scroll, unlike SearchForText.
        /// </summary>
        private void UpdateAfterSearch()
        {
            if (string.IsNullOrEmpty(SearchPhrase))
            {
                return;
            }

            ResetSearch();
            RunOnTranscriptControls((bufferedTranscripts) =>
            {
                foreach (var control in bufferedTranscripts.TControlsCollection)
                {
                    control.HighLightText(SearchPhrase, HighLightColor);
                }
            });
        }

        private void AfterHeightChanged()
        {
            RunOnTranscriptControls((bufferedTranscripts) =>
            {
                // Sized to the whole control, not to TranscriptContainerPanel.
                bufferedTranscripts.Size = new Size(Width, Height);
                // Passes this control as sender so the buffered control recalculates from the new
                // size.
                bufferedTranscripts.RefreshSize(this, new EventArgs());
            });
        }

        /// <summary>
        /// Click handler for rows, attached through TranscriptClick. The sender must be a
        /// TranscriptControl, and any other sender is ignored.
        /// </summary>
        public void SelectTranscript(object sender, EventArgs args)
        {
            var control = sender as TranscriptControl;
            if (control == null)
                return;
            // Any exception from these steps is caught below and not passed on to the click event.
            try
            {
                // The row's data object is what is compared and stored, because row controls are
                // reused for different data.
                var sourceData = control.GetData();
                // Clicking the row that is already selected does nothing.
                if (sourceData.Equals(LastTranscriptInControl))
                    return;
                RunOnTranscriptControls(bufferedTranscripts =>
                {
                    var transcriptControls = bufferedTranscripts.TControlsCollection;
                    // Clears every selected row control, not only the one tied to
                    // LastTranscriptInControl.
                    foreach (var transcriptControl in transcriptControls.Where(t => t.Selected))
                    {
                        transcriptControl.Selected = false;
                    }
                });
                control.Selected = true;
                LastTranscriptInControl = sourceData;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Selects the row for a playback position: it finds the last cue started before the
        /// position, then the row whose internalId matches that cue.
        /// </summary>
        public void SelectTranscript(TimeSpan position)
        {
            if (_cues == null) return;
            // Depends on the Cues setter having sorted by start time. The comparison is strict, so
            // a cue starting exactly at the position is not picked until playback passes it.
            // Before the first cue, nothing is selected.
            var trackbarCue = _cues.LastOrDefault(c => c.Starting < position);
            if (trackbarCue == null) return;
            // Assigned inside the lambda below and stays null when no buffered control is live.
            TranscriptInControl toHighlightData = null;

            RunOnTranscriptControls(delegate(BufferedScrollableControl<TranscriptInControl, TranscriptControl> bufferedTranscripts)
            {
                // Rows are matched to cues by internalId. If no row matches, the selection is
                // unchanged.
                toHighlightData = bufferedTranscripts.TDataCollection.FirstOrDefault(r => r.internalId == trackbarCue.TranscriptId);
            });

            if (toHighlightData == null)
                return;

            if (toHighlightData.Equals(LastTranscriptInControl))
                return;

            RunOnTranscriptControls(delegate(BufferedScrollableControl<TranscriptInControl, TranscriptControl> bufferedTranscripts)
            {
                // Selection goes through the buffered control, so it can scroll to a row that has
                // no control yet. Unlike the click path, it does not clear other selected rows
                // here.
                var selected = bufferedTranscripts.SelectAndScrollIntoView(toHighlightData);
                // Remember the row only when selection succeeded, so the next position update
                // tries again.
                if (selected)
                {
                    LastTranscriptInControl = toHighlightData;
                }
            });            
        }

        /// <summary>
        /// Does nothing when no buy handler is set.
        /// </summary>
        private void OnBuyButtonClicked(object sender, EventArgs e)
        {
            if (_onBuyHandler != null)
            {
                // Passes null EventArgs.
                _onBuyHandler(this, null);
            }
        }

        /// <summary>
        /// Always marks the request as the same language. The constructor's empty handler means
        /// this never throws for lack of subscribers.
        /// </summary>
        private void OnReRecognizeButtonClicked(object sender, EventArgs e)
        {
            // The language box is the sender so a handler can read the chosen language.
            ReRecognizeEvent(_languageBox, new LanguageChangedEventArgs() { ReRecognizeSameLanguage = true });
        }

        /// <summary>
        /// Rebuilds the list from Utilities.LanguageClasses display names each time it is called.
        /// Clearing the items also drops any earlier selection.
        /// </summary>
        public void SetLanguages(string selectedLanguageName)
        {
            _languageBox.Items.Clear();
            // Items are stored as strings, which the Cast<string> on the next line depends on.
            _languageBox.Items.AddRange(Utilities.LanguageClasses.Select(c => c.DisplayName).Cast<object>().ToArray());
            // Only an exact display-name match is selected. Otherwise, the box keeps no selection.
            var language = _languageBox.Items.Cast<string>().FirstOrDefault(languageName => languageName == selectedLanguageName);
            if (!string.IsNullOrEmpty(language))
            { _languageBox.SelectedItem = language; }
        }

        /// <summary>
        /// Hover handler for rows. Senders that are not controls are ignored.
        /// </summary>
        private void FocusOnMouseEnter(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control == null)
                return;
            control.Focus();
        }

        /// <summary>
        /// Child controls are released by base.Dispose. Only components is released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds nested panels docked Top inside _messageContainer. Controls added later dock
        /// above earlier ones, so _outerMessagePanel, added after _innerMessagePanel, sits at y 40
        /// and the inner panel follows at y 167. The rows' buffered control is not created here;
        /// ShowTranscripts adds it to TranscriptContainerPanel.
        /// </summary>
        private void InitializeComponent()
        {
            TranscriptContainerPanel = new Panel();
            _messageContainer = new Panel();
            _innerMessagePanel = new Panel();
            _buyButtonContainer = new Panel();
            _buyButton = new Button();
            _languageContainer = new Panel();
            _reRecognizeContainer = new Panel();
            _reRecognizeButton = new Button();
            _spacer = new Panel();
            _languageSpacer = new Panel();
            _languageBox = new ComboBox();
            _languageMessagePreSpacer = new Panel();
            _languageMessageLabel = new Label();
            _outerMessagePanel = new Panel();
            _emptyMessageLabel = new Label();
            TranscriptContainerPanel.SuspendLayout();
            _messageContainer.SuspendLayout();
            _innerMessagePanel.SuspendLayout();
            _buyButtonContainer.SuspendLayout();
            _languageContainer.SuspendLayout();
            _reRecognizeContainer.SuspendLayout();
            _languageSpacer.SuspendLayout();
            _outerMessagePanel.SuspendLayout();
            SuspendLayout();

            TranscriptContainerPanel.AutoScroll = true;
            TranscriptContainerPanel.AutoScrollMinSize = new Size(0, 100);
            TranscriptContainerPanel.BackColor = Color.Transparent;
            TranscriptContainerPanel.Controls.Add(_messageContainer);
            TranscriptContainerPanel.Dock = DockStyle.Fill;
            TranscriptContainerPanel.Location = new Point(0, 0);
            TranscriptContainerPanel.Name = "TranscriptContainerPanel";
            TranscriptContainerPanel.Size = new Size(586, 550);
            TranscriptContainerPanel.TabIndex = 0;

            _messageContainer.BackColor = Color.Transparent;
            _messageContainer.Controls.Add(_innerMessagePanel);
            _messageContainer.Controls.Add(_outerMessagePanel);
            _messageContainer.Dock = DockStyle.Fill;
            _messageContainer.Location = new Point(0, 0);
            _messageContainer.Name = "_messageContainer";
            _messageContainer.Padding = new Padding(40, 40, 40, 0);
            _messageContainer.Size = new Size(586, 550);
            _messageContainer.TabIndex = 0;
            _messageContainer.Visible = false;

            _innerMessagePanel.Controls.Add(_buyButtonContainer);
            _innerMessagePanel.Controls.Add(_languageContainer);
            _innerMessagePanel.Dock = DockStyle.Top;
            _innerMessagePanel.Location = new Point(40, 167);
            _innerMessagePanel.Name = "_innerMessagePanel";
            _innerMessagePanel.Padding = new Padding(40, 15, 40, 0);
            _innerMessagePanel.Size = new Size(506, 198);
            _innerMessagePanel.TabIndex = 5;

            _buyButtonContainer.Controls.Add(_buyButton);
            _buyButtonContainer.Dock = DockStyle.Top;
            _buyButtonContainer.Location = new Point(40, 158);
            _buyButtonContainer.Name = "_buyButtonContainer";
            _buyButtonContainer.Padding = new Padding(80, 0, 80, 0);
            _buyButtonContainer.Size = new Size(426, 40);
            _buyButtonContainer.TabIndex = 8;

            _buyButton.BackColor = Color.FromArgb(107, 171, 4);
            _buyButton.Dock = DockStyle.Fill;
            _buyButton.FlatAppearance.BorderSize = 0;
            _buyButton.FlatStyle = FlatStyle.Flat;
            _buyButton.Font = new Font("Segoe UI", 16F);
            _buyButton.ForeColor = Color.White;
            _buyButton.Location = new Point(80, 0);
            _buyButton.Name = "_buyButton";
            _buyButton.Size = new Size(266, 40);
            _buyButton.TabIndex = 2;
            _buyButton.Text = Properties.Settings.Default.BuyButtonText;
            _buyButton.UseVisualStyleBackColor = false;
            _buyButton.Click += OnBuyButtonClicked;

            _languageContainer.Controls.Add(_reRecognizeContainer);
            _languageContainer.Controls.Add(_languageMessagePreSpacer);
            _languageContainer.Controls.Add(_languageMessageLabel);
            _languageContainer.Dock = DockStyle.Top;
            _languageContainer.Location = new Point(40, 15);
            _languageContainer.Name = "_languageContainer";
            _languageContainer.Size = new Size(426, 143);
            _languageContainer.TabIndex = 7;

            _reRecognizeContainer.Controls.Add(_reRecognizeButton);
            _reRecognizeContainer.Controls.Add(_spacer);
            _reRecognizeContainer.Controls.Add(_languageSpacer);
            _reRecognizeContainer.Dock = DockStyle.Top;
            _reRecognizeContainer.Location = new Point(0, 52);
            _reRecognizeContainer.Name = "_reRecognizeContainer";
            _reRecognizeContainer.Padding = new Padding(80, 0, 80, 0);
            _reRecognizeContainer.Size = new Size(426, 91);
            _reRecognizeContainer.TabIndex = 7;

            _reRecognizeButton.BackColor = Color.FromArgb(107, 171, 4);
            _reRecognizeButton.Dock = DockStyle.Top;
            _reRecognizeButton.FlatStyle = FlatStyle.Flat;
            _reRecognizeButton.Font = new Font("Segoe UI", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            _reRecognizeButton.ForeColor = Color.White;
            _reRecognizeButton.Location = new Point(80, 55);
            _reRecognizeButton.Margin = new Padding(0);
            _reRecognizeButton.Name = "_reRecognizeButton";
            _reRecognizeButton.Size = new Size(266, 36);
            _reRecognizeButton.TabIndex = 3;
            _reRecognizeButton.Text = Properties.Settings.Default.ReRecognizeText;
            _reRecognizeButton.UseVisualStyleBackColor = false;
            _reRecognizeButton.Click += OnReRecognizeButtonClicked;

            _spacer.BackColor = Color.Transparent;
            _spacer.Dock = DockStyle.Top;
            _spacer.Location = new Point(80, 35);
            _spacer.Name = "_spacer";
            _spacer.Size = new Size(266, 20);
            _spacer.TabIndex = 6;

            _languageSpacer.BackColor = Color.FromArgb(177, 177, 177);
            _languageSpacer.Controls.Add(_languageBox);
            _languageSpacer.Dock = DockStyle.Top;
            _languageSpacer.Location = new Point(80, 0);
            _languageSpacer.Name = "_languageSpacer";
            _languageSpacer.Padding = new Padding(1);
            _languageSpacer.Size = new Size(266, 35);
            _languageSpacer.TabIndex = 5;

            _languageBox.AccessibleRole = AccessibleRole.List;
            _languageBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            _languageBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            _languageBox.BackColor = Color.White;
            _languageBox.Dock = DockStyle.Fill;
            _languageBox.DropDownHeight = 200;
            _languageBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _languageBox.DropDownWidth = 56;
            _languageBox.FlatStyle = FlatStyle.Flat;
            _languageBox.Font = new Font("Segoe UI", 14F);
            _languageBox.ForeColor = Color.FromArgb(51, 51, 51);
            _languageBox.IntegralHeight = false;
            _languageBox.Location = new Point(1, 1);
            _languageBox.Name = "_languageBox";
            _languageBox.Size = new Size(264, 33);
            _languageBox.TabIndex = 4;

            _languageMessagePreSpacer.Dock = DockStyle.Top;
            _languageMessagePreSpacer.Location = new Point(0, 32);
            _languageMessagePreSpacer.Name = "_languageMessagePreSpacer";
            _languageMessagePreSpacer.Size = new Size(426, 20);
            _languageMessagePreSpacer.TabIndex = 8;

            _languageMessageLabel.AutoSize = true;
            _languageMessageLabel.Dock = DockStyle.Top;
            _languageMessageLabel.Font = new Font("Segoe UI", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            _languageMessageLabel.ForeColor = Color.FromArgb(177, 177, 177);
            _languageMessageLabel.Location = new Point(0, 0);
            _languageMessageLabel.MaximumSize = new Size(426, 0);
            _languageMessageLabel.MinimumSize = new Size(426, 0);
            _languageMessageLabel.Name = "_languageMessageLabel";
            _languageMessageLabel.Size = new Size(426, 32);
            _languageMessageLabel.TabIndex = 0;
            _languageMessageLabel.Text = ControlsV5.Properties.Settings.Default.BuyMessage;
            _languageMessageLabel.TextAlign = ContentAlignment.MiddleCenter;

            _outerMessagePanel.Controls.Add(_emptyMessageLabel);
            _outerMessagePanel.Dock = DockStyle.Top;
            _outerMessagePanel.Location = new Point(40, 40);
            _outerMessagePanel.Name = "_outerMessagePanel";
            _outerMessagePanel.Size = new Size(506, 127);
            _outerMessagePanel.TabIndex = 6;

            _emptyMessageLabel.AutoSize = true;
            _emptyMessageLabel.BackColor = Color.Transparent;
            _emptyMessageLabel.Dock = DockStyle.Top;
            _emptyMessageLabel.Font = new Font("Segoe UI", 22F);
            _emptyMessageLabel.ForeColor = Color.FromArgb(177, 177, 177);
            _emptyMessageLabel.Location = new Point(0, 0);
            _emptyMessageLabel.MaximumSize = new Size(506, 0);
            _emptyMessageLabel.MinimumSize = new Size(506, 0);
            _emptyMessageLabel.Name = "_emptyMessageLabel";
            _emptyMessageLabel.Size = new Size(506, 123);
            _emptyMessageLabel.TabIndex = 3;
            _emptyMessageLabel.Text = "Searching for a live stenographer, please stay on...";
            _emptyMessageLabel.TextAlign = ContentAlignment.MiddleCenter;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(TranscriptContainerPanel);
            DoubleBuffered = true;
            Name = "TranscriptContainer";
            Size = new Size(586, 550);
            SizeChanged += ResetPositionOnScreenResized;
            TranscriptContainerPanel.ResumeLayout(false);
            _messageContainer.ResumeLayout(false);
            _innerMessagePanel.ResumeLayout(false);
            _buyButtonContainer.ResumeLayout(false);
            _languageContainer.ResumeLayout(false);
            _languageContainer.PerformLayout();
            _reRecognizeContainer.ResumeLayout(false);
            _languageSpacer.ResumeLayout(false);
            _outerMessagePanel.ResumeLayout(false);
            _outerMessagePanel.PerformLayout();
            ResumeLayout(false);
        }

    }
}
