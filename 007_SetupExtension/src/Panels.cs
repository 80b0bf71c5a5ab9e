/*
 * The wizard panels between the welcome and options panels and around the install: the start-up
 * panel, the licence agreement for the chosen country, the install progress and the success
 * panel. Text comes from SetupExtensionStrings in the installer's language.
 */
namespace SetupExtension
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;
    using SetupDll;

    /// <summary>
    /// Shows one centred status line, which starts as the initializing text; UpdateInitString later
    /// swaps it for the Windows Installer update text.
    /// </summary>
    public class PanelInit : UserControl
    {
        private IEventPublisher_Project _iEventPublisher;
        private Label _label;
        /// <summary>
        /// Each panel builds its own ResourceManager over the same base name, and every lookup goes
        /// through UIHandler.SafeLoadString with the installer's language as the culture.
        /// </summary>
        private readonly ResourceManager _locRm = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof(PanelInit).Assembly);

        public PanelInit(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            _label = new Label();
            _label.Location = new Point(20, 130);
            _label.Size = new Size(420, 40);
            _label.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(_label);
            SetText("IDS_INITIALIZING");
        }

        /// <summary>
        /// Says that Windows Installer is being updated, once the user agreed to it.
        /// </summary>
        public void UpdateInitString()
        {
            SetText("IDS_UPDATING_WINDOWS_INSTALLER");
        }

        private void SetText(string key)
        {
            // The culture is rebuilt from GetLanguage on each call. Any {0} in the loaded string
            // becomes the product display name, and a string with no placeholder is shown
            // unchanged.
            CultureInfo ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
            _label.Text = string.Format(UIHandler.SafeLoadString(key, _locRm, ci), _iEventPublisher.GenericEventPublisher.ProductDisplayName);
        }
    }

    public class PanelLicense : UserControl
    {
        /// <summary>
        /// EnableNextButton passes the accept state on every choice change. ForceCancelInstall is
        /// raised only when no licence could be downloaded.
        /// </summary>
        public event LicenseNextButtonHandler EnableNextButton;
        public event LicenseCancelButtonHandler ForceCancelInstall;

        private IEventPublisher_Project _iEventPublisher;
        private RichTextBox _licenseText;
        private RadioButton _accept;
        private RadioButton _decline;
        private readonly ResourceManager _locRm = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof(PanelLicense).Assembly);

        public PanelLicense(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            _licenseText = new RichTextBox();
            _licenseText.ReadOnly = true;
            _licenseText.Location = new Point(10, 10);
            _licenseText.Size = new Size(442, 240);
            _accept = new RadioButton();
            _accept.Location = new Point(10, 256);
            _accept.Size = new Size(440, 22);
            // Only _accept is wired. The two auto-checked radio buttons share one container, so
            // picking either one flips _accept.Checked and raises this handler.
            _accept.CheckedChanged += new EventHandler(Choice_CheckedChanged);
            _decline = new RadioButton();
            _decline.Location = new Point(10, 280);
            _decline.Size = new Size(440, 22);
            // The panel opens with Decline selected, so EnableNextButton(true) is raised only
            // after the user picks Accept.
            _decline.Checked = true;
            Controls.Add(_licenseText);
            Controls.Add(_accept);
            Controls.Add(_decline);
            VisibleChanged += new EventHandler(PanelLicense_VisibleChanged);
        }

        private void PanelLicense_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires on hide as well as show, and only a show should start a
            // download.
            if (!Visible)
            {
                return;
            }
            CultureInfo ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
            _accept.Text = UIHandler.SafeLoadString("IDS_LICENSE_ACCEPT", _locRm, ci);
            _decline.Text = UIHandler.SafeLoadString("IDS_LICENSE_DECLINE", _locRm, ci);
            // The old text is cleared so a repeated show does not display a stale licence while
            // the new download runs; each show starts a fresh download.
            _licenseText.Text = "";
            _iEventPublisher.StartSLADownload(new SLADownloadDelegate(SlaDownloaded));
        }

        /// <summary>
        /// Called on the download thread: shows the licence file, or cancels the install when
        /// there is none to agree to.
        /// </summary>
        private void SlaDownloaded(bool bDownloadOk)
        {
            // Invoke runs the body on the UI thread and blocks the download thread until it
            // finishes, including while the message box is open.
            Invoke((MethodInvoker)delegate()
            {
                // The downloaded licence is read from the temp folder under the name
                // PSZ_INSTALLSLA and loaded as RTF.
                string file = Path.Combine(Path.GetTempPath(), _iEventPublisher.GenericEventPublisher.PSZ_INSTALLSLA);
                if (bDownloadOk)
                {
                    _licenseText.LoadFile(file, RichTextBoxStreamType.RichText);
                }
                else
                {
                    CultureInfo ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
                    MessageBox.Show(UIHandler.SafeLoadString("IDS_LICENSE_MISSING", _locRm, ci), _iEventPublisher.GenericEventPublisher.ProductDisplayName);
                    if (ForceCancelInstall != null)
                    {
                        ForceCancelInstall();
                    }
                }
            });
        }

        private void Choice_CheckedChanged(object sender, EventArgs e)
        {
            // The accept state is stored as the string "1" or "0", not as a bool.
            _iEventPublisher.GenericEventPublisher.LicenseAccepted = _accept.Checked ? "1" : "0";
            if (EnableNextButton != null)
            {
                EnableNextButton(_accept.Checked);
            }
        }
    }

    public class PanelProgress : UserControl
    {
        private IEventPublisher_Project _iEventPublisher;
        private Label _label;
        private ProgressBar _progressBar;

        public PanelProgress(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            _label = new Label();
            _label.Location = new Point(20, 120);
            _label.Size = new Size(420, 40);
            _progressBar = new ProgressBar();
            _progressBar.Location = new Point(20, 170);
            _progressBar.Size = new Size(420, 22);
            Controls.Add(_label);
            Controls.Add(_progressBar);
        }

        /// <summary>
        /// Called on the installer's thread with the overall percentage and text.
        /// </summary>
        public void TriggerUpdateProgress(UpdateProgressArgs args)
        {
            // BeginInvoke queues the update on the UI thread without blocking the installer's
            // thread, and queued updates run in order.
            BeginInvoke((MethodInvoker)delegate()
            {
                // Clamping keeps the bar inside ProgressBar's default 0 to 100 range, which
                // rejects values outside it. For example, 130 becomes 100 and -5 becomes 0.
                _progressBar.Value = Math.Max(0, Math.Min(100, (int)args.Progress));
                // An empty or null text keeps the label's previous message.
                if (!string.IsNullOrEmpty(args.ProgressText))
                {
                    _label.Text = args.ProgressText;
                }
            });
        }
    }

    public class panelSetupCompleteSuccess : UserControl
    {
        private IEventPublisher_Project _iEventPublisher;
        private Label _label;
        private readonly ResourceManager _locRm = new ResourceManager("SetupExtension.Resources.SetupExtensionStrings", typeof(panelSetupCompleteSuccess).Assembly);

        public panelSetupCompleteSuccess(IEventPublisher_Project iEventPublisher)
        {
            _iEventPublisher = iEventPublisher;
            _label = new Label();
            _label.Font = new Font("Arial", 9f, FontStyle.Bold);
            _label.Location = new Point(20, 120);
            _label.Size = new Size(420, 56);
            Controls.Add(_label);
            VisibleChanged += new EventHandler(panelSetupCompleteSuccess_VisibleChanged);
        }

        /// <summary>
        /// Unlike PanelLicense, this handler has no visibility check, so it resets the text on hide
        /// as well as show.
        /// </summary>
        private void panelSetupCompleteSuccess_VisibleChanged(object sender, EventArgs e)
        {
            CultureInfo ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());
            _label.Text = string.Format(UIHandler.SafeLoadString("IDS_SETUP_COMPLETE", _locRm, ci), _iEventPublisher.GenericEventPublisher.ProductDisplayName);
        }
    }
}
