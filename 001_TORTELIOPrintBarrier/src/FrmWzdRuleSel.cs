/*
 * Wizard page that lists the saved report rules and loads the chosen rule into the shared static
 * ReportRule fields. It then checks that the objects the rule names still exist in the database
 * before the main form builds the report. Load fills the list, a selection stores the rule name
 * and enables Next, and Next clears the ReportRule lists, reads every joined row through
 * ReadRuleRow, then calls findData. Only when findData passes does the wizard close and
 * CreateReport run. Back and Cancel navigate through the shared FrmWzdReportSel stack and
 * position, and bCloseSrcCheck tells the Closed handler whether a close is navigation or abandons
 * the whole wizard.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.Odbc;
	using System.Data;
	using TORTELIO.PrintBarrier.comm;

    public class FrmWzdRuleSel : System.Windows.Forms.Form
    {
        /// <summary>
        /// Format for a rule's BeginDate and EndDate when its TermType is 6: four-digit year,
        /// two-digit month and two-digit day, separated by slashes.
        /// </summary>
        private const String TIMEFORMAT = "yyyy/MM/dd";

        /// <summary>
        /// Set to true before each Close that is normal navigation (Back, or Next after findData
        /// passes). When it is still false, the Closed handler treats the close as abandoning the
        /// wizard and closes all wizard pages.
        /// </summary>
        public bool bCloseSrcCheck = false;

        /// <summary>
        /// Armed by VisibleChanged after the page is placed at the shared position. The next Move
        /// then hides the earlier pages once and disarms it.
        /// </summary>
        private bool bMoveCHK = false;

        internal System.Windows.Forms.PictureBox ptbImg;
        internal System.Windows.Forms.Label lblTitle;
        internal System.Windows.Forms.Button btnCancel;
        internal System.Windows.Forms.Button btnNext;
        internal System.Windows.Forms.Button btnReturn;
        internal System.Windows.Forms.GroupBox grbBox;
        internal System.Windows.Forms.Label lblText;
        /// <summary>
        /// Filled with T_ReportRule names on Load. Its selection sets ReportRule.strRuleName, which
        /// Next uses to build its query.
        /// </summary>
        internal System.Windows.Forms.ListBox lsbOldrule;
        private System.ComponentModel.Container components = null;

        public FrmWzdRuleSel()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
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

        #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdRuleSel));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnReturn = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.grbBox = new System.Windows.Forms.GroupBox();
            this.lblText = new System.Windows.Forms.Label();
            this.lsbOldrule = new System.Windows.Forms.ListBox();
            this.ptbImg = new System.Windows.Forms.PictureBox();
            this.grbBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(376, 270);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.BackColor = System.Drawing.SystemColors.Control;
            this.btnNext.Enabled = false;
            this.btnNext.Location = new System.Drawing.Point(288, 270);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(80, 24);
            this.btnNext.TabIndex = 6;
            this.btnNext.Text = "次へ（&N）>";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
            this.btnReturn.Location = new System.Drawing.Point(200, 270);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(80, 24);
            this.btnReturn.TabIndex = 5;
            this.btnReturn.Text = "<戻る（&B）";
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.lblTitle.Location = new System.Drawing.Point(176, 14);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(216, 16);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "既存作成ルールを適用します。";
            // 
            // grbBox
            // 
            this.grbBox.Controls.Add(this.lblText);
            this.grbBox.Controls.Add(this.lsbOldrule);
            this.grbBox.Location = new System.Drawing.Point(176, 46);
            this.grbBox.Name = "grbBox";
            this.grbBox.Size = new System.Drawing.Size(288, 202);
            this.grbBox.TabIndex = 2;
            this.grbBox.TabStop = false;
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(24, 24);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(144, 16);
            this.lblText.TabIndex = 3;
            this.lblText.Text = "ルール一覧";
            // 
            // lsbOldrule
            // 
            this.lsbOldrule.ItemHeight = 12;
            this.lsbOldrule.Location = new System.Drawing.Point(40, 48);
            this.lsbOldrule.Name = "lsbOldrule";
            this.lsbOldrule.Size = new System.Drawing.Size(208, 124);
            this.lsbOldrule.TabIndex = 4;
            this.lsbOldrule.SelectedIndexChanged += new System.EventHandler(this.lsbOldrule_SelectedIndexChanged);
            // 
            // ptbImg
            // 
            this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
            this.ptbImg.Location = new System.Drawing.Point(0, 0);
            this.ptbImg.Name = "ptbImg";
            this.ptbImg.Size = new System.Drawing.Size(168, 304);
            this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ptbImg.TabIndex = 0;
            this.ptbImg.TabStop = false;
            // 
            // FrmWzdRuleSel
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(472, 301);
            this.Controls.Add(this.ptbImg);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnReturn);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.grbBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmWzdRuleSel";
            this.ShowInTaskbar = false;
            this.Text = "レポート作成ウィザード";
            this.Load += new System.EventHandler(this.FrmWzdRuleSel_Load);
            this.Move += new System.EventHandler(this.FrmWzdRuleSel_Move);
            this.Closed += new System.EventHandler(this.FrmWzdRuleSel_Closed);
            this.VisibleChanged += new System.EventHandler(this.FrmWzdRuleSel_VisibleChanged);
            this.grbBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// SQL の文字列リテラルに埋め込む値の単一引用符をエスケープする
        /// </summary>
        /// <param name="value">埋め込む値</param>
        /// <returns>エスケープ済みの文字列</returns>
        private static string EscapeSql(object value)
        {
            // A null value becomes an empty string, so the quoted literal it is placed in ends up
            // as ''.
            if (value == null)
            {
                return String.Empty;
            }
            // Doubling each single quote keeps the value inside its quoted literal, so it's
            // becomes it''s.
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// ルール一覧のSQL（T_ReportRule ⋈ T_ReportRuleOther）の1行をReportRuleに設定する
        /// </summary>
        internal static void ReadRuleRow(OdbcDataReader rd)
        {
            //オブジェクトID	＋	集計タイプはレポート作成２画面で
            //表示するオブジェクトを絞込む際に利用
            ReportRule.untObjectType = rd.GetByte(rd.GetOrdinal("ObjectType"));
            // Called once per joined row of one rule. ObjectType and RuleType are overwritten on
            // every row, so the values from the last row read are the ones findData checks.
            ReportRule.untRuleType = rd.GetByte(rd.GetOrdinal("RuleType"));

            //データ１件ずつ取得
            //MGR利用者プリンタ部門のときはStringに格納
            if (ReportRule.untObjectType == 3)
            {
                // For object type 3, the Data values go into strBelongObject next to the
                // BelongObject values, and strDatas is left for findData to fill with printer
                // names. For every other type, Data goes to strDatas.
                ReportRule.strBelongObject.Add(rd.GetString(rd.GetOrdinal("Data")));
            }
            else
            {
                // strDatas and strBelongObject are only appended to here; the callers empty
                // them before the first row of a rule.
                ReportRule.strDatas.Add(rd.GetString(rd.GetOrdinal("Data")));
            }


            //所属オブジェクトはStringに格納
            if (ReportRule.strBelongObject.Count == 0 && ReportRule.untObjectType != 3)
            {
                // The first BelongObject of a non-type-3 rule is added directly. After that, the
                // loop below adds a value only when no stored entry equals it, so each distinct
                // value appears once. Example: type 1 rows (5, A) and (5, B) give strBelongObject
                // [5] and strDatas [A, B].
                ReportRule.strBelongObject.Add(rd.GetString(rd.GetOrdinal("BelongObject")));
            }
            else
            {
                // For type 3 the list is never empty at this point, because the Data value was
                // just added. BelongObject therefore always goes through the duplicate check, and
                // it is also skipped when it equals a Data value already stored.
                bool chk = false;

                for (int i = 0; i < ReportRule.strBelongObject.Count; i++)
                {
                    chk = rd.GetString(rd.GetOrdinal("BelongObject"))
                                        .Equals(ReportRule.strBelongObject[i]);
                    if (chk)
                    {
                        break;
                    }
                }
                if (!chk)
                {
                    ReportRule.strBelongObject.Add(rd.GetString(rd.GetOrdinal("BelongObject")));
                }
            }

            //１件ずつ取得
            if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7)
            {
                // Graph and term settings are read only for rule types other than 6 and 7. For
                // those two types, whatever ReportRule already held is left in place.
                ReportRule.untGraphType = rd.GetByte(rd.GetOrdinal("GraphType"));
                ReportRule.untTermType = rd.GetByte(rd.GetOrdinal("TermType"));

                if (ReportRule.untTermType == 6)
                {
                    // A TermType of 6 carries explicit begin and end dates, stored as TIMEFORMAT
                    // strings. Other term types leave dateBegin and dateEnd untouched.
                    ReportRule.dateBegin = rd.GetDate(rd.GetOrdinal("BeginDate")).ToString(TIMEFORMAT);
                    ReportRule.dateEnd = rd.GetDate(rd.GetOrdinal("EndDate")).ToString(TIMEFORMAT);
                }
            }
            //TORTELIO090209 パフォ対応修正 ここまで
        }

        /// <summary>
        /// 「次へ」ボタンを押下すると発生するイベント
        /// ルール名にもとづいた装飾情報取得
        /// 「作成タイプ」　でレポートに表示するオブジェクトを選択
        /// 次画面の装飾設定で変更可能　→　今後機能拡張の可能性大のため
        /// </summary>
        /// <param name="sender">イベント元オブジェクト</param>
        /// <param name="e">イベント時の情報</param>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
             //ルール名を装飾用リストボックスにセットする場合

            //STR_WZD_SQLで使用
            // ↑TORTELIO090209 パフォーマンス対応修正　WiebNo48  一覧のuntRuleTypeがbyte型で6,7以上の場合3のsqlが発行されてしまいinvalidで落ちてました
            string STR_WZD_SQL = "SELECT T_ReportRule.*,T_ReportRuleOther.BelongObject,T_ReportRuleOther.Data " +
                "FROM T_ReportRule INNER JOIN " +
                "T_ReportRuleOther ON (T_ReportRule.Name = T_ReportRuleOther.Name) " +
                "WHERE (T_ReportRule.Name =  '" + EscapeSql(ReportRule.strRuleName) + "')";
            
            // The join returns one row per T_ReportRuleOther entry of the selected rule, each
            // repeating that rule's T_ReportRule columns. The rule name is escaped before it is
            // put into the literal.
            OdbcDataReader rd = null;

            try
            {
                // 前に選んだルール（チェックで戻された場合）の値を残さない
                ReportRule.strBelongObject.Clear();
                ReportRule.strDatas.Clear();
                //ルール一覧からレポート作成の為、情報の取得
                rd = CAccessDB.QueryTable(STR_WZD_SQL);

                // A rule with no joined rows leaves both lists empty and the type fields holding
                // their earlier static values. findData then decides using those values.
                while (rd.Read())
                {
                    ReadRuleRow(rd);
                }
            }
            catch (Exception ex)
            {
                // The database error text is appended under the resource message, so the cause is
                // shown to the user.
                string strEx = ex.Message;
                string strError = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL")
                                    + "\n" + strEx;
                MessageBox.Show(strError,
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                // On a read failure the list is disabled and the method returns, so findData and
                // report creation never run. Back and Cancel still work.
                lsbOldrule.Enabled = false;
                return;
            }
            finally
            {
                if (rd != null)
                {
                    // Closing in finally releases the reader on success, on failure and on the
                    // early return alike.
                    rd.Close();
                }
            }

            //既存レポート作成情報表示リストに切替えるため、前画面全て非表示
            if (findData())
            {
                //前画面全て非表示
                FrmWzdReportSel.closeAllForm();
                // The flag is set before Close so the Closed handler does not repeat closeAllForm.
                // The owning main form then builds the report.
                bCloseSrcCheck = true;

                //自画面を非表示
                Close();

                //レポート表示
                FrmMain pMain = (FrmMain)Owner.FindForm();
                // An earlier report's data set is disposed only when the main form says one
                // exists, and this happens before CreateReport builds the next one.
                if (pMain.bDataExist)
                {
                    pMain.ctlReportDataSet.Dispose();
                }
                pMain.CreateReport();
            }
        }


        /// <summary>
        /// 当画面呼び出し時に作動
        /// ルールリストボックス内容再表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmWzdRuleSel_Load(object sender, System.EventArgs e)
        {

            // Every saved rule name is listed in the order the query returns it. Load runs once
            // per form instance, so the list is not cleared first.
            string STR_WZD_SQL = "SELECT Name FROM T_ReportRule";
            OdbcDataReader rd = null;

            try
            {
                rd = CAccessDB.QueryTable(STR_WZD_SQL);

                while (rd.Read())
                {
                    // Column 0 is Name, the only selected column.
                    lsbOldrule.Items.Add(rd.GetString(0));
                }
            }
            catch (Exception ex)
            {
                string strEx = ex.Message;
                string strError = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + strEx;
                MessageBox.Show(strError,
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                // If the names cannot be read, the list is disabled, so no rule can be chosen and
                // Next stays disabled.
                lsbOldrule.Enabled = false;
                return;
            }
            finally
            {
                if (rd != null)
                {
                    rd.Close();
                }
            }
        }

        /// <summary>
        /// キャンセルボタン押下時に
        /// 動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing here leaves bCloseSrcCheck false, so the Closed handler also closes every
            // other wizard page.
            Close();
        }

        /// <summary>
        /// リストボックスでルールが選択されると次へボタンを有効にする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lsbOldrule_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // ReportRule.strRuleName is the only value passed to btnNext_Click, which builds its
            // query from it. Next is enabled by the first selection and not disabled again on this
            // page.
            int index = lsbOldrule.SelectedIndex;
            ReportRule.strRuleName = lsbOldrule.Items[index].ToString();
            btnNext.Enabled = true;
        }

        /// <summary>
        /// 「戻る」ボタンを押下すると発生するイベント
        /// 現画面を非表示になり、前に表示された画面が再び表示
        /// </summary>
        /// <param name="sender">イベント元オブジェクト</param>
        /// <param name="e">イベント時の情報</param>
        private void btnReturn_Click(object sender, System.EventArgs e)
        {
            // The order of steps matters. The flag is set before Close so Closed keeps the other
            // pages, and the current location is saved into the shared frmPosition. The previous
            // page is then popped from WzdStack, this page closes, and the popped page is made
            // visible.
            bCloseSrcCheck = true;
            FrmWzdReportSel.frmPosition = Location;
            Form FrmPage = (Form)FrmWzdReportSel.WzdStack.Pop();
            Close();
            FrmPage.Visible = true;
        }

        /// <summary>
        /// 画面が閉められた時に発生するイベント
        /// </summary>
        /// <param name="sender">イベント元オブジェクト</param>
        /// <param name="e">イベント時の情報</param>
        private void FrmWzdRuleSel_Closed(object sender, System.EventArgs e)
        {
            // Any close without the flag, such as the Cancel button, Esc through CancelButton or
            // the window's close box, tears down the whole wizard.
            if (!bCloseSrcCheck)
            {
                FrmWzdReportSel.closeAllForm();
            }
        }

        /// <summary>
        /// 表示状態変更なら発生するイベント
        /// </summary>
        /// <param name="sender">イベント元オブジェクト</param>
        /// <param name="e">イベント時の情報</param>
        private void FrmWzdRuleSel_VisibleChanged(object sender, System.EventArgs e)
        {
            if (Visible)
            {
                // Each time the page becomes visible it moves to the position shared by the wizard
                // pages, so pages replace each other in the same place.
                Location = FrmWzdReportSel.frmPosition;
                // The flag is set after the assignment, so the repositioning itself does not hide
                // earlier pages unless the flag was still armed from a previous showing.
                bMoveCHK = true;
            }
        }

        /// <summary>
        /// 移動する事になると発生するイベント
        /// </summary>
        /// <param name="sender">イベント元オブジェクト</param>
        /// <param name="e">イベント時の情報</param>
        private void FrmWzdRuleSel_Move(object sender, System.EventArgs e)
        {
            // Only the first move after each showing calls hidePrevFrm. Later moves do nothing
            // until the page is shown again.
            if (bMoveCHK)
            {
                //画面が移動されると、現画面以前全画面が一時閉じる
                FrmWzdReportSel.hidePrevFrm();
                bMoveCHK = false;
            }
        }

        /// <summary>
        /// 作成ルールごとの情報表示のため、データを取得
        /// </summary>
        private bool findData()
        {
            // Checks, by object type, that what the loaded rule refers to still exists, showing an
            // error and returning false when it does not. Type 3 also fills strDatas with matching
            // printer names. Returns true when each check that applies passes, including for
            // object types that have no check.
            OdbcDataReader rd;
            string sqlDt;
            int i;
            Exception e;
            string sTemp;

            //オブジェクトIDがMGR利用者プリンタの場合は、Printerの条件へ
            if (ReportRule.untObjectType == 3)
            {
                rd = null;
                sqlDt = null;

                //strDatasNameにセット
                sqlDt = " SELECT DISTINCT Printer FROM T_PrintedData ";
                sqlDt += " WHERE ";

                // Each stored entry becomes one equality against the driver name followed by the
                // port in parentheses, joined with OR. For entries X and Y the filter reads ...=
                // 'X' OR ...= 'Y'.
                for (i = 0; i < ReportRule.strBelongObject.Count; i++)
                {
                    sqlDt += " PrinterDriver + '(' + PrinterPort + ')' = '";
                    sqlDt += EscapeSql(ReportRule.strBelongObject[i]);
                    sqlDt += "'";
                    if (i < ReportRule.strBelongObject.Count - 1)
                    {
                        sqlDt += " OR ";
                    }
                }

                try
                {
                    // HasRows is checked before reading, so a rule whose printers no longer match
                    // any T_PrintedData row stops here with a fixed message and returns false.
                    rd = CAccessDB.QueryTable(sqlDt);

                    //条件に当てはまるデータが無いとここで break する
                    if (!rd.HasRows)
                    {
                        MessageBox.Show("レポートを作成できません", 
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }

                    while (rd.Read())
                    {
                        // strDatas is empty here (a type 3 rule keeps its Data values in
                        // strBelongObject), so it ends up with just these printer names.
                        ReportRule.strDatas.Add(rd.GetString(0));
                    }
                }
                catch (Exception ex)
                {

                    e = ex;
                    sTemp = e.Message;

                    MessageBox.Show(Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" +
                                    sTemp,
                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    // On a query failure the rule list is disabled and false is returned, so
                    // btnNext_Click keeps the wizard open. The later checks handle failures the
                    // same way.
                    lsbOldrule.Enabled = false;
                    return false;
                }
                finally
                {
                    if (rd != null)
                    {
                        rd.Close();
                    }
                }
            }

            if (ReportRule.untObjectType == 1)	//オブジェクトIDがグループの場合は、ルール作成で取得したオブジェクトの存在チェック
            {
                //変数の初期化
                rd = null;
                sqlDt = null;

                // The group id is the first BelongObject value and is placed in the SQL without
                // quotes, so the stored text must be numeric.
                sqlDt = "SELECT GroupName FROM T_Group WHERE id = "
                        + ReportRule.strBelongObject[0];

                try
                {
                    rd = CAccessDB.QueryTable(sqlDt);

                    //条件に当てはまるデータが無いとここで return する
                    if (!rd.HasRows)
                    {
                        // Only the presence of a row is tested; the reader is never read.
                        MessageBox.Show("レポートを作成できません",
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
                catch (Exception ex)
                {

                    e = ex;
                    sTemp = e.Message;

                    MessageBox.Show(Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" +
                                    sTemp,
                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    lsbOldrule.Enabled = false;
                    return false;
                }
                finally
                {
                    if (rd != null)
                    {
                        rd.Close();
                    }
                }
            }

            if (ReportRule.untObjectType == 4)	//オブジェクトIDがアカウントの場合は、ルール作成で取得したオブジェクトの存在チェック
            {
                OdbcDataReader rd2 = null;
                sqlDt = null;

                // Builds (GroupID = id) AND (Account = 'a' OR Account = 'b' ...) from the group id
                // and every entry in strDatas. For strDatas [a, b] the tail is Account ='a' OR
                // Account ='b').
                sqlDt = "SELECT DISTINCT Account FROM T_Account WHERE (GroupID ="
                        + ReportRule.strBelongObject[0]
                        + " ) AND(Account ='";

                for (i = 0; i < ReportRule.strDatas.Count; i++)
                {
                    sqlDt += EscapeSql(ReportRule.strDatas[i]);
                    
                    if (i < ReportRule.strDatas.Count - 1)
                        sqlDt += "' OR Account ='";
                    else
                        sqlDt += "')";
                }

                try
                {
                    rd2 = CAccessDB.QueryTable(sqlDt);

                    //条件に当てはまるデータが無いとここで return する
                    if (!rd2.HasRows)
                    {
                        // Only one of the listed accounts has to remain in the group for the check
                        // to pass; the others may be gone.
                        MessageBox.Show("レポートを作成できません",
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
                catch (Exception ex)
                {

                    e = ex;
                    sTemp = e.Message;
                    string strError = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL")
                                    + "\n"
                                    + sTemp;

                    MessageBox.Show(strError,
                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    lsbOldrule.Enabled = false;
                    return false;
                }
                finally
                {
                    if (rd2 != null)
                    {
                        rd2.Close();
                    }
                }
            }

            //父・子を含むオブジェクトIDがグループの条件だったら、ルール作成で取得したオブジェクトの存在チェック
            //変更↓
            if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7 && ReportRule.untObjectType == 1)
            {
                rd = null;
                sqlDt = null;

                // For a group rule of a type other than 6 and 7, this looks at the group's child
                // groups. A group with no children passes at once, without checking the stored
                // names.
                sqlDt = "SELECT GroupName FROM T_Group WHERE Parent = "
                        + ReportRule.strBelongObject[0];

                try
                {
                    rd = CAccessDB.QueryTable(sqlDt);

                    //ルール作成の後、オブジェクトに子供がいないとここで return し
                    //後ほどのオブジェクト存在のチェックから抜け出す
                    if (!rd.HasRows)
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    e = ex;
                    sTemp = e.Message;
                    string strError = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL")
                                    + "\n"
                                    + sTemp;

                    MessageBox.Show(strError,
                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    lsbOldrule.Enabled = false;
                    return false;
                }
                finally
                {
                    if (rd != null)
                    {
                        rd.Close();
                    }
                }

                //赤の危機対応2006/08/21 start-------------------------------
                //グループ（ルール登録時4件あったグループのうち1件は削除されていた）
                //を指定したレポートに子供がいた場合、レポート作成画面が表示されずFrmWzdRuleSelGroupIDが表示されてしまっていた
                //修正のため以下の条件式追加
                //赤の危機対応2006/08/21 end-------------------------------

                if (ReportRule.strDatas.Count > 0)
                {
                    // When children exist, at least one name in strDatas must still be a child of
                    // the group. The filter is built the same way as the account check: (Parent =
                    // id) AND (GroupName = 'a' OR GroupName = 'b').
                    sqlDt = "SELECT GroupName FROM T_Group WHERE (Parent ="
                                + ReportRule.strBelongObject[0]
                                + " ) AND (GroupName ='";

                    for (i = 0; i < ReportRule.strDatas.Count; i++)
                    {
                        sqlDt += EscapeSql(ReportRule.strDatas[i]);

                        if (i < ReportRule.strDatas.Count - 1)
                            sqlDt += "' OR GroupName ='";
                        else
                            sqlDt += "')";
                    }

                    try
                    {
                        rd = CAccessDB.QueryTable(sqlDt);

                        //条件に当てはまるデータが無いとここで return する
                        if (!rd.HasRows)
                        {
                            MessageBox.Show("レポートを作成できません",
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            // None of the stored names remain among the group's children, so
                            // report creation stops.
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {

                        e = ex;
                        sTemp = e.Message;

                        MessageBox.Show(Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" +
                                        sTemp,
                                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        lsbOldrule.Enabled = false;
                        return false;
                    }
                    finally
                    {
                        if (rd != null)
                        {
                            rd.Close();
                        }
                    }
                }
                //赤の危機対応2006/08/21 start-------------------------------
                //上記の条件を追加したために子供がいた場合、こちらは何も処理せず帰るようにした
                else
                {
                    // When the group has children but no names are stored, the method returns
                    // false without a message, and Next leaves the wizard open.
                    return false;
                }
                //赤の危機対応2006/08/21 end-------------------------------
            }
            // Reached for object types other than 1, 3 and 4, for group rules of types 6 and 7
            // after the id check, and after the type 3, type 4 or child-name checks pass.
            return true;
        }
    }
}
