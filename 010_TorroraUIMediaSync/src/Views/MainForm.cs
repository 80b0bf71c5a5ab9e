/*
 * Hosts the main window: a status header above a panel holding the Music and Pictures tabs, with
 * the Options and Help buttons placed by hand over the panel's top-right corner. It implements the
 * view the presenter drives. AttachPresenter must run before the form loads, because Load, tab
 * changes and button clicks all forward to that presenter. Most members route their UI work
 * through InvokeHandler or InvokeSyncHandler, and the Sync variant is used wherever a result is
 * read back after the call returns. The window title also stores the device name, and
 * InitializeStrings reads it back whenever the locale changes.
 */
namespace Torrora.UI.MediaSync.Views {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;
    using Torrora.Application.AutoUpdate;
    using Torrora.Application.Logging;
    using Torrora.Media.Sync;
    using Torrora.UI.Components;
    using Torrora.UI.Components.Animation;
    using Torrora.UI.MediaSync.Controls;
    using Torrora.UI.MediaSync.Presenters;
    using Torrora.UI.MediaSync.Theme;
    using Torrora.UI.MediaSync.Views;
    using Application = System.Windows.Forms.Application;
    using Resources = Torrora.UI.MediaSync.Resources;
    using ThreadState = System.Threading.ThreadState;
    using Timer = System.Windows.Forms.Timer;

    public sealed class MainForm : CustomDrawnForm, IMainView 
    {
        #region Private data

        /// <summary>
        /// Length of the tab slide, given to the animation's Duration; with the 33 ms timer tick
        /// below, it spans about seven or eight ticks.
        /// </summary>
        private const int AnimationDuration = 250;
        /// <summary>
        /// Ticks per second for the animation timer.
        /// </summary>
        private const int FrameRate = 30;
        /// <summary>
        /// Pixels kept between a notification's bottom edge and the bottom of the window;
        /// SetNotificationPosition subtracts it.
        /// </summary>
        private const int NotificationBottomOffset = 100;
        /// <summary>
        /// FriendlyName uses this to join the localized title and the device name, and
        /// InitializeStrings searches for it to split them again, so both must use this same
        /// string.
        /// </summary>
        private const string DeviceNameSeparator = " - ";

        private readonly Timer _animationTimer;
        /// <summary>
        /// Receives every window message after base handling; see WndProc.
        /// </summary>
        private readonly AutoplayInterceptor _autoplayInterceptor = new AutoplayInterceptor();
        private readonly CustomButton _helpButton = new CustomButton();
        private readonly CustomTabPage _musicTab;
        private readonly MusicPane _paneMusic;
        private readonly PicturePane _panePicture;
        private readonly CustomButton _optionsButton = new CustomButton();
        private readonly CustomTabPage _picturesTab;
        private readonly SettingsDialog _settingsDialog;
        private readonly CustomTabControl _tabComponents;
        private readonly WindowsMediaPlayerListener _windowsMediaPlayerListener;

        /// <summary>
        /// Built only in AttachPresenter, because it needs the presenter's AutoUpdater; ShowUpdate
        /// shows it.
        /// </summary>
        private AutoUpdateDialog _autoUpdateDialog;
        /// <summary>
        /// Set by AttachPresenter. Load, tab changes, both buttons, the welcome screen and Dispose
        /// all call through it.
        /// </summary>
        private IMainPresenter _presenter;
        #endregion
        #region Designer fields

        private IContainer components;
        private TableLayoutPanel _tblLayout;
        private GlobalStatusPane _paneGlobalStatus;
        private OverlayPanel _pnlComponents;
        private CustomProgressIndicator _progressIndicator;
        private ToolTip _ttHelpTooltip;

        #endregion
        #region Construction

