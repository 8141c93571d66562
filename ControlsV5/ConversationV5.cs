/*
 * A WinForms list item for one conversation shows the other party's name or a telephony number,
 * the start date and the call length, with delete and export buttons that appear only while the
 * item is selected. SetConversation fills the labels. The call length and the user picture come
 * from handlers the host attaches to OnGetConversationLength and OnConversationSet, and a handler
 * attached after SetConversation runs has no effect on that conversation. Selection changes go
 * through OnSelect and OnUnSelect to SetState, which swaps the visible controls and sets the
 * colours.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlsV5.Properties;
using Eleven.Common;

namespace ControlsV5
{
  public class ConversationV5 : ConversationBase
  {
    /// <summary>
    /// Holds the first non-owner participant of the last Cyvotra conversation set, and persists
    /// across later SetConversation calls.
    /// </summary>
    string UserId;
    /// <summary>
    /// Returns the text shown in lbTime; GetCallLengthText swallows any exception it throws.
    /// </summary>
    public delegate string GetCallLength(UserConversationV5 conversation);
    #region Events

    public event EventHandler ConversationClick;
    public event EventHandler DeleteClicked;
    public event EventHandler ExportClicked;
    public event GetUserImage OnConversationSet;
    public event GetCallLength OnGetConversationLength;

    #endregion
    
    #region c'tor

    /// <summary>
    /// When isCyvotraCall is false the user picture becomes the dial pad icon. SetState is not
    /// called here, so the buttons stay hidden as the designer left them until the first select or
    /// unselect.
    /// </summary>
    public ConversationV5(bool isCyvotraCall = true, bool isTutorial = false)
    {
      InitializeComponent();

      Selected = false;
      isTutorialMode = isTutorial;

      if (!isCyvotraCall)
      {
        pnlUserPix.BackgroundImage = Resources.DialPadIcon;
      }
    }
    #endregion

    readonly bool isTutorialMode;

    /// <summary>
    /// SetState reads Selected, so Selected must already hold the new value when this runs.
    /// </summary>
    public override void OnSelect()
    {
      SetState();
      Refresh();
      base.OnSelect();
    }

    public override void OnUnSelect()
    {
      SetState();
      Refresh();
      base.OnUnSelect();
    }

    #region PUBLIC Methods

    /// <summary>
    /// The next select or unselect runs SetState, which enables the buttons again unless in
    /// tutorial mode.
    /// </summary>
    public void DisableButtons()
    {
      btnDelete.Enabled = false;
      btnExport.Enabled = false;
      btnExport.BackColor = DisableExportColor;
      btnDelete.BackColor = DisableDeleteColor;
    }

    #endregion

    #region PROTECTED Methods

    protected override void SetConversation(UserConversation conversation)
    {
      if (conversation == null)
        return;
      lb_InitialDate.Text = conversation.StartTime.ToShortDateString();
      // The length handler receives the base's conversationWithTranscripts, not the conversation
      // argument.
      lbTime.Text = GetCallLengthText();

      // An empty call type counts as a Cyvotra call.
      if (string.IsNullOrEmpty(conversation.CallType) || conversation.CallType == CallType.Cyvotra.ToString())
      {
        string userName = Settings.Default.UnknownUser;
        var owner = new List<string> { conversation.OwnerUserId };
        // Except also drops duplicate ids. For participants [owner, A, B] the name is "A" plus
        // AndXmore formatted with 1.
        var partiesNoOwner = conversation.Participants.Except(owner).ToList();
        if (partiesNoOwner.Any())
        {
          userName = partiesNoOwner[0];
          UserId = partiesNoOwner[0];
          if (partiesNoOwner.Count() > 1)
          {
            // AndXmore is formatted with the number of other parties beyond the first, so three
            // others gives 2.
            userName += string.Format(Settings.Default.AndXmore, partiesNoOwner.Count() - 1);
          }
        }
        lb_SendersName.Text = userName;
        // UserId keeps its earlier value when no other party is found, and the image lookup runs
        // only when an id is known.
        if (UserId != null && OnConversationSet != null)
          OnConversationSet(UserId, conversationWithTranscripts.ConversationId, pnlUserPix, IsDummy);
      }
      else if (conversation.CallType == CallType.Telephony.ToString())
      {
        // Only Cyvotra and Telephony types are handled; any other call type leaves the name label
        // as it was.
        var parties = conversation.Participants.Except(new List<string> { conversation.OwnerUserId }).ToList();
        // A call with no party besides the owner shows an empty number.
        string number = parties.Count > 0 ? parties[0] : string.Empty;
        lb_SendersName.Text = GetFormattedPhoneNumber(number, lb_SendersName.Font, lb_SendersName.Width);
      }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Numbers shorter than 15 characters are returned untouched; longer ones always end with "..."
    /// and keep at least one character, trimmed one character at a time until the measured text
    /// fits the width.
    /// </summary>
    static string GetFormattedPhoneNumber(string st, System.Drawing.Font fontToUse, int width)
    {
      if (st == null)
        return string.Empty;
      if (st.Length < 15)
        return st;
      // For a 20-character number at a width of 145, "..." is appended and the last digit is
      // dropped and the text remeasured until it fits or one digit remains.
      var sz = TextRenderer.MeasureText(st + "...", fontToUse);
      while (sz.Width > width && st.Length > 1)
      {
        st = st.Remove(st.Length - 1, 1);
        sz = TextRenderer.MeasureText(st + "...", fontToUse);
      }
      return st + "...";
    }

    #endregion

    #region Mouse Event methods

    void SetHighLight_MouseEnter(object sender, EventArgs e)
    {
      if (HighLight == false)
      {
        SetHighLight(!HighLight);
        // Focus moves to the grandparent control only on the change from not highlighted to
        // highlighted.
        if (Parent != null && Parent.Parent != null) Parent.Parent.Focus();
      }
    }
    void SetHighLight_MouseLeave(object sender, EventArgs e)
    {
      // Moving onto a child label fires this control's MouseLeave first, and then the label's
      // MouseEnter highlights the item again.
      if (HighLight == true)
        SetHighLight(!HighLight);
    }

    #endregion

    #region Private Methods

    void ConversationV5_Scroll(object sender, ScrollEventArgs e)
    {
       // Scrolling clears the highlight even while the mouse is still over the item.
       SetHighLight(false);
    }

    string GetCallLengthText()
    {
      string callLength = Settings.Default.CallLengthUnknown;
      if (OnGetConversationLength != null)
      {
        // A failing length handler leaves CallLengthUnknown shown instead of breaking the item.
        try
        {
          callLength = OnGetConversationLength(conversationWithTranscripts);
        }
        catch (Exception)
        {
        }
      }
      return callLength;
    }

    /// <summary>
    /// Delete and export sit over the call-length label and clock icon, so selection swaps which of
    /// them is visible. Tutorial mode disables the buttons whether or not the item is selected.
    /// </summary>
    void SetState()
    {
      lbTime.Visible = !Selected;
      lbTimeSpacer.Visible = !Selected;
      btnDelete.Enabled = !isTutorialMode;
      btnExport.Enabled = !isTutorialMode;
      btnDelete.BackColor = isTutorialMode ? DisableDeleteColor : DeleteColor;
      btnExport.BackColor = isTutorialMode ? DisableExportColor : ExportColor;
      btnDelete.Visible = Selected;
      btnExport.Visible = Selected;
      // The item background follows selection the same way the buttons do, so an unselected item
      // loses SelectedColor.
      this.BackColor = Selected ? SelectedColor : NormalColor;
    }
    /// <summary>
    /// The item itself is passed as sender, not the button, so listeners know which conversation to
    /// delete.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      if (DeleteClicked != null)
        DeleteClicked(this, e);
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
      if (ExportClicked != null)
        ExportClicked(this, e);
    }

    #endregion
    #region Designer

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Each SetChildIndex call moves its control to the front, so the last one called,
    /// lbTimeSpacer, ends up frontmost, followed by lbTime. lbTime overlaps both buttons, which is
    /// why SetState hides it while the buttons are shown.
    /// </summary>
    void InitializeComponent()
    {
      this.lb_InitialDate = new System.Windows.Forms.Label();
      this.lb_SendersName = new System.Windows.Forms.Label();
      this.lbTime = new System.Windows.Forms.Label();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnExport = new System.Windows.Forms.Button();
      this.lbTimeSpacer = new System.Windows.Forms.Panel();
      this.pnlImageContainer.SuspendLayout();
      this.SuspendLayout();
      // 
      // bot
      // 
      this.bot.Location = new System.Drawing.Point(5, 61);
      this.bot.Size = new System.Drawing.Size(270, 1);
      this.bot.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      this.bot.MouseLeave += new System.EventHandler(this.SetHighLight_MouseLeave);
      // 
      // pnlUserPix
      // 
      this.pnlUserPix.Click += new System.EventHandler(this.ConversationBase_Click);
      this.pnlUserPix.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      // 
      // lb_InitialDate
      // 
      this.lb_InitialDate.Font = new System.Drawing.Font("Segoe UI", 8F);
      this.lb_InitialDate.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
      this.lb_InitialDate.Location = new System.Drawing.Point(47, 32);
      this.lb_InitialDate.Name = "lb_InitialDate";
      this.lb_InitialDate.Size = new System.Drawing.Size(155, 18);
      this.lb_InitialDate.TabIndex = 2;
      this.lb_InitialDate.Text = "x/x/xxxx";
      this.lb_InitialDate.Click += new System.EventHandler(this.ConversationBase_Click);
      this.lb_InitialDate.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      // 
      // lb_SendersName
      // 
      this.lb_SendersName.BackColor = System.Drawing.Color.Transparent;
      this.lb_SendersName.Font = new System.Drawing.Font("Segoe UI", 10F);
      this.lb_SendersName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
      this.lb_SendersName.Location = new System.Drawing.Point(47, 12);
      this.lb_SendersName.Name = "lb_SendersName";
      this.lb_SendersName.Size = new System.Drawing.Size(145, 18);
      this.lb_SendersName.TabIndex = 3;
      this.lb_SendersName.Text = "Caller Name";
      this.lb_SendersName.Click += new System.EventHandler(this.ConversationBase_Click);
      this.lb_SendersName.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      // 
      // lbTime
      // 
      this.lbTime.Font = new System.Drawing.Font("Segoe UI", 8F);
      this.lbTime.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
      this.lbTime.Location = new System.Drawing.Point(179, 34);
      this.lbTime.Name = "lbTime";
      this.lbTime.Size = new System.Drawing.Size(75, 18);
      this.lbTime.TabIndex = 4;
      this.lbTime.Text = "x min x sec";
      this.lbTime.TextAlign = System.Drawing.ContentAlignment.TopRight;
      this.lbTime.Click += new System.EventHandler(this.ConversationBase_Click);
      this.lbTime.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      // 
      // btnDelete
      // 
      this.btnDelete.BackColor = System.Drawing.Color.FromArgb(241, 67, 38);
      this.btnDelete.BackgroundImage = global::ControlsV5.Properties.Resources.Delete;
      this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnDelete.FlatAppearance.BorderSize = 0;
      this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnDelete.Location = new System.Drawing.Point(235, 15);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(33, 30);
      this.btnDelete.TabIndex = 1;
      this.btnDelete.UseVisualStyleBackColor = false;
      this.btnDelete.Visible = false;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      this.btnDelete.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      this.btnDelete.MouseLeave += new System.EventHandler(this.SetHighLight_MouseLeave);
      // 
      // btnExport
      // 
      this.btnExport.BackColor = System.Drawing.Color.FromArgb(32, 128, 222);
      this.btnExport.BackgroundImage = global::ControlsV5.Properties.Resources.Export;
      this.btnExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.btnExport.FlatAppearance.BorderSize = 0;
      this.btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnExport.Location = new System.Drawing.Point(195, 15);
      this.btnExport.Name = "btnExport";
      this.btnExport.Size = new System.Drawing.Size(33, 30);
      this.btnExport.TabIndex = 0;
      this.btnExport.UseVisualStyleBackColor = false;
      this.btnExport.Visible = false;
      this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
      this.btnExport.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      this.btnExport.MouseLeave += new System.EventHandler(this.SetHighLight_MouseLeave);
      // 
      // lbTimeSpacer
      // 
      this.lbTimeSpacer.BackgroundImage = global::ControlsV5.Properties.Resources.Clock;
      this.lbTimeSpacer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.lbTimeSpacer.Location = new System.Drawing.Point(254, 32);
      this.lbTimeSpacer.Name = "lbTimeSpacer";
      this.lbTimeSpacer.Size = new System.Drawing.Size(14, 14);
      this.lbTimeSpacer.TabIndex = 5;
      this.lbTimeSpacer.Click += new System.EventHandler(this.ConversationBase_Click);
      // 
      // ConversationV5
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(235, 237, 238);
      this.Controls.Add(this.lbTimeSpacer);
      this.Controls.Add(this.lbTime);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnExport);
      this.Controls.Add(this.lb_SendersName);
      this.Controls.Add(this.lb_InitialDate);
      this.Name = "ConversationV5";
      this.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
      this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ConversationV5_Scroll);
      this.Click += new System.EventHandler(this.ConversationBase_Click);
      this.MouseEnter += new System.EventHandler(this.SetHighLight_MouseEnter);
      this.MouseLeave += new System.EventHandler(this.SetHighLight_MouseLeave);
      this.Controls.SetChildIndex(this.lb_InitialDate, 0);
      this.Controls.SetChildIndex(this.lb_SendersName, 0);
      this.Controls.SetChildIndex(this.pnlImageContainer, 0);
      this.Controls.SetChildIndex(this.bot, 0);
      this.Controls.SetChildIndex(this.btnExport, 0);
      this.Controls.SetChildIndex(this.btnDelete, 0);
      this.Controls.SetChildIndex(this.lbTime, 0);
      this.Controls.SetChildIndex(this.lbTimeSpacer, 0);
      this.pnlImageContainer.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    System.ComponentModel.IContainer components = null;
    System.Windows.Forms.Label lb_InitialDate;
    System.Windows.Forms.Label lb_SendersName;
    System.Windows.Forms.Label lbTime;
    System.Windows.Forms.Panel lbTimeSpacer;
    System.Windows.Forms.Button btnDelete;
    public System.Windows.Forms.Button btnExport;

    #endregion

    /// <summary>
    /// Matches the designer colours of the buttons, so SetState restores the exact enabled look
    /// that DisableButtons changed.
    /// </summary>
    readonly static Color ExportColor = Color.FromArgb(32, 128, 222);
    readonly static Color DeleteColor = Color.FromArgb(241, 67, 38);
    /// <summary>
    /// Same colours as the enabled buttons at alpha 80, so disabled buttons look faded.
    /// </summary>
    readonly static Color DisableDeleteColor = Color.FromArgb(80, 241, 67, 38);
    readonly static Color DisableExportColor = Color.FromArgb(80, 32, 128, 222);
  }
}
