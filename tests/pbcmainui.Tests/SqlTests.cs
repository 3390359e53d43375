/*
 * Checks the database scripts through the program's own CAccessDB. CreateDB must rebuild every
 * table with its seed rows. SQL text written the way the program writes it must run, and values
 * must come back in the types the program unboxes them to. The stored procedures must delete or
 * flag whole group subtrees. A past NextReset_DateTime must be moved forward by the database. All
 * tests share TestDb's static connection, and the "db" collection runs them one at a time. Each
 * test calls TestDb.Connect and clears the rows it depends on, because data persists between
 * tests.
 */
using System;
using System.Data;
using System.Data.Odbc;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>
	/// The shipped scripts (CreateTable.sql, the four procedures, the trigger) through the program's
	/// own CAccessDB, and the statements and reads of the code against those tables.
	/// </summary>
	[Collection("db")]
	public class SqlTests
	{
		/// <summary>
		/// Returns the first column of the first row, or null when the query returns no rows.
		/// TestDb.Query connects before it runs.
		/// </summary>
		static object Scalar(string sql)
		{
			DataTable t = TestDb.Query(sql);
			return t.Rows.Count == 0 ? null : t.Rows[0][0];
		}

		/// <summary>
		/// The table and the condition are pasted into the SQL as they are, so passing "1=1" counts
		/// every row.
		/// </summary>
		static int Count(string table, string where)
		{
			return Convert.ToInt32(Scalar("SELECT COUNT(*) FROM " + table + " WHERE " + where));
		}

		// As CtlgrdDomainServer.DeleteSql / CGetUserInfoClass / FrmOption / LongProcess call them.
		static void Call(string proc, int? groupId)
		{
			// Uses CAccessDB.connection directly without connecting, so the test must call
			// TestDb.Connect before calling this.
			OdbcCommand cmd = CAccessDB.connection.CreateCommand();
			cmd.CommandType = CommandType.StoredProcedure;
			if (groupId.HasValue)
				cmd.Parameters.Add("@nGroupid", OdbcType.Int).Value = groupId.Value;
			OdbcParameter p = new OdbcParameter("@strReturn", OdbcType.VarChar, 100);
			p.Value = "";
			cmd.Parameters.Add(p);
			// The ODBC call escape binds parameters by position, so the group id must be added
			// before @strReturn.
			cmd.CommandText = groupId.HasValue ? "{ call " + proc + "(?,?) }" : "{ call " + proc + "(?) }";
			// Gives the deletion procedures up to 600 seconds to finish.
			cmd.CommandTimeout = 600;
			cmd.ExecuteNonQuery();
			Assert.Equal("", p.Value.ToString());
		}

		static void CreateDB()
		{
			// CreateDB must report 1, and isTableOK must then accept the tables it made.
			Assert.Equal(1, CAccessDB.CreateDB());
			Assert.True(CAccessDB.isTableOK());
		}

		[Fact]
		public void CreateDB_MakesAllTablesWithTheSeedRows_AndAgainStartsFresh()
		{
			TestDb.Connect();
			CreateDB();
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(2, 'Sales', 1, 2, '000001', 'ad', 0)");
			CreateDB();

			// The tables are made anew: the group added before is gone, every seed row is there once.
			Assert.Equal("WorkGroup", Scalar("SELECT GroupName FROM T_Group WHERE Type = 1 AND ReportID = '999999'"));
			Assert.Equal(1, Count("T_Group", "1=1"));
			// Each string ends with that table's key column, so appending " = 1" gives, for
			// example, "T_GroupLimit WHERE id = 1". Seed group 1 must have exactly one row in each
			// table.
			foreach (string t in new[] { "T_GroupLimit WHERE id", "T_PageGroupTrace WHERE GroupID", "T_GroupRyoutSetting WHERE GroupID", "T_GroupAllowPrinter WHERE GroupID" })
				Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM " + t + " = 1")));
			Assert.Equal(4, Count("T_HeadFoot", "1=1"));
			Assert.Equal(4, Count("T_Stamp", "1=1"));
			Assert.Equal(1, Count("T_OptionPrinter", "IsDefault = 0"));

			// Read back the way the code reads the seeded rows.
			using (OdbcDataReader r = CAccessDB.QueryTable("SELECT Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse FROM T_Option"))
			{
				Assert.True(r.Read());
				// GetInt16 on Flag_LogInCheck only succeeds when the column maps to a 16-bit
				// integer.
				Assert.Equal(1, r.GetInt16(1));                                   // FrmMain.cs:888
			}
			DataRow o = TestDb.Query("select Flag_UserAdd, [Key], Flag_DomainUserAdd from T_Option").Rows[0];
			// Unboxing with (byte) throws InvalidCastException unless the column comes back as a
			// byte (tinyint). The same holds for the reads that follow.
			Assert.Equal((byte)1, (byte)o["Flag_UserAdd"]);                        // LongProcess.cs:756
			Assert.Equal((byte)2, (byte)o["Flag_DomainUserAdd"]);
			// The seeded Key must be an empty string, not NULL, because casting DBNull to string
			// throws.
			Assert.Equal("", (string)o["Key"]);
			// T_GroupLimit is joined twice, as B and T. Rows[0] is group 1, the only group
			// CreateDB leaves.
			DataRow g = TestDb.Query("SELECT A.id, B.Flag_Limit, B.Account_Flag_Limit, T.Group_Flag_Limit, C.Flag_Head_ExistOrNot FROM T_Group A LEFT OUTER JOIN T_GroupLimit B ON A.id = B.id LEFT OUTER JOIN T_PageGroupTrace C ON A.id = C.GroupID LEFT OUTER JOIN T_GroupLimit T ON T.id = A.id").Rows[0];
			Assert.Equal(1, (int)g["id"]);                                        // CtlManagerUser.cs:1649
			Assert.Equal((byte)2, (byte)g["Flag_Limit"]);
			Assert.Equal((byte)2, (byte)g["Account_Flag_Limit"]);
			// ToString makes the check independent of the column's type.
			Assert.Equal("0", g["Flag_Head_ExistOrNot"].ToString());
		}

		[Fact]
		public void CodeStatements_RunAgainstTheTables()
		{
			TestDb.Connect();
			// Removes rows left by earlier tests but keeps seed group 1.
			TestDb.Exec("DELETE FROM T_Group WHERE ID <> 1");
			TestDb.Exec("DELETE FROM T_Account");
			TestDb.Exec("DELETE FROM T_ReportRule");
			TestDb.Exec("DELETE FROM T_ReportRuleOther");
			TestDb.Exec("DELETE FROM T_GroupAllowPrinterSub");
			// CUserInfo.AddGroup / AddAccount, INSERT without INTO, '1900/01/01 00:00:00'
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(2, 'Sales', 0,  2, '000001', 'ad', 0)");
			TestDb.Exec("INSERT T_Account(GroupID, Account, Domain, Name, Flag_Del, Dtime_Update) VALUES(2, 'taro', 'ad', 'Taro',0, '1900/01/01 00:00:00')");
			TestDb.Exec("UPDATE T_Account SET Pages_Clr = 3, Pages_Mono = 4");
			// CtlManagerUser.cs:1921: SUM unboxed as int
			DataRow s = TestDb.Query("select SUM(Pages_Mono) as Pages_mono,SUM(Pages_Clr)  as  Pages_Clr from T_Account A,T_Group G where A.GroupID = G.ID and G.ReportID LIKE '000001%' and A.Flag_Del <> 1").Rows[0];
			// The (int) unboxing only works because SUM over these columns yields int. Here only
			// taro counts, so the sums are 4 and 3.
			Assert.Equal(4, (int)s["Pages_mono"]);
			Assert.Equal(3, (int)s["Pages_Clr"]);
			// CUserInfo.SaveChildrenGroupSubManager: ISNULL, and its UPDATE with "5WHERE"
			Assert.Equal("", Scalar("SELECT ISNULL(SubManager,'') AS SubManager, ISNULL(GroupID_Limit,0)  FROM T_Group WHERE Type = 2 AND ID = 2"));
			// The parser must split "5WHERE" into 5 and WHERE. Group 2's ReportID '000001' matches
			// '000001%', so its GroupID_Limit becomes 5.
			TestDb.Exec("UPDATE T_Group SET SubManager = 'sm1', GroupID_Limit = 5WHERE ReportID LIKE '000001%'");
			Assert.Equal(5, (int)Scalar("SELECT GroupID_Limit FROM T_Group WHERE ID = 2"));
			// FrmReportNameIn: statements run together; CtlReportDataSet.cs:2412: GetByte
			TestDb.Exec("INSERT INTO T_ReportRule (Name,ObjectType,TermType,GraphType,RuleType, RuleData) VALUES('r1',2,1,1,5,10)INSERT INTO T_ReportRuleOther (Name,BelongObject,Data) VALUES('r1','2','taro')");
			using (OdbcDataReader r = CAccessDB.QueryTable("SELECT T_ReportRule.*,T_ReportRuleOther.BelongObject,T_ReportRuleOther.Data FROM T_ReportRule INNER JOIN T_ReportRuleOther ON (T_ReportRule.Name = T_ReportRuleOther.Name) WHERE (T_ReportRule.Name = 'r1')"))
			{
				Assert.True(r.Read());
				// GetByte needs RuleData to be a tinyint. The row was inserted with RuleData 10.
				Assert.Equal(10, r.GetByte(r.GetOrdinal("RuleData")));
				Assert.Equal("taro", r.GetString(r.GetOrdinal("Data")));
			}
			// CostReport.cs:237: IF (...) IS NULL SELECT ... ELSE SELECT ...
			Assert.Equal("Sales", Scalar("if ((select reportid from t_group where id = 2) is null) SELECT 'none' AS TypeData ELSE SELECT F.GroupName AS TypeData FROM T_Group F WHERE F.ID = 2"));
			// CUserInfo.DeleteAllDBFromReportID: LEFT/LEN, qualified column in SET
			TestDb.Exec("UPDATE T_Group SET T_Group.Flag_Del = '1' WHERE ReportID IN (SELECT ReportID FROM T_Group AS GP WHERE ReportID LIKE '000001%' AND LEFT(ReportID, LEN(GP.ReportID)) = GP.ReportID)");
			Assert.Equal("1", Scalar("SELECT Flag_Del FROM T_Group WHERE ID = 2").ToString());
			// CGetUserInfoClass.cs:1021: UPDATE ... FROM ... INNER JOIN; DELETE t FROM t INNER JOIN
			TestDb.Exec("UPDATE T_Account SET Flag_Del = 1 FROM T_Account INNER JOIN T_Group ON T_Account.GroupID = T_Group.ID WHERE T_Group.Flag_Del = 1");
			TestDb.Exec("DELETE T_Account FROM T_Account INNER JOIN T_Group ON T_Account.GroupID = T_Group.ID WHERE T_Account.Flag_Del = 1");
			Assert.Equal(0, Count("T_Account", "1=1"));
			// CtlgrdDomainServer.cs:2531: trailing blank in the compared name
			TestDb.Exec("DELETE FROM T_DomainServerInfo");
			TestDb.Exec(" INSERT INTO  T_DomainServerInfo(Name,IP,Account,Password,UserInputType) VALUES( 'ad', '10.0.0.1','u','p',1)");
			// SQL Server ignores trailing blanks when comparing strings with =, so 'ad ' matches
			// the stored 'ad'. The expected value "1" is a string, so UserInputType must come back
			// as text.
			Assert.Equal("1", Scalar("SELECT UserInputType From T_DomainServerInfo WHERE Name= 'ad '"));
			// FrmLimitSet.5.cs:740 and 6.cs:486: AllowCount read through GetHashCode as an int
			TestDb.Exec(" INSERT INTO T_GroupAllowPrinterSub (GroupID,Printer,AllowCount) VALUES(1,'p1','1')");
			// AllowCount is inserted as '1'. An Int32's GetHashCode is its own value, so the check
			// expects 1 when the column comes back as int.
			Assert.Equal(1, TestDb.Query("Select Printer,AllowCount FROM T_GroupAllowPrinterSub WHERE GroupID = 1").Rows[0][1].GetHashCode());
		}

		[Fact]
		public void Procedures_DeleteSubtrees_KeepGroupsStillReferred()
		{
			TestDb.Connect();
			// The last entry keeps seed group 1's limit row.
			foreach (string t in new[] { "T_Account", "T_Limit", "T_PrintedData", "T_PrintLog", "T_Group_Relation", "T_GroupLimit WHERE ID <> 1" })
				TestDb.Exec("DELETE FROM " + t);
			TestDb.Exec("DELETE FROM T_Group WHERE ID <> 1");
			// 2 top, 3 and 4 below it; 3 has printed data; 5 is another top group
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(2, 'A', 0, 2, '000001', 'ad', 0)");
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(3, 'B', 2, 2, '000001000001', 'ad', 0)");
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(4, 'C', 2, 2, '000001000002', 'ad', 0)");
			TestDb.Exec("INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) VALUES(5, 'D', 0, 2, '000002', 'ad', 0)");
			foreach (int id in new[] { 2, 3, 4, 5 })
			{
				TestDb.Exec("INSERT T_GroupLimit(ID) VALUES (" + id + ")");
				TestDb.Exec("INSERT T_Account(GroupID, Account, Domain, Name, Flag_Del, Dtime_Update) VALUES(" + id + ", 'u" + id + "', 'ad', 'U',0, '1900/01/01 00:00:00')");
				TestDb.Exec("INSERT INTO T_Limit(GroupID,Account,Domain,Flag_Limit,Pages_Clr,Pages_Mono,Pages_File,Flag_Print,Dtime_Update) VALUES(" + id + ", 'u" + id + "','ad',2,20,20,20,1,GetDate())");
				// Maps old ids 102 to 105 onto the new groups 2 to 5.
				TestDb.Exec("INSERT T_Group_Relation(AD, ID, New_ID) VALUES('ad', " + (100 + id) + ", " + id + ")");
			}
			TestDb.Exec("INSERT INTO T_PrintedData (PrintDateTime, GroupID, Account, Color, Pages) VALUES ('2024/01/05', 3, 'u3', 2, 7)");

			// Deleting group 2 removes its subtree. Group 3 still has printed data, so it and its
			// ancestor 2 are only flagged Flag_Del = 1, while group 4 is removed outright.
			// Accounts, limits, group limits and relations of all three go; group 5 is untouched.
			Call("prdDeleteGroup", 2);
			Assert.Equal(2, Count("T_Group", "ID IN (2, 3) AND Flag_Del = 1"));
			Assert.Equal(0, Count("T_Group", "ID = 4"));
			foreach (string t in new[] { "T_Account", "T_Limit" })
				Assert.Equal(0, Count(t, "GroupID IN (2, 3, 4)"));
			Assert.Equal(0, Count("T_GroupLimit", "ID IN (2, 3, 4)"));
			Assert.Equal(0, Count("T_Group_Relation", "New_ID IN (2, 3, 4)"));
			Assert.Equal(1, Count("T_Account", "GroupID = 5"));

			// Printed data gone (FrmOption's delete): 3 goes, 2 stays while a sub-manager holds it.
			TestDb.Exec("UPDATE T_Group SET SubManagerBak = 'sm1' WHERE ID = 2");
			// This range includes group 3's 2024/01/05 row, leaving group 3 with no printed data.
			TestDb.Exec("DELETE FROM T_PrintedData WHERE PrintDateTime >= '2024/1/1' AND PrintDateTime<= '2024/1/31'");
			// With nothing referring to it, flagged group 3 is removed. Group 2 stays because
			// SubManagerBak is set.
			Call("prdDeleteGroup_SubManagerBak", null);
			Assert.Equal(0, Count("T_Group", "ID = 3"));
			Assert.Equal(1, Count("T_Group", "ID = 2"));
			TestDb.Exec("Update T_Group  set SubmanagerBak = NULL where SubManagerBak in ('sm1')");	// LongProcess.cs:204
			// SubManagerBak is now NULL, so the same call removes group 2.
			Call("prdDeleteGroup_SubManagerBak", null);
			Assert.Equal(0, Count("T_Group", "ID = 2"));

			// User update marked 5 deleted: its account and limit go, and so does the group.
			TestDb.Exec("UPDATE T_Group SET Flag_Del = 1 WHERE ID = 5");
			Call("prdDeleteGroup_UserUpd", 5);
			Assert.Equal(0, Count("T_Group", "ID = 5"));
			Assert.Equal(0, Count("T_Account", "GroupID = 5"));
			Assert.Equal(0, Count("T_Limit", "GroupID = 5"));
			// Seed group 1 survives every procedure.
			Assert.Equal(1, Count("T_Group", "ID = 1"));
		}

		[Fact]
		public void PrintedData_IsCountedSinceTheAccountsCountStart()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_Account");
			TestDb.Exec("DELETE FROM T_PrintedData");
			TestDb.Exec("INSERT T_Account(GroupID, Account, Domain, Name, Flag_Del, Dtime_Update) VALUES(1, 'taro', 'ad', 'Taro',0, '2024/02/01 00:00:00')");
			TestDb.Exec("INSERT INTO T_PrintedData (PrintDateTime, GroupID, Account, Color, Pages) VALUES ('2024/01/31', 1, 'taro', 2, 100)");
			TestDb.Exec("INSERT INTO T_PrintedData (PrintDateTime, GroupID, Account, Color, Pages) VALUES ('2024/02/02', 1, 'taro', 2, 5)");
			TestDb.Exec("INSERT INTO T_PrintedData (PrintDateTime, GroupID, Account, Color, Pages) VALUES ('2024/02/03', 1, 'taro', 1, 7)");
			// Taro's count starts at Dtime_Update 2024/02/01, so the 100 pages of 01/31 are left
			// out. The Color 2 row (5 pages) goes to Pages_Clr and the Color 1 row (7 pages) to
			// Pages_mono.
			Call("prdUpdatePrintedData", null);
			DataRow a = TestDb.Query("select Pages_mono,Pages_Clr from T_Account where Account = 'taro'").Rows[0];
			Assert.Equal(5, (int)a["Pages_Clr"]);
			Assert.Equal(7, (int)a["Pages_mono"]);
		}

		[Fact]
		public void NextReset_MovesAPassedDateOnByWholePeriods()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_GroupLimit WHERE ID IN (7, 8, 9)");
			DateTime now = DateTime.Now;
			// week is 10 days ago at 23:00, month is three months ago at 23:00, and later is 3
			// days ahead.
			DateTime week = now.AddDays(-10).Date.AddHours(23), month = now.AddMonths(-3).Date.AddHours(23), later = now.AddDays(3);
			string f = "yyyy/MM/dd HH:mm:ss";
			// FrmLimitSet.4.cs:613 inserts, then SetGroupLimit (FrmLimitSet.3.cs:450) sets the schedule
			foreach (int id in new[] { 7, 8, 9 })
				TestDb.Exec(" INSERT INTO T_GroupLimit(id, Flag_Limit, Account_Pages_Clr, Account_Pages_Mono, Pages_File, Flag_Print, UpdateType, Update_Time, Update_Week, Update_Month, Update_Day, Dtime_Update) VALUES(" + id + ",1,20,20,20,1,2,23,1,1,1,GetDate())");
			// The database itself must change the date just written. ID 7, set 10 days in the
			// past, reads back 14 days later, which is 4 days ahead. ID 8, set three months back,
			// reads back 4 months later, which is one month ahead. ID 9 already lies in the future
			// and stays as written.
			TestDb.Exec("UPDATE T_GroupLimit SET UpdateType = " + (0x40 | 0) + ", Update_Time = 23, NextReset_DateTime = '" + week.ToString(f) + "', Dtime_Update = GetDate()  FROM T_GroupLimit WHERE T_GroupLimit.ID = 7");
			TestDb.Exec("UPDATE T_GroupLimit SET UpdateType = " + (0x80 | 1) + ", Update_Time = 23, NextReset_DateTime = '" + month.ToString(f) + "', Dtime_Update = GetDate()  FROM T_GroupLimit WHERE T_GroupLimit.ID = 8");
			TestDb.Exec("UPDATE T_GroupLimit SET UpdateType = " + (0xC0 | 0) + ", Update_Time = 23, NextReset_DateTime = '" + later.ToString(f) + "', Dtime_Update = GetDate()  FROM T_GroupLimit WHERE T_GroupLimit.ID = 9");
			Assert.Equal(week.AddDays(14), Convert.ToDateTime(Scalar("SELECT NextReset_DateTime FROM T_GroupLimit WHERE ID = 7")));
			Assert.Equal(month.AddMonths(4), Convert.ToDateTime(Scalar("SELECT NextReset_DateTime FROM T_GroupLimit WHERE ID = 8")));
			// Compared as formatted strings because later carries fractions of a second, which the
			// written text drops.
			Assert.Equal(later.ToString(f), Convert.ToDateTime(Scalar("SELECT NextReset_DateTime FROM T_GroupLimit WHERE ID = 9")).ToString(f));
		}
	}
}
