/*
 * Shows a modal message with one button per label and records which button closed it. ShowMessage
 * builds the box, shows it as a dialog and wraps the recorded index in a CustomMessageBoxResult.
 * The index stays -1 if the box closes without a button click.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.Components
{
    public sealed class CustomMessageBox : CustomForm
    {
        private readonly MessageBoxPanel _messagePanel;
        private IContainer components;
        private TableLayoutPanel _tblMessageBoxPanel;
        public int ButtonIndex
        {
            get { return _buttonIndex; }
        }
        /// <summary>
        /// -1 until a panel button is clicked; closing the box any other way leaves it at -1.
        /// </summary>
        private int _buttonIndex = -1;
        
        public CustomMessageBox(string title, string message, params string[] labels)
        {
            // Runs before the title is set, so the caption passed in replaces the default text set
            // there.
            InitializeComponent();
            
            Text = title;
            
            _messagePanel = new MessageBoxPanel(message, labels);
            _messagePanel.Dock = DockStyle.Fill;
            _tblMessageBoxPanel.Controls.Add(_messagePanel);
            _messagePanel.MessageBoxButtonClicked += OnMessageBoxButtonClicked;
        }

        private void OnMessageBoxButtonClicked(MessageBoxPanel panel, int indexClicked)
        {
            // The index is recorded before Close, so it is available once ShowDialog returns.
            _buttonIndex = indexClicked;
            Close();
        }

        #region Public
        
        /// <summary>
        /// Note the order: the message comes first here, while the constructor takes the title
        /// first. Each argument is passed on to the matching parameter.
        /// </summary>
        public static CustomMessageBoxResult ShowMessage(string errorMessage, string caption, params string[] labels)
        {
            using (var msgBox = new CustomMessageBox(caption, errorMessage, labels))
            {
                // ShowDialog blocks until the box closes. The index is then read before the using
                // block disposes the form.
                msgBox.ShowDialog();
                return new CustomMessageBoxResult(msgBox.ButtonIndex);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Private

        private void InitializeComponent()
        {
            _tblMessageBoxPanel = new TableLayoutPanel();
            SuspendLayout();
            // 
            // _tblMessageBoxPanel
            // 
            _tblMessageBoxPanel.AutoSize = true;
            _tblMessageBoxPanel.ColumnCount = 1;
            _tblMessageBoxPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tblMessageBoxPanel.Location = new Point(0, 0);
            _tblMessageBoxPanel.Name = "_tblMessageBoxPanel";
            _tblMessageBoxPanel.RowCount = 1;
            _tblMessageBoxPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblMessageBoxPanel.Size = new Size(300, 58);
            _tblMessageBoxPanel.TabIndex = 0;
            // 
            // CustomMessageBox
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            BackColor = Color.Black;
            ClientSize = new Size(300, 58);
            Controls.Add(_tblMessageBoxPanel);
            Font = new Font("Arial", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ForeColor = SystemColors.ControlText;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(3, 5, 3, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CustomMessageBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Retry";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
    
    /// <summary>
    /// Holds information about the CustomMessageBox state after it is closed.
    /// </summary>
    public class CustomMessageBoxResult
    {
        /// <summary>
        /// The zero-based index of the clicked label, or -1 if no button was clicked.
        /// </summary>
        public int ClickedButtonIndex
        {
            get { return _clickedButtonIndex; }
        }
        private readonly int _clickedButtonIndex;
        
        public CustomMessageBoxResult(int buttonIndex)
        {
            _clickedButtonIndex = buttonIndex;
        }
    }
}
