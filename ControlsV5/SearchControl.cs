using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    public class SearchControl : System.Windows.Forms.UserControl
    {
        static readonly Color _SignalColor = Color.FromArgb(0xFF, 242, 217);
        IContainer components;
        Panel panel2;
        TextBox textBox1;
        Panel panel4;
        Panel panel7;
        Panel panel8;
        Panel panel6;
        string defaultSearchText;
        string searchPhrase;

        #region Constructor(s)

        public SearchControl()
        {
            InitializeComponent();

            DefaultSearchText = Properties.Settings.Default.SearchText;
            // Setting the text here already raises TextChanged, so SearchPhrase starts as the
            // placeholder.
            textBox1.Text = Properties.Settings.Default.SearchText;
        }
        #endregion Constructor(s)

        /// <summary>
        /// Get/Set the default search phrase.
        /// </summary>
        public string DefaultSearchText
        {
            get { return defaultSearchText; }
            set
            {
                // A shown placeholder is replaced by the new one.
                var placeholderShown = textBox1.Text == defaultSearchText;
                defaultSearchText = value;
                if (placeholderShown) textBox1.Text = value;
            }
        }

        #region EVENTS

        /// <summary>
        /// The event is fired when the search has been changed
        /// </summary>
        /// <remarks>
        /// You need to check the Search test for string.Empty to determine
        /// whether there is no search. Once you end at leat one character
        /// into the search box, it will fire an empty string
        /// </remarks>
        public event EventHandler SearchChanged;

        #endregion EVENTS

        #region PROPS 

        public string SearchText
        {
            get
            {
                // Text equal to the placeholder counts as no search, even if the user typed
                // exactly that phrase.
                if (textBox1.Text == DefaultSearchText)
                    return string.Empty;

                return textBox1.Text;
            }
            set
            {
                if (this.DesignMode && (this.Parent != null)) this.Parent.Refresh();
                textBox1.Text = value;
                // An empty value shows the placeholder again, so the getter still returns
                // string.Empty.
                if (textBox1.Text == string.Empty) textBox1.Text = DefaultSearchText;
            }
        }
        #endregion 

        void panel2_Click(object sender, EventArgs e)
        {
            // This acts only while the placeholder is shown, so clicks during editing never wipe
            // typed text.
            if (textBox1.Text == DefaultSearchText)
            {
                try
                {
                    this.SuspendLayout();
                    textBox1.SuspendLayout();
                    panel6.SuspendLayout();

                    textBox1.Text = string.Empty;

                    panel4.BackColor = _SignalColor;
                    textBox1.BackColor = _SignalColor;

                    panel6.BackgroundImage = ControlsV5.Properties.Resources.ClearActive;
                }
                finally
                {
                    textBox1.ResumeLayout();
                    panel6.ResumeLayout();
                    this.ResumeLayout();
                }
            }
        }

        void panel1_Click(object sender, EventArgs e)
        {
            // The signal back colour of panel4 doubles as the "editing" flag. The clear button
            // acts only while it is set, so clicks on the placeholder state do nothing.
            if (panel4.BackColor == _SignalColor) 
            {
                // Clearing raises SearchChanged with an empty string. Leave then restores the
                // placeholder, which raises SearchChanged again.
                textBox1.Text = string.Empty;
                textBox1_Leave(textBox1, EventArgs.Empty);
                panel4.Focus();
            }
        }

        void textBox1_Leave(object sender, EventArgs e)
        {
            // This acts only when the box was left empty. Typed text keeps the highlight and the
            // active clear image.
            if (textBox1.Text == string.Empty) 
            {

                try
                {
                    this.SuspendLayout();
                    textBox1.SuspendLayout();
                    panel6.SuspendLayout();

                    textBox1.Text = DefaultSearchText;

                    panel4.BackColor = Color.White;
                    textBox1.BackColor = Color.White;

                    panel6.BackgroundImage = ControlsV5.Properties.Resources.ClearInactive;
                }
                finally
                {
                    textBox1.ResumeLayout();
                    panel6.ResumeLayout();
                    this.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Fires SearchChanged event
        /// </summary>
        void textBox1_TextChanged(object sender, EventArgs e)
        {
            // SearchPhrase holds the raw text, including the placeholder whenever it is displayed,
            // unlike SearchText.
            SearchPhrase = textBox1.Text;
            if (this.SearchChanged != null) SearchChanged(sender, e);
        }

        public string SearchPhrase
        {
            get { return searchPhrase; }
            set { searchPhrase = value; }
        }

        void label1_MouseEnter(object sender, EventArgs e)
        {
            // Hover images swap only in the editing state, so the inactive image stays while the
            // placeholder shows.
            if (panel4.BackColor == _SignalColor)
            {
                panel6.BackgroundImage = ControlsV5.Properties.Resources.ClearHover;
            }
        }

        void label1_MouseLeave(object sender, EventArgs e)
        {
            if (panel4.BackColor == _SignalColor)
            {
                panel6.BackgroundImage = ControlsV5.Properties.Resources.ClearActive;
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

        void InitializeComponent()
        {
            textBox1 = new TextBox();
            panel7 = new Panel();
            panel8 = new Panel();
            panel6 = new Panel();
            panel2 = new Panel();
            panel4 = new Panel();
            panel4.SuspendLayout();
            this.SuspendLayout();
            textBox1.BackColor = Color.White;
            textBox1.BorderStyle = BorderStyle.None;
            textBox1.Dock = DockStyle.Fill;
            textBox1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            textBox1.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            textBox1.Location = new Point(0x21, 4);
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(240, 22);
            textBox1.TabIndex = 1;
            textBox1.Click += new EventHandler(panel2_Click);
            textBox1.TextChanged += new EventHandler(textBox1_TextChanged);
            textBox1.Leave += new EventHandler(textBox1_Leave);
            panel7.BackColor = Color.Transparent;
            panel7.Dock = DockStyle.Bottom;
            panel7.Location = new Point(0x21, 0x1a);
            panel7.Name = "panel7";
            panel7.Size = new Size(0x109, 5);
            panel7.TabIndex = 2;
            panel8.BackColor = Color.Transparent;
            panel8.Dock = DockStyle.Top;
            panel8.Location = new Point(0x21, 0);
            panel8.Name = "panel8";
            panel8.Size = new Size(0x109, 4);
            panel8.TabIndex = 3;
            panel6.BackColor = Color.Transparent;
            panel6.BackgroundImage = ControlsV5.Properties.Resources.ClearInactive;
            panel6.Dock = DockStyle.Right;
            panel6.Location = new Point(0x111, 4);
            panel6.Name = "panel6";
            panel6.Size = new Size(0x19, 0x16);
            panel6.TabIndex = 4;
            panel6.Click += new EventHandler(panel1_Click);
            panel6.MouseEnter += new EventHandler(label1_MouseEnter);
            panel6.MouseLeave += new EventHandler(label1_MouseLeave);
            panel2.BackColor = Color.Transparent;
            panel2.BackgroundImage = ControlsV5.Properties.Resources.SearchIcon; 
            panel2.BackgroundImageLayout = ImageLayout.Center;
            panel2.Dock = DockStyle.Left;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel1";
            panel2.Size = new Size(0x21, 0x1f);
            panel2.TabIndex = 0;
            panel4.BackColor = Color.White;
            panel4.Controls.Add(this.textBox1);
            panel4.Controls.Add(this.panel6);
            panel4.Controls.Add(this.panel7);
            panel4.Controls.Add(this.panel8);
            panel4.Controls.Add(this.panel2);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(1, 1);
            panel4.Margin = new Padding(0);
            panel4.Name = "panel4";
            panel4.Size = new Size(0x12a, 0x1f);
            panel4.TabIndex = 5;
            base.AutoScaleDimensions = new SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xa1, 0xa1, 0xa1);
            base.Controls.Add(this.panel4);
            this.DoubleBuffered = true;
            base.Name = "SearchControl";
            base.Padding = new Padding(1);
            base.Size = new Size(300, 0x21);
            base.Click += new EventHandler(panel2_Click);
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
