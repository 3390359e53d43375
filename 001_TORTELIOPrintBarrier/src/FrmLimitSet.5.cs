/*
 * Computes the next scheduled update time for a limit setting, and saves the form's
 * restricted-document list and its layout and printer-permission settings to the database.
 * GetNextUpTDateTime is a pure calculation: it decodes a packed cycle value and returns a
 * formatted date string. The two save methods read shared form state (GroupID, Account, Domain,
 * ReportID, ArrayDocList and the controls). They save for one account when Account is non-null,
 * and otherwise for every group whose ReportID starts with the current one, plus every account in
 * those groups. In the save methods, any negative statement result or any exception makes the save
 * return false; exceptions also call CAccessDB.Rollback and show an error box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace TORTELIO.PrintBarrier
{
	public partial class FrmLimitSet : System.Windows.Forms.Form
	{

		#region === メソッド ========================================

		/// <summary>
		/// 次回更新時間の計算
		/// </summary>
		private string GetNextUpTDateTime(DateTime timCurrent, int nUptType, int nUptWeek, 
            int nUptMonth, int nUptDay, int nUptTime)
		{
			
			// Returns the next update time as DateTime.ToString() in the current culture, at
			// minute and second zero of hour nUptTime. An empty string comes back when nUptType is
			// 0 or the unit is not 1, 2 or 3. The current time is compared only down to the hour,
			// so a current hour equal to nUptTime counts as already passed.
			int nSub = 0;
			int einDaySub = 0;
			int einHourSub = 0;
			DateTime timUpSet;
			
			//保持用日時
			string sDateTime = "";
			
			//曜日を取得
			DayOfWeek edayCur = timCurrent.DayOfWeek;

            //数値に変換
            int einCur = Convert.ToByte(edayCur);

			//更新時期
			int nUptCycle = 0;
			//更新単位
			int nUptUnit = 0;
			

			// A zero nUptType leaves unit 0, which matches no case below, so the result stays
			// empty.
			if(nUptType != 0)
			{
				// The unit sits in bits 6 and up (1 week, 2 month, 3 year, per the case comments),
				// and the low six bits hold the cycle minus one. Example: 129 = (2 << 6) | 1 gives
				// unit 2 and cycle 2, an update every two months.
				nUptUnit = Convert.ToInt32(nUptType >> 6);
				nUptCycle = (nUptType & 63) +1;
			}
			
			switch(nUptUnit)
			{
				//週選択時
				case 1:
					
					// With a one-week cycle the target is the next occurrence of weekday nUptWeek,
					// numbered as DayOfWeek converts (0 Sunday to 6 Saturday). Current Tuesday (2)
					// with target Friday (5) gives -3, so 3 days are added; current Friday (5)
					// with target Monday (1) gives 4, so 7-4 = 3 days are added. Longer cycles
					// skip these checks and add 7*cycle minus the weekday difference: cycle 2,
					// current Wednesday (3), target Monday (1) gives 14-2 = 12 days.
					if(nUptCycle == 1)
					{
						//時期選択数が"0"の場合
						
						//設定日との差を計算
						einDaySub = einCur - nUptWeek;
						
						if(einDaySub < 0)
						{
							//次週以降の日時
							timUpSet = (DateTime)timCurrent.AddDays(-einDaySub);
							
							//参考更新日時
							sDateTime =  new DateTime(timUpSet.Year,timUpSet.Month,timUpSet.Day,nUptTime,0,0).ToString();
							
						}
						else if(einDaySub > 0)
						{
							//次週以降の日時
							timUpSet = (DateTime)timCurrent.AddDays(7-einDaySub);
							
							//参考更新日時
							sDateTime =  new DateTime(timUpSet.Year,timUpSet.Month,timUpSet.Day,nUptTime,0,0).ToString();
							
						}
						else
						{
							//設定日時との差を計算
							einHourSub = timCurrent.Hour - nUptTime;
							
							// On the target weekday the slot is still ahead only while the current
							// hour is below nUptTime. At 9:30 with nUptTime 9 the difference is 0,
							// so the update moves a full week on.
							if(einHourSub >= 0)
							{
								//次週更新日時
								timUpSet = (DateTime)timCurrent.AddDays(7);
								
								//参考更新日時
								sDateTime =  new DateTime(timUpSet.Year,timUpSet.Month,timUpSet.Day,nUptTime,0,0).ToString();
								
							}
							else
							{
								//当日更新日時
								timUpSet = timCurrent;
								
								//参考更新日時
								sDateTime =  new DateTime(timCurrent.Year,timCurrent.Month,timUpSet.Day,nUptTime,0,0).ToString();
								
							}
							
						}
						
					}
					else
					{
						//時期選択数が"0"以外の場合
						
						//設定日との差を計算
						einDaySub = einCur - nUptWeek;
						
						//次回更新日時
						timUpSet = (DateTime)timCurrent.AddDays(7*nUptCycle-einDaySub);
						
						//参考更新日時
						sDateTime =  new DateTime(timUpSet.Year,timUpSet.Month,timUpSet.Day,nUptTime,0,0).ToString();
						

					}

					break;
				
				//月選択時
				case 2:

					// With a one-month cycle, a current day past nUptDay moves the update to next
					// month, and so does the same day at or after nUptTime; otherwise the current
					// month is used. nUptDay must exist in the chosen month, or the DateTime
					// constructor throws ArgumentOutOfRangeException.
					if(nUptCycle == 1)
					{
						//時期選択数が"0"の場合
						
                        //当月との差を計算
						einDaySub = timCurrent.Day - nUptDay;
						
						if(einDaySub > 0)
						{
							// Month+1 would be 13 in December, which DateTime rejects, so month 12
							// rolls into month 1 of the next year.
							if(timCurrent.Month == 12)
							{
								//次月以降更新日時
								sDateTime =  new DateTime(timCurrent.Year+1,1,nUptDay,nUptTime,0,0).ToString();
							}
							else
							{
								//次月以降更新日時
								sDateTime =  new DateTime(timCurrent.Year,timCurrent.Month+1,nUptDay,nUptTime,0,0).ToString();
							}
						}
						else if(einDaySub < 0)
						{
							//当月更新日時
							sDateTime =  new DateTime(timCurrent.Year,timCurrent.Month,nUptDay,nUptTime,0,0).ToString();
						}
						else
						{
							//設定日との差を計算
							einHourSub = timCurrent.Hour - nUptTime;
							
							// On the same day the hour decides, and equality counts as passed, as
							// in the weekly case.
							if(einHourSub >= 0)
							{
								if(timCurrent.Month == 12)
								{
									//更新日時(月)
									sDateTime =  new DateTime(timCurrent.Year+1,1,nUptDay,nUptTime,0,0).ToString();
								}
								else
								{
									//更新日時(月)
									sDateTime =  new DateTime(timCurrent.Year,timCurrent.Month+1,nUptDay,nUptTime,0,0).ToString();
								}
							}
							else
							{
								//更新日時(月)
								sDateTime =  new DateTime(timCurrent.Year,timCurrent.Month,nUptDay,nUptTime,0,0).ToString();
							}
							
						}
						
					}
					else
					{
						//更新日時(月)
						DateTime timBuf = timCurrent.AddMonths(nUptCycle);
						// Longer monthly cycles add the whole cycle to the current month and place
						// the update on nUptDay of that month; cycle 3 from month 1 lands on
						// nUptDay of month 4. AddMonths carries the year as needed.
						sDateTime = new DateTime(timBuf.Year,timBuf.Month,nUptDay,nUptTime,0,0).ToString();
					}
					break;
				
				//年選択時
				case 3:

					// With a one-year cycle, month, then day, then hour are compared in turn. A
					// current value later than the target sends the update to next year, an
					// earlier one keeps this year, and equality falls through to the next finer
					// field.
					if(nUptCycle == 1)
					{
						//時期選択数が"0"の場合
						
						nSub = timCurrent.Month - nUptMonth;
						
						if(nSub > 0)
						{
							//次週以降更新日時
							sDateTime =  new DateTime(timCurrent.Year+1,nUptMonth,nUptDay,nUptTime,0,0).ToString();
						}
						else if(nSub < 0)
						{
							//当月更新日時
							sDateTime =  new DateTime(timCurrent.Year,nUptMonth,nUptDay,nUptTime,0,0).ToString();
						}
						else
						{
							//月との差を計算
							einDaySub = timCurrent.Day - nUptDay;
							
							if(einDaySub > 0)
							{
								//更新日時(年)
								sDateTime =  new DateTime(timCurrent.Year+1,nUptMonth,nUptDay,nUptTime,0,0).ToString();
							}
							else if(einDaySub < 0)
							{
								//更新日時(年)
								sDateTime =  new DateTime(timCurrent.Year,nUptMonth,nUptDay,nUptTime,0,0).ToString();
							}
							else
							{
								//設定日との差を計算
								einHourSub = timCurrent.Hour - nUptTime;
								
								if(einHourSub >= 0)
								{
									//更新日時(年)
									sDateTime =  new DateTime(timCurrent.Year+1,nUptMonth,nUptDay,nUptTime,0,0).ToString();
								}
								else
								{
									//更新日時(年)
									sDateTime =  new DateTime(timCurrent.Year,nUptMonth,nUptDay,nUptTime,0,0).ToString();
								}
								
							}
							
						}
						
					}
					else
					{
						//更新日時(年)
						DateTime timBuf = timCurrent.AddYears(nUptCycle);
						// Longer yearly cycles add the cycle to the current year and take month
						// and day from the settings. Month 2 with day 29 throws unless the
						// resulting year is a leap year.
						sDateTime = new DateTime(timBuf.Year, nUptMonth, nUptDay, nUptTime,0,0).ToString();
					}
					break;
			}
			
			return sDateTime;
			
		}

        private void btnHead_Click(object sender, System.EventArgs e)
        {
            // The dialog gets the current header/footer settings to edit. They are replaced only
            // when it closes with OK, so Cancel keeps the previous values.
            FrmLimitSetHeadFoot frmHeadFoot = new FrmLimitSetHeadFoot(GroupID, Account, Domain, stHeadFootInfo);

            if (frmHeadFoot.ShowDialog().Equals(DialogResult.OK))
            {
                stHeadFootInfo = frmHeadFoot.stHeadFootInfo;
                //ヘッダー/フッターが設定されているか
                SetHeadFootTextShow(true);
            }
        }

        private void btnStamp_Click(object sender, System.EventArgs e)
        {
            // Same pattern as the header button: stStampInfo changes only when the dialog returns
            // OK.
            FrmLimitSetStamp frmStamp = new FrmLimitSetStamp(GroupID, Account, stStampInfo);

            if (frmStamp.ShowDialog().Equals(DialogResult.OK))
            {
                stStampInfo = frmStamp.stStampInfo;
                //スタンプが設定されているか
                SetStampTextShow(true);
            }
        }

        /// <summary>
        /// 禁止機能情報を保存
        /// </summary>
        private bool SaveDocumentInfo()
        {
            // Replaces the restricted-document list by deleting old rows and then inserting new
            // ones. With Account set, only that account's T_DocumentSet rows are replaced; with
            // Account null, the group set's T_GroupDocumentSet and T_DocumentSet rows are. Entries
            // come from the static FrmLimitSet.ArrayDocList, so an empty list just clears the
            // rows.
            string sql = null;
            if (Account != null)
            {
                //個人設定の場合

                //禁止機能情報を削除
                sql = string.Format("DELETE FROM T_DocumentSet WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", GroupID, EscapeSql(Account), EscapeSql(Domain));
                try
                {

                    // The delete runs before any insert so the list is replaced rather than
                    // appended; a negative count stops before inserting.
                    int iRet = CAccessDB.NonQuery(sql);
                    if (iRet < 0)
                    {
                        return false;
                    }

                    for (int i = 0; i < FrmLimitSet.ArrayDocList.Count; i++)
                    {
                        string doc = FrmLimitSet.ArrayDocList[i].ToString();

                        //禁止機能情報を追加
                        sql = string.Format(" INSERT INTO T_DocumentSet (GroupID,Account,Domain,Document) VALUES({0},'{1}','{2}','{3}')",
                                            GroupID, EscapeSql(Account), EscapeSql(Domain), EscapeSql(doc));

                        int ret = CAccessDB.NonQuery(sql);
                        if (ret < 0)
                        {
                            return false;
                        }
                    }
                }
                catch
                {
                    // Any exception from the database calls is rolled back through CAccessDB and
                    // shows the connection-error message before the method reports failure.
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                //アカウントがnullの場合はグループ設定
                sql = " DELETE FROM T_GroupDocumentSet "
                    + " WHERE EXISTS " + " (SELECT 1 FROM T_Group "
                    + " WHERE T_Group.ID = T_GroupDocumentSet.GroupID "
                    + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%')";

                // Group mode picks groups by a prefix match on ReportID. With ReportID "01" the
                // pattern "01%" matches "01" itself and also "0102", "0103" and so on. Both the
                // group table and the per-account table are cleared for that set before they are
                // refilled.
                string sql1 = " DELETE FROM T_DocumentSet "
                            + " WHERE EXISTS "
                            + " (SELECT 1 FROM T_Group "
                            + " WHERE T_Group.ID = T_DocumentSet.GroupID "
                            + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%')";

                string sql3 = " SELECT ID " + " FROM T_Group "
                            + " WHERE T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%'";

                try
                {
                    int iRet = CAccessDB.NonQuery(sql);
                    if (iRet < 0)
                    {
                        return false;
                    }

                    int iRet1 = CAccessDB.NonQuery(sql1);
                    if (iRet1 < 0)
                    {
                        return false;
                    }

                    // Each group in the prefix set gets a full copy of the document list in
                    // T_GroupDocumentSet.
                    DataSet ds3 = CAccessDB.Fill(sql3);

                    if (ds3 != null)
                    {
                        foreach (DataRow rowTmp in ds3.Tables[0].Rows)
                        {
                            // For a boxed Int32, GetHashCode returns the value itself, so this
                            // gives the ID as an int when the column holds integers.
                            int groupId = rowTmp[0].GetHashCode();

                            for (int i = 0; i < FrmLimitSet.ArrayDocList.Count; i++)
                            {
                                string doc = FrmLimitSet.ArrayDocList[i].ToString();

                                //禁止機能情報を保存
                                sql = string.Format(" INSERT INTO T_GroupDocumentSet (GroupID,Document) VALUES({0},'{1}')",
                                                    groupId, EscapeSql(doc));
                                int ret = CAccessDB.NonQuery(sql);
                                if (ret < 0)
                                {
                                    return false;
                                }
                            }
                        }

                    }


                    string sql4 = " SELECT T_Account.GroupID as GroupID, T_Account.Domain as DomainName, T_Account.Account as Account "
                                + " FROM T_Account, T_Group "
                                + " WHERE T_Account.GroupID = T_Group.ID "
                                + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%'";

                    // Each account in any group of the set then gets the same list in
                    // T_DocumentSet, keyed by its own GroupID, domain and account.
                    DataSet ds4 = CAccessDB.Fill(sql4);
                    int colCount4 = ds4.Tables[0].Columns.Count;
                    // Rows are visited only when the result has at least one column.
                    if (colCount4 != 0)
                    {
                        foreach (DataRow rowTmp in ds4.Tables[0].Rows)
                        {
                            int groupId = rowTmp[0].GetHashCode();
                            // Quotes are doubled inline, the same as EscapeSql; the account name
                            // is also trimmed before insertion.
                            string domain = rowTmp[1].ToString().Replace("'", "''");
                            string account = rowTmp[2].ToString().Replace("'", "''").Trim();

                            for (int i = 0; i < FrmLimitSet.ArrayDocList.Count; i++)
                            {
                                string doc = FrmLimitSet.ArrayDocList[i].ToString();

                                string sql5 = string.Format("INSERT INTO T_DocumentSet (GroupID,Account,Domain,Document) VALUES({0},'{1}','{2}','{3}')",
                                                                groupId, account, domain, EscapeSql(doc));
                                int ret = CAccessDB.NonQuery(sql5);
                                if (ret < 0)
                                {
                                    return false;
                                }
                            }
                        }
                    }


                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

            }

            // Reached only when every delete and insert reported a non-negative count.
            return true;
        }

        /// <summary>
        /// レイアウト情報を保存
        /// </summary>
        private bool SaveRayoutInfo()
        {
            // Maps the controls to stored codes: pages per sheet 1, 2, 4 or 8 (8 when none of the
            // first three buttons is checked), area 0 or 1, divide 0 to 3 (3 when rdbPcr, rdbPc
            // and rdbPr are all unchecked), and 0/1 flags for the server, unit and repeat check
            // boxes.
            int nPageRyout;
            if (rdbPage1.Checked)
            {
                nPageRyout = 1;
            }
            else if (rdbPage2.Checked)
            {
                nPageRyout = 2;
            }
            else if (rdbPage4.Checked)
            {
                nPageRyout = 4;
            }
            else
            {
                nPageRyout = 8;
            }

            int iArea;
            if (rdbCol.Checked)
            {
                iArea = 0;
            }
            else
            {
                iArea = 1;
            }

            int iDivide;
            if (rdbPcr.Checked)
            {
                iDivide = 0;
            }
            else if (rdbPc.Checked)
            {
                iDivide = 1;
            }
            else if (rdbPr.Checked)
            {
                iDivide = 2;
            }
            else
            {
                iDivide = 3;
            }

            int iExistOrNot;
            if (chkServer.Checked)
            {
                iExistOrNot = 1;
            }
            else
            {
                iExistOrNot = 0;
            }


            int iUnit;
            if (chkUnit.Checked)
            {
                iUnit = 1;
            }
            else
            {
                iUnit = 0;
            }

            int iRepeat;
            if (chkTwoPrint.Checked)
            {
                iRepeat = 1;
            }
            else
            {
                iRepeat = 0;
            }


            // sql1 to sql5 are built per mode, and the updates run after the printer sub-tables
            // are rebuilt. sql3 means different things in the two modes: in account mode it is the
            // T_AllowPrinterSub delete, run at once; in group mode it is the T_RyoutSetting
            // update, run later. The Account == null guards below keep the account-mode delete
            // from running a second time.
            string sql1 = null;
            string sql2 = null;
            string sql3 = null;
            string sql4 = null;
            string sql5 = null;

            // Account mode updates this one account's layout row and printer-permission row, and
            // rebuilds its per-printer list.
            if (Account != null)
            {
                //各グループメンバー設定
                sql1 = "Update T_RyoutSetting  "
                     + " Set Flag_Ryout_ExistOrNot = " + iExistOrNot 
                     + ", DefaultPrinter = '" + txtPrinter.Text.Replace("'", "''") + "'"
                     + ", PaperSize = '" + EscapeSql(cmbPapaerSize.Text) + "'"
                     + ", RyoutPaperSum = " + nPageRyout + ""
                     + ", RyoutArea = " + iArea 
                     + ", RyoutDivide = " + iDivide 
                     + ", PaperSumChecked = " + iUnit
                     + ", PaperSum = " + nudNum.Value 
                     + ", JobRepeat = " + iRepeat 
                     + ", Dtime_Update = getdate() "
                     + " WHERE GroupID = " + GroupID + " "
                     + " AND Account = '" + EscapeSql(Account) + "' "
                     + " AND Domain = '" + EscapeSql(Domain) + "'";
                //プリンタ許可情報を更新(共通)
                sql2 = "Update T_AllowPrinter  "
                     + " Set AllAllowPrint = " + ((chkPrint.Checked) ? 1 : 0) + ", "
                     + "AllowCount = " + ((chkLog.Checked) ? 1 : 0) + " "
                     + " WHERE GroupID = " + GroupID + " "
                     + " AND Account = '" + EscapeSql(Account) + "' "
                     + " AND Domain = '" + EscapeSql(Domain) + "'";
                //プリンタ許可情報を更新
                sql3 = string.Format("DELETE FROM T_AllowPrinterSub WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'",
                                        GroupID, EscapeSql(Account), EscapeSql(Domain));

                try
                {
                    // Old per-printer rows are deleted first, so the grid contents fully replace
                    // them.
                    int iRet = CAccessDB.NonQuery(sql3);
                    if (iRet < 0)
                    {
                        return false;
                    }

                    // The row count comes from tPrintlist while the cells are read from
                    // grdPrinter, so the grid must hold at least that many rows. Column 0 gives
                    // the printer name and column 1 the count flag.
                    for (int i = 0; i < tPrintlist.Rows.Count; i++)
                    {
                        // When the cell holds a boxed bool, GetHashCode gives 1 for true and 0 for
                        // false, so a checked cell maps to AllowCount 1. Any value that does not
                        // hash to 1 gives 0.
                        int iStatus = grdPrinter[i, 1].GetHashCode();
                        int iCount;
                        if (iStatus == 1)
                        {
                            iCount = 1;
                        }
                        else
                        {
                            iCount = 0;
                        }

                        string st = grdPrinter[i, 0].ToString().Replace("'", "''");

                        sql4 = string.Format(" INSERT INTO T_AllowPrinterSub (GroupID,Account,Domain,Printer,AllowCount) VALUES({0},'{1}','{2}','{3}',{4})",
                                                GroupID, EscapeSql(Account), EscapeSql(Domain), st, iCount);
                        int ret = CAccessDB.NonQuery(sql4);
                        if (ret < 0)
                        {
                            return false;
                        }
                    }
                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }


            }
            else
            {

                //グループ設定
                sql1 = "Update T_GroupRyoutSetting  "
                     + " Set Flag_Ryout_ExistOrNot = " + iExistOrNot + ", "
                     + " DefaultPrinter = '" + txtPrinter.Text.Replace("'", "''") + "', "
                     + " PaperSize = '" + EscapeSql(cmbPapaerSize.Text) + "', "
                     + " RyoutPaperSum = '" + nPageRyout + "', "
                     + " RyoutArea = '" + iArea + "', "
                     + " RyoutDivide = '" + iDivide + "', "
                     + " PaperSumChecked = " + iUnit + ", "
                     + " PaperSum = '" + nudNum.Value + "', "
                     + " JobRepeat = '" + iRepeat + "', "
                     + " Dtime_Update = getdate() "
                     + " Where GroupID in (Select id From T_Group Where ReportID like  "
                     + " (Select ReportID + '%' From T_Group Where id = " + GroupID + "))";
                //共通設定
                sql3 = "Update T_RyoutSetting  "
                     + " Set Flag_Ryout_ExistOrNot = " + iExistOrNot + ", "
                     + " DefaultPrinter = '" + txtPrinter.Text.Replace("'", "''") + "', "
                     + " PaperSize = '" + EscapeSql(cmbPapaerSize.Text) + "', "
                     + " RyoutPaperSum = '" + nPageRyout + "', "
                     + " RyoutArea = '" + iArea + "', "
                     + " RyoutDivide = '" + iDivide + "', "
                     + " PaperSumChecked = " + iUnit + ", "
                     + " PaperSum = '" + nudNum.Value + "', "
                     + " JobRepeat = '" + iRepeat + "', "
                     + " Dtime_Update = getdate() "
                     + " Where GroupID in (Select id From T_Group Where ReportID like  "
                     + " (Select ReportID + '%' From T_Group Where id = " + GroupID + "))";
                //グループ設定
                sql2 = "Update T_GroupAllowPrinter "
                     + " Set AllAllowPrint = " + ((chkPrint.Checked) ? 1 : 0) + ", "
                     + " AllowCount = " + ((chkLog.Checked) ? 1 : 0) + " "
                     + " Where GroupID in (Select id From T_Group Where ReportID like "
                     + " (Select ReportID + '%' From T_Group Where id = " + GroupID + "))";
                //共通設定
                sql5 = "Update T_AllowPrinter "
                     + " Set AllAllowPrint = " + ((chkPrint.Checked) ? 1 : 0) + ", "
                     + " AllowCount = " + ((chkLog.Checked) ? 1 : 0) + " "
                     + " Where GroupID in (Select id From T_Group Where ReportID like "
                     + " (Select ReportID + '%' From T_Group Where id = " + GroupID + "))";


                //プリンタ許可情報を更新

                string sql6 = "";

                // Group mode first rebuilds T_GroupAllowPrinterSub for each group in the ReportID
                // prefix set, inserting every grid row for each group.
                try
                {
                    sql6 = " DELETE FROM T_GroupAllowPrinterSub "
                         + " WHERE EXISTS " + " (SELECT 1 FROM T_Group "
                         + " WHERE T_Group.ID = T_GroupAllowPrinterSub.GroupID "
                         + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%')";

                    int iRet = CAccessDB.NonQuery(sql6);
                    if (iRet < 0)
                    {
                        return false;
                    }

                    string stsql6 = " SELECT ID " + " FROM T_Group "
                                  + " WHERE T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%'";

                    DataSet Tsql6 = CAccessDB.Fill(stsql6);

                    if (Tsql6 != null)
                    {
                        foreach (DataRow rowTmp in Tsql6.Tables[0].Rows)
                        {
                            // Same ID extraction as in SaveDocumentInfo.
                            int groupId = rowTmp[0].GetHashCode();

                            for (int i = 0; i < tPrintlist.Rows.Count; i++)
                            {
                                int iStatus = grdPrinter[i, 1].GetHashCode();
                                int iCount;
                                if (iStatus == 1)
                                {
                                    iCount = 1;
                                }
                                else
                                {
                                    iCount = 0;
                                }

                                string st = grdPrinter[i, 0].ToString().Replace("'", "''");

                                string sql7 = string.Format(" INSERT INTO T_GroupAllowPrinterSub (GroupID,Printer,AllowCount) VALUES({0},'{1}','{2}')",
                                                        groupId, st, iCount);
                                int ret = CAccessDB.NonQuery(sql7);
                                if (ret < 0)
                                {
                                    return false;
                                }

                            }
                        }
                    }
                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }


                //各アカウント情報を取得
                try
                {
                    // Next, the per-account printer lists of every account in those groups are
                    // replaced with the same grid rows.
                    string sql8 = " DELETE FROM T_AllowPrinterSub "
                                + " WHERE EXISTS " + " (SELECT 1 FROM T_Group "
                                + " WHERE T_Group.ID = T_AllowPrinterSub.GroupID "
                                + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%')";

                    int iRet = CAccessDB.NonQuery(sql8);
                    if (iRet < 0)
                    {
                        return false;
                    }

                    string stsql8 = " SELECT T_Account.GroupID as GroupID, T_Account.Domain as DomainName, T_Account.Account as Account "
                                    + " FROM T_Account, T_Group "
                                    + " WHERE T_Account.GroupID = T_Group.ID "
                                    + " AND T_Group.ReportID LIKE '" + EscapeSql(ReportID) + "%'";

                    DataSet Tsql8 = CAccessDB.Fill(stsql8);
                    int colCount = Tsql8.Tables[0].Columns.Count;
                    if (colCount != 0)
                    {
                        foreach (DataRow rowTmp in Tsql8.Tables[0].Rows)
                        {
                            int groupId = rowTmp[0].GetHashCode();

                            string domain = rowTmp[1].ToString().Replace("'", "''");

                            string account = rowTmp[2].ToString().Replace("'", "''").Trim();

                            for (int i = 0; i < tPrintlist.Rows.Count; i++)
                            {
                                int iStatus = grdPrinter[i, 1].GetHashCode();
                                int iCount;
                                if (iStatus == 1)
                                {
                                    iCount = 1;
                                }
                                else
                                {
                                    iCount = 0;
                                }

                                string st = grdPrinter[i, 0].ToString().Replace("'", "''");

                                string sql9 = string.Format("INSERT INTO T_AllowPrinterSub (GroupID,Account,Domain,Printer,AllowCount) VALUES({0},'{1}','{2}','{3}',{4})",
                                                        groupId, account, domain, st, iCount);
                                int ret = CAccessDB.NonQuery(sql9);
                                if (ret < 0)
                                {
                                    return false;
                                }

                            }
                        }
                    }


                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }


            // The layout update sql1 runs in both modes, after the printer lists. In group mode it
            // targets T_GroupRyoutSetting, and its WHERE clause takes the prefix from GroupID's
            // own ReportID through a subquery rather than from the ReportID field.
            try
            {
                int iRet = CAccessDB.NonQuery(sql1);
                if (iRet < 0)
                    return false;
            }
            catch
            {
                CAccessDB.Rollback();
                MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Only group mode also updates T_RyoutSetting across the group set; in account mode
            // sql3 was the delete that has already run.
            if (Account == null)
            {
                try
                {
                    int iRet = CAccessDB.NonQuery(sql3);
                    if (iRet < 0)
                        return false;
                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }


            try
            {
                // sql2 sets the all-printers and count flags, either on one account's
                // T_AllowPrinter row or on T_GroupAllowPrinter across the set.
                int iRet = CAccessDB.NonQuery(sql2);
                if (iRet < 0)
                    return false;
            }
            catch
            {
                CAccessDB.Rollback();
                MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // sql5 is built only in group mode, so this guard also keeps a null statement from
            // being sent.
            if (Account == null)
            {
                try
                {
                    int iRet = CAccessDB.NonQuery(sql5);
                    if (iRet < 0)
                        return false;
                }
                catch
                {
                    CAccessDB.Rollback();
                    MessageBox.Show(this, TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_MAINFRM_DB_CON"), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// SQL文字列リテラル用にエスケープ
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value fits inside a '...' literal: a'b becomes
            // a''b. A null value passes through as null, which string.Format and concatenation
            // render as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
	}

}
