/*
 * The body of CustomMessageBox: the message text above a right-aligned row with one button per
 * label. A click raises MessageBoxButtonClicked with the 0-based index of the button's label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.Components
{
    public class MessageBoxPanel : CustomControl
    {
        public event MessageBoxButtonClicked MessageBoxButtonClicked;

        public MessageBoxPanel(string message, params string[] labels)
        {
            var table = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var text = new Label
            {
                Text = message,
                AutoSize = true,
                MaximumSize = new Size(400, 0),
                ForeColor = Color.White,
                Margin = new Padding(10)
            };
            var buttons = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.RightToLeft,
                Anchor = AnchorStyles.Right,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            // RightToLeft flow puts the first label at the right, so buttons are added last first
            for (int i = labels.Length - 1; i >= 0; i--)
            {
                var button = new CustomButton { Text = labels[i], Tag = i, MinimumSize = new Size(75, 23), BackColor = Color.White };
                button.Click += OnButtonClick;
                buttons.Controls.Add(button);
            }
            table.Controls.Add(text, 0, 0);
            table.Controls.Add(buttons, 0, 1);
            Controls.Add(table);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Black;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            MessageBoxButtonClicked handler = MessageBoxButtonClicked;
            if (handler != null)
            {
                handler(this, (int)((Control)sender).Tag);
            }
        }
    }
}