        public MainForm()
        {
            InitializeComponent();
            _settingsDialog = new SettingsDialog();
            // Reapplies localized text whenever the locale changes; InitializeStrings also
            // rebuilds the title so the device name survives.
            MediaSyncApplicationContext.LocaleChanged += new ThreadStart(InitializeStrings);
            BackColor = Colors.MainApplicationColor;

            _pnlComponents.SolidOverlayColor = Colors.ConnectingScreensBackgroundColor;
            // Replaces the designer's 77-pixel status row height with 151.
            _tblLayout.RowStyles[0].Height = Theme.Sizes.GlobalStatusHeight;
            _paneGlobalStatus.BackColor = Color.Transparent;

            // Initialize MainForm's icon
            this.Icon = Properties.Resources.Media_Sync;

            // Initialize the tab control
            _musicTab = new CustomTabPage();
            _musicTab.Text = Resources.Language.Music;
            _picturesTab = new CustomTabPage();
            _picturesTab.Text = Resources.Language.Pictures;

            _paneMusic = new MusicPane { Dock = DockStyle.Fill };
            _panePicture = new PicturePane { Dock = DockStyle.Fill };

            _musicTab.Controls.Add(_paneMusic);
            _picturesTab.Controls.Add(_panePicture);

            _tabComponents = new CustomTabControl();
            _tabComponents.Dock = DockStyle.Fill;
            _tabComponents.TabColor = Colors.FeatureTabBackgroundColor;
            _tabComponents.TabSelectedTileImage = Theme.Resources.tab_selected_tile;
            _tabComponents.TabSelectedLeftImage = Theme.Resources.tab_selected_left_end;
            _tabComponents.TabSelectedRightImage = Theme.Resources.tab_selected_right_end;
            _tabComponents.TabTile = Theme.Resources.tab_tile;
            _tabComponents.TabRight = Theme.Resources.tab_right_end;
            _tabComponents.TabHeight = Theme.Sizes.FeatureTabHeight;
            _tabComponents.TabMargin = new Padding(Theme.Sizes.FeatureTabMarginLeft, Theme.Sizes.FeatureTabMarginTop,
                                                   Theme.Sizes.FeatureTabMarginRight, Theme.Sizes.FeatureTabMarginBottom);
            _tabComponents.TabFont = Fonts.DefaultFont;
            _tabComponents.TabSelectedFontColor = Colors.FeatureTabTextSelectedColor;
            _tabComponents.TabFontColor = Colors.FeatureTabTextColor;
            _tabComponents.TabHoverFontColor = Colors.FeatureTabTextHoverColor;
            _tabComponents.Controls.Add(_musicTab);
            _tabComponents.Controls.Add(_picturesTab);
            _tabComponents.SelectedTabChanged += OnSelectedTabChanged;

            // Initialize the Options button
            _optionsButton.BackColor = Color.Transparent;
            _optionsButton.FlatStyle = FlatStyle.Flat;
            _optionsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _optionsButton.FlatAppearance.BorderSize = 0;
            _optionsButton.NormalBackgroundImage = null;
            _optionsButton.HoverBackgroundImage = Theme.Resources.ButtonFlatHighlight;
            _optionsButton.Image = Properties.Resources.Options_icon;
            _optionsButton.ImageAlign = ContentAlignment.MiddleRight;
            _optionsButton.AutoSize = true;
            _optionsButton.MinimumSize = new Size(70, 24);
            _optionsButton.Click += (e, s) => OptionsButtonClicked();
            // Stays hidden until EnableSyncControls is set true or OverlaySyncControls is set
            // false.
            _optionsButton.Visible = false;
            // Added straight to the form, outside the table layout, so LayoutHelpAndOptions must
            // position it by hand.
            Controls.Add(_optionsButton);

            // Initialize the Help button
            _helpButton.BackColor = Color.Transparent;
            _helpButton.FlatStyle = FlatStyle.Flat;
            _helpButton.FlatAppearance.BorderSize = 0;
            _helpButton.NormalBackgroundImage = null;
            _helpButton.HoverBackgroundImage = Theme.Resources.ButtonFlatHighlight;
            _helpButton.Image = Properties.Resources.MediaSync_help_16x16;
            _helpButton.ImageAlign = ContentAlignment.MiddleCenter;
            _helpButton.Size = new Size(32, 24);
            _helpButton.Click += (e, s) => HelpButtonClicked();
            _helpButton.Visible = false;
            Controls.Add(_helpButton);            

            // 1000 / 30 is integer division, which gives a 33 ms tick.
            _animationTimer = new Timer { Interval = 1000 / FrameRate };
            var animation = new HorizontalSlideAnimation(_animationTimer);
            animation.Duration = AnimationDuration;
            _tabComponents.Animation = animation;

            // Zero width and height keep the listener on the form without taking any visible
            // space.
            _windowsMediaPlayerListener = new WindowsMediaPlayerListener();
            _windowsMediaPlayerListener.Height = 0;
            _windowsMediaPlayerListener.Width = 0;
            Controls.Add(_windowsMediaPlayerListener);

            _pnlComponents.Content.Controls.Add(_tabComponents);
            // Both must run after the tabs and buttons exist, because they set text on them and
            // call LayoutHelpAndOptions.
            InitializeStrings();
            InitializeTheme();

            _progressIndicator.Visible = false;

            _progressIndicator.StaticColor = Colors.ProgressIndicatorStaticColor;
            _progressIndicator.FadeColor = Colors.ProgressIndicatorFadeColor;
            this.SetDoubleBuffering(true);
        }
        #endregion        
        #region IMainView

