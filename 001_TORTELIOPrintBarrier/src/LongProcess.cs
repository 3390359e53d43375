/*
 * Exports, for each sub manager listed in the form's list box, that sub manager's rows from the
 * group, account, limit, trace, output, document and printer tables. The rows go into a temporary
 * CSV, which is placed behind a binary PBC_UPTUSERINFO header and sent over TCP, and the reply is
 * checked. Run drives the loop, and for each entry it calls SendUserInfoToSubManager, which fills
 * the file through PutUserInfoToCSV and hands the message to SockSendInfo. The sTempPathFileName
 * field is shared state: SendUserInfoToSubManager must set it before PutUserInfoToCSV runs. Run
 * fills subOKList before UpdateGroupInfo reads it to reconcile the SubManagerBak column of
 * T_Group. Progress, status text and check marks reach the form through its delegates via Invoke,
 * and a stop is requested by setting m_EventStop and acknowledged through m_EventStopped.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.IO;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Sends the user information to every sub manager in the CheckedListBox
	/// on a worker thread and reports the progress back to the form.
	/// </summary>
	public class LongProcess
	{
		/// <summary>
		/// Appended to the value of the temp environment variable to form the scratch file path;
		/// the file is recreated empty for every sub manager and deleted once its bytes are read.
		/// </summary>
		private const string sTempFile = "\\UserInfo.csv";
        /// <summary>
        /// Set at the start of each SendUserInfoToSubManager call; PutUserInfoToCSV writes to
        /// whatever path it holds.
        /// </summary>
        private String sTempPathFileName;

		private CheckedListBox m_listbox;
		/// <summary>
		/// Polled without blocking (zero timeout) between steps; once set, Run stops after the
		/// current sub manager and the send path returns false before building the header or
		/// sending.
		/// </summary>
		private ManualResetEvent m_EventStop;
		/// <summary>
		/// Set by this class only to report that a requested stop was honoured; on a normal finish
		/// the form's button delegate is invoked instead.
		/// </summary>
		private ManualResetEvent m_EventStopped;
		private FrmSetUserInfo m_form;
		/// <summary>
		/// Names of sub managers whose send returned true, rebuilt near the end of Run and read
		/// only by UpdateGroupInfo.
		/// </summary>
		private ArrayList subOKList;

		/// <summary>
		/// Only stores the references; all work starts in Run.
		/// </summary>
		public LongProcess(CheckedListBox listBox, ManualResetEvent eventStop, ManualResetEvent eventStopped, FrmSetUserInfo form)
		{
			m_listbox = listBox;
			m_EventStop = eventStop;
			m_EventStopped = eventStopped;
			m_form = form;
		}

		public void Run() 
		{
            // The item count is read once, so the send loop and the later success scan both use
            // the items present when Run starts.
            int nSubManagerCount = m_listbox.Items.Count;
			bool bCancel = false; 
			int nProgress = 0;
			// One slot per list item pairs its name with a success flag that is set only when the
			// send returns true.
			SubSend[] SendSubInfo = new SubSend[nSubManagerCount];
			// For each sub manager, send the user information; then update progress
			for (int i = 0; i < nSubManagerCount; i++) 
			{
                SendSubInfo[i].SubName = m_listbox.Items[i].ToString();
                String strSubName = SendSubInfo[i].SubName;
                // Runs the whole export, connect, send and reply check for one sub manager; a
                // false result leads to an Indeterminate mark instead of Checked.
                bool bSent = SendUserInfoToSubManager(strSubName);
                if (bSent)
                    SendSubInfo[i].state = true;
				Application.DoEvents();

                // Integer arithmetic, left to right, caps the loop at 90 percent of Maximum: with
                // Maximum 100 and 3 sub managers, item 1 gives 1*100/3 = 33, then 33*90/100 = 29,
                // and item 3 gives 300/3*90/100 = 90.
                nProgress = (i+1) * m_form.pgbSend.Maximum / nSubManagerCount * 90 / 100;
                try
                {
                    // Invoke runs the delegate on the form's UI thread and waits for it; any
                    // exception, for example when the form can no longer accept the call, is
                    // swallowed so the loop keeps going.
                    m_form.Invoke(m_form.m_DelegateChangePgb, nProgress);
                }
                catch
                {
                }

				Application.DoEvents();
                // Checked marks a sub manager that accepted the data and Indeterminate one that
                // failed, so the two stay distinguishable in the list.
                CheckState state;
                if (bSent)
                    state = CheckState.Checked;
                else
                    state = CheckState.Indeterminate;
                try
                {
                    m_form.Invoke(m_form.m_DelegateChangeCheck, i, state);
                }
                catch
                {
                }

				Application.DoEvents();
				// Checked only after the current item is fully handled and marked, so this loop
				// never leaves an item half processed.
				if (m_EventStop.WaitOne(0, true))
				{
					bCancel = true;                    
					break;
				}
				System.Threading.Thread.Sleep(100);
			}


            // The finish message is shown even when the loop was cancelled.
            string strSendMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_SENDINFO_FINISH");
            try
            {
                m_form.Invoke(m_form.m_DelegateChangeString, strSendMessage);
            }
            catch
            {
            }

            // Only successful sub managers are collected, in list order, which limits the T_Group
            // reconciliation to them.
            subOKList = new System.Collections.ArrayList();            
            for (int i = 0; i < nSubManagerCount; i++)
            {
                bool state = SendSubInfo[i].state;
                if (state)
                {
                    subOKList.Add(SendSubInfo[i].SubName);
                }
            }

            // Runs on cancel as well, so the sub managers that succeeded before the stop are still
            // reconciled.
            UpdateGroupInfo();

            // The last part of the bar above the 90 percent cap is filled only after the database
            // reconciliation has run.
            nProgress = m_form.pgbSend.Maximum;
            try
            {
                m_form.Invoke(m_form.m_DelegateChangePgb, nProgress);
            }
            catch
            {
            }

            // On cancel the stopped event is raised for whoever waits on it; otherwise the form's
            // button delegate is invoked.
            if (bCancel)
            {
                m_EventStopped.Set();
            }
            else
            {
                try
                {
                    m_form.Invoke(m_form.m_DelegateChangeButton);
                }
                catch
                {
                }
            }
		}

        void UpdateGroupInfo()
        {
            // With no successful sub manager the IN lists below would have no members, so nothing
            // is updated.
            if (subOKList.Count == 0)
                return;

            string sSubList1 = "(SubManager in";

            string sSubList2 = "(";
            // For successful names A and x'y this yields ('A','x''y'): each name is escaped and
            // quoted, and the closing parenthesis follows the last one.
            for (int i = 0; i < subOKList.Count; i++)
            {
                sSubList2 += "'";
                sSubList2 += EscapeSql(subOKList[i].ToString());
                sSubList2 += "'";

                if (i != subOKList.Count - 1)
                    sSubList2 += ",";
                else
                    sSubList2 += ")";
            }

            // For the same names: (SubManager in('A','x''y')OR SubManager is NULL OR
            // SubManager=''), which matches groups of the successful sub managers and groups with
            // no sub manager.
            sSubList1 = sSubList1 + sSubList2 + "OR SubManager is NULL OR SubManager='')";

            string sSql = "";

            string sNewSelSub = "(";
            // SelSub comes from the form; when it is empty, sNewSelSub stays as the single
            // character "(", and the fourth update then leaves out its NOT IN clause.
            if (m_form.SelSub.Count != 0)
            {
                for (int i = 0; i < m_form.SelSub.Count; i++)
                {
                    sNewSelSub += "'";
                    sNewSelSub += EscapeSql(m_form.SelSub[i].ToString());
                    sNewSelSub += "'";

                    if (i != m_form.SelSub.Count - 1)
                        sNewSelSub += ",";
                    else
                        sNewSelSub += ")";
                }
            }

            // updata submanagerbak  不属于当前导出的submanager将 submanagerbak= null，将返回的SubManager没有的的SuabmangerBak清空
            sSql = "Update T_Group  set SubmanagerBak = NULL where SubManagerBak in " + sSubList2;
            // Each statement runs in its own transaction; a failure rolls back only that statement
            // and the next one still runs, so the sequence as a whole is not atomic.
            try
            {
                CAccessDB.BeginTransaction();
                CAccessDB.NonQuery(sSql);
                CAccessDB.Commit();
            }
            catch
            {
                CAccessDB.Rollback();
            }

            // 对应当前导出的submanager将submanagerbak保存submanager
            sSql = "Update T_Group  set SubmanagerBak=SubManager where SubManager in " + sNewSelSub + " and " + sSubList1;
            try
            {
                CAccessDB.BeginTransaction();
                CAccessDB.NonQuery(sSql);
                CAccessDB.Commit();
            }
            catch
            {
                CAccessDB.Rollback();
            }

            // 将返回的SubManager为空的将对应的SubmanagerBak清空
            sSql = "Update T_Group set SubManagerBak = NULL where  SubManager is NULL OR SubManager ='' AND SubManagerBak is not NULL and " + sSubList1;
            // AND binds tighter than OR in the statement just built, so it clears SubManagerBak on
            // every row whose SubManager is NULL. It also clears rows with an empty SubManager
            // that have a backup value and match sSubList1.
            try
            {
                CAccessDB.BeginTransaction();
                CAccessDB.NonQuery(sSql);
                CAccessDB.Commit();
            }
            catch
            {
                CAccessDB.Rollback();
            }

            // 更新GroupSub返回结果导出用户不在当前导出的用户中#当前导出的用户为空时，返回结果的第一级导出用户不动#SubManagerBak的值改为SubManager
            sSql = "Update T_Group  set SubmanagerBak =  Submanager where SubManager is not NULL and SubManager<>'' and Flag_Del<>1 and SubManagerBak is not NULL and SubManager<>SubManagerBAK and " + sSubList1;
            // The exclusion is added only when the form has selected sub managers; with none
            // selected, every matching row gets its backup set to its current SubManager.
            if (m_form.SelSub.Count != 0)
            {
                sSql = sSql + " AND SubManager not in " + sNewSelSub;

            }
            try
            {
                CAccessDB.BeginTransaction();
                CAccessDB.NonQuery(sSql);
                CAccessDB.Commit();
            }
            catch
            {
                CAccessDB.Rollback();
            }

            // 返回的GroupIDSub是删除的排除
            sSql = "Update T_Group set SubManagerBak = NULL where  SubManager is not NULL and SubManager <>''  AND Flag_Del=1 AND SubManagerBak is not NULL and " + sSubList1;
            // Deleted groups (Flag_Del = 1) of the matched sub managers lose their backup value.
            try
            {
                CAccessDB.BeginTransaction();
                CAccessDB.NonQuery(sSql);
                CAccessDB.Commit();
            }
            catch
            {
                CAccessDB.Rollback();
            }

            // 删除更新中下属的用户
            string strReturn = "";
            // The stored procedure runs outside any transaction and with a 600-second timeout. Its
            // exceptions are caught and ignored, like the failed updates above.
            System.Data.Odbc.OdbcCommand wk_OdbcCommand = CAccessDB.connection.CreateCommand();
            // The ODBC provider binds parameters by position, so the single ? in the call escape
            // below receives p whatever its name.
            wk_OdbcCommand.CommandType = System.Data.CommandType.StoredProcedure;

            System.Data.Odbc.OdbcParameter p = new System.Data.Odbc.OdbcParameter(
                "@strReturn",
                System.Data.Odbc.OdbcType.VarChar,
                100
                );
            p.Value = "";
            wk_OdbcCommand.Parameters.Add(p);
            wk_OdbcCommand.CommandText = "{ call prdDeleteGroup_SubManagerBak(?) }";
            wk_OdbcCommand.CommandTimeout = 600;

            try
            {
                wk_OdbcCommand.ExecuteNonQuery();
                strReturn = p.Value.ToString();
            }
            catch
            {
            }
        }

		/// <summary>
		/// Builds the payload for one sub manager and passes it to SockSendInfo. Each table section
		/// appends rows to the scratch CSV and records how much the file grew as that table's byte
		/// count; the file is then read back, placed after a PBC_UPTUSERINFO header and sent.
		/// Returns false if the file can't be created, any query returns null, a stop is requested
		/// or the exchange fails.
		/// </summary>
		bool SendUserInfoToSubManager(string sSubManager)
		{
			// Running file length after the last section; each size below is the new length minus
			// this value.
			uint nFileSize = 0;
			uint nGroupSize = 0;
			uint nAccountSize = 0;
			uint nLimitSize = 0;
			uint nLimitOtherSize = 0;
            uint nGroupLimitSize = 0;
            uint nGroupLimitOtherSize = 0;
			uint nOptionPrinterSize = 0;
			uint nPageTraceSize = 0;
            uint nPageGroupTraceSize = 0;
            uint nRyoutSettingSize = 0;
            uint nGroupRyoutSettingSize = 0;
            uint nDocumentSetSize = 0;
            uint nGroupDocumentSetSize = 0;
            uint nAllowPrinterSize = 0;
            uint nAllowPrinterSubSize = 0;
            uint nGroupAllowPrinterSize = 0;
            uint nGroupAllowPrinterSubSize = 0;

			DataSet dsInfo;
			String strSql;
			#region //temp文件创建
			String strTemp;
			// %temp% is read here, and the full path goes into the field so that PutUserInfoToCSV
			// writes to the same file.
			strTemp = System.Environment.GetEnvironmentVariable("temp");
			sTempPathFileName = strTemp + sTempFile;
			try
			{
				FileStream wk_FS;
				// File.Create empties any file left over, so every payload starts at zero bytes.
				wk_FS = File.Create(sTempPathFileName);
				wk_FS.Close();

			}
			catch(ExternalException wk_ExternalEx)
			{
				// ExternalException is caught first so its ErrorCode can be shown; any other
				// exception gets its message without a code.
				int nCode = wk_ExternalEx.ErrorCode;
                String strMessage = wk_ExternalEx.Message;
                MessageBox.Show(m_form,strMessage+
                    TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER")+"\n"
                    +TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USRMNG_ERRORNO")+
                    nCode.ToString(),TORTELIO.PrintBarrier.comm.Common.GetResourceString("ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK,MessageBoxIcon.Error);
				
				return false;

			}
			catch(Exception wk_e)
			{
				String strMessage = wk_e.Message;
                MessageBox.Show(m_form, strMessage + TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER"),
                    TORTELIO.PrintBarrier.comm.Common.GetResourceString("ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
			}
			#endregion

			#region//写入T_Group数据
            // AND binds tighter than OR, so this selects the non-deleted groups of this sub
            // manager plus every group with Type = 1, whatever its Flag_Del or SubManager. The
            // subqueries below that end in OR Type = 1 follow the same rule.
            strSql = "select * from T_Group where Flag_Del <> 1 and SubManager ='" + EscapeSql(sSubManager) + "' OR Type = 1";
            // A null DataSet from CAccessDB.Fill aborts the send for this sub manager; an empty
            // result is accepted and adds zero bytes.
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                // If the file is 1200 bytes after the group rows, nGroupSize is 1200 - 0 = 1200
                // and nFileSize becomes 1200; if the account rows then bring it to 1850,
                // nAccountSize is 650.
                nGroupSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }
            #endregion


            #region//写入T_Account
            // Accounts come only from non-deleted groups of this sub manager, without the Type = 1
            // groups, and deleted accounts are excluded; the column list keeps exactly twelve
            // columns.
            strSql = string.Format("select Account, Domain, GroupID, Name, CompanyName, PostName, Type,Flag_Del,Flag_Do,Pages_Clr,Pages_Mono,Dtime_Update  From T_Account Where GroupID in (Select id From T_Group where Flag_Del <> 1 And SubManager = '{0}') and  Flag_Del <> 1", EscapeSql(sSubManager));
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nAccountSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();

                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion


            #region //T_GroupLimit
            // Matched on its own id column against the selected group ids, not on a GroupID
            // column.
            strSql = "select * from T_GroupLimit where id in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupLimitSize = (uint)wk_FS.Length - nFileSize;                
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }
            #endregion

            #region //T_GroupLimitOther
            strSql = "select * from T_GroupLimitOther where id in(select id from T_Group where Flag_Del <>1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupLimitOtherSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }
            #endregion

            #region//写入T_Limit数据
            // Without OR Type = 1, per-group sections such as this one cover only the groups of
            // this sub manager.
            strSql = "select * from T_Limit where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nLimitSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_LimitOther数据
            strSql = "select * from T_LimitOther where GroupID in(select id from T_Group where  Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nLimitOtherSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_OptionPrinter数据
            // No filter is applied: the whole T_OptionPrinter table goes to every sub manager.
            strSql = "select * from T_OptionPrinter";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nOptionPrinterSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_PageTrace数据
            strSql = "select * from T_PageTrace where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nPageTraceSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_PageGroupTrace数据
            strSql = "select * from T_PageGroupTrace where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nPageGroupTraceSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_RyoutSetting数据
            strSql = "select * from T_RyoutSetting where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nRyoutSettingSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_GroupRyoutSetting数据
            strSql = "select * from T_GroupRyoutSetting where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupRyoutSettingSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_DocumentSet数据
            strSql = "select * from T_DocumentSet where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nDocumentSetSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_GroupDocumentSet数据
            strSql = "select * from T_GroupDocumentSet where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupDocumentSetSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_AllowPrinter数据

            strSql = "select * from T_AllowPrinter where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nAllowPrinterSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_AllowPrinterSub数据

            strSql = "select * from T_AllowPrinterSub where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "')";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nAllowPrinterSubSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_GroupAllowPrinter数据
            strSql = "select * from T_GroupAllowPrinter where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupAllowPrinterSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion

            #region //写入T_GroupAllowPrinterSub数据
            strSql = "select * from T_GroupAllowPrinterSub where GroupID in(select id from T_Group where Flag_Del <> 1 and SubManager = '" + EscapeSql(sSubManager) + "' OR Type = 1)";
            dsInfo = CAccessDB.Fill(strSql);
            if (dsInfo != null)
            {
                this.PutUserInfoToCSV(dsInfo);
                FileStream wk_FS;
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Open);
                nGroupAllowPrinterSubSize = (uint)wk_FS.Length - nFileSize;
                nFileSize = (uint)wk_FS.Length;
                wk_FS.Close();
                dsInfo.Clear();
            }
            else
            {
                return false;
            }

            #endregion


			#region//读取数据
            FileStream wk_FS1;
			// The whole file is read into one buffer, with all sections in the order written; the
			// sizes recorded above describe consecutive runs of these bytes in that order.
			wk_FS1 = File.Open(sTempPathFileName,System.IO.FileMode.Open,FileAccess.Read);
			byte[] bySendFileBuffer = new byte[wk_FS1.Length] ;
			int nSendLen = (int)wk_FS1.Length ;
			wk_FS1.Read(bySendFileBuffer,0,nSendLen);
			int nSendFileBufferSize = nSendLen;

			wk_FS1.Close();
			// The scratch file is removed once read, so its rows don't outlive this call.
			File.Delete(sTempPathFileName);
			#endregion

			#region//发送数据
			// Last stop check before the header is built; the stopped event is set here and again
			// by Run when it sees the same stop request.
			if(m_EventStop.WaitOne(0, true))
			{
			    m_EventStopped.Set();
				return false;

			}
            dsInfo.Clear();
			// The header length is the marshalled size of PBC_UPTUSERINFO; an unmanaged block of
			// that size yields a structure instance here and later receives its laid-out bytes.
			int nCmdInfoSize = Marshal.SizeOf(typeof(PBC_UPTUSERINFO));
			IntPtr ptr = Marshal.AllocCoTaskMem(nCmdInfoSize);
			PBC_UPTUSERINFO send = (PBC_UPTUSERINFO) Marshal.PtrToStructure(ptr,typeof(PBC_UPTUSERINFO));
			send.nCmdId = ComTeleGraph.PBC_CMDID_UPTUSERINFO;

			#region//填充Key
            // Only the first T_Option row is used.
            strSql = "select Flag_UserAdd, [Key], Flag_DomainUserAdd from T_Option";
			dsInfo = CAccessDB.Fill(strSql);
			if(dsInfo!=null)
			{
			    if(dsInfo.Tables[0].Rows.Count >0)
				{
					
					// The casts require Flag_UserAdd and Flag_DomainUserAdd to come back as byte
					// values and Key as a string; any other type, or a NULL, throws here.
					byte orderUserAdd = (byte)dsInfo.Tables[0].Rows[0]["Flag_UserAdd"];
					send.nFlag_UserAdd = Convert.ToUInt32(orderUserAdd);
					string strKey = (string)dsInfo.Tables[0].Rows[0]["Key"];
					// Key bytes in the system default code page fill szKey from index 0 and the
					// rest stays zero; a key longer than 256 bytes would index past the array and
					// throw.
					send.szKey = new byte[256] ;
					byte[] bySrc = System.Text.Encoding.Default.GetBytes(strKey);
                    for (int j = 0; j < bySrc.Length; j++)
                    {
                        send.szKey[j] = bySrc[j];
                    }

                    byte orderDomainUserAdd = (byte)dsInfo.Tables[0].Rows[0]["Flag_DomainUserAdd"];
                    send.nFlag_DomainUserAdd = Convert.ToUInt32(orderDomainUserAdd);
				}
                else
                {
                    // With no T_Option row the defaults are user add flag 1, key "*" and domain
                    // user add flag 2.
                    send.nFlag_UserAdd = 1;                    
                    send.szKey = new byte[256];
                    byte[] bySrc = System.Text.Encoding.Default.GetBytes("*");
                    for (int j = 0; j < bySrc.Length; j++)
                    {
                        send.szKey[j] = bySrc[j];
                    }
                    send.nFlag_DomainUserAdd = 2;                                        
                }                
			}
			#endregion
            
            // Total message length, header plus payload: a 300-byte header with a 4000-byte CSV
            // gives 4300.
            send.nCmdInfoSize = (uint)(nSendFileBufferSize + nCmdInfoSize);			
			send.nVersion = ComTeleGraph.PBC_STRUCT_VER ;
            send.nGroupSize =  nGroupSize;
			send.nAccountSize = nAccountSize;
			send.nLimitSize = nLimitSize;
			send.nLimitOtherSize = nLimitOtherSize;
            send.nGroupLimitSize = nGroupLimitSize;
            send.nGroupLimitOtherSize = nGroupLimitOtherSize;
			send.nOptionPrinterSize = nOptionPrinterSize;
			send.nPageTraceSize = nPageTraceSize;
            send.nPageGroupTraceSize = nPageGroupTraceSize;
            send.nGroupRyoutSettingSize = nGroupRyoutSettingSize;
            send.nRyoutSettingSize = nRyoutSettingSize;
            send.nGroupDocumentSetSize = nGroupDocumentSetSize;
            send.nDocumentSetSize = nDocumentSetSize;
            send.nGroupAllowPrinterSize = nGroupAllowPrinterSize;
            send.nGroupAllowPrinterSubSize = nGroupAllowPrinterSubSize;
            send.nAllowPrinterSize = nAllowPrinterSize;
            send.nAllowPrinterSubSize = nAllowPrinterSubSize;

			// With fDeleteOld set to true, StructureToPtr first releases any substructures held in
			// the block, then writes the filled header into it.
			Marshal.StructureToPtr(send,ptr,true);
			// The array is sized for the whole message, but only the header bytes are copied now;
			// the payload goes in at offset nCmdInfoSize.
			byte[] bySend = new byte[send.nCmdInfoSize];			
			Marshal.Copy(ptr,bySend,0,nCmdInfoSize);			
			Marshal.FreeCoTaskMem(ptr);


			// The payload is decoded and re-encoded with the same default code page and written
			// straight into bySend after the header.
			string strSendFile = System.Text.Encoding.Default.GetString(bySendFileBuffer);
            int nSendFileLen = strSendFile.Length;
            System.Text.Encoding.Default.GetBytes(strSendFile, 0, nSendFileLen , bySend, nCmdInfoSize);
			// The result of the whole call is the result of the socket exchange.
			return SockSendInfo(sSubManager,bySend);
			#endregion
            
		}
		
		/// <summary>
		/// Connects to the IP stored for this sub manager in T_SubManager, sends the prepared
		/// message, waits for a PBC_RETURNINFO reply and checks it. Each step reports its status on
		/// the form. A failed connect, send or receive closes the socket and returns false with a
		/// status message, while a rejected update shows a dialog containing the reply's text.
		/// </summary>
		bool SockSendInfo(String sSubManager,byte[] bySend)
		{
			String strMessage;
            ComSocket wk_Socket = new ComSocket();
			wk_Socket.owner = m_form;
			wk_Socket.Create();
			// The TCP port comes from the registry and is the same for every sub manager.
			long lPort = CAccessReg.CReadRegTcpPort();

			strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USERGET_CONNECTING",sSubManager);
            try
            {
                m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
            }
            catch
            {
            }
			String szPCIP="";
			String strSql="";
			DataSet dsPCInfo;
			strSql = "select IP from T_SubManager where Name ='"+EscapeSql(sSubManager)+"'";
			dsPCInfo = CAccessDB.Fill(strSql);
			// A null DataSet returns false with no message; a name with no row in T_SubManager
			// shows an error dialog instead.
			if(dsPCInfo == null)
				return false;
			else
			{
                if (dsPCInfo.Tables[0].Rows.Count == 0)
                {
                    String strTitle, strFormat;
                    strTitle = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
                    strFormat = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_CONNECT_ERR", sSubManager);
                    MessageBox.Show(m_form, strFormat, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }

				szPCIP = dsPCInfo.Tables[0].Rows[0]["IP"].ToString();

                // The form's progress timer is paused around each blocking socket call and
                // re-enabled afterwards.
                m_form.timProgress.Enabled = false;
				// Connect reports success with 0; any other value is treated as a failed
				// connection.
				int nReturn = wk_Socket.Connect(szPCIP, (int)lPort);
                m_form.timProgress.Enabled = true;

                switch(nReturn)
				{
					case 0:
						break;
					default:
                        wk_Socket.close();
                        strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_CONNECT_ERR", sSubManager);
                        try
                        {
                            m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
                        }
                        catch
                        {
                        }
						return false;
				}
			}

			strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USRMNG_SENDINGINFO",sSubManager);
            try
            {
                m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
            }
            catch
            {
            }
            // A stop requested while connecting is honoured here, before any data goes out; the
            // open socket is closed first.
            if (m_EventStop.WaitOne(0, true))
            {
                m_EventStopped.Set();
                wk_Socket.close();
                return false;
            }

            m_form.timProgress.Enabled = false;
          	int nSendLen = wk_Socket.Send(bySend);
            m_form.timProgress.Enabled = true;
			// A count of zero or less from Send is treated as failure.
			if(nSendLen<=0)
			{
                wk_Socket.close();
                strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_SEND_ERR", sSubManager);
                try
                {
                    m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
                }
                catch
                {
                }
				return false;
			}


			strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USRMNG_RECEIVING",sSubManager);
            try
            {
                m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
            }
            catch
            {
            }
			// The reply buffer holds exactly one PBC_RETURNINFO; the receive limit is ten times
			// the stored timeout, so a stored 30 gives 300.
			int nCmdInfoSize = Marshal.SizeOf(typeof(PBC_RETURNINFO));
			byte[] byRecv = new byte[nCmdInfoSize];
            int ntimeout = (int)CAccessReg.CReadRegTcpTimeOut();

            m_form.timProgress.Enabled = false;
			int nRecvSize = wk_Socket.recv(byRecv,10*ntimeout);
            m_form.timProgress.Enabled = true;
			if(nRecvSize<=0)
			{
                wk_Socket.close();
                strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_RECEIVE_ERR", sSubManager);
                try
                {
                    m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
                }
                catch
                {
                }
				return false;
			}
            wk_Socket.close();


			if(nRecvSize>0)
			{
				
				// The reply bytes are copied to unmanaged memory so that PtrToStructure can read
				// them as PBC_RETURNINFO; the block is freed right after.
				IntPtr ptr = Marshal.AllocCoTaskMem(nCmdInfoSize);
				Marshal.Copy(byRecv,0,ptr,nCmdInfoSize);//内存拷贝
                PBC_RETURNINFO info = (PBC_RETURNINFO)Marshal.PtrToStructure(ptr, typeof(PBC_RETURNINFO));//转成结构体
                Marshal.FreeCoTaskMem(ptr);//释放内存
                ///检查命令格式
                if ((info.nCmdId != ComTeleGraph.PBC_RCMDID_UPTUSERINFO && info.nCmdId != ComTeleGraph.PBC_RCMDID_RERRINFO) ||
                      (uint)nCmdInfoSize != (long)info.nCmdInfoSize ||
                      info.nVersion != ComTeleGraph.PBC_STRUCT_VER)
                {
                    // A reply is accepted only if its command id is the update reply or the error
                    // reply, its size field equals the struct size and its version matches;
                    // otherwise false is returned with no message.
                    return false;
                }

                //nReturn == 0发送成功
                if (info.nReturn == 0)
                {
                    //发送成功
                    strMessage = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USERGET_RECEIVE_FINISH",sSubManager);
                    try
                    {
                        m_form.Invoke(m_form.m_DelegateChangeString, strMessage);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    //如果发送失败弹出发送失败对话框
                    string strTitle, strFormat;
                    strTitle = TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
                    // The reply's szMessage bytes are decoded with the default code page and shown
                    // under the resource text.
                    strFormat = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_UPDATEUSRERROR") + "\n" + System.Text.Encoding.Default.GetString(info.szMessage);

                    // The timer is paused while the modal dialog is open.
                    m_form.timProgress.Enabled = false;
                    MessageBox.Show(m_form, strFormat, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    m_form.timProgress.Enabled = true;

                    return false;
                }
            }

			return true;
		}

		/// <summary>
		/// Appends each row of the first table in dsInfo to the scratch file as one line of
		/// comma-separated, single-quoted values encoded with the default code page. If the file
		/// can't be opened or a write fails, it shows a dialog and returns false; rows written
		/// before the failure stay in the file.
		/// </summary>
		private bool PutUserInfoToCSV(DataSet dsInfo)
		{
            FileStream wk_FS;
            try
            {
                // Append mode adds to what earlier sections wrote, which is what makes the
                // per-section size differences meaningful.
                wk_FS = File.Open(sTempPathFileName, System.IO.FileMode.Append, FileAccess.Write, System.IO.FileShare.Write);
            }
            catch (ExternalException wk_ExternalEx)
            {
                int nCode = wk_ExternalEx.ErrorCode;
                String strMessage = wk_ExternalEx.Message;
                MessageBox.Show(m_form, strMessage +
                    TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER") + "\n" +
                    TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USRMNG_ERRORNO") +
                    nCode.ToString(), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;

            }
            catch (Exception wk_e)
            {
                String strMessage = wk_e.Message;
                MessageBox.Show(m_form, strMessage + TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER"),
                    TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


			foreach(DataRow dr in dsInfo.Tables[0].Rows)
			{
				DataRow wk_Row = dr;
				string strResult = "";
				for (int j=0;j<wk_Row.ItemArray.Length ;j++)
				{
                    // Not export SubmanagerBak
                    DataColumn dCol;
                    dCol = dsInfo.Tables[0].Columns[j];
                    // SubManagerBak is skipped before its separator is written, so it leaves no
                    // empty field, except that a line ends in a comma when it is the last column.
                    if (dCol.ColumnName.Equals("SubManagerBak"))
                        continue;

                    if (!wk_Row.IsNull(j))
                    {                        
                        // DateTime values are written as year/MM/dd HH:mm:ss, with the year
                        // unpadded and the other parts padded to two digits by Format.
                        if (dCol.DataType.Equals(System.Type.GetType("System.DateTime")))
                        {
                            DateTime dt = (DateTime) wk_Row[j];
                            string sDateTime = "";
                            sDateTime =string.Format("{0}/{1}/{2} {3}:{4}:{5}",
                                                dt.Year,Format(dt.Month),Format(dt.Day),Format(dt.Hour),Format(dt.Minute),Format(dt.Second));
                            strResult = strResult +"'"+sDateTime+"'";
                        }
                        else
                        {
                            // Other non-null values, numbers included, are quoted and have inner
                            // quotes doubled: the row (5, x'y, NULL text, NULL number) becomes
                            // '5','x''y','',null.
                            string sCellValue = wk_Row[j].ToString();
                            int i = sCellValue.IndexOf("'");
                            string sRetValue = sCellValue;
                            if (i >= 0)
                            {
                                sRetValue = sCellValue.Replace("'", "''");
                            }

                            strResult = strResult + "'" + sRetValue + "'";
                        }
                    }
                    else
                    {
                        // A NULL text column becomes an empty quoted string, and a NULL of any
                        // other type becomes the bare word null.
                        if (dCol.DataType.Equals(System.Type.GetType("System.String")))
                        {
                            strResult = strResult + "''";

                        }
                        else
                        {
                            strResult = strResult + "null";
                        }
                    }

                    if (j != wk_Row.ItemArray.Length - 1)
                    {
                        strResult = strResult + ",";
                    }
                    

				}
                // Each row ends with a single \n and is encoded and written on its own.
                strResult = strResult + "\n";
                byte[] buf = System.Text.Encoding.Default.GetBytes(strResult);
                try
                {
                    wk_FS.Write(buf, 0, buf.Length);
                }
                catch (ExternalException wk_ExternalEx)
                {
                    int nCode = wk_ExternalEx.ErrorCode;
                    String strMessage = wk_ExternalEx.Message;
                    MessageBox.Show(m_form, strMessage +
                        TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER") + "\n" +
                        TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_USRMNG_ERRORNO") +
                        nCode.ToString(), TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return false;

                }
                catch (Exception wk_e)
                {
                    String strMessage = wk_e.Message;
                    MessageBox.Show(m_form, strMessage + TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USRMNG_ASKDEVELOPER"),
                        TORTELIO.PrintBarrier.comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

			wk_FS.Close();
			return true;
		}
        /// <summary>
        /// Pads to two digits: 7 becomes 07, 12 stays 12, and any value whose text is longer than
        /// two characters becomes 00.
        /// </summary>
        private string Format(int nTime)
        {
            if (nTime.ToString().Length == 2)
                return nTime.ToString();

            else if (nTime.ToString().Length == 1)
            {
                string strTime = "0" + nTime.ToString();
                return strTime;
            }
            else
                return "00";

        }

        /// <summary>
        /// Doubles single quotes so a name can sit inside a quoted SQL literal; for example, x'y
        /// becomes x''y. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string sValue)
        {
            if (sValue == null)
                return sValue;
            return sValue.Replace("'", "''");
        }


	}
}
