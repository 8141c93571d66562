/*
 * Shows a conversation's speech recognition progress as a small bar, polling a progress source on
 * a timer and raising events when recognition finishes or the user asks to cancel. The constructor
 * lays out the bar and installs a default GetProgress that reads chunk counts from the current
 * conversationWithTranscripts. StartUpdating creates a 300 ms timer whose ticks call Update, which
 * turns the report into Percent, redraws through SetPercent and stops the timer once all chunks
 * are processed. SetData stops the timer unless the data is still in a call. The cancel button is
 * shown only while the control is selected, and it disables itself after a click until SetData
 * resets it.
 */
using System;
using System.Windows.Forms;
using Eleven;
using Eleven.Common;
using System.Linq;
using System.Drawing;

namespace ControlsV5
{
    public partial class RecognitionInProcess : ConversationBase
    {
        /// <summary>
        /// Width in pixels of the grey remainder panel at 0 percent; SetPercent scales this value
        /// to size the bar.
        /// </summary>
        private readonly double _fullWidth;
        private readonly bool _isCall;
        private int _percent;
        private EventHandler _onRecognitionCompleted;
        private EventHandler _onCancelRecognitionClicked;
        private GetUserImage _onConversationSet;

        #region Constructor

        public RecognitionInProcess(bool isCyvotraCall = true)
        {
            InitializeComponent();

            toolTip1.SetToolTip(btnCancel, Properties.Settings.Default.CancelText);
            lbPhoneName.Click += ConversationBase_Click;
            pnlActive.Click += ConversationBase_Click;
            pnlUnActive.Click += ConversationBase_Click;
            pnlPercents.Click += ConversationBase_Click;
            pnlUserPix.Click += ConversationBase_Click;
            Click += ConversationBase_Click;

            // With the designer sizes (container 203, end cap 6) the grey panel starts at x 5 and
            // is 203 - 5 - 6 = 192 wide, ending where the end cap at x 197 begins.
            pnlActive.Width = pnlContainer.Width - 5 - pnlUnActive.Width;
            pnlActive.Location = new Point(5, 0);
            _fullWidth = pnlActive.Width;
            pnlUnActive.Location = new Point(pnlContainer.Width - pnlUnActive.Width, 0);

            if (!isCyvotraCall)
            {
                lbPhoneName.Text = string.Format(Properties.Settings.Default.AddingAudio, Strings.Phone);
                pnlUserPix.BackgroundImage = Properties.Resources.device;
            }

            _isCall = isCyvotraCall;

            // The default source ignores its id argument and reports the chunk counts already held
            // by the current conversation, so progress only moves when those fields change.
            GetProgress = c => new ProgressReport(conversationWithTranscripts.ConversationId, conversationWithTranscripts.ProcessedChunks, conversationWithTranscripts.TotalChunks);
            Disposed += OnDisposed;
        }

        /// <summary>
        /// Stops the timer so no tick runs Update on a disposed control.
        /// </summary>
        private void OnDisposed(object sender, EventArgs eventArgs)
        {
            tmr.Stop();
        }

        #endregion

        #region Public Methods

        public event EventHandler OnRecognitionCompleted
        {
            add => _onRecognitionCompleted += value;
            remove => _onRecognitionCompleted -= value;
        }

        public event EventHandler OnCancelRecognitionClicked
        {
            add => _onCancelRecognitionClicked += value;
            remove => _onCancelRecognitionClicked -= value;
        }

        public event GetUserImage OnConversationSet
        {
            add => _onConversationSet += value;
            remove => _onConversationSet -= value;
        }

        /// <summary>
        /// Only settable from outside; if it is set to null, the next Update tick treats
        /// recognition as completed.
        /// </summary>
        public Func<string, ProgressReport> GetProgress { private get; set; }

        public int Percent
        {
            get => _percent;
            set => _percent = value;
        }