        public MainViewPanes SelectedPane
        {
            // Goes through GetMainViewPaneFromTabIndex, so any index other than 0 or 1 throws
            // InvalidOperationException.
            get { return GetMainViewPaneFromTabIndex(_tabComponents.SelectedIndex); }
        }

        public void AttachPresenter(MainPresenter presenter)
        {
            _presenter = presenter;
            // The presenter must be stored first, because the update dialog is built from its
            // AutoUpdater.
            _autoUpdateDialog = new AutoUpdateDialog(_presenter.AutoUpdater);
        }

        public IPictureView PhotoPane
        {
            get { return _panePicture; }
        }

        public IMusicView MusicPane
        {
            get { return _paneMusic; }
        }

        public IGlobalStatusView GlobalStatusPane
        {
            get { return _paneGlobalStatus; }
        }

        public IWindowsMediaPlayerListener WindowsMediaPlayerListener
        {
            get { return _windowsMediaPlayerListener; }
        }

        public bool EnableSyncControls
        {
            get { return _pnlComponents.Enabled; }
            set
            {
                // Always clears the solid overlay, then ties the panel's Enabled state and both
                // buttons' visibility to value. The getter reports only Enabled.
                InvokeSyncHandler(() =>
                    {
                        _pnlComponents.SolidOverlay = false;
                        _pnlComponents.Enabled = value;
                        _optionsButton.Visible = value;
                        _helpButton.Visible = value;
                    });
            }
        }

        public Image OverlayImage
        {
            set { InvokeHandler(() => _pnlComponents.Image = value); }
        }

        public Size OverlayImageOffset
        {
            set { InvokeHandler(() => _pnlComponents.ImageOffset = value); }
        }

        /// <summary>
        /// The given action fills the dialog's first action slot. The second slot gets empty text
        /// and a null action.
        /// </summary>
        public void ShowDotNetWarning(ThreadStart action)
        {
            ShowActionComplete(Resources.Language.MediaSyncTitle,
                                Resources.Language.UpdateForm,
                                Resources.Language.UpgradeDotNet,
                                Resources.Language.UpgradeDotNetLink,
                                "",
                                action,
                                null);
        }

        public IOptionsView SettingsDialog
        {
            get { return _settingsDialog; }
        }

        public bool OverlaySyncControls
        {
            get { return _pnlComponents.SolidOverlay; }
            set
            {
                // This is the inverse of EnableSyncControls: covering the panel also disables it
                // and hides both buttons. The taskbar entry then flashes if the window is not in
                // front.
                InvokeSyncHandler(() =>
                    {
                        _pnlComponents.SolidOverlay = value;
                        _pnlComponents.Enabled = !value;
                        _optionsButton.Visible = !value;
                        _helpButton.Visible = !value;
                        FlashWindowIfInactive();
                    });
            }
        }

