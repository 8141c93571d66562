/*
 * Shows a row with a remove button and two left-docked name labels, each of which resizes to fit
 * its text whenever that text changes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ControlsV5
{
    public partial class RemoveUserFromList : UserControl
    {
        public RemoveUserFromList()
        {
            InitializeComponent();
        }

        private void NameLabel_TextChanged(object sender, System.EventArgs e)
        {
            SuspendLayout();
            var label = sender as Label;
            using (label.CreateGraphics())
                label.Width = TextRenderer.MeasureText(label.Text, label.Font).Width;
            ResumeLayout();
        }
    }
}
