using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>Drives the program's forms: private members, modal dialogs, message boxes.</summary>
	internal static class UserUi
	{
		const BindingFlags F = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
		public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, F).GetValue(o);
		public static object Call(object o, string name, params object[] a) =>
			o.GetType().GetMethods(F).First(m => m.Name == name && m.GetParameters().Length == a.Length).Invoke(o, a);
		public static void Click(object o, string handler) => Call(o, handler, null, EventArgs.Empty);
		static readonly HashSet<Form> busy = new HashSet<Form>();
		static Exception failed;
		/// <summary>Clicks later, from the message loop, so the test can go on answering what it opens.</summary>
		public static void Post(Form f, string handler) => Post(f, () => Click(f, handler));
		public static void Post(Form f, Action act)
		{
			busy.Add(f);
			f.BeginInvoke(new Action(() => { try { act(); } catch (Exception e) { failed = e; } finally { busy.Remove(f); } }));
		}
		public static void Pump(Func<bool> until, int ms = 5000)
		{
			for (var end = DateTime.Now.AddMilliseconds(ms); !until() && DateTime.Now < end; Thread.Sleep(10))
				Application.DoEvents();
		}
		public static void Type(Control c, string text)
		{
			foreach (char ch in text)
				Call(c, "WndProc", Message.Create(c.Handle, 0x0102, (IntPtr)ch, IntPtr.Zero));
		}

		/// <summary>
		/// Runs start; meanwhile the topmost open dialog is handed to onTop each tick (not while a
		/// click posted to it runs). Message boxes onTop leaves (returns false) are answered Yes/OK.
		/// Returns the message boxes' texts.
		/// </summary>
		public static List<string> Run(Action start, Func<Form, bool> onTop = null)
		{
			var texts = new List<string>();
			var answered = new HashSet<Form>();
			var shown = new HashSet<Form>();
			var t = new System.Windows.Forms.Timer { Interval = 30 };
			t.Tick += (s, e) =>
			{
				Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
				if (top != null && failed != null)
					top.DialogResult = DialogResult.Cancel;	// unwinds after a failed step
				if (top == null || answered.Contains(top) || busy.Contains(top) || failed != null)
					return;
				if (top.GetType().Name != "MessageBoxForm")
				{
					shown.Add(top);
					if (onTop != null) onTop(top);
					return;
				}
				answered.Add(top);
				texts.Add(Get<string>(top, "msgbox_text"));
				if (onTop == null || !onTop(top))
				{
					var b = Get<MessageBoxButtons>(top, "msgbox_buttons");
					top.DialogResult = b == MessageBoxButtons.YesNo || b == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
				}
			};
			failed = null;
			t.Start();
			try { start(); }
			finally
			{
				t.Stop();
				t.Dispose();
				// the program leaves its dialogs to the finalizer, which Mono's forms don't survive
				foreach (Form f in shown) f.Dispose();
			}
			if (failed != null)
				throw new Exception("step failed", failed);
			return texts;
		}

		/// <summary>Runs start and then acts on the dialogs as they come up, one plan step each.</summary>
		public static List<string> Script(Action start, params (Type type, Action<Form> act)[] plan)
		{
			int i = 0;
			return Run(start, f =>
			{
				if (i >= plan.Length || plan[i].type != f.GetType()) return false;
				plan[i++].act(f);
				return true;
			});
		}

		public static string Res(string key) => TORTELIO.PrintBarrier.comm.Common.GetResourceString(key);
		public static string Res(string key, string arg) => TORTELIO.PrintBarrier.comm.Common.GetResourceString(key, arg);

		/// <summary>The main window with view 1 (ユーザー管理) open and its tree filled.</summary>
		public static FrmMain OpenUsers()
		{
			var main = new FrmMain();
			Run(() => { main.Show(); Pump(() => main.Controls[0] is CtlgrdDomainServer && !Get<bool>(main.Controls[0], "isFirstRun")); });
			Click(main, "mnuUserManage_Click");
			Pump(() => CtlManagerUser.sticManagerUser.cGroupTree.tvwGroup.Nodes.Count > 0);
			return main;
		}

		public static void Close(FrmMain main) { if (main != null) Run(() => { main.Close(); main.Dispose(); }); }
	}

	/// <summary>
	/// Test groups 5101 (営業部, sub-manager SM_T1) ⊃ 5102 (営業一課, SM_T2) with accounts u1 (in 5101)
	/// and u2 (in 5102), made with the rows and settings the user import makes.
	/// </summary>
	internal static class UserData
	{
		public const string Dom = "test.local";
		public static void Make()
		{
			TestDb.Connect();
			CAccessReg.CSetRegADLock(0);
			foreach (string t in new[] { "T_Limit", "T_LimitOther", "T_PageTrace", "T_RyoutSetting", "T_AllowPrinter", "T_AllowPrinterSub", "T_Account",
				"T_PageGroupTrace", "T_GroupRyoutSetting", "T_GroupAllowPrinter", "T_GroupAllowPrinterSub", "T_DocumentSet", "T_GroupDocumentSet" })
				TestDb.Exec("DELETE FROM " + t + " WHERE GroupID BETWEEN 5100 AND 5199");
			foreach (string t in new[] { "T_GroupLimit", "T_GroupLimitOther", "T_Group" })
				TestDb.Exec("DELETE FROM " + t + " WHERE ID BETWEEN 5100 AND 5199");
			TestDb.Exec("DELETE FROM T_SubManager WHERE Name LIKE 'SM_T%'");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('SM_T1', 'pc1', '127.0.0.1')");
			TestDb.Exec("INSERT INTO T_SubManager (Name, ComputerName, IP) VALUES ('SM_T2', 'pc2', '127.0.0.2')");
			Group(5101, 0, "510100", "営業部", "SM_T1");
			Group(5102, 5101, "510100000001", "営業一課", "SM_T2");
			Group(5103, 0, "510200", "総務部", "SM_T1");
			Account(5101, "u1", 3, 4);
			Account(5102, "u2", 5, 6);
		}

		static void Group(int id, int parent, string reportId, string name, string sub)
		{
			TestDb.Exec(string.Format("INSERT INTO T_Group (ID, GroupName, Parent, Type, ReportID, AD, SubManager, GroupID_Limit, Flag_Del) VALUES ({0}, '{1}', {2}, 2, '{3}', '{4}', '{5}', 0, 0)", id, name, parent, reportId, Dom, sub));
			CUserInfo.SaveGroupLimit(parent, id);
			CUserInfo.SavePageGroupTrace(parent, id);
			CUserInfo.SaveGroupAllowPrinter(parent, id);
			CUserInfo.SaveGroupRyoutSetting(parent, id);
		}

		static void Account(int group, string account, int clr, int mono)
		{
			TestDb.Exec(string.Format("INSERT INTO T_Account (GroupID, Account, Domain, Name, Pages_Clr, Pages_Mono) VALUES ({0}, '{1}', '{2}', '{1} name', {3}, {4})", group, account, Dom, clr, mono));
			CUserInfo.SaveAccountLimit(group, account, Dom);
			CUserInfo.SaveAccountTrace(group, account, Dom);
			CUserInfo.SaveAccountAllowPrinter(group, account, Dom);
			CUserInfo.SaveAccountRyoutSetting(group, account, Dom);
		}

		public static object One(string sql) => TestDb.Query(sql).Rows[0][0];

		/// <summary>Selects the account's row in the grid of view 1, as a click on it does.</summary>
		public static void SelectRow(CtlManagerUser ctl, int group, string account)
		{
			ctl.cGroupTree.SelectNode(group);
			int row = ctl.SearchUserInGrid(account, group, Dom);
			Assert.True(row >= 0);
			ctl.grdUser.CurrentRowIndex = row;
		}
	}

	[Collection("db")]
	public class UsersTests : IDisposable
	{
		FrmMain main;
		public void Dispose() => UserUi.Close(main);
		static string ServerLog() => File.Exists("/tmp/pbcsrv/server.log") ? File.ReadAllText("/tmp/pbcsrv/server.log") : "";

		[Fact]
		public void SelectingGroupsAndAccountsShowsTheirPrintedPages()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			var ctl = CtlManagerUser.sticManagerUser;
			ctl.cGroupTree.SelectNode(5101);
			// 5101 lists its child group and its own account; the panel sums the subtree
			var rows = ((DataTable)ctl.grdUser.DataSource).Rows.Cast<DataRow>().ToList();
			Assert.Equal(new[] { "営業一課", "" }, rows.Select(r => r[2].ToString()));
			Assert.Equal(new object[] { 11, 7 }, rows.Select(r => r[3]));
			Assert.Equal("10", UserUi.Get<Label>(main, "lblBW").Text);
			Assert.Equal("8", UserUi.Get<Label>(main, "lblColor").Text);
			UserData.SelectRow(ctl, 5102, "u2");
			Assert.Equal("6", UserUi.Get<Label>(main, "lblBW").Text);
			Assert.Equal("5", UserUi.Get<Label>(main, "lblColor").Text);
		}

		[Fact]
		public void SearchFindsAUserBelowTheSelectedGroup()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			var ctl = CtlManagerUser.sticManagerUser;
			ctl.cGroupTree.SelectNode(5101);
			int step = 0;
			var texts = UserUi.Run(() => UserUi.Click(ctl, "mnuPopTreeSearch_Click"), f =>
			{
				if (!(f is FrmSearch) || step == 2) return false;
				UserUi.Get<TextBox>(f, "txtAccount").Text = step++ == 0 ? "nobody" : "U2";
				UserUi.Post(f, "btnSearch_Click");
				return true;
			});
			// an unknown account is reported; a known one selects its group and its row
			Assert.Equal(new[] { UserUi.Res("MES_LOGVIEW_FIND_NOT") }, texts);
			Assert.Equal("営業一課", ctl.cGroupTree.tvwGroup.SelectedNode.Text);
			Assert.Equal("u2", ctl.grdUser[ctl.grdUser.CurrentRowIndex, 0]);
		}

		[Fact]
		public void ResetOfAGroupAndOfAnAccountGoesThroughTheSubManager()
		{
			UserData.Make();
			TestDb.Exec("UPDATE T_Group SET SubManager = 'SM_T1' WHERE ID = 5102");
			main = UserUi.OpenUsers();
			var ctl = CtlManagerUser.sticManagerUser;
			int logAt = ServerLog().Length;
			UserData.SelectRow(ctl, 5102, "u2");
			bool redrawn = false;	// the row is drawn again once its 印刷実績 reads 0
			InvalidateEventHandler seen = (s, e) => redrawn |= ctl.grdUser[ctl.grdUser.CurrentRowIndex, 3].ToString() == "0";
			ctl.grdUser.Invalidated += seen;
			var texts = UserUi.Run(() => UserUi.Click(ctl, "mnuPopGridReset_Click"));
			ctl.grdUser.Invalidated -= seen;
			Assert.True(redrawn);
			Assert.Equal(UserUi.Res("MES_USRMNG_RESET_SUCCESS", "SM_T1"), texts.Last());
			Assert.Equal(0, UserData.One("SELECT Pages_Clr + Pages_Mono FROM T_Account WHERE Account = 'u2'"));
			Assert.Equal(7, UserData.One("SELECT Pages_Clr + Pages_Mono FROM T_Account WHERE Account = 'u1'"));
			ctl.cGroupTree.SelectNode(5101);
			UserUi.Run(() => UserUi.Click(ctl, "mnuPopTreeReset_Click"));
			Assert.Equal(0, UserData.One("SELECT SUM(Pages_Clr + Pages_Mono) FROM T_Account WHERE GroupID IN (5101, 5102)"));
			// the packets as the sub-manager read them: one account of its group, then the whole subtree
			string log = ServerLog().Substring(logAt);
			Assert.Contains("UPTPRINTED user=2 account=u2 domain=test.local groups=5102 reduce=1", log);
			Assert.Contains("UPTPRINTED user=1 account= domain=test.local groups=5101,5102 reduce=1", log);
		}

		[Fact]
		public void UserSettingsUpdateMarksEachSubManager()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			var ctl = CtlManagerUser.sticManagerUser;
			ctl.cGroupTree.SelectNode(5101);
			CheckedListBox list = null;
			UserUi.Run(() => UserUi.Click(ctl, "mnuPopTreeSet_Click"), f =>
			{
				if (f is FrmSetUserInfo && UserUi.Get<Button>(f, "btnSendCancel").Text == "OK")
				{
					list = UserUi.Get<CheckedListBox>(f, "clbSub");
					UserUi.Post(f, "btnSendCancel_Click");
				}
				return false;
			});
			Assert.Equal(new[] { "SM_T1", "SM_T2" }, list.Items.Cast<string>());
			Assert.Equal(new[] { CheckState.Checked, CheckState.Indeterminate }, new[] { list.GetItemCheckState(0), list.GetItemCheckState(1) });
			// the reachable one got the user CSV, and the groups record where they were sent
			Assert.Contains("u1", File.ReadAllText("/tmp/pbcsrv/userinfo.csv"));
			Assert.Equal("SM_T1", UserData.One("SELECT SubManagerBak FROM T_Group WHERE ID = 5101"));
		}

		[Fact]
		public void ExportWritesTheFilesAndHasThemCompressed()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			foreach (string f in new[] { "SVRUserInfo.dat", "SVRSubInfo.ini", "UserInfo.cab" })
				File.Delete(f);
			TextBox file = null;
			UserUi.Run(() => UserUi.Click(main, "tskExportUserInfo_Click"), f =>
			{
				if (f is FrmProcessExportUserInfo && UserUi.Get<TextBox>(f, "txtFile").Text != "")
				{
					file = UserUi.Get<TextBox>(f, "txtFile");
					UserUi.Post(f, "btnCancel_Click");
				}
				return false;
			});
			Assert.Equal("UserInfo.cab", file.Text);
			Assert.Contains("u2\\test.local\\127.0.0.2", File.ReadAllLines("SVRUserInfo.dat"));
			Assert.Contains("127.0.0.1=SM_T1.pbc", File.ReadAllLines("SVRSubInfo.ini"));
			Assert.True(File.Exists("UserInfo.cab"));

			// closed from the title bar while the server compresses (held stopped): the export thread
			// ends at once, as by the cancel button, and not only when the server answers
			Action<string> server = sig => System.Diagnostics.Process.Start("kill", sig + " " + File.ReadAllText("/tmp/pbcsrv/server.pid").Trim()).WaitForExit();
			Thread worker = null;
			bool stopped;
			server("-STOP");
			try
			{
				UserUi.Run(() => UserUi.Click(main, "tskExportUserInfo_Click"), f =>
				{
					if (f is FrmProcessExportUserInfo && UserUi.Get<Label>(f, "lblInfo").Text == UserUi.Res("IDS_EXPORTUSERINFO_STATUS2"))
					{
						worker = UserUi.Get<Thread>(f, "ExeThd");
						f.Close();
					}
					return false;
				});
				stopped = worker.Join(3000);
			}
			finally { server("-CONT"); }
			Assert.True(stopped);
		}

		/// <summary>Edits a row of view 10 the way typing does and leaves it, which saves it.</summary>
		static List<string> EditSubManager(CtlgrdSubManager ctl, int row, string name, string machine, string ip)
		{
			var grd = UserUi.Get<DataGrid>(ctl, "grdSubManager");
			return UserUi.Run(() =>
			{
				grd.CurrentCell = new DataGridCell(row, 0);
				if (name != null) grd[row, 0] = name;
				if (machine != null) grd[row, 1] = machine;
				if (ip != null) grd[row, 2] = ip;
				grd.CurrentCell = new DataGridCell(row == 0 ? 1 : 0, 0);
			});
		}

		[Fact]
		public void SubManagersAreAddedRenamedAndDeleted()
		{
			UserData.Make();
			Environment.SetEnvironmentVariable("SystemRoot", Path.GetTempPath());
			Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TEMP"));
			main = UserUi.OpenUsers();
			UserUi.Click(main, "tskSubConstruct_Click");
			var ctl = (CtlgrdSubManager)main.Controls[0];
			var dt = UserUi.Get<DataTable>(ctl, "dt");
			UserUi.Pump(() => dt.Rows.Count > 0);
			int row = dt.Rows.Cast<DataRow>().ToList().FindIndex(r => r[0].ToString() == "");
			// double-click/F2/typing opens the cell's editor, the IP column's too
			var grd = UserUi.Get<DataGrid>(ctl, "grdSubManager");
			grd.CurrentCell = new DataGridCell(row, 2);
			UserUi.Call(ctl, "DoEdit");
			var box = ((TORTELIO.PrintBarrier.GridStyle.TextColumnStyle)grd.TableStyles[0].GridColumnStyles[2]).TextBox;
			Assert.True(box.Visible && box.Parent == grd);
			grd.EndEdit(grd.TableStyles[0].GridColumnStyles[2], row, true);
			// a name already used is refused; a new row is inserted
			Assert.NotEmpty(EditSubManager(ctl, row, "SM_T1", "pc3", "127.0.0.3"));
			Assert.Equal(0, UserData.One("SELECT COUNT(*) FROM T_SubManager WHERE ComputerName = 'pc3'"));
			Assert.Empty(EditSubManager(ctl, row, "SM_T3東京", "pc3", "127.0.0.3"));
			Assert.Equal("127.0.0.3", UserData.One("SELECT IP FROM T_SubManager WHERE Name = 'SM_T3東京'"));
			// renaming SM_T2 follows it into the groups; deleting SM_T3東京 is confirmed and noticed on close
			int sm2 = dt.Rows.Cast<DataRow>().ToList().FindIndex(r => r[0].ToString() == "SM_T2");
			EditSubManager(ctl, sm2, "SM_T2b", null, null);
			Assert.Equal("SM_T2b", UserData.One("SELECT SubManager FROM T_Group WHERE ID = 5102"));
			EditSubManager(ctl, row, "", "", "");
			Assert.Equal(0, UserData.One("SELECT COUNT(*) FROM T_SubManager WHERE Name = 'SM_T3東京'"));
			int logAt = ServerLog().Length;
			var texts = UserUi.Run(() => UserUi.Click(main, "tskSubManage_Click"));
			Assert.Equal(new[] { UserUi.Res("MES_SUBCOM_DELSUB_COLL") }, texts);
			UserUi.Pump(() => ServerLog().Length > logAt, 3000);
			Assert.Contains("PIPE DELSUBMANAGER OK", ServerLog().Substring(logAt));
			// the deleted station as the server reads it: its name in the system code page, a 0xFF byte, its IP
			System.Text.Encoding ansi = System.Text.Encoding.Default, latin1 = System.Text.Encoding.GetEncoding(28591);
			Assert.Contains(latin1.GetString(ansi.GetBytes("SM_T3東京").Concat(new byte[] { 0xff }).Concat(ansi.GetBytes("127.0.0.3\n")).ToArray()),
				latin1.GetString(File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "TEMP", "pbcUI2Sv.tmp"))));
		}

		[Fact]
		public void AGroupIsAssignedToASubManagerInView3()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			UserUi.Click(main, "tskSubManage_Click");
			var ctl = (CtlSubManageBulid)main.Controls[0];
			UserUi.Pump(() => ctl.cGroupTree.tvwGroup.Nodes.Count > 0);
			ctl.cGroupTree.SelectNode(5101);
			Assert.Equal("SM_T1", ctl.lsbSubManager.SelectedItem);
			ctl.lsbSubManager.SelectedItem = "SM_T2";
			UserUi.Run(() => ctl.btnSet.PerformClick());
			Assert.Equal(2, UserData.One("SELECT COUNT(*) FROM T_Group WHERE ID IN (5101, 5102) AND SubManager = 'SM_T2'"));
			// the tree's tooltip names the group's sub-manager
			var tree = ctl.cGroupTree.tvwGroup;
			var bounds = tree.SelectedNode.Bounds;
			UserUi.Call(ctl.cGroupTree, "tvwGroup_MouseDown", tree, new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + 2, 0));
			Assert.Equal("SM_T2", UserUi.Get<ToolTip>(ctl.cGroupTree, "toolTipOfNode").GetToolTip(tree));
		}
	}
}