        public void ShowWelcomeScreen(IBBMusicSyncAPI api, AutoUpdater autoUpdater)
        {            
            InvokeHandler(() =>
                {
                    // The presenter wires up the dialog before it opens modally, and the using
                    // block disposes it once it closes.
                    using (FirstLaunchDialog dlg = new FirstLaunchDialog())
                    {
                        _presenter.InitializeFirstLaunchPresenter(dlg);

                        dlg.ShowDialog(this);
                    }
                });
        }

        public void ShowNotification(Image notificationIcon, string message, EventHandler linkHandler)
        {
            InvokeHandler(() =>
                {
                    // The message goes into the notification's header text.
                    LinkNotification linkNotification = new LinkNotification {Header = {Text = message}};

                    NotificationDialog notificationDialog = new NotificationDialog(linkNotification);
                    notificationDialog.Icon = notificationIcon;

                    // Each resize of the main window moves the notification back to its spot near
                    // the bottom-right corner.
                    EventHandler onResize = (e, m) =>
                        {
                            SetNotificationPosition(notificationDialog);
                        };

                    // On disposal, the dialog is removed from the form's controls and the resize
                    // handler is unhooked, so a closed notification is never moved again.
                    notificationDialog.Disposed += (e, m) => 
                        {
                            Controls.Remove(notificationDialog);
                            Resize -= onResize;
                        };

                    // With a null linkHandler, nothing is hooked to a click on the notification.
                    if (linkHandler != null)
                    {
                        linkNotification.Click += linkHandler;
                    }

                    Resize += onResize;
                    // Positioned before Show, so it first appears in its final place.
                    SetNotificationPosition(notificationDialog);
                    notificationDialog.Show(this);
                });
        }

        public ThreadStart GetSyncErrorDialogHandler(SyncResult result)
        {
            // Calling this shows nothing. The returned delegate captures result and opens the
            // unsupported-items dialog each time it runs.
            return delegate
    				{
                        InvokeHandler(() =>
                                          {
                                              using (UnsupportedMediaItemList dlg = new UnsupportedMediaItemList(result))
                                              {
                                                  dlg.ShowDialog(this);
                                              }
                                          });
    				};
        }

        /// <summary>
        /// Sets the FriendlyName of the Device. This is the model name + the attached device address (if any)
        /// </summary>
        public String FriendlyName
        {
            set
            {
                InvokeHandler(() =>
                    {
                        // The title is rebuilt from the localized title every time, so repeated
                        // sets never pile up device names. Null or empty leaves just the title.
                        Text = Resources.Language.MediaSyncTitle;

                        if (!string.IsNullOrEmpty(value))
                        {
                            Text += DeviceNameSeparator + value;
                        }
                    });
            }
        }

        public void StartAnimation()
        {
            // Uses the Sync variant, so the indicator's state changes before the caller continues.
            InvokeSyncHandler(() => _progressIndicator.StartAnimation());
        }

        public void StopAnimation()
        {
            InvokeSyncHandler(() => _progressIndicator.StopAnimation());
        }

        public void ShowPane(MainViewPanes pane)
        {
            InvokeHandler(() =>
                            {
                                // Any other pane value leaves the current tab selected.
                                switch(pane)
                                {
                                    case MainViewPanes.Music:
                                        // Index 0 is music and 1 is pictures, matching the order
                                        // the tabs were added and GetMainViewPaneFromTabIndex.
                                        _tabComponents.SelectedIndex = 0;
                                        break;

                                    case MainViewPanes.Picture:
                                        _tabComponents.SelectedIndex = 1;
                                        break;
                                }
                            });
        }

        public void ShowUpdate()
        {
            InvokeHandler(() => _autoUpdateDialog.ShowDialog(this));
            // Pumps pending window messages once the invoke call has returned.
            Application.DoEvents();
        }

        public CustomTabControl TabControl
        {
            get { return _tabComponents; }
        }

        public DialogResult ShowMessage(string message, MessageBoxButtons buttons, MessageBoxIcon icon)
        {            
            // Stays None if the action has not run by the time InvokeSyncHandler returns.
            DialogResult result = DialogResult.None;

            InvokeSyncHandler(() =>
                {
                    // The caption is always the localized application title.
                    result = MessageBox.Show(message, Resources.Language.MediaSyncTitle, buttons, icon);
                });

            return result;
        }

