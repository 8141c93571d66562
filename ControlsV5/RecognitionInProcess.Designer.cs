namespace ControlsV5
{
    partial class RecognitionInProcess
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlPercents = new System.Windows.Forms.Panel();
            this.pnlUnActive = new System.Windows.Forms.Panel();
            this.pnlActive = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbPhoneName = new System.Windows.Forms.Label();
            this.tmr = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlImageContainer.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlPercents.SuspendLayout();
            this.SuspendLayout();
            // 
            // bot
            // 
            this.bot.Size = new System.Drawing.Size(280, 1);
            // 
            // pnlUserPix
            // 
            this.pnlUserPix.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            // 
            // pnlContainer
            // 
            this.pnlContainer.BackColor = System.Drawing.Color.FromArgb(235, 237, 238);
            this.pnlContainer.Controls.Add(this.pnlPercents);
            this.pnlContainer.Location = new System.Drawing.Point(50, 36);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(203, 11);
            this.pnlContainer.TabIndex = 0;
            this.pnlContainer.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            // 
            // pnlPercents
            // 
            this.pnlPercents.BackgroundImage = global::ControlsV5.Properties.Resources.progressBarBg;
            this.pnlPercents.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnlPercents.Controls.Add(this.pnlUnActive);
            this.pnlPercents.Controls.Add(this.pnlActive);
            this.pnlPercents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPercents.Location = new System.Drawing.Point(0, 0);
            this.pnlPercents.Name = "pnlPercents";
            this.pnlPercents.Size = new System.Drawing.Size(203, 11);
            this.pnlPercents.TabIndex = 0;
            this.pnlPercents.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            this.pnlPercents.MouseLeave += new System.EventHandler(this.RecognitionInProcess_MouseLeave);
            // 
            // pnlUnActive
            // 
            this.pnlUnActive.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pnlUnActive.BackgroundImage = global::ControlsV5.Properties.Resources.progressLineRight2;
            this.pnlUnActive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pnlUnActive.Location = new System.Drawing.Point(197, 0);
            this.pnlUnActive.Name = "pnlUnActive";
            this.pnlUnActive.Size = new System.Drawing.Size(6, 11);
            this.pnlUnActive.TabIndex = 1;
            // 
            // pnlActive
            // 
            this.pnlActive.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pnlActive.BackColor = System.Drawing.Color.FromArgb(181, 181, 181);
            this.pnlActive.Location = new System.Drawing.Point(170, 0);
            this.pnlActive.Name = "pnlActive";
            this.pnlActive.Size = new System.Drawing.Size(10, 11);
            this.pnlActive.TabIndex = 0;
            this.pnlActive.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = global::ControlsV5.Properties.Resources.delete16x16;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(235, 237, 238);
            this.btnCancel.Location = new System.Drawing.Point(258, 33);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(16, 16);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.TabStop = false;
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbPhoneName
            // 
            this.lbPhoneName.BackColor = System.Drawing.Color.Transparent;
            this.lbPhoneName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.lbPhoneName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lbPhoneName.Location = new System.Drawing.Point(46, 15);
            this.lbPhoneName.Name = "lbPhoneName";
            this.lbPhoneName.Size = new System.Drawing.Size(226, 18);
            this.lbPhoneName.TabIndex = 4;
            this.lbPhoneName.Text = global::ControlsV5.Properties.Settings.Default.RecognizingText;
            this.lbPhoneName.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            // 
            // tmr
            // 
            this.tmr.Interval = 300;
            this.tmr.Tick += new System.EventHandler(this.Update);
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.FromArgb(235, 237, 238);
            this.toolTip1.ForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // RecognitionInProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(235, 237, 238);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lbPhoneName);
            this.Controls.Add(this.pnlContainer);
            this.Name = "RecognitionInProcess";
            this.MouseEnter += new System.EventHandler(this.RecognitionInProcess_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.RecognitionInProcess_MouseLeave);
            this.Controls.SetChildIndex(this.pnlImageContainer, 0);
            this.Controls.SetChildIndex(this.bot, 0);
            this.Controls.SetChildIndex(this.pnlContainer, 0);
            this.Controls.SetChildIndex(this.lbPhoneName, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.pnlImageContainer.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlPercents.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlContainer;
        private System.Windows.Forms.Panel pnlPercents;
        private System.Windows.Forms.Panel pnlUnActive;
        private System.Windows.Forms.Panel pnlActive;
        private System.Windows.Forms.Label lbPhoneName;
        private System.Windows.Forms.Timer tmr;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
