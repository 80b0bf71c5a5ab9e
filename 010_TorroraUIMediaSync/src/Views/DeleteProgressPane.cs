/*
 * Shows progress while a presenter deletes music from the phone. OnLoad starts the presenter's
 * PerformDelete on a thread-pool thread, and its completion callback switches the pane to its
 * finished state: the spinner is hidden and Close is shown. The presenter must be attached before
 * the form loads, or the pane opens already finished. Every view setter goes through
 * InvokeHandler, which the completion callback also depends on because it runs off the UI thread.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Torrora.UI.Components;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Properties;
using Torrora.UI.MediaSync.Resources;

#endregion

namespace Torrora.UI.MediaSync.Views {
	public class DeleteProgressPane : CustomForm, IDeleteProgressView {
		#region [ Fields ]

		private IDeleteProgressPresenter _presenter;
		private IContainer components;
		private Label _lblMessage;
		private Button _btnClose;
		private PictureBox _picWaitSpin;
		private TableLayoutPanel _tblOuter;
		private PictureBox _picIcon;

		#endregion

		#region [ Constructors ]

		public DeleteProgressPane() {
			InitializeComponent();
		}

		#endregion

		#region [ Properties ]

		/// <summary>
		/// The spinner and Close are never shown together: true shows Close, false shows the
		/// spinner.
		/// </summary>
		private bool Finished {
			set {
				InvokeHandler( () => {
					_btnClose.Visible = value;
					_picWaitSpin.Visible = !value;
				} );
			}
		}

		#endregion

		#region [ IDeleteProgressView Members ]

		public void AttachPresenter( IDeleteProgressPresenter presenter ) {
			_presenter = presenter;
		}

		public string Title {
			set {
				InvokeHandler( () => Text = value );
			}
		}

		public Image Icon {
			set {
				InvokeHandler( () => _picIcon.Image = value );
			}
		}

		public string Content {
			set {
				InvokeHandler( () => _lblMessage.Text = value );
			}
		}

		#endregion

		#region [ Helpers ]

		/// <summary>
		/// The designer never sets Close's text, so the button gets it only here.
		/// </summary>
		protected override void InitializeStrings() {
			base.InitializeStrings();
			InvokeHandler( () => _btnClose.Text = Language.Close );
		}

		#endregion

		#region [ Overrides ]

		protected override void OnLoad( EventArgs e ) {
			base.OnLoad( e );
			if ( DesignMode )
				return;
			if ( _presenter != null ) {
				Finished = false;
				// Delegate BeginInvoke runs the delete on a thread-pool thread. The callback runs
				// after PerformDelete returns or throws, so the pane reaches its finished state
				// either way.
				ThreadStart execute = _presenter.PerformDelete;
				execute.BeginInvoke( result => {
					try {
						execute.EndInvoke( result );
					}
					catch ( Exception ex ) {
						Content = ex.Message;
					}
					finally {
						Finished = true;
					}
				}, null );
			}
			else
				Finished = true;
		}

		protected override void Dispose( bool disposing ) {
			if ( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#endregion

		#region [ Designer ]

		/// <summary>
		/// Close has DialogResult.Cancel, so when the pane is shown with ShowDialog, clicking it
		/// closes the form.
		/// </summary>
		private void InitializeComponent() {
			_lblMessage = new Label();
			_btnClose = new Button();
			_picWaitSpin = new PictureBox();
			_tblOuter = new TableLayoutPanel();
			_picIcon = new PictureBox();
			( (ISupportInitialize) _picWaitSpin ).BeginInit();
			_tblOuter.SuspendLayout();
			( (ISupportInitialize) _picIcon ).BeginInit();
			SuspendLayout();
			// 
			// _lblMessage
			// 
			_lblMessage.AutoSize = true;
			_lblMessage.Location = new Point( 58, 24 );
			_lblMessage.Margin = new Padding( 4, 0, 0, 4 );
			_lblMessage.Name = "_lblMessage";
			_lblMessage.Size = new Size( 236, 36 );
			_lblMessage.TabIndex = 1;
			_lblMessage.Text = "Deleting music off your GallaVia smartphone...";
			_lblMessage.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// _btnClose
			// 
			_btnClose.Anchor = AnchorStyles.None;
			_btnClose.AutoSize = true;
			_tblOuter.SetColumnSpan( _btnClose, 2 );
			_btnClose.DialogResult = DialogResult.Cancel;
			_btnClose.Font = new Font( "Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0 );
			_btnClose.Location = new Point( 145, 88 );
			_btnClose.Margin = new Padding( 0 );
			_btnClose.Name = "_btnClose";
			_btnClose.Size = new Size( 107, 28 );
			_btnClose.TabIndex = 3;
			// 
			// _picWaitSpin
			// 
			_tblOuter.SetColumnSpan( _picWaitSpin, 2 );
			_picWaitSpin.Anchor = AnchorStyles.None;
			_picWaitSpin.Image = Properties.Resources.WaitSpin;
			_picWaitSpin.Location = new Point( 108, 64 );
			_picWaitSpin.Margin = new Padding( 0 );
			_picWaitSpin.Name = "_picWaitSpin";
			_picWaitSpin.Size = new Size( 220, 19 );
			_picWaitSpin.SizeMode = PictureBoxSizeMode.AutoSize;
			_picWaitSpin.TabIndex = 4;
			_picWaitSpin.TabStop = false;
			// 
			// _tblOuter
			// 
			_tblOuter.ColumnCount = 2;
			_tblOuter.ColumnStyles.Add( new ColumnStyle() );
			_tblOuter.ColumnStyles.Add( new ColumnStyle( SizeType.Percent, 100f ) );
			_tblOuter.Controls.Add( _btnClose, 0, 2 );
			_tblOuter.Controls.Add( _picWaitSpin, 0, 1 );
			_tblOuter.Controls.Add( _picIcon, 0, 0 );
			_tblOuter.Controls.Add( _lblMessage, 1, 0 );
			_tblOuter.Dock = DockStyle.Fill;
			_tblOuter.Location = new Point( 0, 0 );
			_tblOuter.Name = "_tblOuter";
			_tblOuter.Padding = new Padding( 14, 24, 14, 11 );
			_tblOuter.RowCount = 3;
			_tblOuter.RowStyles.Add( new RowStyle() );
			_tblOuter.RowStyles.Add( new RowStyle() );
			_tblOuter.RowStyles.Add( new RowStyle() );
			_tblOuter.RowStyles.Add( new RowStyle() );
			_tblOuter.Size = new Size( 397, 132 );
			_tblOuter.TabIndex = 1;
			// 
			// _picIcon
			// 
			_picIcon.Image = Properties.Resources.music_icon;
			_picIcon.Location = new Point( 14, 24 );
			_picIcon.Margin = new Padding( 0, 0, 7, 4 );
			_picIcon.Name = "_picIcon";
			_picIcon.Size = new Size( 33, 28 );
			_picIcon.SizeMode = PictureBoxSizeMode.AutoSize;
			_picIcon.TabIndex = 0;
			_picIcon.TabStop = false;
			// 
			// DeleteProgressPane
			// 
			AutoSize = true;
			ClientSize = new Size( 397, 132 );
			ControlBox = false;
			Controls.Add( _tblOuter );
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size( 405, 140 );
			Name = "DeleteProgressPane";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Deleting Music";
			( (ISupportInitialize) _picWaitSpin ).EndInit();
			_tblOuter.ResumeLayout( false );
			_tblOuter.PerformLayout();
			( (ISupportInitialize) _picIcon ).EndInit();
			ResumeLayout( false );
		}

		#endregion
	}
}
