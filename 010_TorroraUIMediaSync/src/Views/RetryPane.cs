/*
 * Shows a connection failure message above a Reconnect button on a tiled background with a banner,
 * and hands the button click to an attached IRetryPresenter. The failure text arrives through
 * FailureMessage. The button text comes from the Language resources and is reloaded whenever
 * MediaSyncApplicationContext raises its static LocaleChanged event. Every text change is followed
 * by a manual re-centring of the banner and of the label-and-button table, because the table
 * auto-sizes to its contents.
 */
namespace Torrora.UI.MediaSync.Views
{
    using System.Windows.Forms;

    using Torrora.UI.Components;
    using Torrora.UI.MediaSync.Presenters;
    using Torrora.UI.MediaSync.Theme;

    /// <summary>
    /// The retry pane view
    /// </summary>
    public partial class RetryPane : CustomControl, IRetryView
    {
        /// <summary>
        /// Set by AttachPresenter and used by the Reconnect click handler, so the presenter must be
        /// attached before the pane is usable.
        /// </summary>
        private IRetryPresenter _presenter;

        /// <summary>
        /// Initializes a new instance of the <see cref="RetryPane" /> class.
        /// </summary>
        public RetryPane()
        {
            InitializeComponent();
            // InitializeStrings matches the parameterless ThreadStart signature of the static
            // event, so a language switch refreshes the button text. The static event keeps a
            // reference to this pane until Dispose removes the handler.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        public void AttachPresenter(IRetryPresenter presenter)
        {
            this._presenter = presenter;
        }

        /// <summary>
        /// Gets or sets the failure message shown.
        /// </summary>
        public string FailureMessage
        {
            set
            {
                this.InvokeHandler(delegate
                {
                    this._lblRetry.Text = value;
                    // The label and the table auto-size, so new text can change the table's width
                    // and height. Calling OnResize here keeps the table centred and
                    // bottom-aligned.
                    this.OnResize(System.EventArgs.Empty);
                });
            }
        }

        /// <summary>
        /// Initializes the strings.
        /// </summary>
        protected override void InitializeStrings()
        {
            // Only the button text is localised here; the label text comes from FailureMessage.
            this.InvokeHandler(delegate
            {
                this._btnReconnect.Text = Torrora.UI.MediaSync.Resources.Language.Retry;
                this.OnResize(System.EventArgs.Empty);
            });
        }

        /// <summary>
        /// Called when [resize].
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // Center the top banner
            this._topBannerPicture.Location = new System.Drawing.Point((this.Width / 2) - (this._topBannerPicture.Width / 2), 0);

            // Center the table layout panel
            this.tableLayoutPanel1.Location = new System.Drawing.Point((this.Width / 2) - (this.tableLayoutPanel1.Width / 2), this.Height - this.tableLayoutPanel1.Height);
        }

        /// <summary>
        /// Initializes the theme.
        /// </summary>
        protected override void InitializeTheme()
        {
            base.InitializeTheme();

            this._lblRetry.Font = Fonts.DefaultFontPlus2;
        }

        /// <summary>
        /// Raises the visible changed event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Re-centres each time the pane is shown or hidden, so it is laid out for its current
            // size when it appears.
            this.OnResize(System.EventArgs.Empty);
        }

        /// <summary>
        /// Event that fires when the Reconnect button is clicked
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Empty</param>
        private void OnReconnectClicked(object sender, System.EventArgs e)
        {
            this._presenter.Reconnect();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the handler from the static event stops the event from keeping the pane
                // alive and calling InitializeStrings on it.
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
            }

            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
