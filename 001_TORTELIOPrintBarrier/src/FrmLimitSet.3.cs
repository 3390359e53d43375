/*
 * Saves print-limit settings from this dialog to the database, either for one account or for a
 * group together with every group whose ReportID starts with this group's ReportID. btnOk_Click
 * checks the form, packs the auto-reset choice into one update-type code, takes a registry lock
 * and runs all statements in one CAccessDB transaction, committing only when the trace, layout and
 * document save steps all return true. After that it releases the lock and refreshes the group
 * tree or the user grid. In group mode it first copies the controls into li_after, which
 * UpdateGroupLimitInfo, SetSubAccountLimit and SetGroupLimit then read, while li_before records
 * which group owned the limit before the edit. UpdateUILimit and IsAllowGroupManage set which
 * controls are enabled from the same li_after, li_before and Account state.
 */
namespace TORTELIO.PrintBarrier
{
    using TORTELIO.PrintBarrier.comm;
    using System;
    using System.Data;
    using System.Data.Odbc;
    using System.Windows.Forms;

    public partial class FrmLimitSet : Form
    {
        /// <summary>
        /// Handles OK. The branch on Account picks between the single-account path, which writes
        /// T_Limit and T_LimitOther for one row, and the group path, which writes every group and
        /// account under the ReportID prefix. On success both paths fall through to the shared
        /// refresh and Close; every failure after the lock is taken rolls back and resets the lock
        /// to 0 before returning.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.txtKeyword.Text = "";
            bool bReset = false;
            this.txtKeyword.Focus();
            // Choosing "limit" requires at least one of the account or group limit boxes; with
            // neither checked the dialog stays open and focus moves to the account box.
            if (this.rdbLimit.Checked && !this.chkAccount.Checked && !this.chkGroup.Checked)
            {
                MessageBox.Show(this, Common.GetResourceString("MES_PB3LUP_LIMITSET_LIMITNOTSET"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.chkAccount.Focus();
            }
            else
            {
                // These locals are assigned on each branch below before use. In the account path
                // only iFlag_Limit and flag_print reach SQL; the others feed the group path.
                int iFlag_Limit;
                int updatetype;
                int flag_print;
                int int_UpdateTime_Hour;
                int int_Weeks;
                int int_Days;
                int int_Months;
                // Flag_Limit uses 1 for limited and 2 for no limit. The same 1/2 convention is
                // used for flag_print and for the li_after flags.
                if (this.rdbLimit.Checked)
                {
                    iFlag_Limit = 1;
                }
                else
                {
                    iFlag_Limit = 2;
                }
                // updatetype packs the reset period into the top two bits (0x40 week, 0x80 month,
                // 0xC0 year) and the combo index into the low six bits. For example, month with
                // index 3 gives 0x80 | 3 = 131. An unselected combo (index -1) masks to 63. The
                // value 0 means no auto reset.
                if (this.ckbAutoReset.Checked)
                {
                    if (this.rdbWeek.Checked)
                    {
                        updatetype = 0x40 | (this.cmbWeekCount.SelectedIndex & 0x3f);
                    }
                    else
                    {
                        int num2;
                        if (this.rdbMonth.Checked)
                        {
                            num2 = 0x80 | (this.cmbMouthCount.SelectedIndex & 0x3f);
                        }
                        else
                        {
                            num2 = 0xc0 | (this.cmbYearCount.SelectedIndex & 0x3f);
                        }
                        updatetype = num2;
                    }
                }
                else
                {
                    updatetype = 0;
                }
                if (this.chkPermitEventOver.Checked)
                {
                    flag_print = 1;
                }
                else
                {
                    flag_print = 2;
                }
                DateTime dtNow = DateTime.Now;
                // Group mode asks for Yes/No confirmation with No as the default button. Any
                // answer other than Yes returns before the registry lock is touched, so nothing
                // needs undoing.
                if (this.Account == null)
                {
                    DialogResult result = MessageBox.Show(this, Common.GetResourceString("IDS_LIMITSET_OK"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }
                }
                // A non-zero registry value means the lock is already held, so the save is refused
                // with a warning. Otherwise it is set to 1 here, and each exit path below sets it
                // back to 0.
                if (CAccessReg.CReadRegADLock() != 0L)
                {
                    MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    CAccessReg.CSetRegADLock(1);
                    if (this.Account != null)
                    {
                        try
                        {
                            // Account path. The statement text is built first but runs only after
                            // the keyword rows are replaced. Quotes in Account and Domain are
                            // doubled, and a null Domain is written as an empty string.
                            string strDelUsrLimitCmd = " UPDATE T_Limit SET Flag_Limit = " + iFlag_Limit.ToString() + ",Pages_Clr = " + this.nudColor.Value.ToString() + " , Pages_Mono = " + this.nudBlackWhite.Value.ToString() + ",Pages_File = " + this.nudFilePage.Value.ToString() + ",  Flag_Print = " + flag_print.ToString() + " , Dtime_Update = GetDate()  WHERE T_Limit.GroupID = " + this.GroupID.ToString() + " AND T_Limit.Account = '" + this.Account.ToString().Replace("'", "''").Trim() + "' AND T_Limit.Domain = '" + (this.Domain ?? "").Replace("'", "''") + "' ";
                            string strOtherCmd = " DELETE FROM T_LimitOther  WHERE T_LimitOther.GroupID = " + this.GroupID.ToString() + " AND T_LimitOther.Account = '" + this.Account.ToString().Replace("'", "''").Trim() + "' AND T_LimitOther.Domain = '" + (this.Domain ?? "").Replace("'", "''") + "' ";
                            // Deleting the account's keyword rows before inserting each list box
                            // item makes the list box the complete new keyword set; running the
                            // inserts first would keep old keywords next to the new ones.
                            CAccessDB.BeginTransaction();
                            CAccessDB.NonQuery(strOtherCmd);
                            for (int ii = 0; ii < this.lsbKeyword.Items.Count; ii++)
                            {
                                string strInsOtherCmd = " INSERT INTO T_LimitOther  VALUES(" + this.GroupID.ToString() + ", '" + this.Account.ToString().Replace("'", "''").Trim() + "', '" + (this.Domain ?? "").Replace("'", "''") + "', '" + this.lsbKeyword.Items[ii].ToString().Replace("'", "''").Trim() + "')";
                                CAccessDB.NonQuery(strInsOtherCmd);
                            }
                            CAccessDB.NonQuery(strDelUsrLimitCmd);
                            // The three save steps run in a fixed order inside the open
                            // transaction. The first one that returns false rolls back everything
                            // written above, including the keyword and T_Limit changes.
                            bool bret = this.SaveTraceInfo();
                            if (!bret)
                            {
                                CAccessDB.Rollback();
                                CAccessReg.CSetRegADLock(0);
                                return;
                            }
                            else
                            {
                                bret = this.SaveRayoutInfo();
                                if (!bret)
                                {
                                    CAccessDB.Rollback();
                                    CAccessReg.CSetRegADLock(0);
                                    return;
                                }
                                else
                                {
                                    bret = this.SaveDocumentInfo();
                                    if (!bret)
                                    {
                                        CAccessDB.Rollback();
                                        CAccessReg.CSetRegADLock(0);
                                        return;
                                    }
                                    else
                                    {
                                        CAccessDB.Commit();
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // Any exception in the account path lands here: the transaction is
                            // rolled back, a database-connection message is shown, and the lock is
                            // released before returning.
                            CAccessDB.Rollback();
                            MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            CAccessReg.CSetRegADLock(0);
                            return;
                        }
                    }
                    else
                    {
                        // Group path. The controls are copied into li_after first, because
                        // UpdateGroupLimitInfo and the Set methods it calls read li_after and not
                        // the controls.
                        this.UpdateDlgLimitData(true);
                        // Week, month and day are passed as 0 to UpdateGroupLimitInfo. The reset
                        // schedule itself is carried by updatetype and the hour.
                        int_Weeks = 0;
                        int_Months = 0;
                        int_Days = 0;
                        string str_UpdateTime_Hour = this.cmbTime.SelectedItem.ToString();
                        // The hour is the first two characters of the selected time item, so an
                        // item such as "09:00" gives 9.
                        int_UpdateTime_Hour = int.Parse(str_UpdateTime_Hour.Substring(0, 2));
                        // The statements below touch every group and account under the prefix, so
                        // the timeout is read from the registry here and set back to 30 after a
                        // successful save.
                        CAccessDB.Timeout = CAccessReg.CReadRegLogQueryTimeOut();
                        // The next reset moment is the picked date's short-date text, a space and
                        // the selected time item. The same string is stored in NextReset_DateTime,
                        // compared with m_strBeginDateOld and parsed with DateTime.Parse below.
                        string strBeginDate = this.dtpBeginDate.Value.ToShortDateString() + " " + this.cmbTime.SelectedItem.ToString();
                        try
                        {
                            // These two updates are prepared now and run after
                            // UpdateGroupLimitInfo. They then overwrite file pages, print flag,
                            // reset type, hour and next reset for every group and account whose
                            // group ReportID matches the prefix, including this group.
                            string strDelUserLimitCmd = " UPDATE T_GroupLimit SET  Pages_File = " + this.nudFilePage.Value.ToString() + ", Flag_Print = " + flag_print.ToString() + ",  UpdateType = " + updatetype.ToString() + ", Update_Time = " + int_UpdateTime_Hour.ToString() + ",NextReset_DateTime = '" + strBeginDate + "', Dtime_Update = GetDate()  FROM T_GroupLimit, T_Group  WHERE T_GroupLimit.ID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                            string strUpdateAcount = " UPDATE T_Limit SET  Pages_File = " + this.nudFilePage.Value.ToString() + " , Flag_Print = " + flag_print.ToString() + ",  Dtime_Update = GetDate()  From T_Limit, T_Group  WHERE T_Limit.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%' ";
                            CAccessDB.BeginTransaction();
                            // A non-zero result means UpdateGroupLimitInfo refused the change
                            // after showing its own message; exceptions from it propagate into the
                            // catch below.
                            int iretone = this.UpdateGroupLimitInfo(flag_print, updatetype, int_UpdateTime_Hour, int_Weeks, int_Months, int_Days, strBeginDate);
                            if (iretone != 0)
                            {
                                CAccessDB.Rollback();
                                CAccessReg.CSetRegADLock(0);
                                return;
                            }
                            // Counters are only reconsidered when the reset type changed, the
                            // limit went from none (2) to limited (1), or the next reset moment
                            // differs from the one loaded earlier.
                            if (((updatetype != this.intCompareType) || (iFlag_Limit < this.intLimit)) || !strBeginDate.Equals(this.m_strBeginDateOld))
                            {
                                string strSql = "";
                                // For any ReportID other than "999999", the user is asked whether
                                // to zero counters, and only when the accounts under the prefix
                                // have used pages. Otherwise bReset stays false.
                                if (!this.ReportID.Equals("999999"))
                                {
                                    strSql = "SELECT ISNULL(SUM(T_Account.Pages_Clr),0) + ISNULL(SUM(T_Account.Pages_Mono), 0) From T_Account ,T_Group WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                                    DataSet dsAccount = CAccessDB.Fill(strSql);
                                    if ((dsAccount != null) && (dsAccount.Tables[0].Rows.Count > 0))
                                    {
                                        DataRow dr = dsAccount.Tables[0].Rows[0];
                                        // The query returns one row with color plus mono pages
                                        // summed over matching accounts, with ISNULL turning an
                                        // empty sum into 0. So 0 skips the prompt, and for example
                                        // 15 + 40 = 55 shows it.
                                        if (int.Parse(dr[0].ToString()) > 0)
                                        {
                                            DialogResult result = MessageBox.Show(this, Common.GetResourceString("MES_USRMNG_RESET_CONFIRM"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                            if (result == DialogResult.Yes)
                                            {
                                                bReset = true;
                                            }
                                        }
                                    }
                                }
                                // strUpdateTime picks the Dtime_Update written to accounts. A
                                // switch from limited to no limit, or a limit without auto reset,
                                // uses the fixed 1900 value. A limit kept with auto reset uses the
                                // begin moment only once it is not in the future. Every other case
                                // leaves it empty, and Dtime_Update is left alone.
                                string strUpdateTime = "";
                                if ((iFlag_Limit.Equals(2) && this.intLimit.Equals(1)) || (iFlag_Limit.Equals(1) && updatetype.Equals(0)))
                                {
                                    strUpdateTime = "1900/01/01 00:00:00";
                                }
                                else if (iFlag_Limit.Equals(1) && this.intLimit.Equals(1) && (updatetype > 0))
                                {
                                    DateTime dtSQLNow = DateTime.Now;
                                    DateTime dtResetTime = DateTime.Parse(strBeginDate);
                                    if (dtSQLNow >= dtResetTime)
                                    {
                                        strUpdateTime = strBeginDate;
                                    }
                                }
                                // With no update time, only a confirmed reset writes anything,
                                // zeroing both page counters. With an update time, Dtime_Update is
                                // always written and the counters are zeroed only when bReset is
                                // true.
                                if (strUpdateTime.Equals(""))
                                {
                                    if (bReset)
                                    {
                                        strSql = "UPDATE T_Account SET Pages_Clr = 0,Pages_Mono = 0  From T_Account ,T_Group WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                                        CAccessDB.NonQuery(strSql);
                                    }
                                }
                                else
                                {
                                    if (bReset)
                                    {
                                        strSql = "UPDATE T_Account SET Pages_Clr = 0,Pages_Mono = 0, Dtime_Update = '" + strUpdateTime + "'  From T_Account ,T_Group WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                                    }
                                    else
                                    {
                                        strSql = "UPDATE T_Account SET Dtime_Update = '" + strUpdateTime + "'  From T_Account ,T_Group WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                                    }
                                    CAccessDB.NonQuery(strSql);
                                }
                            }
                            // Both keyword tables are cleared for every group under the prefix and
                            // refilled below. Each group and each account then gets exactly the
                            // list box keywords, and an empty list box leaves them with none.
                            string strDelGLimitOtherCmd = " DELETE FROM T_GroupLimitOther  WHERE EXISTS  (SELECT 1  FROM T_Group  WHERE T_Group.ID = T_GroupLimitOther.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%')";
                            string strDelLimitOtherCmd = " DELETE FROM T_LimitOther WHERE EXISTS  (SELECT 1 FROM T_Group  WHERE T_Group.ID = T_LimitOther.GroupID AND T_Group.ReportID LIKE '" + this.ReportID + "%')";
                            // Running these after UpdateGroupLimitInfo means the schedule values
                            // from the form win over anything written to those columns before.
                            CAccessDB.NonQuery(strDelUserLimitCmd);
                            CAccessDB.NonQuery(strUpdateAcount);
                            CAccessDB.NonQuery(strDelGLimitOtherCmd);
                            CAccessDB.NonQuery(strDelLimitOtherCmd);
                            string strGetGIDCmd = " SELECT ID  FROM T_Group  WHERE T_Group.ReportID LIKE '" + this.ReportID + "%'";
                            DataSet dsGIDChar = CAccessDB.Fill(strGetGIDCmd);
                            // One T_GroupLimitOther row is inserted per group and keyword. For
                            // example, 3 groups and 2 keywords give 6 inserts.
                            if (dsGIDChar != null)
                            {
                                foreach (DataRow dr in dsGIDChar.Tables[0].Rows)
                                {
                                    int iGroupID = dr[0].GetHashCode();
                                    for (int ii = 0; ii < this.lsbKeyword.Items.Count; ii++)
                                    {
                                        string strInsOtherCmd = "INSERT INTO T_GroupLimitOther(ID, Keyword)  VALUES(" + iGroupID.ToString() + ", '" + this.lsbKeyword.Items[ii].ToString().Replace("'", "''").Trim() + "')";
                                        CAccessDB.NonQuery(strInsOtherCmd);
                                    }
                                }
                            }
                            // Every account in every matching group is listed with its group,
                            // domain and account so each can receive the same keyword rows as the
                            // groups above.
                            string strGetAccoutCmd = " SELECT T_Account.GroupID as GroupID, T_Account.Domain as DomainName, T_Account.Account as Account  FROM T_Account, T_Group  WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                            DataSet dsAccountList = CAccessDB.Fill(strGetAccoutCmd);
                            // The check is on columns, not rows. A result with no accounts still
                            // has its three columns and simply runs the loop zero times.
                            int iColcount = dsAccountList.Tables[0].Columns.Count;
                            if (iColcount != 0)
                            {
                                foreach (DataRow dr in dsAccountList.Tables[0].Rows)
                                {
                                    int iGroupID = dr[0].GetHashCode();
                                    // Quotes in domain and account are doubled so they can be
                                    // placed inside quoted SQL literals, and the account is
                                    // trimmed.
                                    string vDomain = dr[1].ToString().Replace("'", "''");
                                    string vAccount = dr[2].ToString().Replace("'", "''").Trim();
                                    for (int ii = 0; ii < this.lsbKeyword.Items.Count; ii++)
                                    {
                                        string strInsOtherCmd = " INSERT INTO T_LimitOther(GroupID, Account, Domain, Keyword)  VALUES (" + iGroupID.ToString() + ", '" + vAccount + "', '" + vDomain + "', '" + this.lsbKeyword.Items[ii].ToString().Replace("'", "''").Trim() + "')";
                                        CAccessDB.NonQuery(strInsOtherCmd);
                                    }
                                }
                            }
                            // Same three-step save chain as the account path. Commit happens only
                            // after all three return true, and any false result rolls back every
                            // group-wide statement above and releases the lock.
                            bool bret = this.SaveTraceInfo();
                            if (!bret)
                            {
                                CAccessDB.Rollback();
                                CAccessReg.CSetRegADLock(0);
                                return;
                            }
                            else
                            {
                                bret = this.SaveRayoutInfo();
                                if (!bret)
                                {
                                    CAccessDB.Rollback();
                                    CAccessReg.CSetRegADLock(0);
                                    return;
                                }
                                else
                                {
                                    bret = this.SaveDocumentInfo();
                                    if (!bret)
                                    {
                                        CAccessDB.Rollback();
                                        CAccessReg.CSetRegADLock(0);
                                        return;
                                    }
                                    else
                                    {
                                        CAccessDB.Commit();
                                        // After commit, the tree node icon for this group is
                                        // refreshed through a new ODBC command bound to the shared
                                        // CAccessDB connection. In this branch Account is null, so
                                        // this always runs after a commit.
                                        if (null == this.Account)
                                        {
                                            OdbcCommand cmd = new OdbcCommand();
                                            cmd.Connection = CAccessDB.connection;
                                            CtlManagerUser.sticManagerUser.cGroupTree.UpdateNodeIcon(ref cmd, this.GroupID, true);
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            CAccessDB.Rollback();
                            MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            CAccessReg.CSetRegADLock(0);
                            return;
                        }
                    }
                    // Reached only after a successful commit on either path. The lock is released,
                    // the default timeout is restored and the cursor goes back to normal before
                    // the view refresh.
                    CAccessReg.CSetRegADLock(0);
                    CAccessDB.Timeout = 30;
                    Cursor.Current = Cursors.Default;
                    // The header/footer and stamp check boxes become 1/0 flags that are passed to
                    // the grid refresh.
                    int openFlag = this.chkHdrFooter.Checked ? 1 : 0;
                    int forceFlag = this.chkStamp.Checked ? 1 : 0;
                    // When opened from a tree node, the tree's after-select handler is re-run to
                    // reload the view. Otherwise the changed values are pushed straight into the
                    // grid row.
                    if (this.bTreeNode)
                    {
                        CtlManagerUser.sticManagerUser.cGroupTree_AfterSelectEventHandler(sender, e);
                    }
                    else
                    {
                        bool bNoLimit = this.rdbNoLimit.Checked;
                        if (bNoLimit)
                        {
                            // With no limit, every limit column in the grid is cleared with empty
                            // strings, and only the reset and flag values are passed on.
                            CtlManagerUser.sticManagerUser.UpdateGridInfo("", "", "", "", bReset, openFlag, forceFlag);
                        }
                        else
                        {
                            int iBlackPage = (int)this.nudBlackWhite.Value;
                            int iColorPage = (int)this.nudColor.Value;
                            int iFilePage = (int)this.nudFilePage.Value;
                            // The account limit is shown as mono/color, so 100 black-and-white and
                            // 20 color pages show as "100/20".
                            string LimitCount = iBlackPage.ToString() + "/" + iColorPage.ToString();
                            string GLimitCount = "";
                            // Same condition that enables groupBox9 in UpdateUILimit: group
                            // figures are filled in only in account mode, when no group limit is
                            // on, when no owning group is set, or when this group owns the limit.
                            // In any other case GLimitCount stays empty.
                            if ((((this.Account != null) || (this.li_after.iGroup_Flag_Limit != 1)) || (this.li_after.iGroup_Limit_ID == 0)) || (this.li_after.iGroup_Limit_ID == this.GroupID))
                            {
                                if (this.chkGroup.Checked)
                                {
                                    // The group column shows the group name followed by
                                    // mono/color, and "0/0" when the group limit box is unchecked.
                                    GLimitCount = this.GroupName + " " + this.nudblackwhiteGp.Value.ToString() + "/" + this.nudColorGp.Value.ToString();
                                }
                                else
                                {
                                    GLimitCount = "0/0";
                                }
                            }
                            string KeywordList = "";
                            // Non-empty keywords are joined with commas, so the items "a", "", "b"
                            // become "a,b".
                            for (int ii = 0; ii < this.lsbKeyword.Items.Count; ii++)
                            {
                                if (!this.lsbKeyword.Items[ii].ToString().Equals(""))
                                {
                                    KeywordList = KeywordList + this.lsbKeyword.Items[ii].ToString();
                                    if (ii != (this.lsbKeyword.Items.Count - 1))
                                    {
                                        KeywordList = KeywordList + ",";
                                    }
                                }
                            }
                            CtlManagerUser.sticManagerUser.UpdateGridInfo(LimitCount, GLimitCount, iFilePage.ToString(), KeywordList, bReset, openFlag, forceFlag);
                        }
                    }
                    // The dialog closes only after a successful save; every error path above
                    // returns and leaves it open.
                    this.Close();
                }
            }
        }

        /// <summary>
        /// With bSave true, group mode copies the radio, check box and page controls into li_after,
        /// turning checked into 1 and unchecked into 2. With bSave false it copies li_after back
        /// into the page controls and refreshes enabled states. In account mode neither direction
        /// does anything.
        /// </summary>
        private void UpdateDlgLimitData(bool bSave)
        {
            if (bSave)
            {
                if (null == this.Account)
                {
                    this.li_after.iFlag_Limit = this.rdbLimit.Checked ? 1 : 2;
                    this.li_after.iAccount_Flag_Limit = this.chkAccount.Checked ? 1 : 2;
                    this.li_after.iGroup_Flag_Limit = this.chkGroup.Checked ? 1 : 2;
                    this.li_after.iAccount_Pages_Mono = Convert.ToInt32(this.nudBlackWhite.Value);
                    this.li_after.iAccount_Pages_Clr = Convert.ToInt32(this.nudColor.Value);
                    this.li_after.iGroup_Pages_Mono = Convert.ToInt32(this.nudblackwhiteGp.Value);
                    this.li_after.iGroup_Pages_Clr = Convert.ToInt32(this.nudColorGp.Value);
                }
            }
            else if (null == this.Account)
            {
                this.nudBlackWhite.Value = this.li_after.iAccount_Pages_Mono;
                this.nudColor.Value = this.li_after.iAccount_Pages_Clr;
                this.nudblackwhiteGp.Value = this.li_after.iGroup_Pages_Mono;
                this.nudColorGp.Value = this.li_after.iGroup_Pages_Clr;
                this.UpdateUILimit();
            }
        }

        /// <summary>
        /// Runs the group-side writes inside the caller's transaction and returns 0, or -1 after
        /// showing a message when the subtree has more than one managing server and a group limit
        /// is requested. The caller rolls back on -1 and on any exception rethrown here.
        /// </summary>
        private int UpdateGroupLimitInfo(int iPermitEverntOver, int datatime, int time, int week, int month, int day, string strNextTime)
        {
            try
            {
                if ((this.li_after.iGroup_Flag_Limit == 1) && !this.IsManagedBySameServer(this.GroupID))
                {
                    MessageBox.Show(this, Common.GetResourceString("MES_PB3LUP_LIMITSET_MULTIMANAGE"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return -1;
                }
                // Flag and account limits are written for the whole subtree first; the group-limit
                // write that follows depends on the radio and check box state.
                this.UpdateGroupLimitFlag();
                this.SetSubAccountLimit(iPermitEverntOver, datatime, time, week, month, day, strNextTime);
                // No limit, or a group limit set on a group that did not own it before, also
                // pushes the group flag and owner to every subgroup. A group that already owned
                // the limit updates only itself. When chkGroup is disabled and a limit is chosen,
                // no group-limit row is written at all.
                if (this.rdbNoLimit.Checked)
                {
                    this.SetGroupLimit(true, iPermitEverntOver, datatime, time, week, month, day, strNextTime);
                }
                else if (this.chkGroup.Enabled)
                {
                    if (this.chkGroup.Checked && (this.GroupID == this.li_before.iGroup_Limit_ID))
                    {
                        this.SetGroupLimit(false, iPermitEverntOver, datatime, time, week, month, day, strNextTime);
                    }
                    else
                    {
                        this.SetGroupLimit(true, iPermitEverntOver, datatime, time, week, month, day, strNextTime);
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return 0;
        }

        /// <summary>
        /// Writes li_after.iFlag_Limit to the T_GroupLimit row of every group whose ReportID starts
        /// with this ReportID. It returns true after the update, and any exception propagates to
        /// the caller.
        /// </summary>
        private bool UpdateGroupLimitFlag()
        {
            try
            {
                string strUpdateSubGLimitFlagCmd = "UPDATE T_GroupLimit SET Flag_Limit = " + this.li_after.iFlag_Limit.ToString() + " FROM T_GroupLimit, T_Group  WHERE T_GroupLimit.ID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                CAccessDB.NonQuery(strUpdateSubGLimitFlagCmd);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return true;
        }

        /// <summary>
        /// Sets the per-account limit fields on every group in the subtree and on every T_Limit row
        /// of those groups, using the account check box flag from li_after and the page counts from
        /// the controls. The schedule parameters are not used in either statement.
        /// </summary>
        private bool SetSubAccountLimit(int iPermitEverntOver, int datatime, int time, int week, int month, int day, string strNextTime)
        {
            try
            {
                string strAllUserUpdateCmd = " UPDATE T_GroupLimit SET  Account_Flag_Limit = " + this.li_after.iAccount_Flag_Limit.ToString() + ",  Account_Pages_Clr = " + this.nudColor.Value.ToString() + ", Account_Pages_Mono = " + this.nudBlackWhite.Value.ToString() + " FROM T_GroupLimit, T_Group  WHERE T_GroupLimit.ID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                string strLimitUpdateCmd = " UPDATE T_Limit SET Flag_Limit = " + this.li_after.iAccount_Flag_Limit.ToString() + ", Pages_Clr = " + this.nudColor.Value.ToString() + " , Pages_Mono = " + this.nudBlackWhite.Value.ToString() + ", Pages_File = " + this.nudFilePage.Value.ToString() + " From T_Limit, T_Group  WHERE T_Limit.GroupID = T_Group.ID AND T_Group.ReportID LIKE '" + this.ReportID + "%' ";
                CAccessDB.NonQuery(strAllUserUpdateCmd);
                CAccessDB.NonQuery(strLimitUpdateCmd);
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return true;
        }

        /// <summary>
        /// Writes this group's limit row and T_Group.GroupID_Limit, which becomes this.GroupID when
        /// the group limit is on and 0 when it is off. With bSub true, the flag and the same owner
        /// ID are also written to every other group under the prefix, so subgroups point to this
        /// group as their limit owner or are cleared.
        /// </summary>
        private bool SetGroupLimit(bool bSub, int iPermitEverntOver, int datatime, int time, int week, int month, int day, string strNextTime)
        {
            string strCommand = "";
            int GroupID_Limit = (1 == this.li_after.iGroup_Flag_Limit) ? this.GroupID : 0;
            try
            {
                strCommand = "UPDATE T_GroupLimit SET  Group_Flag_Limit=" + this.li_after.iGroup_Flag_Limit.ToString() + ", Group_Pages_Clr=" + this.li_after.iGroup_Pages_Clr.ToString() + ", Group_Pages_Mono=" + this.li_after.iGroup_Pages_Mono.ToString() + ", Pages_File = " + this.nudFilePage.Value.ToString() + ", Flag_Print = " + iPermitEverntOver.ToString() + ",  UpdateType = " + datatime.ToString() + ", Update_Time = " + time.ToString() + ", Update_Week = " + week.ToString() + " , Update_Month = " + month.ToString() + ", Update_Day = " + day.ToString() + ",NextReset_DateTime = '" + strNextTime + "', Dtime_Update = GetDate()  FROM T_GroupLimit WHERE T_GroupLimit.ID = " + this.GroupID.ToString();
                CAccessDB.NonQuery(strCommand);
                strCommand = "UPDATE T_Group SET GroupID_Limit=" + GroupID_Limit.ToString() + " WHERE T_Group.ID = " + this.GroupID.ToString();
                CAccessDB.NonQuery(strCommand);
                if (bSub)
                {
                    strCommand = "UPDATE T_GroupLimit SET Group_Flag_Limit=" + this.li_after.iGroup_Flag_Limit.ToString() + " FROM T_GroupLimit, T_Group  WHERE T_GroupLimit.ID = T_Group.ID AND T_GroupLimit.ID <> " + this.GroupID.ToString() + " AND T_Group.ReportID LIKE '" + this.ReportID + "%'";
                    CAccessDB.NonQuery(strCommand);
                    strCommand = "UPDATE T_Group SET GroupID_Limit=" + GroupID_Limit.ToString() + " WHERE ID<> " + this.GroupID.ToString() + " AND ReportID LIKE '" + this.ReportID + "%'";
                    CAccessDB.NonQuery(strCommand);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return true;
        }

        /// <summary>
        /// Counts other groups under this group's ReportID prefix whose GroupID_Limit equals their
        /// own ID, meaning each owns its own group limit. A null result set gives 0, and the
        /// parameters do not affect the query.
        /// </summary>
        private int GetSubGroupLimit(int iPermitEverntOver, int datatime, int time, int week, int month, int day, string strNextTime)
        {
            string strCommand = "select id from T_GROUP where id=GroupID_Limit AND id<>" + this.GroupID.ToString() + " AND ReportID LIKE (SELECT ReportID FROM T_GROUP WHERE id=" + this.GroupID.ToString() + ") + '%'";
            int iGCount = 0;
            try
            {
                DataSet ds = CAccessDB.Fill(strCommand);
                if (null == ds)
                {
                    return 0;
                }
                iGCount = ds.Tables[0].Rows.Count;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return iGCount;
        }

        /// <summary>
        /// Decides whether the whole subtree is handled by one manager value. The first query
        /// counts distinct non-null SubManager values among groups not flagged deleted, and more
        /// than one returns false at once. Its SQL uses this.GroupID, not the iGroupID argument.
        /// </summary>
        private bool IsManagedBySameServer(int iGroupID)
        {
            string strCommand = "select count(distinct  SubManager) AS SM_COUNT from T_GROUP where Flag_Del<>1 and SubManager is not null and ReportID LIKE (SELECT ReportID FROM T_GROUP WHERE id=" + this.GroupID.ToString() + ") + '%'";
            bool bSameServer = false;
            int SM_COUNT = 0;
            int Null_count = 0;
            try
            {
                DataSet ds = CAccessDB.Fill(strCommand);
                if (null == ds)
                {
                    return false;
                }
                DataRow dr = null;
                foreach (DataRow tempLoopVar_dr in ds.Tables[0].Rows)
                {
                    dr = tempLoopVar_dr;
                    SM_COUNT = Convert.ToInt32(dr["SM_COUNT"]);
                }
                if (SM_COUNT > 1)
                {
                    return false;
                }
                // Every matching group with a null SubManager yields a row holding 1, so
                // Null_count ends as 1 if any such group exists and 0 otherwise.
                strCommand = "SELECT NULL_COUNT=1 FROM T_GROUP WHERE Flag_Del<>1 and SubManager is null and ReportID LIKE (SELECT ReportID FROM T_GROUP WHERE id=" + this.GroupID.ToString() + ") + '%'";
                ds = CAccessDB.Fill(strCommand);
                if (ds != null)
                {
                    foreach (DataRow tempLoopVar_dr in ds.Tables[0].Rows)
                    {
                        dr = tempLoopVar_dr;
                        Null_count = Convert.ToInt32(dr["NULL_COUNT"]);
                    }
                }
                // The sum must stay below 2. One manager with no null groups gives 1 + 0 and true,
                // only null groups give 0 + 1 and true, and one manager plus any null group gives
                // 1 + 1 and false.
                bSameServer = (SM_COUNT + Null_count) < 2;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return bSameServer;
        }

        /// <summary>
        /// Sets the radios from li_after and then derives enabled and checked states from rdbLimit.
        /// Both radios are assigned before any line that reads rdbLimit.Checked. Auto-reset and
        /// group controls also need IsAllowGroupManage, so they stay off in account mode and when
        /// another group owns the limit.
        /// </summary>
        private void UpdateUILimit()
        {
            this.rdbNoLimit.Checked = this.li_after.iFlag_Limit == 2;
            this.rdbLimit.Checked = this.li_after.iFlag_Limit == 1;
            this.nudblackwhiteGp.Enabled = this.chkGroup.Checked;
            this.nudColorGp.Enabled = this.chkGroup.Checked;
            this.ckbAutoReset.Enabled = this.rdbLimit.Checked && this.IsAllowGroupManage();
            this.groupBox3.Enabled = this.rdbLimit.Checked && (this.ckbAutoReset.Checked && this.IsAllowGroupManage());
            this.grpResetDate.Enabled = this.rdbLimit.Checked && (this.ckbAutoReset.Checked && this.IsAllowGroupManage());
            // For ReportID "999999" the group box is disabled and the group limit is unchecked,
            // whatever li_after holds.
            if (this.ReportID == "999999")
            {
                this.grpGroup.Enabled = false;
                this.chkGroup.Checked = false;
            }
            else
            {
                this.chkGroup.Enabled = this.rdbLimit.Checked && this.IsAllowGroupManage();
                this.chkGroup.Checked = ((this.li_after.iGroup_Flag_Limit == 1) && this.rdbLimit.Checked);
                this.grpGroup.Enabled = this.rdbLimit.Checked && this.IsAllowGroupManage();
            }
            this.chkAccount.Enabled = this.rdbLimit.Checked;
            // In account mode the account limit box just follows the limit radio; in group mode it
            // also needs the stored account flag to be 1.
            if (null != this.Account)
            {
                this.chkAccount.Checked = this.rdbLimit.Checked;
            }
            else
            {
                this.chkAccount.Checked = this.rdbLimit.Checked && (this.li_after.iAccount_Flag_Limit == 1);
            }
            this.nudBlackWhite.Enabled = this.chkAccount.Checked;
            this.nudColor.Enabled = this.chkAccount.Checked;
            // groupBox9 is enabled unless a group limit is on and owned by a different, non-zero
            // group, which is the same test that decides whether the grid shows group figures.
            this.groupBox9.Enabled = ((this.Account != null) || (this.li_after.iGroup_Flag_Limit != 1) || (this.li_after.iGroup_Limit_ID == 0)) || (this.li_after.iGroup_Limit_ID == this.GroupID);
        }

        /// <summary>
        /// Fills the paper-size combo with a fixed list and shows the first entry as the starting
        /// text.
        /// </summary>
        private void InitUIClientPrint()
        {
            this.cmbPapaerSize.Items.Add("文書の設定用紙");
            this.cmbPapaerSize.Items.Add("A1");
            this.cmbPapaerSize.Items.Add("A2");
            this.cmbPapaerSize.Items.Add("A3");
            this.cmbPapaerSize.Items.Add("A4");
            this.cmbPapaerSize.Items.Add("A5");
            this.cmbPapaerSize.Items.Add("B4");
            this.cmbPapaerSize.Items.Add("B5");
            this.cmbPapaerSize.Items.Add("B6");
            this.cmbPapaerSize.Items.Add("Letter");
            this.cmbPapaerSize.Items.Add("Legal");
            this.cmbPapaerSize.Items.Add("はがき");
            this.cmbPapaerSize.Items.Add("ﾕｰｻﾞ定義");
            this.cmbPapaerSize.Text = "文書の設定用紙";
        }

        /// <summary>
        /// Group-level settings may be edited only in group mode, and only when no group owned the
        /// limit before or this group was that owner. For example, an owner ID of 0 or equal to
        /// GroupID returns true, and owner 7 with GroupID 12 returns false.
        /// </summary>
        private bool IsAllowGroupManage()
        {
            if (this.Account != null)
            {
                return false;
            }
            if ((this.li_before.iGroup_Limit_ID != 0) && (this.GroupID != this.li_before.iGroup_Limit_ID))
            {
                return false;
            }
            return true;
        }
    }
}
