/*
 * Writes print-log rows to a CSV file, either for the page shown in the log list or for every row
 * matching the stored search condition. ExportCSV writes the header and, in the all-rows case,
 * pages through matching IDs in ascending order. It hands each batch's ID list and range to
 * WriteRows, which loads the full rows and formats each field. Export is enabled only for a
 * non-blank file name, and any exception is shown in a message box with the dialog left open.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// ログ検索結果のCSVエクスポートです。最後の検索条件（FrmMain.strSqlCondition）に合う全件、
	/// または表示中のページ（FrmMain.strSelectedID、nMinID、nMaxID）を、指定したファイルに書き出します。
	/// </summary>
	public class FrmLogCsvExport : System.Windows.Forms.Form
	{
		/// <summary>
		/// FrmMain.strSqlCondition is appended directly after the ID number that follows this
		/// WHERE, so it must be empty or start with a space and its own connector.
		/// </summary>
		private const string FROM_WHERE =
			"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
			"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
			"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
			"WHERE ";

		private GroupBox grpRange;
		private RadioButton rdoAll;
		private RadioButton rdoPage;
		private Label lblFile;
		private TextBox txtFile;
		private Button btnBrowse;
		private Button btnExport;
		private Button btnCancel;
		private System.ComponentModel.Container components = null;

		public FrmLogCsvExport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.grpRange = new System.Windows.Forms.GroupBox();
			this.rdoAll = new System.Windows.Forms.RadioButton();
			this.rdoPage = new System.Windows.Forms.RadioButton();
			this.lblFile = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpRange.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpRange
			// 
			this.grpRange.Controls.Add(this.rdoAll);
			this.grpRange.Controls.Add(this.rdoPage);
			this.grpRange.Location = new System.Drawing.Point(8, 8);
			this.grpRange.Name = "grpRange";
			this.grpRange.Size = new System.Drawing.Size(376, 72);
			this.grpRange.TabIndex = 0;
			this.grpRange.TabStop = false;
			this.grpRange.Text = "出力範囲";
			// 
			// rdoAll
			// 
			this.rdoAll.Checked = true;
			this.rdoAll.Location = new System.Drawing.Point(12, 18);
			this.rdoAll.Name = "rdoAll";
			this.rdoAll.Size = new System.Drawing.Size(240, 22);
			this.rdoAll.TabIndex = 0;
			this.rdoAll.TabStop = true;
			this.rdoAll.Text = "検索結果すべて(&A)";
			// 
			// rdoPage
			// 
			this.rdoPage.Location = new System.Drawing.Point(12, 42);
			this.rdoPage.Name = "rdoPage";
			this.rdoPage.Size = new System.Drawing.Size(240, 22);
			this.rdoPage.TabIndex = 1;
			this.rdoPage.Text = "表示中のページ(&P)";
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(8, 92);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(80, 20);
			this.lblFile.TabIndex = 1;
			this.lblFile.Text = "ファイル名(&F)：";
			this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(88, 92);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(216, 19);
			this.txtFile.TabIndex = 2;
			this.txtFile.Text = "";
			this.txtFile.TextChanged += new System.EventHandler(this.txtFile_TextChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(309, 90);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 3;
			this.btnBrowse.Text = "参照(&B)...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnExport
			// 
			this.btnExport.Enabled = false;
			this.btnExport.Location = new System.Drawing.Point(200, 128);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(100, 23);
			this.btnExport.TabIndex = 4;
			this.btnExport.Text = "エクスポート(&E)";
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(309, 128);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmLogCsvExport
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 160);
			this.Controls.Add(this.grpRange);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLogCsvExport";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ログエクスポート";
			this.grpRange.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void txtFile_TextChanged(object sender, System.EventArgs e)
		{
			// A whitespace-only name keeps Export disabled; the name is trimmed again before
			// writing.
			btnExport.Enabled = txtFile.Text.Trim() != "";
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.InitialDirectory = Application.StartupPath ;
			dlg.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*" ;
			dlg.FilterIndex = 1 ;
			dlg.RestoreDirectory = true ;
			if(dlg.ShowDialog(this)==DialogResult.OK)
			{
				// Setting the text raises TextChanged, which re-runs the enable check for Export.
				txtFile.Text = dlg.FileName;
			}
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				int nCount = ExportCSV(txtFile.Text.Trim());
				// The cursor reset is repeated in the catch because an exception skips this line.
				this.Cursor = Cursors.Default;
				MessageBox.Show(this, Common.GetResourceString("MES_LOGCSVEXP_END", nCount.ToString()),
					Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				// The dialog closes only on success; after a failure it stays open so another file
				// can be chosen.
				Close();
			}
			catch (Exception ex)
			{
				this.Cursor = Cursors.Default;
				MessageBox.Show(this, ex.Message, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// 見出し行と検索結果の行を書き出し、書いた行数（見出しを除く）を返す。
		/// 全件はログ一覧と同じくIDの順にPAGESIZE件ずつ読む。
		/// </summary>
		private int ExportCSV(string strFileName)
		{
			int nCount = 0;
			// Passing false overwrites an existing file, and Encoding.Default writes in the system
			// ANSI code page.
			using (StreamWriter sw = new StreamWriter(strFileName, false, System.Text.Encoding.Default))
			{
				sw.WriteLine(string.Join(",", new string[] {
					"印刷日時", "グループ名", "アカウント名", "ユーザー名", "会社名", "部署名", "ドキュメント名",
					"元ページ数", "ページ数", "出力枚数", "両面印刷", "マシン名", "IPアドレス", "MACアドレス",
					"出力プリンタ", "プリンタドライバ", "プリンタポート", "ログ記録日時",
					"PrintBarrier経由印刷ログ", "強制設定の解除", "複数ジョブ名"}));

				if (rdoPage.Checked)
				{
					// Page mode reuses the ID list and bounds that FrmMain holds for the page on
					// screen.
					nCount = WriteRows(sw, FrmMain.strSelectedID, FrmMain.nMinID, FrmMain.nMaxID);
				}
				else
				{
					// Keyset paging: each query fetches the next PAGESIZE IDs above the last one
					// written. If PAGESIZE were 100 and IDs ran from 1 to 250, the loop would
					// write 100, 100 and 50 rows, then stop when the fourth query returns none.
					ulong nLastID = 0;
					while (true)
					{
						// The timeout is raised to the registry setting only for this query, then
						// set back to 30.
						CAccessDB.Timeout = CAccessReg.CReadRegLogQueryTimeOut();
						DataSet ds = CAccessDB.Fill(string.Format("SELECT DISTINCT TOP {0} P.ID " + FROM_WHERE + "1=1 AND P.ID>{1}{2} ORDER BY P.ID ",
							FrmMain.PAGESIZE.ToString(), nLastID.ToString(), FrmMain.strSqlCondition));
						CAccessDB.Timeout = 30;
						if (ds == null || ds.Tables[0].Rows.Count == 0)
							break;
						string strSelectedID = "";
						foreach (DataRow dr in ds.Tables[0].Rows)
						{
							// This builds a string such as ",5,7,9"; the leading comma is removed
							// when it is passed to WriteRows.
							strSelectedID = strSelectedID + "," + dr["ID"].ToString();
						}
						// Rows come back ordered by ID, so the first and last rows give the
						// batch's minimum and maximum, and the maximum becomes the next lower
						// bound.
						ulong nMinID = ulong.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
						nLastID = ulong.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1]["ID"].ToString());
						nCount += WriteRows(sw, strSelectedID.Remove(0, 1), nMinID, nLastID);
					}
				}
			}
			return nCount;
		}

		/// <summary>
		/// ログ一覧（CtlDispLog）と同じ表示形式で、指定したIDの行を書き出す。
		/// </summary>
		private int WriteRows(StreamWriter sw, string strSelectedID, ulong lMinID, ulong lMaxID)
		{
			// strSelectedID must be a non-empty, comma-separated ID list; the all-rows loop calls
			// here only after finding at least one ID.
			string strSql = string.Format("SELECT DISTINCT P.*, G.GroupName AS GroupName,A.Name,P.CompanyName,P.PostName " + FROM_WHERE +
				"P.ID>={0} AND P.ID<={1} AND P.ID IN({2}) ORDER BY P.ID", lMinID.ToString(), lMaxID.ToString(), strSelectedID);
			CAccessDB.Timeout = CAccessReg.CReadRegLogQueryTimeOut();
			DataSet dsLog = CAccessDB.Fill(strSql);
			CAccessDB.Timeout = 30;
			// A null result becomes an exception, which btnExport_Click reports; any lines already
			// written stay in the file when the writer is disposed.
			if (dsLog == null)
				throw new Exception(Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL"));

			foreach (DataRow dr in dsLog.Tables[0].Rows)
			{
				// Field order matches the header in ExportCSV. Duplex and JobTitlePlural map "0"
				// to single-sided and none, and any other value to the other label. The two flag
				// columns use one resource string for "1" and the other for anything else.
				string[] arrField = new string[] {
					DateTime.Parse(dr["PrintDateTime"].ToString()).ToString("yyyy/MM/dd HH:mm:ss"),
					dr["GroupName"].ToString(),
					dr["Account"].ToString(),
					dr["Name"].ToString(),
					dr["CompanyName"].ToString(),
					dr["PostName"].ToString(),
					dr["JobTitle"].ToString(),
					dr["AllPages"].ToString(),
					dr["Pages"].ToString(),
					dr["OutPages"].ToString(),
					dr["Duplex"].ToString() == "0" ? "片面" : "両面",
					dr["ComputerName"].ToString(),
					dr["IP"].ToString(),
					dr["MAC"].ToString(),
					dr["Printer"].ToString(),
					dr["PrinterDriver"].ToString(),
					dr["PrinterPort"].ToString(),
					DateTime.Parse(dr["InputDateTime"].ToString()).ToString("yyyy/MM/dd HH:mm:ss"),
					Common.GetResourceString(dr["Flag_PrintBarrier"].ToString() == "1" ? "IDS_PB3LUP_LOGFPB_ARI" : "IDS_PB3LUP_LOGFPB_NASI"),
					Common.GetResourceString(dr["Flag_Stamp_Off"].ToString() == "1" ? "IDS_PB3LUP_LOGCSVEXP_ARI" : "IDS_PB3LUP_LOGCSVEXP_NASI"),
					dr["JobTitlePlural"].ToString() == "0" ? "なし" : "あり"};
				for (int i = 0; i < arrField.Length; i++)
				{
					arrField[i] = Common.SetCSVField(arrField[i]);
				}
				sw.WriteLine(string.Join(",", arrField));
			}
			// Returns the number of rows read, which ExportCSV sums for the completion message.
			return dsLog.Tables[0].Rows.Count;
		}
	}
}
