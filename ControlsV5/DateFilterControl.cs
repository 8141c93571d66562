/*
 * A WinForms user control that lets the user pick a start and end date, keeps the end from falling
 * before the start, and raises DateFilterChanged when either changes. Picker edits flow through
 * the two ValueChanged handlers into the StartDate and EndDate properties. Code sets dates through
 * SetStartEndDates, which raises the settingDates flag so those handlers stay silent. The close
 * button puts the default dates back into the properties, and VisibleChanged copies the properties
 * back into the pickers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    public class DateFilterControl : UserControl
    {
        /// <summary>
        /// True only inside SetStartEndDates, so the ValueChanged and VisibleChanged handlers
        /// return early and raise no DateFilterChanged.
        /// </summary>
        private bool settingDates = false;
        private IContainer components;
        private Label dateRangeLabel;
        private DateTimePicker endDatePicker;
        private DateTimePicker startDatePicker;
        private Button selectionCancelBtn;
        private Panel topPanel;
        private Panel buttonPanel;
        private Panel topLine;

        public event EventHandler DateFilterChanged;

        public event EventHandler HideClick;

        public DateTime EndDate { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Clamps each date into its picker's range, drops the time of day, then lifts the end to
        /// the start. For example, a start on the 5th and an end on the 2nd leave both on the 5th.
        /// </summary>
        public void SetStartEndDates(DateTime startDate, DateTime endDate)
        {
            settingDates = true;
            if (startDate < startDatePicker.MinDate)
                startDate = startDatePicker.MinDate.Date;
            if (startDate > startDatePicker.MaxDate)
                startDate = startDatePicker.MaxDate.Date;
            if (endDate < endDatePicker.MinDate)
                endDate = endDatePicker.MinDate.Date;
            if (endDate > endDatePicker.MaxDate)
                endDate = endDatePicker.MaxDate.Date;
            startDate = startDate.Date;
            endDate = endDate.Date;
            startDatePicker.Value = startDate;
            StartDate = startDate;
            if (endDate < startDate)
                endDate = startDate;
            endDatePicker.Value = endDate;
            EndDate = endDate;
            settingDates = false;
        }

        public DateFilterControl()
        {
            this.InitializeComponent();
            // Widens both pickers to the full DateTimePicker range, so Reset's MinValue and
            // MaxValue clamp to those limits.
            endDatePicker.MaxDate = DateTimePicker.MaximumDateTime;
            endDatePicker.MinDate = DateTimePicker.MinimumDateTime;
            startDatePicker.MaxDate = DateTimePicker.MaximumDateTime;
            startDatePicker.MinDate = DateTimePicker.MinimumDateTime;
        }

        /// <summary>
        /// A HideClick subscriber replaces self-hiding. The defaults go only into the properties;
        /// the pickers take them on a later VisibleChanged.
        /// </summary>
        public void BtnClose_Click(object sender, EventArgs e)
        {
            if (HideClick != null)
                HideClick(sender, e);
            else
                this.Hide();
            StartDate = DefaultStartDate;
            EndDate = DefaultEndDate;
            if (DateFilterChanged == null)
                return;
            DateFilterChanged(this, e);
        }

        private void endDatePicker_ValueChanged(object sender, EventArgs e)
        {
            if (settingDates)
                return;
            // Pulls the end picker up to the start rather than rejecting the edit.
            if (endDatePicker.Value < startDatePicker.Value)
                endDatePicker.Value = startDatePicker.Value;
            EndDate = endDatePicker.Value;
            if (DateFilterChanged == null)
                return;
            DateFilterChanged(this, e);
        }

        private void startDatePicker_ValueChanged(object sender, EventArgs e)
        {
            if (settingDates)
                return;
            // Pushing the end forward raises endDatePicker_ValueChanged, which reports a change as
            // well, so StartDate is set first.
            StartDate = startDatePicker.Value;
            if (startDatePicker.Value > endDatePicker.Value)
                endDatePicker.Value = startDatePicker.Value;
            if (DateFilterChanged == null)
                return;
            DateFilterChanged(this, e);
        }

        private void DateFilterControl_VisibleChanged(object sender, EventArgs e)
        {
            if (settingDates)
                return;
            // DateTime.MinValue, the value of a property never set, is treated as no date and left
            // out of the picker.
            if (StartDate != DateTime.MinValue)
                startDatePicker.Value = StartDate;
            if (EndDate == DateTime.MinValue)
                return;
            endDatePicker.Value = EndDate;
        }

        public void Reset()
        {
            SetStartEndDates(DateTime.MinValue, DateTime.MaxValue);
        }

        /// <summary>
        /// These defaults are read only by the close button.
        /// </summary>
        public void SetDefaultStartEndDates(DateTime startDate, DateTime endDate)
        {
            DefaultStartDate = startDate;
            DefaultEndDate = endDate;
        }

        public DateTime DefaultStartDate { get; set; }

        public DateTime DefaultEndDate { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dateRangeLabel = new Label();
            this.startDatePicker = new DateTimePicker();
            this.endDatePicker = new DateTimePicker();
            this.selectionCancelBtn = new Button();
            this.topPanel = new Panel();
            this.buttonPanel = new Panel();
            this.topLine = new Panel();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            this.dateRangeLabel.AutoSize = true;
            this.dateRangeLabel.Font = new Font("Microsoft Sans Serif", 10f);
            this.dateRangeLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.dateRangeLabel.Location = new Point(5, 11);
            this.dateRangeLabel.Name = "dateRangeLabel";
            this.dateRangeLabel.Size = new Size(77, 19);
            this.dateRangeLabel.TabIndex = 0;
            this.dateRangeLabel.Text = Properties.Settings.Default.DateRangeLbl;
            this.startDatePicker.CalendarForeColor = Color.FromArgb(51, 51, 51);
            this.startDatePicker.CalendarTitleForeColor = Color.FromArgb(51, 51, 51);
            this.startDatePicker.CustomFormat = "d";
            this.startDatePicker.Font = new Font("Microsoft Sans Serif", 10f);
            this.startDatePicker.Format = DateTimePickerFormat.Short;
            this.startDatePicker.Location = new Point(10, 36);
            this.startDatePicker.Name = "CreatedOnDateTimePicker1";
            this.startDatePicker.Size = new Size(96, 25);
            this.startDatePicker.TabIndex = 1;
            this.startDatePicker.Value = new DateTime(2014, 4, 14, 11, 44, 2, 0);
            this.startDatePicker.ValueChanged += this.startDatePicker_ValueChanged;
            this.endDatePicker.CalendarForeColor = Color.FromArgb(51, 51, 51);
            this.endDatePicker.CalendarTitleForeColor = Color.FromArgb(51, 51, 51);
            this.endDatePicker.CustomFormat = "d";
            this.endDatePicker.Font = new Font("Microsoft Sans Serif", 10f);
            this.endDatePicker.Format = DateTimePickerFormat.Short;
            this.endDatePicker.Location = new Point(142, 37);
            this.endDatePicker.Name = "CreatedOnDateTimePicker2";
            this.endDatePicker.Size = new Size(96, 25);
            this.endDatePicker.TabIndex = 2;
            this.endDatePicker.Value = new DateTime(2014, 4, 14, 11, 44, 2, 0);
            this.endDatePicker.ValueChanged += new EventHandler(this.endDatePicker_ValueChanged);
            this.selectionCancelBtn.BackColor = Color.FromArgb(241, 67, 38);
            this.selectionCancelBtn.BackgroundImage = Properties.Resources.closeIcon;
            this.selectionCancelBtn.BackgroundImageLayout = ImageLayout.Center;
            this.selectionCancelBtn.FlatAppearance.BorderColor = Color.FromArgb(224, 224, 224);
            this.selectionCancelBtn.FlatStyle = FlatStyle.Flat;
            this.selectionCancelBtn.Location = new Point(252, 35);
            this.selectionCancelBtn.Name = "selectionCancelBtn";
            this.selectionCancelBtn.Size = new Size(31, 31);
            this.selectionCancelBtn.TabIndex = 3;
            this.selectionCancelBtn.UseVisualStyleBackColor = false;
            this.selectionCancelBtn.Click += new EventHandler(this.BtnClose_Click);
            this.buttonPanel.Controls.Add(this.topPanel);
            this.buttonPanel.Location = new Point(115, 34);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new Size(25, 25);
            this.buttonPanel.TabIndex = 4;
            this.topPanel.BackColor = Color.FromArgb(51, 51, 51);
            this.topPanel.Location = new Point(4, 15);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new Size(14, 2);
            this.topPanel.TabIndex = 0;
            this.topLine.BackColor = Color.FromArgb(224, 224, 224);
            this.topLine.Location = new Point(0, 0);
            this.topLine.Name = "topLine";
            this.topLine.Size = new Size(300, 1);
            this.topLine.TabIndex = 5;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 249, 249);
            this.Controls.Add(topLine);
            this.Controls.Add(buttonPanel);
            this.Controls.Add(selectionCancelBtn);
            this.Controls.Add(endDatePicker);
            this.Controls.Add(startDatePicker);
            this.Controls.Add(dateRangeLabel);
            this.DoubleBuffered = true;
            this.Name = "DateFilterControl";
            this.Size = new Size(300, 82);
            this.VisibleChanged += new EventHandler(DateFilterControl_VisibleChanged);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
