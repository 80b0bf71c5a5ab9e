/*
 * Runs a setup wizard form and the sequence object that drives it. The form shows one panel at a
 * time from a fixed ordered list, and an index into that list controls both which panel is visible
 * and which buttons are offered. A background sequence thread waits on a shared ManualResetEvent
 * that the form sets when installing should start, when the user cancels and when the wizard ends.
 * That thread reaches the form through the public Trigger methods, which marshal onto the UI
 * thread. The sequence object is also the event publisher the form queries for language, licence
 * state, chain result and cancel flags. It fetches the licence file on a separate thread, falls
 * back to the copy on the installation media, and reports the outcome through a callback.
 */
using System;
using SetupDll;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.IO;
using System.Globalization;
using System.Reflection;
using InstallerWrapper;

namespace SetupExtension
{
	public class mainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The panels all receive the same event publisher, so they share licence, cancel and
		/// language state with the form and the sequence.
		/// </summary>
		private PanelInit _panelInit;
		private PanelWelcome _panelWelcome;
		private PanelLicense _panelLicense;
		private PanelInstallPreview _panelInstallPreview;
		private PanelProgress _panelProgress;
		private panelSetupCompleteSuccess _panelSetupCompleteSuccess;
		private panelSetupCompleteError _panelSetupCompleteError;
		private System.Windows.Forms.Button ButtonCancel;
		private System.Windows.Forms.Button ButtonNext;
		private System.Windows.Forms.Button ButtonBack;
		/// <summary>
		/// Wizard order is fixed by this array. NextPanel and ErrorPanel rely on the error panel
		/// being the last entry.
		/// </summary>
		private System.Windows.Forms.UserControl[] panelList;
		/// <summary>
		/// Index into panelList of the current step. NextPanel can push it to panelList.Length, and
		/// at that point the form closes.
		/// </summary>
		private int iPanelListCounter;
		private IEventPublisher_Project _iEventPublisher;
		private CultureInfo ci;
		private string _productDisplayName;
		/// <summary>
		/// Localised button and message strings are looked up here with the culture held in ci.
		/// </summary>
		private System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("SetupExtension.Resources.SetupExtensionStrings", System.Reflection.Assembly.GetExecutingAssembly());
		/// <summary>
		/// The three events below are wired once in the constructor to NextPanel, ErrorPanel and
		/// ErrorMessage, so they are never null when the Trigger methods run.
		/// </summary>
		delegate void NextPanelDelegate();					// delegates to cross thread boundary
		delegate void ErrorPanelDelegate();
		delegate void ErrorMessageDelegate(string msg);
		private event NextPanelDelegate ShowNextPanel;		// events to cross thread boundary
		private event ErrorPanelDelegate ShowErrorPanel;
		private event ErrorMessageDelegate ShowErrorMessage;

