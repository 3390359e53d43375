/*
 * Runs the server connection steps without user input as soon as the dialog appears: connect,
 * optionally create tables, check them, then save the connection settings to the registry. The
 * progress bar advances from 1 to 3 as each step completes. The dialog closes itself with OK only
 * when Process returns true.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ユーザー管理サーバ接続の処理画面：接続、テーブル作成（確認）、レジストリへの保存を行います。
	/// </summary>
	public class FrmWzdPro : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.ProgressBar pgbProcess;

		private string strServer;
		private string strDBName;
		private string strUserID;
		private string strPwd;
		private bool bCreateTable;
		private bool bSaveLogin;

		public FrmWzdPro(string server, string db, string user, string pwd, bool createTable, bool saveLogin)
		{
			InitializeComponent();
			strServer = server;
			strDBName = db;
			strUserID = user;
			strPwd = pwd;
			bCreateTable = createTable;
			bSaveLogin = saveLogin;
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
			this.lblStatus = new System.Windows.Forms.Label();
			this.pgbProcess = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			//
			// lblStatus
			//
			this.lblStatus.Location = new System.Drawing.Point(16, 16);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(296, 16);
			this.lblStatus.TabIndex = 0;
			this.lblStatus.Text = "データベースに接続しています...";
			//
			// pgbProcess
			//
			this.pgbProcess.Location = new System.Drawing.Point(16, 40);
			this.pgbProcess.Maximum = 3;
			this.pgbProcess.Name = "pgbProcess";
			this.pgbProcess.Size = new System.Drawing.Size(296, 16);
			this.pgbProcess.TabIndex = 1;
			//
			// FrmWzdPro
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(328, 72);
			this.ControlBox = false;
			this.Controls.Add(this.pgbProcess);
			this.Controls.Add(this.lblStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmWzdPro";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ユーザー管理サーバ接続";
			this.Shown += new System.EventHandler(this.FrmWzdPro_Shown);
			this.ResumeLayout(false);
		}

		private void FrmWzdPro_Shown(object sender, System.EventArgs e)
		{
			// Shown fires after the form is displayed; pumping messages here lets it paint before
			// the blocking Process call, and setting DialogResult then closes it.
			Application.DoEvents();
			this.DialogResult = Process() ? DialogResult.OK : DialogResult.Cancel;
		}

		/// <summary>
		/// 接続し、必要ならテーブルを作成し、接続情報をレジストリに保存します。
		/// </summary>
		/// <returns>接続が使える状態ならtrue</returns>
		public bool Process()
		{
			// A return of 0 from ConnectDB is treated as failure, and nothing is written to the
			// registry.
			if (CAccessDB.ConnectDB(strServer, strUserID, strPwd, strDBName) == 0)
			{
				return false;
			}
			pgbProcess.Value = 1;
			if (bCreateTable)
			{
				lblStatus.Text = "テーブルを作成しています...";
				Application.DoEvents();
				CAccessDB.CreateDB();
			}
			pgbProcess.Value = 2;
			if (!CAccessDB.isTableOK())
			{
				MessageBox.Show(this, Common.GetResourceString("MES_FRMMAIN_DBCHK"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				// On a failed table check, no open connection is left behind.
				CAccessDB.connection.Close();
				return false;
			}
			CAccessReg.CSetRegServerName(strServer);
			CAccessReg.CSetRegDBName(strDBName);
			// Without saveLogin, the user ID and password are written as empty values and the flag
			// is set to 0, which clears any earlier saved credentials.
			CAccessReg.CSetRegDBUserID(bSaveLogin ? strUserID : "");
			CAccessReg.CSetRegDBPwd(bSaveLogin ? strPwd : "");
			CAccessReg.CSetRegDBConnectFlag(bSaveLogin ? 1 : 0);
			pgbProcess.Value = 3;
			return true;
		}
	}
}
