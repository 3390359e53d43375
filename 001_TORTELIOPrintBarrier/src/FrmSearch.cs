/*
 * Looks up a user by account, and optionally domain, within the group passed in and all groups
 * beneath it. It then drives the user-management control to expand that user's group and select
 * the matching grid row. Only the first result is used, and the dialog closes after a hit; misses
 * and database errors leave it open with a message.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Data.Odbc;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// ユーザー検索。選択グループ以下（ReportID の前方一致）からアカウント・ドメインでユーザーを探し、
	/// ユーザー管理画面のツリーとグリッドでそのユーザーを選択する。
	/// </summary>
	public class FrmSearch : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.TextBox txtAccount;
		private System.Windows.Forms.Label lblDomain;
		private System.Windows.Forms.TextBox txtDomain;
		private System.Windows.Forms.Button btnSearch;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Root of the search, matched against T_Group.ID in the query.
		/// </summary>
		private int m_nGroupID;

		public FrmSearch(int nGroupID)
		{
			InitializeComponent();
			m_nGroupID = nGroupID;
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
			this.lblAccount = new System.Windows.Forms.Label();
			this.txtAccount = new System.Windows.Forms.TextBox();
			this.lblDomain = new System.Windows.Forms.Label();
			this.txtDomain = new System.Windows.Forms.TextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblAccount
			// 
			this.lblAccount.Location = new System.Drawing.Point(8, 11);
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.Size = new System.Drawing.Size(84, 16);
			this.lblAccount.TabIndex = 0;
			this.lblAccount.Text = "アカウント名(&A)：";
			// 
			// txtAccount
			// 
			this.txtAccount.Location = new System.Drawing.Point(96, 8);
			this.txtAccount.Name = "txtAccount";
			this.txtAccount.Size = new System.Drawing.Size(180, 19);
			this.txtAccount.TabIndex = 1;
			// 
			// lblDomain
			// 
			this.lblDomain.Location = new System.Drawing.Point(8, 37);
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(84, 16);
			this.lblDomain.TabIndex = 2;
			this.lblDomain.Text = "ドメイン名(&D)：";
			// 
			// txtDomain
			// 
			this.txtDomain.Location = new System.Drawing.Point(96, 34);
			this.txtDomain.Name = "txtDomain";
			this.txtDomain.Size = new System.Drawing.Size(180, 19);
			this.txtDomain.TabIndex = 3;
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(112, 62);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(80, 24);
			this.btnSearch.TabIndex = 4;
			this.btnSearch.Text = "検索(&S)";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(196, 62);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 24);
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "閉じる(&C)";
			// 
			// FrmSearch
			// 
			this.AcceptButton = this.btnSearch;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(284, 93);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.txtDomain);
			this.Controls.Add(this.lblDomain);
			this.Controls.Add(this.txtAccount);
			this.Controls.Add(this.lblAccount);
			this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSearch";
			this.ShowInTaskbar = false;
			this.Text = "ユーザー検索";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			string strAccount = txtAccount.Text.Trim();
			string strDomain = txtDomain.Text.Trim();
			if (strAccount.Length == 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_USERGET_INPUT_USERNAME"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtAccount.Focus();
				return;
			}

			// 選択グループ以下で、アカウント名（とドメイン名）が一致する最初のユーザー
			string strSql = "SELECT A.GroupID, A.Account, A.Domain FROM T_Account A, T_Group G, T_Group P"
				+ " WHERE A.GroupID = G.ID AND P.ID = ? AND G.ReportID LIKE P.ReportID + '%'"
				+ " AND A.Flag_Del <> 1 AND G.Flag_Del <> 1 AND UPPER(A.Account) = UPPER(?)";
			if (strDomain.Length > 0)
			{
				strSql += " AND UPPER(A.Domain) = UPPER(?)";
			}
			strSql += " ORDER BY G.ReportID, A.Account";

			DataSet ds = new DataSet();
			try
			{
				OdbcCommand cmd = new OdbcCommand(strSql, CAccessDB.connection);
				// ODBC placeholders are positional, so parameters must be added in the order the ?
				// marks appear: group ID, account, then the optional domain.
				cmd.Parameters.Add("@ID", OdbcType.Int).Value = m_nGroupID;
				cmd.Parameters.Add("@Account", OdbcType.VarChar).Value = strAccount;
				if (strDomain.Length > 0)
				{
					cmd.Parameters.Add("@Domain", OdbcType.VarChar).Value = strDomain;
				}
				new OdbcDataAdapter(cmd).Fill(ds);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if (ds.Tables[0].Rows.Count == 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_LOGVIEW_FIND_NOT"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// Because of the ORDER BY, the first row is in the group with the lowest ReportID
			// among the matches.
			DataRow dr = ds.Tables[0].Rows[0];
			int nGroupID = Convert.ToInt32(dr["GroupID"]);
			CtlManagerUser ctlManagerUser = CtlManagerUser.sticManagerUser;
			// 所属グループを選択して一覧を表示し、その中のユーザー行を選択する
			ctlManagerUser.cGroupTree.ExpandNode(nGroupID);
			// Existing selections are cleared so that only the found row ends up selected.
			ctlManagerUser.UnSeletAllRow();
			int nRow = ctlManagerUser.SearchUserInGrid(dr["Account"].ToString(), nGroupID, dr["Domain"].ToString());
			if (nRow >= 0)
			{
				ctlManagerUser.grdUser.CurrentRowIndex = nRow;
				ctlManagerUser.grdUser.Select(nRow);
			}
			this.Close();
		}
	}
}
