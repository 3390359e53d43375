/*
 * Collects a settings name in a modal dialog; on OK the text goes into a static m_strNewName
 * chosen by the owner form's runtime type, and the caller validates it.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// ヘッダー/フッター・スタンプ設定の保存名を入力する。OK で入力した名前を呼び出し元フォームの
	/// m_strNewName に格納する。
	/// </summary>
	public class FrmPageTraceName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Only the type is consulted: a FrmLimitSetStamp owner gets the name, and any other owner
		/// routes it to FrmLimitSetHeadFoot.
		/// </summary>
		private Form m_frmOwner;

		public FrmPageTraceName(Form frmOwner, string strName)
		{
			InitializeComponent();
			m_frmOwner = frmOwner;
			this.txtName.Text = strName;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblName.Location = new System.Drawing.Point(8, 11);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(56, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "設定名：";
			// 
			// txtName
			// 
			this.txtName.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtName.Location = new System.Drawing.Point(68, 8);
			this.txtName.MaxLength = 255;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(200, 19);
			this.txtName.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(104, 36);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(188, 36);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmPageTraceName
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(276, 67);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPageTraceName";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "名前を付けて保存";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// 名前の検査（空・「なし」・重複）は呼び出し元で行う
			if (m_frmOwner is FrmLimitSetStamp)
			{
				FrmLimitSetStamp.m_strNewName = txtName.Text;
			}
			else
			{
				FrmLimitSetHeadFoot.m_strNewName = txtName.Text;
			}
			// The text is stored before DialogResult is set, because setting it closes the modal
			// dialog.
			this.DialogResult = DialogResult.OK;
		}
	}
}
