/*
 * Opens one form with the controls of Torrora.UI.Components that no program of the suite uses, so
 * each can be tried: the custom message box, the numeric text box, radio buttons, a toggle button
 * and gloss buttons in a button group. What each control reports is shown at the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Torrora.UI.Components.Example
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            System.Windows.Forms.Application.Run(new ExampleForm());
        }
    }

    internal class ExampleForm : CustomForm
    {
        private readonly Label _status = new Label { AutoSize = true, ForeColor = Color.White };

        public ExampleForm()
        {
            Text = "Controls example";
            BackColor = Color.FromArgb(46, 46, 46);
            ForeColor = Color.White;
            ClientSize = new Size(420, 300);
            StartPosition = FormStartPosition.CenterScreen;

            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };

            var message = new CustomButton { Text = "Message box..." };
            message.Click += (s, e) =>
            {
                CustomMessageBoxResult result = CustomMessageBox.ShowMessage("Remove the playlist?", "Example", "Yes", "No");
                Report("Message box: button " + result.ClickedButtonIndex);
            };
            flow.Controls.Add(message);

            var number = new NumericTextBox { Width = 120 };
            number.TextChanged += (s, e) => Report("Number: " + number.Text);
            flow.Controls.Add(new Label { Text = "Digits only:", AutoSize = true });
            flow.Controls.Add(number);

            var radios = new FlowLayoutPanel { AutoSize = true };
            foreach (string name in new[] { "Music", "Pictures", "Videos" })
            {
                var radio = new CustomRadioButton { Text = name };
                radio.CheckedChanged += (s, e) => { if (radio.Checked) Report("Radio: " + radio.Text); };
                radios.Controls.Add(radio);
            }
            flow.Controls.Add(radios);

            var toggle = new CustomToggleButton { Text = "Show details", Toggle = true, Size = new Size(160, 24) };
            toggle.CheckedChanged += (s, e) => Report("Toggle: " + toggle.Checked);
            flow.Controls.Add(toggle);

            var group = new ButtonGroup();
            var groupPanel = new FlowLayoutPanel { AutoSize = true };
            foreach (string name in new[] { "Day", "Week", "Month" })
            {
                var button = new CustomButton { Text = name };
                group.Add(button);
                groupPanel.Controls.Add(button);
            }
            group.ActiveIndexChanged += g => Report("Group: " + g.ActiveButton.Text);
            flow.Controls.Add(groupPanel);

            flow.Controls.Add(_status);
            Controls.Add(flow);
        }

        private void Report(string text)
        {
            _status.Text = text;
            Console.WriteLine(text);
        }
    }
}
