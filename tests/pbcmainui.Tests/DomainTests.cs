/*
 * Runs CtlgrdDomainServer and the views around it against the shared test database and a local
 * LDAP server. It calls their private handlers and fields by reflection through Call and Field
 * rather than through real clicks. The constructor empties the domain tables and builds a fresh
 * FrmMain hosting the grid, so each test starts from an empty server list. SetRow and GetUsers
 * stand in for a row leave and the get-user menu, and Dialogs answers every message box from a
 * timer thread while recording its text for the asserts. Tests that read the directory first
 * restart the LDAP server with ResetDirectory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using TORTELIO.PrintBarrier.comm;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>
	/// Domain server list (CtlgrdDomainServer), getting users from the directory stand-in
	/// (FrmGetUserInfo + CGetUserInfoClass against slapd) and the user-info schedule (CtlLoadUser).
	/// </summary>
	[Collection("db")]
	public class DomainTests : IDisposable
	{
		const string AD = "EXAMPLE";
		/// <summary>
		/// Folder holding the LDAP server's start.sh and stop.sh, one level above the test
		/// binaries.
		/// </summary>
		static readonly string Ldap = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "stubs", "ldap");
		readonly FrmMain main;
		readonly CtlgrdDomainServer grid;
		readonly Dialogs dialogs = new Dialogs();

		public DomainTests()
		{
			TestDb.Connect();
			CAccessReg.CSetRegADLock(0);
			// Only the directory-derived rows of T_Account and T_Group are removed (domain
			// example.local, AD set), so other rows in the shared database stay.
			foreach (string t in new[] { "T_DomainServerInfo", "T_DM_Account", "T_DM_Group", "T_Group_Relation" })
				TestDb.Exec("DELETE FROM " + t);
			TestDb.Exec("DELETE FROM T_Account WHERE Domain = 'example.local'");
			TestDb.Exec("DELETE FROM T_Group WHERE AD IS NOT NULL");
			main = new FrmMain();
			grid = new CtlgrdDomainServer();
			main.Controls.Add(grid);
			// Reading Handle makes the form and then the grid create their windows before
			// FillUserInfo loads the grid.
			IntPtr h = main.Handle;
			h = Field<DataGrid>(grid, "grdDomainServer").Handle;
			Call(grid, "FillUserInfo");
		}

		public void Dispose()
		{
			// The dialog timer is stopped first, then the form is disposed, and the grid goes with
			// it as one of its controls.
			dialogs.Dispose();
			main.Dispose();
		}

		[Fact]
		public void RowLeave_SavesValidRow_RefusesBadOnes()
		{
			// A valid first row is stored with UserInputType '1'. Values are trimmed before
			// comparing, so padded columns still match.
			Assert.True(SetRow(0, AD, "127.0.0.1", "Administrator", "Passw0rd"));
			DataTable t = TestDb.Query("SELECT Name, IP, Account, Password, UserInputType FROM T_DomainServerInfo");
			Assert.Equal(new object[] { AD, "127.0.0.1", "Administrator", "Passw0rd", "1" }, t.Rows.Cast<DataRow>().Single().ItemArray.Select(v => (object)v.ToString().Trim()));

			// Four refusals: an IP octet of 256, an all-digit name, the lower-case spelling of row
			// 0's name, and row 0's IP again.
			Assert.False(SetRow(1, "OTHER", "10.0.0.256", "admin", "x"));
			Assert.False(SetRow(1, "12345", "10.0.0.1", "admin", "x"));
			Assert.False(SetRow(1, "example", "10.0.0.2", "admin", "x"));
			Assert.False(SetRow(1, "OTHER", "127.0.0.1", "admin", "x"));
			// Distinct folds repeated texts, so the three keys are the messages in the order they
			// first appeared, not one per refusal.
			Assert.Equal(new[] { "MES_USERGET_INPUT_IP", "MES_USERGET_INPUT_SIGNAL", "MES_USERGET_LINE_REPEAT" }.Select(k => Common.GetResourceString(k)), dialogs.Texts.Distinct());
			// None of the refused rows is saved, so only row 0 remains.
			Assert.Equal(1, TestDb.Query("SELECT Name FROM T_DomainServerInfo").Rows.Count);
		}

		[Fact]
		public void EditRow_UpdatesReplacesRenamesAndDeletes()
		{
			SetRow(0, AD, "127.0.0.1", "Administrator", "Passw0rd");
			// Changing only the password updates the row. A new name and IP then replace it, and a
			// case-only rename is kept as typed.
			Assert.True(SetRow(0, AD, "127.0.0.1", "Administrator", "secret"));
			Assert.True(SetRow(0, "OTHER", "127.0.0.2", "Administrator", "secret"));
			Assert.Equal(new[] { "OTHER|127.0.0.2|secret" }, Column("SELECT Name + '|' + IP + '|' + Password FROM T_DomainServerInfo"));
			Assert.True(SetRow(0, "Other", "127.0.0.2", "Administrator", "secret"));
			Assert.Equal(new[] { "Other" }, Column("SELECT Name FROM T_DomainServerInfo"));
			SetRow(1, "SECOND", "127.0.0.3", "admin", "x");
			// Clearing every cell of a saved row deletes it from T_DomainServerInfo.
			Assert.True(SetRow(1, "", "", "", ""));
			Assert.Equal(new[] { "Other" }, Column("SELECT Name FROM T_DomainServerInfo"));
			// Exactly two message boxes appear over the whole sequence, in this order.
			Assert.Equal(new[] { "MES_USERGET_DC_UPDEL", "MES_USERGET_DC_DEL" }.Select(k => Common.GetResourceString(k, "\n")), dialogs.Texts);
		}

		[Fact]
		public void DoEdit_OpensTheCellEditor_IpColumnToo()
		{
			main.Show();
			DataGrid g = Field<DataGrid>(grid, "grdDomainServer");
			foreach (int col in new[] { 0, 1 })
			{
				// The user's click on the cell, then the double-click/F2/typing that calls DoEdit.
				System.Drawing.Rectangle r = g.GetCellBounds(0, col);
				// lParam packs y in the high word and x in the low word, 2 pixels inside the cell,
				// and wParam 1 marks the left button held. Example: a cell at x 50, y 20 gives (22
				// << 16) + 52. The next message, 0x202, is the matching button-up.
				WinAPI.SendMessage(g.Handle.ToInt32(), WinAPI.WM_LBUTTONDOWN, 1, ((r.Y + 2) << 16) + r.X + 2);
				WinAPI.SendMessage(g.Handle.ToInt32(), 0x202, 0, ((r.Y + 2) << 16) + r.X + 2);
				Call(grid, "DoEdit");
				// Both the name column 0 and the IP column 1 must show their editor box as a child
				// of the grid.
				TextBox box = ((TORTELIO.PrintBarrier.GridStyle.TextColumnStyle)g.TableStyles[0].GridColumnStyles[col]).TextBox;
				Assert.True(box.Visible && box.Parent == g, "column " + col);
			}
		}

		[Fact]
		public void CsvImportExport_RoundTrips()
		{
			string dir = Path.Combine(Path.GetTempPath(), "pbc-domain-csv");
			Directory.CreateDirectory(dir);
			string src = Path.Combine(dir, "in.csv"), dst = Path.Combine(dir, "out.csv");
			// The third line has a three-part IP and is rejected. That shows one
			// MES_USERGET_CSV_ERR box, and import returns 2, the number of rows taken in.
			File.WriteAllLines(src, new[] { "DOM1,192.168.0.1,admin,pw1", "DOM2,192.168.0.2,admin,pw2", "BAD,1.2.3,admin,pw" });

			Assert.Equal(2, Call(grid, "ImportCSV", src));
			Assert.Equal(new[] { Common.GetResourceString("MES_USERGET_CSV_ERR") }, dialogs.Texts);
			Assert.Equal(2, TestDb.Query("SELECT Name FROM T_DomainServerInfo WHERE UserInputType = '1'").Rows.Count);
			Assert.Equal(2, Call(grid, "ExportCSV", dst));
			// Export writes the two imported rows back in the input's format, so the lines of both
			// files match.
			Assert.Equal(File.ReadAllLines(src).Take(2), File.ReadAllLines(dst));
		}

		[Fact]
		public void HeaderSort_OrdersRowsByTheColumn()
		{
			SetRow(0, "BETA", "10.0.0.1", "admin", "x");
			SetRow(1, "ALPHA", "10.0.0.2", "admin", "x");
			FieldInfo f = typeof(CtlgrdDomainServer).GetField("sortStyle", BindingFlags.Instance | BindingFlags.NonPublic);
			object sort = f.GetValue(grid);
			sort.GetType().GetField("Column").SetValue(sort, 0);
			sort.GetType().GetField("AscOrDesc").SetValue(sort, true);
			// If sortStyle is a struct, GetValue returns a boxed copy, so the changed value is
			// written back with SetValue before FillSortDB reads it.
			f.SetValue(grid, sort);
			Call(grid, "FillSortDB");
			// ALPHA now comes before BETA. The third row's name is empty, hence the trailing
			// comma.
			Assert.Equal("ALPHA,BETA,", Cell(0, 0) + "," + Cell(1, 0) + "," + Cell(2, 0));
		}

		[Fact]
		public void GetUsers_FillsDomainTables_AndReportsInGrid()
		{
			ResetDirectory();
			// the row is typed in and not yet saved: getting users saves it first
			DataTable dt = Field<DataTable>(grid, "dt");
			dt.Rows[0][0] = AD; dt.Rows[0][1] = "127.0.0.1"; dt.Rows[0][2] = "Administrator"; dt.Rows[0][3] = "Passw0rd";
			GetUsers();

			// No message box appears at all, and the unsaved row is now in T_DomainServerInfo.
			// Column 4 of the grid holds the domain's result text.
			Assert.Empty(dialogs.Texts);
			Assert.Equal(new[] { AD }, Column("SELECT Name FROM T_DomainServerInfo"));
			Assert.Equal("ユーザー情報転送は完了しました。", Cell(0, 4));
			Assert.Equal(new[] { "Develop", "Sales", "Tokyo" }, Column("SELECT GroupName FROM T_DM_Group WHERE AD = 'EXAMPLE' ORDER BY GroupName"));
			// Flag_Do is 2 for each account after a first fetch. After a second fetch, the next
			// test finds 3 for known accounts and 1 for new ones.
			Assert.Equal(new[] { "hsato|Hanako Sato|Sales|2", "itanaka|Ichiro Tanaka|Develop|2", "jsuzuki|Jiro Suzuki|Sales Tokyo|2", "tyamada|Taro Yamada|Sales|2" },
				Column("SELECT Account + '|' + Name + '|' + PostName + '|' + CAST(Flag_Do AS varchar) FROM T_DM_Account WHERE Domain = 'example.local' ORDER BY Account"));
		}

		[Fact]
		public void GetUsers_BadPassword_FailsTheDomainOnly()
		{
			ResetDirectory();
			SetRow(0, AD, "127.0.0.1", "Administrator", "wrong");
			GetUsers();

			// A wrong password marks only this domain as failed in its result cell and writes no
			// directory groups.
			Assert.Equal(AD + "への接続は失敗しました。", Cell(0, 4));
			Assert.Equal(0, TestDb.Query("SELECT ID FROM T_DM_Group").Rows.Count);
		}

		[Fact]
		public void GetUsersAgain_FollowsDirectoryChanges_UnderMappedGroup_ThenRowDeleteDropsGroups()
		{
			ResetDirectory();
			SetRow(0, AD, "127.0.0.1", "Administrator", "Passw0rd");
			GetUsers();
			// View 3 takes OU=Sales (with OU=Tokyo) into the managed tree.
			string top = NextTop();
			// NextTop is read before this take-in because Sales, the new top-level group, gets
			// that ReportID.
			TakeIn(Build(), "Sales", null);
			int sales = Int("SELECT ID FROM T_Group WHERE GroupName = 'Sales' AND AD = 'EXAMPLE'");
			int tokyo = Int("SELECT ID FROM T_Group WHERE GroupName = 'Tokyo' AND AD = 'EXAMPLE'");

			// Six LDIF changes: Taro's department becomes Marketing, Hanako is deleted, Ichiro
			// moves from Develop to Sales, and OU Osaka is added under Sales with two new users,
			// one with an apostrophe in his name.
			LdapModify(
				"dn: CN=Taro Yamada,OU=Sales,DC=example,DC=local\nchangetype: modify\nreplace: department\ndepartment: Marketing\n",
				"dn: CN=Hanako Sato,OU=Sales,DC=example,DC=local\nchangetype: delete\n",
				"dn: CN=Ichiro Tanaka,OU=Develop,DC=example,DC=local\nchangetype: moddn\nnewrdn: CN=Ichiro Tanaka\ndeleteoldrdn: 1\nnewsuperior: OU=Sales,DC=example,DC=local\n",
				"dn: OU=Osaka,OU=Sales,DC=example,DC=local\nchangetype: add\nobjectClass: organizationalUnit\nou: Osaka\n",
				"dn: CN=Saburo Ito,OU=Osaka,OU=Sales,DC=example,DC=local\nchangetype: add\nobjectClass: user\ncn: Saburo Ito\nsn: Ito\nsAMAccountName: sito\n",
				"dn: CN=Ken O'Brien,OU=Osaka,OU=Sales,DC=example,DC=local\nchangetype: add\nobjectClass: user\ncn: Ken O'Brien\nsn: O'Brien\nsAMAccountName: kobrien\n");
			GetUsers();

			Assert.Equal("ユーザー情報転送は完了しました。", Cell(0, 4));
			// New OU under a mapped group: its own group, next ReportID under the parent, relation row.
			DataRow osaka = TestDb.Query("SELECT ID, Parent, Type, ReportID FROM T_Group WHERE GroupName = 'Osaka'").Rows.Cast<DataRow>().Single();
			// Child ReportIDs append a six-digit counter to the parent's. Tokyo took top + 000001
			// at take-in, so Osaka gets top + 000002; for example, top 000003 gives 000003000002.
			Assert.Equal(new object[] { sales, 2, top + "000002" }, new object[] { Convert.ToInt32(osaka["Parent"]), Convert.ToInt32(osaka["Type"]), osaka["ReportID"].ToString().Trim() });
			Assert.Equal(Convert.ToInt32(osaka["ID"]), Int("SELECT r.New_ID FROM T_Group_Relation r JOIN T_DM_Group d ON r.ID = d.ID WHERE d.GroupName = 'Osaka'"));
			// Changed, moved and new users reach T_Account under the mapped groups; the deleted one goes.
			Assert.Equal(new[] { "itanaka|" + sales + "|Develop", "jsuzuki|" + tokyo + "|", "kobrien|" + osaka["ID"] + "|", "sito|" + osaka["ID"] + "|", "tyamada|" + sales + "|Marketing" },
				Column("SELECT Account + '|' + CAST(GroupID AS varchar) + '|' + ISNULL(PostName,'') FROM T_Account WHERE Domain = 'example.local' ORDER BY Account"));
			// Known accounts now have Flag_Do 3 and the two new ones have 1. The deleted account
			// has no row.
			Assert.Equal(new[] { "itanaka|3", "jsuzuki|3", "kobrien|1", "sito|1", "tyamada|3" },
				Column("SELECT Account + '|' + CAST(Flag_Do AS varchar) FROM T_DM_Account ORDER BY Account"));
			// a name with an apostrophe is stored as it is, in both tables
			Assert.Equal(new[] { "Ken O'Brien", "Ken O'Brien" }, Column("SELECT Name FROM T_Account WHERE Account = 'kobrien' UNION ALL SELECT Name FROM T_DM_Account WHERE Account = 'kobrien'"));

			// Deleting the domain server row removes its groups (prdDeleteGroup) and directory tables.
			Assert.True((bool)Call(grid, "DeleteDB", 0));
			Assert.Equal(0, TestDb.Query("SELECT ID FROM T_Group WHERE AD = 'EXAMPLE'").Rows.Count);
			Assert.Equal(0, TestDb.Query("SELECT ID FROM T_DM_Group").Rows.Count + TestDb.Query("SELECT ID FROM T_Group_Relation").Rows.Count + TestDb.Query("SELECT Name FROM T_DomainServerInfo").Rows.Count);
		}

		[Fact]
		public void SubManageBuild_TakesDomainGroupsIn_OnceEach_AndRemovesThem()
		{
			ResetDirectory();
			SetRow(0, AD, "127.0.0.1", "Administrator", "Passw0rd");
			GetUsers();
			string top = NextTop();
			CtlSubManageBulid view = Build();
			// Sales is taken in twice, and the second time adds nothing. That leaves three groups:
			// Sales, Tokyo as its child, and Develop placed under Sales.
			TakeIn(view, "Sales", null);
			TakeIn(view, "Develop", "Sales");
			TakeIn(view, "Sales", null);

			Assert.Equal(new[] { "Sales|0|" + top, "Tokyo|Sales|" + top + "000001", "Develop|Sales|" + top + "000002" },
				Column("SELECT g.GroupName + '|' + ISNULL(p.GroupName, '0') + '|' + g.ReportID FROM T_Group g LEFT JOIN T_Group p ON g.Parent = p.ID WHERE g.AD = 'EXAMPLE' ORDER BY g.ReportID"));
			// Each managed group has exactly one relation row to the directory group of the same
			// name.
			Assert.Equal(3, Int("SELECT COUNT(*) FROM T_Group_Relation r JOIN T_Group g ON r.New_ID = g.ID JOIN T_DM_Group d ON r.ID = d.ID AND d.GroupName = g.GroupName"));
			Assert.Equal(new[] { "hsato|Sales", "itanaka|Develop", "jsuzuki|Tokyo", "tyamada|Sales" },
				Column("SELECT a.Account + '|' + g.GroupName FROM T_Account a JOIN T_Group g ON a.GroupID = g.ID WHERE a.Domain = 'example.local' ORDER BY a.Account"));
			// what limits, resets and layout read: GroupID_Limit 0, layout and allowed-printer rows for each group and account
			Assert.Equal(0, Int("SELECT COUNT(*) FROM T_Group g WHERE g.AD = 'EXAMPLE' AND (g.GroupID_Limit IS NULL OR NOT EXISTS (SELECT 1 FROM T_GroupRyoutSetting s WHERE s.GroupID = g.ID) OR NOT EXISTS (SELECT 1 FROM T_GroupAllowPrinter p WHERE p.GroupID = g.ID))"));
			Assert.Equal(4, Int("SELECT COUNT(*) FROM T_Account a JOIN T_RyoutSetting s ON s.Account = a.Account AND s.GroupID = a.GroupID JOIN T_AllowPrinter p ON p.Account = a.Account AND p.GroupID = a.GroupID WHERE a.Domain = 'example.local'"));

			// After the single MES_SUBMNG_GROUP_REMOVE box, removing Sales from the managed tree
			// also removes its child groups, their relation rows and the domain's accounts.
			Call(view, "cGroupTree_AfterSelectEventHandler", view, new TreeViewEventArgs(Node(view.cGroupTree.tvwGroup.Nodes, "Sales")));
			Call(view, "btnRemove_Click", view, EventArgs.Empty);
			Assert.Equal(new[] { Common.GetResourceString("MES_SUBMNG_GROUP_REMOVE") }, dialogs.Texts);
			Assert.Equal(0, Int("SELECT COUNT(*) FROM T_Group WHERE AD = 'EXAMPLE'") + Int("SELECT COUNT(*) FROM T_Group_Relation") + Int("SELECT COUNT(*) FROM T_Account WHERE Domain = 'example.local'"));
		}

		[Fact]
		public void UserInfoSchedule_IsKeptAndShownAgain()
		{
			CtlLoadUser view = new CtlLoadUser();
			Call(view, "CtlLoadUser_Load", view, EventArgs.Empty);
			Field<RadioButton>(view, "rdoWeek").Checked = true;
			// Index 3 of the weekday list shows as 水曜日 and index 22 of the times as 22:00, as the
			// second view reads them back.
			Field<ComboBox>(view, "cmbWeekDay").SelectedIndex = 3;
			Field<ComboBox>(view, "cmbTime").SelectedIndex = 22;
			Field<TextBox>(view, "txtPath").Text = "/tmp/users.csv";
			Call(view, "btnSet_Click", view, EventArgs.Empty);

			CtlLoadUser again = new CtlLoadUser();
			Call(again, "CtlLoadUser_Load", again, EventArgs.Empty);
			Assert.True(Field<RadioButton>(again, "rdoWeek").Checked);
			Assert.True(Field<ComboBox>(again, "cmbWeekDay").Visible && !Field<NumericUpDown>(again, "nudDay").Visible);
			Assert.Equal("水曜日|22:00|/tmp/users.csv", Field<ComboBox>(again, "cmbWeekDay").Text + "|" + Field<ComboBox>(again, "cmbTime").Text + "|" + Field<TextBox>(again, "txtPath").Text);
			// The registry keeps a weekly schedule as kind 2.
			Assert.Equal(2, CAccessReg.CReadRegUserSchedule());
		}

		// Types the four cells of a row, then leaves it (the grid saves on row change).
		bool SetRow(int row, string name, string ip, string account, string pwd)
		{
			DataTable dt = Field<DataTable>(grid, "dt");
			dt.Rows[row][0] = name; dt.Rows[row][1] = ip; dt.Rows[row][2] = account; dt.Rows[row][3] = pwd;
			// ProcessChange returns true when the row was saved or deleted, and false when it was
			// refused.
			return (bool)Call(grid, "ProcessChange", row);
		}

		void GetUsers()
		{
			Field<DataGrid>(grid, "grdDomainServer").CurrentCell = new DataGridCell(0, 0);
			Call(grid, "mnuGetUserInfo_Click", grid, EventArgs.Empty);
		}

		static string NextTop()
		{
			// Top-level groups have Type 2 and a six-digit ReportID, and LEN = 6 leaves out the
			// longer child IDs. The next ID is the highest plus one, zero-padded: 000004 gives
			// 000005, and an empty table gives 000001.
			return (Int("SELECT ISNULL(MAX(CAST(ReportID AS int)), 0) FROM T_Group WHERE Type = 2 AND LEN(ReportID) = 6") + 1).ToString("000000");
		}

		CtlSubManageBulid Build()
		{
			CtlSubManageBulid view = new CtlSubManageBulid();
			main.Controls.Add(view);
			// The view is placed on the form before its Load handler is called by hand.
			Call(view, "CtlSubManageBulid_Load", view, EventArgs.Empty);
			return view;
		}

		// Selects the directory group (and the managed group to add under, null = top level) and adds it.
		static void TakeIn(CtlSubManageBulid view, string group, string under)
		{
			view.tvwDomain.SelectedNode = Node(view.tvwDomain.Nodes, group);
			if (under == null)
				Call(view, "btnAddTop_Click", view, EventArgs.Empty);
			else
			{
				Call(view, "cGroupTree_AfterSelectEventHandler", view, new TreeViewEventArgs(Node(view.cGroupTree.tvwGroup.Nodes, under)));
				Call(view, "btnAddChild_Click", view, EventArgs.Empty);
			}
		}

		static TreeNode Node(TreeNodeCollection nodes, string text)
		{
			foreach (TreeNode n in nodes)
			{
				// The search is depth-first: a node's own text is checked before its subtree, and
				// the first match in tree order wins. It returns null if nothing matches.
				TreeNode found = n.Text == text ? n : Node(n.Nodes, text);
				if (found != null)
					return found;
			}
			return null;
		}

		string Cell(int row, int col)
		{
			return Field<DataTable>(grid, "dt").Rows[row][col].ToString();
		}

		static IEnumerable<string> Column(string sql)
		{
			// Each value is trimmed, so trailing spaces in stored text don't affect the
			// comparisons.
			return TestDb.Query(sql).Rows.Cast<DataRow>().Select(r => r[0].ToString().Trim()).ToArray();
		}

		static int Int(string sql)
		{
			return Convert.ToInt32(TestDb.Query(sql).Rows[0][0]);
		}

		static void ResetDirectory()
		{
			// Stops and then starts the LDAP server through its scripts, and each script must exit
			// with 0.
			Run("bash", Path.Combine(Ldap, "stop.sh"), "");
			Run("bash", Path.Combine(Ldap, "start.sh"), "");
		}

		static void LdapModify(params string[] changes)
		{
			// Uses a simple bind (-x) as the directory administrator. Each change ends with a
			// newline, so joining them with another newline puts the blank line LDIF needs between
			// records.
			Run("ldapmodify", "-x -H ldap://127.0.0.1:389/ -D CN=Administrator,CN=Users,DC=example,DC=local -w Passw0rd", string.Join("\n", changes));
		}

		static void Run(string file, string args, string input)
		{
			var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardInput = true });
			p.StandardInput.Write(input);
			// Closing standard input gives the process end of input, so it can finish before
			// WaitForExit.
			p.StandardInput.Close();
			p.WaitForExit();
			Assert.Equal(0, p.ExitCode);
		}

		static object Call(object o, string name, params object[] args)
		{
			// Takes the first method with that name and argument count, public or private. If
			// there is none, ms[0] throws IndexOutOfRangeException.
			MethodInfo[] ms = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where(m => m.Name == name && m.GetParameters().Length == args.Length).ToArray();
			return ms[0].Invoke(o, args);
		}

		static T Field<T>(object o, string name)
		{
			// Reads instance fields only, public or private. A missing name gives
			// NullReferenceException, because GetValue is then called on null.
			return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		/// <summary>Answers every message box with its first (OK/Yes) button (keeping its text) and closes
		/// the user-info dialog once it has finished.</summary>
		sealed class Dialogs : IDisposable
		{
			public readonly List<string> Texts = new List<string>();
			readonly HashSet<Form> done = new HashSet<Form>();
			readonly System.Threading.Timer timer;

			public Dialogs()
			{
				// Ticks every 100 ms on a thread-pool thread, apart from the UI thread that shows
				// the boxes.
				timer = new System.Threading.Timer(_ => Tick(), null, 100, 100);
			}

			void Tick()
			{
				try
				{
					// ToArray copies the list of open forms, since boxes open and close while the
					// loop runs.
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					{
						if (done.Contains(f))
							continue;
						// The message box form is found by its type name, and its private buttons
						// and msgbox_text fields are read by reflection.
						if (f.GetType().Name == "MessageBoxForm")
						{
							// A box whose buttons are not built yet is skipped and retried on the
							// next tick.
							Button ok = Field<Button[]>(f, "buttons").FirstOrDefault(b => b != null);
							if (ok == null)
								continue;
							// Marking the form as done keeps later ticks from answering or
							// recording it twice.
							done.Add(f);
							// Texts is filled from the timer thread, hence the lock.
							lock (Texts) Texts.Add(Field<string>(f, "msgbox_text"));
							// BeginInvoke runs the click on the box's own UI thread.
							f.BeginInvoke(new MethodInvoker(ok.PerformClick));
						}
						else if (f is FrmGetUserInfo && Field<bool>(f, "bEnd"))
						{
							// The user-info dialog is closed only once its bEnd field is true.
							done.Add(f);
							f.BeginInvoke(new MethodInvoker(f.Close));
						}
					}
				}
				catch (Exception) { }
			}

			public void Dispose()
			{
				timer.Dispose();
			}
		}
	}
}