		/// <summary>
		/// Every panel is placed at the origin with the same 462x320 size, so the panels stack on
		/// top of each other and only Show/Hide decides which one the user sees.
		/// </summary>
		private void InitializePanels()
		{
			_panelInit = new PanelInit(_iEventPublisher);
			_panelWelcome = new PanelWelcome(_iEventPublisher);
			_panelLicense = new PanelLicense(_iEventPublisher);
			_panelInstallPreview = new PanelInstallPreview(_iEventPublisher);
			_panelProgress = new PanelProgress(_iEventPublisher);
			_panelSetupCompleteSuccess = new panelSetupCompleteSuccess(_iEventPublisher);
			_panelSetupCompleteError = new panelSetupCompleteError(_iEventPublisher);
			//
			// _panelInit
			//
			this._panelInit.Location = new System.Drawing.Point(0, 0);
			this._panelInit.Name = "_panelInit";
			this._panelInit.Size = new System.Drawing.Size(462, 320);
			this._panelInit.TabIndex = 0;
			this._panelInit.Visible = false;
			//
			// _panelWelcome
			//
			this._panelWelcome.Location = new System.Drawing.Point(0, 0);
			this._panelWelcome.Name = "_panelWelcome";
			this._panelWelcome.Size = new System.Drawing.Size(462, 320);
			this._panelWelcome.TabIndex = 0;
			this._panelWelcome.Visible = true;
			//
			// _panelLicense
			//
			this._panelLicense.Location = new System.Drawing.Point(0, 0);
			this._panelLicense.Name = "_panelLicense";
			this._panelLicense.Size = new System.Drawing.Size(462, 320);
			this._panelLicense.TabIndex = 0;
			this._panelLicense.Visible = false;
			//
			// _panelInstallPreview
			//
			this._panelInstallPreview.Location = new System.Drawing.Point(0, 0);
			this._panelInstallPreview.Name = "_panelInstallPreview";
			this._panelInstallPreview.Size = new System.Drawing.Size(462, 320);
			this._panelInstallPreview.TabIndex = 0;
			this._panelInstallPreview.Visible = false;
			//
			// _panelProgress
			//
			this._panelProgress.Location = new System.Drawing.Point(0, 0);
			this._panelProgress.Name = "_panelProgress";
			this._panelProgress.Size = new System.Drawing.Size(462, 320);
			this._panelProgress.TabIndex = 0;
			this._panelProgress.Visible = false;
			//
			// _panelSetupCompleteSuccess
			//
			this._panelSetupCompleteSuccess.Location = new System.Drawing.Point(0, 0);
			this._panelSetupCompleteSuccess.Name = "_panelSetupCompleteSuccess";
			this._panelSetupCompleteSuccess.Size = new System.Drawing.Size(462, 320);
			this._panelSetupCompleteSuccess.TabIndex = 0;
			this._panelSetupCompleteSuccess.Visible = false;
			//
			// _panelSetupCompleteError
			//
			this._panelSetupCompleteError.Location = new System.Drawing.Point(0, 0);
			this._panelSetupCompleteError.Name = "_panelSetupCompleteError";
			this._panelSetupCompleteError.Size = new System.Drawing.Size(462, 320);
			this._panelSetupCompleteError.TabIndex = 0;
			this._panelSetupCompleteError.Visible = false;
			//
			// must add panels in the same order they are define at the top of this file
			//
			this.Controls.Add(this._panelInit);
			this.Controls.Add(this._panelWelcome);
			this.Controls.Add(this._panelLicense);
			this.Controls.Add(this._panelInstallPreview);
			this.Controls.Add(this._panelProgress);
			this.Controls.Add(this._panelSetupCompleteSuccess);
			this.Controls.Add(this._panelSetupCompleteError);
		}

		private const int MOUSEEVENTF_LEFTDOWN = 0x02;
		private const int MOUSEEVENTF_LEFTUP = 0x04;

		private void DoMouseClick()
		{
			// The point is built from the form's desktop location plus 10 pixels, and the
			// cursor is moved there before the click.
			System.Drawing.Point p = new System.Drawing.Point(DesktopLocation.X + 10, DesktopLocation.Y + 10);
			System.Windows.Forms.Cursor.Position = p;
			// The down and up flags are combined into a single call, which gives one
			// press-and-release of the left button.
			MsiInterop.mouse_event(MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, p.X, p.Y, 0, 0);
		}

		public mainForm(IEventPublisher_Project iEventPublisher, ManualResetEvent uiWaitEvent, string productDisplayName)
		{
			_iEventPublisher = iEventPublisher;

			// The culture is read here for the first time. Load and SetDialogButtons read it
			// again, so a language change made later is picked up.
			ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

			InitializeComponent();

			InitializePanels();

			panelList = new System.Windows.Forms.UserControl[] { _panelInit, _panelWelcome, _panelLicense, _panelInstallPreview, _panelProgress, _panelSetupCompleteSuccess, _panelSetupCompleteError };
			// The init panel (index 0) is shown first. Load also resets the counter to 0 to match.
			panelList[0].Visible = true;

			// The licence panel turns Next on or off as the agreement is accepted, and it can
			// force a cancel without asking the user.
			_panelLicense.EnableNextButton += new LicenseNextButtonHandler(EnableNextButton);
			_panelLicense.ForceCancelInstall += new LicenseCancelButtonHandler(ForceCancelInstall);
			ShowNextPanel += new NextPanelDelegate(this.NextPanel);
			ShowErrorPanel += new ErrorPanelDelegate(this.ErrorPanel);
			ShowErrorMessage += new ErrorMessageDelegate(this.ErrorMessage);
			ShowWindowsInstallerPrompt += new SetupDll.WindowsInstallerMsgDelegate(this.WindowsInstallerPrompt);
			_uiWaitEvent = uiWaitEvent;
			_productDisplayName = productDisplayName;
		}

