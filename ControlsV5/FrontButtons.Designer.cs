using Eleven.Common;

namespace ControlsV5
{
    public class FrontButtons : System.Windows.Forms.UserControl
    {
        private bool _premium;

        public FrontButtons()
        {
            InitializeComponent();
        }

        public event System.EventHandler AddAudioFreeClick;

        public event System.EventHandler AddAudioPremClick;

        public event System.EventHandler GetPremiumClick;

        public event System.EventHandler SettingsClick;

        public bool Premium {
            get { return _premium; }
            set {
                if (DesignMode && Parent != null) Parent.Refresh();
                _premium = value;
            }
        }

        private void btnPremium_Click( object sender, System.EventArgs e ) {
            if ( _premium ) {
                if ( AddAudioPremClick != null ) {
                    AddAudioPremClick( sender, e );
                }
                return;
            }
            if ( AddAudioFreeClick != null ) {
                AddAudioFreeClick( sender, e );
                return;
            }
        }

        private void btnGetPremium_Click(object sender, System.EventArgs e)
        {
            if (GetPremiumClick != null)
            {
                GetPremiumClick(sender, e);
            }
        }

        private void btnSettings_Click(object sender, System.EventArgs e)
        {
            if (SettingsClick != null)
            {
                SettingsClick(sender, e);
            }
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
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnAddSettings = new System.Windows.Forms.Button();
            this.btnPremium = new System.Windows.Forms.Button();
            this.btnGetPremium = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(42, 10);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = Utils.DecryptString(@"cOp0YoYdkCU0B777WmeC" );
            this.panel2.Size = new System.Drawing.Size(10, 35);
            this.panel2.TabIndex = 2;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(175, 10);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = Utils.DecryptString(@"cOpGYgGkpiXeYI6QeVUB" );
            this.panel3.Size = new System.Drawing.Size(10, 35);
            this.panel3.TabIndex = 3;
            // 
            // btnAddSettings
            // 
            this.btnAddSettings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(171)))), ((int)(((byte)(4)))));
            this.btnAddSettings.BackgroundImage = global::ControlsV5.Properties.Resources.img_settings_24;
            this.btnAddSettings.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnAddSettings.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnAddSettings.FlatAppearance.BorderSize = 0;
            this.btnAddSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddSettings.Location = new System.Drawing.Point(7, 10);
            this.btnAddSettings.Margin = new System.Windows.Forms.Padding(0);
            this.btnAddSettings.Name = Utils.DecryptString(@"3\DYpYYdkUt0EK8WeaCI" );
            this.btnAddSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.btnAddSettings.Size = new System.Drawing.Size(35, 35);
            this.btnAddSettings.TabIndex = 0;
            this.btnAddSettings.UseVisualStyleBackColor = false;
            this.btnAddSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // btnPremium
            // 
            this.btnPremium.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(171)))), ((int)(((byte)(4)))));
            this.btnPremium.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnPremium.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnPremium.FlatAppearance.BorderSize = 0;
            this.btnPremium.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPremium.Font = new System.Drawing.Font( Utils.DecryptString( @"tcadRa4vvtlEKoiii9CT" ), 10F, ( System.Drawing.FontStyle ) ( System.Drawing.FontStyle.Regular ), System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 204 ) ) );
            this.btnPremium.ForeColor = System.Drawing.Color.White;
            this.btnPremium.Image = global::ControlsV5.Properties.Resources.img_wave_24;
            this.btnPremium.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPremium.Location = new System.Drawing.Point(185, 10);
            this.btnPremium.Margin = new System.Windows.Forms.Padding(0);
            this.btnPremium.Name = Utils.DecryptString(@"cOp1HpXyPE6ge7qRld6b" );
            this.btnPremium.Size = new System.Drawing.Size(113, 35);
            this.btnPremium.TabIndex = 4;
            this.btnPremium.Text = Properties.Settings.Default.AddAudioBtnText;
            this.btnPremium.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPremium.UseVisualStyleBackColor = false;
            this.btnPremium.Click += new System.EventHandler(this.btnPremium_Click);
            // 
            // btnGetPremium
            // 
            this.btnGetPremium.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(171)))), ((int)(((byte)(4)))));
            this.btnGetPremium.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnGetPremium.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnGetPremium.FlatAppearance.BorderSize = 0;
            this.btnGetPremium.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGetPremium.Font = new System.Drawing.Font( Utils.DecryptString( @"tcadRa4vvtlEKoiii9CT" ), 10F, ( System.Drawing.FontStyle ) ( System.Drawing.FontStyle.Regular ), System.Drawing.GraphicsUnit.Point, ( ( byte ) ( 204 ) ) );
            this.btnGetPremium.ForeColor = System.Drawing.Color.White;
            this.btnGetPremium.Image = global::ControlsV5.Properties.Resources.img_dlBtn;
            this.btnGetPremium.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnGetPremium.Location = new System.Drawing.Point(52, 10);
            this.btnGetPremium.Margin = new System.Windows.Forms.Padding(0);
            this.btnGetPremium.Name = Utils.DecryptString(@"cOp0PeZV9C9wfkdEfVoN" );
            this.btnGetPremium.Size = new System.Drawing.Size(123, 35);
            this.btnGetPremium.TabIndex = 1;
            this.btnGetPremium.Text = Properties.Settings.Default.GetPremiumBtnText;
            this.btnGetPremium.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnGetPremium.UseVisualStyleBackColor = false;
            this.btnGetPremium.Click += new System.EventHandler(this.btnGetPremium_Click);
            // 
            // FrontButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnPremium);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.btnGetPremium);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnAddSettings);
            this.DoubleBuffered = true;
            this.Name = Utils.DecryptString(@"1APIiY19zW0qN7wZG6rDAp" );
            this.Padding = new System.Windows.Forms.Padding(7, 10, 0, 10);
            this.Size = new System.Drawing.Size(300, 55);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnAddSettings;
        private System.Windows.Forms.Button btnGetPremium;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnPremium;
    }
}
