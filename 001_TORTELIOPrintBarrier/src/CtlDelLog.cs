/*
 * Deletes print logs in a date range and keeps the auto-delete setting as one T_LogAutoDel row.
 * Load reads that row into the checkbox and the month spinner. Any edit sets bChanged and enables
 * Save. SaveAutoDel writes the row back and clears the flag, and IsClosable calls it while the
 * flag is still set. Every statement goes through NewCommand, which binds to CAccessDB's
 * connection and current transaction.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ログ削除画面です。期間を指定して印刷ログを削除し、ログ自動削除の設定（T_LogAutoDel）を保存します。
	/// </summary>
	public class CtlDelLog : System.Windows.Forms.UserControl
	{
		private string strTitle;
		/// <summary>
		/// Set by any change to the auto-delete inputs; cleared on load and after a successful
		/// save.
		/// </summary>
		private bool bChanged = false;

		private System.Windows.Forms.GroupBox grpDelete;
		private System.Windows.Forms.Label lblFrom;
		private System.Windows.Forms.Label lblTo;
		private System.Windows.Forms.DateTimePicker dtpFrom;
		private System.Windows.Forms.DateTimePicker dtpTo;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.GroupBox grpAutoDel;
		private System.Windows.Forms.CheckBox chkAutoDel;
		private System.Windows.Forms.NumericUpDown nudKeepMonth;
		private System.Windows.Forms.Label lblKeepMonth;
		private System.Windows.Forms.Button btnSave;
		private System.ComponentModel.Container components = null;

		public CtlDelLog()
		{
			InitializeComponent();
			strTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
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

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.grpDelete = new System.Windows.Forms.GroupBox();
			this.lblFrom = new System.Windows.Forms.Label();
			this.lblTo = new System.Windows.Forms.Label();
			this.dtpFrom = new System.Windows.Forms.DateTimePicker();
			this.dtpTo = new System.Windows.Forms.DateTimePicker();
			this.btnDelete = new System.Windows.Forms.Button();
			this.grpAutoDel = new System.Windows.Forms.GroupBox();
			this.chkAutoDel = new System.Windows.Forms.CheckBox();
			this.nudKeepMonth = new System.Windows.Forms.NumericUpDown();
			this.lblKeepMonth = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.grpDelete.SuspendLayout();
			this.grpAutoDel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudKeepMonth)).BeginInit();
			this.SuspendLayout();
			// 
			// grpDelete
			// 
			this.grpDelete.Controls.Add(this.lblFrom);
			this.grpDelete.Controls.Add(this.dtpFrom);
			this.grpDelete.Controls.Add(this.lblTo);
			this.grpDelete.Controls.Add(this.dtpTo);
			this.grpDelete.Controls.Add(this.btnDelete);
			this.grpDelete.Location = new System.Drawing.Point(8, 8);
			this.grpDelete.Name = "grpDelete";
			this.grpDelete.Size = new System.Drawing.Size(480, 88);
			this.grpDelete.TabIndex = 0;
			this.grpDelete.TabStop = false;
			this.grpDelete.Text = "期間を指定してログを削除";
			// 
			// lblFrom
			// 
			this.lblFrom.Location = new System.Drawing.Point(8, 24);
			this.lblFrom.Name = "lblFrom";
			this.lblFrom.Size = new System.Drawing.Size(72, 20);
			this.lblFrom.TabIndex = 0;
			this.lblFrom.Text = "開始日(&F)：";
			this.lblFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpFrom
			// 
			this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpFrom.Location = new System.Drawing.Point(80, 24);
			this.dtpFrom.Name = "dtpFrom";
			this.dtpFrom.Size = new System.Drawing.Size(140, 19);
			this.dtpFrom.TabIndex = 1;
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(236, 24);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(72, 20);
			this.lblTo.TabIndex = 2;
			this.lblTo.Text = "終了日(&T)：";
			this.lblTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpTo
			// 
			this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpTo.Location = new System.Drawing.Point(308, 24);
			this.dtpTo.Name = "dtpTo";
			this.dtpTo.Size = new System.Drawing.Size(140, 19);
			this.dtpTo.TabIndex = 3;
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(372, 56);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(76, 23);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "削除(&D)";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// grpAutoDel
			// 
			this.grpAutoDel.Controls.Add(this.chkAutoDel);
			this.grpAutoDel.Controls.Add(this.nudKeepMonth);
			this.grpAutoDel.Controls.Add(this.lblKeepMonth);
			this.grpAutoDel.Controls.Add(this.btnSave);
			this.grpAutoDel.Location = new System.Drawing.Point(8, 104);
			this.grpAutoDel.Name = "grpAutoDel";
			this.grpAutoDel.Size = new System.Drawing.Size(480, 88);
			this.grpAutoDel.TabIndex = 1;
			this.grpAutoDel.TabStop = false;
			this.grpAutoDel.Text = "ログ自動削除";
			// 
			// chkAutoDel
			// 
			this.chkAutoDel.Location = new System.Drawing.Point(8, 22);
			this.chkAutoDel.Name = "chkAutoDel";
			this.chkAutoDel.Size = new System.Drawing.Size(200, 24);
			this.chkAutoDel.TabIndex = 0;
			this.chkAutoDel.Text = "ログを自動削除する(&A)";
			this.chkAutoDel.CheckedChanged += new System.EventHandler(this.AutoDel_Changed);
			// 
			// nudKeepMonth
			// 
			this.nudKeepMonth.Location = new System.Drawing.Point(24, 52);
			this.nudKeepMonth.Maximum = new System.Decimal(120);
			this.nudKeepMonth.Minimum = new System.Decimal(1);
			this.nudKeepMonth.Name = "nudKeepMonth";
			this.nudKeepMonth.Size = new System.Drawing.Size(56, 19);
			this.nudKeepMonth.TabIndex = 1;
			this.nudKeepMonth.Value = new System.Decimal(12);
			this.nudKeepMonth.ValueChanged += new System.EventHandler(this.AutoDel_Changed);
			// 
			// lblKeepMonth
			// 
			this.lblKeepMonth.Location = new System.Drawing.Point(84, 52);
			this.lblKeepMonth.Name = "lblKeepMonth";
			this.lblKeepMonth.Size = new System.Drawing.Size(200, 20);
			this.lblKeepMonth.TabIndex = 2;
			this.lblKeepMonth.Text = "ヶ月より前のログを削除";
			this.lblKeepMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point(372, 52);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(76, 23);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "更新(&U)";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// CtlDelLog
			// 
			this.Controls.Add(this.grpAutoDel);
			this.Controls.Add(this.grpDelete);
			this.Name = "CtlDelLog";
			this.Size = new System.Drawing.Size(540, 320);
			this.Load += new System.EventHandler(this.CtlDelLog_Load);
			this.grpDelete.ResumeLayout(false);
			this.grpAutoDel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudKeepMonth)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Builds a command on CAccessDB.connection, enlisted in CAccessDB.myTransaction, with one
		/// unnamed parameter per value in the order given, matching the ? placeholders by position.
		/// </summary>
		private static OdbcCommand NewCommand(string strSql, params object[] values)
		{
			OdbcCommand cmd = new OdbcCommand(strSql, CAccessDB.connection);
			cmd.Transaction = CAccessDB.myTransaction;
			foreach (object value in values)
			{
				cmd.Parameters.Add(new OdbcParameter("", value));
			}
			return cmd;
		}

		/// <summary>
		/// 自動削除の設定を読み込む。行がなければ初期値（しない、12ヶ月）のまま。
		/// </summary>
		private void CtlDelLog_Load(object sender, System.EventArgs e)
		{
			OdbcDataReader dr = CAccessDB.QueryTable("SELECT Flag_AutoDel, KeepMonth FROM T_LogAutoDel");
			if (dr != null)
			{
				if (dr.Read())
				{
					// Only 1 checks the box; SaveAutoDel writes 1 for on and 2 for off.
					chkAutoDel.Checked = (Convert.ToInt32(dr.GetValue(0)) == 1);
					nudKeepMonth.Value = Convert.ToInt32(dr.GetValue(1));
				}
				dr.Close();
			}
			nudKeepMonth.Enabled = chkAutoDel.Checked;
			// Setting Checked and Value above raises AutoDel_Changed, so the flag and the Save
			// button are reset only after loading.
			bChanged = false;
			btnSave.Enabled = false;
			((FrmMain)this.FindForm()).SetStatusBar(Common.GetResourceString("IDS_LOGDEL_STATUS"));
		}

		private void AutoDel_Changed(object sender, System.EventArgs e)
		{
			nudKeepMonth.Enabled = chkAutoDel.Checked;
			bChanged = true;
			btnSave.Enabled = true;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			SaveAutoDel();
		}

		/// <summary>
		/// 自動削除の設定を T_LogAutoDel の1行に保存する。
		/// </summary>
		private bool SaveAutoDel()
		{
			try
			{
				CAccessDB.BeginTransaction();
				// Deleting before inserting keeps the table at one row even if it held several.
				NewCommand("DELETE FROM T_LogAutoDel").ExecuteNonQuery();
				NewCommand("INSERT INTO T_LogAutoDel (Flag_AutoDel, KeepMonth) VALUES (?, ?)",
					chkAutoDel.Checked ? 1 : 2, (int)nudKeepMonth.Value).ExecuteNonQuery();
				CAccessDB.Commit();
			}
			catch (Exception ex)
			{
				CAccessDB.Rollback();
				CAccessDB.myTransaction = null;
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			bChanged = false;
			btnSave.Enabled = false;
			return true;
		}

		/// <summary>
		/// 期間内（終了日を含む）の印刷ログとそのドキュメント名を削除する。
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// An end date before the start date is refused; the same day for both is allowed and
			// deletes that one day.
			if(this.dtpTo.Value.Date.CompareTo(this.dtpFrom.Value.Date)<0)
			{
				MessageBox.Show(this,Common.GetResourceString("MES_RPTDATA_DATETIE_ERR"), strTitle, MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}
			if (MessageBox.Show(this, Common.GetResourceString("MES_LOGDEL_DEL"), strTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
				return;

			DateTime dtFrom = dtpFrom.Value.Date;
			// The upper bound is the day after the end date, compared with <, so the whole end
			// date is included: from day 1 to day 3 deletes from day 1 00:00 up to, but not
			// including, day 4 00:00.
			DateTime dtTo = dtpTo.Value.Date.AddDays(1);
			this.Cursor = Cursors.WaitCursor;
			try
			{
				CAccessDB.BeginTransaction();
				// Job titles go first because the subquery finds them through the T_PrintLog rows
				// that the next statement removes.
				NewCommand("DELETE FROM T_JobTitle WHERE JobTitle_No IN (SELECT JobTitle_No FROM T_PrintLog WHERE PrintDateTime >= ? AND PrintDateTime < ?)", dtFrom, dtTo).ExecuteNonQuery();
				NewCommand("DELETE FROM T_PrintLog WHERE PrintDateTime >= ? AND PrintDateTime < ?", dtFrom, dtTo).ExecuteNonQuery();
				CAccessDB.Commit();

				// Runs after the deletion has been committed; the procedure gets one VarChar(100)
				// parameter for its ? placeholder and up to 600 seconds.
				OdbcCommand command = NewCommand("{ call prdDeleteGroup_SubManagerBak(?) }");
				command.CommandType = CommandType.StoredProcedure;
				OdbcParameter sParam = new OdbcParameter("@strReturn", OdbcType.VarChar, 100);
				sParam.Value = "";
				command.Parameters.Add(sParam);
				command.CommandTimeout = 600;
				command.ExecuteNonQuery();

				this.Cursor = Cursors.Default;
				MessageBox.Show(this, Common.GetResourceString("MES_LOGDEL_DELOK"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				if (CAccessDB.myTransaction != null)
				{
					CAccessDB.Rollback();
					CAccessDB.myTransaction = null;
				}
				this.Cursor = Cursors.Default;
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// 自動削除の設定が未保存なら、閉じる前に保存する。保存に失敗したときは閉じない。
		/// </summary>
		public bool IsClosable
		{
			get
			{
				// Called before closing; returns false only when a pending save fails.
				if (bChanged)
				{
					return SaveAutoDel();
				}
				return true;
			}
		}
	}
}
