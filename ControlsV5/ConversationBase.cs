/*
 * A WinForms control shows one conversation in a list and keeps the
 * UserConversationWithTranscripts it is given through SetData. It also tracks whether it is
 * selected and whether the mouse is over it. A click runs ConversationBase_Click, which may raise
 * ConversationClick and then sets Selected. For true, the Selected setter runs OnSelect, which
 * marks the data selected and raises OnConversationSelect. Mouse enter and leave, on the control
 * and on its child panels, switch BackColor between HighLightColor and NormalColor, but only while
 * the item is unselected. Equality and sort order come from the held data, with the newest
 * StartTime first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Eleven.Common;
using Eleven.Common.BufferedInterfaces;

namespace ControlsV5
{
    public class ConversationBase : UserControl, IDataChangeableControl<UserConversationWithTranscripts>, IEquatable<ConversationBase>, IComparable<ConversationBase>
    {
        public delegate void GetUserImage(string userName, string callId, Panel destinationPanel, bool isDummy);
        #region Constructors
        public ConversationBase()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        public event EventHandler ConversationClick;
        /// <summary>
        /// Raised by OnSelect, and only when at least one handler is attached; ControlSelected
        /// reads and writes this same delegate.
        /// </summary>
        public event EventHandler OnConversationSelect;
        #endregion

        #region Properties

        private bool highLight;
       
        protected UserConversationWithTranscripts conversationWithTranscripts { get; set; }

        /// <summary>
        /// Only stores the flag. The colour change is done by HighlightBackground and
        /// UnhighlightBackground.
        /// </summary>
        public bool HighLight
        {
            get
            {return highLight; }
            set
            {
                if (DesignMode && Parent != null)
                    Parent.Refresh();
                highLight = value;
            }
        }

        /// <summary>
        /// Becomes BackColor in HighlightBackground while the cursor is over an unselected item.
        /// </summary>
        private Color highLightColor = Color.FromArgb(239, 239, 218);

        public Color HighLightColor
        {
            get { return highLightColor; }
            set
            {
                if (DesignMode && Parent != null)
                    Parent.Refresh();
                highLightColor = value;
            }
        }

        /// <summary>
        /// Equals the BackColor set in InitializeComponent, so UnhighlightBackground puts back the
        /// designed background.
        /// </summary>
        private Color normalColor = Color.FromArgb(235, 237, 238);

        public Color NormalColor
        {
            get { return normalColor; }
            set { normalColor = value; }
        }

        /// <summary>
        /// Assigning this replaces every OnConversationSelect subscriber rather than adding one.
        /// </summary>
        public EventHandler ControlSelected
        {
            get { return OnConversationSelect; }
            set { OnConversationSelect = value; }
        }

        public bool IsDummy { get; set; }

        public bool IsTutorial { get; set; }

        private bool selected;
        public bool Selected
        {
            get {  return selected;}
            // There is no check for an unchanged value: assigning true to an item that is already
            // selected runs OnSelect again, so OnConversationSelect fires once per assignment.
            set
            {
                if (DesignMode && Parent != null)
                    Parent.Refresh();
                selected = value;
                if (this.selected) OnSelect();
                else OnUnSelect();
            }
        }
        private Color selectedColor = Color.FromArgb(255, 255, 204);

        public Color SelectedColor
        {
            get { return selectedColor; }
            set { 
                if (DesignMode && Parent != null)
                    Parent.Refresh();
                selectedColor = value; }
        }

        #endregion
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Transcript> Transcripts
        {
            get
            {
                // Null until SetData has supplied data.
                if (this.conversationWithTranscripts == null)
                    return null;
                return this.conversationWithTranscripts.Transcripts;
            }
        }

        #region Public methods

        /// <summary>
        /// The base ignores useRichTextBox and returns the current Height.
        /// </summary>
        public virtual int GetCalculatedHeight(bool useRichTextBox = false)
        {
            return Height;
        }

        public virtual UserConversationWithTranscripts GetData()
        {
            return this.conversationWithTranscripts;
        }
        public virtual void SetData(UserConversationWithTranscripts data, bool refresh = true)
        {
            // Data is stored before Selected is set, so OnSelect sees the new data. data must not
            // be null.
            this.conversationWithTranscripts = data;
            // A hook that derived controls override to show the conversation; it does nothing in
            // the base.
            SetConversation(data);
            // Brings back the selection stored on the data. OnSelect writes true to it, but the
            // base OnUnSelect never clears it, so passing the same data to SetData again reselects
            // the item.
            this.Selected = data.Selected;
        }

        #endregion

        #region Protected Methods

        protected void ConversationBase_Click(object sender, EventArgs e)
        {
            // ConversationClick fires only on the first click of an unselected item. Setting
            // Selected still runs OnSelect on every click.
            if (!Selected && ConversationClick != null)
                ConversationClick(sender, e);
            Selected = true;

        }
        protected void ConversationBase_MouseEnter(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates. It is converted to this control's
            // coordinates even when a child panel raised the event.
            Point cursorPosition = PointToClient(Cursor.Position);
            if (!Selected)
            {
                var rectangle = this.ClientRectangle;

                // Example: entering pnlUserPix puts the cursor near (20,25) in this control's
                // coordinates. That point lies inside the 280x62 client area, so the item is
                // highlighted.
                if (rectangle.Contains(cursorPosition))
                    HighlightBackground();
            }
        }
        public void ConversationBase_MouseLeave(object sender, EventArgs e)
        {
            // Moving from this control onto a child panel raises MouseLeave here while the cursor
            // is still inside, so unhighlight only when the cursor has truly left the client area.
            Point cursorPosition = PointToClient(Cursor.Position);
            var rectangle = this.ClientRectangle;
            if (!rectangle.Contains(cursorPosition) && !Selected)
                UnhighlightBackground();
        }
        /// <summary>
        /// The HighLight setter only stores the flag, so the colour has to be set here as well.
        /// </summary>
        protected virtual void HighlightBackground()
        {
            BackColor = HighLightColor;
            HighLight = true;
        }
        protected virtual void UnhighlightBackground()
        {
            BackColor = NormalColor;
            HighLight = false;
        }
        public virtual void OnSelect()
        {
            // The data is marked Selected only when a handler is attached. GetData() must be
            // non-null here, so SetData has to run before selecting.
            if (this.OnConversationSelect != null)
            {
                this.GetData().Selected = true;
                this.OnConversationSelect(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// An empty hook for derived controls, run each time Selected is set to false.
        /// </summary>
        public virtual void OnUnSelect()
        {
        }

        /// <summary>
        /// The image goes onto the inner 30x30 panel, which uses ImageLayout.Zoom, so it is scaled
        /// to fit and keeps its proportions.
        /// </summary>
        public void SetUserPix(Image userImage)
        {
            pnlUserPix.BackgroundImage = userImage;
        }

        #endregion

        #region Private Methods

        protected virtual void SetConversation(UserConversation conversation)
        {
        }
        /// <summary>
        /// Changes only the flag and leaves BackColor alone; use HighlightBackground or
        /// UnhighlightBackground to change the colour as well.
        /// </summary>
        protected virtual void SetHighLight(bool highLightValue)
        {
            HighLight = highLightValue;
        }

        #endregion

        #region Implementation of IEquatable and IComparable
        /// <summary>
        /// If this item has data, the result is whatever the data's Equals method returns for the
        /// other item's data.
        /// </summary>
        public virtual bool Equals(ConversationBase other)
        {
            if (other == null)
                return false;
            // Two items that both lack data count as equal.
            if (this.conversationWithTranscripts == null && other.conversationWithTranscripts == null)
                return true;
            return this.conversationWithTranscripts != null && this.conversationWithTranscripts.Equals(other.conversationWithTranscripts);
        }

        public int CompareTo(ConversationBase other)
        {
            // A null other, or an item whose data is null, sorts after items that have data.
            if (other == null) return -1;
            // GetData is virtual, so an override changes which data the sort compares.
            var otherData = other.GetData();
            var thisData = GetData();
            if (thisData == null && otherData == null) return 0;
            if (thisData == null) return 1;
            if (otherData == null) return -1;
            // Negated so later StartTime sorts first: this at 10:05 and other at 10:00 gives
            // positive ticks, so -1, and this goes ahead.
            var result = (thisData.StartTime - otherData.StartTime).Ticks;
            return -Math.Sign(result);
        }
        #endregion

        #region Component Designer generated code

        private IContainer components = null;
        protected Panel pnlImageContainer;
        protected Panel bot;
        public Panel pnlUserPix;

        /// <summary>
        /// Disposes the components container if one was created; base.Dispose disposes the child
        /// panels along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlUserPix fills the 32x32 container, and the container's 1px padding leaves it 30x30,
        /// giving a one-pixel frame in the container's colour. bot is a 1px line docked at the
        /// bottom edge. Click is wired on the control and on pnlUserPix, so clicking the picture
        /// selects the item too. Hover is wired on the control, pnlUserPix and bot, which is why
        /// the enter and leave handlers convert the cursor to this control's coordinates.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConversationBase));
            this.pnlImageContainer = new Panel();
            this.pnlUserPix = new Panel();
            this.bot = new Panel();
            this.pnlImageContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlImageContainer
            // 
            this.pnlImageContainer.BackColor = Color.FromArgb(200, 200, 200);
            this.pnlImageContainer.BackgroundImage = (Image)resources.GetObject("pnlImageContainer.BackgroundImage");
            this.pnlImageContainer.Controls.Add(this.pnlUserPix);
            this.pnlImageContainer.Location = new Point(10, 15);
            this.pnlImageContainer.Name = "pnlImageContainer";
            this.pnlImageContainer.Padding = new Padding(1);
            this.pnlImageContainer.Size = new Size(32, 32);
            this.pnlImageContainer.TabIndex = 0;
            // 
            // pnlUserPix
            // 
            this.pnlUserPix.BackColor = Color.FromArgb(224, 224, 224);
            this.pnlUserPix.BackgroundImage = (Image)resources.GetObject("pnlUserPix.BackgroundImage");
            this.pnlUserPix.BackgroundImageLayout = ImageLayout.Zoom;
            this.pnlUserPix.Dock = DockStyle.Fill;
            this.pnlUserPix.Location = new Point(1, 1);
            this.pnlUserPix.Name = "pnlUserPix";
            this.pnlUserPix.Padding = new Padding(1);
            this.pnlUserPix.Size = new Size(30, 30);
            this.pnlUserPix.TabIndex = 0;
            this.pnlUserPix.Click += new EventHandler(this.ConversationBase_Click);
            this.pnlUserPix.MouseEnter += new EventHandler(this.ConversationBase_MouseEnter);
            this.pnlUserPix.MouseLeave += new EventHandler(this.ConversationBase_MouseLeave);
            // 
            // bot
            // 
            this.bot.BackColor = Color.FromArgb(221, 225, 226);
            this.bot.BackgroundImage = (Image)resources.GetObject("bot.BackgroundImage");
            this.bot.Dock = DockStyle.Bottom;
            this.bot.Location = new Point(0, 61);
            this.bot.Name = "bot";
            this.bot.Size = new Size(300, 1);
            this.bot.TabIndex = 1;
            this.bot.MouseEnter += new EventHandler(this.ConversationBase_MouseEnter);
            this.bot.MouseLeave += new EventHandler(this.ConversationBase_MouseLeave);
            // 
            // ConversationBase
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(235, 237, 238);
            this.Controls.Add(this.bot);
            this.Controls.Add(this.pnlImageContainer);
            this.DoubleBuffered = true;
            this.Name = "ConversationBase";
            this.Size = new Size(280, 62);
            this.Click += new EventHandler(this.ConversationBase_Click);
            this.MouseEnter += new EventHandler(this.ConversationBase_MouseEnter);
            this.MouseLeave += new EventHandler(this.ConversationBase_MouseLeave);
            this.pnlImageContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
