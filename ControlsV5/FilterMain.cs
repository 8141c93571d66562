/*
 * Builds a filter bar of three toggle-style check boxes below a one-pixel division line, with the
 * label and button texts read from application settings. All three buttons share one
 * CheckedChanged handler that recolours the changed button's background and border. The check
 * boxes are public fields, so a host can read their state or subscribe to them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    /// <summary>
    /// Toggle buttons for filtering by date, contact or tag. The tag button starts hidden and
    /// disabled.
    /// </summary>
    public class FilterMain : UserControl
    {
        private readonly Color _unCheckedMainFilterBtnColor = Color.FromArgb(197, 197, 197);
        private readonly Color _checkedMainFilterBtnColor = Color.FromArgb(107, 171, 4);
        private IContainer components;
        private Panel panel1;
        private Label filterLabel;
        public CheckBox checkBoxDate;
        public CheckBox checkBoxTag;
        public CheckBox checkBoxContact;
        private Panel panelDivisionLine;

        public FilterMain()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shared by all three buttons. A checked button turns grey (197,197,197) and an unchecked
        /// one green (107,171,4), border included. This matches the CheckedBackColor and starting
        /// colours set in InitializeComponent.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox != null && checkBox.Checked)
            {
                checkBox.BackColor = _unCheckedMainFilterBtnColor;
                checkBox.FlatAppearance.BorderColor = _unCheckedMainFilterBtnColor;
            }
            else
            {
                checkBox.BackColor = _checkedMainFilterBtnColor;
                checkBox.FlatAppearance.BorderColor = _checkedMainFilterBtnColor;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// panel1 is docked to the bottom inside the control's 5-pixel padding, so the 70-pixel
        /// panel spans y 7 to 77 of the 82-pixel height. This leaves the division line at y 0
        /// uncovered above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.checkBoxTag = new CheckBox();
            this.checkBoxContact = new CheckBox();
            this.checkBoxDate = new CheckBox();
            this.filterLabel = new Label();
            this.panelDivisionLine = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.checkBoxTag);
            this.panel1.Controls.Add(this.checkBoxContact);
            this.panel1.Controls.Add(this.checkBoxDate);
            this.panel1.Controls.Add(this.filterLabel);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(300, 70);
            this.panel1.TabIndex = 0;
            this.checkBoxTag.Appearance = Appearance.Button;
            this.checkBoxTag.BackColor = Color.FromArgb(107, 171, 4);
            this.checkBoxTag.Enabled = false;
            this.checkBoxTag.FlatAppearance.BorderColor = Color.FromArgb(107, 171, 4);
            this.checkBoxTag.FlatAppearance.CheckedBackColor = Color.FromArgb(197, 197, 197);
            this.checkBoxTag.FlatStyle = FlatStyle.Flat;
            this.checkBoxTag.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.checkBoxTag.ForeColor = Color.White;
            this.checkBoxTag.Image = Properties.Resources.tagsIcon;
            this.checkBoxTag.Location = new Point(223, 27);
            this.checkBoxTag.Name = "checkBoxTag";
            this.checkBoxTag.Size = new Size(57, 30);
            this.checkBoxTag.TabIndex = 5;
            this.checkBoxTag.TextAlign = ContentAlignment.MiddleCenter;
            this.checkBoxTag.UseVisualStyleBackColor = false;
            this.checkBoxTag.Visible = false;
            this.checkBoxTag.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxContact.Appearance = Appearance.Button;
            this.checkBoxContact.BackColor = Color.FromArgb(107, 171, 4);
            this.checkBoxContact.FlatAppearance.BorderColor = Color.FromArgb(107, 171, 4);
            this.checkBoxContact.FlatAppearance.CheckedBackColor = Color.FromArgb(197, 197, 197);
            this.checkBoxContact.FlatStyle = FlatStyle.Flat;
            this.checkBoxContact.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.checkBoxContact.ForeColor = Color.White;
            this.checkBoxContact.Location = new Point(103, 27);
            this.checkBoxContact.Name = "checkBoxContact";
            this.checkBoxContact.Size = new Size(110, 30);
            this.checkBoxContact.TabIndex = 4;
            this.checkBoxContact.Text = Properties.Settings.Default.ContactFilter;
            this.checkBoxContact.TextAlign = ContentAlignment.MiddleCenter;
            this.checkBoxContact.UseVisualStyleBackColor = false;
            this.checkBoxContact.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
            this.checkBoxDate.Appearance = Appearance.Button;
            this.checkBoxDate.BackColor = Color.FromArgb(107, 171, 4);
            this.checkBoxDate.FlatAppearance.BorderColor = Color.FromArgb(107, 171, 4);
            this.checkBoxDate.FlatAppearance.CheckedBackColor = Color.FromArgb(197, 197, 197);
            this.checkBoxDate.FlatStyle = FlatStyle.Flat;
            this.checkBoxDate.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)204);
            this.checkBoxDate.ForeColor = Color.White;
            this.checkBoxDate.Location = new Point(11, 27);
            this.checkBoxDate.Name = "checkBoxDate";
            this.checkBoxDate.Size = new Size(83, 30);
            this.checkBoxDate.TabIndex = 3;
            this.checkBoxDate.Text = Properties.Settings.Default.DateFilter;
            this.checkBoxDate.TextAlign = ContentAlignment.MiddleCenter;
            this.checkBoxDate.UseVisualStyleBackColor = false;
            this.checkBoxDate.CheckedChanged += new EventHandler(this.CheckBox_CheckedChanged);
            this.filterLabel.AutoSize = true;
            this.filterLabel.Font = new Font("Microsoft Sans Serif", 12f);
            this.filterLabel.ForeColor = Color.FromArgb(51, 51, 51);
            this.filterLabel.Location = new Point(7, 3);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new Size(66, 21);
            this.filterLabel.TabIndex = 1;
            this.filterLabel.Text = Properties.Settings.Default.FilterText;
            this.panelDivisionLine.BackColor = Color.FromArgb(224, 224, 224);
            this.panelDivisionLine.Location = new Point(0, 0);
            this.panelDivisionLine.Name = "panelDivisionLine";
            this.panelDivisionLine.Size = new Size(300, 1);
            this.panelDivisionLine.TabIndex = 1;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 249, 249);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelDivisionLine);
            this.DoubleBuffered = true;
            this.Name = "FilterMain";
            this.Padding = new Padding(0, 5, 0, 5);
            this.Size = new Size(300, 82);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
