/*
 * Keeps print-control settings for groups and accounts in step by building SQL text and running it
 * through CAccessDB. AddGroup and AddAccount first revive or insert the group or account row, then
 * call the matching Save* methods. Each of those clears the target's rows in one settings table
 * and re-inserts them, copied from a parent or owning group. The *FromReportID methods do the same
 * in bulk for every group whose ReportID starts with a root prefix, and DeleteAllDBFromReportID
 * removes such a subtree. T_Group_Relation links DM groups to T_Group rows, and
 * SaveSameGroupNameFromID merges DM groups through it; new IDs come from two static counters that
 * are seeded once from the table maximum.
 */
using System;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// All work is done in static methods. The only state is the two static ID counters at the end
	/// of the class, which AddGroup and AddDMGroup draw from through GetNewGroupID and
	/// GetNewDMGroupID.
	/// </summary>
	public class CUserInfo
	{
		public CUserInfo()
		{
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a '...' SQL literal; for example
		/// O'Neil becomes O''Neil. Null comes back as null, and both string concatenation and
		/// string.Format render that as empty text, so a null domain turns into '' in the SQL.
		/// </summary>
		private static string EscapeSql(string strValue)
		{
			return strValue == null ? null : strValue.Replace("'", "''");
		}

		/// <summary>
		/// 複製帳號頁面監查設定
		/// </summary>
		public static bool SaveAccountTrace(int nGroupID, string strAccount, string strDomain)
		{
			// Rebuilds one account's page-trace row and document-set rows from group nGroupID.
			// Each table is first cleared for the account, matching Account and Domain
			// case-insensitively through UPPER, and is then refilled with INSERT ... SELECT from
			// the group's rows. A negative NonQuery result returns false at once, the later steps
			// are skipped, and steps already run are not undone here. strAccount is used with
			// Replace directly, so it must not be null.
			string strCmd = "";

			//頁面監查     
			strCmd = "DELETE FROM T_PageTrace WHERE UPPER(Account) = UPPER('"
				+ strAccount.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strDomain) + "')";
			// Only this first delete command is handed to CAccessReg.CLogOut; the commands after
			// it are not passed on.
			CAccessReg.CLogOut("CUserInfo::SaveAccountTrace " + strCmd);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			// Copies every trace column of group nGroupID's T_PageGroupTrace row, writing account
			// and domain as literals. If the group has no row, nothing is inserted and the method
			// carries on, because only a negative result counts as failure.
			strCmd = string.Format(
				"Insert T_PageTrace (Account, GroupID, Domain, "
				+ " Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, "
				+ " Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet, "
				+ " Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "
				+ " Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
				+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
				+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B, Flag_Stop_Trace"
				+ ") "
				+ "Select '{0}' as Account, P.GroupID, '{1}' as Domain, P.Flag_Head_ExistOrNot, P.Head_Left_Char, P.Head_Center_Char, "
				+ " P.Head_Right_Char, P.Head_Foot_Font_Name, P.Head_Foot_Font_Style, "
				+ " P.Head_Foot_Font_Size, P.Head_Foot_Font_CharSet, "
				+ " P.Foot_Left_Char, P.Foot_Center_Char, P.Foot_Right_Char, P.Flag_Stamp_ExistOrNot, "
				+ " P.Stamp_Char, P.Stamp_Angle, P.Stamp_Position, P.Stamp_Transparency, "
				+ " P.Stamp_Font_Name, P.Stamp_Font_Style, P.Stamp_Font_Size, P.Stamp_Font_CharSet, "
				+ " P.Stamp_Color_R, P.Stamp_Color_G, P.Stamp_Color_B, P.Flag_Stop_Trace "
				+ "FROM T_PageGroupTrace P WHERE P.GroupID = {2} "
				, strAccount.Replace("'", "''"), EscapeSql(strDomain), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			//管理文件
			strCmd = "DELETE FROM T_DocumentSet WHERE UPPER(Account) = UPPER('"
                + strAccount.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strDomain) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			// Each document row of the group in T_GroupDocumentSet becomes one T_DocumentSet row
			// for the account, so a group with three documents yields three rows, and a group with
			// none leaves the account with none.
			strCmd = string.Format(
				"INSERT T_DocumentSet(GroupID, "
				+ "Account,Domain,Document) "
				+ "SELECT T_GroupDocumentSet.GroupID, '{0}' as Account, '{1}' as Domain, T_GroupDocumentSet.Document "
				+ "FROM T_GroupDocumentSet "
				+ "WHERE T_GroupDocumentSet.GroupID = {2} "
				, strAccount.Replace("'", "''"), EscapeSql(strDomain), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			return true;
		}

		/// <summary>
		/// 複製帳號列印限制
		/// </summary>
		public static bool SaveAccountLimit(int nGroupID, string strAccount, string strDomain)
		{
			// Rebuilds an account's limits from group nGroupID in two delete-then-insert pairs,
			// returning false at the first negative NonQuery result. The group tables T_GroupLimit
			// and T_GroupLimitOther hold the group in column ID, while the account tables hold it
			// in GroupID.
			string strCmd = "";

			//列印張數限制
			strCmd = "DELETE FROM T_Limit WHERE UPPER(Account) = UPPER('"
                + strAccount.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strDomain) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			// The account row takes the group's Account_Flag_Limit, Account_Pages_Clr and
			// Account_Pages_Mono as its own Flag_Limit, Pages_Clr and Pages_Mono. The group row
			// therefore carries both its Group_* values and the per-account values; Pages_File and
			// Flag_Print are copied unchanged.
			strCmd = string.Format(
				"INSERT T_Limit(GroupID, "
				+ "Account, Domain, Flag_Limit, Pages_Clr, Pages_Mono, Pages_File, Flag_Print) "
				+ "SELECT T_GroupLimit.ID, '{0}' as Account, '{1}' as Domain, T_GroupLimit.Account_Flag_Limit, T_GroupLimit.Account_Pages_Clr, "
				+ "T_GroupLimit.Account_Pages_Mono, T_GroupLimit.Pages_File, T_GroupLimit.Flag_Print "
				+ "FROM T_GroupLimit "
				+ "WHERE T_GroupLimit.ID = {2} "
				, strAccount.Replace("'", "''"), EscapeSql(strDomain), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			//其他列印限制
			strCmd = "DELETE FROM T_LimitOther WHERE " 
                + " UPPER(Account) = UPPER('" + strAccount.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strDomain) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			// Each keyword row of the group becomes one row for the account.
			strCmd = string.Format(
				"INSERT T_LimitOther(GroupID, "
				+ "Account, Domain, Keyword) "
				+ "SELECT T_GroupLimitOther.ID, '{0}' as Account,'{1}' as Domain, T_GroupLimitOther.Keyword "
				+ "FROM T_GroupLimitOther "
				+ "WHERE T_GroupLimitOther.ID = {2} "
				, strAccount.Replace("'", "''"), EscapeSql(strDomain), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			return true;
		}

		public static bool SavePageGroupTrace(int nParentGroupID, int nNewGroupID)
		{
			// Gives group nNewGroupID its page-trace settings. With nParentGroupID 0, a row
			// holding only GroupID is inserted and the other columns get whatever the table
			// supplies. Otherwise the parent's trace row and its document set are copied.
			// T_GroupDocumentSet is touched only in the parent branch, so with parent 0 the group
			// keeps any document rows it already has.
			string strCmd = "";

			// Clearing first means a repeated call replaces the group's trace row instead of
			// adding a second copy.
			strCmd = "DELETE FROM T_PageGroupTrace WHERE GroupID = " + nNewGroupID;
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			if (nParentGroupID == 0)
			{
				strCmd = "INSERT T_PageGroupTrace(GroupID) VALUES (" + nNewGroupID + ")";
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}
			else
			{
				// With parent 5 and new group 9, the SELECT reads group 5's row and writes it back
				// under GroupID 9. If group 5 has no row, group 9 is left with none, and the
				// method still returns true.
				strCmd = string.Format(
					"Insert T_PageGroupTrace(GroupID, "
					+ " Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, "
					+ " Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet, "
					+ " Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "
					+ " Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
					+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
					+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B, Flag_Stop_Trace"
					+ ") "
					+ "Select {0} as GroupID, Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, "
					+ " Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet, "
					+ " Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "
					+ " Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
					+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
					+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B, Flag_Stop_Trace "
					+ "From T_PageGroupTrace Where T_PageGroupTrace.GroupID = {1}"
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				// The document set is replaced only after the trace copy succeeds; a negative
				// result there returns false before the documents are touched.
				strCmd = "DELETE FROM T_GroupDocumentSet WHERE GroupID = " + nNewGroupID;
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_GroupDocumentSet(GroupID, "
					+ "Document) "
					+ "SELECT {0} as GroupID, T_GroupDocumentSet.Document "
					+ "FROM T_GroupDocumentSet "
					+ "WHERE T_GroupDocumentSet.GroupID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}

			return true;
		}

		public static bool SaveGroupLimit(int nParentGroupID, int nNewGroupID)
		{
			// Same pattern as SavePageGroupTrace, applied to T_GroupLimit keyed by ID: with parent
			// 0 a bare row is inserted, otherwise every limit column and every Update* column of
			// the parent is copied. T_GroupLimitOther is cleared and copied only in the parent
			// branch.
			string strCmd = "";

			strCmd = "DELETE FROM T_GroupLimit WHERE ID = " + nNewGroupID;
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			if (nParentGroupID == 0)
			{
				strCmd = "INSERT T_GroupLimit(ID) VALUES (" + nNewGroupID + ")";
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}
			else
			{
				strCmd = string.Format(
					"INSERT T_GroupLimit(id, Flag_Limit, Group_Flag_Limit, Group_Pages_Clr, Group_Pages_Mono, "
					+ "Account_Flag_Limit, Account_Pages_Clr, Account_Pages_Mono, Pages_File, Flag_Print, "
					+ "UpdateType, Update_Time, Update_Week, Update_Month, Update_Day) "
					+ "SELECT {0} as id, T_GroupLimit.Flag_Limit, T_GroupLimit.Group_Flag_Limit, "
					+ "T_GroupLimit.Group_Pages_Clr, T_GroupLimit.Group_Pages_Mono, "
					+ "T_GroupLimit.Account_Flag_Limit, T_GroupLimit.Account_Pages_Clr, T_GroupLimit.Account_Pages_Mono, "
					+ "T_GroupLimit.Pages_File, T_GroupLimit.Flag_Print, T_GroupLimit.UpdateType, "
					+ "T_GroupLimit.Update_Time, T_GroupLimit.Update_Week, T_GroupLimit.Update_Month, T_GroupLimit.Update_Day "
					+ "FROM T_GroupLimit WHERE T_GroupLimit.ID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;


				// Keyword rows are copied one for one, so the new group ends up with exactly the
				// parent's keyword list.
				strCmd = "DELETE FROM T_GroupLimitOther WHERE ID = " + nNewGroupID;
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_GroupLimitOther(ID, Keyword) "
					+ "SELECT {0} as ID, T_GroupLimitOther.Keyword "
					+ "FROM T_GroupLimitOther "
					+ "WHERE T_GroupLimitOther.ID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}

			return true;
		}
		public static bool SaveAccountAllowPrinter(int nGroupID, string strAcc, string strAD)
		{
			// Rebuilds an account's allowed-printer data from group nGroupID: the T_AllowPrinter
			// row holding AllAllowPrint and AllowCount, then one T_AllowPrinterSub row for each
			// printer row the group has. Each pair is delete-then-insert, and the method stops
			// with false at the first negative result.
			string strCmd = "";

			strCmd = "DELETE FROM T_AllowPrinter WHERE UPPER(Account) = UPPER('"
                + strAcc.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strAD) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			strCmd = string.Format(
				"INSERT T_AllowPrinter(GroupID,Account,Domain,AllAllowPrint,AllowCount) "
				+ "SELECT T_GroupAllowPrinter.GroupID, '{0}' as Account, '{1}' as Domain, T_GroupAllowPrinter.AllAllowPrint, "
				+ "T_GroupAllowPrinter.AllowCount "
				+ "FROM T_GroupAllowPrinter "
				+ "WHERE T_GroupAllowPrinter.GroupID = {2} "
				, strAcc.Replace("'", "''"), EscapeSql(strAD), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;
            
			strCmd = "DELETE FROM T_AllowPrinterSub WHERE UPPER(Account) = UPPER('"
                + strAcc.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strAD) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			strCmd = string.Format(
				"INSERT T_AllowPrinterSub(GroupID, Account,Domain,Printer,AllowCount) "
				+ "SELECT T_GroupAllowPrinterSub.GroupID, '{0}' as Account, '{1}' as Domain, T_GroupAllowPrinterSub.Printer, "
				+ "T_GroupAllowPrinterSub.AllowCount "
				+ "FROM T_GroupAllowPrinterSub "
				+ "WHERE T_GroupAllowPrinterSub.GroupID = {2} "
				, strAcc.Replace("'", "''"), EscapeSql(strAD), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

	
			return true;
		}

		public static bool SaveGroupAllowPrinter(int nParentGroupID, int nNewGroupID)
		{
			// Copies allowed-printer settings from parent to new group. With parent 0 only a bare
			// T_GroupAllowPrinter row is written, and T_GroupAllowPrinterSub is left as it is.
			string strCmd = "";

			strCmd = "DELETE FROM T_GroupAllowPrinter WHERE GroupID = " + nNewGroupID;
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			if (nParentGroupID == 0)
			{
				strCmd = "INSERT T_GroupAllowPrinter(GroupID) VALUES (" + nNewGroupID + " )";
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}
			else
			{
				strCmd = string.Format(
					"INSERT T_GroupAllowPrinter(GroupID,AllAllowPrint,AllowCount) "
					+ "SELECT {0} as GroupID, T_GroupAllowPrinter.AllAllowPrint, T_GroupAllowPrinter.AllowCount "
					+ "FROM T_GroupAllowPrinter "
					+ "WHERE T_GroupAllowPrinter.GroupID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;


				// The sub table is cleared and refilled only when there is a parent, one row for
				// each printer row of the parent.
				strCmd = "DELETE FROM T_GroupAllowPrinterSub WHERE GroupID = " + nNewGroupID;
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_GroupAllowPrinterSub(GroupID, Printer,AllowCount) "
					+ "SELECT {0} as GroupID, T_GroupAllowPrinterSub.Printer, T_GroupAllowPrinterSub.AllowCount "
					+ "FROM T_GroupAllowPrinterSub "
					+ "WHERE T_GroupAllowPrinterSub.GroupID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}

			return true;
		}

		public static bool SaveGroupRyoutSetting(int nParentGroupID, int nNewGroupID)
		{
			// Copies layout settings from parent to new group, or writes a bare row when the
			// parent is 0. Dtime_Update is copied from the parent's row and is not set to a new
			// time.
			string strCmd = "";

			strCmd = "DELETE FROM T_GroupRyoutSetting WHERE GroupID = " + nNewGroupID;
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			if (nParentGroupID == 0)
			{
				strCmd = "INSERT T_GroupRyoutSetting(GroupID) VALUES (" + nNewGroupID + " )";
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}
			else
			{
				strCmd = string.Format(
					"INSERT T_GroupRyoutSetting(GroupID, "
					+ "Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, "
					+ "RyoutDivide, PaperSumChecked, PaperSum, JobRepeat, Dtime_Update) "
					+ "SELECT {0} as GroupID, T_GroupRyoutSetting.Flag_Ryout_ExistOrNot, T_GroupRyoutSetting.DefaultPrinter, "
					+ "T_GroupRyoutSetting.PaperSize, T_GroupRyoutSetting.RyoutPaperSum, T_GroupRyoutSetting.RyoutArea, "
					+ "T_GroupRyoutSetting.RyoutDivide, T_GroupRyoutSetting.PaperSumChecked, T_GroupRyoutSetting.PaperSum, "
					+ "T_GroupRyoutSetting.JobRepeat, T_GroupRyoutSetting.Dtime_Update "
					+ "FROM T_GroupRyoutSetting WHERE T_GroupRyoutSetting.GroupID = {1} "
					, nNewGroupID, nParentGroupID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}

			return true;
		}
		public static bool SaveAccountRyoutSetting(int nGroupID, string strAcc, string strAD)
		{
			// Rebuilds an account's T_RyoutSetting row from group nGroupID's T_GroupRyoutSetting
			// row. If the group has none, the account keeps no row, yet the method returns true.
			string strCmd = "";

			strCmd = "DELETE FROM T_RyoutSetting WHERE UPPER(Account) = UPPER('" 
                + strAcc.Replace("'", "''") + "') AND UPPER(Domain) = UPPER('" + EscapeSql(strAD) + "')";
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			strCmd = string.Format(
				"INSERT T_RyoutSetting(GroupID,Account,Domain, "
				+ "Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, "
				+ "RyoutDivide, PaperSumChecked, PaperSum, JobRepeat, Dtime_Update) "
				+ "SELECT T_GroupRyoutSetting.GroupID, '{0}' as Account, '{1}' as Domain, T_GroupRyoutSetting.Flag_Ryout_ExistOrNot, T_GroupRyoutSetting.DefaultPrinter, "
				+ "T_GroupRyoutSetting.PaperSize, T_GroupRyoutSetting.RyoutPaperSum, T_GroupRyoutSetting.RyoutArea, "
				+ "T_GroupRyoutSetting.RyoutDivide, T_GroupRyoutSetting.PaperSumChecked, T_GroupRyoutSetting.PaperSum, "
				+ "T_GroupRyoutSetting.JobRepeat, T_GroupRyoutSetting.Dtime_Update "
				+ "FROM T_GroupRyoutSetting WHERE T_GroupRyoutSetting.GroupID = {2} "
				, strAcc.Replace("'", "''"), EscapeSql(strAD), nGroupID);
			if (CAccessDB.NonQuery(strCmd) < 0)
				return false;

			return true;
		}

		/// <summary>
		/// 新增群組
		/// </summary>
		public static void AddGroup(int nParentGroupID, int nDMGroupID, string strAD, string strGroupName, string strRootReportID)
		{
			// Looks for a group by name, parent and AD, comparing name and AD without regard to
			// case, and revives it by clearing Flag_Del. If none matches, a new group of Type 2 is
			// inserted with strRootReportID as its ReportID. In both cases the group is then
			// linked to DM group nDMGroupID, and its settings are rebuilt from nParentGroupID.
			// Return values of the calls below are not checked.
			string strCmd = "";
			int nGroupID = 0;

			// Because the match ignores case, writing GroupName back stores the caller's spelling
			// and letter case on the revived row.
			strCmd = "UPDATE T_Group SET Flag_Del = 0, GroupName = '" + strGroupName.Replace("'", "''")
				+ "' WHERE UPPER(GroupName) = UPPER('" + strGroupName.Replace("'", "''") + "') AND Parent = '" + nParentGroupID + "' "
				+ "AND UPPER(AD) = UPPER('" + EscapeSql(strAD) + "') ";
			// A result of zero or less is treated as no matching group, so a new ID is taken from
			// the static counter and the group is inserted.
			if (CAccessDB.NonQuery(strCmd) <= 0)
			{
				nGroupID = CUserInfo.GetNewGroupID();

				strCmd = "INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES("
					+ nGroupID + ", '"
					+ strGroupName.Replace("'", "''") + "', "
					+ nParentGroupID + ",  2, '" + EscapeSql(strRootReportID) +"', '" + EscapeSql(strAD) + "', 0"
					+ ")";
				CAccessDB.NonQuery(strCmd);
			}
			else
			{
				// For a revived group, the ID is read back with the same filter. If several rows
				// match, the first one returned is used; if none comes back, nGroupID stays 0 and
				// the calls below act on group 0.
				strCmd = "SELECT ReportID, ISNULL(ID,0) FROM T_Group WHERE UPPER(GroupName) = UPPER('"
					+ strGroupName.Replace("'", "''") + "') AND Parent = '" + nParentGroupID + "' "
					+ "AND UPPER(AD) = UPPER('" + EscapeSql(strAD) + "') ";
				System.Data.DataSet ds = CAccessDB.Fill(strCmd);
				if (ds.Tables[0].Rows.Count > 0)
				{
					nGroupID = (int)ds.Tables[0].Rows[0][1];
				}
			}
			CUserInfo.SaveGroupRelation(strAD, nDMGroupID, nGroupID);
			// Copies the parent's SubManager and GroupID_Limit to every group whose ReportID
			// starts with strRootReportID. A newly inserted group is included because it was given
			// that ReportID; a revived group keeps its old ReportID.
			CUserInfo.SaveChildrenGroupSubManager(nParentGroupID, strRootReportID);
			// The limit, page-trace, allowed-printer and layout rows of the group are always deleted
			// and rewritten, even when an existing group was revived.
			CUserInfo.SaveGroupLimit(nParentGroupID, nGroupID);
			CUserInfo.SavePageGroupTrace(nParentGroupID, nGroupID);
			CUserInfo.SaveGroupAllowPrinter(nParentGroupID, nGroupID);
			CUserInfo.SaveGroupRyoutSetting(nParentGroupID, nGroupID);
		}

		/// <summary>
		/// 新增DM群組
		/// </summary>
		public static void AddDMGroup(int nParent, int nFlag_Do, string strAD, string strGroupName)
		{
			// Inserts a DM group only when no row has the same parent, name and AD. These
			// comparisons use no UPPER, unlike AddGroup. Nothing is returned, so the ID of an
			// existing or new row has to be looked up separately. strAD is used with Replace
			// directly and must not be null.
			string strCmd = "";
			System.Data.DataSet ds = null;

			strCmd = "SELECT id FROM T_DM_Group WHERE Parent = " + nParent + " "
				+ "AND GroupName = '" + strGroupName.Replace("'", "''") + "' AND AD = '" + strAD.Replace("'", "''") + "'";
			ds = CAccessDB.Fill(strCmd);
			if (!(ds.Tables[0].Rows.Count > 0))
			{
				// The DM counter moves on only when a row is actually inserted.
				int nDMGroupID = CUserInfo.GetNewDMGroupID();
				strCmd = "INSERT T_DM_Group(ID, GroupName, Parent, AD, Flag_Do) VALUES("
					+ nDMGroupID + ", '"
					+ strGroupName.Replace("'", "''") + "', "
					+ nParent + ", '"
					+ strAD.Replace("'", "''") + "', " + nFlag_Do + ")";
				CAccessDB.NonQuery(strCmd);
			}
		}

		public static void AddAccount(int nGroupID, string strAccount, string strDomain, string strUserName)
		{
			// Besides reviving the account and moving it, the UPDATE writes back Name, Account and
			// Domain, so the stored letter case follows the caller's values.
			string strCmd = "";

			// An existing account, whether active or soft-deleted (Flag_Del = 1), is revived and
			// moved to nGroupID. A new row is inserted only when no row matches.
			strCmd = "UPDATE T_Account SET Flag_Del = 0, GroupID = " + nGroupID + ", [Name] = '" 
				+ strUserName.Replace("'", "''") + "', Account = '" + strAccount.Replace("'", "''") + "', "
				+ "Domain = '" + EscapeSql(strDomain) + "' WHERE UPPER(Domain) = UPPER('" + EscapeSql(strDomain) 
                + "') AND UPPER(Account) = UPPER('" + strAccount.Replace("'", "''") + "')";
			if (CAccessDB.NonQuery(strCmd) <= 0)
			{
				// A new account gets the fixed literal 1900/01/01 00:00:00 as Dtime_Update, not
				// the current time.
				strCmd = "INSERT T_Account(GroupID, Account, Domain, Name, "
					+ "Flag_Del, Dtime_Update) "
					+ "VALUES(" + nGroupID + ", '"
					+ strAccount.Replace("'", "''") + "', '" + EscapeSql(strDomain) + "', '"
					+ strUserName.Replace("'", "''") + "',0, '1900/01/01 00:00:00')";
				CAccessDB.NonQuery(strCmd);
			}

			// Limits, trace, layout and allowed printers are rebuilt from nGroupID whether the
			// account was revived or inserted.
			CUserInfo.SaveAccountLimit(nGroupID, strAccount, strDomain);
			CUserInfo.SaveAccountTrace(nGroupID, strAccount, strDomain);
			CUserInfo.SaveAccountRyoutSetting(nGroupID, strAccount, strDomain);
			CUserInfo.SaveAccountAllowPrinter(nGroupID, strAccount, strDomain);
		}

		public static void AddDMAccount(int nDMGroupID, string strAccount, string strDomain, string strUserName, int nFlag_Do)
		{
			// Flag_Do is part of the duplicate check, so the same account and domain in one DM
			// group get a second row when a different nFlag_Do is passed. Account and domain are
			// compared as stored, without UPPER.
			string strCmd = "";
			System.Data.DataSet ds = null;

			strCmd = "SELECT Account FROM T_DM_Account WHERE GroupID = " + nDMGroupID + " "
				+ "AND Account = '" + strAccount.Replace("'", "''") + "' "
				+ "AND Domain = '" + strDomain.Replace("'", "''") + "' "
				+ "AND Flag_Do = " + nFlag_Do;
			ds = CAccessDB.Fill(strCmd);
			if (!(ds.Tables[0].Rows.Count > 0))
			{
				strCmd = "INSERT T_DM_Account(GroupID, Account, Domain,"
					+ "Name, Flag_Do) VALUES("
					+ nDMGroupID + ", '"
					+ strAccount.Replace("'", "''") + "', '" + strDomain.Replace("'", "''") + "', '"
					+ strUserName.Replace("'", "''") + "',"
					+ nFlag_Do + ")";
				CAccessDB.NonQuery(strCmd);
			}
		}

		/// <summary>
		/// 设置群组的子管理员
		/// </summary>
		public static void SaveChildrenGroupSubManager(int nParentGroupID, string strReportID)
		{
			// Pushes a parent group's SubManager and GroupID_Limit down to every group under
			// strReportID. Nothing is written when the parent has neither value set.
			string strCmd;
			string strSubManager = "";
			int	nGroupIDLimit = 0;

			// Only a group of Type 2 is read. For any other or missing ID, the values stay at ''
			// and 0. ISNULL maps NULL columns to those same defaults, so int.Parse always receives
			// a number.
			strCmd = "SELECT ISNULL(SubManager,'') AS SubManager, ISNULL(GroupID_Limit,0) " 
					+ " FROM T_Group WHERE Type = 2 AND ID = " + nParentGroupID;
			System.Data.DataSet ds = CAccessDB.Fill(strCmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				strSubManager = ds.Tables[0].Rows[0][0].ToString();
                nGroupIDLimit = int.Parse(ds.Tables[0].Rows[0][1].ToString());
			}
			// Example: a parent with SubManager '' and GroupID_Limit 3 still triggers the update,
			// which writes '' and 3 onto each matching group. With '' and 0 the update is skipped,
			// and the groups keep their earlier values.
			if (strSubManager != "" || nGroupIDLimit > 0)
			{
				// LIKE 'prefix%' matches the root ReportID itself and every ReportID that begins
				// with it; for example, root 001 matches 001 and 001007.
				strCmd = "UPDATE T_Group SET SubManager = '" + EscapeSql(strSubManager) + "', GroupID_Limit = " + nGroupIDLimit 
					+ "WHERE ReportID LIKE '" + EscapeSql(strReportID) + "%'";
				CAccessDB.NonQuery(strCmd);
			}
		}

		/// <summary>
		/// 保存DMID和GroupID和AD的关系
		/// </summary>
		public static void SaveGroupRelation(string strAD, int DM_ID, int ID)
		{
			// Records which group ID the DM group DM_ID in AD strAD maps to. The existing mapping
			// is updated first, and a row is inserted only when the update reports zero rows. AD
			// is compared as stored, without UPPER.
			string strCmd = "";

			strCmd = "UPDATE T_Group_Relation SET New_ID = " + ID + " WHERE AD = '"
				+ EscapeSql(strAD) + "' AND ID = " + DM_ID;
			if (CAccessDB.NonQuery(strCmd) <= 0)
			{
				strCmd = "INSERT T_Group_Relation(AD, ID, New_ID) VALUES('"
					+ EscapeSql(strAD) + "', " + DM_ID + ", " + ID + ")";
				CAccessDB.NonQuery(strCmd);
			}
		}

		/// <summary>
		/// 在T_Group_Relation中查找另外系统新生成的ID，
		/// </summary>
		public static int FindInGroupRelation(int nDMGroupID, string strAD)
		{
			// Returns -1 when no mapping exists; if several exist, the first row returned is used.
			// SaveSameGroupNameFromID relies on -1 failing its "> 0" tests.
			int nGroupId = -1;
			string strCmd = null; ;
			strCmd = "SELECT New_ID FROM T_Group_Relation WHERE AD = '"
				+ strAD.Replace("'", "''") + "' AND ID = " + nDMGroupID;
			System.Data.DataSet ds = CAccessDB.Fill(strCmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				nGroupId = (int)ds.Tables[0].Rows[0][0];
			}
			return nGroupId;
		}

		/// <summary>
		/// 在Dm库中查找相应帐号，找到后返回
		/// </summary>
		public static bool FindInDMAccount(string strFindAccount, string strDomain, ref int nGroupId)
		{
			// nGroupId is written only on a match and keeps the caller's value otherwise. The
			// domain is compared with the DM group's AD column, not with T_DM_Account.Domain. When
			// several rows match, SQL gives no order, so which GroupID is taken is not fixed.
			bool bFinded = false;
			string strCmd = null; ;
			strCmd = "SELECT T_DM_Account.GroupID " 
                + " FROM T_DM_Account INNER JOIN T_DM_Group " 
                + " ON T_DM_Account.GroupID = T_DM_Group.ID " 
                + " WHERE T_DM_Group.AD = '" + strDomain.Replace("'", "''") 
                + "' AND T_DM_Account.Account = '" + strFindAccount.Replace("'", "''") + "'";
			System.Data.DataSet ds = CAccessDB.Fill(strCmd);
			if (ds.Tables[0].Rows.Count > 0)
			{
				nGroupId = (int)ds.Tables[0].Rows[0][0];
				bFinded = true;
			}
			return bFinded;
		}

		/// <summary>
		/// 获得指定表中指定字段的最大值
		/// </summary>
		public static int GetMaxID(string strTable, string strIDField)
		{
			// nID also stays 0 when no row comes back, so the ID getters start their sequence at 1
			// in that case.
			int nID = 0;
			try
			{
				// Table and field names are concatenated unquoted. An empty table returns NULL,
				// and the cast then throws, so the result is 0 and the first ID becomes 1. A
				// failed query goes on to the caller, so no ID that exists is handed out again.
				string strCmd = "SELECT MAX(" + strIDField + ") FROM " + strTable;
				System.Data.DataSet ds = CAccessDB.Fill(strCmd);
				if (ds.Tables[0].Rows.Count > 0)
				{
					nID = (int)ds.Tables[0].Rows[0][0];
				}
			}
			catch (InvalidCastException)
			{
			}

			return nID;
		}

		public static int GetNewDMGroupID()
		{
			// Reads MAX(ID)+1 from T_DM_Group on the first call, or whenever the counter is 0 or
			// below, and after that only counts up in memory. Example: a maximum of 41 gives 42,
			// then 43 and 44 without another query. The counter is shared by the whole process and
			// lasts until it is reset.
			if ( m_MaxDMGroupID <= 0)
				m_MaxDMGroupID = CUserInfo.GetMaxID("T_DM_Group", "ID") + 1;
			else
				m_MaxDMGroupID += 1;

			return m_MaxDMGroupID;
		}

		public static int GetNewGroupID()
		{
			// Same scheme for T_Group, used by AddGroup. Later calls do not read the table again,
			// so each ID is the previous one plus 1.
			if (m_MaxGroupID <= 0)
				m_MaxGroupID = CUserInfo.GetMaxID("T_Group", "ID") + 1;
			else
				m_MaxGroupID += 1;

			return m_MaxGroupID;
		}

		//批处理用
		public static bool SaveGroupLimitFromReportID(int nGroupLimitID, string strRootReportID)
		{
			// Rebuilds group limits for the whole subtree at once. Both group limit tables are
			// cleared for every group under the prefix. Each group then gets either a bare row
			// (nGroupLimitID 0) or a copy of template group nGroupLimitID's rows. NonQuery results
			// are not checked here; only an exception returns false.
			string strCmd = "";

			try
			{
				strCmd = string.Format("DELETE T_GroupLimit FROM T_GroupLimit "
					+"INNER JOIN T_Group ON T_GroupLimit.ID = T_Group.ID "
					+"WHERE T_Group.ReportID LIKE '{0}%' "
					, EscapeSql(strRootReportID));
				CAccessDB.NonQuery(strCmd);

				strCmd = string.Format("DELETE T_GroupLimitOther FROM T_GroupLimitOther "
					+ "INNER JOIN T_Group ON T_GroupLimitOther.ID = T_Group.ID "
					+ "WHERE T_Group.ReportID LIKE '{0}%' "
					, EscapeSql(strRootReportID));
				CAccessDB.NonQuery(strCmd);

				// The template is read after the delete, so its rows are copied only when
				// nGroupLimitID lies outside the prefix.
				if (nGroupLimitID == 0)
				{
					// With no template, each group's limit row gets only its ID, and
					// T_GroupLimitOther stays empty for the subtree.
					strCmd = string.Format("INSERT T_GroupLimit(id) "
						+ "SELECT T_Group.id "
						+ "FROM T_Group WHERE T_Group.ReportID LIKE '{0}%' "
						, EscapeSql(strRootReportID));
					CAccessDB.NonQuery(strCmd);
				}
				else
				{
					// Pairing every subtree group with the one template row (FROM T_Group,
					// T_GroupLimit) inserts one row per group. For example, 4 groups under the
					// prefix give 4 rows, each with the template's values under its own ID.
					strCmd = string.Format(
						"INSERT T_GroupLimit(id, Flag_Limit, Group_Flag_Limit, Group_Pages_Clr, Group_Pages_Mono, "
						+ "Account_Flag_Limit, Account_Pages_Clr, Account_Pages_Mono, Pages_File, Flag_Print, "
						+ "UpdateType, Update_Time, Update_Week, Update_Month, Update_Day) "
						+ "SELECT T_Group.id, T_GroupLimit.Flag_Limit, T_GroupLimit.Group_Flag_Limit, "
						+ "T_GroupLimit.Group_Pages_Clr, T_GroupLimit.Group_Pages_Mono, "
						+ "T_GroupLimit.Account_Flag_Limit, T_GroupLimit.Account_Pages_Clr, T_GroupLimit.Account_Pages_Mono, "
						+ "T_GroupLimit.Pages_File, T_GroupLimit.Flag_Print, T_GroupLimit.UpdateType, "
						+ "T_GroupLimit.Update_Time, T_GroupLimit.Update_Week, T_GroupLimit.Update_Month, T_GroupLimit.Update_Day "
						+ "FROM T_Group, T_GroupLimit WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupLimit.ID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					CAccessDB.NonQuery(strCmd);

					strCmd = string.Format(
						"INSERT T_GroupLimitOther(ID, Keyword) "
						+ "SELECT T_Group.ID, T_GroupLimitOther.Keyword "
						+ "FROM T_Group, T_GroupLimitOther "
						+ "WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupLimitOther.ID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					CAccessDB.NonQuery(strCmd);
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
		//批处理用
		public static bool SaveAccountLimitFromReportID(int nGroupLimitID, string strRootReportID)
		{
			// Rebuilds account limits for every account whose GroupID belongs to a group under the
			// prefix. The delete and template rules are the same as in SaveGroupLimitFromReportID,
			// and any exception returns false.
			try
			{
				string strCmd = string.Format("DELETE T_Limit FROM T_Limit "
					+"INNER JOIN T_Group ON T_Limit.GroupID = T_Group.ID "
					+"WHERE T_Group.ReportID LIKE '{0}%' "
					, EscapeSql(strRootReportID));
				CAccessDB.NonQuery(strCmd);

				strCmd = string.Format("DELETE T_LimitOther FROM T_LimitOther "
					+ "INNER JOIN T_Group ON T_LimitOther.GroupID = T_Group.ID "
					+ "WHERE T_Group.ReportID LIKE '{0}%' "
					, EscapeSql(strRootReportID));
				CAccessDB.NonQuery(strCmd);

				if (nGroupLimitID == 0)
				{
					// With no template, each account row carries only GroupID, Account and Domain,
					// and no T_LimitOther rows are added.
					strCmd = string.Format(
						"INSERT T_Limit(GroupID, "
						+ "Account, Domain) "
						+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain "
						+ "FROM T_Account, T_Group "
						+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' "
						, EscapeSql(strRootReportID));
					CAccessDB.NonQuery(strCmd);
				}
				else
				{
					// Every account of a subtree group is paired with the single template row,
					// taking the template's Account_* columns just as SaveAccountLimit does. Two
					// accounts in the subtree therefore give two rows with identical limit values.
					strCmd = string.Format(
						"INSERT T_Limit(GroupID, "
						+ "Account, Domain, Flag_Limit, Pages_Clr, Pages_Mono, Pages_File, Flag_Print) "
						+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupLimit.Account_Flag_Limit, T_GroupLimit.Account_Pages_Clr, "
						+ "T_GroupLimit.Account_Pages_Mono, T_GroupLimit.Pages_File, T_GroupLimit.Flag_Print "
						+ "FROM T_Account, T_Group, T_GroupLimit "
						+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' AND T_GroupLimit.ID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					CAccessDB.NonQuery(strCmd);

					strCmd = string.Format(
						"INSERT T_LimitOther(GroupID, "
						+ "Account, Domain, Keyword) "
						+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupLimitOther.Keyword "
						+ "FROM T_Account, T_Group, T_GroupLimitOther "
						+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' AND T_GroupLimitOther.ID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					CAccessDB.NonQuery(strCmd);
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		//批处理用
		public static bool SaveGroupPageTraceFromReportID(int nGroupLimitID, string strRootReportID)
		{
			// Unlike the limit variants, this method checks each NonQuery result and returns false
			// when one is negative. An exception's message is written to the console before false
			// is returned.
			string strCmd = null;

			try 
			{
				strCmd = string.Format(
					"Delete T_PageGroupTrace From T_PageGroupTrace Inner Join T_Group On T_PageGroupTrace.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID)
					);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				if (nGroupLimitID == 0)
				{
					strCmd = string.Format(
						"Insert T_PageGroupTrace (GroupID) Select T_Group.ID From T_Group Where T_Group.ReportID Like '{0}%'"
						, EscapeSql(strRootReportID));
					if (CAccessDB.NonQuery(strCmd) < 0)
						return false;
				}
				else
				{
					// Each group under the prefix is paired with template group nGroupLimitID's
					// trace row. If the template lies inside the prefix, its row was just deleted,
					// and nothing is inserted.
					strCmd = string.Format(
						"Insert T_PageGroupTrace (GroupID, "
						+ " Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, "
						+ " Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet, "
						+ " Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "
						+ " Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
						+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
						+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B, Flag_Stop_Trace"
						+ ") "
						+ "Select G.ID, "
						+ " P.Flag_Head_ExistOrNot, P.Head_Left_Char, P.Head_Center_Char, "
						+ " P.Head_Right_Char, P.Head_Foot_Font_Name, P.Head_Foot_Font_Style, "
						+ " P.Head_Foot_Font_Size, P.Head_Foot_Font_CharSet, "
						+ " P.Foot_Left_Char, P.Foot_Center_Char, P.Foot_Right_Char, P.Flag_Stamp_ExistOrNot, "
						+ " P.Stamp_Char, P.Stamp_Angle, P.Stamp_Position, P.Stamp_Transparency, "
						+ " P.Stamp_Font_Name, P.Stamp_Font_Style, P.Stamp_Font_Size, P.Stamp_Font_CharSet, "
						+ " P.Stamp_Color_R, P.Stamp_Color_G, P.Stamp_Color_B, P.Flag_Stop_Trace "
						+ "FROM T_Group G, T_PageGroupTrace P WHERE G.ReportID LIKE '{0}%' "
						+ " AND P.GroupID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					if (CAccessDB.NonQuery(strCmd) < 0)
						return false;
				}
			}
			catch (System.Exception e)
			{
				System.Console.WriteLine(e.Message);
				return false;
			}

			return true;
		}
		//批处理用
		public static bool SaveAccountPageTraceFromReportID(int nGroupLimitID, string strRootReportID)
		{
			// The same flow as the group trace rebuild, applied to account trace rows of the
			// accounts in subtree groups. The delete command is handed to CAccessReg.CLogOut
			// before it runs.
			string strCmd = null;

			try
			{
				strCmd = string.Format(
					"Delete T_PageTrace From T_PageTrace Inner Join T_Group On T_PageTrace.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID)
					);
				CAccessReg.CLogOut("CUserInfo::SaveAccountPageTraceFromReportID " + strCmd);

				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				if (nGroupLimitID == 0)
				{
					// The WHERE test on G.ReportID drops accounts that have no matching group, so
					// this LEFT JOIN behaves as an inner join.
					strCmd = string.Format(
						"Insert T_PageTrace (Account, GroupID, Domain) "
						+ "Select A.Account, A.GroupID, A.Domain "
						+ "From T_Account A Left Join T_Group G On A.GroupID = G.ID "
						+ "Where G.ReportID Like '{0}%'"
						, EscapeSql(strRootReportID));
					if (CAccessDB.NonQuery(strCmd) < 0)
						return false;
				}
				else
				{
					// One row is inserted per account in the subtree, each with the template's
					// trace columns and the account's own GroupID.
					strCmd = string.Format(
						"Insert T_PageTrace (Account, GroupID, Domain, "
						+ " Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, "
						+ " Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet, "
						+ " Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "
						+ " Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
						+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
						+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B, Flag_Stop_Trace"
						+ ") "
						+ "Select A.Account, A.GroupID, A.Domain, P.Flag_Head_ExistOrNot, P.Head_Left_Char, P.Head_Center_Char, "
						+ " P.Head_Right_Char, P.Head_Foot_Font_Name, P.Head_Foot_Font_Style, "
						+ " P.Head_Foot_Font_Size, P.Head_Foot_Font_CharSet, "
						+ " P.Foot_Left_Char, P.Foot_Center_Char, P.Foot_Right_Char, P.Flag_Stamp_ExistOrNot, "
						+ " P.Stamp_Char, P.Stamp_Angle, P.Stamp_Position, P.Stamp_Transparency, "
						+ " P.Stamp_Font_Name, P.Stamp_Font_Style, P.Stamp_Font_Size, P.Stamp_Font_CharSet, "
						+ " P.Stamp_Color_R, P.Stamp_Color_G, P.Stamp_Color_B, P.Flag_Stop_Trace "
						+ "FROM T_Account A, T_Group G, T_PageGroupTrace P WHERE A.GroupID = G.ID "
						+ " AND G.ReportID LIKE '{0}%' "
						+ " AND P.GroupID = {1} "
						, EscapeSql(strRootReportID), nGroupLimitID);
					if (CAccessDB.NonQuery(strCmd) < 0)
						return false;
				}
			}
			catch
			{
				return false;
			}

			return true;
		}
        /// <summary>
        /// Deletes the rows of every group under the prefix from eight tables. Four are
        /// account-level tables, matched through the row's GroupID, and four are group-level
        /// tables. Results are not checked, and there is no try block, so an exception reaches the
        /// caller. Limit and trace tables are left alone; the methods above handle them.
        /// </summary>
        public static void	DeleteOtherInfoFromReportID(string strRootReportID)
        {
            string strCmd = "";

            //剩余数量
            strCmd = string.Format(
                "Delete T_AllowPrinter From T_AllowPrinter Inner Join T_Group On "
                + "T_AllowPrinter.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);
            strCmd = string.Format(
                "Delete T_AllowPrinterSub From T_AllowPrinterSub Inner Join T_Group On "
                + "T_AllowPrinterSub.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);

            //批量输出设定
            strCmd = string.Format(
                "Delete T_RyoutSetting From T_RyoutSetting Inner Join T_Group On "
                + "T_RyoutSetting.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);

            //文档管理
            strCmd = string.Format(
                "Delete T_DocumentSet From T_DocumentSet Inner Join T_Group On "
                + "T_DocumentSet.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);

            //群组剩余数量
            strCmd = string.Format(
                "Delete T_GroupAllowPrinter From T_GroupAllowPrinter Inner Join T_Group On "
                + "T_GroupAllowPrinter.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);
            strCmd = string.Format(
                "Delete T_GroupAllowPrinterSub From T_GroupAllowPrinterSub Inner Join T_Group On "
                + "T_GroupAllowPrinterSub.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);

            //群组批量输出设定
            strCmd = string.Format(
                "Delete T_GroupRyoutSetting From T_GroupRyoutSetting Inner Join T_Group On "
                + "T_GroupRyoutSetting.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);

            //群组文档管理
            strCmd = string.Format(
                "Delete T_GroupDocumentSet From T_GroupDocumentSet Inner Join T_Group On "
                + "T_GroupDocumentSet.GroupID = T_Group.ID Where T_Group.ReportID Like '{0}%'"
                , EscapeSql(strRootReportID));
            CAccessDB.NonQuery(strCmd);
        }
        //批处理用
        public static bool SaveOtherInfoFromReportID(int nGroupLimitID, string strRootReportID)
		{
			// Clears the subtree's rows through DeleteOtherInfoFromReportID, which runs outside
			// any try, then refills them and returns false at the first negative NonQuery result.
			string strCmd = "";

			DeleteOtherInfoFromReportID(strRootReportID);

			// Without a template, T_AllowPrinter and T_RyoutSetting each get one row per group
			// with only GroupID filled and no account. The two group tables get bare rows, while
			// the Sub tables and both document-set tables stay empty.
			if (nGroupLimitID == 0)
			{
				//剩余数量
				strCmd = string.Format(
					"Insert T_AllowPrinter (GroupID) Select T_Group.ID From T_Group Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID));
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//批量输出设定
				strCmd = string.Format(
					"Insert T_RyoutSetting (GroupID) Select T_Group.ID From T_Group Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID));
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//群组剩余数量
				strCmd = string.Format(
					"Insert T_GroupAllowPrinter (GroupID) Select T_Group.ID From T_Group Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID));
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//群组批量输出设定
				strCmd = string.Format(
					"Insert T_GroupRyoutSetting (GroupID) Select T_Group.ID From T_Group Where T_Group.ReportID Like '{0}%'"
					, EscapeSql(strRootReportID));
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}
			else
			{
				//剩余数量
				strCmd = string.Format(
					"INSERT T_AllowPrinter(GroupID,Account,Domain,AllAllowPrint,AllowCount) "
					+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupAllowPrinter.AllAllowPrint, T_GroupAllowPrinter.AllowCount "
					+ "FROM T_Account , T_Group , T_GroupAllowPrinter  "
					+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' AND T_GroupAllowPrinter.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_AllowPrinterSub(GroupID, Account,Domain,Printer,AllowCount) "
					+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupAllowPrinterSub.Printer, T_GroupAllowPrinterSub.AllowCount "
					+ "FROM T_Account , T_Group , T_GroupAllowPrinterSub  "
					+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' AND T_GroupAllowPrinterSub.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_GroupAllowPrinter(GroupID,AllAllowPrint,AllowCount) "
					+ "SELECT T_Group.ID, T_GroupAllowPrinter.AllAllowPrint, T_GroupAllowPrinter.AllowCount "
					+ "FROM T_Group , T_GroupAllowPrinter "
					+ "WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupAllowPrinter.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				strCmd = string.Format(
					"INSERT T_GroupAllowPrinterSub(GroupID, Printer,AllowCount) "
					+ "SELECT T_Group.ID, T_GroupAllowPrinterSub.Printer, T_GroupAllowPrinterSub.AllowCount "
					+ "FROM T_Group , T_GroupAllowPrinterSub "
					+ "WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupAllowPrinterSub.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;


				//批量输出设定
				strCmd = string.Format(
					"INSERT T_GroupRyoutSetting(GroupID, "
					+ "Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, "
					+ "RyoutDivide, PaperSumChecked, PaperSum, JobRepeat, Dtime_Update) "
					+ "SELECT T_Group.ID, T_GroupRyoutSetting.Flag_Ryout_ExistOrNot, T_GroupRyoutSetting.DefaultPrinter, "
					+ "T_GroupRyoutSetting.PaperSize, T_GroupRyoutSetting.RyoutPaperSum, T_GroupRyoutSetting.RyoutArea, "
					+ "T_GroupRyoutSetting.RyoutDivide, T_GroupRyoutSetting.PaperSumChecked, T_GroupRyoutSetting.PaperSum, "
					+ "T_GroupRyoutSetting.JobRepeat, T_GroupRyoutSetting.Dtime_Update "
					+ "FROM T_Group , T_GroupRyoutSetting WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupRyoutSetting.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//管理文件
				strCmd = string.Format(
					"INSERT T_GroupDocumentSet(GroupID, "
					+ "Document) "
					+ "SELECT T_Group.ID, T_GroupDocumentSet.Document "
					+ "FROM T_Group , T_GroupDocumentSet "
					+ "WHERE T_Group.ReportID LIKE '{0}%' AND T_GroupDocumentSet.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//批量输出设定
				strCmd = string.Format(
					"INSERT T_RyoutSetting(GroupID,Account,Domain, "
					+ "Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, "
					+ "RyoutDivide, PaperSumChecked, PaperSum, JobRepeat, Dtime_Update) "
					+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupRyoutSetting.Flag_Ryout_ExistOrNot, T_GroupRyoutSetting.DefaultPrinter, "
					+ "T_GroupRyoutSetting.PaperSize, T_GroupRyoutSetting.RyoutPaperSum, T_GroupRyoutSetting.RyoutArea, "
					+ "T_GroupRyoutSetting.RyoutDivide, T_GroupRyoutSetting.PaperSumChecked, T_GroupRyoutSetting.PaperSum, "
					+ "T_GroupRyoutSetting.JobRepeat, T_GroupRyoutSetting.Dtime_Update "
					+ "FROM T_Account , T_Group , T_GroupRyoutSetting WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' "
					+ "AND T_GroupRyoutSetting.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;

				//管理文件
				strCmd = string.Format(
					"INSERT T_DocumentSet(GroupID, "
					+ "Account,Domain,Document) "
					+ "SELECT T_Account.GroupID, T_Account.Account, T_Account.Domain, T_GroupDocumentSet.Document "
					+ "FROM T_Account , T_Group , T_GroupDocumentSet "
					+ "WHERE T_Account.GroupID = T_Group.ID AND T_Group.ReportID LIKE '{0}%' AND T_GroupDocumentSet.GroupID = {1} "
					, EscapeSql(strRootReportID), nGroupLimitID);
				if (CAccessDB.NonQuery(strCmd) < 0)
					return false;
			}

			return true;
		}

		//批处理用
		public static void DeleteAllDBFromReportID(string strRootReportID)
		{
			// Removes a whole subtree: every settings row and account first, then the groups
			// themselves, except those flagged below. The dependent deletes come first because
			// each finds its rows by joining to T_Group on the prefix, and that join finds nothing
			// once the groups are gone.
			string strCmd = "";

			DeleteOtherInfoFromReportID(strRootReportID);

			//DM和群组相关数据的对应信息
			strCmd = string.Format(
				"DELETE T_Group_Relation FROM T_Group_Relation INNER JOIN T_Group ON T_Group.ID = T_Group_Relation.New_ID "
				+ "WHERE T_Group.ReportID LIKE '{0}%' "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

			//页面监查
			strCmd = string.Format(
				"Delete From T_PageGroupTrace Where Exists (Select * From T_Group Where T_Group.ID = T_PageGroupTrace.GroupID " 
				+ " And T_Group.ReportID Like '{0}%')"
				, EscapeSql(strRootReportID)
				);
			CAccessDB.NonQuery(strCmd);

			strCmd = string.Format(
				"Delete From T_PageTrace Where Exists (Select * From T_Group Where T_Group.ID = T_PageTrace.GroupID "
				+ " And T_Group.ReportID Like '{0}%')"
				, EscapeSql(strRootReportID)
				);
			CAccessReg.CLogOut("CUserInfo::DeleteAllDBFromReportID " + strCmd);
			CAccessDB.NonQuery(strCmd);

			//群组列印限制
			strCmd = string.Format(
				"DELETE FROM T_GroupLimit WHERE EXISTS (SELECT * FROM T_Group WHERE T_Group.ID = T_GroupLimit.ID "
				+ "AND T_Group.ReportID LIKE '{0}%') "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

			//群组其他列印限制
			strCmd = string.Format(
				"DELETE FROM T_GroupLimitOther WHERE EXISTS (SELECT * FROM T_Group WHERE T_Group.ID = T_GroupLimitOther.ID "
				+ "AND T_Group.ReportID LIKE '{0}%') "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

			//帐号列印限制
			strCmd = string.Format(
				"DELETE FROM T_Limit WHERE EXISTS (SELECT * FROM T_Group WHERE T_Group.ID = T_Limit.GroupID "
				+ "AND T_Group.ReportID LIKE '{0}%')"
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

			//帐号其他列印限制
			strCmd = string.Format(
				"DELETE FROM T_LimitOther WHERE EXISTS (SELECT * FROM T_Group WHERE T_Group.ID = T_LimitOther.GroupID "
				+ "AND T_Group.ReportID LIKE '{0}%') "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

			//帐号
			strCmd = string.Format(
				"DELETE FROM T_Account WHERE EXISTS (SELECT * FROM T_Group WHERE T_Group.ID = T_Account.GroupID "
				+ "AND T_Group.ReportID LIKE '{0}%') "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

            //有打印记录的群组做标记
			strCmd = string.Format(
				"UPDATE T_Group SET T_Group.Flag_Del = '1' "
				+ "WHERE ReportID IN ("
				+ "SELECT ReportID FROM T_Group AS GP "
				+ "WHERE ReportID LIKE '{0}%' "
				+ "AND (SubManagerBak IS NOT NULL "
				+ "OR EXISTS (SELECT ReportID FROM T_Group "
				+ "WHERE ID IN (SELECT DISTINCT GroupID FROM T_PrintedData WHERE GroupID IN "
				+ "(SELECT GroupID FROM T_Group WHERE T_Group.ID = T_PrintedData.GroupID AND T_Group.ReportID LIKE '{0}%' )) "
				+ "AND LEFT(ReportID, LEN(GP.ReportID)) = GP.ReportID ) ) ) "
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);

            //群组
			strCmd = string.Format(
				"DELETE FROM T_Group WHERE T_Group.ReportID LIKE '{0}%' AND Flag_Del <> '1'"
				, EscapeSql(strRootReportID));
			CAccessDB.NonQuery(strCmd);
		}

		//DM数据同步用
		public static void SaveSameGroupNameFromID(int nDMOldID, int nDMNewID, int nOldID, int nNewID)
		{
			// Merges DM group nDMOldID into nDMNewID, and the mapped group nOldID into nNewID.
			// Children with the same name and AD under both DM groups are merged first, depth
			// first. The old DM group is then dropped, and its remaining DM children and DM
			// accounts move to the new one. The old group's settings are removed, and its child
			// groups and accounts go to nNewID, or the accounts are deleted when nNewID is not
			// positive.
			string strCmd;
			int nDMChildID, nChildID;
			int nOldChildID, nNewChildID;
			string strGroupName, strAD;

			strCmd = "SELECT ID,GroupName,AD FROM T_DM_Group WHERE parent = " + nDMOldID;
			System.Data.DataSet dsChildren = CAccessDB.Fill(strCmd);
			for (int i = 0; i < dsChildren.Tables[0].Rows.Count; ++i)
			{
				nDMChildID = int.Parse(dsChildren.Tables[0].Rows[i][0].ToString());

				strGroupName = dsChildren.Tables[0].Rows[i][1].ToString();
				strAD = dsChildren.Tables[0].Rows[i][2].ToString();

				// A child counts as the same group only with an exact match on name and AD under
				// the new parent.
				strCmd = "SELECT ID FROM T_DM_Group WHERE parent = " + nDMNewID + " AND GroupName = '" 
                    + strGroupName.Replace("'", "''") + "' AND AD = '" + EscapeSql(strAD) + "'";
				System.Data.DataSet dsExists = CAccessDB.Fill(strCmd);
				//如果找到
				if (dsExists.Tables[0].Rows.Count > 0)
				{
					nChildID = int.Parse(dsExists.Tables[0].Rows[0][0].ToString());
					// Either lookup can give -1 when the DM group has no mapping, which skips the
					// group-side work in the recursive call.
					nOldChildID = CUserInfo.FindInGroupRelation(nDMChildID, strAD);
					nNewChildID = CUserInfo.FindInGroupRelation(nChildID, strAD);
					// Each recursive call deletes that child's DM row. By the time the parent
					// update below runs, only children without a match still point at nDMOldID,
					// and those are the ones moved.
					CUserInfo.SaveSameGroupNameFromID(nDMChildID, nChildID, nOldChildID, nNewChildID);
				}
			}

			strCmd = "DELETE FROM T_DM_Group WHERE id = " + nDMOldID;
			CAccessDB.NonQuery(strCmd);

			strCmd = "UPDATE T_DM_Group SET parent = " + nDMNewID + " WHERE parent = " + nDMOldID;
			CAccessDB.NonQuery(strCmd);

			strCmd = "UPDATE T_DM_Account SET GroupID = " + nDMNewID + " WHERE GroupID = " + nDMOldID;
			CAccessDB.NonQuery(strCmd);

			// Group-side cleanup runs only for a real mapped group; -1 from FindInGroupRelation
			// and 0 both skip it.
			if (nOldID > 0)
			{
				// The old group is marked Flag_Del 1 only when it has rows in T_PrintedData or
				// T_PrintLog, or SubManagerBak is set. Otherwise it stays unmarked and the next
				// command deletes it.
				strCmd = "UPDATE T_Group SET Flag_Del=1 WHERE ID=" + nOldID;
				strCmd += " AND ID IN (";
				strCmd += " SELECT GroupID FROM T_PrintedData WHERE GroupID = " + nOldID;
				strCmd += " UNION ";
				strCmd += " SELECT GroupID FROM T_PrintLog WHERE GroupID = " + nOldID;
				strCmd += " UNION ";
				strCmd += " SELECT ID FROM T_Group WHERE (SubManagerBak IS NOT NULL) AND ID = " + nOldID;
				strCmd += " )";
				CAccessDB.NonQuery(strCmd);

				strCmd = string.Format("DELETE FROM T_Group WHERE T_Group.ID = {0}AND Flag_Del <> '1'", nOldID);
				CAccessDB.NonQuery(strCmd);

				// These settings deletes run whether or not the group was kept as a marked row, so
				// a kept group is left without limits, trace or printer settings.
				strCmd = "DELETE FROM T_Limit WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_LimitOther WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_GroupLimitOther WHERE ID = " + nOldID;
				CAccessDB.NonQuery(strCmd);
				
				strCmd = "DELETE FROM T_GroupLimit WHERE ID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				// Removing the mapping means FindInGroupRelation returns -1 for any DM group that
				// pointed at nOldID.
				strCmd = "DELETE FROM T_Group_Relation WHERE new_id = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_PageTrace WHERE GroupID = " + nOldID;
				CAccessReg.CLogOut("CUserInfo::SaveSameGroupNameFromID " + strCmd);
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_PageGroupTrace WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_GroupRyoutSetting WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_RyoutSetting WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_GroupDocumentSet WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_DocumentSet WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_GroupAllowPrinter WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_GroupAllowPrinterSub WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_AllowPrinter WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				strCmd = "DELETE FROM T_AllowPrinterSub WHERE GroupID = " + nOldID;
				CAccessDB.NonQuery(strCmd);

				// With a valid target, child groups and accounts move to nNewID. Otherwise the
				// accounts are deleted, and any child groups keep nOldID as their parent.
				if (nNewID > 0)
				{
					strCmd = "UPDATE T_Group SET parent = " + nNewID + " WHERE parent = " + nOldID;
					CAccessDB.NonQuery(strCmd);

					strCmd = "UPDATE T_Account SET GroupID = " + nNewID + " WHERE GroupID = " + nOldID;
					CAccessDB.NonQuery(strCmd);
				}
				else
				{
					strCmd = "DELETE FROM T_Account WHERE GroupID = " + nOldID;
					CAccessDB.NonQuery(strCmd);
				}
			}
		}
		/// <summary>
		/// Last ID handed out by GetNewGroupID; 0 means it has not yet been read from T_Group.
		/// Setting it back to 0 makes the next call read MAX(ID) again.
		/// </summary>
		public static int m_MaxGroupID = 0;
		/// <summary>
		/// Last ID handed out by GetNewDMGroupID, with the same rule: 0 or below makes the next
		/// call read T_DM_Group again.
		/// </summary>
		public static int m_MaxDMGroupID = 0;
	}
}
