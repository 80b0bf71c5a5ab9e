/*
 * Shows the progress of a media copy to a handheld device and passes the user's cancel request to
 * a presenter. A presenter is attached through AttachPresenter and calls the setter methods to
 * update the bar and labels. Each setter wraps its control change in a delegate handed to the base
 * class's InvokeHandler or InvokeSyncHandler. The cancel button runs the presenter's
 * OnProgressCancel asynchronously. The pane subscribes to the application's LocaleChanged event
 * when it is built, to reload its texts, and unsubscribes in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using Torrora.UI.MediaSync.Presenters;
using Torrora.UI.MediaSync.Resources;

using Torrora.UI.MediaSync.Theme;
using Torrora.UI.Components;

namespace Torrora.UI.MediaSync.Views
{    
    public class ProgressPane : CustomControl, IProgressView
    {
        /// <summary>
        /// Set only by AttachPresenter and read only by OnCancelClick, so a presenter must be
        /// attached before the cancel button can be clicked.
        /// </summary>
        private IProgressPresenter _presenter;
        /// <summary>
        /// Stays null in the code shown; Dispose checks it before disposing.
        /// </summary>
        private IContainer components = null;
        private TableLayoutPanel tblMainLayout;
        private ProgressBar _progressBar;
        private Label _lblInstructions;
        private CustomButton _btnCancel;
        private Label _lblItemName;
        private Label _lblProgressCount;


        public ProgressPane() : base()
        {
            InitializeComponent();
            
            // Subscribed after InitializeComponent so the labels and button exist whenever
            // InitializeStrings runs; Dispose removes this subscription.
            MediaSyncApplicationContext.LocaleChanged += InitializeStrings;
        }

        public bool IndeterminateMode
        {
            get 
            {
                // Marquee style is the endless mode; this getter reads the bar directly, without
                // going through the base class's invoke helpers.
                return (_progressBar.Style == ProgressBarStyle.Marquee);
            }
            set 
            {
                base.InvokeHandler(new MethodInvoker(delegate() 
                    {
                        _progressBar.Style = ((value) ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
                    })
                );
            }
        }

        public bool CancelVisible
        {
            get
            {
                bool isVisible = false;

                // The getter blocks on this event until the delegate has read the button's state,
                // so it returns the value read inside the delegate rather than the initial false.
                AutoResetEvent syncLock = new AutoResetEvent(false);
                base.InvokeHandler(new MethodInvoker(delegate()
                {
                    isVisible = _btnCancel.Visible;
                    syncLock.Set();
                })
                );
                syncLock.WaitOne();
                syncLock.Close();
                
                return isVisible;

            }
            set 
            {
                base.InvokeHandler(new MethodInvoker(delegate()
                    {
                        // Visibility and enabled state change together, so showing the button
                        // again also re-enables it after OnCancelClick disabled it.
                        _btnCancel.Visible = value;
                        _btnCancel.Enabled = value;
                    })
                );
            }
        }

        /// <summary>
        /// Sets the instruction text shown above the progress bar.
        /// </summary>
        /// <param name="labelText">The text to display.</param>
        public void SetInstructionLabelText(string labelText)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _lblInstructions.Text = labelText; 
                    }
                )
            );
        }
        
        /// <summary>
        /// Sets the text indicating which item is currently being transfered.
        /// </summary>
        /// <param name="labelText">The item or filename.</param>
        public void SetItemLabelText(string labelText)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _lblItemName.Text = labelText; 
                    }
                )
            );
        }

        public void SetProgressLabelText(string labelText)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _lblProgressCount.Text = labelText;
                    }
                )
            );
        }

        /// <summary>
        /// Sets the maxiumum value of the progres bar.
        /// </summary>
        /// <param name="maxValue">The maximum value, must be greater than zero.</param>
        public void SetProgressMaxValue(int maxValue)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _progressBar.Maximum = maxValue; 
                    }
                )
            );
        }

        /// <summary>
        /// Sets the current value of the progress bar when it is NOT in indeterminate mode 
        /// (e.g IndeterminateMode = false).
        /// Value must be between 0 and the maxiumum value of the progress bar.
        /// </summary>
        /// <param name="value">The new value of the progress bar.</param>
        public void SetProgressValue(int value)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _progressBar.Value = value;
                    }
                )
            );
        }

        /// <summary>
        /// Sets the progress to it's maximum value.
        /// </summary>
        public void SetProgressToMax()
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        _progressBar.Value = _progressBar.Maximum;
                    }
                )
            );
        }

        /// <summary>
        /// Sets the progress indicator, item label, and progress labels in one operation.
        /// </summary>
        public void UpdateProgressInfo(int currentProgressValue, string itemName, string progressCount)
        {
            base.InvokeSyncHandler(
                new MethodInvoker(
                    delegate()
                    {
                        // All three controls change in one delegate, so the bar, item name and
                        // count line are updated together rather than in three separate
                        // invocations.
                        _progressBar.Value = currentProgressValue;
                        _lblItemName.Text = itemName;
                        _lblProgressCount.Text = progressCount;
                    }
                )
            );
        }

        public void SetProgressComplete()
        {
            // These are two separate invocations: the bar is filled first, then the count line is
            // replaced with the completion text.
            SetProgressToMax();
            SetProgressLabelText(Language.ProgressCompleteLabel);
        }

        public void AttachPresenter(IProgressPresenter presenter)
        {
            _presenter = presenter;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Centres the table vertically and keeps it at the left edge. With the designer sizes,
            // a height of 99 and a table height of 88 give y = 99/2 - 88/2 = 49 - 44 = 5 by
            // integer division.
            tblMainLayout.Location = new Point(0, base.Height / 2 - tblMainLayout.Height / 2);
        }

        protected override void InitializeTheme()
        {
            base.InitializeTheme();
            // White text replaces the black set by the designer; only the instruction line gets
            // the larger font.
            _lblInstructions.ForeColor = Color.White;
            _lblItemName.ForeColor = Color.White;
            _lblProgressCount.ForeColor = Color.White;
                        
            _lblInstructions.Font = Fonts.DefaultFontPlus2;
        }

        protected override void InitializeStrings()
        {
            // Update labels
            base.InvokeHandler( new MethodInvoker(
                delegate()
                {
                    this.Text = Language.ProgressLabel;

                    // A language change clears the current item name and resets the instruction
                    // line to the disconnect warning, discarding any text set through
                    // SetInstructionLabelText.
                    _lblItemName.Text = "";
                    _lblInstructions.Text = Language.ProgressDisconnectLabel;
                    _btnCancel.Text = Language.Cancel;
                }
            ));
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // Disabled first so further clicks do nothing while the cancel request is pending.
            _btnCancel.Enabled = false;
            ThreadStart progressCancelTask = new ThreadStart(_presenter.OnProgressCancel);
            // Delegate BeginInvoke runs OnProgressCancel on a thread-pool thread, so the click
            // handler returns at once instead of waiting for the presenter; no callback or
            // EndInvoke is used.
            progressCancelTask.BeginInvoke(null, null);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the handler added in the constructor so the application-wide event no
                // longer references this pane or calls InitializeStrings on it after disposal.
                MediaSyncApplicationContext.LocaleChanged -= InitializeStrings;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressPane));
            this.tblMainLayout = new System.Windows.Forms.TableLayoutPanel();
            this._lblInstructions = new System.Windows.Forms.Label();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._btnCancel = new Torrora.UI.Components.CustomButton();
            this._lblItemName = new System.Windows.Forms.Label();
            this._lblProgressCount = new System.Windows.Forms.Label();

            this.tblMainLayout.SuspendLayout();
            this.SuspendLayout();
            
            
            // 
            // tblMainLayout
            // 
            this.tblMainLayout.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.tblMainLayout.AutoSize = true;
            this.tblMainLayout.ColumnCount = 3;
            this.tblMainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMainLayout.Controls.Add(this._lblInstructions, 0, 0);
            this.tblMainLayout.Controls.Add(this._progressBar, 0, 1);
            this.tblMainLayout.Controls.Add(this._btnCancel, 2, 1);
            this.tblMainLayout.Controls.Add(this._lblItemName, 0, 3);
            this.tblMainLayout.Controls.Add(this._lblProgressCount, 0, 2);
            this.tblMainLayout.Location = new System.Drawing.Point(0, 8);
            this.tblMainLayout.Name = "tblMainLayout";
            this.tblMainLayout.RowCount = 4;
            this.tblMainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMainLayout.Size = new System.Drawing.Size(613, 88);
            this.tblMainLayout.TabIndex = 0;

            // 
            // _lblInstructions
            // 
            this._lblInstructions.AutoSize = true;
            this.tblMainLayout.SetColumnSpan(this._lblInstructions, 3);
            this._lblInstructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblInstructions.ForeColor = System.Drawing.Color.Black;
            this._lblInstructions.Location = new System.Drawing.Point(0, 0);
            this._lblInstructions.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this._lblInstructions.Name = "_lblInstructions";
            this._lblInstructions.Size = new System.Drawing.Size(613, 15);
            this._lblInstructions.TabIndex = 3;
            this._lblInstructions.Text = "Please do not disconnect your GallaVia.";
            this._lblInstructions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // _progressBar
            // 
            this.tblMainLayout.SetColumnSpan(this._progressBar, 2);
            this._progressBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this._progressBar.Location = new System.Drawing.Point(0, 22);
            this._progressBar.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(515, 23);
            this._progressBar.TabIndex = 1;

            // 
            // _btnCancel
            // 
            this._btnCancel.AutoSize = true;
            this._btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_btnCancel.BackgroundImage")));
            this._btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this._btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnCancel.Location = new System.Drawing.Point(521, 22);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(88, 23);
            this._btnCancel.TabIndex = 4;
            this._btnCancel.Click += new System.EventHandler(this.OnCancelClick);

            // 
            // _lblItemName
            // 
            this._lblItemName.AutoSize = true;
            this.tblMainLayout.SetColumnSpan(this._lblItemName, 3);
            this._lblItemName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblItemName.ForeColor = System.Drawing.Color.Black;
            this._lblItemName.Location = new System.Drawing.Point(0, 66);
            this._lblItemName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this._lblItemName.Name = "_lblItemName";
            this._lblItemName.Size = new System.Drawing.Size(613, 22);
            this._lblItemName.TabIndex = 5;
            this._lblItemName.Text = "Item.mp3";

            // 
            // _lblProgressCount
            // 
            this._lblProgressCount.AutoSize = true;
            this._lblProgressCount.Dock = System.Windows.Forms.DockStyle.Fill;            
            this._lblProgressCount.ForeColor = System.Drawing.Color.Black;
            this._lblProgressCount.Location = new System.Drawing.Point(0, 48);
            this._lblProgressCount.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._lblProgressCount.Name = "_lblProgressCount";
            this._lblProgressCount.Size = new System.Drawing.Size(123, 15);
            this._lblProgressCount.TabIndex = 6;
            this._lblProgressCount.Text = "Copying 1 of 200 files.";

            // 
            // ProgressPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.tblMainLayout);
            this.Name = "ProgressPane";
            this.Size = new System.Drawing.Size(618, 99);
            this.tblMainLayout.ResumeLayout(false);
            this.tblMainLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion
    }
}
