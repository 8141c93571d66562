/*
 * Shows a list of conversations as rows inside a buffered scrollable child control, building one
 * row control per conversation from its call state and passing row clicks, deletes, exports and
 * recognition progress on to the host. InitializeConversations or InitializeWithTutorial must run
 * once before anything else. Most other methods go through AssertBufferedConversationsExist, which
 * throws while the buffered control is missing or disposed. Each UserConversationV5 is wrapped
 * with transcripts from GetConversationTranscriptsFunc and given to the buffered control, which
 * calls GetConversationControlByData to build its row. Filter criteria are set on
 * _conversationsFilter, the object handed to the buffered control at creation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Eleven;
using Eleven.Common;
using Eleven.Common.BufferedInterfaces;
using Eleven.Common.Utilities;
using ControlsV5.Properties;
using SR = Eleven.Common.SR;

namespace ControlsV5
{
    public class ConversationsContainer : UserControl
    {
        /// <summary>
        /// Raised only when the export dialog closes with OK; it carries the row that was clicked
        /// and the text and audio modes picked in the dialog.
        /// </summary>
        public delegate void ExportDelegate(ConversationV5 control, TextExport textExportMode, AudioExport audioExportMode);

        /// <summary>
        /// Raised by Control_OnConversationClick after SelectedConversation changes, or when the
        /// selected row is clicked again while ForceConversationReload is set.
        /// </summary>
        public event ElevenDelegates.VoidNoArgsDelegate OnConversationSelect;
        public event ExportDelegate OnExportExecute;
        /// <summary>
        /// Each RecognitionInProcess row adds this event's current delegate to its own cancel event
        /// when the row is built, so it only gets the handlers subscribed before that point.
        /// </summary>
        public event EventHandler OnConversationControlCancelRecognitionClicked;

        /// <summary>
        /// Holds the contact name, date and transcript text criteria;
        /// SelectedConversationSatisfiesFilters checks the selection against this same object.
        /// </summary>
        private readonly ConversationWithTranscriptsFilter _conversationsFilter;

        /// <summary>
        /// Stays null until one of the Initialize methods runs; IsInitialized and
        /// AssertBufferedConversationsExist test it.
        /// </summary>
        private BufferedScrollableControlConversations<ConversationWithTranscriptsFilter> _bufferedConversations;
        /// <summary>
        /// Holds the last export dialog created, so HideExportDialog can close it; after an export
        /// it still points to the disposed dialog.
        /// </summary>
        private ExportControl _exportDlg;

        private System.ComponentModel.IContainer components;
        private CyvotraIconGetter _imageGetter;
        private Panel pnlOuterContainer;
        private Panel pnlConversationsContainer;
        private Label _lblNoConversations;
        
        #region Properties
        /// <summary>
        /// Set when recognition finishes for the selected conversation, so the next click on that
        /// same row raises OnConversationSelect again; that click clears it.
        /// </summary>
        public bool ForceConversationReload { get; set; }
        public ConversationV5.GetCallLength GetCallLengthFunc { private get; set; }
        public Func<string, List<Transcript>> GetConversationTranscriptsFunc { get; set; }
        public Func<string, ProgressReport> GetProgressFunc { private get; set; }

        /// <summary>
        /// Write-only; passes the delegate straight through to the filter.
        /// </summary>
        public Func<bool> IsDateFilterEnabled
        {
            set { _conversationsFilter.IsDateFilterEnabled = value; }
        }

        public bool IsInitialized
        {
            get { return _bufferedConversations != null; }
        }

        public Action<ConversationV5> OnDeleteAction { private get; set; }
        public EventHandler RecognitionCompletedHandler { private get; set; }
        public UserConversationWithTranscripts SelectedConversation { get; private set; }

        public string SelectedConversationId
        {
            get
            {
                return SelectedConversation != null ? SelectedConversation.Id : null;
            }
        }

        /// <summary>
        /// Gives an empty collection when the buffered control's unfiltered collection is null, but
        /// throws before initialization because the guard is called with its default of raising.
        /// </summary>
        public ReadOnlyCollection<UserConversationWithTranscripts> UnfilteredConversations
        {
            get
            {
                ReadOnlyCollection<UserConversationWithTranscripts> data = null;
                AssertBufferedConversationsExist(b =>
                {
                    data = b.UnfilteredDataCollection;
                });
                return data ?? new ReadOnlyCollection<UserConversationWithTranscripts>(new List<UserConversationWithTranscripts>());
            }
        }

        public Action<UserConversationV5> UpdateUserConversationAction { private get; set; }
        #endregion

        #region Construction and destruction

        public ConversationsContainer()
        {
            InitializeComponent();

            // Placeholder delegates so rows can be built before the host assigns its own.
            GetCallLengthFunc = _ => "0:00";
            GetProgressFunc = (state) => new ProgressReport(state, 0, -1);
            UpdateUserConversationAction = _ => { };
            GetConversationTranscriptsFunc = _ => new List<Transcript>();

            _conversationsFilter = new ConversationWithTranscriptsFilter();

            // Before initialization the resize handler does nothing, because it calls the guard
            // with raising turned off.
            SizeChanged += ConversationsContainer_SizeChanged;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                // Adds WS_EX_COMPOSITED, so Windows paints this window and its children together
                // with double buffering, which cuts flicker when many rows redraw.
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        public void AddConversation(UserConversationV5 conversation)
        {
            // Conversations still in Created state get no row. GetConversationControlByData
            // handles only Completed and RecognitionInProcess and throws for any other state.
            if (conversation.CallState == CallState.Created)
            {
                return;
            }
            // Transcripts are fetched once here; later only UpdateTranscripts or recognition
            // completion replace them.
            UserConversationWithTranscripts conversationWithTranscripts = new UserConversationWithTranscripts(conversation, GetConversationTranscriptsFunc(conversation.ConversationId));
            AssertBufferedConversationsExist(b =>
            {
                b.AddTData(conversationWithTranscripts);
            });
        }

        /// <summary>
        /// Searches only the row controls already built, so an id with no built control is ignored.
        /// </summary>
        public void CheckConversationControlType(string conversationId)
        {
            AssertBufferedConversationsExist(b =>
            {
                var control = b.TControlsCollection.FirstOrDefault(c => c.GetData().Id == conversationId);
                if (control != null)
                {
                    b.CheckTControlType(control);
                }
            });
        }

        /// <summary>
        /// Only stores the criterion; nothing here tells the buffered control to refilter.
        /// </summary>
        public void FilterByContactName(string contactName)
        {
            _conversationsFilter.ContactNameFilter = contactName;
        }

        public void FilterByDate(DateTime startDate, DateTime endDate)
        {
            _conversationsFilter.DateFilter = new DateFilter(startDate, endDate);
        }

        public void FilterByTranscriptsText(string searchPhrase)
        {
            _conversationsFilter.TranscriptsTextFilter = searchPhrase;
        }

        /// <summary>
        /// Returns null when TDataCollection holds no item with this id; throws if the grid is not
        /// initialized.
        /// </summary>
        public UserConversationWithTranscripts GetConversationDataById(string conversationId)
        {
            UserConversationWithTranscripts conversation = null;
            AssertBufferedConversationsExist(b =>
            {
                conversation = b.TDataCollection.FirstOrDefault(data => data.Id == conversationId);
            });
            return conversation;
        }

        /// <summary>
        /// Its signature matches the rows' OnConversationSet event; rows marked as dummy get no
        /// user icon.
        /// </summary>
        public void GetUserPix(string username, string callId, Panel userPanel, bool isDummy)
        {
            if (!isDummy)
            {
                _imageGetter.SetUserIcon(username, userPanel);
            }
        }

        /// <summary>
        /// Does nothing when no dialog was ever created or the last one is already disposed.
        /// </summary>
        public void HideExportDialog()
        {
            if (_exportDlg != null && !_exportDlg.IsDisposed)
            {
                _exportDlg.Close();
            }
        }

        /// <summary>
        /// Throws on null input, and also on a second call or a call after InitializeWithTutorial,
        /// because the buffered control can be created only once.
        /// </summary>
        public void InitializeConversations(IEnumerable<UserConversationV5> conversations)
        {
            if (conversations == null)
            {
                throw new ArgumentNullException("conversations");
            }

            if (_bufferedConversations != null)
            {
                throw new Exception(SR.ConversationGridIsAlreadyInitialized);
            }

            // ToList runs GetConversationTranscriptsFunc once for each conversation right away.
            // The callback shows the empty-list label whenever the buffered control reports that
            // its last control is not visible.
            _bufferedConversations = new BufferedScrollableControlConversations<ConversationWithTranscriptsFilter>(
                conversations.Select(c => new UserConversationWithTranscripts(c, GetConversationTranscriptsFunc(c.ConversationId))).ToList(),
                GetConversationControlByData,
                _conversationsFilter,
                lastControlNotVisible => { _lblNoConversations.Visible = lastControlNotVisible; },
                pnlConversationsContainer.Width, pnlConversationsContainer.Height, BackColor);

            // The label starts hidden; after this only the buffered control's callback changes it.
            _lblNoConversations.Visible = false;
            pnlConversationsContainer.Controls.Add(_bufferedConversations);
        }

        public void InitializeDateFilter(DateTime startDate, DateTime endDate)
        {
            _conversationsFilter.InitializeDateFilter(new DateFilter(startDate, endDate));
        }

        /// <summary>
        /// Same steps as InitializeConversations with a single item. The row uses the tutorial
        /// layout only if its ConversationId equals
        /// Configuration.TutorialIncomingCallConversationId.
        /// </summary>
        public void InitializeWithTutorial(UserConversationV5 tutorialConversation)
        {
            if (tutorialConversation == null)
            {
                throw new ArgumentNullException(nameof(tutorialConversation));
            }

            if (_bufferedConversations != null)
            {
                throw new Exception(SR.ConversationGridIsAlreadyInitialized);
            }

            _bufferedConversations = new BufferedScrollableControlConversations<ConversationWithTranscriptsFilter>(
                new List<UserConversationWithTranscripts>
                {
                    new UserConversationWithTranscripts(tutorialConversation, GetConversationTranscriptsFunc(tutorialConversation.ConversationId)),
                },
                GetConversationControlByData,
                _conversationsFilter,
                lastControlNotVisible => { _lblNoConversations.Visible = lastControlNotVisible; },
                pnlConversationsContainer.Width, pnlConversationsContainer.Height, BackColor);

            _lblNoConversations.Visible = false;
            pnlConversationsContainer.Controls.Add(_bufferedConversations);
        }

        public void RemoveConversation(string conversationId)
        {
            AssertBufferedConversationsExist(b =>
            {
                b.RemoveTData(conversationId);
            });
        }

        /// <summary>
        /// False when nothing is selected.
        /// </summary>
        public bool SelectedConversationSatisfiesFilters()
        {
            return SelectedConversation != null && _conversationsFilter.DataSatisfiesFilters(SelectedConversation);
        }

        /// <summary>
        /// Takes rows whose data is RecognitionInProcess and whose control really is a
        /// RecognitionInProcess; OfType skips any other control type.
        /// </summary>
        public void StartUpdatingRecognitionInProcess()
        {
            AssertBufferedConversationsExist(b =>
            {
                var recognitionInProcessControls =
                    b.TControlsCollection
                        .Where(c => c.GetData().CallState == CallState.RecognitionInProcess)
                        .OfType<RecognitionInProcess>();
                foreach (var recognitionInProcessControl in recognitionInProcessControls)
                {
                    recognitionInProcessControl.StartUpdating();
                }
            });
        }

        /// <summary>
        /// Also attached to every row's ConversationClick. It clears the stored selection and asks
        /// the buffered control to unselect all rows.
        /// </summary>
        public void UnselectControls(object sender, EventArgs e)
        {
            SelectedConversation = null;

            AssertBufferedConversationsExist(b =>
            {
                b.UnselectAll();
            });
        }

        /// <summary>
        /// Replaces the transcripts on the stored data item and then tells the buffered control
        /// about it; an unknown id is ignored.
        /// </summary>
        public void UpdateTranscripts(string conversationId)
        {
            AssertBufferedConversationsExist(b =>
            {
                UserConversationWithTranscripts conversationWithTranscripts = b.TDataCollection.FirstOrDefault(data => data.Id == conversationId);
                if (conversationWithTranscripts != null)
                {
                    conversationWithTranscripts.Transcripts = GetConversationTranscriptsFunc(conversationId);
                    b.UpdateTranscripts(conversationWithTranscripts);
                }
            });
        }

        /// <summary>
        /// Clicking the row that is already selected does nothing unless ForceConversationReload is
        /// set. Example: recognition of the selected call finishes, the flag becomes true, the next
        /// click raises OnConversationSelect and clears the flag.
        /// </summary>
        private void Control_OnConversationClick(object sender, EventArgs eventArgs)
        {
            var conversationControl = sender as ConversationBase;
            if (conversationControl == null)
            {
                return;
            }

            if (SelectedConversationId == conversationControl.GetData().Id)
            {
                if (!ForceConversationReload)
                {
                    return;
                }

                ForceConversationReload = false;
            }

            SelectedConversation = conversationControl.GetData();

            if (OnConversationSelect != null)
            {
                OnConversationSelect();
            }
        }

        /// <summary>
        /// Only Completed rows subscribe DeleteClicked; the host's OnDeleteAction receives the row
        /// control itself.
        /// </summary>
        private void Control_OnDeleteClick(object sender, EventArgs eventArgs)
        {
            var conversationControl = sender as ConversationV5;
            if (conversationControl == null)
            {
                return;
            }

            if (OnDeleteAction != null)
            {
                OnDeleteAction(conversationControl);
            }
        }

        /// <summary>
        /// Factory handed to the buffered control, called once for each data item that needs a row.
        /// The tutorial id is checked before the call state.
        /// </summary>
        private ConversationBase GetConversationControlByData(UserConversationWithTranscripts userConversationWithTranscripts)
        {
            if (userConversationWithTranscripts == null)
            {
                throw new ArgumentNullException("userConversationWithTranscripts");
            }

            if (userConversationWithTranscripts.ConversationId == Configuration.TutorialIncomingCallConversationId)
            {
                return GetTutorialConversationControl(userConversationWithTranscripts);
            }

            ConversationBase conversationControl;
            // The row counts as video when the CallType string equals the name of
            // CallType.Cyvotra.
            var isVideo = userConversationWithTranscripts.CallType == CallType.Cyvotra.ToString();

            switch (userConversationWithTranscripts.CallState)
            {
                case CallState.Completed:
                    var playbackConversationControl = new ConversationV5(isVideo, false);
                    playbackConversationControl.OnGetConversationLength += GetCallLengthFunc;
                    playbackConversationControl.ConversationClick += UnselectControls;
                    playbackConversationControl.DeleteClicked += Control_OnDeleteClick;
                    if (isVideo)
                    {
                        playbackConversationControl.OnConversationSet += GetUserPix;
                    }
                    playbackConversationControl.ExportClicked += ConversationControl_OnExportClick;
                    playbackConversationControl.Selected = false;
                    conversationControl = playbackConversationControl;
                    break;
                case CallState.RecognitionInProcess:
                    var recognitionInProcessControl = new RecognitionInProcess(isVideo);
                    recognitionInProcessControl.OnRecognitionCompleted += RecognitionInProcessControl_OnRecognitionCompleted;
                    recognitionInProcessControl.OnCancelRecognitionClicked += OnConversationControlCancelRecognitionClicked;
                    if (userConversationWithTranscripts.CallType == CallType.Cyvotra.ToString())
                    {
                        recognitionInProcessControl.OnConversationSet += GetUserPix;
                    }
                    recognitionInProcessControl.GetProgress = GetProgressFunc;
                    conversationControl = recognitionInProcessControl;
                    // Progress polling starts as soon as the row is built;
                    // StartUpdatingRecognitionInProcess can start it again later.
                    recognitionInProcessControl.StartUpdating();
                    break;
                default:
                    // Any other state lands here, including Created, which AddConversation filters
                    // out beforehand.
                    throw new InvalidEnumArgumentException("userConversationWithTranscripts.CallState");
            }

            // Wiring shared by both states; it runs after the state-specific handlers are
            // attached.
            conversationControl.SetData(userConversationWithTranscripts, true);
            conversationControl.MouseEnter += conversationControl_MouseEnter;
            conversationControl.Dock = DockStyle.None;
            conversationControl.ConversationClick += UnselectControls;
            conversationControl.OnConversationSelect += Control_OnConversationClick;
            return conversationControl;
        }

        /// <summary>
        /// Builds the tutorial row: buttons disabled, a fixed outgoing image from resources in
        /// place of the user icon, and no delete, export or MouseEnter handlers.
        /// </summary>
        private ConversationBase GetTutorialConversationControl(UserConversationWithTranscripts userConversationWithTranscripts)
        {
            var conversationControl = new ConversationV5(true, true) { IsTutorial = true };
            conversationControl.DisableButtons();
            conversationControl.OnGetConversationLength += GetCallLengthFunc;
            conversationControl.ConversationClick += UnselectControls;
            conversationControl.OnConversationSet += (userName, callId, panel, isDummy) =>
            {
                panel.BackgroundImageLayout = ImageLayout.Zoom;
                panel.BackgroundImage = Resources.outgoing;
                panel.Refresh();
            };
            conversationControl.Selected = false;

            ConversationBase baseConversationControl = conversationControl;
            baseConversationControl.SetData(userConversationWithTranscripts, true);
            baseConversationControl.Dock = DockStyle.None;
            baseConversationControl.ConversationClick += UnselectControls;
            baseConversationControl.OnConversationSelect += Control_OnConversationClick;
            return baseConversationControl;
        }

        /// <summary>
        /// Entering a row runs the MouseLeave logic on every built row, including the one just
        /// entered.
        /// </summary>
        private void conversationControl_MouseEnter(object sender, EventArgs e)
        {
            var control = sender as ConversationBase;
            if (control == null)
            {
                return;
            }

            AssertBufferedConversationsExist(b =>
            {
                foreach (var tControl in b.TControlsCollection)
                {
                    tControl.ConversationBase_MouseLeave(tControl, EventArgs.Empty);
                }
            });
        }

        /// <summary>
        /// Puts the dialog so its export button sits over the row's button. Example: row on screen
        /// at (100,200), btnExport at (250,10), pnlExportBtn at (5,5), panel2 padding 2 gives
        /// X=100+250-(5+2)=343 and Y=200+10-(5+2)=203.
        /// </summary>
        private void ConversationControl_OnExportClick(object sender, EventArgs eventArgs)
        {
            var conversationV5 = sender as ConversationV5;
            if (conversationV5 == null)
            {
                return;
            }

            _exportDlg = new ExportControl { StartPosition = FormStartPosition.Manual };
            AssertBufferedConversationsExist(b =>
            {
                var screenPosOfControl = b.GetScreenLocation(conversationV5.Location);
                screenPosOfControl.X += conversationV5.btnExport.Location.X;
                screenPosOfControl.Y += conversationV5.btnExport.Location.Y;
                screenPosOfControl.X -= (_exportDlg.pnlExportBtn.Location.X + _exportDlg.panel2.Padding.Left);
                screenPosOfControl.Y -= (_exportDlg.pnlExportBtn.Location.Y + _exportDlg.panel2.Padding.Top);
                _exportDlg.Location = screenPosOfControl;
                // ShowDialog blocks until the dialog closes; the dialog is disposed whether or not
                // OK was chosen.
                if (_exportDlg.ShowDialog() == DialogResult.OK && OnExportExecute != null)
                {
                    OnExportExecute(conversationV5, _exportDlg.TextExportMode, _exportDlg.AudioExportMode);
                }
                _exportDlg.Dispose();
            });
        }

        /// <summary>
        /// Size changes can arrive on another thread, so the resize is marshalled to the buffered
        /// control's UI thread when required.
        /// </summary>
        private void ConversationsContainer_SizeChanged(object sender, EventArgs e)
        {
            AssertBufferedConversationsExist(b =>
            {
                MethodInvoker method = () =>
                {
                    b.Size = pnlConversationsContainer.Size;
                    b.RefreshSize(sender, e);
                };
                if (b.InvokeRequired)
                {
                    b.Invoke(method);
                }
                else
                {
                    method();
                }
            }, false);
        }

        /// <summary>
        /// The cast expects the sender to be a RecognitionInProcess row. The conversation's data is
        /// updated only the first time it completes, but the control type is rechecked on every
        /// call.
        /// </summary>
        private void RecognitionInProcessControl_OnRecognitionCompleted(object sender, EventArgs e)
        {
            var recognitionInProcessControl = (RecognitionInProcess)sender;
            UserConversationWithTranscripts conversation = recognitionInProcessControl.GetData();

            if (conversation.CallState != CallState.Completed)
            {
                conversation.CallState = CallState.Completed;
                conversation.Active = false;
                // Sets processed chunks equal to total chunks, so progress reads as complete.
                conversation.ProcessedChunks = conversation.TotalChunks;
                conversation.Transcripts = GetConversationTranscriptsFunc(conversation.ConversationId);

                UpdateUserConversationAction(conversation);

                if (RecognitionCompletedHandler != null)
                {
                    // The handler is called with null event args.
                    RecognitionCompletedHandler(this, null);
                }

                if (SelectedConversationId == conversation.ConversationId)
                {
                    ForceConversationReload = true;
                }
            }

            AssertBufferedConversationsExist(b =>
            {
                b.CheckTControlType(recognitionInProcessControl);
            });
        }

        /// <summary>
        /// Runs the action only on a live buffered control. Otherwise it throws the not-initialized
        /// message, or returns silently when raiseExceptionOnError is false, as the size handler
        /// passes.
        /// </summary>
        private void AssertBufferedConversationsExist(Action<BufferedScrollableControlConversations<ConversationWithTranscriptsFilter>> action, bool raiseExceptionOnError = true)
        {
            if (_bufferedConversations != null && !_bufferedConversations.IsDisposed)
            {
                action(_bufferedConversations);
                return;
            }

            if (raiseExceptionOnError)
            {
                throw new Exception(SR.ConversationGridIsNotYetInitialized);
            }
        }

        /// <summary>
        /// Designer layout: the outer panel fills the control, and the inner panel holds the
        /// empty-list label and, after initialization, the buffered control. The label text comes
        /// from ContentMatcher.GetWord.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlOuterContainer = new System.Windows.Forms.Panel();
            this.pnlConversationsContainer = new System.Windows.Forms.Panel();
            this._lblNoConversations = new System.Windows.Forms.Label();
            this._imageGetter = new CyvotraIconGetter(this.components);
            this.pnlOuterContainer.SuspendLayout();
            this.pnlConversationsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlOuterContainer
            // 
            this.pnlOuterContainer.Controls.Add(this.pnlConversationsContainer);
            this.pnlOuterContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOuterContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlOuterContainer.Name = "pnlOuterContainer";
            this.pnlOuterContainer.Size = new System.Drawing.Size(310, 475);
            this.pnlOuterContainer.TabIndex = 0;
            // 
            // pnlConversationsContainer
            // 
            this.pnlConversationsContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(238)))));
            this.pnlConversationsContainer.Controls.Add(this._lblNoConversations);
            this.pnlConversationsContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConversationsContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlConversationsContainer.Name = "pnlConversationsContainer";
            this.pnlConversationsContainer.Size = new System.Drawing.Size(310, 475);
            this.pnlConversationsContainer.TabIndex = 0;
            // 
            // _lblNoConversations
            // 
            this._lblNoConversations.AutoSize = true;
            this._lblNoConversations.BackColor = System.Drawing.Color.Transparent;
            this._lblNoConversations.Font = new System.Drawing.Font("Microsoft Sans Serif", 22F);
            this._lblNoConversations.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(177)))), ((int)(((byte)(177)))));
            this._lblNoConversations.Location = new System.Drawing.Point(100, 40);
            this._lblNoConversations.Name = "_lblNoConversations";
            this._lblNoConversations.Size = new System.Drawing.Size(122, 41);
            this._lblNoConversations.TabIndex = 0;
            this._lblNoConversations.Text = ContentMatcher.GetWord("conversationsCointainerLabel");
            this._lblNoConversations.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ConversationsContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(237)))), ((int)(((byte)(238)))));
            this.Controls.Add(this.pnlOuterContainer);
            this.DoubleBuffered = true;
            this.Name = "ConversationsContainer";
            this.Size = new System.Drawing.Size(310, 475);
            this.pnlOuterContainer.ResumeLayout(false);
            this.pnlConversationsContainer.ResumeLayout(false);
            this.pnlConversationsContainer.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
