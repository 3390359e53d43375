/*
 * Drives startup paths of the main program: the connect wizard, the login check, the administrator
 * grid, the options form and switching views in FrmMain. Many steps call private handlers and read
 * private fields by reflection through Call and F, so they depend on those member names staying as
 * they are. Facts that change the connection call TestDb.Connect in finally, so later facts in the
 * db collection get the usual database back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using TORTELIO.PrintBarrier.comm;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>Start: connect wizard, login, administrators, options, the main window's views.</summary>
	[Collection("db")]
	public class MainTests
	{
		/// <summary>
		/// Reaches public and non-public instance members only; static members are not found.
		/// </summary>
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// GetMethod returns null for an unknown name, so Invoke then throws
		/// NullReferenceException. An overloaded name throws AmbiguousMatchException.
		/// </summary>
		static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
		/// <summary>Lets the views' load timers run, as the time before a user's next click does.</summary>
		static void Pump() { for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; ) Application.DoEvents(); }
		/// <summary>
		/// The cast throws InvalidCastException if the field has another type.
		/// </summary>
		static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

		[Fact]
		public void Wizard_CreatesTablesAndStoresTheSettings_ButRefusesADatabaseWithoutTables()
		{
			try
			{
				using (FrmWzdPro pro = new FrmWzdPro(TestDb.Server, "pbcwizard", TestDb.User, TestDb.Password, true, true))
					Assert.True(pro.Process());
				Assert.True(CAccessDB.isTableOK());
				Assert.Equal("pbcwizard", CAccessReg.CReadRegDBName());
				Assert.Equal(TestDb.User, CAccessReg.CReadRegDBUserID());
				Assert.Equal(TestDb.Password, CAccessReg.CReadRegDBPwd());
				Assert.Equal(1, CAccessReg.CReadRegDbConnectFlag());
				Assert.True(CAccessDB.ConnectDB());

				bool ok = true;
				// pbcnotables has no tables, so Process must show MES_FRMMAIN_DBCHK and return
				// false.
				FrmWzdPro refused = new FrmWzdPro(TestDb.Server, "pbcnotables", TestDb.User, TestDb.Password, false, false);
				var seen = TestDb.Answer(DialogResult.OK, () => ok = refused.Process());
				refused.Dispose();
				Assert.False(ok);
				Assert.Equal(new[] { Common.GetResourceString("MES_FRMMAIN_DBCHK") }, seen);
				Assert.Equal(ConnectionState.Closed, CAccessDB.connection.State);
				// The stored database name is unchanged, so a refused connection does not
				// overwrite the saved settings.
				Assert.Equal("pbcwizard", CAccessReg.CReadRegDBName());
			}
			finally
			{
				TestDb.Connect();
			}
		}

		[Fact]
		public void ConnectFromTheMenu_ReconnectsAndLeavesTheMainWindowUsable()
		{
			TestDb.Connect();
			FrmMain main = new FrmMain();
			try
			{
				UserUi.Run(() => { main.Show(); Pump(); });
				UserUi.Script(() => UserUi.Click(main, "mnuDBCreate_Click"), (typeof(FrmWzdCon), f =>
				{
					F<TextBox>(f, "txtServerName").Text = TestDb.Server;
					F<TextBox>(f, "txtDBName").Text = TestDb.Name;
					F<TextBox>(f, "txtUserID").Text = TestDb.User;
					F<TextBox>(f, "txtPSW").Text = TestDb.Password;
					UserUi.Post(f, "btnOK_Click");
				}));
				Assert.True(main.Enabled);
				Assert.IsType<CtlgrdDomainServer>(main.Controls[0]);
			}
			finally
			{
				UserUi.Close(main);
				TestDb.Connect();
			}
		}

		[Fact]
		public void Login_AcceptsAnAdministrator_AndRefusesAWrongPassword()
		{
			TestDb.Exec("DELETE FROM T_Authority");
			TestDb.Exec("INSERT INTO T_Authority (Name, Password, Dtime_Update) VALUES ('kanri', 'Pw1', GetDate())");
			FrmVerifyPassword frm = new FrmVerifyPassword();
			F<TextBox>(frm, "txtName").Text = "kanri";
			// "pw1" differs from the stored "Pw1" only in case, and it is refused, so the password
			// check is case-sensitive.
			F<TextBox>(frm, "txtPassword").Text = "pw1";
			var seen = TestDb.Answer(DialogResult.OK, () => Call(frm, "btnOK_Click", null, EventArgs.Empty));
			Assert.Equal(new[] { Common.GetResourceString("MES_VERIFYPWD_FAILED") }, seen);
			// DialogResult stays None, so the form stays open for another try.
			Assert.Equal(DialogResult.None, frm.DialogResult);
			F<TextBox>(frm, "txtPassword").Text = "Pw1";
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, frm.DialogResult);
			frm.Dispose();
		}

		static FrmSetPassword OpenAdministrators()
		{
			FrmSetPassword frm = new FrmSetPassword();
			frm.Show();
			return frm;
		}

		/// <summary>Types a row and leaves it, as the grid's row change does.</summary>
		static void Row(FrmSetPassword frm, int row, string name, string password)
		{
			DataView view = F<DataView>(frm, "dataView");
			view[row][0] = name;
			view[row][1] = password;
			// DataCheck validates the row first; ChangeDB writes the row only when canSort is
			// still true after the check.
			Call(frm, "DataCheck", row);
			if (F<bool>(frm, "canSort"))
				Call(frm, "ChangeDB", row);
		}

		[Fact]
		public void Administrators_AreWrittenRowByRow_CommittedOnOk_RolledBackOnCancel()
		{
			TestDb.Exec("DELETE FROM T_Authority");
			FrmSetPassword frm = OpenAdministrators();
			Row(frm, 0, "adm1", "p1");
			var seen = TestDb.Answer(DialogResult.OK, () => Row(frm, 1, "ADM1", "p2"));
			// "ADM1" repeats "adm1" in another case and is refused. The "2" is the row index 1
			// plus 1.
			Assert.Equal(new[] { Common.GetResourceString("MES_MNGER_AD_REPEAT", "2") }, seen);
			Row(frm, 1, "adm2", "p2");
			Row(frm, 0, "adm9", "p9");
			// Renaming row 0 to adm9 and clearing row 1 must leave one row, adm9/p9, after OK.
			Row(frm, 1, "", "");
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			// OK commits and clears the transaction.
			Assert.Null(CAccessDB.myTransaction);
			DataTable t = TestDb.Query("SELECT Name, Password FROM T_Authority");
			Assert.Single(t.Rows);
			Assert.Equal("adm9", t.Rows[0]["Name"]);
			Assert.Equal("p9", t.Rows[0]["Password"]);

			frm = OpenAdministrators();
			Row(frm, 1, "adm3", "p3");
			TestDb.Answer(DialogResult.Cancel, () => Call(frm, "btnCancel_Click", null, EventArgs.Empty));
			// The row added before Cancel is rolled back, so T_Authority still has one row.
			Assert.Single(TestDb.Query("SELECT Name FROM T_Authority").Rows);
		}

		[Fact]
		public void Options_AreSavedAndShownAgain_AndPrintedDataIsDeletedByDateRange()
		{
			TestDb.Connect();
			FrmOption frm = new FrmOption();
			F<CheckBox>(frm, "chkUse").Checked = true;
			F<CheckBox>(frm, "chkAutoAdd").Checked = false;
			F<TextBox>(frm, "txtGroup").Text = "既定グループ";
			Call(frm, "btnOK_Click", null, EventArgs.Empty);
			frm.Dispose();
			frm = new FrmOption();
			Assert.True(F<CheckBox>(frm, "chkUse").Checked);
			Assert.False(F<CheckBox>(frm, "chkAutoAdd").Checked);
			Assert.Equal("既定グループ", F<TextBox>(frm, "txtGroup").Text);
			// Restores both flags to 1 so later facts are not affected by the options saved here.
			TestDb.Exec("UPDATE T_Option SET Flag_LogInCheck = 1, Flag_UserAdd = 1");

			TestDb.Exec("DELETE FROM T_PrintedData");
			foreach (string d in new[] { "2024/01/31 10:00:00", "2024/02/01 00:00:00", "2024/02/10 09:00:00", "2024/03/01 00:00:00", "2024/03/01 15:00:00" })
				TestDb.Exec("INSERT INTO T_PrintedData (PrintDateTime, GroupID, Account, Pages) VALUES ('" + d + "', 1, 'u', 1)");
			F<DateTimePicker>(frm, "cmbStartDate").Value = new DateTime(2024, 2, 1);
			F<DateTimePicker>(frm, "cmbEndDate").Value = new DateTime(2024, 3, 1);
			TestDb.Answer(DialogResult.OK, () => Call(frm, "btnDelete_Click", null, EventArgs.Empty));
			DataTable t = TestDb.Query("SELECT PrintDateTime FROM T_PrintedData");
			Assert.Single(t.Rows);
			// The range 2/1 to 3/1 also deletes 3/1 15:00, so the end date covers its whole day;
			// only 1/31 remains.
			Assert.Equal(new DateTime(2024, 1, 31, 10, 0, 0), t.Rows[0][0]);
			frm.Dispose();
		}

		[Fact]
		public void EveryView_OpensFromTheMainWindow_AndReplacesThePreviousOne_AndTheVersionBoxShowsTheVersion()
		{
			TestDb.Exec("DELETE FROM T_SubManager WHERE ComputerName IS NULL OR ComputerName = ''");
			// tskLoadUser and mnuUserManage come again at the end to check that a view shown
			// before opens again.
			string[,] steps = {
				{ "mnuUserManage_Click", "CtlManagerUser" }, { "tskLoadUser_Click", "CtlLoadUser" }, { "mnuEnvironment_Click", "CtlgrdDomainServer" },
				{ "tskSubManage_Click", "CtlSubManageBulid" }, { "tskSubConstruct_Click", "CtlgrdSubManager" }, { "mnuLogShow_Click", "CtlDispLog" },
				{ "tskLogHis_Click", "CtlColLogHis" }, { "tskLogDel_Click", "CtlDelLog" }, { "mnuLogCollect_Click", "CtlColLogSch" },
				{ "mnuReportCreate_Click", "CtlReportDataSet" }, { "tskReportMakeSchedule_Click", "CtlReportschedule" }, { "tskLoadUser_Click", "CtlLoadUser" },
				{ "mnuUserManage_Click", "CtlManagerUser" } };
			FrmMain main = null;
			List<string> opened = new List<string>(), expected = new List<string>();
			List<string> seen = TestDb.Answer(DialogResult.OK, () =>
			{
				main = new FrmMain();
				main.Show();
				Pump();
				int count = main.Controls.Count;
				for (int i = 0; i < steps.GetLength(0); i++)
				{
					Call(main, steps[i, 0], null, EventArgs.Empty);
					Pump();
					// The control count is appended to the name and must equal the count taken at
					// start, so each view replaces the previous one instead of being added.
					expected.Add(steps[i, 1] + count);
					opened.Add(main.Controls[0].GetType().Name + main.Controls.Count);
				}
			});
			main.Dispose();
			// On failure, the message lists the views opened and the texts of any message boxes
			// shown.
			Assert.True(expected.SequenceEqual(opened), string.Join(", ", opened) + " | " + string.Join(" / ", seen));
			using (FrmQueryRevision version = new FrmQueryRevision())
				Assert.Contains(typeof(FrmMain).Assembly.GetName().Version.ToString(), F<Label>(version, "lblVersion").Text);
		}
	}
}
