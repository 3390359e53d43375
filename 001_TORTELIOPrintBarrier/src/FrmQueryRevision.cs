/*
 * Shows an about box whose labels are filled in the constructor from the application's product
 * name and the executing assembly's version. OK is both the accept and the cancel button, so Enter
 * and Esc both close it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// バージョン情報
	/// </summary>
	public class FrmQueryRevision : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		internal System.Windows.Forms.Label lblProduct;
		internal System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Button btnOK;

		public FrmQueryRevision()
		{
			InitializeComponent();
			Assembly assembly = Assembly.GetExecutingAssembly();
			lblProduct.Text = Application.ProductName;
			// Version.ToString gives all four parts, e.g. 1.2.0.0.
			lblVersion.Text = "Version " + assembly.GetName().Version.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblProduct
			//
			this.lblProduct.Location = new System.Drawing.Point(16, 16);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(256, 16);
			this.lblProduct.TabIndex = 0;
			//
			// lblVersion
			//
			this.lblVersion.Location = new System.Drawing.Point(16, 40);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(256, 16);
			this.lblVersion.TabIndex = 1;
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(196, 68);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			//
			// FrmQueryRevision
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(288, 105);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmQueryRevision";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "バージョン情報";
			this.ResumeLayout(false);
		}
	}
}