        /// <summary>
        /// The grey panel covers the unprocessed share on the right and shrinks as percent grows;
        /// values outside 0..100 are ignored and the bar stays as it was.
        /// </summary>
        public void SetPercent(int percent)
        {
            if (percent < 0 || percent > 100) return;
            //Avoid flicker by suspending controls repaint until the whole sizing update is done
            try
            {
                SuspendLayout();

                // Rounds to the nearest pixel, e.g. 50 percent of 192 gives 96, so the grey panel
                // becomes 96 wide and starts at x 101.
                int leftBtnWidth = (int) ((percent * _fullWidth / 100.0) + 0.5);

                pnlActive.Width = (int) (_fullWidth - leftBtnWidth);
                pnlActive.Left = leftBtnWidth + 5;

                // Above 98 percent the remainder is only a pixel or two, so both the grey panel
                // and the end cap are hidden and the bar reads as full.
                if (percent > 98)
                {
                    pnlUnActive.Visible = false;
                    pnlActive.Visible = false;
                }
                else
                {
                    pnlUnActive.Visible = true;
                    pnlActive.Visible = true;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        protected override void SetConversation(UserConversation conversation)
        {
            if (conversation == null) return;
            if (conversation.Participants == null) return;
            // Picks the first participant other than the owner; with none, the method returns
            // without raising OnConversationSet.
            var user =
                conversation.Participants.Where(p => p != conversation.OwnerUserId)
                    .ToList()
                    .FirstOrDefault();
            if (user == null)
            {
                return;
            }

            if (!_isCall)
            {
                lbPhoneName.Text = string.Format(Properties.Settings.Default.AddingAudio, user);
            }

            _onConversationSet?.Invoke(user, conversation.OwnerUserId, pnlUserPix, IsDummy);
        }

        private void RecognitionInProcess_MouseEnter(object sender, EventArgs e)
        {
            ConversationBase_MouseEnter(sender, e);
            // Keeps the bar container's background in step with the highlighted row.
            pnlContainer.BackColor = HighLightColor;
        }

        private void RecognitionInProcess_MouseLeave(object sender, EventArgs e)
        {
            ConversationBase_MouseLeave(sender, e);
            pnlContainer.BackColor = NormalColor;
        }

        public override void SetData(UserConversationWithTranscripts data, bool refresh = true)
        {
            // Only a conversation still in a call keeps the timer running; the button and label
            // are reset so an earlier cancel does not leave them disabled.
            if (data.CallState != CallState.Call)
            {
                tmr.Stop();
            }
            btnCancel.Enabled = true;
            lbPhoneName.Text = Properties.Settings.Default.RecognizingText;

            base.SetData(data, refresh);
        }

        public void StartUpdating()
        {
            // Releases the current timer first so two timers never tick Update together.
            tmr.Dispose();
            // The new timer is added to components, so disposing the control also disposes it.
            tmr = new Timer(components) {Interval = 300};
            tmr.Tick += Update;
            tmr.Start();
        }

        private void Update(object sender, EventArgs e)
        {
            if (conversationWithTranscripts == null) return;
            if (GetProgress != null)
            {
                try
                {
                    var progress = GetProgress(conversationWithTranscripts.ConversationId);
                    // Percent is the processed share truncated, e.g. 30 of 120 chunks gives 25; if
                    // the call throws, Percent keeps its previous value.
                    Percent = (int) ((progress.ProcessedChunks*100)/(double) progress.TotalChunks);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Without a progress source there is nothing to poll, so the control reports
                // completion at once.
                tmr.Stop();
                _onRecognitionCompleted?.Invoke(this, EventArgs.Empty);
                return;
            }

            SetPercent(Percent);

            //check if the last chunkevr has been processed
            if (conversationWithTranscripts.TotalChunks != -1)
            {
                // Completion is judged from the conversation's own counts or from Percent reaching
                // 100; a TotalChunks of -1 skips this check and leaves the timer running.
                if (conversationWithTranscripts.ProcessedChunks >= conversationWithTranscripts.TotalChunks || Percent >= 100)
                {
                    tmr.Stop();
                    _onRecognitionCompleted?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public override void OnSelect()
        {
            BackColor = SelectedColor;
            // Matching the flat button's ForeColor to the background keeps its border from showing
            // against the selected colour.
            btnCancel.ForeColor = SelectedColor;
            btnCancel.Visible = true;
            Refresh();
            base.OnSelect();
        }

        public override void OnUnSelect()
        {
            BackColor = NormalColor;
            btnCancel.ForeColor = NormalColor;
            btnCancel.Visible = false;

            Refresh();
            base.OnUnSelect();

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // With no subscriber the click does nothing; otherwise the button is disabled and the
            // label changed before the handlers run, so the user cannot send repeated cancel
            // requests until SetData resets them.
            if (_onCancelRecognitionClicked == null) return;
            btnCancel.Enabled = false;
            lbPhoneName.Text = Properties.Settings.Default.CancellingText;
            _onCancelRecognitionClicked(this, e);
        }

        #endregion

        protected override void HighlightBackground()
        {
            base.HighlightBackground();
            // The base call changes BackColor, so the button colour is copied afterwards to keep
            // its border blended.
            btnCancel.ForeColor = BackColor;
        }

        protected override void UnhighlightBackground()
        {
            base.UnhighlightBackground();
            btnCancel.ForeColor = BackColor;
        }
    }
}
