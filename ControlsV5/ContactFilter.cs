using System;
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    /// <summary>
    /// Contact-name filter: a name box and a close button. ContactFilterChanged fires after each
    /// edit and after Reset; HideClick when the close button is pressed.
    /// </summary>
    public class ContactFilter : UserControl
    {
        private readonly TextBox nameBox;
        private readonly Button closeButton;

        public event EventHandler ContactFilterChanged;

        public event EventHandler HideClick;

        public ContactFilter()
        {
            nameBox = new TextBox { Location = new Point(10, 30), Width = 240 };
            nameBox.TextChanged += (sender, e) => ContactFilterChanged?.Invoke(this, e);
            closeButton = new Button
            {
                Location = new Point(260, 28), Size = new Size(24, 24), FlatStyle = FlatStyle.Flat,
                BackgroundImage = Properties.Resources.closeIcon, BackgroundImageLayout = ImageLayout.Center
            };
            closeButton.FlatAppearance.BorderSize = 0;
            closeButton.Click += (sender, e) => HideClick?.Invoke(this, e);
            Controls.Add(new Label { Location = new Point(10, 8), AutoSize = true, Text = Properties.Settings.Default.ContactFilter });
            Controls.Add(nameBox);
            Controls.Add(closeButton);
            Size = new Size(300, 82);
        }

        public string ContactName
        {
            get { return nameBox.Text; }
        }

        /// <summary>
        /// Empties the name box, so every contact passes again.
        /// </summary>
        public void Reset()
        {
            nameBox.Text = string.Empty;
        }
    }
}
