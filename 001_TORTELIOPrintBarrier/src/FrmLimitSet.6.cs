/*
 * Loads and saves the limit-setting form's print-control settings. When Account is set it uses the
 * account tables (T_PageTrace, T_DocumentSet, T_RyoutSetting, T_AllowPrinter, T_AllowPrinterSub),
 * filtered by GroupID, Account and Domain. When Account is null it uses the group tables, filtered
 * by GroupID only. The loaders fill DataSets through CAccessDB.Fill and copy the values into check
 * boxes, radio buttons, the stHeadFootInfo and stStampInfo structures, ArrayDocList and the
 * tPrintlist table bound to grdPrinter. SaveTraceInfo writes those structures back with
 * CAccessDB.NonQuery. The check-box handlers keep li_after's limit flags at 1 (on) or 2 (off) and
 * call UpdateUILimit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	public partial class FrmLimitSet : System.Windows.Forms.Form
	{
		#region function
		#region Save

		/// <summary>
		/// Writes the header/footer and stamp settings held in stHeadFootInfo and stStampInfo, plus
		/// chkSet, chkImage and txtImage. Returns false when NonQuery reports a negative count or
		/// throws, after showing the exception message. Returns true otherwise, including when no
		/// row matched. In group mode the two updates run one after the other, and the second is
		/// skipped if the first fails.
		/// </summary>
		private bool SaveTraceInfo()
		{
			//ページ単位出力設定タブ
			int Flag_hf = (chkHdrFooter.Checked == true)? 1 : 0;
			int Flag_sp = (chkStamp.Checked == true)? 1 : 0;
			int Flag_tmp;			
			string strSql = null;
			// Every string value has its single quotes doubled so it stays inside its SQL literal;
			// for example O'Neil becomes O''Neil. Format item {8} is always filled with an empty
			// string, so it adds nothing to the statement. Flag_Stop_Trace is written as 1 or 2,
			// not 0, and GetStampAndHeadFootInfo treats only "1" as checked. A null Domain is
			// written as an empty string.
			if(Account != null)
			{
				//作成者の場合			
				//ページ単位出力制限設定の保存
                strSql = string.Format("Update T_PageTrace  Set Flag_Head_ExistOrNot = {0}, " +
                    "Head_Left_Char = '{1}', Head_Center_Char = '{2}', Head_Right_Char = '{3}', " +
                    "Head_Foot_Font_Name = '{4}', Head_Foot_Font_Style = {5}, Head_Foot_Font_Size = {6}, " +
                    "Head_Foot_Font_CharSet = {7},{8} Foot_Left_Char = '{9}', Foot_Center_Char = '{10}', " +
                    "Foot_Right_Char = '{11}', Flag_Stamp_ExistOrNot = {12}, Stamp_Char = '{13}', Stamp_Angle = {14}, " +
                    "Stamp_Position = {15}, Stamp_Transparency = {16}, Stamp_Font_Name = '{17}', Stamp_Font_Style = {18}, " +
                    "Stamp_Font_Size = {19}, Stamp_Font_CharSet = {20}, Stamp_Color_R = {21}, Stamp_Color_G = {22}, " +
                    "Stamp_Color_B = {23}, Flag_Stop_Trace = {24}, Image_Path_ExistOtNot = {25}, Image_Path = '{26}', Dtime_Update = getdate() " +
					"WHERE GroupID = {27} AND Account = '{28}' AND Domain = '{29}'",
					Flag_hf, 
					stHeadFootInfo.strHeadLeft.Replace("'","''"),
					stHeadFootInfo.strHeadCenter.Replace("'","''"), 
					stHeadFootInfo.strHeadRight.Replace("'","''"),
					stHeadFootInfo.strFontName.Replace("'","''"), 
					stHeadFootInfo.nFontStyle, 
					stHeadFootInfo.nFontSize,
					stHeadFootInfo.nFontCharSet, 
					"",
					stHeadFootInfo.strFootLeft.Replace("'","''"), 
					stHeadFootInfo.strFootCenter.Replace("'","''"),
					stHeadFootInfo.strFootRight.Replace("'","''"),
					Flag_sp, 
					stStampInfo.strChar.Replace("'","''"), 
					stStampInfo.nAngle,
					stStampInfo.nLatent_Pos, 
					stStampInfo.nTransparency, 
					stStampInfo.strFontName.Replace("'","''"),
					stStampInfo.nFontStyle, 
					stStampInfo.nFontSize, 
					stStampInfo.nFontCharSet,
					stStampInfo.nColorR, 
					stStampInfo.nColorG, 
					stStampInfo.nColorB,
					(chkSet.Checked == true)? 1 : 2, 
					(chkImage.Checked == true)? 1 : 0, 
					txtImage.Text.Replace("'","''"),
					GroupID, 
					Account.Replace("'","''"), 
					(Domain ?? "").Replace("'","''"));

				// Logs the full statement text before it runs. In group mode only the second
				// statement is logged.
				CAccessReg.CLogOut("FrmLimitSet::SaveTraceInfo " + strSql);

				try
				{
					// A result of zero rows counts as success, because only a negative count is
					// treated as a failure.
					Flag_tmp = CAccessDB.NonQuery(strSql);
					if(Flag_tmp < 0) return false;
				}
				catch(Exception e)
				{
                    MessageBox.Show(e.Message);
					return false;
				}
                
			}
			else
			{
				//作成者がいない場合
				//ページ単位出力制限設定の保存
                strSql = string.Format("Update T_PageGroupTrace  Set Flag_Head_ExistOrNot = {0}, " +
                    "Head_Left_Char = '{1}', Head_Center_Char = '{2}', Head_Right_Char = '{3}', " +
                    "Head_Foot_Font_Name = '{4}', Head_Foot_Font_Style = {5}, Head_Foot_Font_Size = {6}, " +
                    "Head_Foot_Font_CharSet = {7},{8} Foot_Left_Char = '{9}', Foot_Center_Char = '{10}', " +
                    "Foot_Right_Char = '{11}', Flag_Stamp_ExistOrNot = {12}, Stamp_Char = '{13}', Stamp_Angle = {14}, " +
                    "Stamp_Position = {15}, Stamp_Transparency = {16}, Stamp_Font_Name = '{17}', Stamp_Font_Style = {18}, " +
                    "Stamp_Font_Size = {19}, Stamp_Font_CharSet = {20}, Stamp_Color_R = {21}, Stamp_Color_G = {22}, " +
                    "Stamp_Color_B = {23}, Flag_Stop_Trace = {24}, Image_Path_ExistOtNot = {25}, Image_Path = '{26}', Dtime_Update = getdate() " +
					"Where GroupID in (Select id From T_Group Where ReportID like  " +
					"(Select ReportID + '%' From T_Group Where id = {27}))",
					Flag_hf, 
					stHeadFootInfo.strHeadLeft.Replace("'","''"),
					stHeadFootInfo.strHeadCenter.Replace("'","''"), 
					stHeadFootInfo.strHeadRight.Replace("'","''"),
					stHeadFootInfo.strFontName.Replace("'","''"), 
					stHeadFootInfo.nFontStyle, 
					stHeadFootInfo.nFontSize,
					stHeadFootInfo.nFontCharSet, 
					"",
					stHeadFootInfo.strFootLeft.Replace("'","''"), 
					stHeadFootInfo.strFootCenter.Replace("'","''"),
					stHeadFootInfo.strFootRight.Replace("'","''"),
					Flag_sp, 
					stStampInfo.strChar.Replace("'","''"), 
					stStampInfo.nAngle,
					stStampInfo.nLatent_Pos, 
					stStampInfo.nTransparency, 
					stStampInfo.strFontName.Replace("'","''"),
					stStampInfo.nFontStyle, 
					stStampInfo.nFontSize, 
					stStampInfo.nFontCharSet,
					stStampInfo.nColorR, 
					stStampInfo.nColorG, 
					stStampInfo.nColorB,
					(chkSet.Checked == true)? 1 : 2, (chkImage.Checked == true)? 1 : 0,
					txtImage.Text.Replace("'","''"),
					GroupID);	
				// The first group-mode update matches every group whose ReportID begins with the
				// ReportID of group GroupID. For example, if that group has ReportID "01", rows
				// for groups "01" and "0102" are both updated.
				try
				{
					Flag_tmp = CAccessDB.NonQuery(strSql);
					if(Flag_tmp < 0) return false;
				}
				catch(Exception e)
				{					
                    MessageBox.Show(e.Message);
					return false;
				}

                // Writes the same values into T_PageTrace for the same set of groups, so every
                // account row under those groups is given the group's settings.
                strSql = string.Format("Update T_PageTrace  Set Flag_Head_ExistOrNot = {0}, " +
                    "Head_Left_Char = '{1}', Head_Center_Char = '{2}', Head_Right_Char = '{3}', " +
                    "Head_Foot_Font_Name = '{4}', Head_Foot_Font_Style = {5}, Head_Foot_Font_Size = {6}, " +
                    "Head_Foot_Font_CharSet = {7},{8} Foot_Left_Char = '{9}', Foot_Center_Char = '{10}', " +
                    "Foot_Right_Char = '{11}', Flag_Stamp_ExistOrNot = {12}, Stamp_Char = '{13}', Stamp_Angle = {14}, " +
                    "Stamp_Position = {15}, Stamp_Transparency = {16}, Stamp_Font_Name = '{17}', Stamp_Font_Style = {18}, " +
                    "Stamp_Font_Size = {19}, Stamp_Font_CharSet = {20}, Stamp_Color_R = {21}, Stamp_Color_G = {22}, " +
                    "Stamp_Color_B = {23}, Flag_Stop_Trace = {24}, Image_Path_ExistOtNot = {25}, Image_Path = '{26}', Dtime_Update = getdate() " +
					"Where GroupID in (Select id From T_Group Where ReportID like  " +
					"(Select ReportID + '%' From T_Group Where id = {27}))",
					Flag_hf, 
					stHeadFootInfo.strHeadLeft.Replace("'","''"),
					stHeadFootInfo.strHeadCenter.Replace("'","''"), 
					stHeadFootInfo.strHeadRight.Replace("'","''"),
					stHeadFootInfo.strFontName.Replace("'","''"), 
					stHeadFootInfo.nFontStyle, 
					stHeadFootInfo.nFontSize,
					stHeadFootInfo.nFontCharSet, 
					"",
					stHeadFootInfo.strFootLeft.Replace("'","''"), 
					stHeadFootInfo.strFootCenter.Replace("'","''"),
					stHeadFootInfo.strFootRight.Replace("'","''"),
					Flag_sp, 
					stStampInfo.strChar.Replace("'","''"), 
					stStampInfo.nAngle,
					stStampInfo.nLatent_Pos, 
					stStampInfo.nTransparency, 
					stStampInfo.strFontName.Replace("'","''"),
					stStampInfo.nFontStyle, 
					stStampInfo.nFontSize, 
					stStampInfo.nFontCharSet,
					stStampInfo.nColorR, 
					stStampInfo.nColorG, 
					stStampInfo.nColorB,
					(chkSet.Checked == true)? 1 : 2, (chkImage.Checked == true)? 1 : 0,
					txtImage.Text.Replace("'","''"),
					GroupID);

				CAccessReg.CLogOut("FrmLimitSet::SaveTraceInfo " + strSql);
	
				try
				{
					Flag_tmp = CAccessDB.NonQuery(strSql);
					if(Flag_tmp < 0) return false;
				}
				catch(Exception e)
				{
                    MessageBox.Show(e.Message);
					return false;
				}
				
			}
			return true;
		}
		#endregion
		#endregion	

		#region initial
		#region GetDocumentInfo
		/// <summary>
		/// Clears ArrayDocList first so a reload does not append to earlier entries. It then adds
		/// the Document value of each matching row. The list stays empty when no row is found, and
		/// the method still returns true. On an exception the list is left as cleared and the
		/// method returns false.
		/// </summary>
		private bool GetDocumentInfo()
		{
			ArrayDocList.Clear();
			string strSql = null;
			if(Account != null)
			{
				strSql = string.Format("Select Document FROM T_DocumentSet "+
									" WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", GroupID, Account.Replace("'","''"), (Domain ?? "").Replace("'","''"));
			}
			else
			{
				strSql = string.Format("Select Document FROM T_GroupDocumentSet "+
										" WHERE GroupID = {0}", GroupID);
			}
		
			try
			{
				int iCount = 0;
				DataRow dr;

				DataSet ds = CAccessDB.Fill(strSql);						
				// A null DataSet is treated as zero rows. A DataSet with no tables would throw on
				// Tables[0] and end in the catch block.
				if(ds != null)
				{
					iCount = ds.Tables[0].Rows.Count;
				}
				else
				{
					iCount = 0;
				}

				if(iCount > 0)
				{
					for(int i=0;i<iCount;i++)
					{
						dr = ds.Tables[0].Rows[i];
						ArrayDocList.Add(dr["Document"].ToString());	
					}
				}
				return true;
			}	
			catch(Exception e)
			{
				// A closed connection gets the resource message for a database connection error;
				// any other exception has its full text shown.
				if(CAccessDB.connection.State == ConnectionState.Closed)
				{
                    MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{
					string strErr = e.ToString();
					MessageBox.Show(this, strErr, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				return false;
			}
		}
		#endregion

		#region GetRayoutInfo
		/// <summary>
		/// Reads three result sets: the layout row, the all-printers and log flags, and the
		/// per-printer rows. Each is shown in the form's controls. The first block returns false on
		/// failure before the printer data is read. When no layout row exists, the layout controls
		/// keep their current values.
		/// </summary>
		private bool GetRayoutInfo()
		{	
			// The grid's columns and style must exist before any rows are added to tPrintlist
			// below.
			InitalPrinterGrid();
			string strSql = null;
			string strSql1 = null;
			string strSql2 = null;
			if(Account != null)
			{
				string strAccount = Account.Replace("'","''");
				string strDomain = (Domain ?? "").Replace("'","''");
				strSql = string.Format("Select Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, RyoutDivide, PaperSumChecked, PaperSum, JobRepeat From T_RyoutSetting"+
									" WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", GroupID,strAccount,strDomain);
				strSql2 = string.Format("Select AllAllowPrint,AllowCount From T_AllowPrinter"+
									" WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", GroupID,strAccount,strDomain);
				strSql1 = string.Format("Select Printer,AllowCount From T_AllowPrinterSub "+
									" WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", GroupID,strAccount,strDomain);	
			}
			else
			{
				strSql = string.Format("Select Flag_Ryout_ExistOrNot, DefaultPrinter, PaperSize, RyoutPaperSum, RyoutArea, RyoutDivide, PaperSumChecked, PaperSum, JobRepeat From T_GroupRyoutSetting" +
									" WHERE GroupID ={0}",GroupID);
				strSql2 = string.Format("Select AllAllowPrint, AllowCount From T_GroupAllowPrinter"+
									" WHERE GroupID = {0}", GroupID);
				strSql1 = string.Format("Select Printer,AllowCount FROM T_GroupAllowPrinterSub" +
									" WHERE GroupID = {0}",GroupID);	
			}
			try
			{
				DataSet ds = CAccessDB.Fill(strSql);
				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
				
					// "0" turns off server output and disables every dependent group box. Any
					// other value enables them and leaves grpCut and grpRyout to
					// Ryout_statuts_update.
					if(dr["Flag_Ryout_ExistOrNot"].ToString().Equals("0"))
					{
						this.chkServer.Checked = false;
						this.grpPrinter.Enabled = false;
						this.grpPageUnit.Enabled = false;
						this.chkTwoPrint.Enabled = false;
						this.grpOnePage.Enabled = false;
						this.grpCut.Enabled = false;
						this.grpRyout.Enabled = false;
					}
					else
					{
						this.chkServer.Checked = true;
						this.grpPrinter.Enabled = true;
						this.grpPageUnit.Enabled = true;
						this.chkTwoPrint.Enabled = true;
						this.grpOnePage.Enabled = true;
						//分割・非分割選択の有効化を制御する関数
						Ryout_statuts_update();
					}
				
                    txtPrinter.Text = dr["DefaultPrinter"].ToString();
                    // The printer's paper list is loaded before the stored size is chosen from it: a drop-down
                    // list keeps no text that is not one of its items.
                    txtPrinter_Leave(this, EventArgs.Empty);
                    cmbPapaerSize.Text = dr["PaperSize"].ToString();
                    // Convert.ToInt32 throws on an empty or non-numeric value. NumericUpDown.Value
                    // throws when the number is outside its Minimum and Maximum. Either case ends
                    // in the catch block with false.
                    nudNum.Value = Convert.ToInt32(dr["PaperSum"].ToString());

                    if (dr["PaperSumChecked"].ToString().Equals("0"))
                    {
                        this.chkUnit.Checked = false;
                    }
                    else
                    {
                        this.chkUnit.Checked = true;
                    }

                    // With server output off, chkUnit is forced on whatever PaperSumChecked holds.
                    if (!this.chkServer.Checked)
                    {
                        chkUnit.Checked = true;
                    }
               
                    if (dr["JobRepeat"].ToString().Equals("0"))
                    {
                        this.chkTwoPrint.Checked = false;
                    }
                    else
                    {
                        this.chkTwoPrint.Checked = true;
                    }

                    // Only 1, 2 and 4 are matched. Any other text, including an empty or NULL
                    // value, selects rdbPage8. The 1- and 2-page choices also disable grpRyout.
                    if (dr["RyoutPaperSum"].ToString().Equals("1"))
                    {
                        this.rdbPage1.Checked = true;
                        this.grpRyout.Enabled = false;
                        this.grpRyout.Enabled = false;
                    }
                    else if (dr["RyoutPaperSum"].ToString().Equals("2"))
                    {
                        this.rdbPage2.Checked = true;
                        this.grpRyout.Enabled = false;
                    }
                    else if (dr["RyoutPaperSum"].ToString().Equals("4"))
                    {
                        this.rdbPage4.Checked = true;
                    }
                    else
                    {
                        this.rdbPage8.Checked = true;
                    }

                    // "0" selects rdbCol; every other value selects rdbRow.
                    if (dr["RyoutArea"].ToString().Equals("0"))
                    {
                        this.rdbCol.Checked = true;
                    }
                    else
                    {
                        this.rdbRow.Checked = true;
                    }

                    // Values 0, 1 and 2 map to rdbPcr, rdbPc and rdbPr. Anything else selects
                    // rdbPno.
                    if (dr["RyoutDivide"].ToString().Equals("0"))
                    {
                        this.rdbPcr.Checked = true;
                    }
                    else if (dr["RyoutDivide"].ToString().Equals("1"))
                    {
                        this.rdbPc.Checked = true;
                    }
                    else if (dr["RyoutDivide"].ToString().Equals("2"))
                    {
                        this.rdbPr.Checked = true;
                    }
                    else
                    {
                        this.rdbPno.Checked = true;
                    }
                }
            }

            catch (Exception e)
            {
                if (CAccessDB.connection.State == ConnectionState.Closed)
                {
                    MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    string strErr = e.ToString();
                    MessageBox.Show(this, strErr, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
			// The printer flags and the per-printer list are read in their own try block, so a
			// failure here still shows its own message and returns false.
			try
			{
                //「全プリンタに印刷を許可する」と「印刷をログを収集する」を取得する
                DataSet ds = CAccessDB.Fill(strSql2);
				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
					// Only "0" leaves chkPrint unchecked; any other value checks it.
					if(dr["AllAllowPrint"].ToString().Equals("0"))
					{
						this.chkPrint.Checked = false;
					}
					else
					{
						this.chkPrint.Checked = true;
					}
					// The handler is called directly in both branches, after both check boxes hold
					// their loaded values. A CheckedChanged event fires only when a value actually
					// changes, so this call makes sure the dependent controls are refreshed even
					// when nothing changed.
					if(dr["AllowCount"].ToString().Equals("1"))
					{
						this.chkLog.Checked = true;
						chkPrint_CheckedChanged(null,null);
					}
					else
					{
						this.chkLog.Checked = false;
						chkPrint_CheckedChanged(null,null);
					}
				}
				//下部にて取得する各プリンタの設定情報をグリッドに登録
				int iCount = 0;
				DataRow dr1;

				// Each row's Printer value goes into the first column. Its AllowCount value is
				// placed in the second column and read back as a number, and ChkLog is set true
				// only when that number is 1; for example AllowCount 0 leaves ChkLog false.
				DataSet ds1 = CAccessDB.Fill(strSql1);						
				if(ds1 != null)
				{
					iCount = ds1.Tables[0].Rows.Count;
				}
				else
				{
					iCount = 0;
				}
				if(iCount > 0)			
				{
                    for (int i = 0; i < iCount; i++)
                    {
                        dr1 = ds1.Tables[0].Rows[i];
                        dr = this.tPrintlist.NewRow();
                        dr[0] = dr1[0].ToString();
                        dr[1] = dr1[1].GetHashCode();

                        int iChecked = Convert.ToInt16(dr[1]);//取得したログの有無情報を返す			
                        if (iChecked == 1)
                        {
                            dr["ChkLog"] = true;
                        }
                        else
                        {
                            dr["ChkLog"] = false;
                        }
                        //取得した情報を行データに登録
                        tPrintlist.Rows.Add(dr);
                    }
					// The grid is rebound only when rows were added. The method returns true even
					// when there are no per-printer rows.
					ShowPrinterRows();
				}
				return true;
			}
			catch(Exception e)
			{
				if(CAccessDB.connection.State == ConnectionState.Closed)
				{
                    MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{
					string strErr = e.ToString();
					MessageBox.Show(this, strErr, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				return false;
			}
		}
		#endregion

		/// <summary>
		/// プリンタ一覧のグリッドに項目を追加します。
		/// </summary>
		private void AddCustomDataTableStyle() 
		{
			// A DataGrid applies this style only when MappingName equals the bound table's
			// TableName. The column MappingNames must match the DataColumn names in tPrintlist.
			DataGridTableStyle ts1 = new DataGridTableStyle();
			ts1.MappingName = "PrintList";

			DataGridTextBoxColumn Col0 = new DataGridTextBoxColumn();
			Col0.MappingName = "PrintName";
            Col0.HeaderText = Common.GetResourceString("IDS_PB3LUP_LIMITSET_PRINTERDRIVER");
			// Disabling the column's TextBox keeps driver names from being edited in the grid;
			// names enter only through btnAdd_Click or the database load.
			Col0.TextBox.Enabled = false;
			Col0.TextBox.BackColor = System.Drawing.SystemColors.Window; 
			Col0.Width = 250;
			ts1.GridColumnStyles.Add(Col0);

            DataGridBoolColumn Col1 = new DataGridBoolColumn();
			Col1.MappingName = "ChkLog";
			Col1.HeaderText = "ログ収集";
			Col1.Width = 186;
			// AllowNull false keeps the log column to two states, with no indeterminate third
			// state.
			Col1.AllowNull = false;
			ts1.GridColumnStyles.Add(Col1);			

			grdPrinter.TableStyles.Add(ts1);
			ts1.RowHeadersVisible = false;
		}

		//プリンタ一覧の初期部分を記述した関数
		private void InitalPrinterGrid()
		{
			// Must run only once per form, because a DataColumn belongs to a single table and
			// adding the same column object again throws.
			tPrintlist.Columns.Add(this.cPrintName);
			tPrintlist.Columns.Add(this.cLog);
			AddCustomDataTableStyle();
			// With AllowNew and AllowDelete off, the grid shows no blank new row and cannot delete
			// rows, so rows are added only by code.
			dv = tPrintlist.DefaultView;
			dv.AllowNew = false;
			dv.AllowDelete = false;
			grdPrinter.DataSource = tPrintlist;
		}		

		//Monoのグリッドは結んだ後の行を表示しないため、行を入れてから結び直す。
		//またMonoのチェックボックス列は編集前の0行目を編集中として値のチェックなしに描くため、その編集を終えておく(行がないと例外になる)
		private void ShowPrinterRows()
		{
			grdPrinter.DataSource = null; grdPrinter.DataSource = tPrintlist;
			grdPrinter.EndEdit(grdPrinter.TableStyles[0].GridColumnStyles[1], 0, true);
		}

		//スタンプ情報表示
		private bool GetStampAndHeadFootInfo()
		{
			// Loads the header/footer and stamp settings for the account or group into
			// stHeadFootInfo, stStampInfo and the related controls. It returns true only when a
			// row is found. With no row, or after an exception, control falls through to the
			// defaults at the end, and the method returns false.
			string strSql = null;
			if(Account != null)
			{		
				strSql = string.Format("Select Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, Head_Foot_Font_Name, Head_Foot_Font_Style, "+
                    "Head_Foot_Font_Size, Head_Foot_Font_CharSet, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, "+
					"Stamp_Position, Stamp_Transparency, Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, Stamp_Color_R, Stamp_Color_G, "+
					"Stamp_Color_B, Flag_Stop_Trace, Image_Path_ExistOtNot, Image_Path  From T_PageTrace WHERE GroupID = {0} AND Account = '{1}' AND Domain = '{2}'", 
					GroupID,Account.Replace("'","''"), (Domain ?? "").Replace("'","''"));			
			}
			else
			{
				strSql = string.Format("Select Flag_Head_ExistOrNot, Head_Left_Char, Head_Center_Char, Head_Right_Char, Head_Foot_Font_Name, Head_Foot_Font_Style, "+
					"Head_Foot_Font_Size, Head_Foot_Font_CharSet, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, Flag_Stamp_ExistOrNot, Stamp_Char, Stamp_Angle, "+
					"Stamp_Position, Stamp_Transparency, Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, Stamp_Color_R, Stamp_Color_G, "+
                    "Stamp_Color_B, Flag_Stop_Trace, Image_Path_ExistOtNot, Image_Path  From T_PageGroupTrace WHERE GroupID = {0}", GroupID);			
			}
	
			try
			{
				DataSet ds = CAccessDB.Fill(strSql);
				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
					
					//ヘッダー・フッター表示チェック
					if(dr["Flag_Head_ExistOrNot"].ToString().Equals("0"))
					{
						chkHdrFooter.Checked = false;
						this.btnHead.Enabled = false;
					}
					else
					{
						chkHdrFooter.Checked = true;
						this.btnHead.Enabled = true;
					}

					stHeadFootInfo.strHeadLeft = dr["Head_Left_Char"].ToString();
					stHeadFootInfo.strHeadCenter = dr["Head_Center_Char"].ToString();
					stHeadFootInfo.strHeadRight = dr["Head_Right_Char"].ToString();
					stHeadFootInfo.strFootLeft = dr["Foot_Left_Char"].ToString();
					stHeadFootInfo.strFootCenter = dr["Foot_Center_Char"].ToString();
					stHeadFootInfo.strFootRight = dr["Foot_Right_Char"].ToString();
					stHeadFootInfo.strFontName = dr["Head_Foot_Font_Name"].ToString();

					// ConvertStr turns empty or unparsable numeric columns into 0 instead of
					// throwing.
					stHeadFootInfo.nFontStyle = ConvertStr(dr["Head_Foot_Font_Style"].ToString());
					stHeadFootInfo.nFontSize = ConvertStr(dr["Head_Foot_Font_Size"].ToString());
					stHeadFootInfo.nFontCharSet = ConvertStr(dr["Head_Foot_Font_CharSet"].ToString());
				
					// SetHeadFootTextShow runs only after the structure has been filled from this
					// row.
					if(dr["Flag_Head_ExistOrNot"].ToString().Equals("0"))
					{
						SetHeadFootTextShow(false);
					}
					else
					{
						SetHeadFootTextShow(true);
					}

					//スタンプ表示チェック
					if(dr["Flag_Stamp_ExistOrNot"].ToString().Equals("0"))
					{
						// With the stamp off, txtImage is cleared and disabled. Because
						// SaveTraceInfo writes txtImage.Text, saving in this state stores an empty
						// Image_Path.
						chkStamp.Checked = false;
						this.btnStamp.Enabled = false;
						this.txtImage.Text = "";
						this.txtImage.Enabled = false;
					}
					else
					{
						chkStamp.Checked = true;
						this.btnStamp.Enabled = true;
						this.txtImage.Text = dr["Image_Path"].ToString();
						this.txtImage.Enabled = true;
					}

					stStampInfo.strChar = dr["Stamp_Char"].ToString();

					stStampInfo.nAngle = ConvertStr(dr["Stamp_Angle"].ToString());
					stStampInfo.nLatent_Pos = ConvertStr(dr["Stamp_Position"].ToString());
					stStampInfo.nTransparency = ConvertStr(dr["Stamp_Transparency"].ToString());
					stStampInfo.strFontName = dr["Stamp_Font_Name"].ToString();
					stStampInfo.nFontStyle = ConvertStr(dr["Stamp_Font_Style"].ToString());
					stStampInfo.nFontSize = ConvertStr(dr["Stamp_Font_Size"].ToString());
					stStampInfo.nFontCharSet = ConvertStr(dr["Stamp_Font_CharSet"].ToString());
					stStampInfo.nColorR = ConvertStr(dr["Stamp_Color_R"].ToString());
					stStampInfo.nColorG = ConvertStr(dr["Stamp_Color_G"].ToString());
					stStampInfo.nColorB = ConvertStr(dr["Stamp_Color_B"].ToString());

					if(dr["Flag_Stamp_ExistOrNot"].ToString().Equals("0"))
					{
						SetStampTextShow(false);
					}
					else
					{
						SetStampTextShow(true);
					}
	
					// Only "1" checks both chkSet and chkRyoutSet. SaveTraceInfo writes 2 for off.
					if(dr["Flag_Stop_Trace"].ToString().Equals("1"))
					{
						chkSet.Checked = true;
                        chkRyoutSet.Checked = true;
					}
					else
					{
                        chkSet.Checked = false;
						chkRyoutSet.Checked = false;
					}

                    //上記の取得情報よりページ単位出力の設定を有効か無効にするか判断する関数を呼び出し
					SetCheck();

					return true;
				}
			}
			catch(Exception e)
			{
				if(CAccessDB.connection.State == ConnectionState.Closed)
				{
                    MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				else
				{
					string strErr = e.ToString();
					MessageBox.Show(this, strErr, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}

			// Defaults used when no settings row exists or loading failed: header/footer and stamp
			// on, and both stop-trace check boxes unchecked and disabled.
			this.chkHdrFooter.Checked = true;
			this.chkStamp.Checked = true;
			this.chkSet.Checked = false;
            this.chkSet.Enabled = false;
			this.chkRyoutSet.Checked = false;
            this.chkRyoutSet.Enabled = false;
			return false;
		}

        /// <summary>
        /// アカウント単位の制限フラグを設定
        /// 1:有効 2:無効
        /// </summary>
		private void chkAccount_CheckedChanged(object sender, System.EventArgs e)
		{
			// In group mode (Account null), limiting may not be left on with both the group and
			// account boxes unchecked. Unchecking the last one shows a message and re-checks
			// chkAccount. That re-check raises this handler again, which sets the flag to 1 and
			// calls UpdateUILimit before this call returns.
			if(Account == null)
			{
				if(rdbLimit.Checked && !chkGroup.Checked && !chkAccount.Checked)
				{
					string strMes = Common.GetResourceString("IDS_PB3LUP_LIMITSET_PAGESET");
					string strErrTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
					MessageBox.Show(this, strMes, strErrTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					chkAccount.Checked = true;
					return ;
				}
			}
			// Stored as 1 when checked and 2 when unchecked.
			li_after.iAccount_Flag_Limit = (chkAccount.Checked == true)? 1 : 2;
			UpdateUILimit();
		}

		/// <summary>
		/// Parses a column's text as an Int32. Empty text, unparsable text such as "abc", a value
		/// too large such as "99999999999", and null all return 0. For example, "12" returns 12.
		/// </summary>
		private int ConvertStr(string strInput)
		{
			try
			{
				if (strInput.Length > 0)
				return Int32.Parse(strInput);
			}
			catch
			{
			}
			return 0;
		}

		private void chkGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same guard as chkAccount_CheckedChanged, but it re-checks chkGroup, so at least one
			// of the two stays on while limiting is on.
			if(Account == null)
			{
				if(rdbLimit.Checked && !chkGroup.Checked && !chkAccount.Checked)
				{
					string strMes = Common.GetResourceString("IDS_PB3LUP_LIMITSET_PAGESET");
					string strErrTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
					MessageBox.Show(this, strMes, strErrTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					chkGroup.Checked = true;
					return ;
				}
			}
			li_after.iGroup_Flag_Limit = (chkGroup.Checked == true) ? 1 : 2;
			UpdateUILimit();
		}

		private void rdbLimit_CheckedChanged(object sender, System.EventArgs e)
		{
			// The flag is set before the check boxes change, because their handlers run
			// UpdateUILimit from within this call. Turning limiting on checks chkAccount, and its
			// guard does not fire because chkAccount is then checked. Turning it off clears both
			// boxes, and the guard does not fire because rdbLimit is no longer checked.
			li_after.iFlag_Limit = (rdbLimit.Checked == true) ? 1 : 2;
			if(rdbLimit.Checked)
			{
				chkAccount.Checked = true;
			}
			else
			{
				chkAccount.Checked = false;
				chkGroup.Checked = false;
			}
			UpdateUILimit();
		}

        /// <summary>
        ///「追加」ボタンが押された場合
        ///入力した文字列が未入力の場合は，警告ダイアログを表示する
        ///最大件数を超えた場合は，警告ダイアログを表示する
        ///未登録の場合はログ収集を有効にしてドライバ一覧に登録する
        ///入力欄をクリアしてフォーカスを設定する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// Leading and trailing spaces are trimmed, so input of only spaces counts as empty.
			string driver = (this.txtPrintDriver.Text).Trim();
			string strMes;
			string strTitle;

			if(driver == "")
			{
				strMes = "プリンタドライバを入力してください。";
				strTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				this.txtPrintDriver.Text = "";
				MessageBox.Show(this, strMes, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				this.txtPrintDriver.Focus();
			}
			else
			{
				bool flag1 = false;
				
				// The limit message appears only once the row count is greater than iMaxPrintSum.
				// With iMaxPrintSum 10, a row is still added while the count is 10, and the count
				// then reaches 11.
				if(tPrintlist.Rows.Count > iMaxPrintSum)
				{
					strMes = Common.GetResourceString("MES_PB3LUP_LIMITSET_PRINTERMAX");
					strTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
					MessageBox.Show(this, strMes, strTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					this.txtPrintDriver.Focus();
					this.txtPrintDriver.Text = "";
					this.txtPrintDriver.Focus();
					flag1 = true;
				}
				else
				{
					// check this print driver has already exist
					for(int i=0 ;i<this.tPrintlist.Rows.Count;i++)
					{
						// Duplicates are found by exact, case-sensitive comparison with each grid
						// row's first cell. A duplicate is dropped without a message, and the
						// input box is still cleared.
						if(driver == grdPrinter[i,0].ToString())
						{
							flag1 = true;
						}
					}
				}			
				if(!flag1)
				{
					// Uses the form's dr field, not a local variable. New drivers start with log
					// collection on, and the grid is rebound so the new row shows.
					dr= this.tPrintlist.NewRow();
					dr["PrintName"] = driver;

					dr["ChkLog"] = true;
					this.tPrintlist.Rows.Add(dr);
					ShowPrinterRows();
				}
				// The input box is cleared and refocused in every non-empty case: after adding,
				// after finding a duplicate, and after reaching the limit.
				this.txtPrintDriver.Text = "";
				this.txtPrintDriver.Focus();
			}
		}
		#endregion
	}
}
