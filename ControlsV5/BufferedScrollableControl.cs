/*
 * Hosts a vertically scrolling list of row controls built from TData items, in one of two modes
 * chosen by BufferedScrollEnabled. In buffered mode, panelContent holds at most TotalBufferLength
 * controls and the custom vScrollBar drives the offset. VScrollBarValueChanged feeds each move in
 * SmallChange-sized steps to RefreshTBuffer, which either slides panelContent or shifts the buffer
 * onto new rows. Otherwise every row control lives in ScrollContentPanel and panelContent's
 * auto-scrolling moves them. Both modes share TControlsHeightsList to convert pixel offsets to row
 * indexes, and ScrollbarMaximumValue is its sum minus the visible height. Large jumps show the
 * ScrollingPanel overlay and defer refreshing to a thread-pool callback that only the latest
 * scroll lets run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Eleven.Common;
using Eleven.Common.BufferedInterfaces;
using Eleven.Common.Extensions;

namespace ControlsV5
{
    public partial class BufferedScrollableControl<TData, TControl> : UserControl
        where TData : class, ISearchableControlData, IIdentifiable, IEquatable<TData>
        where TControl : Control, IDataChangeableControl<TData>, IEquatable<TControl>, IComparable<TControl>
    {
        /// <summary>
        /// Debounce delay for DelayedRefresh: the refresh runs only if no newer large scroll was
        /// recorded during this many milliseconds.
        /// </summary>
        public const int RefreshTimeoutMilliseconds = 400;

        /// <summary>
        /// Hides the base Scroll event and is raised in both modes with the pixel offset; the empty
        /// default handler lets it be raised without a null check.
        /// </summary>
        public new event ScrollEventHandler Scroll = delegate { };

        /// <summary>
        /// Raised after a buffer shift hands a control new data, so listeners can react to the
        /// changed set of displayed items.
        /// </summary>
        public event ElevenDelegates.VoidNoArgsDelegate TControlsTDataChanged = delegate { };

        /// <summary>
        /// Always a non-negative pixel offset. AutoScrollPosition.Y is negative once scrolled, so
        /// the non-buffered branch negates it.
        /// </summary>
        public int ScrollbarCurrentValue
        {
            get
            {
                return BufferedScrollEnabled ? vScrollBar.Value : -panelContent.AutoScrollPosition.Y;
            }
        }

        public int ScrollbarMaximumValue { get; protected set; }

        /// <summary>
        /// Sorted by Top so that index order matches the on-screen order, whichever panel hosts the
        /// rows.
        /// </summary>
        public ReadOnlyCollection<TControl> TControlsCollection
        {
            get
            {
                return BufferedScrollEnabled
                    ? panelContent.Controls.Cast<TControl>().OrderBy(tControl => tControl.Top).ToReadOnlyCollection()
                    : ScrollContentPanel.Controls.Cast<TControl>().OrderBy(tControl => tControl.Top).ToReadOnlyCollection();
            }
        }

        public ReadOnlyCollection<TData> TDataCollection
        {
            get
            {
                return TDataList.ToReadOnlyCollection();
            }
        }

        public bool WriteTrace { get; set; }

        protected bool BufferedScrollEnabled { get; set; }

        /// <summary>
        /// Composited painting double-buffers the control together with its children, which reduces
        /// flicker while many rows are moved at once.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                cp.ExStyle |= 0x02000000; // turn on WS_EX_COMPOSITED
                return cp;
            }
        }
       
        protected Func<TData, TControl> GetControlFromData { get; set; }

        protected int LastPosition { get; set; }

        protected DateTime LastScrollTime { get; set; }

        protected int PreviousScrollbarValue { get; set; }

        protected Panel ScrollContentPanel { get; set; }

        /// <summary>
        /// One entry per row, in data order. GetCurrentPosition, SearchData and RefreshSize sum
        /// these to map between pixel offsets and row indexes.
        /// </summary>
        protected List<int> TControlsHeightsList { get; set; }

        protected List<TData> TDataList { get; set; }

        private IEnumerable<TControl> GetTControls()
        {
            return BufferedScrollEnabled
                ? panelContent.Controls.Cast<TControl>()
                : ScrollContentPanel.Controls.Cast<TControl>();
        }

        /// <summary>
        /// Hook with an empty body, called with the control that a buffer shift returned, before
        /// TControlsTDataChanged is raised.
        /// </summary>
        public virtual void CheckTControlType(TControl tControl)
        {
        }

        /// <summary>
        /// Converts a point given in row-content coordinates to screen coordinates, using whichever
        /// panel currently hosts the rows.
        /// </summary>
        public Point GetScreenLocation(Point tControlLocation)
        {
            return BufferedScrollEnabled 
                ? panelContent.PointToScreen(tControlLocation)
                : ScrollContentPanel.PointToScreen(tControlLocation);
        }

        /// <summary>
        /// Recomputes the scroll range after a resize or a height change. It also keeps the overlay
        /// panel and its label sized and centered.
        /// </summary>
        public void RefreshSize(object sender, EventArgs e)
        {
            if (BufferedScrollEnabled)
            {
                // For example, with rows totalling 1000 px and a 333 px control, the range is 667.
                panelContent.Width = Width - vScrollBar.Width;

                // This is zero when all rows fit within the control's height.
                ScrollbarMaximumValue = Math.Max(0, TControlsHeightsList.Sum() - Height);
                vScrollBar.Value = Math.Min(ScrollbarCurrentValue, ScrollbarMaximumValue);
                // A WinForms scroll bar can only reach Maximum - LargeChange + 1, so adding
                // LargeChange - 1 makes ScrollbarMaximumValue itself reachable. With LargeChange
                // 60 and range 667, Maximum becomes 726.
                vScrollBar.Maximum = ScrollbarMaximumValue + vScrollBar.LargeChange - 1;
            }
            else
            {
                panelContent.Width = Width;
                panelContent.Height = Height;

                // Not clamped in this branch, so it is negative when all rows fit.
                ScrollbarMaximumValue = TControlsHeightsList.Sum() - Height;

                ScrollContentPanel.Width = panelContent.Width - vScrollBar.Width;
            }

            ScrollContentPanel.Width = panelContent.Width - vScrollBar.Width;

            // ScrollingPanel doubles as the lock object for the show and hide animations.
            lock (ScrollingPanel)
            {
                ScrollingPanel.Width = Width - vScrollBar.Width;
                ScrollingPanel.Height = Height;

                // A positive Top means the overlay is parked below the view, so it is moved to
                // stay just below the new height.
                if (ScrollingPanel.Top > 0)
                {
                    ScrollingPanel.Top = Height;
                }
            }

            ScrollingLabel.Top = Height / 2;
            ScrollingLabel.Left = Width / 2 - ScrollingLabel.Width / 2;
        }

        /// <summary>
        /// Accepts only 0..1 and ignores other values. In buffered mode, 0.5 with a range of 667
        /// sets the bar to Minimum + 333.
        /// </summary>
        public void ScrollToPercentage(double percent)
        {
            if (percent < 0 || percent > 1)
            {
                WriteLine("percent should between 0 and 1");
                return;
            }
            if (BufferedScrollEnabled)
            {
                vScrollBar.Value = vScrollBar.Minimum + (int)(percent * ScrollbarMaximumValue);
            }
            else
            {
                var point = new Point(0, (int)(percent * (ScrollContentPanel.Height - panelContent.Height)));
                panelContent.AutoScrollPosition = point;
            }
        }

        /// <summary>
        /// Out-of-range offsets are clamped to 0..ScrollbarMaximumValue rather than rejected.
        /// </summary>
        public void ScrollToPixelOffset(int pixelOffset)
        {
            if (pixelOffset < vScrollBar.Minimum || pixelOffset > ScrollbarMaximumValue)
            {
                WriteLine(string.Format("pixelOffset (--{0}--) should between vScrollBar.Minimum (--{1}--) Maximum (--{2}--)", pixelOffset, vScrollBar.Minimum, ScrollbarMaximumValue));
                pixelOffset = Math.Max(0, pixelOffset);
                pixelOffset = Math.Min(ScrollbarMaximumValue, pixelOffset);
            }

            // Only the non-buffered branch raises Scroll here; in buffered mode Scroll is raised
            // by VScrollBarValueChanged when it handles the new bar value.
            if (BufferedScrollEnabled)
            {
                vScrollBar.Value = pixelOffset;
            }
            else
            {
                panelContent.AutoScrollPosition = new Point(0, pixelOffset);
                Scroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, pixelOffset, ScrollOrientation.VerticalScroll));
            }
        }

        /// <summary>
        /// Returns the pixel offset of the first row whose data contains the text, suitable for
        /// ScrollToPixelOffset. It returns -1 for null or empty text or when nothing matches.
        /// </summary>
        public int SearchData(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return -1;
            }
            for (var i = 0; i < TDataList.Count; i++)
            {
                var tData = TDataList[i];
                if (!tData.ContainsText(text))
                {
                    continue;
                }
                
                // The offset is the sum of the heights of all earlier rows: heights 40, 50, 60
                // with a match at row 2 give 90.
                return TControlsHeightsList.Take(i).Sum();
            }
            return -1;
        }

        /// <summary>
        /// Re-lays out rows after their content heights change, restacking them without gaps and
        /// refreshing the heights list and scroll range.
        /// </summary>
        public void UpdateTControlsHeight()
        {
            if (BufferedScrollEnabled)
            {
                // Buffered mode updates heights starting at the row at the current offset, because
                // the buffer only covers rows around it.
                var i = GetCurrentPosition(ScrollbarCurrentValue);
                var count = 0;

                foreach (var tControl in TControlsCollection)
                {
                    var height = tControl.GetCalculatedHeight(true);
                    // Controls lying fully above the visible part keep their place and only add
                    // their height to the running total.
                    if (tControl.Top + tControl.Height < -panelContent.Top)
                    {
                        count += height;
                    }
                    else
                    {
                        tControl.Top = count;
                        TControlsHeightsList[i] = height;

                        count += height;
                        i++;
                    }
                }

                panelContent.Height = count;
                RefreshSize(null, null);

                panelContent.Refresh();
            }
            else
            {
                var controls = GetTControls().ToList();

                // Sorted by the controls' IComparable order, not by Top, so the rebuilt heights
                // list follows that order.
                controls.Sort();

                TControlsHeightsList.Clear();
                var height = 0;
                foreach (var control in controls)
                {
                    control.Top = height;
                    height += control.Height;
                    TControlsHeightsList.Add(control.Height);
                }

                ScrollContentPanel.Height = height;
                ScrollbarMaximumValue = height - Height;
                ScrollContentPanel.Refresh();
            }
        }

        protected void FireTControlsTDataChangedEvent()
        {
            TControlsTDataChanged();
        }

        /// <summary>
        /// Returns the index of the first row whose bottom edge is at or past the offset. With
        /// heights 30, 30, 30: offset 45 gives 1, and 0 gives 0. An offset past the end gives the
        /// last index, and an empty list gives -1.
        /// </summary>
        protected int GetCurrentPosition(int scrollBarValue)
        {
            var count = -1;
            var previousHeight = 0;
            foreach (var tHeight in TControlsHeightsList)
            {
                count++;
                previousHeight += tHeight;

                if (previousHeight >= scrollBarValue)
                {
                    break;
                }
            }
            return count;
        }

        /// <summary>
        /// Slides the overlay off from the fully shown position, then parks it below the view.
        /// Large scrolls call this once the deferred refresh has run.
        /// </summary>
        protected void HideScrollingPanel(bool scrollDown)
        {
            var startTime = DateTime.Now;

            lock (ScrollingPanel)
            {
                ScrollingPanel.Top = 0;

                MoveScrollingPanel(scrollDown, HideStep);

                ScrollingPanel.Top = ScrollingPanel.Height;
                ScrollingPanel.Refresh();
            }
            
            WriteLine(string.Format("execution time 3 elpased:{0}", (DateTime.Now - startTime).TotalMilliseconds));
        }

        /// <summary>
        /// Creates controls for the first data items only: Select is lazy, so GetControlFromData is
        /// not called past the break at TotalBufferLength controls in panelContent.
        /// </summary>
        protected void InitializeBufferControls()
        {
            var top = 0;
            foreach (var tControl in TDataList.Select(data => GetControlFromData(data)))
            {
                tControl.Dock = DockStyle.None;
                tControl.Top = top;

                tControl.ControlSelected += ControlSelectedChanged;

                panelContent.Controls.Add(tControl);

                tControl.Refresh();
                top += tControl.Height;

                if (panelContent.Controls.Count == TotalBufferLength)
                {
                    break;
                }
            }

            panelContent.Height = top;
        }

        /// <summary>
        /// Buffered mode only. One wheel notch moves two SmallChange steps (40 px with the
        /// designer's SmallChange of 20), clamped to the range, and is ignored at either end.
        /// </summary>
        protected void OnMouseWheel(object sender, MouseEventArgs args)
        {
            if (BufferedScrollEnabled == false)
            {
                return;
            }

            if (ScrollbarCurrentValue == 0 && args.Delta > 0 || ScrollbarCurrentValue == ScrollbarMaximumValue && args.Delta < 0)
            {
                return;
            }

            vScrollBar.Value = args.Delta > 0
                ? Math.Max(vScrollBar.Minimum, vScrollBar.Value - vScrollBar.SmallChange * 2)
                : Math.Min(ScrollbarMaximumValue, vScrollBar.Value + vScrollBar.SmallChange * 2);

            OnPanelContentScroll(this, new ScrollEventArgs(ScrollEventType.ThumbTrack, vScrollBar.Value));
        }

        /// <summary>
        /// Reports the auto-scroll offset as a positive value, matching ScrollbarCurrentValue.
        /// </summary>
        protected void OnPanelContentOnMouseWheel(object o, MouseEventArgs args)
        {
            OnPanelContentScroll(this, new ScrollEventArgs(ScrollEventType.ThumbTrack, -panelContent.AutoScrollPosition.Y));
        }

        protected void OnPanelContentScroll(object sender, ScrollEventArgs args)
        {
            Scroll(sender, args);
        }

        /// <summary>
        /// DelayedRefresh calls this from a thread-pool thread, so the refresh is marshalled
        /// synchronously to the UI thread when needed.
        /// </summary>
        protected void RefreshTControls()
        {
            if (panelContent.InvokeRequired)
            {
                panelContent.Invoke((MethodInvoker)delegate
                {
                    foreach (var tControl in GetTControls())
                    {
                        tControl.Refresh();
                    }
                });

                return;
            }

            foreach (var tControl in GetTControls())
            {
                tControl.Refresh();
            }
        }

        /// <summary>
        /// Slides the overlay in from below when scrolling down, or from above when scrolling up. A
        /// Top of 0 means it is already shown, so nothing happens.
        /// </summary>
        protected void ShowScrollingPanel(bool scrollDown)
        {
            var startTime = DateTime.Now;
            if (ScrollingPanel.Top == 0)
            {
                return;
            }

            lock (ScrollingPanel)
            {
                ScrollingPanel.Top = scrollDown ? Height : -ScrollingPanel.Height;

                MoveScrollingPanel(scrollDown, ShowStep);

                ScrollingPanel.Top = 0;
                ScrollingPanel.Refresh();
            }
            WriteLine(string.Format("execution time 1 elpased:{0}", (DateTime.Now - startTime).TotalMilliseconds));
        }

        /// <summary>
        /// Turns a bar move into a sequence of small RefreshTBuffer calls, because RefreshTBuffer
        /// throws if one call crosses more than one row.
        /// </summary>
        protected void VScrollBarValueChanged(object sender, EventArgs e)
        {
            WriteLine(string.Empty);
            var currentTime = DateTime.Now;
            WriteLine(string.Format("----VScrollBarValueChanged----time elapsed:{0}", (currentTime - LastScrollTime).TotalMilliseconds));
            WriteLine(string.Empty);
            WriteLine(string.Format("vScrollBar.Value:{0},Max:{1},Distance,Max-Val:{2},ScrollbarMaximumValue:{3},ScrollbarMaximumValue - vScrollBar.Value:{4}",
                vScrollBar.Value, vScrollBar.Maximum, vScrollBar.Maximum - vScrollBar.Value, ScrollbarMaximumValue, ScrollbarMaximumValue - vScrollBar.Value));

            var difference = vScrollBar.Value - PreviousScrollbarValue;
            var scrollDown = difference > 0;
            if (difference == 0)
            {
                WriteLine("0 difference: should not be happening, return");
                return;
            }

            // Ignores a further move past an end that was already reached.
            if (PreviousScrollbarValue == vScrollBar.Minimum && difference < 0 || PreviousScrollbarValue == ScrollbarMaximumValue && difference > 0)
            {
                WriteLine("scrolling out of bounds should return");
                return;
            }


            // Example: moving from 0 to 130 with SmallChange 20 gives 7 steps, six of 20 px and
            // one of 10 px.
            var smallChangeCount = (int)Math.Ceiling((double)Math.Abs(difference) / vScrollBar.SmallChange);

            // Beyond MaximumSmallChangeCount steps the move counts as a large jump. Controls are
            // not refreshed per step, and the overlay covers the rows instead.
            var smallChange = smallChangeCount <= MaximumSmallChangeCount;
            if (smallChangeCount > MaximumSmallChangeCount)
            {
                ShowScrollingPanel(scrollDown);
            }

            var count = 0;
            var previousValue = PreviousScrollbarValue;
            if (difference > 0)
            {
                while (difference > 0)
                {
                    var smallBatch = difference > vScrollBar.SmallChange ? vScrollBar.SmallChange : difference;

                    RefreshTBuffer(previousValue, previousValue + smallBatch, smallChange);
                    count += smallChange ? 1 : 0;
                    difference -= smallBatch;
                    previousValue += smallBatch;
                }
            }
            else
            {
                while (difference < 0)
                {
                    var smallBatch = difference < -vScrollBar.SmallChange ? -vScrollBar.SmallChange : difference;

                    RefreshTBuffer(previousValue, previousValue + smallBatch, smallChange);
                    count += smallChange ? 1 : 0;
                    difference -= smallBatch;
                    previousValue += smallBatch;
                }
            }

            WriteLine(string.Format("executed small change {0} time(s), count:{1}", smallChangeCount, count));
            // Stamping LastScrollTime before queueing makes earlier queued refreshes see a
            // different time and skip themselves.
            if (smallChangeCount > MaximumSmallChangeCount)
            {
                LastScrollTime = DateTime.Now;

                ThreadPool.QueueUserWorkItem(arg => DelayedRefresh(arg, scrollDown), LastScrollTime);
                WriteLine("queued delayed update:" + LastScrollTime.Ticks);
            }

            // Shifting may change which controls are buffered, so the panel height is re-summed
            // from them.
            panelContent.Height = GetTControls().Sum(control => control.Height);

            // Stored only after all steps, so the next change is measured from the final value.
            PreviousScrollbarValue = vScrollBar.Value;

            Scroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, vScrollBar.Value, ScrollOrientation.VerticalScroll));
        }

        /// <summary>
        /// Waits out RefreshTimeoutMilliseconds and proceeds only if its timestamp is still the
        /// latest, so a burst of large scrolls produces a single refresh and hide.
        /// </summary>
        private void DelayedRefresh(object c, bool scrollDown)
        {
            var scrollTime = (DateTime)c;

            WriteLine("delaying update:" + scrollTime.Ticks);
            Thread.Sleep(RefreshTimeoutMilliseconds);

            if (LastScrollTime != scrollTime)
            {
                WriteLine("delaying update not valid, return");
                return;
            }

            WriteLine("3.performing update now");
            RefreshTControls();

            if (ScrollingPanel.InvokeRequired)
            {
                ScrollingPanel.Invoke((MethodInvoker)delegate { HideScrollingPanel(scrollDown); });
                return;
            }

            HideScrollingPanel(scrollDown);
        }

        /// <summary>
        /// Moves the overlay Height / step times, up when scrolling down and down otherwise. With
        /// Height 333 and step 8 that is 41 moves (328 px); callers then snap Top to its final
        /// value.
        /// </summary>
        private void MoveScrollingPanel(bool scrollDown, int step)
        {
            for (var i = 0; i < ScrollingPanel.Height / step; i++)
            {
                ScrollingPanel.Top += scrollDown ? -step : step;
                ScrollingPanel.Refresh();
            }
        }

        /// <summary>
        /// Handles one step of at most SmallChange pixels between two bar values, either sliding
        /// panelContent or shifting the control buffer when a new row is entered.
        /// </summary>
        private void RefreshTBuffer(int oldValue, int newValue, bool refreshRequired)
        {
            if (oldValue == newValue)
            {
                return;
            }

            var newPos = GetCurrentPosition(newValue);
            if (newPos >= TDataList.Count || newPos < 0)
            {
                throw new ArgumentException(string.Format("invalid newPos:--{0}--, TDataList.Count:---{1}---", newPos, TDataList.Count));
            }

            WriteLine(string.Empty);
            WriteLine("newPos:" + newPos);
            var difference = newValue - oldValue;
            // Shifting is allowed only away from the list ends. With 100 items, forward needs
            // newPos in 6..87 and backward in 5..86.
            var canShiftForward = newPos >= 6 && newPos <= TDataList.Count - 6 - 6 - 1;
            var canShiftBackward = newPos >= 5 && newPos <= TDataList.Count - 6 - 6 - 2;

            var rowDistance = Math.Abs(newPos - LastPosition);
            WriteLine("DDD:" + rowDistance);
            if (rowDistance > 1)
            {
                throw new Exception("difference greater than 1:" + rowDistance);
            }

            // When the row is unchanged, or the buffer cannot shift near an end, the panel simply
            // moves opposite to the scroll so the content goes up as the value grows.
            if (rowDistance == 0 || (rowDistance == 1 && ((difference > 0 && !canShiftForward) || (difference < 0 && !canShiftBackward))))
            {
                LastPosition = newPos;
                panelContent.Top -= difference;
                WriteLine(string.Format("panelContent.Top:{0},difference:{1}", panelContent.Top, difference));
                WriteLine("in buffer.. so returning now");
                return;
            }
            WriteLine("before Refresh");

            WriteLine("Previous   controls names:" + TControlsCollection.Select(c => c.Name).Aggregate(string.Empty, (c, d) => c + "--" + d));
            var absoluteDifference = Math.Abs(difference);

            // A non-null result is a control that got new data; it is passed to CheckTControlType
            // and announced through TControlsTDataChanged.
            var changedControl = newPos > LastPosition
                ? ShiftBufferForward(absoluteDifference, newPos, refreshRequired)
                : ShiftBufferBackward(absoluteDifference, newPos, refreshRequired);
            if (changedControl != null)
            {
                CheckTControlType(changedControl);
                FireTControlsTDataChangedEvent();
            }

            LastPosition = newPos;
            WriteLine("after Refresh");
            WriteLine("now   controls names:" + TControlsCollection.Select(c => c.Name).Aggregate(string.Empty, (c, d) => c + "--" + d));

            WriteLine(string.Format("panelContent.Top:{0},difference:{1}", panelContent.Top, difference));
            WriteLine("buffer refreshed..");
            WriteLine(string.Empty);
        }

        /// <summary>
        /// Target of all diagnostic messages. The body is empty, so the text built for it has no
        /// effect on behavior.
        /// </summary>
        private void WriteLine(string text)
        {
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.panelContent = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.LargeChange = 60;
            this.vScrollBar.Location = new System.Drawing.Point(649, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 333);
            this.vScrollBar.SmallChange = 20;
            this.vScrollBar.TabIndex = 0;
            // 
            // panelContent
            // 
            this.panelContent.BackColor = System.Drawing.Color.White;
            this.panelContent.Location = new System.Drawing.Point(0, 0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(646, 333);
            this.panelContent.TabIndex = 1;
            // 
            // TuningsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.vScrollBar);
            this.Name = "TuningsControl";
            this.Size = new System.Drawing.Size(666, 333);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Custom bar that drives buffered scrolling; its value range is kept by RefreshSize.
        /// </summary>
        protected System.Windows.Forms.VScrollBar vScrollBar;
        /// <summary>
        /// Viewport content. In buffered mode it holds the buffer controls and moves via Top;
        /// otherwise it auto-scrolls ScrollContentPanel.
        /// </summary>
        protected System.Windows.Forms.Panel panelContent;

        #endregion

        #region Literals

        #region Buffer Count

        protected const int VisibleBufferLength = 6;

        protected const int HiddenBufferLength = 6;

        /// <summary>
        /// 6 + 6 + 6 = 18 controls at most in the buffer.
        /// </summary>
        protected const int TotalBufferLength = VisibleBufferLength + VisibleBufferLength + HiddenBufferLength;

        #endregion

        #region Delay Shows/Hiding

        /// <summary>
        /// Pixel step per move when sliding the overlay in; hiding uses the larger HideStep, so it
        /// takes half as many moves.
        /// </summary>
        protected const int ShowStep = 8;
        protected const int HideStep = 16;

        #endregion

        /// <summary>
        /// Largest number of SmallChange steps one bar move may take before it counts as a large
        /// jump.
        /// </summary>
        protected readonly int MaximumSmallChangeCount;
        protected readonly Label ScrollingLabel;
        /// <summary>
        /// Overlay shown during large jumps and used as the lock object for its animations. Top 0
        /// means shown, and positive means parked below.
        /// </summary>
        protected readonly Panel ScrollingPanel;

        #endregion

    }
}
