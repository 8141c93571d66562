/*
 * A WinForms search box that shows a placeholder text, loaded from settings, while empty and
 * switches to an editing look when clicked. Clicking clears the placeholder, tints the box with
 * the signal colour and activates the clear button; leaving an empty box restores the placeholder
 * and the white look. The back colour of searchBoxPanel is the shared state that tells the clear
 * and hover handlers whether editing is on. Each text change, placeholder swaps included, copies
 * the raw text into SearchPhrase and raises SearchChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    public class SearchControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Back colour of the editing state, also compared against as the editing flag.
        /// </summary>
        static readonly Color _SignalColor = Color.FromArgb(0xFF, 242, 217);
        IContainer components;
        Panel searchIconPanel;
        TextBox searchTextBox;
        Panel searchBoxPanel;
        Panel bottomSpacer;
        Panel topSpacer;
        Panel clearButtonPanel;
        string defaultSearchText;
        string searchPhrase;

        #region Constructor(s)

        public SearchControl()
        {
            InitializeComponent();

            // At this point defaultSearchText is still null and the box is empty, so the setter
            // sees no placeholder shown and does not fill it; the next line does that explicitly.
            DefaultSearchText = Properties.Settings.Default.SearchText;
            searchTextBox.Text = Properties.Settings.Default.SearchText;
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
                var placeholderShown = searchTextBox.Text == defaultSearchText;
                defaultSearchText = value;
                if (placeholderShown) searchTextBox.Text = value;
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
                // Text equal to the placeholder reads as no search, even if the user typed exactly
                // that phrase.
                if (searchTextBox.Text == DefaultSearchText)
                    return string.Empty;

                return searchTextBox.Text;
            }
            set
            {
                if (this.DesignMode && (this.Parent != null)) this.Parent.Refresh();
                searchTextBox.Text = value;
                // Assigning an empty string puts the placeholder back but leaves the colours and
                // clear image as they are.
                if (searchTextBox.Text == string.Empty) searchTextBox.Text = DefaultSearchText;
            }
        }
        #endregion 

        void SearchBox_Click(object sender, EventArgs e)
        {
            // Acts only while the placeholder is shown, so clicking into typed text keeps it. The
            // handler is also wired to the control's own Click.
            if (searchTextBox.Text == DefaultSearchText)
            {
                try
                {
                    this.SuspendLayout();
                    searchTextBox.SuspendLayout();
                    clearButtonPanel.SuspendLayout();

                    // This raises TextChanged, so SearchChanged fires with an empty box.
                    searchTextBox.Text = string.Empty;

                    searchBoxPanel.BackColor = _SignalColor;
                    searchTextBox.BackColor = _SignalColor;

                    clearButtonPanel.BackgroundImage = ControlsV5.Properties.Resources.ClearActive;
                }
                finally
                {
                    searchTextBox.ResumeLayout();
                    clearButtonPanel.ResumeLayout();
                    this.ResumeLayout();
                }
            }
        }

        void ClearButton_Click(object sender, EventArgs e)
        {
            // The signal back colour of searchBoxPanel doubles as the "editing" flag. The clear button
            // acts only while it is set, so clicks on the placeholder state do nothing.
            if (searchBoxPanel.BackColor == _SignalColor) 
            {
                searchTextBox.Text = string.Empty;
                // Called directly because the text box may still hold focus; moving focus
                // afterwards triggers Leave again, but the text is then the placeholder, so
                // nothing changes.
                SearchTextBox_Leave(searchTextBox, EventArgs.Empty);
                searchBoxPanel.Focus();
            }
        }

        void SearchTextBox_Leave(object sender, EventArgs e)
        {
            // Only an empty box reverts; typed text keeps the signal colour after focus leaves.
            if (searchTextBox.Text == string.Empty) 
            {

                try
                {
                    this.SuspendLayout();
                    searchTextBox.SuspendLayout();
                    clearButtonPanel.SuspendLayout();

                    searchTextBox.Text = DefaultSearchText;

                    searchBoxPanel.BackColor = Color.White;
                    searchTextBox.BackColor = Color.White;

                    clearButtonPanel.BackgroundImage = ControlsV5.Properties.Resources.ClearInactive;
                }
                finally
                {
                    searchTextBox.ResumeLayout();
                    clearButtonPanel.ResumeLayout();
                    this.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Fires SearchChanged event
        /// </summary>
        void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            // Stores the raw text, so this holds the placeholder when no search is entered, unlike
            // SearchText.
            SearchPhrase = searchTextBox.Text;
            if (this.SearchChanged != null) SearchChanged(sender, e);
        }

        public string SearchPhrase
        {
            get { return searchPhrase; }
            set { searchPhrase = value; }
        }

        void ClearButton_MouseEnter(object sender, EventArgs e)
        {
            // Hover images change only in the editing state, so the inactive image stays
            // otherwise.
            if (searchBoxPanel.BackColor == _SignalColor)
            {
                clearButtonPanel.BackgroundImage = ControlsV5.Properties.Resources.ClearHover;
            }
        }

        void ClearButton_MouseLeave(object sender, EventArgs e)
        {
            if (searchBoxPanel.BackColor == _SignalColor)
            {
                clearButtonPanel.BackgroundImage = ControlsV5.Properties.Resources.ClearActive;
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
        /// The grey back colour and one-pixel padding around the filling searchBoxPanel form the
        /// border. Docking runs from the last added child back, so the icon takes the full left
        /// edge, the spacers and clear button take top, bottom and right of the rest, and the text
        /// box fills the remainder.
        /// </summary>
        void InitializeComponent()
        {
            searchTextBox = new TextBox();
            bottomSpacer = new Panel();
            topSpacer = new Panel();
            clearButtonPanel = new Panel();
            searchIconPanel = new Panel();
            searchBoxPanel = new Panel();
            searchBoxPanel.SuspendLayout();
            this.SuspendLayout();
            searchTextBox.BackColor = Color.White;
            searchTextBox.BorderStyle = BorderStyle.None;
            searchTextBox.Dock = DockStyle.Fill;
            searchTextBox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            searchTextBox.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            searchTextBox.Location = new Point(0x21, 4);
            searchTextBox.Name = "textBox1";
            searchTextBox.Size = new Size(240, 22);
            searchTextBox.TabIndex = 1;
            searchTextBox.Click += new EventHandler(SearchBox_Click);
            searchTextBox.TextChanged += new EventHandler(SearchTextBox_TextChanged);
            searchTextBox.Leave += new EventHandler(SearchTextBox_Leave);
            bottomSpacer.BackColor = Color.Transparent;
            bottomSpacer.Dock = DockStyle.Bottom;
            bottomSpacer.Location = new Point(0x21, 0x1a);
            bottomSpacer.Name = "panel7";
            bottomSpacer.Size = new Size(0x109, 5);
            bottomSpacer.TabIndex = 2;
            topSpacer.BackColor = Color.Transparent;
            topSpacer.Dock = DockStyle.Top;
            topSpacer.Location = new Point(0x21, 0);
            topSpacer.Name = "panel8";
            topSpacer.Size = new Size(0x109, 4);
            topSpacer.TabIndex = 3;
            clearButtonPanel.BackColor = Color.Transparent;
            clearButtonPanel.BackgroundImage = ControlsV5.Properties.Resources.ClearInactive;
            clearButtonPanel.Dock = DockStyle.Right;
            clearButtonPanel.Location = new Point(0x111, 4);
            clearButtonPanel.Name = "panel6";
            clearButtonPanel.Size = new Size(0x19, 0x16);
            clearButtonPanel.TabIndex = 4;
            clearButtonPanel.Click += new EventHandler(ClearButton_Click);
            clearButtonPanel.MouseEnter += new EventHandler(ClearButton_MouseEnter);
            clearButtonPanel.MouseLeave += new EventHandler(ClearButton_MouseLeave);
            searchIconPanel.BackColor = Color.Transparent;
            searchIconPanel.BackgroundImage = ControlsV5.Properties.Resources.SearchIcon; 
            searchIconPanel.BackgroundImageLayout = ImageLayout.Center;
            searchIconPanel.Dock = DockStyle.Left;
            searchIconPanel.Location = new Point(0, 0);
            searchIconPanel.Name = "panel1";
            searchIconPanel.Size = new Size(0x21, 0x1f);
            searchIconPanel.TabIndex = 0;
            searchBoxPanel.BackColor = Color.White;
            searchBoxPanel.Controls.Add(this.searchTextBox);
            searchBoxPanel.Controls.Add(this.clearButtonPanel);
            searchBoxPanel.Controls.Add(this.bottomSpacer);
            searchBoxPanel.Controls.Add(this.topSpacer);
            searchBoxPanel.Controls.Add(this.searchIconPanel);
            searchBoxPanel.Dock = DockStyle.Fill;
            searchBoxPanel.Location = new Point(1, 1);
            searchBoxPanel.Margin = new Padding(0);
            searchBoxPanel.Name = "panel4";
            searchBoxPanel.Size = new Size(0x12a, 0x1f);
            searchBoxPanel.TabIndex = 5;
            base.AutoScaleDimensions = new SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xa1, 0xa1, 0xa1);
            base.Controls.Add(this.searchBoxPanel);
            this.DoubleBuffered = true;
            base.Name = "SearchControl";
            base.Padding = new Padding(1);
            base.Size = new Size(300, 0x21);
            base.Click += new EventHandler(SearchBox_Click);
            searchBoxPanel.ResumeLayout(false);
            searchBoxPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
