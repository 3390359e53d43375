using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Text;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	public partial class FrmLimitSet : System.Windows.Forms.Form
	{
		/// <summary>
		/// Static, so one list is shared by every FrmLimitSet instance and lives for the whole
		/// process rather than per dialog.
		/// </summary>
		public static ArrayList ArrayDocList = new ArrayList();
		public static string POSITION_REPEAT = Common.GetResourceString("IDS_PBV3_LIMITSET_STAMPREPEAT");
		public static string POSITION_CENTER = Common.GetResourceString("IDS_PBV3_LIMITSET_STAMPCENTER");
	
		#region Click Event Handlers 

		#region btnDelete_Click
		/// <summary>
		/// Removes the printer row under the grid's current row after the user confirms with OK;
		/// nothing happens when no row is current (CurrentRowIndex below zero) or the user cancels.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(grdPrinter.CurrentRowIndex >= 0)
			{
				string TXT		= Common.GetResourceString("MES_PB3LUP_LIMITSET_PRINTERDEL");
				
				DialogResult resDLG		= MessageBox.Show(TXT, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),  MessageBoxButtons.OKCancel , MessageBoxIcon.Asterisk);
				if (resDLG == DialogResult.OK)
				{
					// The grid's current row index is passed to DefaultView.Delete, so this relies
					// on the grid rows lining up with the default view's row order.
					dv = tPrintlist.DefaultView;
					Cursor.Current	= Cursors.WaitCursor; 
					
					// Deleting is switched on only around this one call and switched off right
					// after, so the view stays read-only for the grid's own editing.
					dv.AllowDelete		= true;
					
					dv.Delete (grdPrinter.CurrentRowIndex);
					
					dv.AllowDelete		= false;
					// AcceptChanges commits the delete, so the row leaves the table instead of
					// staying behind in the Deleted state.
					tPrintlist.AcceptChanges();
					
					dv					= tPrintlist.DefaultView;
					
					grdPrinter.Update();
		
					Cursor.Current	= Cursors.Default;
				}
			}
		}
		#endregion

		#region chkServer_CheckedChanged
		private void chkServer_CheckedChanged(object sender, System.EventArgs e)
		{
			// SetCheck runs before the enabling below, so it sees the new checked state.
			SetCheck();

			// When unchecked, all six groups are disabled. When checked, only four are enabled
			// directly; grpCut and grpRyout are left to Ryout_statuts_update, because their state
			// also depends on the page radio buttons.
			if(!chkServer.Checked )
			{
				grpPrinter.Enabled = false;
				grpPageUnit.Enabled = false;
				chkTwoPrint.Enabled = false;
				grpOnePage.Enabled = false;
				grpCut.Enabled = false;
				grpRyout.Enabled = false;
			}
			else
			{
				grpPrinter.Enabled = true;
				grpPageUnit.Enabled = true;
				chkTwoPrint.Enabled = true;
				grpOnePage.Enabled = true;
				Ryout_statuts_update();
			}
		}
		#endregion

		#region chkPrint_CheckedChanged
		private void chkPrint_CheckedChanged(object sender, System.EventArgs e)
		{
			// The manual printer list (entry box, add button, grid) and the log checkbox are
			// inverse: checking chkPrint turns off the list and turns on chkLog, and unchecking
			// does the opposite.
			txtPrintDriver.Enabled = !chkPrint.Checked;
			btnAdd.Enabled = !chkPrint.Checked;
			chkLog.Enabled = chkPrint.Checked;
			grdPrinter.Enabled = !chkPrint.Checked;
		}
		#endregion


		#region Radiobutton Events

		#region rdbInvalid_CheckedChanged
		private void rdbInvalid_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region rdbValid_CheckedChanged
		private void rdbValid_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region rdbLogin_CheckedChanged
		private void rdbLogin_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region rdbbkInvalid_CheckedChanged
		private void rdbbkInvalid_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region rdbbkValid_CheckedChanged
		private void rdbbkValid_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region rdbbkLogin_CheckedChanged
		private void rdbbkLogin_CheckedChanged(object sender, System.EventArgs e)
		{
		}
		#endregion

		#endregion



		#region SetHeadFootTextShow
		/// <summary>
		/// ﾍｯﾀﾞﾌｯﾀ設定
		/// </summary>

		private void SetHeadFootTextShow (bool bShow)
		{
			// True fills the six header and footer boxes from stHeadFootInfo; false blanks them
			// without touching stHeadFootInfo, so showing them again restores the stored values.
			if (bShow)
			{
				txtHeadLeft.Text   = stHeadFootInfo.strHeadLeft  ;
				txtHeadCenter.Text = stHeadFootInfo.strHeadCenter;
				txtHeadRight.Text  = stHeadFootInfo.strHeadRight ;
			
				txtFootLeft.Text   = stHeadFootInfo.strFootLeft  ;
				txtFootCenter.Text = stHeadFootInfo.strFootCenter;
				txtFootRight.Text  = stHeadFootInfo.strFootRight ;
			}
			else
			{
				txtHeadLeft.Text   = "";
				txtHeadCenter.Text = "";
				txtHeadRight.Text  = "";
			
				txtFootLeft.Text   = "";
				txtFootCenter.Text = "";
				txtFootRight.Text  = "";
			}
		}
		#endregion


		#region SetStampTextShow
		/// <summary>
		/// ｽﾀﾝﾌﾟ設定
		/// </summary>

		private void SetStampTextShow (bool bShow)
		{
			if (bShow)
			{
				txtStampChar.Text			= stStampInfo.strChar;
				// A position of 0 shows the centred label; any other value shows the repeat label.
				if ( stStampInfo.nLatent_Pos == 0 )
				{
					txtStampPosition.Text		= "中央に表示";
				}
				else
				{
					txtStampPosition.Text		= "繰り返し表示";
				}
				// Transparency and angle are shown as plain integer text; false blanks all four
				// boxes and leaves stStampInfo unchanged.
				txtStampTran.Text			= stStampInfo.nTransparency.ToString() ;
				txtStampAngel.Text			= stStampInfo.nAngle.ToString();
			}
			else
			{
				txtStampChar.Text		= "";
				txtStampPosition.Text	= "";
				txtStampTran.Text		= "";
				txtStampAngel.Text		= "";
			}

		}
		#endregion

		private void btnSelLayoutPrinter_Click(object sender, System.EventArgs e)
		{			
			Cursor.Current	= Cursors.WaitCursor; 

			FrmPrinterSelect printerSelect = new FrmPrinterSelect(6);
			// A cancelled dialog returns here, so txtPrinter keeps its old value.
			if (printerSelect.ShowDialog() != DialogResult.OK) return;
			
			txtPrinter.Text		= printerSelect.SelectPrinter[1] ;

			// Setting Text from code does not raise Leave, so the handler is called directly to
			// reload the paper sizes for the chosen printer.
			txtPrinter_Leave( sender , e );

			Cursor.Current	= Cursors.Arrow; 			
		}

		#region btnEditDoc_Click
		private void btnEditDoc_Click(object sender, System.EventArgs e)
		{
			FrmLimitSetDocument frmEditDoc = new FrmLimitSetDocument();
			frmEditDoc.ShowDialog();
		}
		#endregion

		#endregion

		#region rdbPage_CheckedChanged
		private void rdbPage1_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both page radio buttons recompute the cut and layout groups, because which one is
			// checked decides their state.
			Ryout_statuts_update ();

		}

		private void rdbPage2_CheckedChanged(object sender, System.EventArgs e)
		{
			Ryout_statuts_update ();

		}


		#region Ryout_statuts_update

		/// <summary>
		/// Decides grpRyout and grpCut from the server checkbox and page mode. With the server on:
		/// page 1 disables both, page 2 enables only grpCut, and neither page button enables both.
		/// With the server off, both are disabled along with grpOnePage.
		/// </summary>
		private void Ryout_statuts_update()
		{
			//サーバにするが有効状態の時
			if ( chkServer.Checked== true )
			{
				//1ページモードがONの時
				if ( rdbPage1.Checked	== true )
				{
					grpRyout.Enabled = false;
					grpCut.Enabled = false;
				}
				else if( rdbPage2.Checked	== true )
				{
					grpRyout.Enabled = false;
					grpCut.Enabled = true;
				}
				else
				{
					grpRyout.Enabled = true;
					grpCut.Enabled = true;
				}
			}
			else
			{
				grpRyout.Enabled = false;
				grpCut.Enabled = false;
				grpOnePage.Enabled = false;
			}
		}
		#endregion
		#endregion
		
		#region grdPrinter_Click
		private void grdPrinter_Click(object sender, System.EventArgs e)
		{
			// A click on an unselected current row makes it the only selected row.
			if(grdPrinter.CurrentRowIndex >= 0)
			{
				if(!grdPrinter.IsSelected(grdPrinter.CurrentRowIndex))
				{
					SelectRow(grdPrinter.CurrentRowIndex);
				}
			}

			if(grdPrinter.CurrentRowIndex >= 0)
			{
				// The first column's text is copied with each single quote doubled, e.g. O'Neil
				// becomes O''Neil; delete is enabled only while a row is current.
				txtPrintDriver.Text = grdPrinter[grdPrinter.CurrentRowIndex, 0].ToString().Replace("'", "''");
				btnDelete.Enabled = true;
			}
			else
			{
				btnDelete.Enabled = false;
			}
		}		
		#endregion

		#region SelectRow
		/// <summary>
		/// Makes nRowIndex the only selected grid row and copies its driver name into
		/// txtPrintDriver. An index outside 0..Rows.Count-1 does nothing, so callers such as the
		/// GotFocus handler may pass 0 on an empty table.
		/// </summary>
		private void SelectRow(int nRowIndex)
		{
		
			if(nRowIndex < tPrintlist.Rows.Count && nRowIndex >= 0)
			{
				// Every selected row is cleared first, because the grid allows several selected
				// rows at once.
				for(int nCnt = 0; nCnt < tPrintlist.Rows.Count; nCnt++)
				{
					if(grdPrinter.IsSelected(nCnt))
						grdPrinter.UnSelect(nCnt);
				}

				if(nRowIndex < tPrintlist.Rows.Count)
				{
					grdPrinter.Select(nRowIndex);
				}

				if(grdPrinter.CurrentRowIndex >= 0)
				{
					txtPrintDriver.Text = grdPrinter[grdPrinter.CurrentRowIndex, 0].ToString().Replace("'", "''");
				}
				else
				{
					btnDelete.Enabled = false;
				}
			}
		}
		#endregion

		#region txtPrinter_Leave
		/// <summary>
		/// Rebuilds the paper-size list only when the printer name differs from the cached
		/// sDriveName, so leaving the box again with the same text costs nothing.
		/// </summary>
		private void txtPrinter_Leave(object sender, System.EventArgs e)
		{
			if (txtPrinter.Text.Equals(sDriveName))
				return;

			sDriveName = txtPrinter.Text;

			cmbPapaerSize.Items.Clear();

			//プリンタ名からサイズを検索
			if (txtPrinter.Text.Equals(""))
			{
				// An empty name, or a failed lookup below, falls back to InitUIClientPrint instead
				// of filling the list.
				InitUIClientPrint();
			}
			else
			{
				string inifile = Application.StartupPath  + GIniFilePath;
				
				// The zero-filled 2048-byte buffer receives the comma-separated size list; any
				// exception from the call leaves ret false and takes the fallback path.
				byte[] buf = new byte[2048];
				bool ret = false;

				try
				{
					ret = WinAPI.GetPaperList2(inifile, txtPrinter.Text, buf);

				}
				catch
				{

				}
				if(!ret)
				{
					InitUIClientPrint();
				}
				else
				{
					string wk = Encoding.Default.GetString(buf);
					// Removes the unused zero bytes around the decoded text, so only the list
					// itself is split below.
					wk = wk.ToString().Trim(new char[]{'\0'});
					
					string val = wk;
					
					int nCur = 0;
					int nLen = 0;
					string tmp;
					string strDefVal = "";
					bool bDefVal = false;
					// Splits on commas. nCur is a running offset into the full string wk, while
					// IndexOf runs on the rest in val. For wk "A4,B5,Letter": nLen 2, nCur 3, tmp
					// "A4", val "B5,Letter"; then nLen 2, nCur 6, tmp "B5", val "Letter"; then no
					// comma, tmp "Letter", val "".
					while(val.Length > 0)
					{
						if( (nLen = val.IndexOf(',')) == -1)
						{
							tmp = val;
							val = "";
						}
						else
						{
							nCur += nLen + 1;
							tmp = val.Substring(0, nLen);
							val = wk.Substring(nCur);
						}
						cmbPapaerSize.Items.Add(tmp);
						// Each item is compared with the combo's current text; a match is kept as
						// the selection after the loop.
						if (tmp.CompareTo( cmbPapaerSize.Text ) == 0)
						{
							bDefVal = true;
							strDefVal =  cmbPapaerSize.Text;
						}
					
					}
					if ( bDefVal )
					{
						cmbPapaerSize.Text = strDefVal;
					}
					else
					{
						// With no match, the first listed size becomes the selection.
						cmbPapaerSize.Text = cmbPapaerSize.Items[0].ToString();
					}
					
				}
				
			}
		}
		#endregion

		#region nudblackwhiteGp_KeyDown
		private void nudblackwhiteGp_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Two key codes are suppressed at KeyDown. The KeyPress handler separately drops '-',
			// '.' and ',', so only non-negative whole numbers can be typed.
			if(e.KeyValue == 189 || e.KeyValue == 109)
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudblackwhiteGp_KeyPress
		private void nudblackwhiteGp_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '-')
			{
				e.Handled = true;
			}
			if(e.KeyChar == '.')
			{
				e.Handled = true;
			}
			if(e.KeyChar == ',')
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudblackwhiteGp_KeyUp
		private void nudblackwhiteGp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// A typed value above Maximum is clamped to Maximum once the key is released.
			if(nudblackwhiteGp.Value > nudblackwhiteGp.Maximum)
			{
				nudblackwhiteGp.Value = nudblackwhiteGp.Maximum;
				e.Handled = false;
			}
		}
		#endregion

		#region nudColorGp_KeyDown
		/// <summary>
		/// Same key filtering as the black-and-white box, applied to the colour box.
		/// </summary>
		private void nudColorGp_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyValue == 189 || e.KeyValue == 109)
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudColorGp_KeyPress
		private void nudColorGp_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '-')
			{
				e.Handled = true;
			}
			if(e.KeyChar == '.')
			{
				e.Handled = true;
			}
			if(e.KeyChar == ',')
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudColorGp_KeyUp
		private void nudColorGp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Clamps the colour value to its Maximum, like the black-and-white box.
			if(nudColorGp.Value > nudColorGp.Maximum)
			{
				nudColorGp.Value = nudColorGp.Maximum;
				e.Handled = false;
			}
		}
		#endregion

		#region nudNum_KeyDown
		/// <summary>
		/// Same key filtering for the count box.
		/// </summary>
		private void nudNum_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyValue == 189 || e.KeyValue == 109)
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudNum_KeyPress
		private void nudNum_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '-')
			{
				e.Handled = true;
			}
			if(e.KeyChar == '.')
			{
				e.Handled = true;
			}
			if(e.KeyChar == ',')
			{
				e.Handled = true;
			}
		}
		#endregion

		#region nudNum_KeyUp
		private void nudNum_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Clamps the count to its Maximum.
			if(nudNum.Value > nudNum.Maximum)
			{
				nudNum.Value = nudNum.Maximum;
				e.Handled = false;
			}
		}
		#endregion

		#region chkSet_CheckedChanged
		/// <summary>
		/// chkSet and chkRyoutSet mirror each other. CheckedChanged is raised only when the value
		/// actually changes, so the echo from the other box stops after one round instead of
		/// looping.
		/// </summary>
		private void chkSet_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkSet.Checked)
			{
				chkRyoutSet.Checked = true;
			}
			else
			{
				chkRyoutSet.Checked = false;
			}
		}
		#endregion

		#region chkRyoutSet_CheckedChanged
		private void chkRyoutSet_CheckedChanged(object sender, System.EventArgs e)
		{
			if(chkRyoutSet.Checked)
			{
				chkSet.Checked = true;
			}
			else
			{
				chkSet.Checked = false;
			}
		}
		#endregion


		#region Focus Event Handlers 
		
		#region rdbMove（GotFocus）
		/// <summary>
		/// Shows the resource text for the given ID in the status label while a control has focus.
		/// </summary>
		private void rdbMove( string strIDS )
		{
			lblStatus.Text = Common.GetResourceString (strIDS);
		}
		#endregion
		#region rdbLeave（LostFocus）
		/// <summary>
		/// Clears the status label when focus leaves.
		/// </summary>
		private void rdbLeave(  )
		{
			lblStatus.Text = "";
		}
		#endregion
			
		#region Radiobutton Events
		#region rdbInvalid_GotFocus
		private void rdbInvalid_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbInvalid_LostFocus
		private void rdbInvalid_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbValid_GotFocus
		private void rdbValid_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbValid_LostFocus
		private void rdbValid_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbLogin_GotFocus
		private void rdbLogin_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbLogin_LostFocus
		private void rdbLogin_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkValid_GotFocus
		private void rdbbkValid_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkValid_LostFocus
		private void rdbbkValid_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkLogin_GotFocus
		private void rdbbkLogin_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkLogin_LostFocus
		private void rdbbkLogin_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkInvalid_GotFocus
		private void rdbbkInvalid_GotFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#region rdbbkInvalid_LostFocus
		private void rdbbkInvalid_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion
		#endregion


		#region grpMove（GotFocus）
		/// <summary>
		/// Same status-label behaviour as rdbMove, used by the printer-list controls.
		/// </summary>
		private void grpMove( string strIDS )
		{
			lblStatus.Text = Common.GetResourceString (strIDS);
		}
		#endregion
		
		#region grpLeave（LostFocus）
		private void grpLeave(  )
		{
			lblStatus.Text = "";
		}
		#endregion

		#region txtPrintDriver_GotFocus
		/// <summary>
		/// Every printer-list control (entry box, add, delete, grid, chkPrint, chkLog) shows the
		/// same status text on focus and clears it when focus leaves.
		/// </summary>
		private void txtPrintDriver_GotFocus(object sender, System.EventArgs e)
		{
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region txtPrintDriver_LostFocus
		private void txtPrintDriver_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#region btnAdd_GotFocus
		private void btnAdd_GotFocus(object sender, System.EventArgs e)
		{
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region btnAdd_LostFocus
		private void btnAdd_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#region btnDelete_GotFocus
		private void btnDelete_GotFocus(object sender, System.EventArgs e)
		{
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region btnDelete_LostFocus
		private void btnDelete_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#region grdPrinter_GotFocus
		private void grdPrinter_GotFocus(object sender, System.EventArgs e)
		{
			// Focusing the grid always selects row 0, whatever row was current before.
			SelectRow( 0 );
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region grdPrinter_LostFocus
		private void grdPrinter_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#region chkPrint_GotFocus
		private void chkPrint_GotFocus(object sender, System.EventArgs e)
		{
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region chkPrint_LostFocus
		private void chkPrint_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#region chkLog_GotFocus
		private void chkLog_GotFocus(object sender, System.EventArgs e)
		{
			grpMove("IDS_PB3LUP_LIMITSET_PRINTER");
		}
		#endregion
		#region chkLog_LostFocus
		private void chkLog_LostFocus(object sender, System.EventArgs e)
		{
			grpLeave();
		}
		#endregion

		#endregion

		#region grdPrinter_CurrentCellChanged
		private void grdPrinter_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Keeps the selection, focus and driver text in step with the cell the user moved to;
			// this is the same path as grdPrinter_Click.
			int nRowIndex = grdPrinter.CurrentCell.RowNumber;

			if(!grdPrinter.IsSelected(nRowIndex))
			{
				SelectRow(nRowIndex);
			}

			grdPrinter.Focus();

			if(grdPrinter.CurrentRowIndex >= 0)
				txtPrintDriver.Text = grdPrinter[grdPrinter.CurrentRowIndex, 0].ToString().Replace("'", "''");
			else
				btnDelete.Enabled = false;

		}
		#endregion

		#region checkbox Eveet Handlers

		#region chkImage_CheckedChanged
		private void chkImage_CheckedChanged(object sender, System.EventArgs e)
		{

		}
		#endregion

		#region chkHdrFooter_CheckedChanged
		private void chkHdrFooter_CheckedChanged(object sender, System.EventArgs e)
		{
			// SetCheck runs before btnHead and the text boxes are updated from the new checked
			// state.
			SetCheck();
			btnHead.Enabled = chkHdrFooter.Checked;
			SetHeadFootTextShow ( chkHdrFooter.Checked );
		}
		#endregion

		#region chkStamp_CheckedChanged
		private void chkStamp_CheckedChanged(object sender, System.EventArgs e)
		{

			// The stamp checkbox drives the stamp button, the four stamp text boxes and txtImage
			// together.
			SetCheck();

			btnStamp.Enabled = chkStamp.Checked;
			SetStampTextShow ( chkStamp.Checked );
			txtImage.Enabled = chkStamp.Checked;
			
		}
		#endregion

		#endregion

		#region InitUIResetDate
		private void InitUIResetDate()
		{
			// Appends "1" to "64" to the week, month and year combos and selects "1" in each.
			// Nothing is cleared first, so a second call would list every number twice.
			for( int i = 1 ; i <= 64 ; i++ )
			{
				cmbWeekCount.Items.Add(  i.ToString() );
				cmbMouthCount.Items.Add( i.ToString() );
				cmbYearCount.Items.Add(  i.ToString() );
			}
			cmbWeekCount.SelectedIndex = 0 ;
			cmbMouthCount.SelectedIndex = 0 ;
			cmbYearCount.SelectedIndex = 0 ;
		}
		#endregion

		#region form Eveet Handlers

		#region ckbAutoReset_Click 
		private void ckbAutoReset_CheckedChanged(object sender, System.EventArgs e)
		{
			// Both reset groups follow the auto-reset checkbox.
			if ( ckbAutoReset.Checked )
			{
				groupBox3.Enabled = true;
				grpResetDate.Enabled = true;
			}
			else
			{
				groupBox3.Enabled = false;
				grpResetDate.Enabled = false;
			}
		}
		#endregion

		#endregion
	}

	#region DlgFont
	/// <summary>
	/// Font dialog whose hook procedure adds extra entries to the size combo when the dialog
	/// starts.
	/// </summary>
	public class DlgFont : System.Windows.Forms.FontDialog
	{
		public const int WM_USER = 0x0400;
		public const int WM_ADDNEWPOINTSIZES	= WM_USER + 200;
		/// <summary>
		/// Control ID used with GetDlgItem to find the size combo inside the dialog.
		/// </summary>
		public const int WM_CMB_FONT_SIZE		= 1138;

		/// <summary>
		/// Each value is added to the size combo as text and stored as that item's data.
		/// </summary>
		public int[] nSize = {80, 90, 96, 105, 120, 144};

		protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
		{
			IntPtr cmb;
			int nSidx = 0;
			int nIdx = 0;

			switch(msg)
			{
				case 0x0110: // WM_INITDIALOG
				{
					// A zero handle means the combo was not found, and the list is left as it is.
					cmb = WinAPI.GetDlgItem( hWnd, WM_CMB_FONT_SIZE );
					if(cmb != (IntPtr)0)
					{
						for(nSidx = 0; nSidx < nSize.Length; nSidx++)
						{
							// CB_FINDSTRING
							if(WinAPI.SendMessage(cmb, 0x014C, -1, nSize[nSidx].ToString()) == -1)
							{
								// CB_INSERTSTRING
								nIdx = WinAPI.SendMessage(cmb, 0x014A, -1, nSize[nSidx].ToString());
								// CB_SETITEMDATA
								WinAPI.SendMessage(cmb, 0x0151, nIdx, nSize[nSidx]);
							}
						}
					}
					break;
				}
			}

			// Every message, including the initialisation one handled above, is still passed to
			// the base hook so the standard dialog behaviour runs.
			return base.HookProc(hWnd, msg, wparam, lparam);
		} 
	}
	#endregion

	public class CGROUPTREECONFIG
	{
		public CGROUPTREECONFIG()
		{
		}

		/// <summary>
		/// Public static and not readonly, so any code can change these values and the change is
		/// seen everywhere they are read.
		/// </summary>
		public static int WIDTH		= 6;
		public static int HEIGHT	= 100;
	}
}
