namespace Torrora.UI.Components
{
    partial class CustomProgressForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.mEventBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.mTitleLabel = new System.Windows.Forms.Label();
            this._barProgress = new System.Windows.Forms.ProgressBar();
            this.mProgressIndicator = new CustomProgressIndicator();
            this._lblStatus = new System.Windows.Forms.Label();
            this._layoutButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTitleLabel
            // 
            this.mTitleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTitleLabel.AutoEllipsis = true;
            this.mTitleLabel.Location = new System.Drawing.Point(0, 0);
            this.mTitleLabel.Margin = new System.Windows.Forms.Padding(0);
            this.mTitleLabel.Name = "mTitleLabel";
            this.mTitleLabel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.mTitleLabel.Size = new System.Drawing.Size(294, 52);
            this.mTitleLabel.TabIndex = 1;
            this.mTitleLabel.Text = "Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Phasellus scelerisque.";
            this.mTitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _barProgress
            // 
            this._barProgress.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._barProgress.Location = new System.Drawing.Point(6, 133);
            this._barProgress.Margin = new System.Windows.Forms.Padding(0);
            this._barProgress.Name = "_barProgress";
            this._barProgress.Size = new System.Drawing.Size(282, 27);
            this._barProgress.TabIndex = 2;
            // 
            // mProgressIndicator
            // 
            this.mProgressIndicator.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.mProgressIndicator.FadeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(83)))), ((int)(((byte)(135)))));
            this.mProgressIndicator.InterpolationHigh = 255;
            this.mProgressIndicator.InterpolationLow = 100;
            this.mProgressIndicator.InterpolationStep = 10;
            this.mProgressIndicator.Location = new System.Drawing.Point(113, 56);
            this.mProgressIndicator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.mProgressIndicator.Name = "mProgressIndicator";
            this.mProgressIndicator.Size = new System.Drawing.Size(68, 41);
            this.mProgressIndicator.StaticColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(143)))), ((int)(((byte)(140)))));
            this.mProgressIndicator.TabIndex = 3;
            // 
            // _lblStatus
            // 
            this._lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblStatus.AutoEllipsis = true;
            this._lblStatus.AutoSize = true;
            this._lblStatus.Location = new System.Drawing.Point(0, 101);
            this._lblStatus.Margin = new System.Windows.Forms.Padding(0);
            this._lblStatus.MaximumSize = new System.Drawing.Size(300, 0);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this._lblStatus.Size = new System.Drawing.Size(294, 32);
            this._lblStatus.TabIndex = 4;
            this._lblStatus.Text = "Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Phasellus scelerisque.";
            this._lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _layoutButtons
            // 
            this._layoutButtons.AutoSize = true;
            this._layoutButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._layoutButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._layoutButtons.Location = new System.Drawing.Point(0, 192);
            this._layoutButtons.Margin = new System.Windows.Forms.Padding(0);
            this._layoutButtons.Name = "_layoutButtons";
            this._layoutButtons.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._layoutButtons.Size = new System.Drawing.Size(294, 5);
            this._layoutButtons.TabIndex = 5;
            this._layoutButtons.WrapContents = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._layoutButtons, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this._lblStatus, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.mProgressIndicator, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._barProgress, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.mTitleLabel, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(294, 197);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // UniteProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(294, 197);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 210);
            this.Name = "UniteProgressForm";
            this.ShowIcon = false;
            this.Text = "Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Phasellus scelerisque.";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.ComponentModel.BackgroundWorker mEventBackgroundWorker;
        protected System.Windows.Forms.ProgressBar _barProgress;
        protected System.Windows.Forms.Label _lblStatus;
        protected System.Windows.Forms.Label mTitleLabel;
        protected CustomProgressIndicator mProgressIndicator;
        protected System.Windows.Forms.FlowLayoutPanel _layoutButtons;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
