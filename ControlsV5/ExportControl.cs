/*
 * A borderless dialog lets the user choose at most one text export format and at most one audio
 * export format, then hands the choice back through two mode properties. Each format box is a
 * button-style CheckBox tagged with its TextExport or AudioExport value. TextCheck and AudioCheck
 * clear a box's siblings so each row holds zero or one checked box, and ToggleExportBtn greys out
 * Export when both rows are empty. Export raises OnExport, whose handler (attached in the
 * constructor) copies the first checked box of each row into TextExportMode and AudioExportMode.
 * Cancel, Escape and the export icon panel close the dialog with Cancel.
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
    public class ExportControl : Form
    {
        /// <summary>
        /// Background of a checked format box; an unchecked one is white.
        /// </summary>
        private static readonly Color LightGreen = Color.FromArgb(203, 220, 179);
        private static readonly Color ActiveColour = Color.FromArgb(107, 171, 4);
        /// <summary>
        /// ExportBtnClick compares the button's colour with this exact value to decide whether
        /// Export is inactive.
        /// </summary>
        private static readonly Color InactiveColour = Color.FromArgb(182, 182, 182);
         
        /// <summary>
        /// The "none" toggles are not in these lists, so clearing a row never unchecks its toggle,
        /// and the toggles never count as a chosen format.
        /// </summary>
        private readonly List<CheckBox> _audioCheckBoxList = new List<CheckBox>();
        private readonly List<CheckBox> _textCheckBoxList = new List<CheckBox>();

        private IContainer components;
        private Label lblExport;
        private Label lblTextExport;
        private Label lblAudioExport;
        private Button btnExport;
        private Button btnCancel;
        private CheckBox chNoText;
        public CheckBox chPdf;
        public CheckBox chMp3;
        public CheckBox chDoc;
        public CheckBox chTxt;
        public CheckBox chWav;
        public CheckBox chNoAudio;
        public Panel pnlExportBtn;
        private Panel panel1;
        public Panel panel2;

        public event EventHandler OnExport;

        public ExportControl()
        {
            InitializeComponent();

            if (!DesignMode)
            {
                _textCheckBoxList.Add(chPdf);
                _textCheckBoxList.Add(chDoc);
                _textCheckBoxList.Add(chTxt);

                // The Tag carries each box's format, so the export handler reads the choice from
                // whichever box is checked.
                chPdf.Tag = TextExport.Pdf;
                chDoc.Tag = TextExport.Doc;
                chTxt.Tag = TextExport.PlainText;

                _audioCheckBoxList.Add(chMp3);
                _audioCheckBoxList.Add(chWav);

                chMp3.Tag = AudioExport.Audio;
                chWav.Tag = AudioExport.Wav;

                Visible = false;
            }

            // ExportBtnClick is the only place that raises OnExport, and it passes this, so the
            // cast succeeds on that path.
            EventHandler exportHandler = (sender, e) =>
            {
                var form = sender as ExportControl;

                if (form == null)
                {
                    return;
                }

                // List order decides the winner if more than one box were checked: PDF, then Doc,
                // then plain text.
                var checkBox = _textCheckBoxList.FirstOrDefault(box => box.Checked);
                // A box whose Tag is not a TextExport yields None.
                TextExportMode = (checkBox != null && checkBox.Tag is TextExport)
                    ? (TextExport) checkBox.Tag
                    : TextExport.None;

                var audio = _audioCheckBoxList.FirstOrDefault(box => box.Checked);
                AudioExportMode = (audio != null && audio.Tag is AudioExport)
                    ? (AudioExport) audio.Tag
                    : AudioExport.None;

                // This OK is what the caller sees; ExportBtnClick calls Close right after raising
                // the event.
                form.DialogResult = DialogResult.OK;
            };
            // The handler is attached on every construction, so OnExport stays non-null unless a
            // caller removes it, and only then does ExportBtnClick take its Abort branch.
            OnExport += exportHandler;

            // Clicking the export icon panel cancels and closes the dialog.
            pnlExportBtn.Click += CancelClick;
        }

        /// <summary>
        /// Only the export handler writes these, and FormShown resets the boxes but not these
        /// values, so they keep the result of the last export between showings.
        /// </summary>
        public AudioExport AudioExportMode { get; set; }
        public TextExport TextExportMode { get; set; }

        /// <summary>
        /// Runs on every show, not just the first, so each opening starts from PDF plus MP3. The
        /// designer already marks both checked, so CheckedChanged may not fire; that is why their
        /// colours are set directly below.
        /// </summary>
        private void FormShown(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // Select Text & Mp3
                chPdf.Checked = true;
                chMp3.Checked = true;

                ColorCheckbox(chPdf);
                ColorCheckbox(chMp3);
            }
        }

        /// <summary>
        /// Takes object so an event sender can be passed straight in.
        /// </summary>
        private static void ColorCheckbox(object sender)
        {
            // Non-CheckBox senders are ignored.
            if (!(sender is CheckBox)) return;

            var checkBox = sender as CheckBox;
            checkBox.BackColor = checkBox.Checked ? LightGreen : Color.White;
        }

        #region Checkbox click

        /// <summary>
        /// Runs on both check and uncheck. It keeps at most one text format checked: all boxes
        /// except the sender are cleared.
        /// </summary>
        private void TextCheck(object sender, EventArgs e)
        {
            var checkBox = (CheckBox) sender;

            // Removing the sender from a copy leaves the shared row list intact for later handlers
            // and for the export handler.
            var otherBoxes = new List<CheckBox>(_textCheckBoxList.ToArray());
            otherBoxes.Remove(checkBox);
            foreach (var c in otherBoxes)
            {
                // Unhook events so that we don't get a loop of correction
                c.CheckedChanged -= TextCheck;
                // Example: with PDF checked, clicking Doc raises TextCheck(chDoc); chPdf is
                // cleared while detached, so no nested TextCheck runs, and it is whitened here
                // because ColorCheckbox only colours the sender.
                c.Checked = false;
                c.BackColor = Color.White;
                // Re-hook
                c.CheckedChanged += TextCheck;
            }
            // Colours the sender whether it was just checked or unchecked, e.g. white when the
            // user clicks a checked box to clear it.
            ColorCheckbox(sender);
            ToggleExportBtn();
        }

        /// <summary>
        /// Same one-of-a-row rule as TextCheck, applied to the audio row.
        /// </summary>
        private void AudioCheck(object sender, EventArgs e)
        {
            var checkBox = (CheckBox) sender;

            var otherBoxes = new List<CheckBox>(_audioCheckBoxList.ToArray());
            otherBoxes.Remove(checkBox);
            foreach (var c in otherBoxes)
            {
                // Unhook events so that we don't get a loop of correction
                c.CheckedChanged -= AudioCheck;
                c.Checked = false;
                c.BackColor = Color.White;
                // Re-hook
                c.CheckedChanged += AudioCheck;
            }

            ColorCheckbox(sender);
            ToggleExportBtn();
        }

        #endregion

        private void CancelClick(object sender, EventArgs e)
        {
            // Shared by btnCancel and the export icon panel.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// btnExport has DialogResult OK, so the form would close with OK unless DialogResult is
        /// reset to None here.
        /// </summary>
        private void ExportBtnClick(object sender, EventArgs e)
        {
            // The button colour doubles as the enabled flag. ToggleExportBtn keeps colour and
            // Enabled in step.
            if (btnExport.BackColor == InactiveColour)
            {
                // Inactive: nothing is exported and the dialog stays open.
                DialogResult = DialogResult.None;
            }
            else
            {
                if (OnExport != null)
                {
                    OnExport(this, null);
                }
                else
                {
                    // Abort tells the caller that no export handler ran, so the mode properties
                    // were not updated.
                    DialogResult = DialogResult.Abort;
                }
                Close();
            }
        }

        /// <summary>
        /// Runs whenever the "none" toggle flips either way. It clears every audio box, but the
        /// toggle itself keeps its state because it is not in the list.
        /// </summary>
        private void AudioNoneChecked(object sender, EventArgs e)
        {
            // Each cleared box raises AudioCheck in turn, which clears the others again.
            var list = new List<CheckBox>(_audioCheckBoxList.ToArray());
            foreach (var chk in list)
            {
                chk.Checked = false;
            }
            // Recomputed after clearing: if the text row is also empty, Export turns inactive.
            ToggleExportBtn();
        }

        /// <summary>
        /// Mirrors AudioNoneChecked for the text row; checking or unchecking the toggle both clear
        /// every text format.
        /// </summary>
        private void TextNoneChecked(object sender, EventArgs e)
        {
            var list = new List<CheckBox>(_textCheckBoxList.ToArray());
            foreach (var chk in list)
            {
                chk.Checked = false;
            }
            ToggleExportBtn();
        }

        /// <summary>
        /// Export is disabled only when no text and no audio box is checked, for example "none" on
        /// both rows.
        /// </summary>
        private void ToggleExportBtn()
        {
            // Only format boxes are tested. Example: audio "none" plus PDF checked leaves Export
            // enabled; "none" on both rows disables it.
            if (
                _audioCheckBoxList.All(c => c.Checked == false) &&
                _textCheckBoxList.All(c => c.Checked == false))
            {
                btnExport.BackColor = InactiveColour;
                btnExport.Enabled = false;
            }
            else
            {
                btnExport.BackColor = ActiveColour;
                btnExport.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grey panel2 with one pixel of padding around white panel1 draws a thin border on the
        /// borderless form. PDF and MP3 start checked here, CancelButton maps Escape to btnCancel,
        /// format boxes are wired to TextCheck or AudioCheck and the toggles to the none handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new Button();
            this.lblAudioExport = new Label();
            this.lblTextExport = new Label();
            this.lblExport = new Label();
            this.btnCancel = new Button();
            this.chNoAudio = new CheckBox();
            this.chWav = new CheckBox();
            this.chNoText = new CheckBox();
            this.chTxt = new CheckBox();
            this.chDoc = new CheckBox();
            this.chMp3 = new CheckBox();
            this.chPdf = new CheckBox();
            this.pnlExportBtn = new Panel();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.BackColor = Color.FromArgb(107, 171, 4);
            this.btnExport.DialogResult = DialogResult.OK;
            this.btnExport.FlatAppearance.BorderSize = 0;
            this.btnExport.FlatStyle = FlatStyle.Flat;
            this.btnExport.Font = new Font("Segoe UI", 12F);
            this.btnExport.ForeColor = Color.White;
            this.btnExport.Location = new Point(19, 261);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(97, 32);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = Settings.Default.ExportBtn;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new EventHandler(this.ExportBtnClick);
            // 
            // lblAudioExport
            // 
            this.lblAudioExport.AutoSize = true;
            this.lblAudioExport.DataBindings.Add(new Binding("Text", Settings.Default, "lblAudioRecording", true, DataSourceUpdateMode.OnPropertyChanged));
            this.lblAudioExport.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lblAudioExport.Location = new Point(10, 160);
            this.lblAudioExport.Name = "lblAudioExport";
            this.lblAudioExport.Size = new Size(110, 19);
            this.lblAudioExport.TabIndex = 3;
            this.lblAudioExport.Text = Settings.Default.lblAudioRecording;
            // 
            // lblTextExport
            // 
            this.lblTextExport.AutoSize = true;
            this.lblTextExport.DataBindings.Add(new Binding("Text", Settings.Default, "LblTextExport", true, DataSourceUpdateMode.OnPropertyChanged));
            this.lblTextExport.Font = new Font("Segoe UI", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lblTextExport.Location = new Point(10, 55);
            this.lblTextExport.Name = "lblTextExport";
            this.lblTextExport.Size = new Size(99, 19);
            this.lblTextExport.TabIndex = 2;
            this.lblTextExport.Text = Settings.Default.LblTextExport;
            // 
            // lblExport
            // 
            this.lblExport.AutoSize = true;
            this.lblExport.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.lblExport.Location = new Point(54, 21);
            this.lblExport.Name = "lblExport";
            this.lblExport.Size = new Size(110, 21);
            this.lblExport.TabIndex = 1;
            this.lblExport.Text = Settings.Default.ExportCallLabel;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.FromArgb(182, 182, 182);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Segoe UI", 12F);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(132, 261);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(97, 32);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.CancelClick);
            // 
            // chNoAudio
            // 
            this.chNoAudio.Appearance = Appearance.Button;
            this.chNoAudio.BackgroundImage = Resources.None;
            this.chNoAudio.BackgroundImageLayout = ImageLayout.Center;
            this.chNoAudio.FlatAppearance.BorderSize = 0;
            this.chNoAudio.FlatStyle = FlatStyle.Flat;
            this.chNoAudio.Location = new Point(134, 185);
            this.chNoAudio.Name = "chNoAudio";
            this.chNoAudio.Size = new Size(54, 64);
            this.chNoAudio.TabIndex = 13;
            this.chNoAudio.UseVisualStyleBackColor = true;
            this.chNoAudio.CheckedChanged += new EventHandler(this.AudioNoneChecked);
            // 
            // chWav
            // 
            this.chWav.Appearance = Appearance.Button;
            this.chWav.BackgroundImage = Resources.Wav;
            this.chWav.BackgroundImageLayout = ImageLayout.Center;
            this.chWav.FlatAppearance.BorderSize = 0;
            this.chWav.FlatStyle = FlatStyle.Flat;
            this.chWav.Location = new Point(74, 185);
            this.chWav.Name = "chWav";
            this.chWav.Size = new Size(54, 64);
            this.chWav.TabIndex = 12;
            this.chWav.UseVisualStyleBackColor = true;
            this.chWav.CheckedChanged += new EventHandler(this.AudioCheck);
            // 
            // chNoText
            // 
            this.chNoText.Appearance = Appearance.Button;
            this.chNoText.BackgroundImage = Resources.None;
            this.chNoText.BackgroundImageLayout = ImageLayout.Center;
            this.chNoText.FlatAppearance.BorderSize = 0;
            this.chNoText.FlatStyle = FlatStyle.Flat;
            this.chNoText.Location = new Point(192, 82);
            this.chNoText.Name = "chNoText";
            this.chNoText.Size = new Size(54, 64);
            this.chNoText.TabIndex = 11;
            this.chNoText.UseVisualStyleBackColor = true;
            this.chNoText.CheckedChanged += new EventHandler(this.TextNoneChecked);
            // 
            // chTxt
            // 
            this.chTxt.Appearance = Appearance.Button;
            this.chTxt.BackgroundImage = Resources.Txt;
            this.chTxt.BackgroundImageLayout = ImageLayout.Center;
            this.chTxt.FlatAppearance.BorderSize = 0;
            this.chTxt.FlatStyle = FlatStyle.Flat;
            this.chTxt.Location = new Point(134, 82);
            this.chTxt.Name = "chTxt";
            this.chTxt.Size = new Size(54, 64);
            this.chTxt.TabIndex = 10;
            this.chTxt.UseVisualStyleBackColor = true;
            this.chTxt.CheckedChanged += new EventHandler(this.TextCheck);
            // 
            // chDoc
            // 
            this.chDoc.Appearance = Appearance.Button;
            this.chDoc.BackgroundImage = Resources.Doc;
            this.chDoc.BackgroundImageLayout = ImageLayout.Center;
            this.chDoc.FlatAppearance.BorderSize = 0;
            this.chDoc.FlatStyle = FlatStyle.Flat;
            this.chDoc.Location = new Point(74, 82);
            this.chDoc.Name = "chDoc";
            this.chDoc.Size = new Size(54, 64);
            this.chDoc.TabIndex = 9;
            this.chDoc.UseVisualStyleBackColor = true;
            this.chDoc.CheckedChanged += new EventHandler(this.TextCheck);
            // 
            // chMp3
            // 
            this.chMp3.Appearance = Appearance.Button;
            this.chMp3.BackgroundImage = Resources.Mp3;
            this.chMp3.BackgroundImageLayout = ImageLayout.Center;
            this.chMp3.Checked = true;
            this.chMp3.CheckState = CheckState.Checked;
            this.chMp3.FlatAppearance.BorderSize = 0;
            this.chMp3.FlatStyle = FlatStyle.Flat;
            this.chMp3.Location = new Point(14, 185);
            this.chMp3.Name = "chMp3";
            this.chMp3.Size = new Size(54, 64);
            this.chMp3.TabIndex = 8;
            this.chMp3.UseVisualStyleBackColor = true;
            this.chMp3.CheckedChanged += new EventHandler(this.AudioCheck);
            // 
            // chPdf
            // 
            this.chPdf.Appearance = Appearance.Button;
            this.chPdf.BackgroundImage = Resources.Pdf;
            this.chPdf.BackgroundImageLayout = ImageLayout.Center;
            this.chPdf.Checked = true;
            this.chPdf.CheckState = CheckState.Checked;
            this.chPdf.FlatAppearance.BorderSize = 0;
            this.chPdf.FlatStyle = FlatStyle.Flat;
            this.chPdf.Location = new Point(14, 82);
            this.chPdf.Name = "chPdf";
            this.chPdf.Size = new Size(54, 64);
            this.chPdf.TabIndex = 7;
            this.chPdf.UseVisualStyleBackColor = true;
            this.chPdf.CheckedChanged += new EventHandler(this.TextCheck);
            // 
            // pnlExportBtn
            // 
            this.pnlExportBtn.BackColor = Color.FromArgb(32, 128, 222);
            this.pnlExportBtn.BackgroundImage = Resources.Export;
            this.pnlExportBtn.BackgroundImageLayout = ImageLayout.Center;
            this.pnlExportBtn.Location = new Point(14, 15);
            this.pnlExportBtn.Name = "pnlExportBtn";
            this.pnlExportBtn.Size = new Size(33, 30);
            this.pnlExportBtn.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.pnlExportBtn);
            this.panel1.Controls.Add(this.chNoAudio);
            this.panel1.Controls.Add(this.lblExport);
            this.panel1.Controls.Add(this.chWav);
            this.panel1.Controls.Add(this.lblTextExport);
            this.panel1.Controls.Add(this.chNoText);
            this.panel1.Controls.Add(this.lblAudioExport);
            this.panel1.Controls.Add(this.chTxt);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.chDoc);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.chMp3);
            this.panel1.Controls.Add(this.chPdf);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(248, 298);
            this.panel1.TabIndex = 14;
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.FromArgb(200, 202, 203);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new Padding(1);
            this.panel2.Size = new Size(250, 300);
            this.panel2.TabIndex = 15;
            // 
            // ExportControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(250, 300);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportControl";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Shown += new EventHandler(this.FormShown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
