/*
 * Shows update-check progress for the auto-updater and lets the user cancel, download or install,
 * driven by an AutoUpdatePresenter that the constructor creates and starts. The presenter pushes
 * changes through the IAutoUpdateView members State, SetProgress and Close. Each State assignment
 * hides every optional control and detaches the buttons' previous click handlers, then shows the
 * controls, texts and new handlers for the new state. State changes made before the form loads are
 * only stored, and OnLoad renders them. Presenter calls to Update and Cancel are started on
 * thread-pool threads so the dialog stays responsive.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torrora.Application.AutoUpdate;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;

namespace Torrora.UI.MediaSync.Views
{
    public class AutoUpdateDialog : CustomForm, IAutoUpdateView
    {
        #region Fields - Should be not be exposed publicly and provide property for external use

        private readonly AutoUpdater _updater;
        private readonly IAutoUpdatePresenter _presenter;
        /// <summary>
        /// Holds the last assigned state, even before the form has loaded, so OnLoad can render it.
        /// </summary>
        private AutoUpdateState _state;
        /// <summary>
        /// The click handlers currently attached to the two buttons, remembered so
        /// HideNonEssentialControls can detach them before the next state attaches its own; null
        /// until a state first sets them.
        /// </summary>
        private EventHandler _firstButtonAction;
        private EventHandler _secondButtonAction;
        /// <summary>
        /// False until OnLoad runs; while it is false the State setter stores the value without
        /// touching any control.
        /// </summary>
        private bool _isDialogVisible;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="AutoUpdateDialog"/>
        /// </summary>
        /// <param name="updater">The application updater.</param>
        public AutoUpdateDialog(AutoUpdater updater)
        {
            _updater = updater;

            InitializeComponent();

            // Runs before the presenter exists and before the form has loaded, so it only records
            // the starting state; the spinner and Cancel button appear in OnLoad.
            State = AutoUpdateState.SearchForUpdates;

            // The presenter gets this view and may set State or call SetProgress as soon as Start
            // runs, possibly before the form is shown; such calls are stored and rendered on load.
            _presenter = new AutoUpdatePresenter(this, _updater);
            _presenter.Start();
        }

        #endregion

        #region IAutoUpdateView Implementation

        /// <summary>
        /// Gets the update presenter.
        /// </summary>
        public IAutoUpdatePresenter Presenter
        {
            get { return _presenter; }
        }

        /// <summary>
        /// Closes the view window.
        /// </summary>
        public new void Close()
        {
            // Hides Form.Close, so calls through IAutoUpdateView and from the button delegates
            // below go through InvokeHandler and may come from a thread other than the UI thread.
            InvokeHandler(delegate
            {
                base.Close();
            });
        }

        /// <summary>
        /// Sets the update progress.
        /// </summary>
        /// <param name="progressPercentage">The update progress percentage.</param>
        public void SetProgress(int progressPercentage)
        {
            // The first progress report switches to the downloading layout, which resets the
            // bar to 0 and shows it, and then the value is applied: SetProgress(40) from
            // DownloadAvailable ends with a visible bar at 40. The switch is made on the calling
            // thread, so a result state set after this report is not overwritten by it.
            if (State != AutoUpdateState.DownloadUpdates)
            {
                State = AutoUpdateState.DownloadUpdates;
            }
            InvokeHandler(delegate
            {
                // The bar keeps the ProgressBar default range of 0 to 100, and ProgressBar throws
                // for values outside it.
                _progressBar.Value = progressPercentage;
            });
        }

        /// <summary>
        /// Gets/Sets the current auto-update state.
        /// </summary>
        public AutoUpdateState State
        {
            get { return _state; }
            set
            {
                _state = value;

                // Before OnLoad the value is only stored; OnLoad assigns State again so that it is
                // rendered.
                if (!_isDialogVisible)
                {
                    return;
                }

                InvokeHandler(delegate
                {
                    // Must run before the state method, because it detaches the previous handlers.
                    // Without it, after DownloadAvailable the Cancel button of DownloadUpdates
                    // would also start another Update.
                    HideNonEssentialControls();

                    // Any value without a case leaves only the title and message, with no buttons
                    // shown.
                    switch (State)
                    {
                        case AutoUpdateState.SearchForUpdates:
                            SearchForUpdates();
                            break;

                        case AutoUpdateState.NoUpdatesAvailable:
                            NoUpdatesAvailable();
                            break;

                        case AutoUpdateState.DownloadAvailable:
                            DownloadAvailable();
                            break;

                        case AutoUpdateState.DownloadUpdates:
                            DownloadUpdates();
                            break;

                        case AutoUpdateState.DownloadFailed:
                            DownloadFailed();
                            break;

                        case AutoUpdateState.DownloadSignatureFailure:
                            DownloadSignatureFailure();
                            break;

                        case AutoUpdateState.ApplicationUpgrade:
                            ApplicationUpgrade();
                            break;

                        case AutoUpdateState.UpdatesAvailable:
                            UpdatesAvailable();
                            break;
                    }
                });
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Raises the <see cref="Control.Load"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Must be set before State is assigned again below, so the setter renders whichever
            // state was stored during construction or by presenter calls made before load.
            _isDialogVisible = true;
            // this is not a mistake
            State = State;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Switch view to initial search for updates state.
        /// </summary>
        private void SearchForUpdates()
        {
            Text = _lblMessage.Text = Language.CheckUpdateStatus;
            _picWaitSpin.Visible = true;

            _firstButtonAction = delegate
            {
                // Cancel runs on a thread-pool thread, and the dialog closes at once without
                // waiting for it to finish.
                new ThreadStart(_presenter.Cancel).BeginInvoke(null, null);
                Close();
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Cancel;
            _btnButton1.Visible = true;
        }

        /// <summary>
        /// Switch view to no updates available state.
        /// </summary>
        private void NoUpdatesAvailable()
        {
            Text = Language.CheckUpdateStatus;
            _lblMessage.Text = Language.NoUpdateFoundMsg;
            _picIcon.Image = Properties.Resources.InfoIcon;
            _picIcon.Visible = true;

            _firstButtonAction = delegate
            {
                Close();
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Close;
            _btnButton1.Visible = true;
        }

        /// <summary>
        /// Switch view to download available state.
        /// </summary>
        private void DownloadAvailable()
        {
            Text = Language.UpdatesAvailableTitle;
            _lblMessage.Text = Language.UpdateLabel;
            _picIcon.Image = Properties.Resources.InfoIcon;
            _picIcon.Visible = true;

            _firstButtonAction = delegate
            {
                // Starts the update away from the UI thread; the dialog stays open so the
                // presenter can report through SetProgress or move to another state.
                new ThreadStart(_presenter.Update).BeginInvoke(null, null);
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Download;
            _btnButton1.Visible = true;

            _secondButtonAction = delegate
            {
                Close();
            };
            _btnButton2.Click += _secondButtonAction;
            _btnButton2.Text = Language.Cancel;
            _btnButton2.Visible = true;
        }

        /// <summary>
        /// Switch view to updates downloading state.
        /// </summary>
        private void DownloadUpdates()
        {
            Text = _lblMessage.Text = Language.DownloadingStatus;
            // Progress restarts at 0 each time this layout is entered; SetProgress then applies
            // the real value.
            _progressBar.Value = 0;
            _progressBar.Visible = true;

            _firstButtonAction = delegate
            {
                new ThreadStart(_presenter.Cancel).BeginInvoke(null, null);
                Close();
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Cancel;
            _btnButton1.Visible = true;
        }

        /// <summary>
        /// Switch view to download failure state.
        /// </summary>
        private void DownloadFailed()
        {
            Text = Language.UpdateFailureTitle;
            _lblMessage.Text = Language.UpdateDownloadFailed;
            _picIcon.Image = Properties.Resources.ErrorIcon;
            _picIcon.Visible = true;

            _firstButtonAction = delegate
            {
                Close();
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Close;
            _btnButton1.Visible = true;
        }

        /// <summary>
        /// Switch view to download signature failure state.
        /// </summary>
        private void DownloadSignatureFailure()
        {
            Text = Language.UpdateFailureTitle;
            _lblMessage.Text = Language.UpdateSignatureInvalid;
            _picIcon.Image = Properties.Resources.ErrorIcon;
            _picIcon.Visible = true;

            _firstButtonAction = delegate
            {
                Close();
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.Close;
            _btnButton1.Visible = true;
        }

        /// <summary>
        /// Switch view to application upgrade state.
        /// </summary>
        private void ApplicationUpgrade()
        {
            // This state shows no controls; the dialog closes.
            Close();
        }

        /// <summary>
        /// Switch view to updates available state.
        /// </summary>
        private void UpdatesAvailable()
        {
            Text = Language.InstallUpdate;
            _lblMessage.Text = Language.UpdateAlreadyDownloadedLabel;
            _picIcon.Image = Properties.Resources.InfoIcon;
            _picIcon.Visible = true;

            _firstButtonAction = delegate
            {
                // Same action as in DownloadAvailable; only the texts differ, telling the user the
                // update has already been downloaded.
                new ThreadStart(_presenter.Update).BeginInvoke(null, null);
            };
            _btnButton1.Click += _firstButtonAction;
            _btnButton1.Text = Language.UpdateTitle;
            _btnButton1.Visible = true;

            _secondButtonAction = delegate
            {
                Close();
            };
            _btnButton2.Click += _secondButtonAction;
            _btnButton2.Text = Language.Cancel;
            _btnButton2.Visible = true;
        }

        /// <summary>
        /// Hides non-essential controls before moving to a different state
        /// </summary>
        private void HideNonEssentialControls()
        {
            _picIcon.Visible = false;
            _picWaitSpin.Visible = false;
            _progressBar.Visible = false;
            _btnButton1.Visible = false;
            _btnButton2.Visible = false;

            // Removing a handler that is no longer attached, such as an old second-button action
            // after a one-button state, has no effect; the null checks cover the first render.
            if (_firstButtonAction != null)
            {
                _btnButton1.Click -= _firstButtonAction;
            }

            if (_secondButtonAction != null)
            {
                _btnButton2.Click -= _secondButtonAction;
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit Dispose and when one exists;
            // base.Dispose handles the form and its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Forms Designer generated code

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Outer rows: heading in row 0, spinner in row 2, progress bar in row 3, buttons in row 4;
        /// row 1 holds no control.
        /// </summary>
        private TableLayoutPanel _tblOuter;
        private TableLayoutPanel _tblHeading;
        private PictureBox _picIcon;
        private Label _lblMessage;
        private PictureBox _picWaitSpin;
        private ProgressBar _progressBar;
        /// <summary>
        /// The buttons sit in the two middle columns, between two 50% columns, so whichever buttons
        /// are visible stay centred.
        /// </summary>
        private TableLayoutPanel _tblButtons;
        private Button _btnButton1;
        private Button _btnButton2;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _tblOuter = new TableLayoutPanel();
            _tblHeading = new TableLayoutPanel();
            _picIcon = new PictureBox();
            _lblMessage = new Label();
            _picWaitSpin = new PictureBox();
            _progressBar = new ProgressBar();
            _tblButtons = new TableLayoutPanel();
            _btnButton2 = new Button();
            _btnButton1 = new Button();
            _tblOuter.SuspendLayout();
            _tblHeading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_picWaitSpin)).BeginInit();
            _tblButtons.SuspendLayout();
            SuspendLayout();
            // 
            // _tblOuter
            // 
            _tblOuter.AutoSize = true;
            _tblOuter.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblOuter.ColumnCount = 1;
            _tblOuter.ColumnStyles.Add(new ColumnStyle());
            _tblOuter.Controls.Add(_tblHeading, 0, 0);
            _tblOuter.Controls.Add(_picWaitSpin, 0, 2);
            _tblOuter.Controls.Add(_progressBar, 0, 3);
            _tblOuter.Controls.Add(_tblButtons, 0, 4);
            _tblOuter.Dock = DockStyle.Fill;
            _tblOuter.Location = new Point(0, 0);
            _tblOuter.Margin = new Padding(0);
            _tblOuter.Name = "_tblOuter";
            _tblOuter.Padding = new Padding(10, 20, 10, 9);
            _tblOuter.RowCount = 5;
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.RowStyles.Add(new RowStyle());
            _tblOuter.Size = new Size(365, 172);
            _tblOuter.TabIndex = 0;
            // 
            // _tblHeading
            // 
            _tblHeading.AutoSize = true;
            _tblHeading.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblHeading.ColumnCount = 2;
            _tblHeading.ColumnStyles.Add(new ColumnStyle());
            _tblHeading.ColumnStyles.Add(new ColumnStyle());
            _tblHeading.Controls.Add(_picIcon, 0, 0);
            _tblHeading.Controls.Add(_lblMessage, 1, 0);
            _tblHeading.Dock = DockStyle.Fill;
            _tblHeading.Location = new Point(10, 20);
            _tblHeading.Margin = new Padding(0, 0, 0, 13);
            _tblHeading.Name = "_tblHeading";
            _tblHeading.RowCount = 1;
            _tblHeading.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tblHeading.Size = new Size(345, 32);
            _tblHeading.TabIndex = 0;
            // 
            // _picIcon
            // 
            _picIcon.Anchor = AnchorStyles.Top;
            _picIcon.Location = new Point(0, 0);
            _picIcon.Margin = new Padding(0);
            _picIcon.Name = "_picIcon";
            _picIcon.Size = new Size(32, 32);
            _picIcon.TabIndex = 0;
            _picIcon.TabStop = false;
            // 
            // _lblMessage
            // 
            _lblMessage.AutoSize = true;
            _lblMessage.Location = new Point(35, 0);
            _lblMessage.Margin = new Padding(3, 0, 0, 0);
            _lblMessage.Name = "_lblMessage";
            _lblMessage.Size = new Size(129, 15);
            _lblMessage.TabIndex = 1;
            _lblMessage.Text = "Checking for updates...";
            // 
            // _picWaitSpin
            // 
            _picWaitSpin.Anchor = AnchorStyles.None;
            _picWaitSpin.Image = Properties.Resources.WaitSpin;
            _picWaitSpin.InitialImage = null;
            _picWaitSpin.Location = new Point(72, 65);
            _picWaitSpin.Margin = new Padding(0, 0, 0, 13);
            _picWaitSpin.Name = "_picWaitSpin";
            _picWaitSpin.Size = new Size(220, 19);
            _picWaitSpin.SizeMode = PictureBoxSizeMode.AutoSize;
            _picWaitSpin.TabIndex = 1;
            _picWaitSpin.TabStop = false;
            // 
            // _progressBar
            // 
            _progressBar.Dock = DockStyle.Fill;
            _progressBar.Location = new Point(10, 97);
            _progressBar.Margin = new Padding(0, 0, 0, 13);
            _progressBar.Name = "_progressBar";
            _progressBar.Size = new Size(345, 19);
            _progressBar.TabIndex = 2;
            // 
            // _tblButtons
            // 
            _tblButtons.AutoSize = true;
            _tblButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tblButtons.ColumnCount = 4;
            _tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tblButtons.ColumnStyles.Add(new ColumnStyle());
            _tblButtons.ColumnStyles.Add(new ColumnStyle());
            _tblButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tblButtons.Controls.Add(_btnButton2, 2, 0);
            _tblButtons.Controls.Add(_btnButton1, 1, 0);
            _tblButtons.Dock = DockStyle.Fill;
            _tblButtons.Location = new Point(10, 129);
            _tblButtons.Margin = new Padding(0);
            _tblButtons.Name = "_tblButtons";
            _tblButtons.RowCount = 1;
            _tblButtons.RowStyles.Add(new RowStyle());
            _tblButtons.Size = new Size(345, 34);
            _tblButtons.TabIndex = 3;
            // 
            // _btnButton2
            // 
            _btnButton2.Anchor = AnchorStyles.None;
            _btnButton2.AutoSize = true;
            _btnButton2.Location = new Point(174, 4);
            _btnButton2.Margin = new Padding(2);
            _btnButton2.Name = "_btnButton2";
            _btnButton2.Size = new Size(80, 25);
            _btnButton2.TabIndex = 4;
            _btnButton2.Text = "Button2";
            _btnButton2.UseVisualStyleBackColor = true;
            // 
            // _btnButton1
            // 
            _btnButton1.Anchor = AnchorStyles.None;
            _btnButton1.AutoSize = true;
            _btnButton1.Location = new Point(90, 4);
            _btnButton1.Margin = new Padding(2);
            _btnButton1.Name = "_btnButton1";
            _btnButton1.Size = new Size(80, 25);
            _btnButton1.TabIndex = 4;
            _btnButton1.Text = "Button1";
            _btnButton1.UseVisualStyleBackColor = true;
            // 
            // AutoUpdateDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ClientSize = new Size(365, 172);
            ControlBox = false;
            Controls.Add(_tblOuter);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Margin = new Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AutoUpdateDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Check for Updates";
            _tblOuter.ResumeLayout(false);
            _tblOuter.PerformLayout();
            _tblHeading.ResumeLayout(false);
            _tblHeading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_picWaitSpin)).EndInit();
            _tblButtons.ResumeLayout(false);
            _tblButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
