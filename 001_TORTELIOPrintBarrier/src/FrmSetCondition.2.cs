/*
 * Collects print-log search conditions on a form, checks them, shows them in a confirmation
 * dialog, turns them into a SQL condition string and passes it to the log view on the main form.
 * On load the form limits its numeric inputs, collapses the option pane and fills the group tree.
 * Choosing a tree node stores it in curTreeNodeInfo and binds that group's accounts to cmbAcount.
 * The search handler reads curTreeNodeInfo and the controls twice: once to build display text for
 * the dialog and a LogSearchData summary, and again in SetQueryString to build the SQL clauses.
 * Checkbox and radio handlers only enable or disable the matching input panels, and Leave handlers
 * keep combo and numeric values within allowed entries.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using TORTELIO.PrintBarrier.comm;
	
namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// 印刷ログ条件設定用フォームです。
	/// </summary>
	public partial class FrmSetCondition : System.Windows.Forms.Form
	{
		// 閉じるボタンが押された場合
		private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
		}
		
		/// <summary>
		/// 検索条件設定
		/// </summary>
		///
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			
			// チェック
			string strWkAccount=cmbAcount.Text;
			// FindStringExact returns -1 when the typed text matches no bound account. Typed text
			// that matches nothing is rejected, but empty text is allowed and means "no account".
			int iSel = cmbAcount.FindStringExact(strWkAccount);
			if(iSel < 0  &&  strWkAccount.Trim().Length > 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_LOGVIEW_GRP_USE"),
				Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				cmbAcount.Focus();
				cmbAcount.Text = "";
				return;
			
			}
			// With empty text iSel is -1, so this clears the selection. SetQueryString then takes
			// its group-wide branch instead of filtering on one account.
			cmbAcount.SelectedIndex = iSel;

			//日付選択
			DateTime dtBegin = System.DateTime.Today;
			// dtBegin, dtEnd and the dtInsatu values only feed the dialog labels here.
			// SetQueryString computes its own dates again from the same controls.
			DateTime dtEnd = System.DateTime.Today;
			DateTime dtInsatu1 = System.DateTime.Today;
			DateTime dtInsatu2 = System.DateTime.Today;

			// condition gathers the display strings shown in the confirmation dialog. After a
			// successful search, SetLogSearch copies them to the main form's summary labels. A
			// property is only set when its checkbox is checked; otherwise it keeps the default of
			// a new LogSearchData.
			LogSearchData condition = new LogSearchData();

			// 確認表示ダイアログのインスタンス化
			FrmConfirmQuery frmConfirm = new FrmConfirmQuery();
			// curTreeNodeInfo is set by treGroup_AfterSelectEventHandler, so the group shown here
			// is the last tree node selected.
			frmConfirm.lblGroup.Text = curTreeNodeInfo.GroupName;
			frmConfirm.lblAccount.Text = cmbAcount.Text;
			condition.Group = curTreeNodeInfo.GroupName;
			condition.Account = cmbAcount.Text;

			// 日付
			if(chkDate.Checked == true)
			{
				if(rdoMonth.Checked == true)
				{
					dtEnd = System.DateTime.Today;
					// Going back a whole number of months from today: with txtMonth at 3, the
					// range shown starts three calendar months before today and ends today.
					dtBegin = dtEnd.AddMonths(-(int)txtMonth.Value);
					frmConfirm.lblDate.Text = "過去"+txtMonth.Value.ToString()+"ヶ月間";
				}
				else if(rdoDay.Checked == true)
				{
					dtEnd = System.DateTime.Today;
					dtBegin = dtEnd.AddDays(-(int)txtDay.Value);
					frmConfirm.lblDate.Text = "過去"+txtDay.Value.ToString()+"日間";
				}
				else if(rdoBetween.Checked == true)
				{
					// Whichever picker holds the earlier date becomes the start, so reversed
					// From/To entries still give an ordered range; the next line takes the later
					// one as the end.
					dtBegin = (dtpDayFrom.Value > dtpDayTo.Value) ? dtpDayTo.Value : dtpDayFrom.Value;
					dtEnd = (dtpDayFrom.Value > dtpDayTo.Value) ? dtpDayFrom.Value : dtpDayTo.Value;
					frmConfirm.lblDate.Text = dtBegin.ToString("yyyy/MM/dd")+"～"+dtEnd.ToString("yyyy/MM/dd");
				}

				//Add Log Search
				condition.Date = frmConfirm.lblDate.Text;
			}
			else
			{
				frmConfirm.lblDate.Text = "";
			}

			// 時刻
			if(chkTime.Checked == true)
			{
				// Both times must pass IsTime before the range label is built. If either fails, a
				// warning is shown, the bad field gets focus and the search is abandoned before
				// the dialog opens.
				if(IsTime(timeStart.Text) && (IsTime(timeEnd.Text)))
				{
					frmConfirm.lblTime.Text = timeStart.Text+"～"+timeEnd.Text;
				}
				else
				{
					// 開始時刻の場合
					if(!IsTime(timeStart.Text))
					{
						// The start time is checked first, so when both are invalid only the start
						// field is reported.
						MessageBox.Show(this, Common.GetResourceString("MES_PBV3_LOGDSP_TIMEERR"),
							Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
						timeStart.Focus();
						return;
					}
					// 終了時刻の場合
					if(!IsTime(timeEnd.Text))
					{
						MessageBox.Show(this, Common.GetResourceString("MES_PBV3_LOGDSP_TIMEERR"),
							Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Warning);
						timeEnd.Focus();
						return;
					}
				}

				//Add Log Search
				condition.Time = frmConfirm.lblTime.Text;
			}
			else
			{
				frmConfirm.lblTime.Text = "";
			}

			// 印刷ページ（以上、以下）
			if(chkPage.Checked == true)
			{
				// The label joins the chosen comparison text from cmbPage with the number, for
				// example the first item's text followed by "10ページ".
				frmConfirm.lblPage.Text = cmbPage.Text+txtPageNum.Value.ToString()+"ページ";

				//Add Log Search
				condition.Pages = frmConfirm.lblPage.Text;
			}
			else
			{
				frmConfirm.lblPage.Text = "";
			}

			// 片面／両面
			if(chkDuplex.Checked == true)
			{
				if(rdoDuplex1.Checked == true)
				{
					frmConfirm.lblDuplex.Text = "片面";
				}
				else
				{
					frmConfirm.lblDuplex.Text = "両面";
				}
				condition.Duplex = frmConfirm.lblDuplex.Text;
			}
			else
			{
				frmConfirm.lblDuplex.Text = "";
			}

			// ドキュメント
			if(chkDocument.Checked == true)
			{
				frmConfirm.lblDocument.Text = txtKey.Text;
				condition.JobTitle = frmConfirm.lblDocument.Text;
			}
			else
			{
				frmConfirm.lblDocument.Text = "";
			}

			// ユーザー
			if(chkUser.Checked == true)
			{
				frmConfirm.lblUser.Text = txtUser.Text;
				condition.UserName = frmConfirm.lblUser.Text;
			}
			else
			{
				frmConfirm.lblUser.Text = "";
			}

			// 会社
			if(chkCompany.Checked == true)
			{
				frmConfirm.lblCompany.Text = txtCompany.Text;
				condition.CompanyName = frmConfirm.lblCompany.Text;
			}
			else
			{
				frmConfirm.lblCompany.Text = "";
			}

			// 役職
			if(chkPostName.Checked == true)
			{
				frmConfirm.lblPostName.Text = txtPostName.Text;
				condition.PostName = frmConfirm.lblPostName.Text;
			}
			else
			{
				frmConfirm.lblPostName.Text = "";
			}

			// 端末
			if(chkMachine.Checked == true)
			{
				frmConfirm.lblMachine.Text = txtMachine.Text;
				condition.ComputerName = frmConfirm.lblMachine.Text;
			}
			else
			{
				frmConfirm.lblMachine.Text = "";
			}

			// IPアドレス
			if(chkIP.Checked == true)
			{
				frmConfirm.lblIP.Text = txtIP.Text;
				condition.IP = frmConfirm.lblIP.Text;
			}
			else
			{
				frmConfirm.lblIP.Text = "";
			}

			// Mac
			if(chkMac.Checked == true)
			{
				frmConfirm.lblMac.Text = txtMac.Text;
				condition.MAC = frmConfirm.lblMac.Text;
			}
			else
			{
				frmConfirm.lblMac.Text = "";
			}

			// プリンタ
			if(chkPrinter.Checked == true)
			{
				frmConfirm.lblPrinter.Text = txtPrinter.Text;
				condition.Printer = frmConfirm.lblPrinter.Text;
			}
			else
			{
				frmConfirm.lblPrinter.Text = "";
			}

			// プリンタドライバ
			if(chkPrinterDriver.Checked == true)
			{
				frmConfirm.lblPrinterDriver.Text = txtPrinterDriver.Text;
				condition.PrinterDriver = frmConfirm.lblPrinterDriver.Text;
			}
			else
			{
				frmConfirm.lblPrinterDriver.Text = "";
			}

			// プリンタポート
			if(chkPrinterPort.Checked == true)
			{
				frmConfirm.lblPrinterPort.Text = txtPrinterPort.Text;
				condition.PrinterPort = frmConfirm.lblPrinterPort.Text;
			}
			else
			{
				frmConfirm.lblPrinterPort.Text = "";
			}

			// 処理日
			if(chkInputDateTime.Checked == true)
			{
				// Same earliest/latest ordering as the print-date range, applied to the
				// processing-date pickers.
				dtInsatu1 = (dtpInsatu1.Value > dtpInsatu2.Value) ? dtpInsatu2.Value : dtpInsatu1.Value;
				dtInsatu2 = (dtpInsatu1.Value > dtpInsatu2.Value) ? dtpInsatu1.Value : dtpInsatu2.Value;
				frmConfirm.lblInputDateTime.Text = dtInsatu1.ToString("yyyy/MM/dd")+"～"+dtInsatu2.ToString("yyyy/MM/dd");
				condition.InputDateTime = frmConfirm.lblInputDateTime.Text;
			}
			else
			{
				frmConfirm.lblInputDateTime.Text = "";
			}

			// PrintBarrierで印刷したジョブか
			if(chkFlagPB.Checked == true)
			{
				if(rdoFPBAri.Checked == true)
				{
					frmConfirm.lblFlag_PrintBarrier.Text = Common.GetResourceString("IDS_PB3LUP_LOGFPB_ARI");
				}
				else
				{
					frmConfirm.lblFlag_PrintBarrier.Text = Common.GetResourceString("IDS_PB3LUP_LOGFPB_NASI");
				}
				condition.Flag_PrintBarrier = frmConfirm.lblFlag_PrintBarrier.Text;
			}
			else
			{
				frmConfirm.lblFlag_PrintBarrier.Text = "";
			}

			// 透かし印刷
			if(chkStamp.Checked == true)
			{
				if(rdoYes.Checked == true)
				{
					frmConfirm.lblStamp.Text = "あり";
				}
				else
				{
					frmConfirm.lblStamp.Text = "なし";
				}
				condition.Stamp = frmConfirm.lblStamp.Text;
			}
			else
			{
				frmConfirm.lblStamp.Text = "";
			}

			// PDF出力
			if (chkPDF.Checked == true)
			{
				// Unlike the other conditions, PDF is cleared explicitly when unchecked.
				frmConfirm.lblPDFCont.Text = "あり";
				condition.PDF = frmConfirm.lblPDFCont.Text;
			}
			else
			{
				frmConfirm.lblPDFCont.Text = "";
				condition.PDF = "";
			}

			// The dialog is modal. Nothing below runs until it closes, and only an OK result
			// starts the search.
			DialogResult rslt = frmConfirm.ShowDialog(this);

			// カーソルを回転中に
			this.Cursor = Cursors.AppStarting;

			//確認ﾀﾞｲｱﾛｸﾞのOKボタンが押下された場合、検索条件文字列を作成する。
			if(DialogResult.OK == rslt)
			{
				// DoEvents lets the AppStarting cursor set above repaint before the query string
				// is built and the log view reloads.
				System.Windows.Forms.Application.DoEvents();

				// --- 検索条件文字列作成
				string strQuery = SetQueryString();
				
				// The query string is kept in a static field of FrmMain, so the main form can
				// reuse the same condition later without this form.
				FrmMain.strSqlCondition = strQuery; // 上書き保存用SQL文を共用クラスに記録

				// The log view applies the condition and returns a status. A positive value counts
				// as success, zero as no matching rows, and a negative value as any other outcome.
				int iRt = ctlDispLog.SetCondition(strQuery);

				if(iRt > 0)
				{


					// On success the summary labels are filled, CSV export is enabled and this
					// form closes.
					SetLogSearch(condition);
					((FrmMain)ctlDispLog.FindForm()).SetExportCsvEnable(true);
					this.Cursor = Cursors.Default;
					Close();
				}
				else if(iRt == 0)
				{
					// With no rows the main form's summary is reset to an empty LogSearchData, CSV
					// export is turned off and this form stays open for another try.
					SetLogSearch(new LogSearchData());
					((FrmMain)ctlDispLog.FindForm()).SetExportCsvEnable(false);
					MessageBox.Show(this,Common.GetResourceString("MES_LOGVIEW_FIND_NOT"),
						Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					this.Cursor = Cursors.Default;
					btnSearch.Focus();
				}
				else
				{
					// For a negative result the summary is reset and the form stays open, but the
					// CSV export state is left unchanged.
					SetLogSearch(new LogSearchData());
					this.Cursor = Cursors.Default;
					btnSearch.Focus();
				}

			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Copies each LogSearchData property to the matching label on the main form that owns
		/// ctlDispLog. Passing a new LogSearchData resets every label to that object's default
		/// values.
		/// </summary>
		private void SetLogSearch(LogSearchData condition)
		{
			FrmMain form = (FrmMain)ctlDispLog.FindForm();
			form.lblGroup.Text				= condition.Group;
			form.lblAccount.Text			= condition.Account;
			form.lblDate.Text				= condition.Date;
			form.lblTime.Text				= condition.Time;
			form.lblUser.Text				= condition.UserName;
			form.lblCompany.Text			= condition.CompanyName;
			form.lblPosition.Text			= condition.PostName;
			form.lblPage.Text				= condition.Pages;
			form.lblDuplex.Text				= condition.Duplex;
			form.lblStampOFF.Text			= condition.Stamp;
			form.lblIPAddr.Text				= condition.IP;
			form.lblMACAddr.Text			= condition.MAC;
			form.lblComputer.Text			= condition.ComputerName;
			form.lblKeyWord.Text			= condition.JobTitle;
			form.lblPrinter.Text			= condition.Printer;
			form.lblPrinterDriver.Text		= condition.PrinterDriver;
			form.lblPrinterPort.Text		= condition.PrinterPort;
			form.lblInputDateTime.Text		= condition.InputDateTime;
			form.lblFlag_PrintBarrier.Text	= condition.Flag_PrintBarrier;
			form.lblPDF.Text				= condition.PDF;
		}

		// オプションボタン
		private void btnOption_Click(object sender, System.EventArgs e)
		{
			// The button caption doubles as the toggle state. SetQueryString also checks it to
			// decide whether the option conditions are included in the SQL.
			if(btnOption.Text == OPTIONBTN_CAPTION)
			{
				btnOption.Text = RETURNBTN_CAPTION;
				grpOption.Visible = true;
				this.Height = MAXFORMSIZE;
				grpOption.Height = MAXOPTIONTRSIZE;
			}
			else
			{
				btnOption.Text = OPTIONBTN_CAPTION;
				grpOption.Visible = false;
				this.Height = MINIFORMSIZE;
			}
		}

		// ロード時の処理
		private void FrmSetCondition_Load(object sender, System.EventArgs e)
		{
			// カーソルを回転中に
			this.Cursor = Cursors.AppStarting;
			((FrmMain)ctlDispLog.FindForm()).Cursor = Cursors.WaitCursor;

			// 数値入力TextBoxの桁数を設定。
			TextBox tb = (TextBox)txtMonth.GetChildAtPoint(new Point(1, 1));
			if ( tb != null )
				tb.MaxLength = 3;
			tb = (TextBox)txtDay.GetChildAtPoint(new Point(1, 1));
			if ( tb != null )
				tb.MaxLength = 3;
			tb = (TextBox)txtPageNum.GetChildAtPoint(new Point(1, 1));
			if ( tb != null )
				tb.MaxLength = 10;	// UpDown.Max の文字数で設定

			// フォーム部品の初期化。
			SetFormState();

			// グループツリー読込み
			InitGroupTree();

			btnSearch.Focus();

			((FrmMain)ctlDispLog.FindForm()).Cursor = Cursors.Default;
			this.Cursor = Cursors.Default;
			// The option pane starts hidden, matching the OPTIONBTN_CAPTION caption set in
			// SetFormState.
			grpOption.Visible = false;
		}

		
		/// <summary>
		/// フォーム部品の初期化。
		/// </summary>
		private void SetFormState()
		{
			// フォームのサイズ設定
			this.Height = MINIFORMSIZE;

			// オプションボタンの初期化
			btnOption.Text = OPTIONBTN_CAPTION;

			// ページ数条件の初期化
			cmbPage.SelectedIndex = 0;

		}
		/// <summary>
		/// チェックボックスの選択、非選択によってパネルを操作するイベントプロシージャのダースです。
		/// </summary>
		/// 
		private void chkDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each of these handlers enables an input panel only while its checkbox is checked, so
			// disabled inputs cannot be edited.
			pnlDate.Enabled = this.chkDate.Checked;
		}
		private void chkPage_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlPage.Enabled = this.chkPage.Checked;
		}
		private void chkKey_CheckedChanged(object sender, System.EventArgs e)
		{
			// This handler enables pnlDocument according to chkDocument's state.
			pnlDocument.Enabled = this.chkDocument.Checked;
		}

		/// <summary>
		/// 検索条件文字列の作成。
		/// </summary>
		/// 
		private string SetQueryString()
		{
			// 基本：条件を全てOffで検索可能とする
			string strQuery  = " ";

			// アカウント（グループの下位レベルかつComboBoxの選択なしの場合、自身のグループと下位階層全て）
			if(cmbAcount.SelectedIndex >= 0)
			{
				// An account is selected: the search filters on that account's exact value. When
				// the node's ID is positive, it also filters on that group ID.
				if( curTreeNodeInfo.ID > 0)
					strQuery += " AND P.GroupID=" + curTreeNodeInfo.ID + " ";
				// Doubling single quotes keeps the account text inside the quoted SQL literal.
				strQuery += " AND P.Account='" + cmbAcount.SelectedValue.ToString().Replace("'","''") + "'";

			}
			else
			{
				// No account chosen: every non-deleted group whose ReportID starts with this
				// node's ReportID matches, so the node and all groups below it are included. An ID
				// of zero or less adds no group filter at all.
				if(curTreeNodeInfo.ID >0)
					strQuery += " AND G.Flag_Del=0  AND G.ReportID LIKE '" + curTreeNodeInfo.ReportID + "%' ";

			}


			//
			// 日付の条件
			//
			DateTime dtStartTime = System.DateTime.Today;
			DateTime dtEndTime = System.DateTime.Today;
			int iAddMonth = 0;
			DateTime dtInsatu1 = System.DateTime.Today;
			DateTime dtInsatu2 = System.DateTime.Today;

			// The date, page, duplex, document, time, user and other detail filters apply only
			// while the option pane is expanded. With the pane collapsed, only the account/group,
			// PDF and PrintBarrier clauses are used, even if detail checkboxes are still ticked.
			if(btnOption.Text == RETURNBTN_CAPTION)
			{
				if(chkDate.Checked == true)
				{
					if(rdoMonth.Checked == true)
					{
						iAddMonth = -(int)txtMonth.Value;
						dtEndTime = System.DateTime.Today;
						dtStartTime = dtEndTime.AddMonths(iAddMonth);
						// The end is moved to tomorrow because the bounds are date-only strings
						// that compare as midnight. For past 7 days, start is today minus 7 and
						// end is tomorrow at midnight, so all of today is included.
						dtEndTime = dtEndTime.AddDays(1);
					}
					else if(rdoDay.Checked == true)
					{
						iAddMonth = -(int)txtDay.Value;
						dtEndTime = System.DateTime.Today;
						dtStartTime = dtEndTime.AddDays(iAddMonth);
						dtEndTime = dtEndTime.AddDays(1);
					}
					else if(rdoBetween.Checked == true)
					{
						dtStartTime = (dtpDayFrom.Value > dtpDayTo.Value) ? dtpDayTo.Value : dtpDayFrom.Value;
						dtEndTime = (dtpDayFrom.Value > dtpDayTo.Value) ? dtpDayFrom.Value : dtpDayTo.Value;
						// The same one-day extension makes the chosen last day count in full.
						dtEndTime = dtEndTime.AddDays(1);
					}
					strQuery += " AND  P.PrintDateTime between '" + dtStartTime.ToString("yyyy-MM-dd") + "' AND '"
						+ dtEndTime.ToString("yyyy-MM-dd") + "' ";
				}

				//
				// 印刷ページ（以上、以下）
				//
				if(chkPage.Checked == true)
				{
					// A page count of zero adds no clause. Index 0 of cmbPage means "at least",
					// and any other index means "at most".
					if (txtPageNum.Value > 0)
					{
						if(cmbPage.SelectedIndex == 0)
						{
							strQuery += " AND P.Pages >= " + txtPageNum.Value.ToString() + " ";
						}
						else
						{
							strQuery += " AND P.Pages <= " + txtPageNum.Value.ToString() + " ";
						}
					}
				}

				//
				// 片面／両面
				//
				if(chkDuplex.Checked == true)
				{
					if(rdoDuplex1.Checked == true)
					{
						// Duplex is stored as 0 for single-sided and 1 for double-sided, matching
						// the 片面/両面 labels built in btnSearch_Click.
						strQuery += " AND P.Duplex = 0 ";
					}
					else
					{
						strQuery += " AND P.Duplex = 1 ";
					}
				}

				//
				// ドキュメント
				//
				if(chkDocument.Checked == true)
				{
					string strKey = txtKey.Text.Trim().Replace("'","''");

					// The keyword text is split on runs of whitespace. Because it was trimmed
					// first, "a  b" gives two keywords. Empty input gives one empty keyword, so
					// the clause becomes LIKE '%%'.
					string[] arrStrKey = System.Text.RegularExpressions.Regex.Split(strKey,"[\\s]+");

					if (arrStrKey.Length == 1)
					{
						// Japanese_CS_AS_WS is a SQL Server case-sensitive collation. In the other
						// branch both sides are upper-cased instead, so the match ignores case.
						if(chkDocCase.Checked == true)
						{
							// A single keyword matches if it appears in the job title of either P
							// or J.
							strQuery += " AND ( P.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[0] + "%' OR ";
							strQuery += "  J.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[0] + "%' ) ";
						}
						else
						{
							strQuery += " AND (UPPER(P.JobTitle) LIKE '%" + arrStrKey[0].ToUpper() + "%' OR ";
							strQuery += " UPPER(J.JobTitle) LIKE '%" + arrStrKey[0].ToUpper() + "%') ";
						}
					}
					else if( arrStrKey.Length > 1)
					{
						// With several keywords, every keyword is tried against both P.JobTitle
						// and J.JobTitle and joined with OR, so any one hit in either column
						// matches. For "a b" that makes four LIKE tests in one parenthesised
						// group.
						string strWhere = "";
						if(chkDocCase.Checked == true)
						{
							strWhere += " P.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[0] + "%' ";
							for (int j = 1; j < arrStrKey.Length; j++)
							{
								strWhere += " OR P.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[j] + "%' ";
							}

							strWhere += " OR J.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[0] + "%' ";
							for (int j = 1; j < arrStrKey.Length; j++)
							{
								strWhere += " OR J.JobTitle collate Japanese_CS_AS_WS LIKE '%" + arrStrKey[j] + "%' ";
							}
						}
						else
						{
							strWhere += " UPPER(P.JobTitle) LIKE '%" + arrStrKey[0].ToUpper() + "%' ";
							for (int j = 1; j < arrStrKey.Length; j++)
							{
								strWhere += " OR UPPER(P.JobTitle) LIKE '%" + arrStrKey[j].ToUpper() + "%' ";
							}

							strWhere += " OR UPPER(J.JobTitle) LIKE '%" + arrStrKey[0].ToUpper() + "%' ";
							for (int j = 1; j < arrStrKey.Length; j++)
							{
								strWhere += " OR UPPER(J.JobTitle) LIKE '%" + arrStrKey[j].ToUpper() + "%' ";
							}
						}
						strQuery += " AND ( " + strWhere + ") ";
					}
				}

				//
				// 時刻
				//
				if(chkTime.Checked == true)
				{
					// Ordinal string comparison works here because the times are fixed-width
					// HH:mm:ss (from btnSearch_Click's IsTime check). The earlier time always
					// becomes the lower bound, so reversed entries still give a range. Style 108
					// converts PrintDateTime to the same HH:mm:ss form.
					if(timeStart.Text.CompareTo( timeEnd.Text ) < 0)
					{
						strQuery += "AND Convert(char(8), P.PrintDateTime, 108)>='"+ timeStart.Text + "' ";
						strQuery += "AND Convert(char(8), P.PrintDateTime, 108)<='"+ timeEnd.Text + "' ";
					}
					else
					{
						strQuery += "AND Convert(char(8), P.PrintDateTime, 108)>='"+ timeEnd.Text + "' ";
						strQuery += "AND Convert(char(8), P.PrintDateTime, 108)<='"+ timeStart.Text + "' ";
					}
				}

				//
				// ユーザー
				//
				string strUser = txtUser.Text.Trim().Replace("'","''");
				// Unlike the document filter, these text filters are skipped when the trimmed text
				// is empty, even if the checkbox is ticked. Each one has its own case-sensitivity
				// checkbox.
				if(chkUser.Checked == true && strUser != "")
				{
					if(chkCaseUser.Checked == true)
					{
						strQuery += " AND A.Name collate Japanese_CS_AS_WS LIKE '%" + strUser + "%'";
					}
					else
					{
						strQuery += " AND UPPER(A.Name) LIKE '%" + strUser.ToUpper() + "%'";
					}
				}

				//
				// 会社
				//
				string strCompany = txtCompany.Text.Trim().Replace("'","''");
				if(chkCompany.Checked == true && strCompany != "")
				{
					if(chkCompanyCase.Checked == true)
					{
						strQuery += " AND P.CompanyName collate Japanese_CS_AS_WS LIKE '%" + strCompany + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.CompanyName) LIKE '%" + strCompany.ToUpper() + "%'";
					}
				}

				//
				// 役職
				//
				string strPostName = txtPostName.Text.Trim().Replace("'","''");
				if(chkPostName.Checked == true && strPostName != "")
				{
					if(chkPostCase.Checked == true)
					{
						strQuery += " AND P.PostName collate Japanese_CS_AS_WS LIKE '%" + strPostName + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.PostName) LIKE '%" + strPostName.ToUpper() + "%'";
					}
				}

				//
				// 端末
				//
				string strMachine = txtMachine.Text.Trim().Replace("'","''");
				if(chkMachine.Checked == true && strMachine != "")
				{
					if(chkMachineCase.Checked == true)
					{
						strQuery += " AND P.ComputerName collate Japanese_CS_AS_WS LIKE '%" + strMachine + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.ComputerName) LIKE '%" + strMachine.ToUpper() + "%'";
					}
				}

				//
				// IPアドレス
				//
				string strIP = txtIP.Text.Trim().Replace("'","''");
				if(chkIP.Checked == true && strIP != "")
				{
					if(chkIPCase.Checked == true)
					{
						strQuery += " AND P.IP collate Japanese_CS_AS_WS LIKE '%" + strIP + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.IP) LIKE '%" + strIP.ToUpper() + "%'";
					}
				}

				//
				// MacAddress
				//
				string strMac = txtMac.Text.Trim().Replace("'","''");
				if(chkMac.Checked == true && strMac != "")
				{
					if(chkMacCase.Checked == true)
					{
						strQuery += " AND P.Mac collate Japanese_CS_AS_WS LIKE '%" + strMac + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.Mac) LIKE '%" + strMac.ToUpper() + "%'";
					}
				}

				//
				// プリンタ
				//
				string strPrinter = txtPrinter.Text.Trim().Replace("'","''");
				if(chkPrinter.Checked == true && strPrinter != "")
				{
					if(chkPrinterCase.Checked == true)
					{
						strQuery += " AND P.Printer collate Japanese_CS_AS_WS LIKE '%" + strPrinter + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.Printer) LIKE '%" + strPrinter.ToUpper() + "%'";
					}
				}

				//
				// プリンタドライバ
				//
				string strPrinterDriver = txtPrinterDriver.Text.Trim().Replace("'","''");
				if(chkPrinterDriver.Checked == true && strPrinterDriver != "")
				{
					if(chkPrinterDriverCase.Checked == true)
					{
						strQuery += " AND P.PrinterDriver collate Japanese_CS_AS_WS LIKE '%" + strPrinterDriver + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.PrinterDriver) LIKE '%" + strPrinterDriver.ToUpper() + "%'";
					}
				}

				//
				// プリンタポート
				//
				string strPrinterPort = txtPrinterPort.Text.Trim().Replace("'","''");
				if(chkPrinterPort.Checked == true && strPrinterPort != "")
				{
					if(chkPrinterPortCase.Checked == true)
					{
						strQuery += " AND P.PrinterPort collate Japanese_CS_AS_WS LIKE '%" + strPrinterPort + "%'";
					}
					else
					{
						strQuery += " AND UPPER(P.PrinterPort) LIKE '%" + strPrinterPort.ToUpper() + "%'";
					}
				}

				//
				// 処理日
				//
				if(chkInputDateTime.Checked == true)
				{
					// Convert style 120 gives a yyyy-mm-dd string that compares the same way as
					// the bounds. The end date needs no extra day, because the time part is cut
					// off before BETWEEN's inclusive compare.
					dtInsatu1 = (dtpInsatu1.Value > dtpInsatu2.Value) ? dtpInsatu2.Value : dtpInsatu1.Value;
					dtInsatu2 = (dtpInsatu1.Value > dtpInsatu2.Value) ? dtpInsatu1.Value : dtpInsatu2.Value;
					strQuery += " AND  convert(varchar(10),P.Inputdatetime,120) between '" + dtInsatu1.ToString("yyyy-MM-dd") + "' AND '"
						+ dtInsatu2.ToString("yyyy-MM-dd") + "' ";
				}

				//
				// 透かし印刷
				//
				if(chkStamp.Checked == true)
				{
					if(rdoYes.Checked == true)
					{
						// Stamp yes maps to Flag_Stamp_OFF=1 and no to 0, as the inline comments
						// state.
						strQuery += " AND P.Flag_Stamp_OFF=1";   //透かし印刷あり
					}
					else
					{
						strQuery += " AND P.Flag_Stamp_OFF=0";   //透かし印刷なし
					}
				}
			}

			//
			// PDF出力
			//
			if (chkPDF.Checked == true)
				strQuery += " AND  LOWER(P.Printer) = 'printbarrier'";
			else
				strQuery += " AND  LOWER(P.Printer) <> 'printbarrier'";

			//
			// PrintBarrier Print
			//
			if(chkFlagPB.Checked == true)
			{
				// Also independent of the option pane. Flag_PrintBarrier is 1 for the あり choice
				// and 0 otherwise.
				if(rdoFPBAri.Checked == true)
				{
					strQuery += " AND P.Flag_PrintBarrier = 1";
				}
				else
				{
					strQuery += " AND P.Flag_PrintBarrier = 0";
				}
			}
			return strQuery;
		}

		/// <summary>
		/// 時刻入力チェック
		/// </summary>
		/// <param name="strTime">入力時刻</param>
		/// <returns>true:正常入力,false:エラー入力</returns>
		private bool IsTime(string strTime)
		{
			// Accepts only two-digit 24-hour HH:mm:ss. For example 09:05:00 and 23:59:59 pass,
			// while 9:05:00 and 24:00:00 fail.
			string strRegTime = "^([01][0-9]|[2][0-3]):([0-5][0-9]):([0-5][0-9])$";
			Regex checkTm = new Regex(strRegTime);
			return checkTm.IsMatch(strTime);
		}
		/// <summary>
		/// グループツリーを初期化する
		/// </summary>
		private void InitGroupTree()
		{
			// The command is given the shared CAccessDB connection and is disposed in finally
			// whether filling succeeds or not.
			OdbcCommand cmd = new OdbcCommand();
			try
			{
				cmd.Connection = CAccessDB.connection;
                // The tree includes the default group, leaves out deleted groups and shows no
                // sub-manager tooltips.
                treGroup.bIncludeDefaultGroup = true;
                treGroup.bIncludeDeletedGroup = false;
                treGroup.bSubManagerToolTip = false;
                treGroup.FillTreeView(ref cmd);
            }
			catch (Exception ex)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + ex.Message,
					Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				// If loading fails the tree is disabled. No node can then be chosen, so
				// curTreeNodeInfo and the account list stay unset.
				treGroup.Enabled = false;
			}
			finally
			{
				cmd.Dispose();
			}
		}
		/// <summary>
		/// コンボボックスにデータバインディングする。
		/// </summary>
		/// <param name="cmb">コンボボックスのインスタンス</param>
		/// <param name="ds">データセット</param>
		/// <param name="strValue">ValueMember</param>
		/// <param name="strDisplay">DisplayMember</param>
		private void BindComBox(ComboBox cmb, DataSet ds, string strValue ,string strDisplay)
		{
			try
			{
				cmb.Refresh();
				// The first table's default view is bound to the combo. SelectedIndex -1 leaves
				// nothing selected, so the combo starts empty after every group change.
				cmb.DataSource=ds.Tables[0].DefaultView;
				cmb.DisplayMember = strDisplay;
				cmb.ValueMember = strValue ;
				cmb.SelectedIndex =-1;
			}
			catch(Exception ex)
			{
				// Failures go back to the caller; the tree selection handler catches and ignores
				// them.
				throw ex;
			}
		}

		/// <summary>
		/// グループツリーでノードを選択するとアカウント情報を取得して
		/// コンボボックスにデータバインディングする。
		/// </summary>
		private void treGroup_AfterSelectEventHandler(object sender, System.EventArgs e)
		{
			TreeViewEventArgs ev = (TreeViewEventArgs)e;
			TreeNode node ;
			node = ev.Node;
			// The node's Tag holds the group record. It is stored in curTreeNodeInfo for
			// btnSearch_Click and SetQueryString, which read its name, ID and ReportID.
			curTreeNodeInfo = (STRUCT_GROUP_TREE)node.Tag;
			try
			{
				DataSet ds = new DataSet();
				string strQuery;
				// The combo is filled with the distinct accounts of the selected group only,
				// sorted by account. Any error while querying or binding is ignored.
				strQuery ="SELECT distinct account,name from T_Account where GroupID="
							+ curTreeNodeInfo.ID.ToString().Replace("'","''")
							+" order by account";
				ds = CAccessDB.Fill(strQuery);
				BindComBox(cmbAcount,ds,"account","account");


			}
			catch
			{

			}

		}

		private void rdoMonth_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each date-mode radio enables only its own inputs. The handlers act only on the radio
			// being checked, since the one being unchecked fires too.
			if(rdoMonth.Checked == true)
			{
				txtMonth.Enabled  = true;
				txtDay.Enabled = false;
				dtpDayFrom.Enabled =false;
				dtpDayTo.Enabled = false;
			}

		}

		private void rdoDay_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoDay.Checked == true)
			{
				txtMonth.Enabled  = false;
				txtDay.Enabled = true;
				dtpDayFrom.Enabled =false;
				dtpDayTo.Enabled = false;
			}
		}

		private void rdoBetween_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdoBetween.Checked == true)
			{
				txtMonth.Enabled  = false;
				txtDay.Enabled = false;
				dtpDayFrom.Enabled =true;
				dtpDayTo.Enabled = true;
			}
		}
		/// <summary>
		///アカウント入力チェック。⇒クリア時のチェック
		/// </summary>
		///<param name="sender">プロシージャが呼び出される原因となったイベント</param>
		/// <param name="e">イベントに関連付けられているデータ</param>
		///<returns></returns>
		private void cmbAcount_Leave(object sender, System.EventArgs e)
		{
			// Validation is skipped while the close button has focus, so leaving the combo to
			// close the form shows no warning.
			if(btnClose.Focused)
			{
				return;
			}

			// チェック
			string strWkAccount=cmbAcount.Text;
			// Same check as at the start of btnSearch_Click. Unknown non-empty text is warned
			// about and cleared, and the selection follows the match index, or -1.
			int iSel = cmbAcount.FindStringExact(strWkAccount);
			if(iSel < 0  &&  strWkAccount.Trim().Length > 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_LOGVIEW_GRP_USE"),
				Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				cmbAcount.Focus();
				cmbAcount.Text = "";
			}
			cmbAcount.SelectedIndex = iSel;
		}
		/// <summary>
		/// ページ数入力チェック
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtPageNum_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
 			// 数値入力以外はbreak。
			string strPageNum = txtPageNum.Value.ToString();
			// Further digit keys are blocked once the current value has as many digits as Maximum.
			// With Maximum 9999 and value 1234, typing another digit is ignored. The check uses
			// Value rather than the text being typed.
			if (strPageNum.Length == txtPageNum.Maximum.ToString().Length &&
				e.KeyChar >= '0' && e.KeyChar <= '9')
			{
				e.Handled = true;
			}
		}
		// 印刷日（xヶ月）の値が最小値未満なら訂正
		private void txtMonth_Leave(object sender, System.EventArgs e)
		{
			// Raises a value below Minimum back to Minimum when focus leaves, so the date
			// arithmetic in btnSearch_Click and SetQueryString sees a valid count.
			if ( txtMonth.Value < txtMonth.Minimum )
				txtMonth.Value = txtMonth.Minimum;
		}

		// 印刷日（過去xx日間） の値が最小値未満なら訂正
		private void txtDay_Leave(object sender, System.EventArgs e)
		{
			if ( txtDay.Value < txtDay.Minimum )
				txtDay.Value = txtDay.Minimum;
		}
		// 印刷ページ数 の値が最小値未満なら訂正
		private void txtPageNum_Leave(object sender, System.EventArgs e)
		{
			// Same clamp for the page count used in the Pages comparison.
			if ( txtPageNum.Value < txtPageNum.Minimum )
				txtPageNum.Value = txtPageNum.Minimum;
		}
		/// <summary>
		///ユーザー入力チェック。⇒クリア時のチェック
		/// </summary>
		///<param name="sender">プロシージャが呼び出される原因となったイベント</param>
		/// <param name="e">イベントに関連付けられているデータ</param>
		///<returns></returns>
		private void cmbUser_Leave(object sender, System.EventArgs e)
		{
			// チェック
			string strWkUser=cmbUser.Text;
			// Works like cmbAcount_Leave, except the text is not cleared after the warning. Focus
			// returns to the combo and the selection is set to the match index, or -1.
			int iSel = cmbUser.FindStringExact(strWkUser);
			if(iSel < 0  &&  strWkUser.Trim().Length > 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_LOGVIEW_GRP_USE"),
				Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				cmbUser.Focus();
			}
			cmbUser.SelectedIndex = iSel;
		}
		private void cmbAcount_KeyDown(object sender, KeyEventArgs e)
		{
		}
		private void chkTime_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables the time inputs only while the time condition is checked.
			pnlTime.Enabled = this.chkTime.Checked;

		}

		private void chkUser_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlUser.Enabled = this.chkUser.Checked;
		}


		private void chkCompany_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlCompany.Enabled = this.chkCompany.Checked;
		}


		private void chkPostName_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlPost.Enabled = this.chkPostName.Checked;
		}

		private void chkMachine_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlMachine.Enabled = this.chkMachine.Checked;
		}

		private void chkIP_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlIP.Enabled = this.chkIP.Checked;
		}

		private void chkMac_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlMac.Enabled = this.chkMac.Checked;
		}

		private void chkPrinter_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlPrinter.Enabled = this.chkPrinter.Checked;
		}

		private void chkPrinterDriver_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlPrinterDriver.Enabled = this.chkPrinterDriver.Checked;
		}

		private void chkPrinterPort_CheckedChanged(object sender, System.EventArgs e)
		{
			pnlPrinterPort.Enabled = this.chkPrinterPort.Checked;
		}

		private void chkInputDateTime_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables the processing-date pickers only while their condition is checked.
			pnlInputDateTime.Enabled = this.chkInputDateTime.Checked;
		}

		private void chkStamp_CheckedChanged(object sender, System.EventArgs e)
		{
			// Enables the stamp radio buttons only while the stamp condition is checked.
			pnlStamp.Enabled = this.chkStamp.Checked;
		}
	}
}
