using System.Windows.Forms;

namespace ControlsV5
{
    partial class RemoveUserFromList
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
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelFullName = new System.Windows.Forms.Label();
            this.labelCyvotraName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonRemove
            // 
            this.buttonRemove.BackgroundImage = Properties.Resources.uparrow25x25;
            this.buttonRemove.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonRemove.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonRemove.FlatAppearance.BorderSize = 0;
            this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonRemove.Location = new System.Drawing.Point(0, 0);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(25, 25);
            this.buttonRemove.TabIndex = 0;
            this.buttonRemove.UseVisualStyleBackColor = true;
            // 
            // labelFullName
            // 
            this.labelFullName.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelFullName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labelFullName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelFullName.Location = new System.Drawing.Point(25, 0);
            this.labelFullName.Margin = new System.Windows.Forms.Padding(0);
            this.labelFullName.Name = "labelFullName";
            this.labelFullName.Size = new System.Drawing.Size(79, 25);
            this.labelFullName.TabIndex = 1;
            this.labelFullName.Text = "ListedUser";
            this.labelFullName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelFullName.TextChanged += new System.EventHandler(this.NameLabel_TextChanged);
            // 
            // labelCyvotraName
            // 
            this.labelCyvotraName.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCyvotraName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.labelCyvotraName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(177)))), ((int)(((byte)(177)))), ((int)(((byte)(177)))));
            this.labelCyvotraName.Location = new System.Drawing.Point(104, 0);
            this.labelCyvotraName.Margin = new System.Windows.Forms.Padding(0);
            this.labelCyvotraName.Name = "labelCyvotraName";
            this.labelCyvotraName.Size = new System.Drawing.Size(110, 25);
            this.labelCyvotraName.TabIndex = 2;
            this.labelCyvotraName.Text = "|| USERNAME";
            this.labelCyvotraName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCyvotraName.TextChanged += new System.EventHandler(this.NameLabel_TextChanged);
            // 
            // RemoveUserFromList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelCyvotraName);
            this.Controls.Add(this.labelFullName);
            this.Controls.Add(this.buttonRemove);
            this.DoubleBuffered = true;
            this.Name = "RemoveUserFromList";
            this.Size = new System.Drawing.Size(310, 25);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Label labelFullName;
        public System.Windows.Forms.Label labelCyvotraName;
        public System.Windows.Forms.Button buttonRemove;
    }
}
