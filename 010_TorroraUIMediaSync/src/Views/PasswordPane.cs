/*
 * Password entry pane that reads and writes the typed password, shows the attempt count, and
 * passes submit and help actions on. The presenter set by AttachPresenter receives SubmitPassword
 * from both the button click and the Enter key, so AttachPresenter must be called before the user
 * can submit. Submit starts disabled, and TextChanged enables it only while the box holds text.
 * Each locale change reruns InitializeStrings, which resets the label to attempt 0 of 10 and
 * relabels the button and help tooltip.
 */
namespace Torrora.UI.MediaSync.Views
{
    using System;
    using System.Windows.Forms;
    using Torrora.UI.MediaSync.Presenters;
    using Torrora.UI.MediaSync.Properties;
    using Torrora.UI.MediaSync.Theme;
    using Language = Torrora.UI.MediaSync.Resources.Language;

    /// <summary>
    /// Control that handles passwords
    /// </summary>
    public partial class PasswordPane : Torrora.UI.Components.CustomControl, IPasswordView
    {
        /// <summary>
        /// Carries the text between the delegate given to InvokeSyncHandler and the Password
        /// accessors; the getter returns whatever this field holds once that call returns.
        /// </summary>
        private string _password;
        private PasswordPresenter _presenter;
        private ToolTip _ttHelp;

        /// <summary>
        /// Initializes a new instance of the PasswordPane class.
        /// </summary>
        public PasswordPane()
        {
            this.InitializeComponent();

            // Dispose in the designer part removes this handler when it disposes components.
            MediaSyncApplicationContext.LocaleChanged += this.InitializeStrings;
            // Disabled because the box starts empty; PasswordTextChanged enables it once text is
            // typed.
            _btnSubmit.Enabled = false;
            _ttHelp = new ToolTip();
            // The AutoSize table grows once its label's font and text are set; place it again then.
            this.tableLayoutPanel1.SizeChanged += delegate { this.OnResize(EventArgs.Empty); };
        }

        /// <summary>
        /// Initializes the theme on the control
        /// </summary>
        protected override void InitializeTheme()
        {
            base.InitializeTheme();

            this._lblEnterDevicePassword.ForeColor = System.Drawing.Color.White;
            this._lblEnterDevicePassword.Font = Fonts.DefaultFontPlus4;
            this.BackColor = Colors.ConnectingScreensBackgroundColor;
            this._horizontalTileBackground.CustomBackgroundColor = Colors.ConnectingScreensBackgroundColor;
        }

        /// <summary>
        /// Resizes the header image on resize
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centers the banner horizontally at the top using integer division; with a 633-wide
            // pane and the 808-wide banner, x is 316 - 404 = -88, so the banner overhangs both
            // sides equally.
            this._topBannerImage.Location = new System.Drawing.Point((this.Width / 2) - (_topBannerImage.Width / 2), 0);
            // Centers the table horizontally and pins its bottom edge to the pane's bottom: a
            // 633x150 pane and a 340x56 table give x = 316 - 170 = 146 and y = 150 - 56 = 94.
            this.tableLayoutPanel1.Location = new System.Drawing.Point((this.Width / 2) - (this.tableLayoutPanel1.Width / 2), this.Height - tableLayoutPanel1.Height);
        }

        /// <summary>
        /// Gets or sets the password textbox value
        /// </summary>
        public string Password
        {
            get
            {
                this.InvokeSyncHandler(
                    new MethodInvoker(
                        delegate
                        {
                            this._password = _txtPassword.Text;
                        }));

                return this._password;
            }

            set
            {
                // Stored before the invoke because the delegate copies this field into the box;
                // setting Text raises TextChanged, so an empty value disables submit.
                this._password = value;

                this.InvokeSyncHandler(
                        new MethodInvoker(
                            delegate
                            {
                                this._txtPassword.Text = this._password;
                            }));
            }
        }

        /// <summary>
        /// Sets the presenter
        /// </summary>
        /// <param name="presenter">Presenter</param>
        public void AttachPresenter(PasswordPresenter presenter)
        {
            this._presenter = presenter;
        }

        /// <summary>
        /// Updates the Password Label to reflect the current attempt count
        /// </summary>
        /// <param name="attempt">Current Attempt</param>
        /// <param name="maxAttempts">Maxiumum Amount of Attempts</param>
        public void SetAttempts(int attempt, int maxAttempts)
        {
            this.InvokeHandler(
                new MethodInvoker(
                    delegate
                    {
                        // The attempts string is appended in parentheses after the label string,
                        // then attempt and maxAttempts fill the placeholders the combined format
                        // holds.
                        this._lblEnterDevicePassword.Text = String.Format(Language.PasswordLabel + " (" + Language.PasswordAttemptsLabel + ")", attempt, maxAttempts);
                    }));
        }

        /// <summary>
        /// Called when the control becomes visible.
        /// Sets the focus on the control
        /// Setting focus in the attach presenter would
        /// set focus on all views. This resolves the issue by letting 
        /// each view set its own focus on becoming visible.
        /// </summary>
        /// <param name="e">Event arg</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                // Setting ActiveControl as well as calling Focus makes the text box the focused
                // child whenever the pane is shown.
                this.ActiveControl = this._txtPassword;
                _txtPassword.Focus();
            }
        }

        /// <summary>
        /// Sets the language strings into the controls
        /// </summary>
        protected override void InitializeStrings()
        {
            this.InvokeHandler(
                new MethodInvoker(
                    delegate
                    {
                        // Replaces any attempt count shown earlier with 0 of 10.
                        this.SetAttempts(0, 10);
                        this._btnSubmit.Text = Language.OK;
                        this._ttHelp.SetToolTip(this._imgHelp, Language.HelpLabel);
                    }));
        }

        private void _btnSubmit_Click(object sender, EventArgs e)
        {
            _presenter.SubmitPassword();
        }

        private void _txtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter; checking Enabled means Enter on an empty box submits nothing,
            // and Handled stops the key's default processing.
            if (e.KeyChar == 13 && this._btnSubmit.Enabled)
            {
                _presenter.SubmitPassword();
                e.Handled = true;
            }

        }

        /// <summary>
        /// Gives the txtPassword textbox focus
        /// </summary>
        public void GivePasswordFocus()
        {
            this._txtPassword.Focus();
        }

        /// <summary>
        /// Checks if "OK" button needs to be enabled or disabled
        /// </summary>
        /// <param name="sender">_txtPassword Textbox</param>
        /// <param name="e">Event arg</param>
        private void PasswordTextChanged(object sender, EventArgs e)
        {
            // Any non-empty text, including only spaces, enables submit.
            this._btnSubmit.Enabled = this._txtPassword.Text != String.Empty;
        }

        private void HelpButtonClicked(object sender, EventArgs e)
        {
            // Goes through the main presenter rather than the attached one, so help works even
            // before AttachPresenter is called.
            ApplicationPresenters.MainPresenter.ShowHelp();
        }
    }
}