		/// <summary>
		/// Control.Invoke runs NextPanel on the UI thread and blocks the calling worker thread
		/// until it returns.
		/// </summary>
		public void TriggerShowNextPanel()
		{
			this.Invoke(ShowNextPanel);
		}

		public void TriggerShowErrorPanel()
		{
			this.Invoke(ShowErrorPanel);
		}

		public void TriggerShowErrorMessage(string msg)
		{
			// Unlike the two methods above, this runs the handler on the caller's thread.
			// ErrorMessage then marshals the MessageBox itself.
			ShowErrorMessage.Invoke(msg);
		}

		private event SetupDll.WindowsInstallerMsgDelegate ShowWindowsInstallerPrompt;

		public void TriggerShowWindowsInstallerPrompt(string msg)
		{
			// The handler is called on the caller's thread. WindowsInstallerPrompt marshals to the
			// UI thread and blocks until the user answers Yes or No.
			ShowWindowsInstallerPrompt.Invoke(msg);
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainForm));
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.ButtonNext = new System.Windows.Forms.Button();
			this.ButtonBack = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ButtonCancel
			// 
			this.ButtonCancel.BackColor = System.Drawing.SystemColors.Control;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButtonCancel.ForeColor = System.Drawing.Color.Black;
			this.ButtonCancel.Location = new System.Drawing.Point(373, 315);
			this.ButtonCancel.Name = "ButtonCancel";
			this.ButtonCancel.Size = new System.Drawing.Size(88, 30);
			this.ButtonCancel.TabIndex = 0;
			this.ButtonCancel.UseVisualStyleBackColor = true;
			this.ButtonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
			// 
			// ButtonNext
			// 
			this.ButtonNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ButtonNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButtonNext.ForeColor = System.Drawing.Color.Black;
			this.ButtonNext.Location = new System.Drawing.Point(277, 315);
			this.ButtonNext.Name = "ButtonNext";
			this.ButtonNext.Size = new System.Drawing.Size(88, 30);
			this.ButtonNext.TabIndex = 1;
			this.ButtonNext.Click += new System.EventHandler(this.ButtonNext_Click);
			// 
			// ButtonBack
			// 
			this.ButtonBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ButtonBack.ForeColor = System.Drawing.Color.Black;
			this.ButtonBack.Location = new System.Drawing.Point(187, 315);
			this.ButtonBack.Name = "ButtonBack";
			this.ButtonBack.Size = new System.Drawing.Size(88, 30);
			this.ButtonBack.TabIndex = 2;
			this.ButtonBack.Click += new System.EventHandler(this.ButtonBack_Click);
			// 
			// mainForm
			// 
			this.AcceptButton = this.ButtonNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.ButtonCancel;
			this.ClientSize = new System.Drawing.Size(464, 350);
			this.ControlBox = false;
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonNext);
			this.Controls.Add(this.ButtonBack);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(100, 100);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "mainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.mainForm_Paint);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.mainForm_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mainForm_KeyDown);
			this.Load += new System.EventHandler(this.mainForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void mainForm_Load(object sender, EventArgs e)
		{

			ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

			this.Text = _productDisplayName;
			// If no product name was passed, the title falls back to a fixed "Setup".
			if (string.IsNullOrEmpty(this.Text))
			{
				this.Text = "Setup";
			}

			ButtonCancel.Text = LocRM.GetString("btnCancel", ci);
			ButtonBack.Text = LocRM.GetString("btnBack", ci);
			ButtonNext.Text = LocRM.GetString("btnNext", ci);

			iPanelListCounter = 0;
			SetDialogButtons();
			BringToFront();
			// The order is bring to front, send the synthetic click, then activate.
			DoMouseClick();
			Activate();
		}

		private void mainForm_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees Alt+F4 before any panel. It is routed through the
			// same cancel logic as the Cancel button.
			if (e.KeyCode == Keys.F4 && e.Alt == true)
			{
				ButtonCancel_Click(sender, e);
			}
		}

		private void mainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only the two completion panels, or an index past the last panel, get a Cancel result.
			// Every other step sets None.
			if (iPanelListCounter >= panelList.Length ||
				string.Compare(panelList[iPanelListCounter].Name, "_panelSetupCompleteSuccess") == 0 ||
				string.Compare(panelList[iPanelListCounter].Name, "_panelSetupCompleteError") == 0)
			{
				DialogResult = DialogResult.Cancel;		// allow user to force terminate the form
			}
			else
			{
				DialogResult = DialogResult.None;		// ignore all close requests during the install
			}
		}

		private void mainForm_Paint(object sender, PaintEventArgs e)
		{
			SetDialogButtons();	// set buttons each time to update culture changes
		}

		/// <summary>
		/// The branch is chosen by the current panel's Name string, which must match the names set
		/// in InitializePanels. If no name matches, the buttons are left unchanged.
		/// </summary>
		private void SetDialogButtons()
		{
			ci = new CultureInfo(_iEventPublisher.GenericEventPublisher.GetLanguage());

			if (string.Compare(panelList[iPanelListCounter].Name, "_panelInit") == 0)
			{
				ButtonBack.Visible = false;
				ButtonBack.Enabled = false;

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnCancel", LocRM, ci);

				ButtonNext.Visible = false;
				ButtonNext.Enabled = false;
				ButtonNext.Text = UIHandler.SafeLoadString("btnNext", LocRM, ci);
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelWelcome") == 0)
			{
				ButtonBack.Visible = false;
				ButtonBack.Enabled = false;

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnCancel", LocRM, ci);

				ButtonNext.Visible = true;
				ButtonNext.Enabled = true;
				ButtonNext.Text = UIHandler.SafeLoadString("btnNext", LocRM, ci);
				ButtonNext.Focus();
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelLicense") == 0)
			{
				ButtonBack.Visible = true;
				ButtonBack.Enabled = true;
				ButtonBack.Text = UIHandler.SafeLoadString("btnBack", LocRM, ci);

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnCancel", LocRM, ci);

				ButtonNext.Visible = true;
				// Next is enabled only when the publisher reports the licence as accepted ("1").
				// Otherwise focus goes to Back.
				if (string.Compare(_iEventPublisher.GenericEventPublisher.LicenseAccepted, "1") == 0)
				{
					ButtonNext.Enabled = true;
					ButtonNext.Focus();
				}
				else
				{
					ButtonBack.Focus();
					ButtonNext.Enabled = false;
				}
				ButtonNext.Text = UIHandler.SafeLoadString("btnNext", LocRM, ci);
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelInstallPreview") == 0)
			{
				ButtonBack.Visible = true;
				ButtonBack.Enabled = true;
				ButtonBack.Text = UIHandler.SafeLoadString("btnBack", LocRM, ci);

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnCancel", LocRM, ci);

				ButtonNext.Visible = true;
				ButtonNext.Enabled = true;
				// On the preview step the Next button starts the install, so it gets the install
				// caption instead of Next.
				ButtonNext.Text = UIHandler.SafeLoadString("btnInstall", LocRM, ci);
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelProgress") == 0)
			{
				ButtonBack.Visible = false;
				ButtonBack.Enabled = false;

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = ButtonCancel.Enabled;			// user cannot cancel during actual install
				ButtonCancel.Text = UIHandler.SafeLoadString("btnCancel", LocRM, ci);

				ButtonNext.Visible = false;
				ButtonNext.Enabled = false;
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelSetupCompleteSuccess") == 0)
			{
				ButtonBack.Visible = false;
				ButtonBack.Enabled = false;

				ButtonNext.Visible = false;
				ButtonNext.Enabled = false;

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnFinish", LocRM, ci);
				// Finish closes the form with OK on success. The error branch below leaves the
				// button's DialogResult as it was.
				ButtonCancel.DialogResult = DialogResult.OK;			// user can cancel during final screen
				// The cursor is restored here because StepProgressBar switches it to the wait
				// cursor.
				Cursor = Cursors.Default;
			}
			else if (string.Compare(panelList[iPanelListCounter].Name, "_panelSetupCompleteError") == 0)
			{
				ButtonBack.Visible = false;
				ButtonBack.Enabled = false;

				ButtonNext.Visible = false;
				ButtonNext.Enabled = false;

				ButtonCancel.Visible = true;
				ButtonCancel.Enabled = true;
				ButtonCancel.Text = UIHandler.SafeLoadString("btnFinish", LocRM, ci);
				Cursor = Cursors.Default;
			}
		}

		private void PrevPanel()
		{
			// The index never goes below 0. For example, from the licence panel (2) Back hides it
			// and shows welcome (1). Going back to index 0 leaves the init panel hidden.
			if ((iPanelListCounter > 0) && (iPanelListCounter < panelList.Length))
			{
				panelList[iPanelListCounter].Hide();
				iPanelListCounter--;
				SetDialogButtons();
				if (iPanelListCounter > 0)
				{
					panelList[iPanelListCounter].Show();
				}
			}
		}
		private ManualResetEvent _uiWaitEvent;

		/// <summary>
		/// Reached from the Next button and, through TriggerShowNextPanel, from the sequence
		/// thread. Buttons are set for the new index before the chain result is checked.
		/// </summary>
		private void NextPanel()
		{
			if ((iPanelListCounter >= 0) && (iPanelListCounter < panelList.Length))
			{
				panelList[iPanelListCounter].Hide();
			}

			iPanelListCounter++;

			if ((iPanelListCounter >= 0) && (iPanelListCounter < panelList.Length))
			{
				SetDialogButtons();
				if (string.Compare(panelList[iPanelListCounter].Name, "_panelProgress") == 0)
				{
					_uiWaitEvent.Set();		// allow sequence thread to begin setup immediately
				}
				// We do not show PanelSetupCompleteSuccess if there was an error
				// We do not show PanelSetupCompleteError is there was a successful exit
				// panelList checks are the last ones
				InstallChainResult chainResult = _iEventPublisher.GenericEventPublisher.GetChainResult();
				// If the chain failed or was cancelled, the last panel (error) is shown instead of
				// the indexed one and the index moves up by one. For example, from progress (4)
				// the increment above makes it 5, and this makes it 6, the error entry.
				if (chainResult == InstallChainResult.INSTALLCHAIN_FAILURE ||
					chainResult == InstallChainResult.INSTALLCHAIN_CANCEL)
				{
					panelList[panelList.Length - 1].Show();		// setup error panel
					iPanelListCounter++;
				}
				else
				{
					panelList[iPanelListCounter].Show();
					// After the success panel is shown, the index moves on to 6, the error entry.
					// Paint and the Cancel/Finish handler then look at that entry, and both treat
					// the button as a finish and close control.
					if (string.Compare(panelList[iPanelListCounter].Name, "_panelSetupCompleteSuccess") == 0)
					{
						iPanelListCounter++;						// set up error panel
					}
				}
			}
			else
			{
				// Past the last entry, the waiting thread is released and the modal form closes.
				_uiWaitEvent.Set();		// shut all down
				Close();				// end modal form
			}
		}

		/// <summary>
		/// Jumps straight to the last entry from any step, hiding the current panel if the index is
		/// in range. It does not call SetDialogButtons itself.
		/// </summary>
		private void ErrorPanel()
		{
			if ((iPanelListCounter >= 0) && (iPanelListCounter < panelList.Length))
			{
				panelList[iPanelListCounter].Hide();
			}
			iPanelListCounter = panelList.Length - 1;
			panelList[iPanelListCounter].Show();
		}

		private void ErrorMessage(string msg)
		{
			// avoid cross thread errors
			if (!string.IsNullOrEmpty(msg))
			{
				// A null or empty message shows nothing. Otherwise the box is shown on the UI
				// thread, through Invoke when called from another thread.
				if (InvokeRequired)
				{
					this.Invoke((MethodInvoker)delegate()
					{
			            MessageBox.Show(msg, _productDisplayName);
					});
				}
				else
				{
		            MessageBox.Show(msg, _productDisplayName);
				}
			}
		}

		private void WindowsInstallerPrompt(string msg)
		{
			if (!string.IsNullOrEmpty(msg))
			{
				if (InvokeRequired)
				{
					this.Invoke((MethodInvoker)delegate()
					{
						// The answer is passed back to the publisher as the string "Yes" or "No".
						// On Yes the init panel's text is refreshed too.
						if (MessageBox.Show(msg, _productDisplayName, MessageBoxButtons.YesNo) == DialogResult.Yes)
						{
							_iEventPublisher.GenericEventPublisher.ProcessWindowsInstallerPromptResult("Yes");
							_panelInit.UpdateInitString();
						}
						else
						{
							_iEventPublisher.GenericEventPublisher.ProcessWindowsInstallerPromptResult("No");
						}
					});
				}
				else
				{
					if (MessageBox.Show(msg, _productDisplayName, MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						_iEventPublisher.GenericEventPublisher.ProcessWindowsInstallerPromptResult("Yes");
						_panelInit.UpdateInitString();
					}
					else
					{
						_iEventPublisher.GenericEventPublisher.ProcessWindowsInstallerPromptResult("No");
					}
				}
			}
		}

		private void ButtonBack_Click(object sender, System.EventArgs e)
		{
			PrevPanel();
		}

		private void ButtonNext_Click(object sender, System.EventArgs e)
		{
			// Once setup has been cancelled ("1"), Next no longer moves through panels and only
			// releases the waiting thread.
			if (string.Compare(_iEventPublisher.GenericEventPublisher.SetupCancelled, "1") != 0)
			{
				NextPanel();
			}
			else
			{
				_uiWaitEvent.Set();		// unblock msi thread
			}
		}

		private void ButtonCancel_Click(object sender, System.EventArgs e)
		{
			// The button carries DialogResult.Cancel, and the form has already taken that value
			// when Click fires. Resetting it keeps the modal form open unless a case below closes
			// it.
			DialogResult = DialogResult.None;
			switch (panelList[iPanelListCounter].Name)
			{
				case "_panelWelcome":
				case "_panelLicense":
				case "_panelInstallPreview":
					// Before the install starts, a confirmed cancel only sets the flag and wakes
					// the waiting thread. Declining changes nothing.
					if (ConfirmCancelInstall() == DialogResult.Yes)
					{
						_iEventPublisher.GenericEventPublisher.SetupCancelled = "1";
						_uiWaitEvent.Set();		// unblock msi thread
					}
					break;

				case "_panelProgress":
					// try to terminate MSI so it will initiate its rollback
					_iEventPublisher.GenericEventPublisher.SuspendMsiForCancel();
					// MSI stays suspended while the question is on screen. It is resumed on both
					// answers; on Yes the rollback is triggered first, so the held progress
					// message already answers cancel.
					if (ConfirmCancelInstall() == DialogResult.Yes)
					{
						_iEventPublisher.GenericEventPublisher.SetupCancelled = "1";
						_iEventPublisher.GenericEventPublisher.TriggerMsiRollback();
						_iEventPublisher.GenericEventPublisher.ResumeMsiForCancel();
					}
					else
					{
						_iEventPublisher.GenericEventPublisher.ResumeMsiForCancel();
					}
					break;

				case "_panelSetupCompleteSuccess":
				case "_panelSetupCompleteError":
					// final dialog cancel button doubles as finish button
					_uiWaitEvent.Set();		// unblock msi thread
					Close();				// end modal form
					break;

				// Reached on the init panel, so cancel does nothing there.
				default:					// end up here only if cancel is not allowed
					break;
			}
		}

		private void EnableNextButton(bool bEnable)
		{
			ButtonNext.Enabled = bEnable;
		}

		/// <summary>
		/// Has the same effect as a confirmed cancel before the install, but without asking the
		/// user.
		/// </summary>
		private void ForceCancelInstall()
		{
			_iEventPublisher.GenericEventPublisher.SetupCancelled = "1";
			_uiWaitEvent.Set();		// unblock msi thread
		}

		public void OnUpdateProgress(UpdateProgressArgs args)
		{
			// One exact progress text takes the StepProgressBar path, which also locks Cancel. All
			// other updates go straight to the progress panel.
			if (String.Compare("InstallRemoveTorroraUsbDriverNT", args.ProgressText) == 0)
				StepProgressBar(args);
			else
				_panelProgress.TriggerUpdateProgress(args);
		}

		private DialogResult ConfirmCancelInstall()
		{
			// The product display name is passed to string.Format, filling any placeholder in the
			// localised IDS_EXIT text. The caller compares the answer against Yes.
			return MessageBox.Show(
				string.Format(UIHandler.SafeLoadString("IDS_EXIT", LocRM, ci), _productDisplayName),
				_productDisplayName,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question
			);
		}

		private void StepProgressBar(UpdateProgressArgs args)
		{
			// Cancel is disabled and the wait cursor set on the UI thread. The update itself is
			// then forwarded from the caller's thread.
			if (InvokeRequired)
			{
				this.Invoke((MethodInvoker)delegate()
				{
					ButtonCancel.Enabled = false;
					this.Cursor = Cursors.WaitCursor;
				});
			}
			else
			{
				ButtonCancel.Enabled = false;
				this.Cursor = Cursors.WaitCursor;
			}

			_panelProgress.TriggerUpdateProgress(args);
		}
	}

	/// <summary>
	/// Returning itself as GenericEventPublisher means every publisher call the form and panels
	/// make lands on this sequence instance.
	/// </summary>
	public class Sequence_Project : Sequence, IEventPublisher_Project
	{
		public IEventPublisher GenericEventPublisher
		{
			get { return this; }
		}


		/// <summary>
		/// The download runs on a new thread, so the callback is invoked on that thread and not on
		/// the UI thread.
		/// </summary>
		public void StartSLADownload(SLADownloadDelegate notifyWhenFinished)
		{
			Thread t = new Thread(DownloadSlaFile);
			t.Start(notifyWhenFinished);
		}
		public Sequence_Project(IProperties properties, IProjectHooks projectHooks, IProductMsiManager msiManager)
			: base(properties, projectHooks, msiManager)
		{
		}

		/// <summary>
		/// Downloads the SLA ini file
		/// </summary>
		public void DownloadSlaIni()
		{
			// If the folder or server property is empty, a default is logged and used.
			// DownloadSlaFile repeats the same defaults.
			string SLAFolderName = _iProperties.GetProperty("SLAFolderName");
			if (string.IsNullOrEmpty(SLAFolderName))
			{
				SetupLog.WriteToLog("The SLAFolderName property is not set. Defaulting to SLAs");
				SLAFolderName = "SLAs";
			}

			string WebServerName = _iProperties.GetProperty("WebServerName");
			if (string.IsNullOrEmpty(WebServerName))
			{
				SetupLog.WriteToLog("The WebServerName property is not set. Defaulting to downloads.setup-host.example");
				WebServerName = "downloads.setup-host.example";
			}

			Download download = new Download(SLAFolderName, "", WebServerName);
			// Only SLA.ini is requested. Nothing is checked or returned afterwards.
			download.DownloadOneFile("SLA.ini");
		}

		public void DownloadSlaFile(object notifyWhenFinishedObj)
		{
			// The target is the temp folder joined with the file name held in PSZ_INSTALLSLA. The
			// same name is requested from the server below.
			string tempSLAFile = Path.Combine(Path.GetTempPath(), _iProperties.GetProperty("PSZ_INSTALLSLA"));
			// filePath keeps the original temp location
			string filePath = tempSLAFile;
			// Any earlier copy is removed first, so the existence check after the download can
			// only see a file fetched by this call.
			File.Delete(tempSLAFile);

			bool gotFile = true;

			string SLAFolderName = _iProperties.GetProperty("SLAFolderName");
			if (string.IsNullOrEmpty(SLAFolderName))
			{
				SetupLog.WriteToLog("The SLAFolderName property is not set. Defaulting to SLAs");
				SLAFolderName = "SLAs";
			}

			string WebServerName = _iProperties.GetProperty("WebServerName");
			if (string.IsNullOrEmpty(WebServerName))
			{
				SetupLog.WriteToLog("The WebServerName property is not set. Defaulting to downloads.setup-host.example");
				WebServerName = "downloads.setup-host.example";
			}

			Download download = new Download(SLAFolderName, "", WebServerName);
			// The download is judged only by whether the file then exists at tempSLAFile.
			download.DownloadOneFile(_iProperties.GetProperty("PSZ_INSTALLSLA"));

			// tempSLAFile is not set by download.DownloadOneFile, must check to see if the file exists
			if (!File.Exists(tempSLAFile))
			{
				// If we cannot download the SLA file from the web
				// we need to setup from the installation media
				// so copy the file to temp and
				// set the path to the file
				tempSLAFile = Path.Combine(_iProperties.GetProperty("SourcePath"), @"License\" + _iProperties.GetProperty("PSZ_INSTALLSLA"));
				// The fallback is SourcePath\License\<name>. It is copied over the temp location,
				// overwriting any file there, so callers always read the licence from filePath.
				if (File.Exists(tempSLAFile))
				{
					File.Copy(tempSLAFile, filePath, true);
				}
				else
				{
					// false is reported only when neither the download nor the media copy produced
					// a file.
					gotFile = false;
				}
			}
			// A null callback is allowed. Otherwise the object passed to the thread must be an
			// SLADownloadDelegate, and it is told whether a file is available.
			if (notifyWhenFinishedObj != null)
			{
				SLADownloadDelegate notifyWhenFinished = (SLADownloadDelegate)notifyWhenFinishedObj;
				notifyWhenFinished(gotFile);
			}
		}
	}
}