        public bool ShowDoNotRemindMessage(string dialogTitle, string message)
        {
            bool result = false;
            InvokeSyncHandler(() =>
                                  {
                                      using (DoNotRemindDialog dlg = new DoNotRemindDialog(dialogTitle, message))
                                      {
                                          DoNotRemindPresenter presenter = new DoNotRemindPresenter(dlg);
                                          presenter.Start();
                                          dlg.ShowDialog(this);
                                          // Read only after the modal dialog closes, so it reflects
                                          // the user's final choice.
                                          result = dlg.DoNotRemind;
                                      }
                                  });
            return result;
        }

        public void ShowActionComplete(string dialogTitle, string titleMessage, string detailsMessage, string actionMessage, string secondActionMessage, ThreadStart action, ThreadStart secondAction)
        {
            // Flashes before the blocking modal call, so an inactive window signals while the
            // dialog waits for input.
            FlashWindowIfInactive();

            InvokeSyncHandler(() =>
            {
                using (SyncCompleteDialog dlg = new SyncCompleteDialog(dialogTitle, titleMessage, detailsMessage, actionMessage, secondActionMessage))
                {
                    ISyncCompletePresenter presenter = new SyncCompletePresenter(dlg, action, secondAction);
                    presenter.Start();
                    dlg.ShowDialog(this);
                }
            });
        }

        /// <summary>
        /// Runs directly on the calling thread, without either invoke wrapper. It takes the updater
        /// from ApplicationPresenters.MainPresenter, not from _presenter.
        /// </summary>
        public void DisplayHelp()
        {
            using (AboutDialog aboutDialog = new AboutDialog())
            {
                IAboutPresenter presenter = new AboutPresenter(aboutDialog, ApplicationPresenters.MainPresenter.AutoUpdater);
                presenter.Start();

                aboutDialog.ShowDialog(this);
            }
        }

        #endregion
        #region Helpers
        
        private void InitializeTheme()
        {
            InvokeHandler(() =>
                            {
                                // The same color is used for normal, hover and fore colors, so the
                                // Options text never changes color on hover.
                                _optionsButton.ForeColor = Colors.LinkColor;
                                _optionsButton.HoverColor = Colors.LinkColor;
                                _optionsButton.NormalColor = Colors.LinkColor;

                                LayoutHelpAndOptions();
                            });
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The buttons sit outside the table layout, so they must be placed again whenever the
            // panel's width changes.
            LayoutHelpAndOptions();
        }

