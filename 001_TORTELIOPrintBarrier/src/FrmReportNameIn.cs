/*
 * Lets the user name a report rule, checks the name, then saves the rule held in the static
 * ReportRule fields into T_ReportRule and T_ReportRuleOther. The OK handler rejects an empty name
 * or forbidden symbols, then looks up the name in the database and either rejects a duplicate,
 * asks to overwrite it, or goes on. It builds one INSERT for the main row plus one per detail
 * value and runs them, after any deletes of the old rule, inside one transaction. The constructor
 * flags decide whether overwriting is offered, and whether finishing only closes this dialog or
 * also closes the wizard and makes the owner FrmMain rebuild the report.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
    using System.Data.Odbc;
    using System.IO.Ports;
	using TORTELIO.PrintBarrier.comm;

	public class FrmReportNameIn : System.Windows.Forms.Form
	{
		private  System.Windows.Forms.Label lblTitle;
		private  System.Windows.Forms.Button btnOk;
		private  System.Windows.Forms.TextBox txtRule;
		private  System.ComponentModel.Container components = null;
		/// <summary>
		/// When true, a name that already exists may be replaced after a Yes/No prompt; when false,
		/// a duplicate name is rejected.
		/// </summary>
		private bool bUseR = false;
		/// <summary>
		/// When true, the name box starts with the current ReportRule.strRuleName and finishing
		/// only closes this dialog; when false, finishing also closes the wizard forms and rebuilds
		/// the report in the owner FrmMain.
		/// </summary>
		private bool bSoucre = false;
		/// <summary>
		/// Set once the OK path has already closed the wizard forms, so the Closed handler does not
		/// do that work a second time.
		/// </summary>
		private bool bCloseSrcCheck = false;

		public FrmReportNameIn(bool bRuleUseChk, bool b)
		{
			//
			// Windows フォーム デザイナー サポートに必要です。
			//
			InitializeComponent();
			bUseR = bRuleUseChk;
			bSoucre = b;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>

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
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmReportNameIn));
            
            this.lblTitle = new System.Windows.Forms.Label();
            this.txtRule = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();

            lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            lblTitle.Location = new System.Drawing.Point(6, 8);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(56, 16);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "ルール名：";

            txtRule.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            txtRule.Location = new System.Drawing.Point(66, 6);
            txtRule.MaxLength = 30;
            txtRule.Name = "txtRule";
            txtRule.Size = new System.Drawing.Size(148, 19);
            txtRule.TabIndex = 1;
            txtRule.Text = "";

            btnOk.Location = new System.Drawing.Point(134, 30);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(80, 24);
            btnOk.TabIndex = 2;
            btnOk.Text = "OK";
            btnOk.Click += new System.EventHandler(this.btnOk_Click);

			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(220, 57);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.txtRule);
			this.Controls.Add(this.lblTitle);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmReportNameIn";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ルール名入力";
			this.Load += new System.EventHandler(this.FrmReportNameIn_Load);
			this.Closed += new System.EventHandler(this.FrmReportNameIn_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmReportNameIn_Load(object sender, System.EventArgs e)
		{
			if (bSoucre) {
				this.txtRule.Text = ReportRule.strRuleName;
			}
			// Focus starts on OK, the form's AcceptButton, so Enter confirms a prefilled name at
			// once.
			btnOk.Focus();
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			string strMsg;
			// Checks run in order: empty text, then forbidden symbols, then a duplicate name in
			// the database. Each failure shows a message, refocuses the box and leaves the dialog
			// open.
			if(txtRule.Text == "") {
				strMsg = Common.GetResourceString("MES_RPTDATA_INPUT_RULE");
				MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtRule.Focus();
				return;
			} else if(CheckString(txtRule.Text) == false) {
                strMsg = Common.GetResourceString("MES_PRTWZD_RIGHT_INPUTED");
				MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				txtRule.Focus();
				return;
			} else {
				// The trimmed name goes into the shared ReportRule before the duplicate check, so
				// the check and every later statement use the same value.
				ReportRule.strRuleName = txtRule.Text.Trim();

				bool bOverWite = false;
				//名称が重ねるのチェック
				string strSelectSql;
				OdbcDataReader drSet = null;

				// The name is placed straight between quotes; CheckString has already rejected
				// names that contain a single quote.
				strSelectSql = "SELECT * FROM T_ReportRule WHERE Name = '" + ReportRule.strRuleName +  "'";
				try {
                    drSet = CAccessDB.QueryTable(strSelectSql);
					// Any matching row means the name is taken. bOverWite records a Yes answer so
					// that the old rows are deleted later in the transaction.
					if (drSet.HasRows) {
						if (bUseR) {
                            DialogResult resMsg = MessageBox.Show(Common.GetResourceString("IDS_PRTDATA_RULE_OVER"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
							if (resMsg == DialogResult.No) {
								txtRule.Focus();
								return;
							} else {
								bOverWite = true;
							}
						} else {
                            strMsg = Common.GetResourceString("MES_RPTDATA_RULE_REPAET");
							MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							txtRule.Focus();
							return;
						}
					}
				} catch(Exception e1) {
                    // A failed lookup shows the driver's message and returns, leaving the dialog
                    // open with nothing saved.
                    string strErrMessage = e1.Message;
                    strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + strErrMessage; 
					MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				} finally {
                    // The reader is closed on every path, including the early returns for a
                    // duplicate name.
                    if (drSet != null)
                    {
                        drSet.Close();
                    }
				}

				// Every statement for the new rule is collected here and later run as one command.
				ArrayList SQLList = new ArrayList();
				string strQuery;
				int i;
				// The PUB and PBW rule styles store only name, object, graph and rule type. Other
				// styles also store the term type and untNum, and a period term adds the begin and
				// end dates.
				if (ReportRule.untRuleType == (int)RuleStatus.RuleStyle.RULE_STYLE_PUB ||
                        ReportRule.untRuleType == (int)RuleStatus.RuleStyle.RULE_STYLE_PBW) {
                        strQuery = "INSERT INTO T_ReportRule (" +
                                                    "Name, " +
                                                    "ObjectType, " +
                                                    "GraphType, " +
                                                    "RuleType " +
                                                ") VALUES('" +
                                ReportRule.strRuleName + "'," +
                                ReportRule.untObjectType.ToString() + "," +
                                ReportRule.untGraphType + "," +
                                ReportRule.untRuleType.ToString() + ")";
                        SQLList.Add(strQuery);
                } else {
					strQuery = "";
					// A period term also saves begin and end dates; every term saves untNum in
					// RuleData.
					if (ReportRule.untTermType == (int)RuleStatus.RuleTerm.RULE_TERM_PER) {
                        strQuery = "INSERT INTO T_ReportRule (" +
                                                "Name," +
                                                "ObjectType," +
                                                "TermType," +
                                                "GraphType,"+ 
                                                "RuleType," +
                                                "BeginDate,"+
                                                "EndDate,"+
                                                "RuleData"+
                                            ") VALUES('" +
							    ReportRule.strRuleName + "'," +
							    ReportRule.untObjectType.ToString() + "," +
							    ReportRule.untTermType.ToString() + "," +
							    ReportRule.untGraphType.ToString() + "," +
							    ReportRule.untRuleType.ToString() + ",'" +
							    ReportRule.dateBegin + "','" +
							    ReportRule.dateEnd + "'," +
							    ReportRule.untNum.ToString() + ") ";
					} else {
						strQuery = "INSERT INTO T_ReportRule (" +
                                                "Name," +
                                                "ObjectType," +
                                                "TermType," +
                                                "GraphType," +
                                                "RuleType," +
                                                "RuleData" +
                                            ") VALUES('" +
							    ReportRule.strRuleName + "'," +
							    ReportRule.untObjectType.ToString() + "," +
							    ReportRule.untTermType.ToString() + "," +
							    ReportRule.untGraphType.ToString() + "," +
							    ReportRule.untRuleType.ToString() + "," +
							    ReportRule.untNum.ToString() + ")";
					}
					SQLList.Add(strQuery);
				}

				// For OBJECT_CMPUSE, each strBelongObject entry becomes its own detail row with
				// BelongObject set to Print. Otherwise each strDatas entry becomes a row tagged
				// with strBelongObject[0], so strBelongObject needs at least one item whenever
				// strDatas is not empty. Single quotes in values are doubled for the SQL literal,
				// so O'Neil is written as 'O''Neil'.
				if (ReportRule.untObjectType == (int)RuleStatus.ObjectType.OBJECT_CMPUSE) {
					for (i = 0; i < ReportRule.strBelongObject.Count; i ++) {
                        strQuery = "INSERT INTO T_ReportRuleOther (" +
                                                    "Name, " +
                                                    "BelongObject, " +
                                                    "Data" +
                                                ") VALUES('" +
							    ReportRule.strRuleName + "','" +
							    "Print" + "','" +
							    ReportRule.strBelongObject[i].ToString().Replace("'", "''") + "')";
						SQLList.Add(strQuery);
					}
				} else {
					for (i = 0; i < ReportRule.strDatas.Count; i ++) {
                        strQuery = " INSERT INTO T_ReportRuleOther (" +
                                                        "Name," +
                                                        "BelongObject," +
                                                        "Data" +
                                                    ") VALUES('" +
							    ReportRule.strRuleName + "','" +
                                ReportRule.strBelongObject[0].ToString().Replace("'", "''") + "','" +
							    ReportRule.strDatas[i].ToString().Replace("'", "''") + "')";
						SQLList.Add(strQuery);
					}
				}

				try {
					strQuery = "";
					// The collected statements are joined into one string and sent in a single
					// NonQuery call.
					for(i = 0; i < SQLList.Count; i ++) {
						strQuery = strQuery + SQLList[i];
					}
					// Begin Transaction
                    CAccessDB.BeginTransaction();

                    // 上書きする
                    if (bUseR)
                    {
                        // 上書きの場合delete
                        if (bOverWite)
                        {
                            // The old rows of both tables are deleted inside the same transaction
                            // before the insert. An overwrite therefore either replaces the rule
                            // completely or, on rollback, leaves the old rule as it was.
                            string strDelete = "DELETE FROM T_ReportRule WHERE Name = '" + ReportRule.strRuleName + "'";
                            CAccessDB.NonQuery(strDelete);

                            strDelete = "DELETE FROM T_ReportRuleOther WHERE Name = '" + ReportRule.strRuleName + "'";
                            CAccessDB.NonQuery(strDelete);
                        }
                    }
                    CAccessDB.NonQuery(strQuery);

                    // Commit
                    CAccessDB.Commit();

				} catch(Exception e1) {
                    // Rollback
                    CAccessDB.Rollback();

                    // Everything since BeginTransaction, the deletes included, has been rolled
                    // back; the message adds the driver's text.
                    strMsg = Common.GetResourceString("MES_RPTDATA_DB_ADD_FAIL") + "\n" + e1.Message; 
					MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				} finally {
					// The finally block runs after success and after failure alike, so the dialog
					// closes even when saving failed. When not started from the source form, it
					// also closes the wizard, clears TopMost on the owner, disposes any existing
					// report data set and has the owner, which is cast to FrmMain, create the
					// report again.
					if (!bSoucre) {
						FrmWzdReportSel.closeAllForm();
						// Set before Close so the Closed handler skips closeAllForm.
						bCloseSrcCheck = true;
						Close();
						this.Owner.TopMost = false;
						FrmMain frmMainTmp;
						frmMainTmp = (FrmMain)this.Owner.FindForm();
						// When data existed then dispose.
						if (frmMainTmp.bDataExist) {
							frmMainTmp.ctlReportDataSet.Dispose();
						}
						frmMainTmp.CreateReport();
					} else {
						Close();
					}
				}
			}
		}

		/// <summary>
		/// Returns false if the text contains any listed ASCII symbol, including both quote marks.
		/// For example, Sales-2 fails on the hyphen, while Sales 2 passes because a space is not
		/// listed.
		/// </summary>
		private bool CheckString(string strText)
		{
			char[] charBadResult = {'~', '`', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_',
								 '+', '=', '|', '\\', '{', '[', '}',']', ':', ';', '\x0022', '\'', ',', '<', '.', '>', '?', '/'};
			if(strText.IndexOfAny(charBadResult) > -1) {	// 禁止記号が入っている場合
				return false;
			} else {									// 禁止記号が入っていない場合
				return true;
			}
		}

		private void FrmReportNameIn_Closed(object sender, System.EventArgs e)
		{
			// When the dialog closes without the OK path having finished, for example from the
			// title bar, the wizard forms are still closed and the owner's TopMost is cleared.
			if (!bSoucre) {
				if (!bCloseSrcCheck) {
					FrmWzdReportSel.closeAllForm();
					this.Owner.TopMost = false;
				}
			}
		}
	}
}
