/*
 * Reports the end of a sync, an import or an album art import: a title and a details line beside
 * an info icon, up to two links and a Close button. A link whose text is empty is hidden, so its
 * action (which may then be null) can never run. Clicking a link runs the presenter's matching
 * action and closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;
using Torrora.UI.MediaSync.Theme;

namespace Torrora.UI.MediaSync.Views
{
    /// <summary>
    /// Shows the result of a finished operation as a title, an optional details line, up to two
    /// optional links and a Close button, and passes link clicks to an attached presenter. The
    /// constructor fills the labels and hides any whose text is empty. The theme and string
    /// overrides then style the controls and choose the caption. AttachPresenter must be called
    /// before a visible link is clicked, because the link handlers use the presenter without a null
    /// check.
    /// </summary>
    public class SyncCompleteDialog : CustomForm, ISyncCompleteView
    {
        /// <summary>
        /// Set only by AttachPresenter; stays null until then.
        /// </summary>
        private ISyncCompletePresenter _presenter;
        /// <summary>
        /// Kept so InitializeStrings can fall back to the localized default caption when this is
        /// null or empty.
        /// </summary>
        private readonly string _dialogTitle;

        public SyncCompleteDialog(string dialogTitle, string titleMessage, string detailsMessage, string actionMessage, string secondActionMessage)
        {
            InitializeComponent();

            _dialogTitle = dialogTitle;
            _lblTitle.Text = titleMessage;
            _lblDetails.Text = detailsMessage;
            // Hiding an empty label lets its auto-sized table row collapse, so no blank gap is
            // left.
            _lblDetails.Visible = !string.IsNullOrEmpty(detailsMessage);
            _lnkAction.Text = actionMessage;
            _lnkAction.Visible = !string.IsNullOrEmpty(actionMessage);
            _lnkSecondAction.Text = secondActionMessage;
            _lnkSecondAction.Visible = !string.IsNullOrEmpty(secondActionMessage);
        }

        #region ISyncCompleteView Implementation

        public void AttachPresenter(ISyncCompletePresenter presenter)
        {
            _presenter = presenter;
        }

        #endregion

        #region Theme and Localization Methods

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            _lblTitle.Font = Fonts.DefaultFontPlus3;
            _lblTitle.ForeColor = Colors.SyncCompleteTitleColor;
            _lblDetails.Font = Fonts.DefaultFont;
            _lblDetails.ForeColor = Color.Black;
            foreach (LinkLabel link in new LinkLabel[] { _lnkAction, _lnkSecondAction })
            {
                link.Font = Fonts.DefaultFont;
                link.LinkColor = Colors.DialogLinkColor;
                link.ActiveLinkColor = Colors.DialogLinkHoverColor;
            }
            // Focusing Close, which also has TabIndex 0, means Enter dismisses the dialog instead
            // of running a link's action.
            _btnClose.Focus();
        }

        protected override void InitializeStrings()
        {
            // For example, a title of null or "" gives Language.SyncComplete as the caption.
            Text = string.IsNullOrEmpty(_dialogTitle) ? Language.SyncComplete : _dialogTitle;
            _btnClose.Text = Language.Close;
        }

        #endregion

        #region Form Events

        private void ActionClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _presenter.ExecuteAction();
            // The action runs first, while the dialog is still open, and only then does the dialog
            // close.
            Close();
        }

        private void SecondActionClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _presenter.ExecuteSecondAction();
            Close();
        }

        private void CloseButtonClicked(object sender, EventArgs e)
        {
            // Escape reaches the same close, since this button is the form's CancelButton with
            // DialogResult.Cancel.
            Close();
        }

        #endregion

        #region Windows Forms Designer generated code

        private TableLayoutPanel _tableLayoutPanel1;
        private PictureBox _pictInfo;
        private Label _lblTitle;
        private Label _lblDetails;
        private LinkLabel _lnkAction;
        private LinkLabel _lnkSecondAction;
        private Button _btnClose;

        /// <summary>
        /// The table has six rows: icon and title, details, the two links, a 15-pixel spacer, and
        /// Close spanning both columns; the form sizes itself to the table, with a minimum of 410
        /// by 115.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel1 = new TableLayoutPanel();
            _pictInfo = new PictureBox();
            _lblTitle = new Label();
            _lblDetails = new Label();
            _lnkAction = new LinkLabel();
            _lnkSecondAction = new LinkLabel();
            _btnClose = new Button();
            _tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_pictInfo)).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.AutoSize = true;
            _tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel1.ColumnCount = 2;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel1.Controls.Add(_pictInfo, 0, 0);
            _tableLayoutPanel1.Controls.Add(_lblTitle, 1, 0);
            _tableLayoutPanel1.Controls.Add(_lblDetails, 1, 1);
            _tableLayoutPanel1.Controls.Add(_lnkAction, 1, 2);
            _tableLayoutPanel1.Controls.Add(_lnkSecondAction, 1, 3);
            _tableLayoutPanel1.Controls.Add(_btnClose, 0, 5);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Margin = new Padding(0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 6;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            // 
            // _pictInfo
            // 
            _pictInfo.Image = Properties.Resources.InfoIcon;
            _pictInfo.Margin = new Padding(0, 0, 10, 0);
            _pictInfo.Name = "_pictInfo";
            _pictInfo.SizeMode = PictureBoxSizeMode.AutoSize;
            _pictInfo.TabStop = false;
            // 
            // _lblTitle
            // 
            _lblTitle.AutoSize = true;
            _lblTitle.Margin = new Padding(0, 0, 3, 5);
            _lblTitle.Name = "_lblTitle";
            // 
            // _lblDetails
            // 
            _lblDetails.AutoSize = true;
            _lblDetails.Margin = new Padding(0, 0, 0, 5);
            _lblDetails.Name = "_lblDetails";
            // 
            // _lnkAction
            // 
            _lnkAction.AutoSize = true;
            _lnkAction.Margin = new Padding(0, 0, 0, 5);
            _lnkAction.Name = "_lnkAction";
            _lnkAction.TabIndex = 1;
            _lnkAction.LinkClicked += ActionClicked;
            // 
            // _lnkSecondAction
            // 
            _lnkSecondAction.AutoSize = true;
            _lnkSecondAction.Margin = new Padding(0, 0, 0, 5);
            _lnkSecondAction.Name = "_lnkSecondAction";
            _lnkSecondAction.TabIndex = 2;
            _lnkSecondAction.LinkClicked += SecondActionClicked;
            // 
            // _btnClose
            // 
            _btnClose.Anchor = AnchorStyles.None;
            _btnClose.AutoSize = true;
            _tableLayoutPanel1.SetColumnSpan(_btnClose, 2);
            _btnClose.DialogResult = DialogResult.Cancel;
            _btnClose.Margin = new Padding(0);
            _btnClose.Name = "_btnClose";
            _btnClose.TabIndex = 0;
            _btnClose.UseVisualStyleBackColor = true;
            _btnClose.Click += CloseButtonClicked;
            // 
            // SyncCompleteDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = _btnClose;
            Controls.Add(_tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(410, 115);
            Name = "SyncCompleteDialog";
            Padding = new Padding(14, 14, 14, 11);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_pictInfo)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
