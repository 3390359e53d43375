/*
 * Loads and edits print-limit settings in a WinForms dialog, either for one account (when Account
 * is set) or for a group (when Account is null). On load, FillUI reads the account or group limit
 * tables through CAccessDB, fills the info grid and the limit controls, and inserts a default
 * limit row when the read fails. For a group, LoadGroupLimitInfo then reads the group limit record
 * into li_before and li_after before UpdateDlgLimitData runs. The radio, checkbox and tab handlers
 * keep the enabled state of the limit group boxes in step with the chosen mode. The keyword
 * handlers add, de-duplicate and delete filter keywords, and the key handlers on the page inputs
 * allow only non-negative whole numbers to be typed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace TORTELIO.PrintBarrier
{
    public partial class FrmLimitSet : System.Windows.Forms.Form
    {
        //读取权限信息
        private bool LoadGroupLimitInfo()
        {
            // Reads the group's limit record into li_before and reports whether exactly one record
            // was found. FrmLimitSet_Load calls it only for groups, after FillUI, so it also sees
            // a default row that FillUI may have just inserted.
            DataSet ds;

            // Joins T_GROUPLimit with T_Group on the shared id to add GroupID_Limit. GroupID is an
            // int and is concatenated into the SQL text as digits.
            string strSql = @" SELECT T_GROUPLimit.*,T_Group.GroupID_Limit
                                FROM T_GROUPLimit,T_Group
                                WHERE T_Group.id=T_GROUPLimit.id 
                                AND T_Group.id=" + this.GroupID;
            try
            {
                ds = CAccessDB.Fill(strSql);
                // Exactly one joined row is required. Zero rows or several rows both return false,
                // and the caller then skips UpdateDlgLimitData.
                if (ds.Tables[0].Rows.Count != 1)
                {//数据库中记录不唯一或错误
                    return false;
                }

                //获取限制选择
                li_before.iFlag_Limit = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Flag_Limit"]);
                //获取下属组限制值
                li_before.iGroup_Flag_Limit = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Group_Flag_Limit"]);
                //获取下属组彩白页数限制
                li_before.iGroup_Pages_Clr = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Group_Pages_Clr"]);
                //获取下属组单黑页数限制
                li_before.iGroup_Pages_Mono = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Group_Pages_Mono"]);
                //获取下属账号限制
                li_before.iAccount_Flag_Limit = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Account_Flag_Limit"]);
                //获取下属账号彩色限制
                li_before.iAccount_Pages_Clr = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Account_Pages_Clr"]);
                //获取下属账号黑白限制
                li_before.iAccount_Pages_Mono = System.Convert.ToInt32(ds.Tables[0].Rows[0]["Account_Pages_Mono"]);
                //获取组限额设定限制ID
                li_before.iGroup_Limit_ID = System.Convert.ToInt32(ds.Tables[0].Rows[0]["GroupID_Limit"]);

                //通过权限不足判断下属组限额设定是否可以修改
                if (!IsAllowGroupManage())
                {//权限不足不可修改下属组页数限额设定
                    // Without group-management rights, the subordinate group page limits are set
                    // to zero in li_before, so li_after also starts with zero for them.
                    li_before.iGroup_Pages_Clr = 0;
                    li_before.iGroup_Pages_Mono = 0;
                }
            }
            catch (Exception e)
            {
                // Any failure in the query or in a conversion goes back to the caller.
                // FrmLimitSet_Load has no handler around this call.
                throw e;
            }

            //设定界面值
            li_after = li_before;
            // Reached only after one row was read and li_after was assigned from li_before.
            return true;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closes the dialog. This handler itself writes nothing to the database.
            Close();
        }

        //修改运行日变更界面
        private void FrequencyChanged()
        {
            // Hiding and then showing leaves lblTime and cmbTime visible, whichever frequency
            // radio triggered the call.
            lblTime.Visible = false;
            cmbTime.Visible = false;

            lblTime.Visible = true;
            cmbTime.Visible = true;

        }

        //周过程
        private void rdbWeek_CheckedChanged(object sender, System.EventArgs e)
        {
            // The week, month and year radios all route here, so each of them leaves the time
            // controls in the same state.
            FrequencyChanged();
        }
        //月过程
        private void rdbMonth_CheckedChanged(object sender, System.EventArgs e)
        {
            FrequencyChanged();
        }
        //年过程
        private void rdbYear_CheckedChanged(object sender, System.EventArgs e)
        {
            FrequencyChanged();
        }

        /// <summary>
        /// Builds a two-column caption/value table and loads limit values for the account or the
        /// group, depending on whether Account is null. In each branch the main query runs first
        /// and the keyword query second. An error in either one shows a message and returns before
        /// the grid is bound at the end, so the grid stays empty. When reading the limit values
        /// throws, a default no-limit row with 20 pages each is inserted.
        /// </summary>
        private void FillUI()
        {
            DataTable dtUserInfo = new DataTable();
            // "Project" holds the caption and "Context" holds the value. Each field shown in
            // grdUserInfo is one row of this table.
            dtUserInfo.Columns.Add(new DataColumn("Project", typeof(string)));
            dtUserInfo.Columns.Add(new DataColumn("Context", typeof(string)));
            DataRow drUserInfo;

            string strAccount = this.Account;
            DataView dv = dtUserInfo.DefaultView;
            // With AllowNew off, the grid bound to this view offers no blank new-row line.
            dv.AllowNew = false;

            // 禁用ButtonDeleteKeyword
            this.btnDelKeyword.Enabled = false;

            //账号对话框初期化
            if (strAccount != null)
            {
                //修改tab页的名称
                this.tabPage1.Text = "ユーザー情報";

                // The left joins keep the account row even when it has no T_Group or T_Limit
                // match. In that case every T_Limit column, including Flag_Limit, comes back as
                // DBNull. Quotes in Domain and Account are doubled (for example ab'c becomes
                // ab''c), and a null Domain is replaced by an empty string.
                string strSql = " select T_Account.Name, T_Group.GroupName, T_Group.SubManager, T_Limit.* "
                    + " FROM T_Account "
                    + " left join T_Group ON T_Account.GroupID = T_Group.ID "
                    + " left join T_Limit ON T_Account.GroupID = T_Limit.GroupID AND T_Account.Account=T_Limit.Account AND T_Account.Domain = T_Limit.Domain "
                    + " Where T_Account.Domain = '" + (this.Domain ?? "").Replace("'", "''") + "' "
                    + " AND T_Account.Account = '" + Account.ToString().Replace("'", "''").Trim() + "' " + " "
                    + " AND T_Account.GroupID = " + this.GroupID;

                //初始化账号信息

                try
                {
                    // Captions for the five info rows. They are written in the same index order as
                    // the values in strColValue.
                    String[] strColName = new String[5];
                    strColName[0] = "ユーザー名";
                    strColName[1] = "アカウント名";
                    strColName[2] = "所属ドメイン";
                    strColName[3] = "所属グループ名";
                    strColName[4] = "管理サーバ";
                    String[] strColValue = new String[5];

                    // The result is checked for null before use. An empty table skips the row loop
                    // but still reaches the caption loop.
                    DataSet ds = CAccessDB.Fill(strSql);
                    if (ds != null)
                    {
                        int iCount = ds.Tables[0].Columns.Count;

                        // If several rows match, each pass overwrites strColValue and the
                        // controls, so the last row is the one shown.
                        foreach (DataRow row in ds.Tables[0].Rows)
                        {
                            // Only Name is selected from T_Account. Account, Domain and GroupID
                            // are read from the T_Limit columns of the join, so they are empty
                            // when the account has no T_Limit row.
                            strColValue[0] = row["Name"].ToString();

                            strColValue[1] = row["Account"].ToString();
                            strColValue[2] = row["Domain"].ToString();
                            strColValue[3] = row["GroupName"].ToString();
                            GroupName = strColValue[3];
                            strColValue[4] = row["SubManager"].ToString();
                            String strGroupID = row["GroupID"].ToString();

                            // Any exception in this block is treated as a missing T_Limit row.
                            // Without a match, GroupID is an empty string and Flag_Limit is
                            // DBNull, so the first conversion throws and the catch below inserts a
                            // default row.
                            try
                            {
                                //判断账号是否存在于T_Limit中,确定用户的限额设定
                                int iGroupID = System.Convert.ToInt32(strGroupID);
                                string strAccout = row["Account"].ToString();
                                string strDomin = row["Domain"].ToString();
                                Byte iFlagLimit = System.Convert.ToByte(row["Flag_Limit"]);

                                // The account's flag is written to both the overall flag and the
                                // account flag of li_before. FrmLimitSet_Load later copies
                                // li_before into li_after for accounts.
                                li_before.iFlag_Limit = iFlagLimit;
                                li_before.iAccount_Flag_Limit = iFlagLimit;

                                // A value of 1 means limited. Any other value, including the 2
                                // used by default rows, takes the no-limit layout.
                                if (iFlagLimit == 1)
                                {
                                    this.rdbLimit.Checked = true;
                                    this.groupBox5.Enabled = true;
                                    this.groupBox12.Enabled = true;
                                    this.groupBox7.Enabled = true;
                                    this.groupBox4.Enabled = true;
                                    // 删除自动重置设置GroupBox
                                    this.groupBox3.Enabled = false;
                                    this.grpResetDate.Enabled = false;

                                    // Group 1 never gets the reset button. Every other group gets
                                    // it in both the limited and the unlimited layout.
                                    if (GroupID == 1)
                                    {
                                        this.btnReSet.Enabled = false;
                                    }
                                    else
                                    {
                                        this.btnReSet.Enabled = true;
                                    }
                                }
                                else
                                {
                                    this.rdbNoLimit.Checked = true;
                                    this.groupBox5.Enabled = false;
                                    this.groupBox12.Enabled = false;
                                    this.groupBox7.Enabled = false;
                                    this.groupBox4.Enabled = false;
                                    this.groupBox3.Enabled = false;
                                    this.grpResetDate.Enabled = false;
                                    if (GroupID == 1)
                                    {
                                        this.btnReSet.Enabled = false;
                                    }
                                    else
                                    {
                                        this.btnReSet.Enabled = true;
                                    }
                                }

                                // The stored text is converted to an int. A value outside the
                                // NumericUpDown's Minimum..Maximum makes the Value setter throw
                                // ArgumentOutOfRangeException, which also lands in the catch.
                                String strPages_Clr = row["Pages_Clr"].ToString();
                                this.nudColor.Value = System.Convert.ToInt32(strPages_Clr);

                                String strPages_Mono = row["Pages_Mono"].ToString();
                                this.nudBlackWhite.Value = System.Convert.ToInt32(strPages_Mono);

                                String strFile_Mono = row["Pages_File"].ToString();
                                this.nudFilePage.Value = System.Convert.ToInt32(strFile_Mono);

                                // A Flag_Print of 1 checks chkPermitEventOver; any other byte
                                // clears it.
                                String strFlagPrint = row["Flag_Print"].ToString();
                                Byte bFlag = System.Convert.ToByte(strFlagPrint);
                                if (bFlag == 1)
                                {
                                    this.chkPermitEventOver.Checked = true;
                                }
                                else
                                {
                                    this.chkPermitEventOver.Checked = false;
                                }
                                String strDtUpdate = row["Dtime_Update"].ToString();
                                // The account branch always shows 00:00 in cmbTime, whatever is
                                // stored.
                                cmbTime.Text = "00:00";
                                DateTime dtm = System.DateTime.Now;
                            }
                            catch
                            { //没找到记录
                                int iGroupID = this.GroupID;
                                string strAccout = this.Account;
                                string strDomin = this.Domain;
                                // The fallback flag is fixed at 2, so the check that follows
                                // always passes and the no-limit layout is applied.
                                byte iFlagLimit = 2;//获取组不限额 信息

                                if (iFlagLimit == 2)
                                {
                                    this.rdbNoLimit.Checked = true;
                                    this.groupBox5.Enabled = false;
                                    this.groupBox12.Enabled = false;
                                    this.groupBox7.Enabled = false;
                                    this.groupBox4.Enabled = false;
                                    this.groupBox3.Enabled = false;
                                    this.grpResetDate.Enabled = false;
                                    this.btnReSet.Enabled = true;
                                }

                                // These displayed defaults match the values the INSERT below
                                // writes: 20 color, 20 mono and 20 file pages, with print
                                // permission 1.
                                this.nudColor.Value = 20;
                                this.nudBlackWhite.Value = 20;
                                this.nudFilePage.Value = 20;

                                byte bFlag = 1;
                                if (bFlag == 1)
                                {
                                    this.chkPermitEventOver.Checked = true;
                                }
                                cmbTime.Text = "00:00";
                                DateTime dtm = System.DateTime.Now;

                                //在t_Limit中插入1行
                                strSql = " INSERT INTO T_Limit("
                                        + "GroupID,"
                                        + "Account,"
                                        + "Domain,"
                                        + "Flag_Limit,"
                                        + "Pages_Clr,"
                                        + "Pages_Mono,"
                                        + "Pages_File,"
                                        + "Flag_Print,"
                                        + "Dtime_Update) "
                                        + " VALUES("
                                        + this.GroupID + ", "
                                        + " '" + Account.ToString().Replace("'", "''").Trim() + "', "
                                        + "'" + (this.Domain ?? "").Replace("'", "''") + "',2,20,20,20,1,GetDate())";
                                // Writes the default row with Flag_Limit 2 (no limit) and the
                                // server time from GetDate(). Once this succeeds, a later load
                                // finds a T_Limit row and takes the normal path.
                                CAccessDB.NonQuery(strSql);
                            }
                        }

                        //整理显示效果
                        for (int i = 0; i < 5; i++)
                        {
                            // Adds one caption/value row for each of the five fields, in the order
                            // of strColName.
                            drUserInfo = dtUserInfo.NewRow();
                            drUserInfo[0] = strColName[i];
                            drUserInfo[1] = strColValue[i];
                            dtUserInfo.Rows.Add(drUserInfo);
                        }
                    }
                }
                catch (Exception eExcept)
                {
                    //进行错误处理
                    if (CAccessDB.connection.State == System.Data.ConnectionState.Closed)
                    {
                        // A closed connection shows the resource connection message. Any other
                        // failure shows the full exception text.
                        MessageBox.Show(this,
                        Common.GetResourceString("MES_MAINFRM_DB_CON"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    else
                    {
                        string err = eExcept.ToString();
                        MessageBox.Show(this, err,
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    // Returning here skips the keyword load and leaves grdUserInfo unbound.
                    return;
                }
                //账号对话框初期化对话框

                //添加关键字
                strSql = " SELECT T_LimitOther.KeyWord "
                    + " FROM T_LimitOther "
                    + " WHERE T_LimitOther.GroupID = " + this.GroupID
                    + "  AND T_LimitOther.Account = '" + Account.ToString().Replace("'", "''").Trim() + "' "
                    + "  AND T_LimitOther.Domain = '" + (this.Domain ?? "").Replace("'", "''") + "'";

                try
                {
                    // Reads the keywords stored for this group, account and domain. txtKeyword
                    // holds each value in turn and is cleared and focused after the loop.
                    OdbcDataReader dataReader = CAccessDB.QueryTable(strSql);

                    while (dataReader.Read() == true)
                    {
                        this.txtKeyword.Text = dataReader.GetString(0);
                        // Empty keywords are skipped and never reach the list.
                        if (this.txtKeyword.Text == "") continue;
                        lsbKeyword.Items.Add(this.txtKeyword.Text);
                    }
                    this.txtKeyword.Text = "";
                    this.txtKeyword.Focus();
                    dataReader.Close();
                }
                catch (Exception eExcept)
                {
                    //进行错误处理
                    if (CAccessDB.connection.State == System.Data.ConnectionState.Closed)
                    {
                        MessageBox.Show(this,
                        Common.GetResourceString("MES_MAINFRM_DB_CON"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    else
                    {
                        string err = eExcept.ToString();
                        MessageBox.Show(this, err,
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    // A keyword read error also returns before the grid is bound, even though the
                    // account data was already shown.
                    return;
                }
            }

            else
            { //账号对话框初期化对话框
                //修改tab页的名称
                this.tabPage1.Text = "グループ情報 ";
                // The left join still returns the group's name and server when there is no
                // T_GroupLimit row. In that case all limit columns, including id, are DBNull.
                String strSql = "SELECT  T_Group.GroupName, T_Group.SubManager, T_GroupLimit.* "
                    + " FROM "
                    + "  T_Group left join "
                    + "  T_GroupLimit on T_Group.ID = T_GroupLimit.ID "
                    + " WHERE "
                    + "  T_Group.ID = " + this.GroupID;

                try
                {
                    String[] strColName = new String[2];
                    strColName[0] = "所属グループ名";
                    strColName[1] = "管理サーバ";
                    String[] strColValue = new String[2];

                    DataSet ds = CAccessDB.Fill(strSql);
                    {
                        int iCount = ds.Tables[0].Columns.Count;
                        // This checks the column count, not the row count. A query with no rows
                        // still reaches the caption loop, with no values filled in.
                        if (iCount != 0)
                        {

                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                strColValue[0] = row["GroupName"].ToString();
                                GroupName = strColValue[0];
                                strColValue[1] = row["SubManager"].ToString();

                                // As in the account branch, any exception here goes to the catch
                                // that inserts a default row. A missing T_GroupLimit row gives an
                                // empty id string, and its conversion throws first.
                                try
                                {
                                    String strGroupID = row["id"].ToString();
                                    //判断账号是否存在于T_Limit中,确定用户的限额设定
                                    int iGroupID = System.Convert.ToInt32(strGroupID);
                                    string strFlagLimit = row["Flag_Limit"].ToString();
                                    Byte iFlagLimit = System.Convert.ToByte(strFlagLimit);
                                    //登录对话框限制标志
                                    this.intLimit = iFlagLimit;
                                    // As for accounts, 1 means limited and every other value means
                                    // no limit.
                                    if (iFlagLimit == 1)
                                    {
                                        this.rdbLimit.Checked = true;
                                        this.groupBox5.Enabled = true;
                                        this.groupBox12.Enabled = true;
                                        this.groupBox7.Enabled = true;
                                        this.groupBox4.Enabled = true;
                                        // Unlike accounts, a limited group also enables the
                                        // auto-reset boxes groupBox3 and grpResetDate.
                                        this.groupBox3.Enabled = true;
                                        this.grpResetDate.Enabled = true;
                                        
                                        if (GroupID == 1)
                                        {
                                            this.btnReSet.Enabled = false;
                                        }
                                        else
                                        {
                                            this.btnReSet.Enabled = true;
                                        }
                                    }
                                    else
                                    {
                                        this.rdbNoLimit.Checked = true;
                                        this.groupBox5.Enabled = false;
                                        this.groupBox12.Enabled = false;
                                        this.groupBox7.Enabled = false;
                                        this.groupBox4.Enabled = false;
                                        this.groupBox3.Enabled = false;
                                        this.grpResetDate.Enabled = false;
                                        if (GroupID == 1)
                                        {
                                            this.btnReSet.Enabled = false;
                                        }
                                        else
                                        {
                                            this.btnReSet.Enabled = true;
                                        }
                                    }

                                    // A ReportID of "999999" disables the group options box and
                                    // clears chkGroup, whatever the limit flag.
                                    if (this.ReportID == "999999")
                                    {
                                        this.grpGroup.Enabled = false;
                                        this.chkGroup.Checked = false;
                                    }

                                    // The group's page inputs are filled from its
                                    // Account_Pages_Clr and Account_Pages_Mono columns.
                                    String strPages_Clr = row["Account_Pages_Clr"].ToString();
                                    this.nudColor.Value = System.Convert.ToInt32(strPages_Clr);

                                    String strPages_Mono = row["Account_Pages_Mono"].ToString();
                                    this.nudBlackWhite.Value = System.Convert.ToInt32(strPages_Mono);

                                    String strFile_Mono = row["Pages_File"].ToString();
                                    this.nudFilePage.Value = System.Convert.ToInt32(strFile_Mono);

                                    String strFlagPrint = row["Flag_Print"].ToString();
                                    Byte bFlag = System.Convert.ToByte(strFlagPrint);
                                    if (bFlag == 1)
                                    {
                                        this.chkPermitEventOver.Checked = true;
                                    }
                                    else
                                    {
                                        this.chkPermitEventOver.Checked = false;
                                    }

                                    // UpdateType packs two values. The bits above the low six give
                                    // the reset frequency (0 none, 1 week, 2 month, 3 year), and
                                    // the low six bits give the interval index for the matching
                                    // combo. For example, 65 gives 65 >> 6 = 1 (week) and 65 &
                                    // 0x3F = 1, so cmbWeekCount gets index 1.
                                    String strUpdateType = row["UpdateType"].ToString();
                                    Byte byUpdateType = System.Convert.ToByte(strUpdateType);
                                    #region
                                    // The interval index stays 0 when UpdateType is 0, because the
                                    // unpacking branch is skipped.
                                    int iEveryCount = 0; //中转用 每几周 或 每几月几日 需要的 space
                                    int iTempUpdate = System.Convert.ToInt32(strUpdateType);

                                    if (iTempUpdate == 0)
                                    {
                                        byUpdateType = System.Convert.ToByte(0);
                                    }
                                    else
                                    {
                                        byUpdateType = System.Convert.ToByte(iTempUpdate >> 6);
                                        iEveryCount = iTempUpdate & 0x3F;
                                    }
                                    #endregion
                                    // The raw packed value is kept in intCompareType.
                                    intCompareType = iTempUpdate;

                                    // A frequency of 0 turns auto reset off. The three blocks
                                    // below select the week, month or year radio and set its count
                                    // combo. A frequency above 3 matches none of them and leaves
                                    // the radios as they were.
                                    if (byUpdateType == 0)
                                    {
                                        this.ckbAutoReset.Checked = false;
                                        this.groupBox3.Enabled = false;
                                    }

                                    if (byUpdateType == 1)
                                    {
                                        this.rdbWeek.Checked = true;
                                        this.ckbAutoReset.Checked = true;
                                        // If the index is beyond the combo's item count, the
                                        // SelectedIndex setter throws and control goes to the
                                        // catch.
                                        cmbWeekCount.SelectedIndex = iEveryCount;
                                        FrequencyChanged();

                                    }
                                    if (byUpdateType == 2)
                                    {
                                        this.rdbMonth.Checked = true;
                                        this.ckbAutoReset.Checked = true;
                                        cmbMouthCount.SelectedIndex = iEveryCount;
                                        FrequencyChanged();
                                    }
                                    if (byUpdateType == 3)
                                    {
                                        this.rdbYear.Checked = true;
                                        this.ckbAutoReset.Checked = true;
                                        cmbYearCount.SelectedIndex = iEveryCount;
                                        FrequencyChanged();
                                    }
                                    if (byUpdateType != 0)
                                    {
                                        // Update_Time holds an hour. Single digits get a leading
                                        // zero, so 7 shows as "07:00" and 23 as "23:00".
                                        String strDtUpdate = row["Update_Time"].ToString();
                                        Int16 iHourT = System.Convert.ToInt16(strDtUpdate);
                                        if (iHourT < 10)
                                        {
                                            string strTemp = "0" + iHourT + ":00";
                                            cmbTime.Text = strTemp;
                                        }
                                        else
                                        {
                                            string strTemp = iHourT + ":00";
                                            cmbTime.Text = strTemp;
                                        }
                                    }
                                    else
                                    {
                                        cmbTime.Text = "00:00";
                                    }

                                    // The next reset date is shown only when auto reset is on and
                                    // the column is not null. Otherwise dtpBeginDate keeps its
                                    // current value.
                                    if ((byUpdateType != 0) && (row["NextReset_DateTime"] != DBNull.Value))
                                    {
                                        dtpBeginDate.Value = Convert.ToDateTime(row["NextReset_DateTime"]);
                                    }

                                    // Records the date and selected time as shown at load, in the
                                    // format date plus space plus time item, in m_strBeginDateOld.
                                    m_strBeginDateOld = dtpBeginDate.Value.ToShortDateString() + " " + this.cmbTime.SelectedItem.ToString();
                                }
                                catch
                                { //没找到记录
                                    int iGroupID = this.GroupID;
                                    // Fixed at 2 as in the account branch, so the no-limit layout
                                    // is always applied here.
                                    byte iFlagLimit = 2;//获取组不限额 信息
                                    if (iFlagLimit == 2)
                                    {
                                        this.rdbNoLimit.Checked = true;
                                        this.groupBox5.Enabled = false;
                                        this.groupBox12.Enabled = false;
                                        this.groupBox7.Enabled = false;
                                        this.groupBox4.Enabled = false;
                                        this.groupBox3.Enabled = false;
                                        this.grpResetDate.Enabled = false;
                                        this.btnReSet.Enabled = true;
                                    }

                                    this.nudColor.Value = 20;
                                    this.nudBlackWhite.Value = 20;
                                    this.nudFilePage.Value = 20;
                                    
                                    // The default group turns auto reset on with the weekly radio.
                                    // This matches the packed UpdateType 1 << 6 = 64 (week,
                                    // interval index 0) written below.
                                    this.ckbAutoReset.Checked = true;
                                    byte byUpdateType = 1;
                                    if (byUpdateType == 1) { rdbWeek.Checked = true; FrequencyChanged(); }

                                    cmbTime.Text = "00:00";
                                    DateTime dtm = System.DateTime.Now;

                                    //在t_Limit中插入1行
                                    strSql = @" INSERT INTO T_GroupLimit(
                                        id,
                                        Flag_Limit,
                                        Account_Pages_Clr,
                                        Account_Pages_Mono,
                                        Pages_File,
                                        Flag_Print,
                                        UpdateType,
                                        Update_Time,
                                        Update_Week,
                                        Update_Month,
                                        Update_Day,
                                        Dtime_Update)  
                                        VALUES("
                                        + GroupID + ",2,20,20,20,1," + (1 << 6) + ",23,1,1,1,GetDate())";
                                    // Writes the default group row: no limit, 20 pages each, print
                                    // permission 1, UpdateType 64, Update_Time 23, and week, month
                                    // and day set to 1.
                                    CAccessDB.NonQuery(strSql);
                                }
                            }

                            //整理显示效果
                            for (int i = 0; i < 2; i++)
                            {
                                // Groups get two info rows: the group name and the management
                                // server.
                                drUserInfo = dtUserInfo.NewRow();
                                drUserInfo[0] = strColName[i];
                                drUserInfo[1] = strColValue[i];
                                dtUserInfo.Rows.Add(drUserInfo);
                            }
                        }//if (iCount != 0)
                    }
                }

                catch (Exception eExcept)
                {
                    //进行错误处理
                    if (CAccessDB.connection.State == System.Data.ConnectionState.Closed)
                    {
                        MessageBox.Show(this,
                        Common.GetResourceString("MES_MAINFRM_DB_CON"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                        // After a closed-connection error, cmbTime is also reset to 00:00 before
                        // returning.
                        this.cmbTime.Text = "00:00";
                    }
                    else
                    {
                        string err = eExcept.ToString();
                        MessageBox.Show(this, err,
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    return;
                }

                //添加关键字
                strSql = " SELECT T_GroupLimitOther.KeyWord "
                    + " FROM T_GroupLimitOther "
                    + " WHERE T_GroupLimitOther.id = " + this.GroupID;

                try
                {
                    // Group keywords come from T_GroupLimitOther and are filtered by group id
                    // only. Empty values are skipped as in the account branch.
                    OdbcDataReader dataReader = CAccessDB.QueryTable(strSql);

                    while (dataReader.Read() == true)
                    {
                        this.txtKeyword.Text = dataReader.GetString(0);
                        if (this.txtKeyword.Text == "") continue;
                        lsbKeyword.Items.Add(this.txtKeyword.Text);
                    }
                    this.txtKeyword.Text = "";
                    this.txtKeyword.Focus();

                    dataReader.Close();
                }
                catch (Exception eExcept)
                {
                    //进行错误处理
                    if (CAccessDB.connection.State == System.Data.ConnectionState.Closed)
                    {
                        MessageBox.Show(this,
                        Common.GetResourceString("MES_MAINFRM_DB_CON"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    else
                    {
                        string err = eExcept.ToString();
                        MessageBox.Show(this, err,
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    }
                    return;
                }
            }//else 账号对话框初期化对话框
            // Reached only when no branch returned early, so the info grid is bound only after
            // both the main query and the keyword query succeeded.
            this.grdUserInfo.DataSource = dtUserInfo;
        }

        /// <summary>
        /// Enables the four limit boxes. For an account it also disables the reset-date boxes and
        /// enables the reset button without the GroupID 1 check. For a group it enables groupBox1
        /// instead.
        /// </summary>
        private void rdbLimit_Click(object sender, System.EventArgs e)
        {
            string strAccount = this.Account;

            // 设置账户
            if (strAccount != null)
            {
                this.groupBox5.Enabled = true;
                this.groupBox12.Enabled = true;
                this.groupBox7.Enabled = true;
                this.groupBox4.Enabled = true;
                // 删除自动重置设置GroupBox
                this.groupBox3.Enabled = false;
                this.grpResetDate.Enabled = false;
                this.btnReSet.Enabled = true;
            }
            else
            {
                this.groupBox5.Enabled = true;
                this.groupBox12.Enabled = true;
                this.groupBox7.Enabled = true;
                this.groupBox4.Enabled = true;
                this.groupBox1.Enabled = true;
            }
        }
        //读取对话框界面
        private void FrmLimitSet_Load(object sender, System.EventArgs e)
        {
            //设置只读
            this.txtHeadLeft.ReadOnly = false;
            // The header, footer and stamp boxes are made non-editable by disabling them rather
            // than by ReadOnly, so they appear greyed out.
            this.txtHeadLeft.Enabled = false;
            this.txtHeadCenter.ReadOnly = false;
            this.txtHeadCenter.Enabled = false;
            this.txtHeadRight.ReadOnly = false;
            this.txtHeadRight.Enabled = false;
            this.txtFootLeft.ReadOnly = false;
            this.txtFootLeft.Enabled = false;
            this.txtFootCenter.ReadOnly = false;
            this.txtFootCenter.Enabled = false;
            this.txtFootRight.ReadOnly = false;
            this.txtFootRight.Enabled = false;
            this.txtStampChar.ReadOnly = false;
            this.txtStampChar.Enabled = false;
            this.txtStampAngel.ReadOnly = false;
            this.txtStampAngel.Enabled = false;
            this.txtStampPosition.ReadOnly = false;
            this.txtStampPosition.Enabled = false;
            this.txtStampTran.ReadOnly = false;
            this.txtStampTran.Enabled = false;

            //初始化重置集
            InitUIResetDate();

            //初期表示整理
            FillUI();
            // For a group, the limit record is read after FillUI. A false return, meaning not
            // exactly one row, skips UpdateDlgLimitData. For an account, li_before was filled
            // inside FillUI from T_Limit.Flag_Limit and is copied to li_after here.
            if (null == Account)
            {
                if (this.LoadGroupLimitInfo())
                {
                    this.UpdateDlgLimitData(false);
                }
            }
            else
            {
                li_after = li_before;
                UpdateUILimit();
            }
            GetRayoutInfo();

            // Calls the printer box's Leave handler directly so that its work also runs once at
            // load.
            this.txtPrinter_Leave(sender, e);
            GetStampAndHeadFootInfo();
            GetDocumentInfo();

            // Runs last, so it sees the server, header/footer and stamp checkbox states as they
            // stand after all the loaders above.
            SetCheck();
        }

        /// <summary>
        /// Uses the server, header/footer and stamp checkboxes to gate chkSet and chkRyoutSet. If
        /// none is checked, both are disabled and cleared. If any is checked, both are enabled
        /// again but keep their current checked state.
        /// </summary>
        private void SetCheck()
        {
            if (!chkServer.Checked && !chkHdrFooter.Checked && !chkStamp.Checked)
            {
                this.chkSet.Enabled = false;
                this.chkSet.Checked = false;
                this.chkRyoutSet.Enabled = false;
                this.chkRyoutSet.Checked = false;
            }
            else
            {
                this.chkRyoutSet.Enabled = true;
                this.chkSet.Enabled = true;
            }
        }

        private void rdbNoLimit_CheckedChanged(object sender, System.EventArgs e)
        {
            // Maps the radio to the flag: no limit checked gives 2, otherwise 1. This is the same
            // coding as Flag_Limit in the tables.
            li_after.iFlag_Limit = rdbNoLimit.Checked ? 2 : 1;
            if (rdbNoLimit.Checked == true)
            {
                // Choosing no limit also clears the account and group apply checkboxes before
                // UpdateUILimit refreshes the controls from li_after.
                this.chkAccount.Checked = false;
                this.chkGroup.Checked = false;
            }
            UpdateUILimit();
        }

        //关键词被选择
        private void lsbKeyword_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any selection in the keyword list makes the delete button available.
            btnDelKeyword.Enabled = true;
        }

        //取消设定应用到组
        private void btnReSet_Click(object sender, System.EventArgs e)
        {
            // bTreeNode chooses which reset handler of the shared CtlManagerUser.sticManagerUser
            // runs, the tree-menu one or the grid-menu one. This form's sender and arguments are
            // passed on unchanged.
            if (bTreeNode)
            {
                CtlManagerUser.sticManagerUser.mnuPopTreeReset_Click(sender, e);
            }
            else
            {
                CtlManagerUser.sticManagerUser.mnuPopGridReset_Click(sender, e);
            }
        }

        private void tabLimit_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Tabs 1 and 2 move focus to their page-count input. Tabs 0, 3 and 4 leave focus where
            // it is.
            switch (tabLimit.SelectedIndex)
            {
                case 0://ユーザー情報 ユーザー名
                    break;
                case 1://印刷制限 カラーページ数
                    this.ActiveControl = nudBlackWhite;
                    break;
                case 2://ファイル出力制限 ファイルページ数
                    this.ActiveControl = nudFilePage;
                    break;
                case 3://応援印刷許可 応援印刷を許可する
                    break;
                case 4://インテリジェントフィルタリング 使うキーワード
                    break;
            }
        }

        private void btnAddKey_Click_1(object sender, System.EventArgs e)
        {
            // More than 99 items means the list already holds 100, the most this handler allows.
            // The text is cleared and focus goes back to the box.
            if (this.lsbKeyword.Items.Count > 99)
            {
                string strMsg1 = Common.GetResourceString("MES_LIMITSET_KEYWORD");
                string strMsg2 = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
                MessageBox.Show(this,
                   strMsg1,
                   strMsg2,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Asterisk);
                this.txtKeyword.Focus();
                this.txtKeyword.Text = "";
                this.txtKeyword.Focus();
                return;

            }
            string strkey = this.txtKeyword.Text;
            string strNewKey = strkey.Trim();

            // Text that trims to empty is refused with a message and kept in the box for editing.
            if (strNewKey == "")
            {
                string strMsg1 = Common.GetResourceString("MES_LIMITSET_INPUT_KEYWORD");
                string strMsg2 = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");

                MessageBox.Show(this,
                   strMsg1,
                   strMsg2,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Asterisk);
                this.txtKeyword.Focus();

                return;
            }
            else
            {
                if (strNewKey.Length > 0)
                {
                    // Duplicates are matched without regard to case, so "Report" is dropped when
                    // "report" is already listed. The entry is discarded silently, with no
                    // message.
                    for (int i = 0; i < lsbKeyword.Items.Count; i++)
                    {
                        if (this.txtKeyword.Text.Trim().ToLower().CompareTo(
                            lsbKeyword.Items[i].ToString().ToLower()) == 0)
                        {
                            this.txtKeyword.Text = "";
                            this.txtKeyword.Focus();
                            return;
                        }
                    }
                    // The trimmed text is stored, so leading and trailing spaces never reach the
                    // list.
                    lsbKeyword.Items.Add(strNewKey);
                }
                this.txtKeyword.Text = "";
                this.txtKeyword.Focus();
            }
        }

        private void btnDelKeyword_Click_1(object sender, System.EventArgs e)
        {
            //跟提示用户确认是否删除。
            String strConfirm = Common.GetResourceString("MES_LIMITSET_DEL_ITEM");
            // The item is removed only when the user confirms with OK.
            DialogResult result = MessageBox.Show(strConfirm,
                                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                                    MessageBoxButtons.OKCancel,
                                                    MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            {
                // If the list has lost its selection, the index that lsbKeyword_Leave saved in
                // lstSelIndex is used instead.
                if (lsbKeyword.SelectedIndex >= 0)
                {
                    lsbKeyword.Items.Remove(this.lsbKeyword.Items[lsbKeyword.SelectedIndex]);
                }
                else
                {
                    lsbKeyword.Items.Remove(this.lsbKeyword.Items[lstSelIndex]);
                }
                // The button is disabled again after each deletion until another item is selected.
                btnDelKeyword.Enabled = false;
            }
        }

        private void rdbNoLimit_Click_1(object sender, System.EventArgs e)
        {
            // Disables every limit box and the auto-reset checkbox. The reset button follows the
            // same rule as elsewhere: it is off only for group 1.
            this.groupBox5.Enabled = false;
            this.groupBox12.Enabled = false;
            this.groupBox7.Enabled = false;
            this.groupBox4.Enabled = false;
            this.ckbAutoReset.Enabled = false;
            this.groupBox3.Enabled = false;
            this.grpResetDate.Enabled = false;
            if (GroupID == 1)
            {
                this.btnReSet.Enabled = false;
            }
            else
            {
                this.btnReSet.Enabled = true;
            }
        }

        //个人账户和组账户的选择
        private void rdbLimit_Click_1(object sender, System.EventArgs e)
        {
            // For accounts, the reset-date boxes are always turned off. For groups they follow
            // ckbAutoReset. In both cases the four limit boxes are enabled at the end.
            string strAccount = this.Account;
            if (strAccount != null)
            {
                // 删除账户的重置时间设置。
                this.groupBox3.Enabled = false;
                this.grpResetDate.Enabled = false;

                if (GroupID == 1)
                {
                    this.btnReSet.Enabled = false;
                }
                else
                {
                    this.btnReSet.Enabled = true;
                }

            }
            else
            {
                if (ckbAutoReset.Checked == true)
                {
                    this.groupBox3.Enabled = true;
                    this.grpResetDate.Enabled = true;
                }
                else
                {
                    this.groupBox3.Enabled = false;
                    this.grpResetDate.Enabled = false;
                }
                if (GroupID == 1)
                {
                    this.btnReSet.Enabled = false;
                }
                else
                {
                    this.btnReSet.Enabled = true;
                }

            }
            this.groupBox5.Enabled = true;
            this.groupBox12.Enabled = true;
            this.groupBox7.Enabled = true;
            this.groupBox4.Enabled = true;
 
        }
        //关键词被选择
        private void lsbKeyword_SelectedIndexChanged_1(object sender, System.EventArgs e)
        {
            // Same behavior as lsbKeyword_SelectedIndexChanged: a selection enables deletion.
            btnDelKeyword.Enabled = true;
        }

        //control key's input
        private void nudBlackWhite_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // 189 and 109 are the Keys values for the main-keyboard minus key and the numpad
            // subtract key. Marking them handled keeps a minus sign out of the input.
            if (e.KeyValue == 189 || e.KeyValue == 109)
            {
                e.Handled = true;
            }
        }

        private void nudBlackWhite_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Clamps a typed value above Maximum back to Maximum.
            if (nudBlackWhite.Value > nudBlackWhite.Maximum)
            {
                nudBlackWhite.Value = nudBlackWhite.Maximum;
                e.Handled = false;
            }
        }

        //control key's input
        private void nudColor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Blocks the same two minus keys as the mono page input.
            if (e.KeyValue == 189 || e.KeyValue == 109)
            {
                e.Handled = true;
            }
        }

        private void nudColor_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (nudColor.Value > nudColor.Maximum)
            {
                nudFilePage.Value = nudFilePage.Maximum;
                e.Handled = false;
            }
        }

        //control key's input
        private void nudFilePage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Blocks the same two minus keys as the other page inputs.
            if (e.KeyValue == 189 || e.KeyValue == 109)
            {
                e.Handled = true;
            }
        }

        private void nudFilePage_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Clamps the file page count to Maximum after typing.
            if (nudFilePage.Value > nudFilePage.Maximum)
            {
                nudFilePage.Value = nudFilePage.Maximum;
                e.Handled = false;
            }
        }
        

        private void txtKeyword_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clicking into the keyword text box disables deletion until a list item is selected
            // again.
            this.btnDelKeyword.Enabled = false;
        }

        //control key's input
        private void nudColor_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Blocks minus, period and comma, so typing can only produce non-negative whole page
            // counts.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
            if (e.KeyChar == 46)//46=(.) 
            {
                e.Handled = true;
            }
            if (e.KeyChar == 44)//44=(,) 
            {
                e.Handled = true;
            }

        }

        //control key's input
        private void nudBlackWhite_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Same filter as nudColor_KeyPress, written with character literals.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
            if (e.KeyChar == '.')//46=(.) 
            {
                e.Handled = true;
            }
            if (e.KeyChar == ',')//44=(,) 
            {
                e.Handled = true;
            }

        }

        //control key's input
        private void nudFilePage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Same filter as the other page inputs: minus, period and comma are dropped.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
            if (e.KeyChar == '.')//46=(.) 
            {
                e.Handled = true;
            }
            if (e.KeyChar == ',')//44=(,) 
            {
                e.Handled = true;
            }
        }

        private void lsbKeyword_Leave(object sender, System.EventArgs e)
        {
            // Pending messages are processed first. Then the current index is saved in lstSelIndex
            // for btnDelKeyword_Click_1 (-1 when nothing is selected) and the visible selection is
            // cleared.
            Application.DoEvents();
            lstSelIndex = this.lsbKeyword.SelectedIndex;

            if (this.lsbKeyword.SelectedIndex >= 0)
            {
                this.lsbKeyword.SetSelected(this.lsbKeyword.SelectedIndex, false);
            }
        }

        private void nudFilePage_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the file page input disables the delete button, as clicking the keyword box
            // does.
            this.btnDelKeyword.Enabled = false;
        }
    }
}
