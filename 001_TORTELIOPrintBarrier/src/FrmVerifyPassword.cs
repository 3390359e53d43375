/*
 * Authenticates the administrator by looking up the typed name in T_Authority over the shared
 * connection and comparing the stored password with the typed one. OK closes with DialogResult.OK
 * only on a match; otherwise the dialog stays open for another try.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// 起動時の管理者認証（T_Authority の管理者名・パスワード）
	/// </summary>
	public class FrmVerifyPassword : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblPassword;
		internal System.Windows.Forms.TextBox txtName;
		/// <summary>
		/// MaxLength 8 limits what can be typed, so a stored password longer than that cannot match
		/// from this dialog.
		/// </summary>
		internal System.Windows.Forms.TextBox txtPassword;
		internal System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		public FrmVerifyPassword()
		{
			InitializeComponent();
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
			this.lblName = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lblName
			//
			this.lblName.Location = new System.Drawing.Point(16, 19);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(88, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "管理者名(&N)";
			//
			// txtName
			//
			this.txtName.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtName.Location = new System.Drawing.Point(112, 16);
			this.txtName.MaxLength = 30;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(160, 19);
			this.txtName.TabIndex = 1;
			//
			// lblPassword
			//
			this.lblPassword.Location = new System.Drawing.Point(16, 51);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(88, 16);
			this.lblPassword.TabIndex = 2;
			this.lblPassword.Text = "パスワード(&P)";
			//
			// txtPassword
			//
			this.txtPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtPassword.Location = new System.Drawing.Point(112, 48);
			this.txtPassword.MaxLength = 8;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(160, 19);
			this.txtPassword.TabIndex = 3;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(112, 84);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(196, 84);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "キャンセル";
			//
			// FrmVerifyPassword
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(288, 121);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmVerifyPassword";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "管理者認証";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 管理者名とパスワードが T_Authority の行と一致すれば true
		/// </summary>
		public static bool Verify(string name, string password)
		{
			OdbcCommand cmd = new OdbcCommand("SELECT Password FROM T_Authority WHERE Name = ?", CAccessDB.connection);
			cmd.Parameters.Add("Name", OdbcType.VarChar).Value = name;
			// ExecuteScalar yields the first column of the first row, or null when no row has that
			// name; a NULL column comes back as DBNull.
			object stored = cmd.ExecuteScalar();
			// The comparison is exact and case-sensitive.
			return stored != null && stored != DBNull.Value && stored.ToString() == password;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (Verify(txtName.Text, txtPassword.Text))
			{
				this.DialogResult = DialogResult.OK;
				return;
			}
			MessageBox.Show(this, Common.GetResourceString("MES_VERIFYPWD_FAILED"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			txtPassword.Text = "";
			txtName.Focus();
		}
	}
}