        private void LayoutHelpAndOptions()
        {
            const int spaceBetweenButtons = 2; 
            const int rightPadding = 8;

            // For example, with a 791-pixel panel and the 32-pixel Help button, Left is 791 - 32 -
            // 8 = 751. A 70-pixel Options button then lands at 751 - 70 - 2 = 679. Both tops sit 8
            // pixels above the panel.
            _helpButton.Left = _pnlComponents.Width - _helpButton.Width - rightPadding;
            _helpButton.Top = _pnlComponents.Top - rightPadding;

            _optionsButton.Left = _helpButton.Left - _optionsButton.Width - spaceBetweenButtons;
            _optionsButton.Top = _pnlComponents.Top - rightPadding;

            // Makes Help match the height of Options, which sizes itself to its text.
            _helpButton.AutoSizeMode = AutoSizeMode.GrowOnly;
            _helpButton.Height = _optionsButton.Height;

            // Brought in front of the table layout so the buttons draw over the panel's edge; Help
            // goes last and ends up on top.
            _optionsButton.BringToFront();
            _helpButton.BringToFront();            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The settings dialog and the presenter are owned by this form and disposed with
                // it.
                _settingsDialog.Dispose();

                _presenter.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void WndProc(ref Message m)
        {
            // Base handling runs first; only then does the autoplay interceptor see the message.
            base.WndProc(ref m);

            if (_autoplayInterceptor != null)
            {
                _autoplayInterceptor.WndProc(this, ref m);
            }
        }

        private void InitializeStrings()
        {
            InvokeHandler(() =>
                            {
                                _optionsButton.Text = Resources.Language.OptionsLabel;

                                //Save the device name
                                int delimIndex = Text.IndexOf(DeviceNameSeparator);

                                // Stays null when the title has no separator, so FriendlyName then
                                // writes the bare localized title.
                                string fname = null;

                                if (delimIndex != -1)
                                {
                                    // For example, with the title "Title - Phone", IndexOf returns
                                    // 5. Adding the separator's length of 3 gives 8, and Substring
                                    // yields "Phone".
                                    delimIndex += DeviceNameSeparator.Length;

                                    fname = Text.Substring(delimIndex);
                                }

                                // Setting FriendlyName rebuilds the title with the new locale's
                                // title and the saved device name.
                                FriendlyName = fname;

                                // Tab text is reset and the control redrawn only when a tab's text
                                // differs from the current locale's.
                                if (_musicTab.Text != Resources.Language.Music || _picturesTab.Text != Resources.Language.Pictures)
                                {
                                    _musicTab.Text = Resources.Language.Music;
                                    _picturesTab.Text = Resources.Language.Pictures;
                                    _tabComponents.Refresh();
                                }

                                _ttHelpTooltip.SetToolTip(_helpButton, Resources.Language.HelpLabel);

                                LayoutHelpAndOptions();
                            });
        }

        private void HelpButtonClicked()
        {
            _presenter.ShowHelp();
        }
        
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The presenter starts the application once the form has loaded, so AttachPresenter
            // must have run before then.
            _presenter.LoadApp();
        }

