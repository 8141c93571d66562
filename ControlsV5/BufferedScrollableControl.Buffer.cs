using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Eleven.Common.BufferedInterfaces;

namespace ControlsV5
{
    /// <summary>
    /// Set-up, buffer shifting and selection. With TotalBufferLength rows or more the list is
    /// buffered: panelContent holds TotalBufferLength row controls, the scrollbar drives it and the
    /// rows take the next data as they scroll out. With fewer, every row is a control of
    /// ScrollContentPanel inside the auto-scrolling panelContent.
    /// </summary>
    public partial class BufferedScrollableControl<TData, TControl>
    {
        public BufferedScrollableControl(IEnumerable<TData> tDataEnumerable, Func<TData, TControl> getControlFromData,
            int? width = null, int? height = null, Color? backgroundColor = null)
        {
            InitializeComponent();

            MaximumSmallChangeCount = 3;
            ScrollingLabel = new Label { AutoSize = true, BackColor = Color.Transparent, ForeColor = Color.Gray, Text = "..." };
            ScrollingPanel = new Panel { BackColor = Color.White };
            ScrollingPanel.Controls.Add(ScrollingLabel);
            Controls.Add(ScrollingPanel);
            ScrollingPanel.BringToFront();

            if (width.HasValue)
                Width = width.Value;
            if (height.HasValue)
                Height = height.Value;
            if (backgroundColor.HasValue)
                BackColor = panelContent.BackColor = backgroundColor.Value;
            ScrollingPanel.Top = Height;

            GetControlFromData = getControlFromData;
            TDataList = tDataEnumerable.ToList();
            TControlsHeightsList = new List<int>();
            ScrollContentPanel = new Panel { BackColor = panelContent.BackColor, Width = Width - vScrollBar.Width };
            BufferedScrollEnabled = TDataList.Count >= TotalBufferLength;

            if (BufferedScrollEnabled)
            {
                foreach (TData data in TDataList)
                {
                    using (TControl tControl = getControlFromData(data))
                        TControlsHeightsList.Add(tControl.Height);
                }
                panelContent.Width = Width - vScrollBar.Width;
                InitializeBufferControls();
                ScrollbarMaximumValue = Math.Max(0, TControlsHeightsList.Sum() - Height);
                vScrollBar.Minimum = 0;
                vScrollBar.Maximum = ScrollbarMaximumValue + vScrollBar.LargeChange - 1;
                vScrollBar.Value = 0;
                vScrollBar.ValueChanged += VScrollBarValueChanged;
                MouseWheel += OnMouseWheel;
            }
            else
            {
                vScrollBar.Visible = false;
                panelContent.AutoScroll = true;
                panelContent.Scroll += OnPanelContentScroll;
                panelContent.MouseWheel += OnPanelContentOnMouseWheel;
                ScrollContentPanel.Parent = panelContent;
                int top = 0;
                foreach (TControl tControl in TDataList.Select(getControlFromData))
                {
                    tControl.Dock = DockStyle.None;
                    tControl.Top = top;
                    tControl.ControlSelected += ControlSelectedChanged;
                    ScrollContentPanel.Controls.Add(tControl);
                    top += tControl.Height;
                    TControlsHeightsList.Add(tControl.Height);
                }
                ScrollContentPanel.Height = top;
            }

            Resize += RefreshSize;
            RefreshSize(this, EventArgs.Empty);
        }

        /// <summary>
        /// Unselects every row control.
        /// </summary>
        public virtual void UnselectAll()
        {
            foreach (TControl tControl in GetTControls().Where(tControl => tControl.Selected).ToList())
            {
                tControl.Selected = false;
            }
        }

        /// <summary>
        /// Scrolls the data's row to the top (as far as the list allows) and selects it alone.
        /// False when the data is not in the list or no row shows it.
        /// </summary>
        public bool SelectAndScrollIntoView(TData data)
        {
            int index = TDataList.IndexOf(data);
            if (index == -1)
                return false;

            ScrollToPixelOffset(Math.Max(0, Math.Min(TControlsHeightsList.Take(index).Sum(), ScrollbarMaximumValue)));
            TControl tControl = GetTControls().FirstOrDefault(control => data.Equals(control.GetData()));
            if (tControl == null)
                return false;

            UnselectAll();
            tControl.Selected = true;
            return true;
        }

        /// <summary>
        /// A row was selected: the other rows are unselected.
        /// </summary>
        protected void ControlSelectedChanged(object sender, EventArgs e)
        {
            foreach (TControl tControl in GetTControls().Where(tControl => tControl != sender && tControl.Selected).ToList())
            {
                tControl.Selected = false;
            }
        }

        /// <summary>
        /// The view's top row moved one down: the buffer's top row control takes the data after
        /// the buffer's end and goes to the bottom. Returns that control.
        /// </summary>
        protected TControl ShiftBufferForward(int absoluteDifference, int newPos, bool refreshRequired)
        {
            List<TControl> tControls = TControlsCollection.ToList();
            int start = BufferStart(newPos);
            TControl moved = tControls[0];
            tControls.RemoveAt(0);
            tControls.Add(moved);
            moved.SetData(TDataList[start + TotalBufferLength - 1], refreshRequired);
            panelContent.Top += TControlsHeightsList[start - 1] - absoluteDifference;
            LayOut(tControls, start, refreshRequired);
            return moved;
        }

        /// <summary>
        /// The view's top row moved one up: the buffer's bottom row control takes the data before
        /// the buffer's start and goes to the top. Returns that control.
        /// </summary>
        protected TControl ShiftBufferBackward(int absoluteDifference, int newPos, bool refreshRequired)
        {
            List<TControl> tControls = TControlsCollection.ToList();
            int start = BufferStart(newPos);
            TControl moved = tControls[tControls.Count - 1];
            tControls.RemoveAt(tControls.Count - 1);
            tControls.Insert(0, moved);
            moved.SetData(TDataList[start], refreshRequired);
            panelContent.Top -= TControlsHeightsList[start] - absoluteDifference;
            LayOut(tControls, start, refreshRequired);
            return moved;
        }

        /// <summary>
        /// The data index of the buffer's first row when the view's top row is at position.
        /// </summary>
        private int BufferStart(int position)
        {
            return Math.Max(0, Math.Min(position - VisibleBufferLength + 1, TDataList.Count - TotalBufferLength));
        }

        private void LayOut(List<TControl> tControls, int start, bool refreshRequired)
        {
            int top = 0;
            for (int i = 0; i < tControls.Count; i++)
            {
                tControls[i].Top = top;
                top += TControlsHeightsList[start + i];
                if (refreshRequired)
                    tControls[i].Refresh();
            }
        }
    }
}
