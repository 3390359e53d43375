/*
 * Tests report creation end to end and in parts. RptUi drives modal dialogs from a WinForms timer.
 * The tests seed groups, accounts, limits, sub-managers and printed pages, set the static
 * ReportRule as the wizard would, and read the data table behind the viewer on view 9. Other tests
 * create ReportManager subclasses by reflection to check period parsing, group-name to ID
 * conversion and the SQL totals per object type, and drive the wizard, rule view and schedule
 * view. ReportRule and the main window, kept in a static field, are shared, so each test sets the
 * rule before use.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>Drives the program's modal dialogs: each step acts on the newest visible form once it matches.</summary>
	public static class RptUi
	{
		/// <summary>
		/// Runs start, which may block inside a modal dialog, while a 100 ms timer hands the top
		/// form to the steps in order; a step returns true once it has acted on that form.
		/// </summary>
		public static void Run(Action start, params Func<Form, bool>[] steps)
		{
			// next is the index of the step being waited for; idle counts ticks since a step last
			// acted.
			int next = 0, idle = 0;
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += (s, e) =>
			{
				// The last visible form in OpenForms is taken as the top one.
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
				// A step that acts resets idle, so the 20 s limit counts from the last progress,
				// not from the start.
				if (next < steps.Length && top != null && steps[next](top)) { next++; idle = 0; }
				// a dialog nobody expects (or one left open) is closed after 20 s, so the test fails instead of hanging
				else if (top != null && top.Modal && ++idle > 200) top.Close();
			};
			timer.Start();
			// The timer is disposed even when start throws, so no stray ticks act on forms in
			// later tests.
			try { start(); } finally { timer.Dispose(); }
			// Steps posted with BeginInvoke may still be pending when start returns; up to 2 s of
			// pumping lets them run before the count is checked.
			for (int i = 0; i < 20 && next < steps.Length; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
			// The failure text names the step reached and every open form, marked + when visible
			// and - when hidden.
			Assert.True(steps.Length == next, "step " + next + "; open: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "+" : "-"))));
		}

		public static T Get<T>(Control c, string name) where T : class
		{
			FieldInfo f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			return (T)f.GetValue(c);
		}

		/// <summary>A step: when the top form is a T, run act later on its message loop.</summary>
		public static Func<Form, bool> On<T>(Action<T> act) where T : Form
		{
			// BeginInvoke runs act after the tick returns, so a step that opens another modal
			// dialog does not block the timer that feeds later steps.
			return f => { if (!(f is T)) return false; f.BeginInvoke(new MethodInvoker(() => act((T)f))); return true; };
		}

		public static void Click(Control f, string button) { Get<Button>(f, button).PerformClick(); }

		/// <summary>Answers a message box with the given result, keeping its text.</summary>
		public static Func<Form, bool> Answer(DialogResult result, Action<string> text = null)
		{
			return f =>
			{
				// The message box is recognised by its type name. Its text is read by reflection
				// before setting DialogResult closes it.
				if (f.GetType().Name != "MessageBoxForm") return false;
				if (text != null) text(Get<string>(f, "msgbox_text"));
				f.DialogResult = result;
				return true;
			};
		}

		/// <summary>
		/// Shared across tests; a new main window is made only when none exists or the last one was
		/// disposed.
		/// </summary>
		static FrmMain main;
		/// <summary>The main window, shown once (Load seeds the database and builds the panes).</summary>
		public static FrmMain Main()
		{
			TestDb.Connect();
			if (main == null || main.IsDisposed)
			{
				main = new FrmMain(); main.Show();
				// the start view (domain servers) fills its grid on its timer's first tick; leaving it before that fails
				UserUi.Pump(() => !(main.Controls[0] is CtlgrdDomainServer) || !UserUi.Get<bool>(main.Controls[0], "isFirstRun"));
			}
			return main;
		}
	}

	[Collection("db")]
	public class ReportsTests
	{
		/// <summary>
		/// The custom period used by most rules spans two months, 61 days, which is the day-report
		/// row count.
		/// </summary>
		const string B = "2019/10/01", E = "2019/11/30";

		/// <summary>
		/// Groups 7002 (RptSales) and 7003 (RptDev) under 7001 (RptHead); users u1, u2 in 7002, u3 in 7003;
		/// printers PrnA = DrvA(LPT1), PrnB = DrvB(IP_1); sub-managers Sub1, Sub2; five days of prints in Oct/Nov 2019.
		/// </summary>
		public static void Seed()
		{
			// Only rows with Rpt names, group IDs 7001 to 7004 and page size 99 are deleted, so
			// data owned by other tests stays.
			TestDb.Connect();
			TestDb.Exec("DELETE FROM T_Group WHERE ID >= 7001 AND ID <= 7004");
			TestDb.Exec("DELETE FROM T_Account WHERE Account LIKE 'Rpt%'");
			TestDb.Exec("DELETE FROM T_Limit WHERE Account LIKE 'Rpt%'");
			TestDb.Exec("DELETE FROM T_SubManager WHERE Name LIKE 'RptSub%'");
			TestDb.Exec("DELETE FROM T_PrintedData WHERE Account LIKE 'Rpt%'");
			TestDb.Exec("DELETE FROM T_OptionOther WHERE PageSize = 99");
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID) VALUES (7001, 'RptHead', 0, 2, '700001')");
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID, SubManager) VALUES (7002, 'RptSales', 7001, 2, '700001000001', 'RptSub1')");
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID) VALUES (7003, 'RptDev', 7001, 2, '700001000002')");
			TestDb.Exec("INSERT INTO T_Account (GroupID, Account, Domain, Pages_Clr, Pages_Mono) VALUES (7002, 'RptU1', 'D', 30, 50)");
			TestDb.Exec("INSERT INTO T_Account (GroupID, Account, Domain, Pages_Clr, Pages_Mono) VALUES (7002, 'RptU2', 'D', 5, 200)");
			TestDb.Exec("INSERT INTO T_Account (GroupID, Account, Domain) VALUES (7003, 'RptU3', 'D')");
			TestDb.Exec("INSERT INTO T_Limit (GroupID, Account, Domain, Flag_Limit, Pages_Clr, Pages_Mono) VALUES (7002, 'RptU1', 'D', 1, 20, 100)");
			TestDb.Exec("INSERT INTO T_Limit (GroupID, Account, Domain, Flag_Limit, Pages_Clr, Pages_Mono) VALUES (7002, 'RptU2', 'D', 1, 20, 100)");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('RptSub1', 'pc-r1', '10.0.1.1')");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('RptSub2', 'pc-r2', '10.0.1.2')");
			// Costs for page size 99: type 1 at 2 and type 2 at 10. The prints use colour 1 or 2,
			// so cost is pages × 2 or pages × 10.
			TestDb.Exec("INSERT INTO T_OptionOther (PageType, PageSize, PageCost) VALUES (1, 99, 2)");
			TestDb.Exec("INSERT INTO T_OptionOther (PageType, PageSize, PageCost) VALUES (2, 99, 10)");
			// date, pages, all, out, group, account, sub-manager, printer, driver, port, colour
			Print("2019/10/05", 10, 12, 10, 7002, "RptU1", "RptSub1", "RptPrnA", "RptDrvA", "LPT1", 1);
			// Per group, RptSales (7002) prints 10+5+20 = 35 pages and RptDev (7003) 7+3 = 10; per
			// printer, RptPrnA gets 17 and RptPrnB 28.
			Print("2019/10/05", 5, 6, 5, 7002, "RptU2", "RptSub1", "RptPrnB", "RptDrvB", "IP_1", 2);
			Print("2019/10/20", 7, 8, 7, 7003, "RptU3", "RptSub2", "RptPrnA", "RptDrvA", "LPT1", 1);
			Print("2019/11/03", 20, 25, 20, 7002, "RptU1", "RptSub1", "RptPrnB", "RptDrvB", "IP_1", 2);
			Print("2019/11/30", 3, 3, 3, 7003, "RptU3", "RptSub2", "RptPrnB", "RptDrvB", "IP_1", 1);
		}

		static void Print(string date, int pages, int all, int outPages, int group, string account, string sub, string printer, string driver, string port, int color)
		{
			TestDb.Exec(string.Format("INSERT INTO T_PrintedData (PrintDateTime, Pages, AllPages, OutPages, GroupID, Account, SubManager, Printer, PrinterDriver, PrinterPort, PageSize, Color) " +
				"VALUES ('{0}', {1}, {2}, {3}, {4}, '{5}', '{6}', '{7}', '{8}', '{9}', 99, {10})", date, pages, all, outPages, group, account, sub, printer, driver, port, color));
		}

		/// <summary>Sets the shared rule as the wizard leaves it (object type 1 group, 2 sub-manager, 3 printer, 4 user; custom period).</summary>
		public static void Rule(int ruleType, int objectType, string[] belong, string[] datas, string begin = B, string end = E, int termType = 6)
		{
			ReportRule.strRuleName = "RptRule";
			ReportRule.untRuleType = ruleType;
			ReportRule.untObjectType = objectType;
			// The over-limit lists, rules 6 and 7, take graph type 0; every other rule takes 1.
			ReportRule.untGraphType = ruleType == 6 || ruleType == 7 ? 0 : 1;
			ReportRule.untTermType = termType;
			ReportRule.untTermType2 = 0;
			ReportRule.dateBegin = begin;
			ReportRule.dateEnd = end;
			ReportRule.untNum = 0;
			ReportRule.strBelongObject = new ArrayList(belong);
			ReportRule.strDatas = new ArrayList(datas);
		}

		/// <summary>What view 9 shows: the report's text lines and its data table.</summary>
		static DataTable Shown(FrmMain main, out string[] texts)
		{
			CtlReportChart chart = main.ctlReportChart;
			// CreateReport must have switched the window to the chart view, which is then the
			// first control.
			Assert.Same(chart, main.Controls[0]);
			ReportDocument doc = (ReportDocument)chart.crystalReportViewer1.ReportSource;
			texts = doc.Texts().ToArray();
			return doc.DataSource.Tables[0];
		}

		static DataTable Create(FrmMain main, out string[] texts)
		{
			main.CreateReport();
			// DoEvents lets the view switch and the viewer take its report source before it is
			// read.
			Application.DoEvents();
			return Shown(main, out texts);
		}

		static object Cell(DataTable t, string keyColumn, string key, string column)
		{
			// Single throws unless exactly one row has the key, so a duplicate or missing period
			// fails the test.
			return t.Select().Single(r => r[keyColumn].ToString() == key)[column];
		}

		[Fact]
		public void CreateReport_EachRuleType_ShowsTotalsOnView9()
		{
			Seed();
			FrmMain main = RptUi.Main();
			string[] texts;
			string[] groups = { "7001" }, children = { "RptSales", "RptDev" };

			// 1 day by group: 61 days, the two prints of 10/5 together
			Rule(1, 1, groups, children);
			DataTable t = Create(main, out texts);
			Assert.Equal(61, t.Rows.Count);
			Assert.Equal(15, Convert.ToInt32(Cell(t, "Account", "2019年10月5日", "Pages")));
			// The day rows together sum every print in the period: 10+5+7+20+3 = 45.
			Assert.Equal(45, t.Select().Sum(r => Convert.ToInt32(r["Pages"])));
			Assert.Contains(texts, s => s.Contains("RptHead") && s.Contains("日別印刷枚数"));
			Assert.Contains("(2019/10/01～2019/11/30)", texts);

			// 2 week by user RptU1: prints in the weeks of 10/5 and 11/3
			Rule(2, 4, new[] { "7002" }, new[] { "RptU1" });
			t = Create(main, out texts);
			Assert.Equal(30, t.Select().Sum(r => Convert.ToInt32(r["Pages"])));
			// Only RptU1's prints count (10 and 20), and each falls in its own week row.
			Assert.Equal(10, Convert.ToInt32(Cell(t, "Account", "2019年10月1週", "Pages")));

			// 3 month by sub-manager
			Rule(3, 2, new[] { "SubManager" }, new[] { "RptSub2" });
			t = Create(main, out texts);
			// Only RptSub2's prints count: 7 in the first month and 3 in the second.
			Assert.Equal(new[] { "2019年10月:7", "2019年11月:3" }, t.Select().Select(r => r["Account"] + ":" + r["Pages"]).ToArray());

			// 4 cost by user: RptU1 10 mono x 2 + 20 colour x 10, RptU2 5 colour x 10
			Rule(4, 4, new[] { "7002" }, new[] { "RptU1", "RptU2" });
			t = Create(main, out texts);
			Assert.Equal(220m, Convert.ToDecimal(Cell(t, "TypeData", "RptU1", "SumCost")));
			Assert.Equal(50m, Convert.ToDecimal(Cell(t, "TypeData", "RptU2", "SumCost")));

			// 5 top printers: RptPrnB 28 before RptPrnA 17
			Rule(5, 3, new[] { "RptDrvA(LPT1)", "RptDrvB(IP_1)" }, new[] { "RptPrnA", "RptPrnB" });
			t = Create(main, out texts);
			// Rows are ordered by pages, highest first: RptPrnB 5+20+3 = 28, then RptPrnA 10+7 =
			// 17.
			Assert.Equal(new[] { "RptPrnB:28", "RptPrnA:17" }, t.Select().Select(r => r["TypeData"] + ":" + r["Pages"]).ToArray());

			// 6 / 7 over the limit in group RptSales: RptU1 colour 30 > 20; RptU2 mono 200 > 100
			Rule(6, 1, new[] { "7002" }, new[] { "7002" });
			t = Create(main, out texts);
			// BEYONDPAGES is pages minus the limit: 30 - 20 = 10 colour pages. RptU2's 5 colour
			// pages are under the limit of 20, so only RptU1 is listed.
			Assert.Equal(new[] { "RptU1:30:10" }, t.Select().Select(r => r["Name"] + ":" + r["Pages"] + ":" + r["BEYONDPAGES"]).ToArray());
			Assert.Contains(texts, s => s.Contains("RptSales印刷超過者リスト（カラー）"));
			Rule(7, 1, new[] { "7002" }, new[] { "7002" });
			t = Create(main, out texts);
			// For mono, RptU2 has 200 - 100 = 100 over; RptU1's 50 are under the limit of 100.
			Assert.Equal(new[] { "RptU2:200:100" }, t.Select().Select(r => r["Name"] + ":" + r["Pages"] + ":" + r["BEYONDPAGES"]).ToArray());

			// 8 reduction by sub-manager: RptSub1 43 -> 35, RptSub2 11 -> 10
			Rule(8, 2, new[] { "SubManager" }, new[] { "RptSub1", "RptSub2" });
			t = Create(main, out texts);
			// AllPages and OutPages summed per sub-manager: RptSub1 12+6+25 = 43 and 10+5+20 = 35.
			Assert.Equal(new[] { "RptSub1:43:35", "RptSub2:11:10" }, t.Select().Select(r => r["TypeData"] + ":" + r["AllPages"] + ":" + r["OutPages"]).ToArray());

			// 9 / 10 / 11 reduction by day (group), week (printer), month (user); a print at 15:00 is its own day's one row
			Print("2019/10/21 15:00", 1, 2, 1, 7002, "RptU2", "RptSub1", "RptPrnA", "RptDrvA", "LPT1", 1);
			Rule(9, 1, groups, children);
			t = Create(main, out texts);
			Assert.Equal(61, t.Rows.Count);
			Assert.Equal(25, Convert.ToInt32(Cell(t, "TypeData", "2019年11月3日", "AllPages")));
			Assert.Equal(2, Convert.ToInt32(Cell(t, "TypeData", "2019年10月21日", "AllPages")));
			// A day without prints still gets its own row with zero.
			Assert.Equal(0, Convert.ToInt32(Cell(t, "TypeData", "2019年10月22日", "AllPages")));
			Rule(10, 3, new[] { "RptDrvB(IP_1)" }, new[] { "RptPrnB" });
			t = Create(main, out texts);
			// RptPrnB's AllPages over the period: 6+25+3 = 34.
			Assert.Equal(34, t.Select().Sum(r => Convert.ToInt32(r["AllPages"])));
			Rule(11, 4, new[] { "7003" }, new[] { "RptU3" });
			t = Create(main, out texts);
			Assert.Equal(new[] { "2019年10月:8:7", "2019年11月:3:3" }, t.Select().Select(r => r["TypeData"] + ":" + r["AllPages"] + ":" + r["OutPages"]).ToArray());
		}

		[Fact]
		public void Wizard_SavesNewRuleAndRerunsIt()
		{
			Seed();
			TestDb.Exec("DELETE FROM T_ReportRule WHERE Name = 'RptWizard'");
			TestDb.Exec("DELETE FROM T_ReportRuleOther WHERE Name = 'RptWizard'");
			FrmMain main = RptUi.Main();
			Action wizard = () => RptUi.Get<MenuItem>(main, "mnuWizard").PerformClick();
			// Each step acts on one wizard page; clicking Next shows the next page, and the timer
			// then hands it to the next step.
			RptUi.Run(wizard,
				RptUi.On<FrmWzdReportSel>(f => RptUi.Click(f, "btnNext")),
				RptUi.On<FrmWzdStasSet>(f => { RptUi.Get<ComboBox>(f, "cmbStaRule").SelectedIndex = 2; RptUi.Get<ComboBox>(f, "cmbGraphKind").SelectedIndex = 0; RptUi.Click(f, "btnNext"); }),
				RptUi.On<FrmWzdTimeSet>(f =>
				{
					RptUi.Get<RadioButton>(f, "rdbTerm").Checked = true;
					RptUi.Get<DateTimePicker>(f, "dtpBegin").Value = new DateTime(2019, 10, 1);
					RptUi.Get<DateTimePicker>(f, "dtpEnd").Value = new DateTime(2019, 11, 30);
					RptUi.Click(f, "btnNext");
				}),
				RptUi.On<FrmWzdUnitSel>(f => RptUi.Click(f, "btnNext")),
				RptUi.On<FrmWzdDataExtentSel>(f => { RptUi.Get<CGroupTree>(f, "tvwPlace").SelectNode(7001); RptUi.Click(f, "btnNext"); }),
				RptUi.On<FrmWzdDataSel>(f => { RptUi.Click(f, "btnAll"); RptUi.Click(f, "btnNext"); }),
				RptUi.On<FrmReportNameIn>(f => { RptUi.Get<TextBox>(f, "txtRule").Text = "RptWizard"; RptUi.Click(f, "btnOk"); }));

			DataTable rule = TestDb.Query("SELECT ObjectType, TermType, GraphType, RuleType, BeginDate, EndDate FROM T_ReportRule WHERE Name = 'RptWizard'");
			// GraphType 1 and RuleType 3 come from graph kind index 0 and rule index 2 chosen in
			// the steps. Dates are formatted because the column may come back as DateTime.
			Assert.Equal("1 6 1 3 2019/10/01 2019/11/30", string.Join(" ", rule.Rows[0].ItemArray.Select(v => v is DateTime ? ((DateTime)v).ToString("yyyy/MM/dd") : v.ToString())));
			// Selecting group 7001 with "all" stores each child's name with 7001 as its belong
			// object.
			Assert.Equal(new[] { "7001:RptDev", "7001:RptSales" }, TestDb.Query("SELECT BelongObject, Data FROM T_ReportRuleOther WHERE Name = 'RptWizard' ORDER BY Data").Select().Select(r => r[0] + ":" + r[1]).ToArray());
			string[] texts;
			// Monthly totals: 10+5+7 = 22 and 20+3 = 23.
			Assert.Equal(new[] { "2019年10月:22", "2019年11月:23" }, Shown(main, out texts).Select().Select(r => r["Account"] + ":" + r["Pages"]).ToArray());
			Assert.Empty(FrmWzdReportSel.WzdStack);

			// the saved rule again, through the existing-rule page, once a rule whose group is gone was refused there
			Print("2019/11/03", 100, 100, 100, 7003, "RptU3", "RptSub2", "RptPrnA", "RptDrvA", "LPT1", 1);
			// The extra 100-page print lets the rerun show that the data is read again (23 + 100 =
			// 123), and the rule is dropped first so reruns start clean.
			Drop("RptGone");
			TestDb.Exec("INSERT INTO T_ReportRule (Name, ObjectType, TermType, GraphType, RuleType, BeginDate, EndDate) VALUES ('RptGone', 1, 6, 1, 3, '2019/10/01', '2019/11/30')");
			// BelongObject 7999 names no seeded group, so picking this rule raises a message, and
			// the rule page stays open for another choice.
			TestDb.Exec("INSERT INTO T_ReportRuleOther (Name, BelongObject, Data) VALUES ('RptGone', '7999', 'RptSales')");
			RptUi.Run(wizard,
				RptUi.On<FrmWzdReportSel>(f => { RptUi.Get<RadioButton>(f, "rdoOld").Checked = true; RptUi.Click(f, "btnNext"); }),
				RptUi.On<FrmWzdRuleSel>(f => { RptUi.Get<ListBox>(f, "lsbOldrule").SelectedItem = "RptGone"; RptUi.Click(f, "btnNext"); }),
				RptUi.Answer(DialogResult.OK),
				RptUi.On<FrmWzdRuleSel>(f => { RptUi.Get<ListBox>(f, "lsbOldrule").SelectedItem = "RptWizard"; RptUi.Click(f, "btnNext"); }));
			Assert.Equal(new[] { "2019年10月:22", "2019年11月:123" }, Shown(main, out texts).Select().Select(r => r["Account"] + ":" + r["Pages"]).ToArray());
			// After the rerun, no page but the main window is left visible, and the main window is
			// enabled again.
			Assert.Empty(Application.OpenForms.Cast<Form>().Where(f => f.Visible && !(f is FrmMain)));
			Assert.True(main.Enabled);
		}

		static void Pump()
		{
			// About half a second of message processing, so view switches and posted work finish
			// before the asserts.
			for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
		}

		static void Drop(string rule)
		{
			// Removes a rule, its data rows, its schedules and their mail rows. The mail rows go
			// before the schedules because they are found through them.
			TestDb.Exec("DELETE FROM T_ReportRule WHERE Name = '" + rule + "'");
			TestDb.Exec("DELETE FROM T_ReportRuleOther WHERE Name = '" + rule + "'");
			TestDb.Exec("DELETE FROM T_ReportSchedule_Mail WHERE Name IN (SELECT Name FROM T_ReportSchedule WHERE ReportRule = '" + rule + "')");
			TestDb.Exec("DELETE FROM T_ReportSchedule WHERE ReportRule = '" + rule + "'");
		}

		static string Rows(string sql)
		{
			// Each row becomes col:col and rows are joined with spaces; no rows gives the empty
			// string.
			return string.Join(" ", TestDb.Query(sql).Select().Select(r => string.Join(":", r.ItemArray)));
		}

		[Fact]
		public void DataSetView_SavesRenamesAndDeletesRule()
		{
			Seed();
			Drop("RptView8");
			Drop("RptView8b");
			FrmMain main = RptUi.Main();
			RptUi.Get<MenuItem>(main, "mnuReportCreate").PerformClick();
			Pump();
			CtlReportDataSet v = main.ctlReportDataSet;
			// Index 2 of the rule list is saved as RuleType 3.
			RptUi.Get<ComboBox>(v, "cmbStRule").SelectedIndex = 2;
			RptUi.Get<DateTimePicker>(v, "dtpBegin").Value = new DateTime(2019, 10, 1);
			RptUi.Get<DateTimePicker>(v, "dtpEnd").Value = new DateTime(2019, 11, 30);
			RptUi.Get<RadioButton>(v, "rdbTermSet").Checked = true;
			RptUi.Get<RadioButton>(v, "rdbSubManager").Checked = true;
			ListBox objects = RptUi.Get<ListBox>(v, "lsbObjList");
			// Clearing first leaves RptSub1 as the only selection in the multi-select list.
			objects.ClearSelected();
			objects.SelectedItem = "RptSub1";
			RptUi.Get<TextBox>(v, "txtRuleName").Text = "RptView8";
			RptUi.Run(() => RptUi.Click(v, "btnSave"), RptUi.Answer(DialogResult.OK));
			Assert.Equal("2:6:3", Rows("SELECT ObjectType, TermType, RuleType FROM T_ReportRule WHERE Name = 'RptView8'"));
			// RuleData holds the nudNum value as an integer.
			Assert.Equal(((int)RptUi.Get<NumericUpDown>(v, "nudNum").Value).ToString(), Rows("SELECT RuleData FROM T_ReportRule WHERE Name = 'RptView8'"));
			Assert.Equal("SubManager:RptSub1", Rows("SELECT BelongObject, Data FROM T_ReportRuleOther WHERE Name = 'RptView8'"));

			// ﾚﾎﾟｰﾄ作成 from the left pane
			main.CreateReport();
			Pump();
			string[] texts;
			// Only RptSub1's prints count: 10+5 in the first month and 20 in the second.
			Assert.Equal(new[] { "2019年10月:15", "2019年11月:20" }, Shown(main, out texts).Select().Select(r => r["Account"] + ":" + r["Pages"]).ToArray());

			// rename: the rule's schedule follows; delete: the schedule and its mail rows go too
			TestDb.Exec("INSERT INTO T_ReportSchedule (Name, ReportRule) VALUES ('RptSch8', 'RptView8')");
			TestDb.Exec("INSERT INTO T_ReportSchedule_Mail (Name, Mail_Address) VALUES ('RptSch8', 'a@example.test')");
			RptUi.Get<MenuItem>(main, "mnuReportCreate").PerformClick();
			Pump();
			RptUi.Get<CheckBox>(v, "chkOldRule").Checked = true;
			v.lsbRuleList.SelectedItem = "RptView8";
			RptUi.Get<TextBox>(v, "txtRuleName").Text = "RptView8b";
			// Renaming asks Yes/No and then confirms with OK. The old name's row is gone and the
			// schedule now names the new rule.
			RptUi.Run(() => RptUi.Click(v, "btnSave"), RptUi.Answer(DialogResult.Yes), RptUi.Answer(DialogResult.OK));
			Assert.Equal("", Rows("SELECT Name FROM T_ReportRule WHERE Name = 'RptView8'"));
			Assert.Equal("SubManager:RptSub1", Rows("SELECT BelongObject, Data FROM T_ReportRuleOther WHERE Name = 'RptView8b'"));
			Assert.Equal("RptView8b", Rows("SELECT ReportRule FROM T_ReportSchedule WHERE Name = 'RptSch8'"));
			Assert.Equal("RptView8b", v.lsbRuleList.SelectedItem);
			RptUi.Run(() => RptUi.Click(v, "btnDelete"), RptUi.Answer(DialogResult.Yes));
			Assert.Equal("", Rows("SELECT Name FROM T_ReportRule WHERE Name = 'RptView8b'") + Rows("SELECT Name FROM T_ReportRuleOther WHERE Name = 'RptView8b'")
				+ Rows("SELECT Name FROM T_ReportSchedule WHERE Name = 'RptSch8'") + Rows("SELECT Name FROM T_ReportSchedule_Mail WHERE Name = 'RptSch8'"));
			v.MainChartCls = false; // as the main window's WM_CLOSE does: no save prompt when the view is disposed
		}

		[Fact]
		public void ScheduleView_SavesScheduleWithMailAndSwitchesSchedulesOnOff()
		{
			Seed();
			Drop("RptSchRule");
			TestDb.Exec("DELETE FROM T_ReportSchedule_Mail WHERE Name = 'RptSch11'");
			TestDb.Exec("DELETE FROM T_ReportSchedule WHERE Name = 'RptSch11'");
			// A minimal rule row with group object, graph 0 and rule 6, which is enough for it to
			// appear in lstSrcRule.
			TestDb.Exec("INSERT INTO T_ReportRule (Name, ObjectType, GraphType, RuleType) VALUES ('RptSchRule', 1, 0, 6)");
			FrmMain main = RptUi.Main();
			main.SetLeftNav(4);
			main.SetRightNav(11);
			Pump();
			Control v = main.Controls[0];
			Assert.IsType<CtlReportschedule>(v);
			RptUi.Get<TextBox>(v, "txtSchedule").Text = "RptSch11";
			RptUi.Get<ListBox>(v, "lstSrcRule").SelectedItem = "RptSchRule";
			RptUi.Click(v, "btnAdd");
			RptUi.Get<RadioButton>(v, "rdoMonth").Checked = true;
			RptUi.Get<NumericUpDown>(v, "nudDay").Value = 15;
			RptUi.Get<ComboBox>(v, "cmbTime").SelectedIndex = 6;
			RptUi.Get<TextBox>(v, "txtSMTP").Text = "127.0.0.1";
			RptUi.Get<TextBox>(v, "txtPort").Text = "25";
			RptUi.Get<TextBox>(v, "txtMailAddFrom").Text = "admin@example.test";
			RptUi.Get<TextBox>(v, "txtPassword").Text = "pw";
			TextBox to = RptUi.Get<TextBox>(v, "txtMailAddTo");
			string refused = null;
			to.Text = "a@example.test";
			RptUi.Click(v, "btnAddressAdd");
			to.Text = "b@example.test";
			RptUi.Click(v, "btnAddressAdd");
			to.Text = "bad address@example";
			// An address containing a space is refused with a message; its text is kept and
			// compared with the resource string.
			RptUi.Run(() => RptUi.Click(v, "btnAddressAdd"), RptUi.Answer(DialogResult.OK, s => refused = s));
			Assert.Equal(TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_PB3LUP_REPORTSCH_INVALIDMAIL"), refused);
			RptUi.Click(v, "btnSchAdd");
			// rdoMonth stores CollectType 3, with CollectDay taken from nudDay and CollectTime
			// from the combo index.
			Assert.Equal("3:6:15:127.0.0.1:25:admin@example.test:pw:RptSchRule", Rows("SELECT CollectType, CollectTime, CollectDay, Mail_SMTP, Mail_Port, Mail_Address, Mail_PWD, ReportRule FROM T_ReportSchedule WHERE Name = 'RptSch11'"));
			Assert.Equal("a@example.test b@example.test", Rows("SELECT Mail_Address FROM T_ReportSchedule_Mail WHERE Name = 'RptSch11' ORDER BY Mail_Address"));

			CheckBox on = RptUi.Get<CheckBox>(v, "chkScheduleSet");
			// The flag can start in either state; each flip writes 1 when on and 2 when off.
			on.Checked = !on.Checked;
			Assert.Equal(on.Checked ? "1" : "2", Rows("SELECT Flag_ReportSchedule FROM T_Option"));
			on.Checked = !on.Checked;
			Assert.Equal(on.Checked ? "1" : "2", Rows("SELECT Flag_ReportSchedule FROM T_Option"));
		}

		[Fact]
		public void CreateReport_EmptyPeriod_ShowsTheZeroRows()
		{
			Seed();
			FrmMain main = RptUi.Main();
			string[] texts;
			Rule(3, 1, new[] { "7001" }, new[] { "RptSales", "RptDev" }, "2018/01/01", "2018/02/28");
			DataTable t = Create(main, out texts);
			// An empty period still yields one row per month, each with zero pages.
			Assert.Equal(new[] { "2018年1月:0", "2018年2月:0" }, t.Select().Select(r => r["Account"] + ":" + r["Pages"]).ToArray());
			// cost: one zero row per selected user, sub-manager and group
			Rule(4, 4, new[] { "7002" }, new[] { "RptU1", "RptU2" }, "2018/01/01", "2018/02/28");
			t = Create(main, out texts);
			Assert.Equal(new[] { "RptU1:0", "RptU2:0" }, t.Select().Select(r => r["TypeData"] + ":" + r["SumCost"]).OrderBy(s => s).ToArray());
			Rule(4, 2, new[] { "SubManager" }, new[] { "RptSub1" }, "2018/01/01", "2018/02/28");
			t = Create(main, out texts);
			Assert.Equal(new[] { "RptSub1:0" }, t.Select().Select(r => r["TypeData"] + ":" + r["SumCost"]).ToArray());
			Rule(4, 1, new[] { "7001" }, new[] { "RptSales", "RptDev" }, "2018/01/01", "2018/02/28");
			t = Create(main, out texts);
			Assert.Equal(new[] { "RptDev:0", "RptSales:0" }, t.Select().Select(r => r["TypeData"] + ":" + r["SumCost"]).OrderBy(s => s).ToArray());
		}

		static readonly BindingFlags Inner = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>A report manager made from the shared rule, as ReportFactory makes it.</summary>
		static ReportManager Manager(string name)
		{
			// Passing true allows a non-public constructor; the type is looked up by name in the
			// assembly that defines ReportManager.
			return (ReportManager)Activator.CreateInstance(typeof(ReportManager).Assembly.GetType("TORTELIO.PrintBarrier." + name), true);
		}

		static object Call(ReportManager m, string method)
		{
			return typeof(ReportManager).GetMethod(method, Inner).Invoke(m, null);
		}

		static ReportManager.LocalReportRule RuleOf(ReportManager m)
		{
			// m_ReportRule is the manager's rule state that the private steps fill in, such as
			// dates and group IDs.
			return (ReportManager.LocalReportRule)typeof(ReportManager).GetField("m_ReportRule", Inner).GetValue(m);
		}

		[Fact]
		public void ParseDateTime_GivesTheRangeOfEachPeriodKind()
		{
			// The Sunday that starts the week and the first day of the month anchor the expected
			// ranges.
			DateTime today = DateTime.Today, sunday = today.AddDays(-(int)today.DayOfWeek), first = today.AddDays(1 - today.Day);
			// Term 1 is today, 2 this week from Sunday to Saturday, 3 this month, 4 last week, 5
			// last month, and 6 the custom dates.
			var periods = new[]
			{
				new { term = 1, begin = today, end = today },
				new { term = 2, begin = sunday, end = sunday.AddDays(6) },
				new { term = 3, begin = first, end = first.AddMonths(1).AddDays(-1) },
				new { term = 4, begin = sunday.AddDays(-7), end = sunday.AddDays(-1) },
				new { term = 5, begin = first.AddMonths(-1), end = first.AddDays(-1) },
				new { term = 6, begin = new DateTime(2019, 10, 1), end = new DateTime(2019, 11, 30) },
			};
			foreach (var p in periods)
			{
				Rule(1, 2, new[] { "SubManager" }, new[] { "RptSub1" }, termType: p.term);
				ReportManager m = Manager("PagesDateReport");
				Assert.True((bool)Call(m, "ParseDateTime"));
				// Begin is set to 0:00:00 and end to 23:59:59 of the last day of the range.
				Assert.Equal(p.begin.ToString("yyyy/MM/dd") + " 0:00:00 - " + p.end.ToString("yyyy/MM/dd") + " 23:59:59", RuleOf(m).dateBegin + " - " + RuleOf(m).dateEnd);
			}
			// a custom period without dates cannot be made; the over-limit lists keep their own (none)
			Rule(1, 2, new[] { "SubManager" }, new[] { "RptSub1" }, null, null);
			// A custom term with null dates makes ParseDateTime return false.
			Assert.False((bool)Call(Manager("PagesDateReport"), "ParseDateTime"));
			Rule(6, 1, new[] { "7002" }, new[] { "7002" }, null, null);
			ReportManager beyond = Manager("BeyondPagesReport");
			Assert.True((bool)Call(beyond, "ParseDateTime"));
			Assert.Null(RuleOf(beyond).dateBegin);
		}

		[Fact]
		public void GroupName2IDInStruct_TurnsChildNamesIntoIds()
		{
			Seed();
			Rule(3, 1, new[] { "7001" }, new[] { "RptDev", "RptSales" });
			ReportManager m = Manager("PagesDateReport");
			Assert.True((bool)Call(m, "GroupName2IDInStruct"));
			// The child names under 7001 become their IDs 7002 and 7003.
			Assert.Equal(new[] { "7002", "7003" }, RuleOf(m).strDatas.Cast<string>().OrderBy(s => s).ToArray());
			// a group without children keeps its own id; children but none chosen, or a bad id, fail
			Rule(3, 1, new[] { "7002" }, new[] { "7002" });
			// 7002 has no children, so its own ID is kept as the data.
			m = Manager("PagesDateReport");
			Assert.True((bool)Call(m, "GroupName2IDInStruct"));
			Assert.Equal(new[] { "7002" }, RuleOf(m).strDatas.Cast<string>().ToArray());
			Rule(3, 1, new[] { "7001" }, new string[0]);
			Assert.False((bool)Call(Manager("PagesDateReport"), "GroupName2IDInStruct"));
			Rule(3, 1, new[] { "x" }, new[] { "RptDev" });
			Assert.False((bool)Call(Manager("PagesDateReport"), "GroupName2IDInStruct"));
		}

		/// <summary>GetSQL of a manager for the rule, run as CreateReportThread runs it; rows as sorted "col:col" texts.</summary>
		static string Totals(string manager, int ruleType, int objectType, string[] belong, string[] datas, params string[] columns)
		{
			Rule(ruleType, objectType, belong, datas);
			ReportManager m = Manager(manager);
			// ParseDateTime and GroupName2IDInStruct must both succeed before GetSQL, since the
			// SQL uses the dates and IDs they fill in.
			Assert.True((bool)Call(m, "ParseDateTime") && (bool)Call(m, "GroupName2IDInStruct"));
			string sql = (string)Call(m, "GetSQL");
			DataTable t = CAccessDB.Fill(sql, "T").Tables[0];
			// Decimals are formatted with 0.## so 270.00 reads 270, and rows are sorted so the
			// comparison does not depend on query order.
			return string.Join(" ", t.Select().Select(r => string.Join(":", columns.Select(c => r[c] is decimal ? ((decimal)r[c]).ToString("0.##") : r[c].ToString()))).OrderBy(s => s));
		}

		[Fact]
		public void GetSQL_TotalsForEachObjectType()
		{
			Seed();
			string[] groups = { "7001" }, children = { "RptSales", "RptDev" }, subs = { "RptSub1", "RptSub2" }, printers = { "RptDrvA(LPT1)", "RptDrvB(IP_1)" };
			// Only RptPrnA prints in this per-day total: 10 and 7 pages, one row each.
			Assert.Equal("10 7", Totals("PagesDateReport", 1, 3, new[] { "RptDrvA(LPT1)" }, new[] { "RptPrnA" }, "Pages"));
			// Cost by group: RptSales 10×2 + 5×10 + 20×10 = 270; RptDev (7+3)×2 = 20.
			Assert.Equal("RptDev:20 RptSales:270", Totals("CostReport", 4, 1, groups, children, "TypeData", "SumCost"));
			Assert.Equal("RptSub1:270 RptSub2:20", Totals("CostReport", 4, 2, new[] { "SubManager" }, subs, "TypeData", "SumCost"));
			// Cost by printer: RptPrnA (10+7)×2 = 34; RptPrnB 5×10 + 20×10 + 3×2 = 256.
			Assert.Equal("RptPrnA:34 RptPrnB:256", Totals("CostReport", 4, 3, printers, new[] { "RptPrnA", "RptPrnB" }, "TypeData", "SumCost"));
			Assert.Equal("RptU1:30 RptU2:5", Totals("PagesTypeReport", 5, 4, new[] { "7002" }, new[] { "RptU1", "RptU2" }, "TypeData", "Pages"));
			Assert.Equal("RptDev:10 RptSales:35", Totals("PagesTypeReport", 5, 1, groups, children, "TypeData", "Pages"));
			Assert.Equal("RptSub1:35 RptSub2:10", Totals("PagesTypeReport", 5, 2, new[] { "SubManager" }, subs, "TypeData", "Pages"));
			// Under RptSub1, RptU2's 200 mono pages are 100 over the limit; RptU1's 50 mono pages
			// are under it.
			Assert.Equal("RptU2:100", Totals("BeyondPagesReport", 7, 2, new[] { "SubManager" }, new[] { "RptSub1" }, "Name", "BEYONDPAGES"));
			Assert.Equal("RptU1:37:30 RptU2:6:5", Totals("PagesRealReport", 8, 4, new[] { "7002" }, new[] { "RptU1", "RptU2" }, "TypeData", "AllPages", "OutPages"));
			Assert.Equal("RptDev:11:10 RptSales:43:35", Totals("PagesRealReport", 8, 1, groups, children, "TypeData", "AllPages", "OutPages"));
			Assert.Equal("RptPrnA:20:17 RptPrnB:34:28", Totals("PagesRealReport", 8, 3, printers, new[] { "RptPrnA", "RptPrnB" }, "TypeData", "AllPages", "OutPages"));
			Assert.Equal("3:3 8:7", Totals("PagesRealDateReport", 11, 2, new[] { "SubManager" }, new[] { "RptSub2" }, "AllPages", "OutPages"));
		}

		[Fact]
		public void ComposeReportID_RestoresScrambledTree()
		{
			Seed();
			TestDb.Exec("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID) VALUES (7004, 'RptTeam', 7003, 2, '700001000002000001')");
			FrmMain main = RptUi.Main();
			// menuItem1 rebuilds every group's ReportID from the Parent links.
			MenuItem debug = RptUi.Get<MenuItem>(main, "menuItem1");
			debug.PerformClick();
			string sql = "SELECT ID, ReportID FROM T_Group ORDER BY ID";
			string ids = Rows(sql);
			string head = Rows("SELECT ReportID FROM T_Group WHERE ID = 7001");
			// A top group gets a 6-character ID, and each level below appends 6 digits, so 7004
			// carries three blocks.
			Assert.Equal(6, head.Length);
			Assert.Equal("1:999999", Rows("SELECT ID, ReportID FROM T_Group WHERE ID = 1"));
			Assert.Equal(string.Format("7001:{0} 7002:{0}000001 7003:{0}000002 7004:{0}000002000001", head), Rows("SELECT ID, ReportID FROM T_Group WHERE ID >= 7001 AND ID <= 7004 ORDER BY ID"));
			// After the IDs are overwritten, a second run restores exactly the values read before.
			TestDb.Exec("UPDATE T_Group SET ReportID = 'x' WHERE ID >= 7001 AND ID <= 7004");
			TestDb.Exec("UPDATE T_Group SET ReportID = '1' WHERE ID = 1");
			debug.PerformClick();
			Assert.Equal(ids, Rows(sql));
		}
	}
}
