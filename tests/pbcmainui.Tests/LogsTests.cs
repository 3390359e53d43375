/*
 * Tests the print-log views of the main window by calling private handlers and reading designer
 * fields through reflection, against a database shared by the "db" collection, so these tests do
 * not run in parallel with each other. Helpers seed groups, accounts and log rows and drive the
 * search dialog. The tests check the schedule rows written, the pipe requests sent to the server,
 * history clearing, search labels, CSV export, keyset paging, deletion by period and the condition
 * text built by FrmSetCondition. Some checks rely on static state of FrmMain, namely the saved
 * condition and the page's ID bounds, so their order inside a test matters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using TORTELIO.PrintBarrier.comm;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>Print logs: collection schedule, collect now, history, search, CSV export, delete.</summary>
	[Collection("db")]
	public class LogsTests
	{
		/// <summary>
		/// Covers public and non-public, instance and static members, so the helpers reach designer
		/// fields and private event handlers alike.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// GetField returns null for a name that does not exist, so a misspelt field name ends in a
		/// NullReferenceException instead of a silent default.
		/// </summary>
		static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
		static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
		/// <summary>
		/// Calls an event handler with a null sender and empty arguments, which is how a button
		/// click without a real source is simulated.
		/// </summary>
		static void Handler(object o, string name) { Call(o, name, null, EventArgs.Empty); }

		/// <summary>
		/// Returns what TestDb.Answer gathers while the action runs; the tests compare it with
		/// message texts from resources or with dialog form type names.
		/// </summary>
		static List<string> Answer(DialogResult result, Action action, Action<Form> look = null) { return TestDb.Answer(result, action, look); }

		/// <summary>The main window showing right-hand view n (and left panel left), as the menus do.</summary>
		static FrmMain Main(int left, int right)
		{
			TestDb.Connect();
			// The option row is inserted only when T_Option is empty, so repeated runs keep a
			// single row.
			if (TestDb.Query("SELECT * FROM T_Option").Rows.Count == 0)
				TestDb.Exec(CAccessDB.GerStrInsertOption());
			FrmMain main = new FrmMain();
			// The left and right numbers pick the navigation pane and the view: (1, 7) shows the
			// collection schedule, (2, 4) the log list, (1, 6) log deletion.
			main.SetLeftNav(left);
			main.SetRightNav(right);
			return main;
		}

		static void Log(int group, string account, string printed, string printer, string title, int plural = 0, int no = 0)
		{
			// Every row shares the fixed columns (all 4, pages 3, out 2, duplex 1, driver Drv on
			// LPT1:, PrintBarrier flag 1), so only group, account, print time, printer, title and
			// the multi-document fields vary between rows.
			TestDb.Exec(string.Format("INSERT INTO T_PrintLog (GroupID, Account, Domain, PrintDateTime, InputDateTime, JobTitle, JobTitle_No, JobTitlePlural, AllPages, Pages, OutPages, Duplex, Printer, PrinterDriver, PrinterPort, ComputerName, IP, MAC, CompanyName, PostName, Flag_Stamp_Off, Flag_PrintBarrier) " +
				"VALUES ({0}, '{1}', 'EX', '{2}', '2026-05-01 08:00:00', '{3}', {4}, {5}, 4, 3, 2, 1, '{6}', 'Drv', 'LPT1:', 'PC1', '10.0.0.9', '00-11-22-33-44-55', '会社', '部署', 0, 1)",
				group, account, printed, title, no, plural, printer));
		}

		/// <summary>Groups 営業 (11, accounts taro, hanako) and 開発 (12), and logs of which r1 and r7 match the search below.</summary>
		static void SeedLogs()
		{
			TestDb.Connect();
			// Clears all logs and job titles and the two groups' rows, so the counts asserted
			// later do not depend on what earlier tests left behind.
			TestDb.Exec("DELETE FROM T_PrintLog");
			TestDb.Exec("DELETE FROM T_JobTitle");
			TestDb.Exec("DELETE FROM T_Group WHERE ID IN (11, 12)");
			TestDb.Exec("DELETE FROM T_Account WHERE GroupID IN (11, 12)");
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID) VALUES (11, '営業', 0, 2, '090001')");
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID) VALUES (12, '開発', 0, 2, '090002')");
			TestDb.Exec("INSERT INTO T_Account (GroupID, Account, Domain, Name) VALUES (11, 'taro', 'EX', '太郎')");
			TestDb.Exec("INSERT INTO T_Account (GroupID, Account, Domain, Name) VALUES (11, 'hanako', 'EX', '花子')");
			// Only this row and the multi-document row match the search. The next five each fail
			// exactly one condition: the hours, the month, the printer, the keyword and the
			// account, in that order.
			Log(11, "taro", "2026-03-10 10:00:00", "PrinterA", "見積書 2026");
			Log(11, "taro", "2026-03-10 20:00:00", "PrinterA", "見積書 夜");
			Log(11, "taro", "2026-04-10 10:00:00", "PrinterA", "見積書 四月");
			Log(11, "taro", "2026-03-11 10:00:00", "PrinterB", "見積書 B");
			Log(11, "taro", "2026-03-12 10:00:00", "PrinterA", "請求書");
			Log(11, "hanako", "2026-03-10 10:00:00", "PrinterA", "見積書 花子");
			// The lower-case printer name still matches. The row's own title lacks the keyword,
			// but JobTitle_No 77 with plural 1 points at the T_JobTitle rows below, and one of
			// them contains it.
			Log(11, "taro", "2026-03-13 11:30:00", "printera", "複数", 1, 77);
			TestDb.Exec("INSERT INTO T_JobTitle (JobTitle_No, JobTitle) VALUES (77, '文書1')");
			TestDb.Exec("INSERT INTO T_JobTitle (JobTitle_No, JobTitle) VALUES (77, '文書2 見積')");
		}

		/// <summary>Searches 営業/taro, March 2026, 09:00-17:00, printer "printera", keyword 見積 through the dialog.</summary>
		static CtlDispLog Search(FrmMain main, string timeStart, out List<string> dialogs)
		{
			CtlDispLog disp = F<CtlDispLog>(main, "ctlDispLog");
			Handler(disp, "CtlDispLog_Load");
			Assert.NotEqual(IntPtr.Zero, F<DataGrid>(disp, "grdLog").Handle);	// the list is on screen while searching
			FrmSetCondition frm = new FrmSetCondition(disp);
			Handler(frm, "FrmSetCondition_Load");
			CGroupTree tree = F<CGroupTree>(frm, "treGroup");
			TreeNode node = tree.tvwGroup.Nodes.Cast<TreeNode>().Single(n => n.Text == "営業");
			// Selecting the group goes through the form's private handler with a real
			// TreeViewEventArgs, as a click in the tree would.
			Call(frm, "treGroup_AfterSelectEventHandler", tree.tvwGroup, new TreeViewEventArgs(node));
			F<ComboBox>(frm, "cmbAcount").Text = "taro";
			// The options button opens the extra conditions. Without it the date check is ignored
			// (see SetQueryString_Conditions), so the month filter would not apply.
			Handler(frm, "btnOption_Click");
			F<CheckBox>(frm, "chkDate").Checked = true;
			F<RadioButton>(frm, "rdoBetween").Checked = true;
			// From and To are set in reverse order; the date label checked later shows that the
			// range is put back in order.
			F<DateTimePicker>(frm, "dtpDayFrom").Value = new DateTime(2026, 3, 31);
			F<DateTimePicker>(frm, "dtpDayTo").Value = new DateTime(2026, 3, 1);
			F<CheckBox>(frm, "chkTime").Checked = true;
			// The start time is a parameter so that one test can see the format check refuse
			// "9:00" before any query runs.
			F<TextBox>(frm, "timeStart").Text = timeStart;
			F<TextBox>(frm, "timeEnd").Text = "17:00:00";
			F<CheckBox>(frm, "chkPrinter").Checked = true;
			F<TextBox>(frm, "txtPrinter").Text = "printera";
			F<CheckBox>(frm, "chkDocument").Checked = true;
			F<TextBox>(frm, "txtKey").Text = "見積";
			// OK answers every dialog the search raises, and their texts or type names come back
			// through dialogs.
			dialogs = Answer(DialogResult.OK, () => Handler(frm, "btnSearch_Click"));
			return disp;
		}

		[Fact]
		public void CollectionSchedule_AddEditDeleteAndSwitch()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_LogSchedule");
			TestDb.Exec("DELETE FROM T_LogScheduleOther");
			TestDb.Exec("DELETE FROM T_SubManager WHERE Name IN ('SubA', 'SubB')");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('SubA', 'pc-a', '10.0.0.1')");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('SubB', 'pc-b', '10.0.0.2')");
			FrmMain main = Main(1, 7);
			CtlColLogSch ctl = F<CtlColLogSch>(main, "ctlColLogSch");
			// Load plus the first timer tick fill the sub-manager list and the grid, as happens
			// when the view is shown.
			Handler(ctl, "CtlColLogSch_Load");
			Handler(ctl, "timLoad_Tick");
			TextBox name = F<TextBox>(ctl, "txtSchedule");
			Button add = F<Button>(ctl, "btnSchAdd");
			ListBox src = F<ListBox>(ctl, "lstSrcSub");
			Assert.NotEqual(IntPtr.Zero, F<DataGrid>(ctl, "grdSchedule").Handle);		// the grid selects rows of a shown window

			// A name of only a space counts as empty, so Add stays disabled.
			name.Text = " ";
			Assert.False(add.Enabled);					// an empty name is refused
			name.Text = "daily";
			F<RadioButton>(ctl, "rdoDay").Checked = true;
			// The time index is the hour: index 3 is stored as CollectTime 3, and index 22 later
			// shows as 22:00 in the grid text.
			F<ComboBox>(ctl, "cmbTime").SelectedIndex = 3;
			Handler(ctl, "btnSchAdd_Click");
			name.Text = "weekly";
			F<RadioButton>(ctl, "rdoWeek").Checked = true;
			F<ComboBox>(ctl, "cmbWeekDay").SelectedIndex = 2;
			F<ComboBox>(ctl, "cmbTime").SelectedIndex = 22;
			// With "other sub-managers" chosen, Add stays disabled until at least one name is
			// moved to the chosen list.
			F<RadioButton>(ctl, "rdoOther").Checked = true;
			Assert.False(add.Enabled);					// chosen sub-managers, none chosen yet
			src.SelectedIndex = src.Items.IndexOf("SubB");
			Handler(ctl, "btnAdd_Click");
			Handler(ctl, "btnSchAdd_Click");
			DataTable sch = TestDb.Query("SELECT Name, Flag_All, CollectType, CollectTime, CollectWeek FROM T_LogSchedule ORDER BY Name");
			// Only weekly rows (CollectType 2) take five columns, the fifth being the weekday. For
			// example, daily gives daily|1|1|3: Flag_All 1, type 1, hour 3.
			Assert.Equal(new[] { "daily|1|1|3", "weekly|2|2|22|2" }, sch.Rows.Cast<DataRow>().Select(r =>
				string.Join("|", r.ItemArray.Take(r[2].ToString() == "2" ? 5 : 4))));
			Assert.Equal("SubB", TestDb.Query("SELECT LogSubManager FROM T_LogScheduleOther WHERE Name = 'weekly'").Rows.Cast<DataRow>().Single()[0]);
			DataTable grid = F<DataTable>(ctl, "dtSchedule");
			Assert.Equal("毎週火曜日 22:00 SubBのログを収集", grid.Rows[1][1]);

			// edit: the weekly one collects from all sub-managers at 05:00
			F<DataGrid>(ctl, "grdSchedule").CurrentRowIndex = 1;
			// ScheduleReCalled loads the current grid row back into the controls, including the
			// chosen sub-managers list.
			Call(ctl, "ScheduleReCalled");
			Assert.Equal(new object[] { "SubB" }, F<ListBox>(ctl, "lstDstSub").Items.Cast<object>());
			F<RadioButton>(ctl, "rdoAll").Checked = true;
			F<ComboBox>(ctl, "cmbTime").SelectedIndex = 5;
			// Saving under an existing name updates that row; switching it to all sub-managers
			// sets Flag_All to 1 and removes its T_LogScheduleOther rows.
			Handler(ctl, "btnSchAdd_Click");
			Assert.Equal("2|5|1", string.Join("|", TestDb.Query("SELECT CollectType, CollectTime, Flag_All FROM T_LogSchedule WHERE Name = 'weekly'").Rows[0].ItemArray));
			Assert.Empty(TestDb.Query("SELECT * FROM T_LogScheduleOther").Rows);

			// delete after the confirmation
			F<DataGrid>(ctl, "grdSchedule").CurrentRowIndex = 0;
			// Row 0 of the grid is the daily schedule; after the confirmation text is checked,
			// only the weekly one is left.
			List<string> seen = Answer(DialogResult.OK, () => Handler(ctl, "btnSchDel_Click"));
			Assert.Equal(new[] { Common.GetResourceString("MES_LOGSCH_DEL") }, seen);
			Assert.Equal(new object[] { "weekly" }, TestDb.Query("SELECT Name FROM T_LogSchedule").Rows.Cast<DataRow>().Select(r => r[0]));

			// schedules off / on
			F<CheckBox>(ctl, "chkScheduleSet").Checked = false;
			// The check box writes to T_Option at once, without a save button: 2 when off, 1 when
			// on.
			Assert.Equal("2", TestDb.Query("SELECT Flag_LogScheduleUse FROM T_Option").Rows[0][0].ToString());
			F<CheckBox>(ctl, "chkScheduleSet").Checked = true;
			Assert.Equal("1", TestDb.Query("SELECT Flag_LogScheduleUse FROM T_Option").Rows[0][0].ToString());
		}

		[Fact]
		public void CollectNow_AsksTheServer()
		{
			// SystemRoot points at a temp folder, so the request file is written where the test
			// can read it back afterwards.
			string root = Path.Combine(Path.GetTempPath(), "pbclogs-root");
			Directory.CreateDirectory(Path.Combine(root, "TEMP"));
			Environment.SetEnvironmentVariable("SystemRoot", root);
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_SubManager WHERE Name = 'SubA東京'");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('SubA東京', 'pc-a', '10.0.0.1')");
			FrmMain main = Main(1, 7);
			CtlColLogSch ctl = F<CtlColLogSch>(main, "ctlColLogSch");
			Handler(ctl, "CtlColLogSch_Load");
			Handler(ctl, "timLoad_Tick");
			// Only the server log lines appended after the current line count are compared, so
			// earlier runs do not disturb the check.
			string log = "/tmp/pbcsrv/server.log";
			int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;

			// Each collect request raises no dialog: first for all sub-managers, then for the one
			// moved to the chosen list.
			Assert.Empty(Answer(DialogResult.OK, () => Handler(ctl, "btnCollect_Click")));
			F<RadioButton>(ctl, "rdoOther").Checked = true;
			F<ListBox>(ctl, "lstSrcSub").SelectedIndex = F<ListBox>(ctl, "lstSrcSub").Items.IndexOf("SubA東京");
			Handler(ctl, "btnAdd_Click");
			Assert.Empty(Answer(DialogResult.OK, () => Handler(ctl, "btnCollect_Click")));

			// Substring(20) drops the first 20 characters of each log line before matching the
			// PIPE entries, in the order they were sent.
			Assert.Equal(new[] { "PIPE COLLECTLOG_ALL OK", "PIPE COLLECTLOG OK" },
				File.ReadAllLines(log).Skip(before).Select(l => l.Substring(20)).Where(l => l.StartsWith("PIPE")));
			// the name in the system code page (UTF-8 here), a 0xFF byte, the IP
			Assert.Equal(Encoding.Default.GetBytes("SubA東京").Concat(new byte[] { 0xff }).Concat(Encoding.Default.GetBytes("10.0.0.1\n")),
				File.ReadAllBytes(Path.Combine(root, "TEMP", "pbcUI2Sv.tmp")));
		}

		[Fact]
		public void CollectionHistory_ReadAndClear()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_History");
			TestDb.Exec("INSERT INTO T_History (Type, Content) VALUES (1, '2026/05/02 SubB 収集')");
			TestDb.Exec("INSERT INTO T_History (Type, Content) VALUES (1, '2026/05/01 SubA 収集')");
			TestDb.Exec("INSERT INTO T_History (Type, Content) VALUES (2, 'other')");
			FrmMain main = Main(1, 5);
			CtlColLogHis ctl = F<CtlColLogHis>(main, "ctlColLogHis");
			// The timer tick loads only type 1 history rows, and they are expected in the reverse
			// of their insert order.
			Handler(ctl, "timLoad_Tick");
			DataTable dt = F<DataTable>(ctl, "dt");
			Assert.Equal(new object[] { "2026/05/01 SubA 収集", "2026/05/02 SubB 収集" }, dt.Rows.Cast<DataRow>().Select(r => r[0]));
			Handler(ctl, "grdLogColHis_CurrentCellChanged");	// walks the grid's rows: the grid holds the table's rows

			// After the confirmation, type 1 rows are deleted from the database, and the grid's
			// table is left with a single empty row.
			List<string> seen = Answer(DialogResult.OK, () => Handler(ctl, "menuItemDel_Click"));
			Assert.Equal(new[] { Common.GetResourceString("MES_LOGCOL_DELHIS") }, seen);
			Assert.Equal(new object[] { "" }, dt.Rows.Cast<DataRow>().Select(r => r[0]));
			// The cell-change handler runs again on the one-row table; the type 2 row remains in
			// T_History.
			Handler(ctl, "grdLogColHis_CurrentCellChanged");
			Assert.Equal(new object[] { "other" }, TestDb.Query("SELECT Content FROM T_History").Rows.Cast<DataRow>().Select(r => r[0]));
		}

		[Fact]
		public void LogSearch_ConditionsLabelsAndMultiDocumentRow()
		{
			SeedLogs();
			FrmMain main = Main(2, 4);
			List<string> dialogs;
			Search(main, "9:00", out dialogs);			// a bad time is refused before the confirmation
			Assert.Equal(new[] { Common.GetResourceString("MES_PBV3_LOGDSP_TIMEERR") }, dialogs);

			CtlDispLog disp = Search(main, "09:00:00", out dialogs);
			Assert.Equal(new[] { "FrmConfirmQuery" }, dialogs);
			DataTable dt = F<DataTable>(disp, "dt");
			// Ordering the strings makes the check independent of row order. The plural column
			// reads あり only for the multi-document row.
			Assert.Equal(new[] { "2026/03/10 10:00:00|見積書 2026|なし", "2026/03/13 11:30:00|複数|あり" },
				dt.Rows.Cast<DataRow>().Select(r => r["LogDate"] + "|" + r["LogJobTitle"] + "|" + r["columnStyleJobTitlePlural"]).OrderBy(s => s));
			// The date label shows the range in order even though From was set later than To in
			// the dialog.
			Assert.Equal("営業|taro|2026/03/01～2026/03/31|09:00:00～17:00:00|printera|見積",
				string.Join("|", main.lblGroup.Text, main.lblAccount.Text, main.lblDate.Text, main.lblTime.Text, main.lblPrinter.Text, main.lblKeyWord.Text));

			// double-click the multi-document row: its document names
			DataGrid grid = F<DataGrid>(disp, "grdLog");
			grid.CurrentRowIndex = dt.Rows.IndexOf(dt.Rows.Cast<DataRow>().Single(r => (string)r["LogJobTitle"] == "複数"));
			Assert.Equal("複数", dt.Rows[grid.CurrentRowIndex]["LogJobTitle"]);
			List<string> docs = new List<string>();
			// Cancel closes the job-titles form; the look callback reads its list before that, so
			// docs holds the titles stored under number 77.
			Answer(DialogResult.Cancel, () => Handler(disp, "grdLog_DoubleClick"), f => docs.AddRange(F<ListBox>(f, "lstJobTitle").Items.Cast<string>()));
			Assert.Equal(new[] { "文書1", "文書2 見積" }, docs.OrderBy(s => s));
		}

		[Fact]
		public void LogCsvExport_WritesTheSearchResult()
		{
			SeedLogs();
			FrmMain main = Main(2, 4);
			List<string> dialogs;
			Search(main, "09:00:00", out dialogs);
			string file = Path.Combine(Path.GetTempPath(), "pbclogs-export.csv");
			FrmLogCsvExport exp = new FrmLogCsvExport();
			// ExportCSV writes the rows of the last search and returns their count: 2 rows, which
			// with the header gives 3 lines.
			Assert.Equal(2, Call(exp, "ExportCSV", file));
			string[] lines = File.ReadAllLines(file, Encoding.Default);
			Assert.Equal(3, lines.Length);
			Assert.StartsWith("印刷日時,グループ名,アカウント名,", lines[0]);
			// Every field is quoted. Duplex 1 prints as 両面, and the two flag columns come from
			// resource strings.
			Assert.Equal("\"2026/03/10 10:00:00\",\"営業\",\"taro\",\"太郎\",\"会社\",\"部署\",\"見積書 2026\",\"4\",\"3\",\"2\",\"両面\",\"PC1\",\"10.0.0.9\",\"00-11-22-33-44-55\",\"PrinterA\",\"Drv\",\"LPT1:\",\"2026/05/01 08:00:00\",\"" +
				Common.GetResourceString("IDS_PB3LUP_LOGFPB_ARI") + "\",\"" + Common.GetResourceString("IDS_PB3LUP_LOGCSVEXP_NASI") + "\",\"なし\"", lines[1]);
			Assert.Contains("\"複数\"", lines[2]);
		}

		[Fact]
		public void LogPaging_KeysetBoundsAndExportOfAllPages()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_PrintLog");
			TestDb.Exec("DELETE FROM T_JobTitle");
			// 250 logs titled 001 to 250 in insert order, so the lowest and highest titles on a
			// page show which ID range it covers.
			for (int i = 1; i <= 250; i++)
				Log(13, "pg", "2026-02-01 10:00:00", "P", i.ToString("D3"));
			FrmMain main = Main(2, 4);
			CtlDispLog disp = F<CtlDispLog>(main, "ctlDispLog");
			Handler(disp, "CtlDispLog_Load");
			DataTable dt = F<DataTable>(disp, "dt");
			ToolBar bar = F<ToolBar>(disp, "tlbNavigator");
			Func<string> page = () => dt.Rows.Cast<DataRow>().Min(r => (string)r["LogJobTitle"]) + "-" + dt.Rows.Cast<DataRow>().Max(r => (string)r["LogJobTitle"]);
			Func<int, List<string>> click = b => Answer(DialogResult.OK, () => Call(disp, "tlbNavigator_ButtonClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[b])));

			// SetCondition returns the first page's row count; a page holds 100 rows, so 100 of
			// the 250.
			Assert.Equal(100, disp.SetCondition(" AND P.Account='pg'"));
			Assert.Equal("001-100", page());
			// Button 2 is next, 3 last and 1 previous. From 201-250, "last" gives 151-250, the
			// final 100 rows rather than the same 50, and "previous" then steps back 100 to
			// 051-150.
			click(2);
			Assert.Equal("101-200", page());
			click(2);
			Assert.Equal("201-250", page());
			Assert.Equal(new[] { Common.GetResourceString("MES_LOGVIEW_FIND_NEXT_NOT") }, click(2));	// nothing after the last row
			Assert.Equal("201-250", page());
			click(3);
			Assert.Equal("151-250", page());
			click(1);
			Assert.Equal("051-150", page());
			click(1);
			Assert.Equal("001-100", page());				// fewer than a page left before: the first page
			// nMinID and nMaxID are the keyset bounds of the page on screen; the first page spans
			// 100 consecutive IDs.
			Assert.Equal(100UL, FrmMain.nMaxID - FrmMain.nMinID + 1);

			// ExportCSV reads the condition from this static field, not from the view, so it is
			// set by hand here.
			FrmMain.strSqlCondition = " AND P.Account='pg'";		// as FrmSetCondition keeps it
			FrmLogCsvExport exp = new FrmLogCsvExport();
			string file = Path.Combine(Path.GetTempPath(), "pbclogs-all.csv");
			// By default all 250 matching rows are exported, giving 251 lines with the header;
			// choosing rdoPage limits the export to the 100 rows on screen.
			Assert.Equal(250, Call(exp, "ExportCSV", file));
			Assert.Equal(251, File.ReadAllLines(file, Encoding.Default).Length);
			F<RadioButton>(exp, "rdoPage").Checked = true;
			Assert.Equal(100, Call(exp, "ExportCSV", file));
		}

		[Fact]
		public void DeleteLogs_OnlyThePeriodGoes_AndAutoDeleteIsKept()
		{
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_PrintLog");
			TestDb.Exec("DELETE FROM T_JobTitle");
			TestDb.Exec("DELETE FROM T_LogAutoDel");
			// Rows sit just around the day edges. Only d6 and d7, dated within the chosen From/To
			// days, are deleted, which shows that the time of day in the pickers is ignored.
			Log(11, "a", "2026-01-05 23:59:59", "P", "d5");
			Log(11, "a", "2026-01-06 00:00:00", "P", "d6", 1, 6);
			Log(11, "a", "2026-01-07 23:00:00", "P", "d7");
			Log(11, "a", "2026-01-08 00:00:00", "P", "d8", 1, 8);
			TestDb.Exec("INSERT INTO T_JobTitle (JobTitle_No, JobTitle) VALUES (6, 'x6')");
			TestDb.Exec("INSERT INTO T_JobTitle (JobTitle_No, JobTitle) VALUES (8, 'x8')");
			FrmMain main = Main(1, 6);
			CtlDelLog ctl = F<CtlDelLog>(main, "ctlDelLog");
			Handler(ctl, "CtlDelLog_Load");
			F<DateTimePicker>(ctl, "dtpFrom").Value = new DateTime(2026, 1, 7, 15, 0, 0);
			F<DateTimePicker>(ctl, "dtpTo").Value = new DateTime(2026, 1, 6, 9, 0, 0);
			// From later than To is refused with a message before any delete confirmation.
			Assert.Equal(new[] { Common.GetResourceString("MES_RPTDATA_DATETIE_ERR") }, Answer(DialogResult.OK, () => Handler(ctl, "btnDelete_Click")));
			F<DateTimePicker>(ctl, "dtpFrom").Value = new DateTime(2026, 1, 6, 15, 0, 0);
			F<DateTimePicker>(ctl, "dtpTo").Value = new DateTime(2026, 1, 7, 9, 0, 0);
			Assert.Equal(new[] { Common.GetResourceString("MES_LOGDEL_DEL"), Common.GetResourceString("MES_LOGDEL_DELOK") },
				Answer(DialogResult.OK, () => Handler(ctl, "btnDelete_Click")));
			Assert.Equal(new object[] { "d5", "d8" }, TestDb.Query("SELECT JobTitle FROM T_PrintLog ORDER BY ID").Rows.Cast<DataRow>().Select(r => r[0]));
			// The job-title row of the deleted multi-document log (x6) goes with it, and x8 stays
			// with d8.
			Assert.Equal(new object[] { "x8" }, TestDb.Query("SELECT JobTitle FROM T_JobTitle").Rows.Cast<DataRow>().Select(r => r[0]));

			// auto-delete: changed settings are saved when the view closes, and read back
			F<CheckBox>(ctl, "chkAutoDel").Checked = true;
			F<NumericUpDown>(ctl, "nudKeepMonth").Value = 6;
			// Reading IsClosable is what stores the changed auto-delete settings here; the row is
			// checked right after it.
			Assert.True(ctl.IsClosable);
			Assert.Equal("1|6", string.Join("|", TestDb.Query("SELECT Flag_AutoDel, KeepMonth FROM T_LogAutoDel").Rows.Cast<DataRow>().Single().ItemArray));
			CtlDelLog again = F<CtlDelLog>(Main(1, 6), "ctlDelLog");
			Handler(again, "CtlDelLog_Load");
			Assert.True(F<CheckBox>(again, "chkAutoDel").Checked);
			Assert.Equal(6m, F<NumericUpDown>(again, "nudKeepMonth").Value);
		}

		/// <summary>FrmSetCondition.SetQueryString: each condition kind, the option gate and the reversed time range.</summary>
		[Fact]
		public void SetQueryString_Conditions()
		{
			// Built with no owner, because SetQueryString is called directly and no log list is
			// involved.
			FrmSetCondition frm = new FrmSetCondition(null);
			Func<string> q = () => (string)Call(frm, "SetQueryString");
			FieldInfo nodeField = typeof(FrmSetCondition).GetField("curTreeNodeInfo", Any);
			// The tree-node info is created by reflection with ID 5 and ReportID 000001; that
			// ReportID is the prefix the LIKE below matches for the group and its sub-groups.
			object node = Activator.CreateInstance(nodeField.FieldType);
			node.GetType().GetField("ID").SetValue(node, 5);
			node.GetType().GetField("ReportID").SetValue(node, "000001");
			nodeField.SetValue(frm, node);

			// group without an account: the group and its sub-groups; options closed: date ignored; PDF excluded
			F<CheckBox>(frm, "chkDate").Checked = true;
			// With the options closed, the checked date adds nothing. The condition keeps
			// undeleted groups, the ReportID prefix and, with chkPDF off, excludes the
			// PrintBarrier printer.
			Assert.Equal("  AND G.Flag_Del=0  AND G.ReportID LIKE '000001%'  AND  LOWER(P.Printer) <> 'printbarrier'", q());

			Handler(frm, "btnOption_Click");
			string today = DateTime.Today.ToString("yyyy-MM-dd"), tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
			F<NumericUpDown>(frm, "txtMonth").Value = 2;
			// The month period runs from today minus the months up to tomorrow, so prints made
			// today are included; here the period is 2 months.
			Assert.Contains("P.PrintDateTime between '" + DateTime.Today.AddMonths(-2).ToString("yyyy-MM-dd") + "' AND '" + tomorrow + "'", q());
			F<RadioButton>(frm, "rdoDay").Checked = true;
			F<NumericUpDown>(frm, "txtDay").Value = 10;
			Assert.Contains("between '" + DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") + "' AND '" + tomorrow + "'", q());
			F<CheckBox>(frm, "chkDate").Checked = false;

			// the time range is taken in order whichever box holds the earlier time
			F<CheckBox>(frm, "chkTime").Checked = true;
			F<TextBox>(frm, "timeStart").Text = "18:00:00";
			F<TextBox>(frm, "timeEnd").Text = "06:00:00";
			// Start 18:00 and end 06:00 are swapped to 06:00..18:00, not treated as a range that
			// passes midnight.
			Assert.Contains("AND Convert(char(8), P.PrintDateTime, 108)>='06:00:00' AND Convert(char(8), P.PrintDateTime, 108)<='18:00:00' ", q());
			F<CheckBox>(frm, "chkTime").Checked = false;

			F<CheckBox>(frm, "chkPage").Checked = true;
			F<NumericUpDown>(frm, "txtPageNum").Value = 7;
			// Index 1 of cmbPage means "at most", giving Pages <= 7.
			F<ComboBox>(frm, "cmbPage").SelectedIndex = 1;
			Assert.Contains(" AND P.Pages <= 7 ", q());
			F<CheckBox>(frm, "chkPage").Checked = false;

			// keywords: any word, in the log's or the job's titles; case-sensitive on request
			F<CheckBox>(frm, "chkDocument").Checked = true;
			F<TextBox>(frm, "txtKey").Text = "ab  O'k";
			// Words are split on spaces and the empty ones dropped; each is upper-cased, its quote
			// doubled, and matched against both the log title (P) and the job titles (J).
			Assert.Contains(" AND (  UPPER(P.JobTitle) LIKE '%AB%'  OR UPPER(P.JobTitle) LIKE '%O''K%'  OR UPPER(J.JobTitle) LIKE '%AB%'  OR UPPER(J.JobTitle) LIKE '%O''K%' ) ", q());
			F<CheckBox>(frm, "chkDocCase").Checked = true;
			// The case-sensitive choice drops UPPER and uses a case-sensitive collation, so the
			// words keep their case.
			Assert.Contains("P.JobTitle collate Japanese_CS_AS_WS LIKE '%ab%'", q());
			F<CheckBox>(frm, "chkDocument").Checked = false;

			// Each entry gives the check/text suffix, the name of the case check box, and the
			// column the condition tests.
			string[][] texts = {
				new[] { "User", "CaseUser", "A.Name" }, new[] { "Company", "CompanyCase", "P.CompanyName" }, new[] { "PostName", "PostCase", "P.PostName" },
				new[] { "Machine", "MachineCase", "P.ComputerName" }, new[] { "IP", "IPCase", "P.IP" }, new[] { "Mac", "MacCase", "P.Mac" },
				new[] { "Printer", "PrinterCase", "P.Printer" }, new[] { "PrinterDriver", "PrinterDriverCase", "P.PrinterDriver" }, new[] { "PrinterPort", "PrinterPortCase", "P.PrinterPort" } };
			foreach (string[] t in texts)
			{
				F<CheckBox>(frm, "chk" + t[0]).Checked = true;
				// " x " becomes %X%, which shows the text is trimmed before it goes into LIKE.
				F<TextBox>(frm, "txt" + t[0]).Text = " x ";
				Assert.Contains(" AND UPPER(" + t[2] + ") LIKE '%X%'", q());
				F<CheckBox>(frm, "chk" + t[1]).Checked = true;
				Assert.Contains(" AND " + t[2] + " collate Japanese_CS_AS_WS LIKE '%x%'", q());
				F<CheckBox>(frm, "chk" + t[0]).Checked = false;
			}

			F<CheckBox>(frm, "chkDuplex").Checked = true;
			F<CheckBox>(frm, "chkStamp").Checked = true;
			F<RadioButton>(frm, "rdoNo").Checked = true;
			F<CheckBox>(frm, "chkFlagPB").Checked = true;
			F<CheckBox>(frm, "chkPDF").Checked = true;
			F<CheckBox>(frm, "chkInputDateTime").Checked = true;
			F<DateTimePicker>(frm, "dtpInsatu1").Value = new DateTime(2026, 2, 3);
			// Input dates given in reverse come out in order in the between clause.
			F<DateTimePicker>(frm, "dtpInsatu2").Value = new DateTime(2026, 1, 2);
			string all = q();
			// Turning chkPDF on changes the exclusion into a match on the PrintBarrier printer.
			foreach (string part in new[] { " AND P.Duplex = 0 ", " AND P.Flag_Stamp_OFF=0", " AND P.Flag_PrintBarrier = 1", " AND  LOWER(P.Printer) = 'printbarrier'",
				" AND  convert(varchar(10),P.Inputdatetime,120) between '2026-01-02' AND '2026-02-03' " })
				Assert.Contains(part, all);
		}
	}
}
