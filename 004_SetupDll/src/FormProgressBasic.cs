/*
 * The dialog that contains a progress bar.
 */

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SetupDll
{
	/// <summary>
	/// Modal dialog which just has a progress bar on
	/// </summary>
	/// 
	public class FormProgressBasic : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar _progressBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormProgressBasic()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			
		}

 
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this._progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // _progressBar1
            // 
            this._progressBar1.Location = new System.Drawing.Point(56, 48);
            this._progressBar1.Name = "_progressBar1";
            this._progressBar1.Size = new System.Drawing.Size(264, 24);
            this._progressBar1.TabIndex = 1;
            // 
            // FormProgressBasic
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(376, 126);
            this.Controls.Add(this._progressBar1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormProgressBasic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

		}
		#endregion
	}
}
