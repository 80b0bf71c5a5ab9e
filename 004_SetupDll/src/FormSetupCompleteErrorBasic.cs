/*
 * Windows Forms dialog shown for an error in basic (passive) UI; the designer code gives it only a
 * size, font, name and centered position, with no controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SetupDll
{
	/// FormSetupCompleteErrorBasic dialog is the form displayed when an error occurs in basic UI (passive)
	public class FormSetupCompleteErrorBasic : System.Windows.Forms.Form
	{
		/// Required designer variable.
		private System.ComponentModel.Container components = null;

		public FormSetupCompleteErrorBasic()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}

		/// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// disposing is true only for an explicit Dispose call, so the component container is
			// released then and not from the finalizer.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			this.SuspendLayout();
			//
			// FormSetupCompleteErrorBasic
			//
            AutoScaleBaseSize = new Size(6, 14);
            ClientSize = new System.Drawing.Size(376, 126);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "FormSetupCompleteErrorBasic";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion // Windows Form Designer generated code
	}
}
