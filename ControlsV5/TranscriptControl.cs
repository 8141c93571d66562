/*
 * Shows one transcript as a list row: speaker, time and wrapped text, sized to fit. SetData fills
 * the labels and text box, sizes the row with GetCalculatedHeight and restores the selection
 * stored on the data, so a control reused for other data shows that data's own state. Selected
 * writes back to the data, recolours the row and raises ControlSelected only when set to true.
 * HighLightText and RemoveHighLight change the text box's formatting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Eleven.Common.BufferedInterfaces;

namespace ControlsV5
{
    /// <summary>
    /// A row of the transcript view: who spoke and when, then the text. The current user's rows
    /// have their own background; a click raises TranscriptClicked.
    /// </summary>
    public class TranscriptControl : UserControl, IDataChangeableControl<TranscriptInControl>, IEquatable<TranscriptControl>, IComparable<TranscriptControl>
    {
        /// <summary>
        /// Background colours, in priority order: selected, then the current user's own rows, then
        /// everyone else's.
        /// </summary>
        private static readonly Color OwnColor = Color.FromArgb(241, 247, 232);
        private static readonly Color OtherColor = Color.White;
        private static readonly Color SelectedColor = Color.FromArgb(255, 255, 204);
        /// <summary>
        /// The text box starts below this header strip; the row's height is this plus the measured
        /// text plus TextMargin.
        /// </summary>
        private const int HeaderHeight = 22;
        private const int TextMargin = 10;

        private readonly Label userLabel;
        private readonly Label timeLabel;
        private readonly RichTextBox textBox;
        private TranscriptInControl data;
        private bool selected;

        public TranscriptControl()
        {
            userLabel = new Label { Location = new Point(TextMargin, 4), AutoSize = true, Font = new Font("Segoe UI", 9F, FontStyle.Bold) };
            timeLabel = new Label { Top = 4, AutoSize = true, ForeColor = Color.Gray, Font = new Font("Segoe UI", 8F) };
            textBox = new RichTextBox
            {
                Location = new Point(TextMargin, HeaderHeight), BorderStyle = BorderStyle.None, ReadOnly = true,
                ScrollBars = RichTextBoxScrollBars.None, Font = new Font("Segoe UI", 10F)
            };
            Width = 560;
            Controls.Add(userLabel);
            Controls.Add(timeLabel);
            Controls.Add(textBox);
            // Each child takes its own clicks, so every one is wired to raise TranscriptClicked
            // with the row itself as sender.
            foreach (Control control in new Control[] { this, userLabel, timeLabel, textBox })
                control.Click += (sender, e) => TranscriptClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Delegate-typed properties rather than events, so that IDataChangeableControl can require
        /// them with get and set.
        /// </summary>
        public EventHandler TranscriptClicked { get; set; }

        public EventHandler ControlSelected { get; set; }

        /// <summary>
        /// The row's data; setting it shows it.
        /// </summary>
        public TranscriptInControl Transcript
        {
            get { return data; }
            set { SetData(value); }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                if (data != null)
                    data.Selected = value;
                // The text box is recoloured too, so it blends into the row instead of keeping its
                // own background.
                BackColor = textBox.BackColor = value ? SelectedColor : data != null && data.IsCurrentUser ? OwnColor : OtherColor;
                // Raised only when selecting, so a listener can unselect the other rows; setting
                // false raises nothing, so unselecting never triggers the listener again.
                if (value)
                    ControlSelected?.Invoke(this, EventArgs.Empty);
            }
        }

        public TranscriptInControl GetData()
        {
            return data;
        }

        public void SetData(TranscriptInControl transcript, bool refresh = true)
        {
            data = transcript;
            userLabel.Text = transcript.username;
            timeLabel.Text = transcript.time.ToLongTimeString();
            // Right-aligns the time: at width 560 with a time 60 pixels wide, Left is 560 - 60 -
            // 10 = 490.
            timeLabel.Left = Width - timeLabel.PreferredWidth - TextMargin;
            textBox.Text = transcript.transcript ?? string.Empty;
            textBox.Width = Width - 2 * TextMargin;
            // GetCalculatedHeight measures textBox.Text, so the text must be set before this line.
            Height = GetCalculatedHeight();
            textBox.Height = Height - HeaderHeight;
            // Applied last, so the colour reflects the new data's IsCurrentUser and Selected.
            Selected = transcript.Selected;
            if (refresh)
                Refresh();
        }

        /// <summary>
        /// The height that shows the whole text at the row's width.
        /// </summary>
        public int GetCalculatedHeight(bool useRichTextBox = false)
        {
            // An empty text is measured as one space, so the row keeps one line's height. The
            // width limit with zero height lets WordBreak wrap the text freely; at width 560 the
            // text wraps at 540.
            Size text = TextRenderer.MeasureText(textBox.Text.Length == 0 ? " " : textBox.Text, textBox.Font,
                new Size(Width - 2 * TextMargin, 0), TextFormatFlags.WordBreak);
            // A text measuring 34 pixels high gives 22 + 34 + 10 = 66.
            return HeaderHeight + text.Height + TextMargin;
        }

        /// <summary>
        /// Marks every occurrence of the phrase, whatever its case, with the colour, in bold.
        /// </summary>
        public void HighLightText(string phrase, Color color)
        {
            if (string.IsNullOrEmpty(phrase))
                return;
            // Each search resumes after the end of the previous match, so matches never overlap:
            // "aa" in "aaa" is marked once.
            for (int start = textBox.Text.IndexOf(phrase, StringComparison.OrdinalIgnoreCase); start >= 0;
                start = textBox.Text.IndexOf(phrase, start + phrase.Length, StringComparison.OrdinalIgnoreCase))
            {
                textBox.Select(start, phrase.Length);
                textBox.SelectionBackColor = color;
                // Mono paints no selection back colour, so the match is set bold as well.
                textBox.SelectionFont = new Font(textBox.Font, FontStyle.Bold);
            }
            // Collapses the selection to the start, so no text stays selected after marking.
            textBox.Select(0, 0);
        }

        public void RemoveHighLight()
        {
            // Resets the background colour and font over the whole text, clearing every mark that
            // HighLightText made.
            textBox.SelectAll();
            textBox.SelectionBackColor = textBox.BackColor;
            textBox.SelectionFont = textBox.Font;
            textBox.Select(0, 0);
        }

        public bool Equals(TranscriptControl other)
        {
            // Rows are equal when both have data that TranscriptInControl.Equals matches, that is,
            // the same internalId and conversationId.
            return other != null && data != null && data.Equals(other.data);
        }

        /// <summary>
        /// Earlier rows first; at the same time, the later user name first.
        /// </summary>
        public int CompareTo(TranscriptControl other)
        {
            int byTime = data.time.CompareTo(other.data.time);
            // At equal times, the negated ordinal compare puts "bob" before "alice".
            return byTime != 0 ? byTime : -string.CompareOrdinal(data.username, other.data.username);
        }
    }
}