        public void SetRightToLeft()
        {
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {            
            // On first show, the panel is covered and its controls disabled until the presenter
            // calls EnableSyncControls or OverlaySyncControls.
            OverlaySyncControls = true;
        }

        private void OnSelectedTabChanged(object sender, EventArgs e)
        {
            // Reports the newly selected tab, mapped to a pane, to the presenter.
            _presenter.SwitchPane(SelectedPane);
        }

        private void SetNotificationPosition(NotificationDialog notificationDialog)
        {
            InvokeHandler(() => 
                {
                    if (notificationDialog == null)
                    {
                        return;
                    }

                    // Workout the chrome of this form
                    int xBorder = (Size.Width - ClientSize.Width) / 2;
                    // Half the width difference is taken as one side border. Whatever remains of
                    // the height difference after both side borders is treated as title and bottom
                    // chrome.
                    int xBottomBorder = Size.Height - ClientSize.Height - (2 * xBorder);

                    // For example, with an outer size of 807×738, a client size of 791×700 and a
                    // 300×100 dialog, xBorder is 8 and xBottomBorder is 22. That gives x = 807 -
                    // 300 - 16 = 491 and y = 738 - 100 - 16 - 22 - 100 = 500.
                    int x = Size.Width - notificationDialog.Width - (2 * xBorder);
                    int y = Size.Height - notificationDialog.Height - (2 * xBorder) - xBottomBorder - NotificationBottomOffset;

                    // The point is in client coordinates, so PointToScreen converts it before it
                    // is used as the dialog's screen location.
                    notificationDialog.Location = PointToScreen(new Point(x, y));
                });
        }

        private void FlashWindowIfInactive()
        {
            InvokeHandler(() =>
                 {
                     // Compares the foreground window handle with this form's handle as 32-bit
                     // integers; the flash happens only when another window is in front.
                     if (WindowExtensions.GetForegroundWindow() != Handle.ToInt32())
                     {
                         // Flashes both the caption and the taskbar button until the window
                         // comes to the foreground.
                         WindowExtensions.FlashWindow(this, WindowFlashOptions.FlashAllUntilFocus);
                     }
                 });
        }

        private static MainViewPanes GetMainViewPaneFromTabIndex(int index)
        {
            switch(index)
            {
                case 0:
                    return MainViewPanes.Music;

                case 1:
                    return MainViewPanes.Picture;

                default:
                    // Any index outside the two tabs, including -1, is treated as an error instead
                    // of being mapped to a pane.
                    throw new InvalidOperationException("Invalid index");
            }
        }

        private void OptionsButtonClicked()
        {
            // The presenter refreshes the options before the modal settings dialog opens.
            _presenter.RefreshOptions();
            _settingsDialog.ShowDialog(this);
        }

        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Builds a two-row table with the status pane over the overlay panel. On Itanium, the
        /// window is fixed at its current size and cannot be maximized. It also hooks Load and
        /// Shown to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ttHelpTooltip = new System.Windows.Forms.ToolTip(this.components);
            this._tblLayout = new System.Windows.Forms.TableLayoutPanel();
            this._paneGlobalStatus = new global::Torrora.UI.MediaSync.Views.GlobalStatusPane();
            this._pnlComponents = new Torrora.UI.Components.OverlayPanel();
            this._progressIndicator = new Torrora.UI.Components.CustomProgressIndicator();
            this._tblLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblLayout
            // 
            this._tblLayout.ColumnCount = 1;
            this._tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblLayout.Controls.Add(this._paneGlobalStatus, 0, 0);
            this._tblLayout.Controls.Add(this._pnlComponents, 0, 1);
            this._tblLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tblLayout.Location = new System.Drawing.Point(0, 0);
            this._tblLayout.Margin = new System.Windows.Forms.Padding(4);
            this._tblLayout.Name = "_tblLayout";
            this._tblLayout.RowCount = 2;
            this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 77F));
            this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._tblLayout.Size = new System.Drawing.Size(791, 700);
            this._tblLayout.TabIndex = 0;
            // 
            // _paneGlobalStatus
            // 
            this._paneGlobalStatus.Animation = null;
            this._paneGlobalStatus.BackColor = System.Drawing.Color.Transparent;
            this._paneGlobalStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this._paneGlobalStatus.Location = new System.Drawing.Point(0, 0);
            this._paneGlobalStatus.Margin = new System.Windows.Forms.Padding(0);
            this._paneGlobalStatus.Name = "_paneGlobalStatus";
            this._paneGlobalStatus.Size = new System.Drawing.Size(791, 77);
            this._paneGlobalStatus.TabIndex = 5;
            // 
            // _pnlComponents
            // 
            this._pnlComponents.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pnlComponents.ImageOffset = new System.Drawing.Size(0, 100);
            this._pnlComponents.Image = global::Torrora.UI.MediaSync.Properties.Resources.MediaSync_graphic_connectPCtoBB;
            this._pnlComponents.Location = new System.Drawing.Point(0, 77);
            this._pnlComponents.Margin = new System.Windows.Forms.Padding(0);
            this._pnlComponents.Name = "_pnlComponents";
            this._pnlComponents.Size = new System.Drawing.Size(791, 623);
            this._pnlComponents.SolidOverlay = false;
            this._pnlComponents.TabIndex = 6;
            // 
            // _progressIndicator
            // 
            this._progressIndicator.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._progressIndicator.Animation = null;
            this._progressIndicator.BackColor = System.Drawing.Color.Transparent;
            this._progressIndicator.FadeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(83)))), ((int)(((byte)(135)))));
            this._progressIndicator.InterpolationHigh = 255;
            this._progressIndicator.InterpolationLow = 100;
            this._progressIndicator.InterpolationStep = 5;
            this._progressIndicator.Location = new System.Drawing.Point(265, 211);
            this._progressIndicator.Name = "_progressIndicator";
            this._progressIndicator.Size = new System.Drawing.Size(272, 152);
            this._progressIndicator.StaticColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(143)))), ((int)(((byte)(140)))));
            this._progressIndicator.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
            this.ClientSize = new System.Drawing.Size(791, 700);
            this.Controls.Add(this._tblLayout);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(801, 580);

            if (Torrora.Application.Utilities.SystemEnvironment.Instance.GetArchitecture() == Torrora.Application.Utilities.CpuArchitecture.Itanium)
            {
                this.MaximumSize = this.Size;
                this.MinimumSize = this.Size;
                this.MaximizeBox = false;
            }


            this.Name = "MainForm";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this._tblLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
