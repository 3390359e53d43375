/*
 * Opens the limit dialog FrmLimitSet from the user-management view as a user would, and scripts
 * each dialog that follows in the order it appears. After each save it checks the rows written for
 * limits, keywords, header/footer and stamp presets, allowed printers and layout. Most facts then
 * reopen the dialog and check that the stored values load back into the same controls. Open seeds
 * the data and stores the window in main, which Dispose closes after each fact. RefusedSaves
 * covers the cases where OK only shows a message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>FrmLimitSet (プロパティ) and its dialogs, opened from view 1 as the user does.</summary>
	[Collection("db")]
	public class LimitsTests : IDisposable
	{
		/// <summary>
		/// Set by Open; Dispose passes it to UserUi.Close.
		/// </summary>
		FrmMain main;
		public void Dispose() => UserUi.Close(main);
		static T C<T>(Form f, string name) => UserUi.Get<T>(f, name);
		static void Num(Form f, string name, int v) => C<NumericUpDown>(f, name).Value = v;
		/// <summary>
		/// Takes the first row, so a query with no rows throws instead of returning null.
		/// </summary>
		static DataRow Row(string sql) => TestDb.Query(sql).Rows[0];

		/// <summary>The allowed-printer rows the grid draws with a ticked ログ収集 box (dark pixels in the cell).</summary>
		static int TickedPrinters(Form f)
		{
			C<TabControl>(f, "tabLimit").SelectedIndex = 4;	// クライアント印刷, as the user opens it
			var g = C<DataGrid>(f, "grdPrinter");
			using (var bmp = new Bitmap(g.Width, g.Height))
			{
				// Draws the grid as it appears on screen, so the count reflects what the user sees
				// rather than the bound data.
				g.DrawToBitmap(bmp, new Rectangle(Point.Empty, g.Size));
				// For each visible row, takes the bounds of column 1 and counts the row if any
				// pixel there has brightness below 0.3. For example, two rows with one box ticked
				// give 1; an unticked cell must hold no dark pixel at all.
				return Enumerable.Range(0, g.VisibleRowCount).Select(r => g.GetCellBounds(r, 1)).Count(b =>
					Enumerable.Range(b.Left, b.Width).Any(x => Enumerable.Range(b.Top, b.Height).Any(y => bmp.GetPixel(x, y).GetBrightness() < 0.3)));
			}
		}

		CtlManagerUser Open()
		{
			UserData.Make();
			main = UserUi.OpenUsers();
			return CtlManagerUser.sticManagerUser;
		}

		[Fact]
		public void GroupLimitWithMonthlyResetGoesToTheSubtree()
		{
			var ctl = Open();
			TestDb.Exec("UPDATE T_Group SET SubManager = 'SM_T1' WHERE ID = 5102");
			ctl.cGroupTree.SelectNode(5101);
			// Script returns the texts of the message boxes shown. Here that is the success
			// message followed by the reset confirmation.
			var texts = UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"), (typeof(FrmLimitSet), f =>
			{
				C<RadioButton>(f, "rdbLimit").Checked = true;
				C<CheckBox>(f, "chkGroup").Checked = true;
				Num(f, "nudColorGp", 30); Num(f, "nudblackwhiteGp", 60); Num(f, "nudColor", 5); Num(f, "nudBlackWhite", 10);
				C<CheckBox>(f, "ckbAutoReset").Checked = true;
				C<RadioButton>(f, "rdbMonth").Checked = true;
				C<ComboBox>(f, "cmbMouthCount").SelectedIndex = 2;
				UserUi.Post(f, "btnOk_Click");
			}));
			Assert.Equal(new[] { UserUi.Res("IDS_LIMITSET_OK"), UserUi.Res("MES_USRMNG_RESET_CONFIRM") }, texts);
			// monthly (0x80) every 3rd month (index 2) for the group and everything under its ReportID
			var g = Row("SELECT * FROM T_GroupLimit WHERE ID = 5101");
			// The expected UpdateType of 130 is 0x80 (128) plus the combo index 2.
			Assert.Equal(new object[] { 1, 1, 30, 60, 1, 5, 10, 130 }, new[] { "Flag_Limit", "Group_Flag_Limit", "Group_Pages_Clr", "Group_Pages_Mono",
				"Account_Flag_Limit", "Account_Pages_Clr", "Account_Pages_Mono", "UpdateType" }.Select(c => (object)Convert.ToInt32(g[c])));
			Assert.Equal(130, Convert.ToInt32(UserData.One("SELECT UpdateType FROM T_GroupLimit WHERE ID = 5102")));
			// 5103 keeps 0, so the reset does not reach groups outside the subtree.
			Assert.Equal(0, Convert.ToInt32(UserData.One("SELECT UpdateType FROM T_GroupLimit WHERE ID = 5103")));
			Assert.Equal(2, UserData.One("SELECT COUNT(*) FROM T_Group WHERE GroupID_Limit = 5101"));
			var u2 = Row("SELECT * FROM T_Limit WHERE Account = 'u2' AND GroupID = 5102");
			Assert.Equal(new[] { 1, 5, 10 }, new[] { "Flag_Limit", "Pages_Clr", "Pages_Mono" }.Select(c => Convert.ToInt32(u2[c])));
			Assert.Equal(0, UserData.One("SELECT SUM(Pages_Clr + Pages_Mono) FROM T_Account WHERE GroupID IN (5101, 5102)"));
			// The AD-load lock is 0 again after the save, so the save does not leave it held.
			Assert.Equal(0L, CAccessReg.CReadRegADLock());
			// reopened, the packed UpdateType reads back as the same choice
			bool month = false; int count = -1;
			// Cancel closes the reopened dialog without writing, so only the loaded state is read.
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"), (typeof(FrmLimitSet), f =>
			{
				month = C<RadioButton>(f, "rdbMonth").Checked;
				count = C<ComboBox>(f, "cmbMouthCount").SelectedIndex;
				UserUi.Post(f, "btnCancel_Click");
			}));
			Assert.True(month);
			Assert.Equal(2, count);
		}

		[Fact]
		public void AccountLimitAndKeywords()
		{
			var ctl = Open();
			UserData.SelectRow(ctl, 5102, "u2");
			object[] keys = null;
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopGridProperty_Click"), (typeof(FrmLimitSet), f =>
			{
				C<RadioButton>(f, "rdbLimit").Checked = true;
				Num(f, "nudColor", 7); Num(f, "nudBlackWhite", 8);
				// "SECRET" differs from "Secret" only in case, and the 300-character keyword
				// exceeds 255.
				foreach (string k in new[] { "Secret", "SECRET", new string('x', 300) })
				{
					UserUi.Type(C<TextBox>(f, "txtKeyword"), k);
					UserUi.Click(f, "btnAddKey_Click_1");
				}
				// The list is read before OK, so the assert below checks the dialog; the table is
				// then compared with the same list.
				keys = C<ListBox>(f, "lsbKeyword").Items.Cast<object>().ToArray();
				UserUi.Post(f, "btnOk_Click");
			}));
			// the duplicate (any case) is dropped, the long one stops at 255 characters
			Assert.Equal(new object[] { "Secret", new string('x', 255) }, keys);
			var u2 = Row("SELECT * FROM T_Limit WHERE Account = 'u2' AND GroupID = 5102");
			Assert.Equal(new[] { 1, 7, 8 }, new[] { "Flag_Limit", "Pages_Clr", "Pages_Mono" }.Select(c => Convert.ToInt32(u2[c])));
			Assert.Equal(keys, TestDb.Query("SELECT Keyword FROM T_LimitOther WHERE Account = 'u2' ORDER BY Keyword").Rows.Cast<DataRow>().Select(r => r[0]));
			// Column 4 of the selected row shows black-and-white pages first, then colour: 8 then
			// 7.
			Assert.Equal("8/7", ctl.grdUser[ctl.grdUser.CurrentRowIndex, 4]);
		}

		[Fact]
		public void HeaderFooterAndStampPresetsAreSavedAndApplied()
		{
			var ctl = Open();
			// Presets left from earlier runs are removed so these names are saved as new rows.
			TestDb.Exec("DELETE FROM T_HeadFoot WHERE Head_Foot_Name = 'T部署'");
			TestDb.Exec("DELETE FROM T_Stamp WHERE Stamp_Name = 'T社外秘'");
			ctl.cGroupTree.SelectNode(5102);
			// Answers the name prompt by typing the preset name and pressing OK.
			Action<Form> name(string n) => f => { C<TextBox>(f, "txtName").Text = n; UserUi.Post(f, "btnOk_Click"); };
			// The pairs are listed in the order the forms appear. FrmLimitSet comes back after
			// each sub-dialog closes, and FrmLimitSetHeadFoot reappears after the name prompt.
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"),
				(typeof(FrmLimitSet), f => { C<CheckBox>(f, "chkHdrFooter").Checked = true; UserUi.Post(f, "btnHead_Click"); }),
				(typeof(FrmLimitSetHeadFoot), f =>
				{
					C<TextBox>(f, "txtLeft").Text = "左ヘッダ";
					C<TextBox>(f, "txtFootRight").Text = "右フッタ";
					UserUi.Post(f, "btnSave_Click");
				}),
				(typeof(FrmPageTraceName), name("T部署")),
				(typeof(FrmLimitSetHeadFoot), f => UserUi.Post(f, "btnOK_Click")),
				(typeof(FrmLimitSet), f => { C<CheckBox>(f, "chkStamp").Checked = true; UserUi.Post(f, "btnStamp_Click"); }),
				(typeof(FrmLimitSetStamp), f => { C<TextBox>(f, "txtChar").Text = "社外秘"; UserUi.Post(f, "btnSave_Click"); }),
				(typeof(FrmPageTraceName), name("T社外秘")),
				(typeof(FrmLimitSetStamp), f => UserUi.Post(f, "btnOK_Click")),
				(typeof(FrmLimitSet), f => UserUi.Post(f, "btnOk_Click")));
			Assert.Equal("右フッタ", UserData.One("SELECT Foot_Right_Char FROM T_HeadFoot WHERE Head_Foot_Name = 'T部署'"));
			Assert.Equal("社外秘", UserData.One("SELECT Stamp_Char FROM T_Stamp WHERE Stamp_Name = 'T社外秘'"));
			var t = Row("SELECT * FROM T_PageTrace WHERE Account = 'u2'");
			Assert.Equal(new object[] { 1, "左ヘッダ", 1, "社外秘" }, new object[] { Convert.ToInt32(t["Flag_Head_ExistOrNot"]), t["Head_Left_Char"], Convert.ToInt32(t["Flag_Stamp_ExistOrNot"]), t["Stamp_Char"] });
			string[] shown = null;
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"), (typeof(FrmLimitSet), f =>
			{
				// These text boxes on the main dialog show the saved preset values.
				shown = new[] { "txtHeadLeft", "txtFootRight", "txtStampChar" }.Select(n => C<TextBox>(f, n).Text).ToArray();
				UserUi.Post(f, "btnCancel_Click");
			}));
			Assert.Equal(new[] { "左ヘッダ", "右フッタ", "社外秘" }, shown);

			// deleting a preset of each kind takes it from the list and the table; the dialog stays open
			Action<Form> delete(string n) => f => { var c = C<ComboBox>(f, "cmbName"); c.SelectedIndex = c.Items.IndexOf(n); UserUi.Post(f, "btnDelete_Click"); };
			var left = new List<object>();
			// Runs on the same sub-dialog after the delete, so the names it collects show that the
			// dialog stayed open without the deleted entry.
			Action<Form> keep = f => { left.AddRange(C<ComboBox>(f, "cmbName").Items.Cast<object>()); UserUi.Post(f, "btnCancel_Click"); };
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"),
				(typeof(FrmLimitSet), f => UserUi.Post(f, "btnHead_Click")),
				(typeof(FrmLimitSetHeadFoot), delete("T部署")),
				(typeof(FrmLimitSetHeadFoot), keep),
				(typeof(FrmLimitSet), f => UserUi.Post(f, "btnStamp_Click")),
				(typeof(FrmLimitSetStamp), delete("T社外秘")),
				(typeof(FrmLimitSetStamp), keep),
				(typeof(FrmLimitSet), f => UserUi.Post(f, "btnCancel_Click")));
			Assert.DoesNotContain("T部署", left);
			Assert.DoesNotContain("T社外秘", left);
			// Both counts must be 0: the sum would be 1 if either table kept its preset.
			Assert.Equal(0, TestDb.Query("SELECT Head_Foot_Name FROM T_HeadFoot WHERE Head_Foot_Name = 'T部署'").Rows.Count + TestDb.Query("SELECT Stamp_Name FROM T_Stamp WHERE Stamp_Name = 'T社外秘'").Rows.Count);
		}

		[Fact]
		public void AllowedPrintersAndTheLayoutPrinterAndPaper()
		{
			var ctl = Open();
			// Printer.lst has one tab-separated line: name, driver, and comma-separated paper
			// sizes. The papers listed later in cmbPapaerSize come from its third field.
			File.WriteAllText(Path.Combine(Application.StartupPath, "Printer.lst"), "Office1\tOfficeJet 9000\tA4,B5,Letter\n");
			UserData.SelectRow(ctl, 5102, "u2");
			object[] papers = null;
			int ticked = -1;
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopGridProperty_Click"),
				(typeof(FrmLimitSet), f =>
				{
					// With chkPrint cleared, AllAllowPrint is stored as 0, as asserted below.
					C<CheckBox>(f, "chkPrint").Checked = false;
					// The same driver is added twice, yet only one "Drv A" row is expected in
					// T_AllowPrinterSub.
					for (int i = 0; i < 2; i++)
					{
						C<TextBox>(f, "txtPrintDriver").Text = "Drv A";
						UserUi.Click(f, "btnAdd_Click");
					}
					ticked = TickedPrinters(f);
					C<CheckBox>(f, "chkServer").Checked = true;
					UserUi.Post(f, "btnSelLayoutPrinter_Click");
				}),
				(typeof(FrmPrinterSelect), f => UserUi.Post(f, "btnOk_Click")),
				(typeof(FrmLimitSet), f =>
				{
					papers = C<ComboBox>(f, "cmbPapaerSize").Items.Cast<object>().ToArray();
					C<ComboBox>(f, "cmbPapaerSize").Text = "B5";
					// rdbPage4 is stored as RyoutPaperSum 4; nudNum 3 is stored as PaperSum.
					C<RadioButton>(f, "rdbPage4").Checked = true;
					Num(f, "nudNum", 3);
					UserUi.Post(f, "btnOk_Click");
				}));
			Assert.Equal(new object[] { "A4", "B5", "Letter" }, papers);
			Assert.Equal(0, Convert.ToInt32(UserData.One("SELECT AllAllowPrint FROM T_AllowPrinter WHERE Account = 'u2'")));
			Assert.Equal(new object[] { "Drv A" }, TestDb.Query("SELECT Printer FROM T_AllowPrinterSub WHERE Account = 'u2'").Rows.Cast<DataRow>().Select(r => r[0]));
			var r2 = Row("SELECT * FROM T_RyoutSetting WHERE Account = 'u2'");
			Assert.Equal(new object[] { 1, "OfficeJet 9000", "B5", 4, 3 }, new object[] { Convert.ToInt32(r2["Flag_Ryout_ExistOrNot"]), r2["DefaultPrinter"], r2["PaperSize"], Convert.ToInt32(r2["RyoutPaperSum"]), Convert.ToInt32(r2["PaperSum"]) });
			Assert.Equal(1, ticked);	// shown at once, log collection on
			string paper = null;
			int left = -1;
			UserUi.Script(() => UserUi.Click(ctl, "mnuPopGridProperty_Click"),
				(typeof(FrmLimitSet), f =>
				{
					paper = C<ComboBox>(f, "cmbPapaerSize").Text;
					ticked = TickedPrinters(f);
					// Delete, the row count and OK run in one posted call while the dialog is
					// still open. A count of 0 shows the only printer row was removed.
					UserUi.Post(f, () => { UserUi.Click(f, "btnDelete_Click"); left = C<DataGrid>(f, "grdPrinter").VisibleRowCount; UserUi.Click(f, "btnOk_Click"); });
				}));
			Assert.Equal("B5", paper);	// shown again on reopening
			Assert.Equal(1, ticked);
			Assert.Equal(0, left);
			Assert.Equal(0, TestDb.Query("SELECT Printer FROM T_AllowPrinterSub WHERE Account = 'u2'").Rows.Count);
		}

		[Fact]
		public void RefusedSaves()
		{
			var ctl = Open();
			Action<Form> cancel = f => UserUi.Post(f, "btnCancel_Click");
			// account mode: while another task holds the AD-load lock nothing is saved
			UserData.SelectRow(ctl, 5102, "u2");
			var texts = UserUi.Script(() => UserUi.Click(ctl, "mnuPopGridProperty_Click"),
				(typeof(FrmLimitSet), f => { C<RadioButton>(f, "rdbLimit").Checked = true; CAccessReg.CSetRegADLock(1); UserUi.Post(f, "btnOk_Click"); }),
				(typeof(FrmLimitSet), cancel));
			// The refused save leaves the lock at 1. It is reset to 0 so later saves are not
			// refused.
			Assert.Equal(1L, CAccessReg.CReadRegADLock());
			CAccessReg.CSetRegADLock(0);
			Assert.Equal(new[] { UserUi.Res("MES_WARN_AD_LODING") }, texts);
			// Flag_Limit is still 2; a save with rdbLimit checked stores 1, as in
			// AccountLimitAndKeywords.
			Assert.Equal(2, Convert.ToInt32(UserData.One("SELECT Flag_Limit FROM T_Limit WHERE Account = 'u2'")));
			// group mode: a limit with neither scope is refused (the last scope can't be unchecked);
			// a group limit over two sub-managers is refused
			ctl.cGroupTree.SelectNode(5101);
			texts = UserUi.Script(() => UserUi.Click(ctl, "mnuPopProperty_Click"),
				(typeof(FrmLimitSet), f =>
				{
					C<RadioButton>(f, "rdbLimit").Checked = true;
					// Unchecking the only checked scope shows the PAGESET message, and the next
					// step checks that chkAccount stays checked.
					UserUi.Post(f, () => C<CheckBox>(f, "chkAccount").Checked = false);
				}),
				(typeof(FrmLimitSet), f =>
				{
					Assert.True(C<CheckBox>(f, "chkAccount").Checked);
					C<CheckBox>(f, "chkGroup").Checked = true;
					UserUi.Post(f, "btnOk_Click");
				}),
				(typeof(FrmLimitSet), cancel));
			// The three texts in the order shown: the scope refusal, IDS_LIMITSET_OK, then the
			// multi-manager refusal.
			Assert.Equal(new[] { UserUi.Res("IDS_PB3LUP_LIMITSET_PAGESET"), UserUi.Res("IDS_LIMITSET_OK"), UserUi.Res("MES_PB3LUP_LIMITSET_MULTIMANAGE") }, texts);
			// After the refusal no group points its limit at 5101.
			Assert.Equal(0, UserData.One("SELECT COUNT(*) FROM T_Group WHERE GroupID_Limit = 5101"));
			Assert.Equal(0L, CAccessReg.CReadRegADLock());
		}
	}
}
