/*
 * A notice control that closes the form it sits on when clicked. A click on the header label is
 * rerouted to OnClick, so clicking the text also closes the form. Callers set the notice text
 * through Header.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Torrora.UI.Components;

namespace Torrora.UI.MediaSync.Controls
{
    public class LinkNotification : Torrora.UI.Components.CustomControl
    {
        #region Private methods

        /// <summary>
        /// If no ancestor is a Form, nothing closes, and Click is still raised through
        /// base.OnClick.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            var form = this.GetAncestor<Form>();

            if (form != null)
            {
                form.Close();
            }

            base.OnClick(e);
        }

        #endregion

        #region Private interface

        private void InitializeComponent()
        {
            this._tblOuter = new TableLayoutPanel();
            this._lblHeader = new CustomLabel();
            this._tblOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tblOuter
            // 
            this._tblOuter.AutoSize = true;
            this._tblOuter.ColumnCount = 1;
            this._tblOuter.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tblOuter.Controls.Add(this._lblHeader, 0, 0);
            this._tblOuter.Dock = DockStyle.Fill;
            this._tblOuter.ForeColor = Color.White;
            this._tblOuter.Location = new Point(0, 0);
            this._tblOuter.Margin = new Padding(0);
            this._tblOuter.Name = "_tblOuter";
            this._tblOuter.RowCount = 1;
            this._tblOuter.RowStyles.Add(new RowStyle());
            this._tblOuter.Size = new Size(200, 100);
            this._tblOuter.TabIndex = 0;
            // 
            // _lblHeader
            // 
            this._lblHeader.AutoSize = true;
            this._lblHeader.Location = new Point(3, 0);
            this._lblHeader.MaximumSize = new Size(250, 0);
            this._lblHeader.Name = "_lblHeader";
            this._lblHeader.Size = new Size(150, 17);
            this._lblHeader.TabIndex = 0;
            this._lblHeader.Text = "Some text goes here...";
            // 
            // LinkNotification
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this._tblOuter);
            this.ForeColor = SystemColors.ActiveCaptionText;
            this.Name = "LinkNotification";
            this.Size = new Size(200, 100);
            this._tblOuter.ResumeLayout(false);
            this._tblOuter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Fields

        private IContainer components;
        private TableLayoutPanel _tblOuter;
        private CustomLabel _lblHeader;

        #endregion

        #region Constructors & Destructor

        public LinkNotification()
        {
            InitializeComponent();

            // A label click would not otherwise reach this control's Click event.
            _lblHeader.Click += (_, __) => OnClick(EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public Label Header
        {
            get { return _lblHeader; }
        }
        #endregion
    }
}
