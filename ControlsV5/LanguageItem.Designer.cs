using System;
using System.Drawing;
using Eleven.Common;

namespace ControlsV5
{
    public class LanguageItem : System.Windows.Forms.UserControl
    {
        private static Font btnBoldFont;
        private static Font btnFont;

        static LanguageItem()
        {
            btnFont =
                new Font( Utils.DecryptString( @"tcadRa4vvtlEKoiii9CT" ), 10F,
                          System.Drawing.FontStyle.Regular );
            btnBoldFont =
                new Font( Utils.DecryptString( @"tcadRa4vvtlEKoiii9CT" ), 10F,
                          System.Drawing.FontStyle.Bold );
        }

        public LanguageItem()
        {
            InitializeComponent();

            btnBoldFont = new Font(checkLanguage.Font, System.Drawing.FontStyle.Bold);
            btnFont = new Font(checkLanguage.Font, System.Drawing.FontStyle.Regular);

          
        }

        void checkLanguage_CheckedChanged(object sender, EventArgs e)
        {
            checkLanguage.Font = checkLanguage.Checked ? btnBoldFont : btnFont;
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkLanguage = new System.Windows.Forms.CheckBox();
            this.labelDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // checkLanguage
            // 
            this.checkLanguage.AutoSize = true;
            this.checkLanguage.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkLanguage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.checkLanguage.Location = new System.Drawing.Point(10, 0);
            this.checkLanguage.Margin = new System.Windows.Forms.Padding(0);
            this.checkLanguage.Name = Utils.DecryptString(@"lrmSckYGm~sFBGij4Wt" );
            this.checkLanguage.Size = new System.Drawing.Size(71, 25);
            this.checkLanguage.TabIndex = 0;
            this.checkLanguage.Text = " test ";
            this.checkLanguage.UseVisualStyleBackColor = true;
            this.checkLanguage.CheckedChanged += new System.EventHandler(this.checkLanguage_CheckedChanged);
            // 
            // labelDescription
            // 
            this.labelDescription.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.labelDescription.Location = new System.Drawing.Point(81, 0);
            this.labelDescription.Margin = new System.Windows.Forms.Padding(0);
            this.labelDescription.Name = Utils.DecryptString(@"lrmSKSYXIYkEI3764E02" );
            this.labelDescription.Size = new System.Drawing.Size(123, 25);
            this.labelDescription.TabIndex = 1;
            this.labelDescription.Text = "Описание вопроса";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LanguageItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.checkLanguage);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font( Utils.DecryptString( @"tcadRa4vvtlEKoiii9CT" ), 10F, System.Drawing.FontStyle.Regular );
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = Utils.DecryptString(@"blNgaIhex6pNnUAnlPF1GpiVQjvBaNd" );
            this.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.Size = new System.Drawing.Size(310, 25);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.CheckBox checkLanguage;
        public System.Windows.Forms.Label labelDescription;
    }
}
