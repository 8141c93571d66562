/*
 * Shows conversations in a scrollable control that works in one of two modes: one WinForms control
 * per entry in an auto-scrolling panel, or, once the filtered count reaches TotalBufferLength, a
 * fixed set of buffer controls whose data is swapped as the scrollbar moves. Besides the base
 * class's filtered data and height lists, it keeps an unfiltered pair that holds every
 * conversation and its measured control height at matching indexes. Add, remove and update calls
 * edit both pairs. A FilterChanged event rebuilds the filtered pair from the unfiltered one and
 * switches modes through EnableBufferedScroll or DisableBufferedScroll, which rewire the scroll
 * and wheel handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Eleven.Common;
using Eleven.Common.BufferedInterfaces;
using Eleven.Common.Extensions;

namespace ControlsV5
{
    /// <summary>
    /// TFilter decides which conversations appear; the class stays subscribed to its FilterChanged
    /// event for its whole life.
    /// </summary>
    public class BufferedScrollableControlConversations<TFilter> : BufferedScrollableControl<UserConversationWithTranscripts, ConversationBase>
        where TFilter : class, IDataFilter<UserConversationWithTranscripts>
    {
        #region Fields

        /// <summary>
        /// Used both to test each newly added conversation and, through FilterChanged, to trigger a
        /// full rebuild of the visible list.
        /// </summary>
        private readonly TFilter conversationsFilter;

        /// <summary>
        /// Called with false at the start of every filter refresh and with true when no
        /// conversation passes the filter, so the caller can show or hide its own message.
        /// </summary>
        private readonly Action<bool> setMessageVisibilityAction;

        /// <summary>
        /// Parallel to UnfilteredDataCollection: entry i is the measured height of the control for
        /// conversation i. RefreshConversations copies heights by index, so every edit must keep
        /// both sequences aligned.
        /// </summary>
        private ReadOnlyCollection<int> TControlsHeightsListUnfiltered;

        #endregion

        #region Constructors

        public BufferedScrollableControlConversations(IEnumerable<UserConversationWithTranscripts> tDataEnumerable,
            Func<UserConversationWithTranscripts, ConversationBase> getControlFromData, TFilter conversationsFilter,
            Action<bool> setMessageVisibilityAction, int? width = null, int? height = null, Color? backgroundColor = null)
            : base(tDataEnumerable, getControlFromData, width, height, backgroundColor)
        {
            // The null check has to come before the FilterChanged subscription below, which would
            // otherwise fail on a null filter.
            if (conversationsFilter == null)
            {
                throw new ArgumentNullException("conversationsFilter");
            }
            this.conversationsFilter = conversationsFilter;
            this.conversationsFilter.FilterChanged += this.RefreshConversations;
            this.setMessageVisibilityAction = setMessageVisibilityAction;
            this.ScrollingLabel.Font = new Font("Tahoma", 16);
            // The unfiltered snapshot is taken only after the base constructor has built
            // TDataCollection and TControlsHeightsList.
            this.RefreshSize(this, EventArgs.Empty);
            UnfilteredDataCollection = this.TDataCollection;
            this.TControlsHeightsListUnfiltered = this.TControlsHeightsList.ToReadOnlyCollection();
        }

        #endregion

        #region Events

        #endregion

        #region Event Invokers

        #endregion

        #region Properties

        /// <summary>
        /// Never changed in place; each edit builds a new read-only collection and replaces the
        /// reference.
        /// </summary>
        public ReadOnlyCollection<UserConversationWithTranscripts> UnfilteredDataCollection { get; private set; }

        #endregion

        #region Operators

        #endregion

        #region Indexers

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a conversation at the top. It goes into the visible list only if it passes the
        /// filter, but it is always prepended to the unfiltered pair.
        /// </summary>
        public void AddTData(UserConversationWithTranscripts conversation)
        {
            // Set on every branch, because the unfiltered heights need a measured value even for a
            // conversation the filter hides.
            int newHeight;

            if (this.conversationsFilter.DataSatisfiesFilters(conversation))
            {
                this.TDataList.Insert(0, conversation);

                if (this.BufferedScrollEnabled)
                {
                    // Calling to get the height of the control.
                    using (ConversationBase conversationControl = this.GetControlFromData(conversation))
                    {
                        // Each mode inserts the height at index 0 so the heights stay aligned with
                        // TDataList.
                        this.TControlsHeightsList.Insert(0, conversationControl.Height);

                        newHeight = conversationControl.Height;

                        // Calling to update the size of the scrollbar.
                        this.RefreshSize(this, EventArgs.Empty);

                        // Calling to update the conversations in the control.
                        this.FillTControlsCollection();

                        // The buffered branch measures through a throwaway control, disposed by
                        // the using block, and then moves the scrollbar value by that height,
                        // never below 0.
                        this.vScrollBar.Value = Math.Max(0,
                            this.vScrollBar.Value - conversationControl.Height);
                    }
                }
                else
                {
                    // Calling to get the height of the control and to add it to the panel.
                    ConversationBase conversationControl = this.GetControlFromData(conversation);
                    // Placed above the visible area until UpdateTControlsHeight lays the panel out
                    // again.
                    conversationControl.Top = -conversationControl.Height;
                    this.TControlsHeightsList.Insert(0, conversationControl.Height);
                    newHeight = conversationControl.Height;

                    this.ScrollContentPanel.Controls.Add(conversationControl);

                    // Calling to update the size of the scrollbar.
                    this.RefreshSize(this, EventArgs.Empty);

                    // Calling to update the conversations in the control.
                    this.UpdateTControlsHeight();
                }
            }
            else
            {
                // The conversation is hidden by the filter, so a control is built only to measure
                // its height and is disposed at once.
                using (ConversationBase conversationControl = this.GetControlFromData(conversation))
                {
                    newHeight = conversationControl.Height;
                }
            }

            #region Unfiltered

            // Prepending keeps the unfiltered order the same as TDataList, which also inserts new
            // entries at index 0.
            this.UnfilteredDataCollection =
                new List<UserConversationWithTranscripts> { conversation }.Concat(this.UnfilteredDataCollection)
                    .ToReadOnlyCollection();

            this.TControlsHeightsListUnfiltered =
                new List<int> { newHeight }
                    .Concat(TControlsHeightsListUnfiltered)
                    .ToReadOnlyCollection();

            #endregion
        }

        /// <summary>
        /// Swaps a buffer control for a freshly built one when the control's type does not match
        /// its data's call state, when the data has the fixed id shown, or when a tutorial control
        /// holds any other id.
        /// </summary>
        public override void CheckTControlType(ConversationBase tControl)
        {
            if (tControl == null)
            {
                throw new ArgumentNullException("tControl");
            }

            UserConversationWithTranscripts tData = tControl.GetData();
            Type type = tControl.GetType();

            if ((tData.CallState == CallState.RecognitionInProcess && type == typeof (ConversationV5)) || 
                (tData.CallState == CallState.Completed && type == typeof (RecognitionInProcess)) ||
                (tData.Id == "00000000-0000-0000-0000-000000000000") ||
                (tData.Id != "00000000-0000-0000-0000-000000000000" && tControl.IsTutorial))
            {
                // The new control takes over the old one's parent, position and selection flags.
                // The old control is detached first and then disposed.
                ConversationBase conversationControl = this.GetControlFromData(tData);
                conversationControl.Parent = tControl.Parent;
                tControl.Parent = null;
                conversationControl.Top = tControl.Top;
                conversationControl.HighLight = tControl.HighLight;
                conversationControl.Selected = tControl.Selected;
                conversationControl.ControlSelected = tControl.ControlSelected;
                tControl.Dispose();
            }
        }

        /// <summary>
        /// Removes a conversation by id from the visible list, from whichever mode's controls are
        /// showing it, and from the unfiltered pair.
        /// </summary>
        public void RemoveTData(string tDataId)
        {
            int i = this.TDataList.FindIndex(tData => tData.Id == tDataId);
            // An entry hidden by the filter is only in the unfiltered pair.
            if (i != -1)
            {
                // The same index is removed from TControlsHeightsList in both branches below,
                // keeping data and heights aligned.
                this.TDataList.RemoveAt(i);

                if (this.BufferedScrollEnabled)
                {
                    this.TControlsHeightsList.RemoveAt(i);

                    // Buffered mode always fills exactly 18 controls, so fewer entries switch it off.
                    if (this.TDataList.Count < TotalBufferLength)
                    {
                        this.DisableBufferedScroll();
                    }
                    else
                    {
                        // The handler is detached while RefreshSize changes the scrollbar, so the
                        // resize does not trigger VScrollBarValueChanged before
                        // PreviousScrollbarValue and LastPosition are recomputed.
                        this.vScrollBar.ValueChanged -= this.VScrollBarValueChanged;
                        this.RefreshSize(this, EventArgs.Empty);
                        this.PreviousScrollbarValue = this.ScrollbarCurrentValue;
                        this.LastPosition = this.GetCurrentPosition(this.ScrollbarCurrentValue);
                        this.vScrollBar.ValueChanged += this.VScrollBarValueChanged;

                        this.FillTControlsCollection();
                    }
                }
                else
                {
                    this.TControlsHeightsList.RemoveAt(i);
                    // FirstOrDefault can yield null. The null check below is needed before
                    // Dispose.
                    ConversationBase conversation = ScrollContentPanel.Controls.Cast<ConversationBase>().FirstOrDefault(control => control.GetData().Id == tDataId);
                    ScrollContentPanel.Controls.Remove(conversation);
                    if (conversation != null)
                    {
                        conversation.Dispose();
                    }

                    this.RefreshSize(this, EventArgs.Empty);

                    this.UpdateTControlsHeight();
                }
            }

            #region Unfiltered

            // The read-only collections are copied to lists, edited at one shared index, and then
            // stored back as new read-only collections.
            var unfilteredList = this.UnfilteredDataCollection.ToList();
            var unfilteredHeightsList = this.TControlsHeightsListUnfiltered.ToList();

            int unfilteredIndex = unfilteredList.FindIndex(data => data.Id == tDataId);
            if (unfilteredIndex == -1)
            {
                return;
            }

            unfilteredList.RemoveAt(unfilteredIndex);
            unfilteredHeightsList.RemoveAt(unfilteredIndex);

            this.UnfilteredDataCollection = unfilteredList.ToReadOnlyCollection();
            this.TControlsHeightsListUnfiltered = unfilteredHeightsList.ToReadOnlyCollection();

            #endregion
        }

        /// <summary>
        /// Also clears the Selected flag on unfiltered data, so entries the filter hides do not
        /// stay selected when the filter changes.
        /// </summary>
        public override void UnselectAll()
        {
            base.UnselectAll();

            // for unfiltered data:
            foreach (var data in this.UnfilteredDataCollection.Where(c => c.Selected))
            {
                data.Selected = false;
            }
        }

        /// <summary>
        /// Replaces the conversation with the matching id in both the visible and the unfiltered
        /// list. If a live control currently shows it, that control gets the new data. Stored
        /// heights are left unchanged.
        /// </summary>
        public void UpdateTranscripts(UserConversationWithTranscripts updatedData)
        {
            // Start filtered data
            int i = this.TDataList.FindIndex(data => data.Id == updatedData.Id);
            if (i != -1)
            {
                this.TDataList[i] = updatedData;
            }
            // End filtered data

            // Start unfiltered data
            var unfilteredList = this.UnfilteredDataCollection.ToList();

            // A new read-only collection is stored only when the id is found; otherwise the old
            // one is kept.
            int j = unfilteredList.FindIndex(data => data.Id == updatedData.Id);
            if (j != -1)
            {
                unfilteredList[j] = updatedData;
                this.UnfilteredDataCollection = unfilteredList.ToReadOnlyCollection();
            }
            // End unfiltered data

            int k = this.TControlsCollection.FindIndex(control => control.GetData().Id == updatedData.Id);
            if (k != -1)
            {
                // Only the controls in TControlsCollection are refreshed. Entries that are not on
                // screen pick up the new data the next time a control is filled.
                this.TControlsCollection[k].SetData(updatedData, true);
                this.FireTControlsTDataChangedEvent();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The list is copied before disposing, because disposing a WinForms control removes it
        /// from its parent's Controls. Clear then removes any remaining children that are not
        /// conversations.
        /// </summary>
        private static void ResetScrollBar(Control c)
        {
            foreach (ConversationBase tControl in c.Controls.OfType<ConversationBase>().ToList())
            {
                tControl.Dispose();
            }
            c.Controls.Clear();
        }

        /// <summary>
        /// Rebuilds TDataList and TControlsHeightsList by walking the unfiltered pair in order and
        /// keeping the entries that pass the filter. It then picks the mode: at least
        /// TotalBufferLength entries means buffered, fewer means one control per entry.
        /// </summary>
        private void RefreshConversations()
        {
            this.setMessageVisibilityAction(false);

            var filteredDataList = new List<UserConversationWithTranscripts>();
            var filteredHeightsList = new List<int>();

            for (int i = 0; i < this.UnfilteredDataCollection.Count; i++)
            {
                if (this.conversationsFilter.DataSatisfiesFilters(this.UnfilteredDataCollection[i]))
                {
                    filteredDataList.Add(this.UnfilteredDataCollection[i]);
                    filteredHeightsList.Add(this.TControlsHeightsListUnfiltered[i]);
                }
            }

            if (this.BufferedScrollEnabled)
            {
                // The scroll position goes back to the top before the lists are swapped, so the
                // buffer is not filled from an index past the end of a shorter list.
                this.vScrollBar.Value = 0;
                this.TDataList = filteredDataList;
                this.TControlsHeightsList = filteredHeightsList;
                if (filteredDataList.Count < TotalBufferLength)
                {
                    // DisableBufferedScroll builds a control for every entry and recomputes the
                    // heights itself, so no separate refresh follows.
                    this.DisableBufferedScroll();
                }
                else
                {
                    this.RefreshConversationsWithBufferedScrollEnabled();
                }
            }
            else
            {
                this.panelContent.AutoScrollPosition = new Point(0, 0);
                this.TDataList = filteredDataList;
                this.TControlsHeightsList = filteredHeightsList;
                if (filteredDataList.Count >= TotalBufferLength)
                {
                    // Switching into buffered mode builds its buffer controls;
                    // RefreshConversationsWithBufferedScrollDisabled is needed only when the mode
                    // stays the same.
                    this.EnableBufferedScroll();
                }
                else
                {
                    this.RefreshConversationsWithBufferedScrollDisabled();
                }
            }

            if (!filteredDataList.Any())
            {
                this.setMessageVisibilityAction(true);
            }
        }

        /// <summary>
        /// Rebuilds every control in the content panel from TDataList. Layout is suspended so the
        /// panel is laid out once, not after each add.
        /// </summary>
        private void RefreshConversationsWithBufferedScrollDisabled()
        {
            if (this.BufferedScrollEnabled)
            {
                throw new Exception("RefreshConversationsWithBufferedScrollDisabled is called when BufferedScrollEnabled = true");
            }

            this.ScrollContentPanel.SuspendLayout();

            ResetScrollBar(this.ScrollContentPanel);

            foreach (UserConversationWithTranscripts tData in this.TDataList)
            {
                ConversationBase conversation = this.GetControlFromData(tData);
                this.ScrollContentPanel.Controls.Add(conversation);
            }

            this.UpdateTControlsHeight();
            this.RefreshSize(this, EventArgs.Empty);

            this.ScrollContentPanel.ResumeLayout();
        }

        /// <summary>
        /// Refills the existing buffer controls with data from the current scroll position and then
        /// resizes the scrollbar.
        /// </summary>
        private void RefreshConversationsWithBufferedScrollEnabled()
        {
            if (!this.BufferedScrollEnabled)
            {
                throw new Exception("RefreshConversationsWithBufferedScrollEnabled is called when BufferedScrollEnabled = false");
            }

            this.FillTControlsCollection();

            this.RefreshSize(this, EventArgs.Empty);
        }

        /// <summary>
        /// Leaves buffered mode: detaches the scrollbar handlers, disposes the panel's conversation
        /// controls, turns on AutoScroll, and adds one control per entry, stacked from the top.
        /// Does nothing if already unbuffered.
        /// </summary>
        private void DisableBufferedScroll()
        {
            if (!this.BufferedScrollEnabled)
            {
                return;
            }

            this.MouseWheel -= this.OnMouseWheel;
            this.vScrollBar.ValueChanged -= this.VScrollBarValueChanged;
            this.vScrollBar.Visible = false;

            ResetScrollBar(this.panelContent);

            this.panelContent.Width = this.Width;
            this.panelContent.Height = this.Height;

            this.panelContent.AutoScroll = true;
            this.panelContent.Scroll += this.OnPanelContentScroll;
            this.panelContent.MouseWheel += this.OnPanelContentOnMouseWheel;

            this.ScrollContentPanel.Parent = this.panelContent;
            this.ScrollContentPanel.Width = this.panelContent.Width - this.vScrollBar.Width;
            this.ScrollContentPanel.Height = 0;

            // Heights are measured again here while the controls are stacked, replacing whatever
            // the list held.
            int heightSum = 0;
            this.TControlsHeightsList.Clear();
            foreach (
                ConversationBase conversation in this.TDataList.Select(this.GetControlFromData))
            {
                conversation.Dock = DockStyle.None;
                conversation.Top = heightSum;

                conversation.Refresh();
                
                this.ScrollContentPanel.Controls.Add(conversation);
                heightSum += conversation.Height;
                this.TControlsHeightsList.Add(conversation.Height);
            }

            // The content height minus the view height; for example, three 100-pixel controls in a
            // 250-pixel view give 50.
            ScrollbarMaximumValue = heightSum - Height;

            this.ScrollContentPanel.Height = heightSum;
            this.ScrollContentPanel.Visible = true;

            this.panelContent.Refresh();
            this.ScrollContentPanel.Refresh();

            BufferedScrollEnabled = false;
        }

        /// <summary>
        /// Enters buffered mode: hides the panels while it disposes their children, turns off
        /// AutoScroll, creates the buffer controls, and wires the scrollbar and mouse wheel. Does
        /// nothing if already buffered.
        /// </summary>
        private void EnableBufferedScroll()
        {
            if (this.BufferedScrollEnabled)
            {
                return;
            }

            this.ScrollContentPanel.Visible = false;
            this.panelContent.Visible = false;

            ResetScrollBar(this.ScrollContentPanel);

            this.vScrollBar.Visible = true;

            ResetScrollBar(this.panelContent);

            this.panelContent.AutoScroll = false;
            this.panelContent.Scroll -= this.OnPanelContentScroll;
            this.panelContent.MouseWheel -= this.OnPanelContentOnMouseWheel;
            
            this.panelContent.Width = this.Width - this.vScrollBar.Width;

            this.InitializeBufferControls();

            ScrollbarMaximumValue = Math.Max(0, this.TControlsHeightsList.Sum() - this.Height);
            this.vScrollBar.Minimum = 0;
            // A WinForms scrollbar reaches at most Maximum - LargeChange + 1 through user input,
            // so adding LargeChange - 1 lets the user scroll exactly to ScrollbarMaximumValue.
            this.vScrollBar.Maximum = ScrollbarMaximumValue + this.vScrollBar.LargeChange - 1;
            this.vScrollBar.Value = 0;

            this.vScrollBar.ValueChanged += this.VScrollBarValueChanged;
            this.MouseWheel += this.OnMouseWheel;
            this.panelContent.Visible = true;

            BufferedScrollEnabled = true;
        }

        /// <summary>
        /// Chooses the window of TotalBufferLength entries around the current scroll position and
        /// loads it into the buffer controls.
        /// </summary>
        private void FillTControlsCollection()
        {
            if (!this.BufferedScrollEnabled)
            {
                return;
            }

            // Walks the heights from the end until they fill the view, giving the lowest index
            // that can be the top item. For heights 100,100,100,100 and Height 250, the loop stops
            // at index 1 with a sum of 300, leaving lastVisibleIndex at 1.
            int lastVisibleIndex = this.TDataList.Count - 1;
            int visibleHeight = 0;
            int endPosition;
            for (endPosition = this.TControlsHeightsList.Count - 1; endPosition >= 0; endPosition--)
            {
                visibleHeight += this.TControlsHeightsList[endPosition];
                if (visibleHeight >= Height)
                {
                    break;
                }
                lastVisibleIndex--;
            }

            int currentPosition = this.GetCurrentPosition(ScrollbarCurrentValue);
            int startPosition;
            if (currentPosition < 6)
            {
                startPosition = 0;
            }
            else
            {
                // The window starts five entries above the current one, as RefreshTBuffer shifts
                // it, so the controls are already filled for a short scroll upward.
                startPosition = currentPosition - 5;
            }

            // If too many tail, take head.
            if (startPosition + TotalBufferLength > TDataList.Count)
            {
                // Clamps the window to the end of the list. With 20 entries, a TotalBufferLength
                // of 10 and a currentPosition of 17, the start of 12 becomes 10.
                startPosition = TDataList.Count - TotalBufferLength;
            }

            // When every entry fits, the loop runs out at -1, and the top item can only be 0.
            if (currentPosition > Math.Max(0, lastVisibleIndex))
            {
                throw new Exception("currentPosition is too small.");
            }

            ReadOnlyCollection<ConversationBase> conversationControls =
                this.TControlsCollection;

            for (int j = 0; j < TotalBufferLength; j++)
            {
                // Assumes TDataList has at least TotalBufferLength entries, which both mode
                // switches above ensure before this method runs in buffered mode.
                conversationControls[j].SetData(this.TDataList[startPosition + j], true);
                // A control refilled with data of a different call state is replaced here, so the
                // shown type always matches the data.
                this.CheckTControlType(conversationControls[j]);
            }
            
            this.FireTControlsTDataChangedEvent();
        }

        #endregion
    }
}
