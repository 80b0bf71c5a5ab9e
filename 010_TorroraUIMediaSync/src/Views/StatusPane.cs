/*
 * Shows the application status line (connect the device, connecting, loading media) under the top
 * banner on the tiled status background, with a help icon beside it. The text and the help icon's
 * visibility come from the attached IStatusPresenter; a click on the icon opens help through the
 * main presenter, as the password pane does.
 */
namespace Torrora.UI.MediaSync.Views
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Torrora.UI.Components;
    using Torrora.UI.MediaSync.Presenters;
    using Torrora.UI.MediaSync.Theme;

    /// <summary>
    /// The status pane view
    /// </summary>
    public class StatusPane : CustomControl, IStatusView
    {
        private IStatusPresenter _presenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusPane" /> class.
        /// </summary>
        public StatusPane()
        {
            InitializeComponent();
            // Unsubscribed in Dispose, because the static event would otherwise keep referencing
            // this pane.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        public void AttachPresenter(IStatusPresenter presenter)
        {
            _presenter = presenter;
        }

        public void UpdateStatus(string statusText)
        {
            this.InvokeHandler(delegate
            {
                _lblStatus.Text = statusText;
                // The status panel auto-sizes to the new text, so it is re-centred right away
                // instead of waiting for a real resize.
                OnResize(EventArgs.Empty);
            });
        }

        public bool HelpVisible
        {
            // The icon starts hidden in the designer, so it only appears when the presenter shows
            // it.
            set { this.InvokeHandler(delegate { _imgHelp.Visible = value; }); }
        }

        protected override void InitializeStrings()
        {
            // Only the tooltip is localized here; the status line shows whatever text UpdateStatus
            // last received.
            this.InvokeHandler(delegate { _ttHelp.SetToolTip(_imgHelp, Torrora.UI.MediaSync.Resources.Language.HelpLabel); });
        }

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            _lblStatus.Font = Fonts.DefaultFontPlus2;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Re-centres whenever the pane is shown, so the positions match its current size.
            OnResize(EventArgs.Empty);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centres the banner at the top and the status line at the bottom, as the sibling panes do.
            _pictTopBanner.Location = new Point(this.Width / 2 - _pictTopBanner.Width / 2, 0);
            // Example: with a width of 720, a panel width of 200, a height of 300 and a panel
            // height of 20, the panel goes to (260, 270), ten pixels above the bottom edge.
            _flpStatus.Location = new Point(this.Width / 2 - _flpStatus.Width / 2, this.Height - _flpStatus.Height - 10);
        }

        private void HelpButtonClicked(object sender, EventArgs e)
        {
            // Goes to the main presenter directly rather than through the attached status
            // presenter.
            ApplicationPresenters.MainPresenter.ShowHelp();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
                // The tooltip is not in Controls, so it is disposed here by hand.
                _ttHelp.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The banner and the status panel are placed on the tile background without docking, so
        /// OnResize alone sets where they sit.
        /// </summary>
        private void InitializeComponent()
        {
            this._horizontalTileBackground = new CustomHorizontalTileBackground();
            this._pictTopBanner = new PictureBox();
            this._flpStatus = new FlowLayoutPanel();
            this._lblStatus = new Label();
            this._imgHelp = new PictureBox();
            this._ttHelp = new ToolTip();
            this._horizontalTileBackground.SuspendLayout();
            this._flpStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblStatus
            // 
            this._lblStatus.AutoSize = true;
            this._lblStatus.ForeColor = Color.White;
            this._lblStatus.Margin = new Padding(0, 0, 5, 0);
            this._lblStatus.Name = "_lblStatus";
            // 
            // _imgHelp
            // 
            this._imgHelp.Cursor = Cursors.Hand;
            this._imgHelp.Image = Torrora.UI.MediaSync.Properties.Resources.MediaSync_help_16x16;
            this._imgHelp.Name = "_imgHelp";
            this._imgHelp.SizeMode = PictureBoxSizeMode.AutoSize;
            this._imgHelp.Visible = false;
            this._imgHelp.Click += new EventHandler(this.HelpButtonClicked);
            // 
            // _flpStatus
            // 
            this._flpStatus.AutoSize = true;
            this._flpStatus.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._flpStatus.BackColor = Color.Transparent;
            this._flpStatus.Controls.Add(this._lblStatus);
            this._flpStatus.Controls.Add(this._imgHelp);
            this._flpStatus.Name = "_flpStatus";
            this._flpStatus.WrapContents = false;
            // 
            // _pictTopBanner
            // 
            this._pictTopBanner.Image = Torrora.UI.MediaSync.Properties.Resources.topheader;
            this._pictTopBanner.Margin = new Padding(0);
            this._pictTopBanner.Name = "_pictTopBanner";
            this._pictTopBanner.SizeMode = PictureBoxSizeMode.AutoSize;
            // 
            // _horizontalTileBackground
            // 
            this._horizontalTileBackground.Controls.Add(this._flpStatus);
            this._horizontalTileBackground.Controls.Add(this._pictTopBanner);
            this._horizontalTileBackground.CustomBackgroundColor = Color.Black;
            this._horizontalTileBackground.CustomBackgroundImage = Torrora.UI.MediaSync.Properties.Resources.status_screen_background;
            this._horizontalTileBackground.Dock = DockStyle.Fill;
            this._horizontalTileBackground.Name = "_horizontalTileBackground";
            // 
            // StatusPane
            // 
            this.Controls.Add(this._horizontalTileBackground);
            this.Name = "StatusPane";
            this._flpStatus.ResumeLayout(false);
            this._flpStatus.PerformLayout();
            this._horizontalTileBackground.ResumeLayout(false);
            this._horizontalTileBackground.PerformLayout();
            this.ResumeLayout(false);
        }

        private CustomHorizontalTileBackground _horizontalTileBackground;
        private PictureBox _pictTopBanner;
        private FlowLayoutPanel _flpStatus;
        private Label _lblStatus;
        private PictureBox _imgHelp;
        private ToolTip _ttHelp;
    }
}
