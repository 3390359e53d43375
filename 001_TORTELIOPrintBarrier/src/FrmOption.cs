/*
 * Options dialog that loads its settings from T_Option, T_Group, T_OptionOther and T_OptionPrinter
 * when constructed, lets the user edit them on six tabs, and writes them back when OK is pressed.
 * The constructor reads the stop key first, then the user and login flags, the new-user group, the
 * paper prices and the printer list. An early error return skips everything after it. Paper prices
 * live only as display strings in lstPaper; GetPaperItem parses them back into the type, size and
 * cost columns. The printer tab swaps btnAddPt and btnEdit at one position to move between add and
 * edit mode. strKeyCode and bKeyStopChecked carry the stop key from the key handlers to
 * btnOK_Click, while printed-data deletion runs at once when btnDelete is pressed, without waiting
 * for OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using TORTELIO.PrintBarrier.comm;
using System.Data.Odbc;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmOption
	/// </summary>
	public class FrmOption : System.Windows.Forms.Form
	{
		/// <summary>
		/// Key codes 0x30 to 0x39 are Keys.D0 to Keys.D9, whose names are "D" followed by the
		/// digit, so digit keys are shown by their second character only.
		/// </summary>
		private const int NUM_0 = 0x30;
		private const int NUM_9 = 0x39;

		/// <summary>
		/// Assigned in the constructor from the NumericUpDown's own edit box, not by the designer.
		/// </summary>
		internal System.Windows.Forms.TextBox txtCost;
		internal System.Windows.Forms.NumericUpDown txtPrice;
		internal System.Windows.Forms.RadioButton rdoColor;
		internal System.Windows.Forms.Button btnAdd;
		internal System.Windows.Forms.DateTimePicker cmbEndDate;
		internal System.Windows.Forms.DateTimePicker cmbStartDate;
		internal System.Windows.Forms.Button btnOK;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.RadioButton rdoWhiteBlack;
		internal System.Windows.Forms.TabControl tabControl;
		internal System.Windows.Forms.CheckBox chkUse;

		internal System.Windows.Forms.TabPage tabVeriSet;
		internal System.Windows.Forms.TabPage tabPaperPrice;
		internal System.Windows.Forms.ListBox lstPaper;
		internal System.Windows.Forms.ComboBox cmbSize;
		internal System.Windows.Forms.Button btnMinus;
		internal System.Windows.Forms.TabPage tabUserMan;
		internal System.Windows.Forms.CheckBox chkAutoAdd;
		internal System.Windows.Forms.TextBox txtGroup;
		internal System.Windows.Forms.TabPage tabDataDel;
		internal System.Windows.Forms.Button btnDelete;

		internal System.Windows.Forms.GroupBox gupConfirm;
		internal System.Windows.Forms.GroupBox gupPaper;
		internal System.Windows.Forms.GroupBox gupPrice;
		internal System.Windows.Forms.GroupBox gupSize;
		internal System.Windows.Forms.GroupBox gupPaperType;
		internal System.Windows.Forms.GroupBox gupNewUser;
		internal System.Windows.Forms.GroupBox gupLogDel;

		internal System.Windows.Forms.Label lblNewGroup;
		internal System.Windows.Forms.Label lblDelRange;
		internal System.Windows.Forms.Label lblDelTimeMid;

		private System.Windows.Forms.TabPage tabPrintSet;
		internal System.Windows.Forms.Button btnAddPt;
		internal System.Windows.Forms.TextBox txtInputPrinter;
		internal System.Windows.Forms.Label lblPrintSet;
		internal System.Windows.Forms.Button btnDelPt;
		internal System.Windows.Forms.GroupBox gupPrintSet;
		private System.Windows.Forms.ListView lsvPrinter;
		internal System.Windows.Forms.Label lblEn;
		/// <summary>
		/// Used only by the constructor, to load the printer list.
		/// </summary>
		private System.Data.DataSet ds;
		private System.Data.DataRow dr;
		private System.Windows.Forms.ColumnHeader chdName;

		private System.Windows.Forms.ColumnHeader chdDefault;
		private System.Windows.Forms.Button btnEdit;
		/// <summary>
		/// Row index of the non-default printer selected last; btnEdit_Click renames the row at
		/// this index.
		/// </summary>
		private int iIndex;

		/// <summary>
		/// Hex text of the stop key, such as "0x41", as it is stored in T_Option.[Key]; it is
		/// loaded by the constructor and replaced by txtKeyStop_KeyDown.
		/// </summary>
		private string strKeyCode = "";
		private System.Windows.Forms.TextBox txtKeyStop;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tabPageKeyStop;
		private System.Windows.Forms.CheckBox chkKeyStop;
		/// <summary>
		/// Mirrors chkKeyStop.Checked; it gates key capture in txtKeyStop_KeyDown and decides
		/// whether btnOK_Click saves strKeyCode or an empty key.
		/// </summary>
		private bool bKeyStopChecked = false;
		internal System.Windows.Forms.CheckBox chkAutoDomainAdd;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmOption() 
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			//価格の設定
			txtPrice.Increment = (decimal)0.0001;			// 刻み値
			txtPrice.ValueChanged +=new EventHandler(txtPrice_ValueChanged);
			// Child control 1 of a NumericUpDown is its text edit box; hooking it lets the typed
			// text be filtered by txtCost_KeyPress and clamped by txtCost_TextChanged.
			txtCost = (TextBox)txtPrice.Controls[1];
			txtCost.MaxLength =9;
			txtCost.KeyPress +=new KeyPressEventHandler(txtCost_KeyPress);
			txtCost.TextChanged +=new EventHandler(txtCost_TextChanged);

			//用紙サイズの設定
			cmbSize.SelectedIndex =0;

			// 緊急停止キー
			txtKeyStop.BackColor = System.Drawing.SystemColors.Window;

			string strSql = "SELECT [Key] "
							+ "FROM T_Option";
			try
			{
				// Only the first T_Option row is used; an empty Key value means that no stop key
				// is set.
				DataSet dsTemp = CAccessDB.Fill(strSql);
				if ( dsTemp.Tables.Count > 0 && dsTemp.Tables[0].Rows.Count > 0 )
				{
					DataRow drData = dsTemp.Tables[0].Rows[0];
					string strTemp = drData["Key"].ToString();
					strKeyCode = strTemp;
					if ( 0 < strTemp.Length )
					{
						// Base-16 Convert.ToInt32 accepts the "0x" prefix written by
						// txtKeyStop_KeyDown: "0x41" gives 65, Keys.A, shown as "A"; "0x35" gives
						// Keys.D5, shown as "5".
						int iKey = Convert.ToInt32(strTemp, 16);
						Keys hKey = (Keys)iKey;
						if ( NUM_0 <= iKey && iKey <= NUM_9 )
						{
							txtKeyStop.Text = ((Keys)hKey).ToString().Substring(1, 1);
						}
						else
						{
							txtKeyStop.Text = ((Keys)hKey).ToString();
						}
						chkKeyStop.Checked = true;
						bKeyStopChecked = true;
					}
					else
					{
						chkKeyStop.Checked = false;
						bKeyStopChecked = false;
						txtKeyStop.BackColor = System.Drawing.SystemColors.Control;
					}
				}
				else
				{
					chkKeyStop.Checked = false;
					bKeyStopChecked = false;
					txtKeyStop.BackColor = System.Drawing.SystemColors.Control;
				}
			}
			catch( Exception ex )
			{
				chkKeyStop.Checked = false;
				bKeyStopChecked = false;
				txtKeyStop.BackColor = System.Drawing.SystemColors.Control;

				string strMsg = ex.ToString();
				MessageBox.Show(this, strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Hand );
				// Returning here leaves the flags, group, paper and printer tabs at their designer
				// defaults.
				return;
			}

			//実績削除のを設定する
			strSql="SELECT Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse, Flag_DomainUserAdd FROM T_Option";
			OdbcDataReader objRead;
			try
			{
				// A failed query also returns before any of the later settings are loaded.
				objRead = CAccessDB.QueryTable(strSql);
			}
			catch(Exception ex)
			{
				string strMsg=ex.ToString();
				MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					                       MessageBoxButtons.OK,MessageBoxIcon.Hand );
				return;
			}
			if (objRead!=null)
			{
				if(!objRead.HasRows)
				{
					objRead.Close();
					// On first run this writes defaults: auto add on, login check off, domain add
					// off. The new row is then read back so that the check boxes and the group,
					// paper and printer loads below also run on this pass.
					strSql = "INSERT INTO T_Option (Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse, Flag_DomainUserAdd) Values (1, 1, 1, 2);";
					CAccessDB.NonQuery(strSql);
					objRead = CAccessDB.QueryTable("SELECT Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse, Flag_DomainUserAdd FROM T_Option");
				}
				{
					// Only the first row is read; column 2 (Flag_LogScheduleUse) is selected but
					// not shown. Codes: Flag_UserAdd 2 means off, Flag_LogInCheck 1 means off,
					// Flag_DomainUserAdd 2 means off, and btnOK_Click writes back the same codes.
					objRead.Read();
					chkAutoAdd.Checked=(objRead.GetInt16(0)==2?false:true);
					chkUse.Checked=(objRead.GetInt16(1)==1?false:true);
					chkAutoDomainAdd.Checked=(objRead.GetInt16(3)==2?false:true);
					if(!chkAutoAdd.Checked)
					{
						chkAutoDomainAdd.Enabled=false;
					}
					objRead.Close();

					// The Type 1 group is the one named in txtGroup. When it is missing, a
					// WorkGroup row is inserted and the designer's default text "WorkGroup" stays
					// in the box.
					strSql = "SELECT GroupName FROM T_Group WHERE Type='1'";
					objRead = CAccessDB.QueryTable(strSql);
					objRead.Read();

					if (objRead!=null)
					{
						if(!objRead.HasRows)
						{
							strSql = "INSERT INTO T_Group (id, GroupName, Parent, Type, ReportID) Values (1, 'WorkGroup', 0, 1, '999999')";
							try
							{
								objRead.Close();
								CAccessDB.NonQuery(strSql);
							}
							catch(Exception ex)
							{
								string strMsg=ex.ToString();
								MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
									MessageBoxButtons.OK,MessageBoxIcon.Hand );
								return;
							}
						}
						else 
						{
							txtGroup.Text=objRead.GetString(0);
							objRead.Close();
						}
					}
					objRead.Close();					
					//紙単価のを設定する
					AddLstPaper();
					//仮想プリンタ設定

					lsvPrinter.Columns[0].Width = 348;
					// A zero width hides the default-marker column; its "V" text is still read by
					// the printer handlers and by btnOK_Click.
					lsvPrinter.Columns[1].Width =0;
					btnEdit.TabStop =false;
					btnEdit.Enabled =false;
					
					strSql = "SELECT PrinterDriverName, IsDefault " + "FROM T_OptionPrinter";
					ds = CAccessDB.Fill (strSql);
					if ( ds !=null)
					{
						for(int i=0; i<ds.Tables[0].Rows.Count;i++)
						{	
							dr = ds.Tables[0].Rows[i];
							ListViewItem lvi = lsvPrinter.Items.Add(dr["PrinterDriverName"].ToString().Trim());
							// In T_OptionPrinter, IsDefault 0 marks the default printer, shown as
							// "V" in the hidden column.
							lvi.SubItems.Add(dr["IsDefault"].ToString().Trim()=="0"?"V":"");
						}
						// Once more than four rows are listed, the first column shrinks from 348
						// to 332; btnAddPt_Click applies the same rule.
						if ( lsvPrinter.Items.Count >4)
							lsvPrinter.Columns[0].Width = 332;
					}
				}
			}
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmOption));
			this.btnOK = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabVeriSet = new System.Windows.Forms.TabPage();
			this.gupConfirm = new System.Windows.Forms.GroupBox();
			this.chkUse = new System.Windows.Forms.CheckBox();
			this.tabUserMan = new System.Windows.Forms.TabPage();
			this.gupNewUser = new System.Windows.Forms.GroupBox();
			this.chkAutoDomainAdd = new System.Windows.Forms.CheckBox();
			this.lblNewGroup = new System.Windows.Forms.Label();
			this.txtGroup = new System.Windows.Forms.TextBox();
			this.chkAutoAdd = new System.Windows.Forms.CheckBox();
			this.tabDataDel = new System.Windows.Forms.TabPage();
			this.gupLogDel = new System.Windows.Forms.GroupBox();
			this.lblDelRange = new System.Windows.Forms.Label();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblDelTimeMid = new System.Windows.Forms.Label();
			this.cmbEndDate = new System.Windows.Forms.DateTimePicker();
			this.cmbStartDate = new System.Windows.Forms.DateTimePicker();
			this.tabPaperPrice = new System.Windows.Forms.TabPage();
			this.gupPaper = new System.Windows.Forms.GroupBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lstPaper = new System.Windows.Forms.ListBox();
			this.gupPrice = new System.Windows.Forms.GroupBox();
			this.txtPrice = new System.Windows.Forms.NumericUpDown();
			this.lblEn = new System.Windows.Forms.Label();
			this.gupSize = new System.Windows.Forms.GroupBox();
			this.cmbSize = new System.Windows.Forms.ComboBox();
			this.gupPaperType = new System.Windows.Forms.GroupBox();
			this.rdoWhiteBlack = new System.Windows.Forms.RadioButton();
			this.rdoColor = new System.Windows.Forms.RadioButton();
			this.btnMinus = new System.Windows.Forms.Button();
			this.tabPrintSet = new System.Windows.Forms.TabPage();
			this.gupPrintSet = new System.Windows.Forms.GroupBox();
			this.lsvPrinter = new System.Windows.Forms.ListView();
			this.chdName = new System.Windows.Forms.ColumnHeader();
			this.chdDefault = new System.Windows.Forms.ColumnHeader();
			this.txtInputPrinter = new System.Windows.Forms.TextBox();
			this.lblPrintSet = new System.Windows.Forms.Label();
			this.btnDelPt = new System.Windows.Forms.Button();
			this.btnAddPt = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.tabPageKeyStop = new System.Windows.Forms.TabPage();
			this.chkKeyStop = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtKeyStop = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl.SuspendLayout();
			this.tabVeriSet.SuspendLayout();
			this.gupConfirm.SuspendLayout();
			this.tabUserMan.SuspendLayout();
			this.gupNewUser.SuspendLayout();
			this.tabDataDel.SuspendLayout();
			this.gupLogDel.SuspendLayout();
			this.tabPaperPrice.SuspendLayout();
			this.gupPaper.SuspendLayout();
			this.gupPrice.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txtPrice)).BeginInit();
			this.gupSize.SuspendLayout();
			this.gupPaperType.SuspendLayout();
			this.tabPrintSet.SuspendLayout();
			this.gupPrintSet.SuspendLayout();
			this.tabPageKeyStop.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(204, 192);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(88, 24);
			this.btnOK.TabIndex = 28;
			this.btnOK.Text = "OK";
			this.btnOK.Click +=new EventHandler(btnOK_Click);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabVeriSet);
			this.tabControl.Controls.Add(this.tabUserMan);
			this.tabControl.Controls.Add(this.tabDataDel);
			this.tabControl.Controls.Add(this.tabPaperPrice);
			this.tabControl.Controls.Add(this.tabPrintSet);
			this.tabControl.Controls.Add(this.tabPageKeyStop);
			this.tabControl.Location = new System.Drawing.Point(5, 8);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(384, 176);
			this.tabControl.TabIndex = 27;
			this.tabControl.SelectedIndexChanged +=new EventHandler(tabControl_SelectedIndexChanged);
			// 
			// tabVeriSet
			// 
			this.tabVeriSet.Controls.Add(this.gupConfirm);
			this.tabVeriSet.Location = new System.Drawing.Point(4, 21);
			this.tabVeriSet.Name = "tabVeriSet";
			this.tabVeriSet.Size = new System.Drawing.Size(376, 151);
			this.tabVeriSet.TabIndex = 0;
			this.tabVeriSet.Text = "認証設定";
			// 
			// gupConfirm
			// 
			this.gupConfirm.Controls.Add(this.chkUse);
			this.gupConfirm.Location = new System.Drawing.Point(6, 0);
			this.gupConfirm.Name = "gupConfirm";
			this.gupConfirm.Size = new System.Drawing.Size(365, 145);
			this.gupConfirm.TabIndex = 1;
			this.gupConfirm.TabStop = false;
			// 
			// chkUse
			// 
			this.chkUse.Location = new System.Drawing.Point(100, 60);
			this.chkUse.Name = "chkUse";
			this.chkUse.Size = new System.Drawing.Size(160, 16);
			this.chkUse.TabIndex = 2;
			this.chkUse.Text = "認証を使用する(&U)";
			// 
			// tabUserMan
			// 
			this.tabUserMan.Controls.Add(this.gupNewUser);
			this.tabUserMan.Location = new System.Drawing.Point(4, 21);
			this.tabUserMan.Name = "tabUserMan";
			this.tabUserMan.Size = new System.Drawing.Size(376, 151);
			this.tabUserMan.TabIndex = 4;
			this.tabUserMan.Text = "新規ユーザー管理";
			this.tabUserMan.Visible = false;
			// 
			// gupNewUser
			// 
			this.gupNewUser.Controls.Add(this.chkAutoDomainAdd);
			this.gupNewUser.Controls.Add(this.lblNewGroup);
			this.gupNewUser.Controls.Add(this.txtGroup);
			this.gupNewUser.Controls.Add(this.chkAutoAdd);
			this.gupNewUser.Location = new System.Drawing.Point(6, 0);
			this.gupNewUser.Name = "gupNewUser";
			this.gupNewUser.Size = new System.Drawing.Size(365, 145);
			this.gupNewUser.TabIndex = 1;
			this.gupNewUser.TabStop = false;
			// 
			// chkAutoDomainAdd
			// 
			this.chkAutoDomainAdd.Location = new System.Drawing.Point(64, 64);
			this.chkAutoDomainAdd.Name = "chkAutoDomainAdd";
			this.chkAutoDomainAdd.Size = new System.Drawing.Size(256, 16);
			this.chkAutoDomainAdd.TabIndex = 13;
			this.chkAutoDomainAdd.Text = "登録されていないドメインユーザを追加する";
			// 
			// lblNewGroup
			// 
			this.lblNewGroup.Location = new System.Drawing.Point(48, 88);
			this.lblNewGroup.Name = "lblNewGroup";
			this.lblNewGroup.Size = new System.Drawing.Size(160, 16);
			this.lblNewGroup.TabIndex = 11;
			this.lblNewGroup.Text = "新規ユーザーグループ名(&G)：";
			// 
			// txtGroup
			// 
			this.txtGroup.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.txtGroup.Location = new System.Drawing.Point(209, 88);
			this.txtGroup.MaxLength = 128;
			this.txtGroup.Name = "txtGroup";
			this.txtGroup.Size = new System.Drawing.Size(96, 19);
			this.txtGroup.TabIndex = 12;
			this.txtGroup.Text = "WorkGroup";
			this.txtGroup.KeyDown +=new KeyEventHandler(txtGroup_KeyDown);
			// 
			// chkAutoAdd
			// 
			this.chkAutoAdd.Location = new System.Drawing.Point(48, 40);
			this.chkAutoAdd.Name = "chkAutoAdd";
			this.chkAutoAdd.Size = new System.Drawing.Size(224, 16);
			this.chkAutoAdd.TabIndex = 10;
			this.chkAutoAdd.Text = "新規ユーザーを自動的に追加する(&N)";
			this.chkAutoAdd.CheckedChanged +=new EventHandler(chkAutoAdd_CheckedChanged);
			// 
			// tabDataDel
			// 
			this.tabDataDel.Controls.Add(this.gupLogDel);
			this.tabDataDel.Location = new System.Drawing.Point(4, 21);
			this.tabDataDel.Name = "tabDataDel";
			this.tabDataDel.Size = new System.Drawing.Size(376, 151);
			this.tabDataDel.TabIndex = 5;
			this.tabDataDel.Text = "実績削除";
			this.tabDataDel.Visible = false;
			// 
			// gupLogDel
			// 
			this.gupLogDel.Controls.Add(this.lblDelRange);
			this.gupLogDel.Controls.Add(this.btnDelete);
			this.gupLogDel.Controls.Add(this.lblDelTimeMid);
			this.gupLogDel.Controls.Add(this.cmbEndDate);
			this.gupLogDel.Controls.Add(this.cmbStartDate);
			this.gupLogDel.Location = new System.Drawing.Point(6, 0);
			this.gupLogDel.Name = "gupLogDel";
			this.gupLogDel.Size = new System.Drawing.Size(365, 145);
			this.gupLogDel.TabIndex = 0;
			this.gupLogDel.TabStop = false;
			// 
			// lblDelRange
			// 
			this.lblDelRange.Location = new System.Drawing.Point(44, 25);
			this.lblDelRange.Name = "lblDelRange";
			this.lblDelRange.Size = new System.Drawing.Size(112, 12);
			this.lblDelRange.TabIndex = 8;
			this.lblDelRange.Text = "削除期間(&T)：";
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(224, 80);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(88, 24);
			this.btnDelete.TabIndex = 7;
			this.btnDelete.Text = "削除(&V)";
			this.btnDelete.Click +=new EventHandler(btnDelete_Click);
			// 
			// lblDelTimeMid
			// 
			this.lblDelTimeMid.Location = new System.Drawing.Point(168, 53);
			this.lblDelTimeMid.Name = "lblDelTimeMid";
			this.lblDelTimeMid.Size = new System.Drawing.Size(24, 16);
			this.lblDelTimeMid.TabIndex = 6;
			this.lblDelTimeMid.Text = "から";
			// 
			// cmbEndDate
			// 
			this.cmbEndDate.Checked = false;
			this.cmbEndDate.CustomFormat = "yyyy年 M月d日";
			this.cmbEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.cmbEndDate.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbEndDate.Location = new System.Drawing.Point(196, 48);
			this.cmbEndDate.Name = "cmbEndDate";
			this.cmbEndDate.Size = new System.Drawing.Size(120, 19);
			this.cmbEndDate.TabIndex = 5;
			// 
			// cmbStartDate
			// 
			this.cmbStartDate.CustomFormat = "yyyy年 M月d日";
			this.cmbStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.cmbStartDate.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbStartDate.Location = new System.Drawing.Point(44, 48);
			this.cmbStartDate.Name = "cmbStartDate";
			this.cmbStartDate.Size = new System.Drawing.Size(120, 19);
			this.cmbStartDate.TabIndex = 4;
			// 
			// tabPaperPrice
			// 
			this.tabPaperPrice.Controls.Add(this.gupPaper);
			this.tabPaperPrice.Location = new System.Drawing.Point(4, 21);
			this.tabPaperPrice.Name = "tabPaperPrice";
			this.tabPaperPrice.Size = new System.Drawing.Size(376, 151);
			this.tabPaperPrice.TabIndex = 1;
			this.tabPaperPrice.Text = "紙単価";
			this.tabPaperPrice.Visible = false;
			// 
			// gupPaper
			// 
			this.gupPaper.Controls.Add(this.btnAdd);
			this.gupPaper.Controls.Add(this.lstPaper);
			this.gupPaper.Controls.Add(this.gupPrice);
			this.gupPaper.Controls.Add(this.gupSize);
			this.gupPaper.Controls.Add(this.gupPaperType);
			this.gupPaper.Controls.Add(this.btnMinus);
			this.gupPaper.Location = new System.Drawing.Point(6, 0);
			this.gupPaper.Name = "gupPaper";
			this.gupPaper.Size = new System.Drawing.Size(365, 145);
			this.gupPaper.TabIndex = 0;
			this.gupPaper.TabStop = false;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(208, 40);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(64, 24);
			this.btnAdd.TabIndex = 18;
			this.btnAdd.Text = "追加(&A)";
			this.btnAdd.Click +=new EventHandler(btnAdd_Click);
			// 
			// lstPaper
			// 
			this.lstPaper.HorizontalScrollbar = true;
			this.lstPaper.ItemHeight = 12;
			this.lstPaper.Location = new System.Drawing.Point(280, 16);
			this.lstPaper.Name = "lstPaper";
			this.lstPaper.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstPaper.Size = new System.Drawing.Size(72, 112);
			this.lstPaper.TabIndex = 20;
			this.lstPaper.SelectedIndexChanged +=new EventHandler(lstPaper_SelectedIndexChanged);
			// 
			// gupPrice
			// 
			this.gupPrice.Controls.Add(this.txtPrice);
			this.gupPrice.Controls.Add(this.lblEn);
			this.gupPrice.Location = new System.Drawing.Point(99, 72);
			this.gupPrice.Name = "gupPrice";
			this.gupPrice.Size = new System.Drawing.Size(101, 56);
			this.gupPrice.TabIndex = 17;
			this.gupPrice.TabStop = false;
			this.gupPrice.Text = "金額設定";
			// 
			// txtPrice
			// 
			this.txtPrice.DecimalPlaces = 4;
			this.txtPrice.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtPrice.Location = new System.Drawing.Point(8, 27);
			this.txtPrice.Maximum = new System.Decimal(new int[] {
															  1000,
															  0,
															  0,
															  0});
			this.txtPrice.Name = "txtPrice";
			this.txtPrice.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.txtPrice.Size = new System.Drawing.Size(72, 19);
			this.txtPrice.TabIndex = 1;
			this.txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtPrice.Value = new System.Decimal(new int[] {
														  10,
														  0,
														  0,
														  0});
			this.txtPrice.KeyUp +=new KeyEventHandler(txtPrice_KeyUp);
			this.txtPrice.KeyDown +=new KeyEventHandler(txtPrice_KeyDown);
			// 
			// lblEn
			// 
			this.lblEn.Location = new System.Drawing.Point(80, 31);
			this.lblEn.Name = "lblEn";
			this.lblEn.Size = new System.Drawing.Size(16, 16);
			this.lblEn.TabIndex = 2;
			this.lblEn.Text = "円";
			// 
			// gupSize
			// 
			this.gupSize.Controls.Add(this.cmbSize);
			this.gupSize.Location = new System.Drawing.Point(99, 16);
			this.gupSize.Name = "gupSize";
			this.gupSize.Size = new System.Drawing.Size(101, 56);
			this.gupSize.TabIndex = 16;
			this.gupSize.TabStop = false;
			this.gupSize.Text = "用紙サイズ";
			// 
			// cmbSize
			// 
			this.cmbSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSize.DropDownWidth = 120;
			this.cmbSize.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.cmbSize.Items.AddRange(new object[] {
													"A2",
													"A3",
													"A4",
													"A5",
													"A6",
													"B4",
													"B5",
													"B6",
													"Letter",
													"Envelope",
													"Japanese Envelope",
													"Japanese Postcard",
													"Other"});
			this.cmbSize.Location = new System.Drawing.Point(8, 24);
			this.cmbSize.Name = "cmbSize";
			this.cmbSize.Size = new System.Drawing.Size(72, 20);
			this.cmbSize.TabIndex = 17;
			// 
			// gupPaperType
			// 
			this.gupPaperType.Controls.Add(this.rdoWhiteBlack);
			this.gupPaperType.Controls.Add(this.rdoColor);
			this.gupPaperType.Location = new System.Drawing.Point(8, 16);
			this.gupPaperType.Name = "gupPaperType";
			this.gupPaperType.Size = new System.Drawing.Size(88, 112);
			this.gupPaperType.TabIndex = 15;
			this.gupPaperType.TabStop = false;
			this.gupPaperType.Text = "用紙種類";
			// 
			// rdoWhiteBlack
			// 
			this.rdoWhiteBlack.Checked = true;
			this.rdoWhiteBlack.Location = new System.Drawing.Point(8, 32);
			this.rdoWhiteBlack.Name = "rdoWhiteBlack";
			this.rdoWhiteBlack.Size = new System.Drawing.Size(78, 16);
			this.rdoWhiteBlack.TabIndex = 0;
			this.rdoWhiteBlack.TabStop = true;
			this.rdoWhiteBlack.Text = "モノクロ(&M)";
			this.rdoWhiteBlack.CheckedChanged +=new EventHandler(rdoWhiteBlack_CheckedChanged);
			// 
			// rdoColor
			// 
			this.rdoColor.Location = new System.Drawing.Point(8, 64);
			this.rdoColor.Name = "rdoColor";
			this.rdoColor.Size = new System.Drawing.Size(69, 16);
			this.rdoColor.TabIndex = 0;
			this.rdoColor.Text = "カラー(&C)";
			this.rdoColor.CheckedChanged +=new EventHandler(rdoColor_CheckedChanged);
			// 
			// btnMinus
			// 
			this.btnMinus.Enabled = false;
			this.btnMinus.Location = new System.Drawing.Point(208, 88);
			this.btnMinus.Name = "btnMinus";
			this.btnMinus.Size = new System.Drawing.Size(64, 24);
			this.btnMinus.TabIndex = 19;
			this.btnMinus.Text = "削除(&D)";
			this.btnMinus.Click +=new EventHandler(btnMinus_Click);
			// 
			// tabPrintSet
			// 
			this.tabPrintSet.Controls.Add(this.gupPrintSet);
			this.tabPrintSet.Location = new System.Drawing.Point(4, 21);
			this.tabPrintSet.Name = "tabPrintSet";
			this.tabPrintSet.Size = new System.Drawing.Size(376, 151);
			this.tabPrintSet.TabIndex = 6;
			this.tabPrintSet.Text = "仮想プリンタ設定";
			// 
			// gupPrintSet
			// 
			this.gupPrintSet.Controls.Add(this.lsvPrinter);
			this.gupPrintSet.Controls.Add(this.txtInputPrinter);
			this.gupPrintSet.Controls.Add(this.lblPrintSet);
			this.gupPrintSet.Controls.Add(this.btnDelPt);
			this.gupPrintSet.Controls.Add(this.btnAddPt);
			this.gupPrintSet.Controls.Add(this.btnEdit);
			this.gupPrintSet.Location = new System.Drawing.Point(6, 0);
			this.gupPrintSet.Name = "gupPrintSet";
			this.gupPrintSet.Size = new System.Drawing.Size(365, 145);
			this.gupPrintSet.TabIndex = 0;
			this.gupPrintSet.TabStop = false;
			// 
			// lsvPrinter
			// 
			this.lsvPrinter.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lsvPrinter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.chdName,
																						 this.chdDefault});
			this.lsvPrinter.FullRowSelect = true;
			this.lsvPrinter.Location = new System.Drawing.Point(6, 56);
			this.lsvPrinter.MultiSelect = false;
			this.lsvPrinter.Name = "lsvPrinter";
			this.lsvPrinter.Size = new System.Drawing.Size(352, 80);
			this.lsvPrinter.TabIndex = 21;
			this.lsvPrinter.View = System.Windows.Forms.View.Details;
			this.lsvPrinter.Click +=new EventHandler(lsvPrinter_Click);
			this.lsvPrinter.SelectedIndexChanged +=new EventHandler(lsvPrinter_SelectedIndexChanged);
			// 
			// chdName
			// 
			this.chdName.Text = "仮想プリンタのドライバ名";
			this.chdName.Width = 260;
			// 
			// chdDefault
			// 
			this.chdDefault.Text = "デフォルト値";
			this.chdDefault.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.chdDefault.Width = 88;
			// 
			// txtInputPrinter
			// 
			this.txtInputPrinter.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.txtInputPrinter.Location = new System.Drawing.Point(6, 28);
			this.txtInputPrinter.MaxLength = 60;
			this.txtInputPrinter.Name = "txtInputPrinter";
			this.txtInputPrinter.Size = new System.Drawing.Size(136, 19);
			this.txtInputPrinter.TabIndex = 18;
			this.txtInputPrinter.Text = "";
			this.txtInputPrinter.KeyDown +=new KeyEventHandler(txtInputPrinter_KeyDown);
			this.txtInputPrinter.MouseDown +=new MouseEventHandler(txtInputPrinter_MouseDown);
			// 
			// lblPrintSet
			// 
			this.lblPrintSet.Location = new System.Drawing.Point(6, 9);
			this.lblPrintSet.Name = "lblPrintSet";
			this.lblPrintSet.Size = new System.Drawing.Size(144, 15);
			this.lblPrintSet.TabIndex = 17;
			this.lblPrintSet.Text = "仮想プリンタのドライバ名(&P)：";
			this.lblPrintSet.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// btnDelPt
			// 
			this.btnDelPt.Enabled = false;
			this.btnDelPt.Location = new System.Drawing.Point(293, 24);
			this.btnDelPt.Name = "btnDelPt";
			this.btnDelPt.Size = new System.Drawing.Size(64, 24);
			this.btnDelPt.TabIndex = 20;
			this.btnDelPt.Text = "削除(&B)";
			this.btnDelPt.Click +=new EventHandler(btnDelPt_Click);
			// 
			// btnAddPt
			// 
			this.btnAddPt.Location = new System.Drawing.Point(219, 24);
			this.btnAddPt.Name = "btnAddPt";
			this.btnAddPt.Size = new System.Drawing.Size(64, 24);
			this.btnAddPt.TabIndex = 19;
			this.btnAddPt.Text = "追加(&I)";
			this.btnAddPt.Click +=new EventHandler(btnAddPt_Click);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(219, 24);
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Size = new System.Drawing.Size(64, 24);
			this.btnEdit.TabIndex = 19;
			this.btnEdit.Text = "変更(&E)";
			this.btnEdit.Click +=new EventHandler(btnEdit_Click);
			// 
			// tabPageKeyStop
			// 
			this.tabPageKeyStop.Controls.Add(this.chkKeyStop);
			this.tabPageKeyStop.Controls.Add(this.label2);
			this.tabPageKeyStop.Controls.Add(this.txtKeyStop);
			this.tabPageKeyStop.Location = new System.Drawing.Point(4, 21);
			this.tabPageKeyStop.Name = "tabPageKeyStop";
			this.tabPageKeyStop.Size = new System.Drawing.Size(376, 151);
			this.tabPageKeyStop.TabIndex = 13;
			this.tabPageKeyStop.Text = "緊急停止キー";
			// 
			// chkKeyStop
			// 
			this.chkKeyStop.Location = new System.Drawing.Point(64, 24);
			this.chkKeyStop.Name = "chkKeyStop";
			this.chkKeyStop.Size = new System.Drawing.Size(168, 24);
			this.chkKeyStop.TabIndex = 0;
			this.chkKeyStop.Text = "カウンタ緊急停止キー設定";
			this.chkKeyStop.CheckedChanged += new System.EventHandler(this.chkKeyStop_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(64, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "Ctrl + Shift + Alt +";
			// 
			// txtKeyStop
			// 
			this.txtKeyStop.Location = new System.Drawing.Point(168, 60);
			this.txtKeyStop.Name = "txtKeyStop";
			this.txtKeyStop.ReadOnly = true;
			this.txtKeyStop.Size = new System.Drawing.Size(136, 19);
			this.txtKeyStop.TabIndex = 1;
			this.txtKeyStop.Text = "";
			this.txtKeyStop.KeyDown +=new KeyEventHandler(txtKeyStop_KeyDown);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(301, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(88, 24);
			this.btnCancel.TabIndex = 29;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click +=new EventHandler(btnCancel_Click);
			// 
			// FrmOption
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(394, 221);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmOption";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "オプション";
			this.tabControl.ResumeLayout(false);
			this.tabVeriSet.ResumeLayout(false);
			this.gupConfirm.ResumeLayout(false);
			this.tabUserMan.ResumeLayout(false);
			this.gupNewUser.ResumeLayout(false);
			this.tabDataDel.ResumeLayout(false);
			this.gupLogDel.ResumeLayout(false);
			this.tabPaperPrice.ResumeLayout(false);
			this.gupPaper.ResumeLayout(false);
			this.gupPrice.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txtPrice)).EndInit();
			this.gupSize.ResumeLayout(false);
			this.gupPaperType.ResumeLayout(false);
			this.tabPrintSet.ResumeLayout(false);
			this.gupPrintSet.ResumeLayout(false);
			this.tabPageKeyStop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		
		#region "Event"

		/// <summary>
		/// btnDelete_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// Only the date parts are compared. An end date earlier than the start date is
			// refused, and equal dates are allowed.
			if(this.cmbEndDate.Value.Date.CompareTo(this.cmbStartDate.Value.Date)<0)
			{
				MessageBox.Show(this,Common.GetResourceString("MES_RPTDATA_DATETIE_ERR"),
					Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return;
			}

			DialogResult result;
			result=MessageBox.Show(this,Common.GetResourceString("MES_OPTION_PRINTEDDATA_DEL"),
				       Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
				                        MessageBoxButtons.OKCancel,MessageBoxIcon.Warning );
			// The delete runs immediately, so Cancel on the dialog does not undo it.
			if(result == DialogResult.OK)
			{
				

				string strStartDate=string.Format("{0}/{1}/{2}",cmbStartDate.Value.Year,cmbStartDate.Value.Month,cmbStartDate.Value.Day);
				// The end date moves forward one day and is used as an exclusive bound, so rows at
				// any time on the end day are included; the start date is inclusive from midnight.
				DateTime dtEnd = cmbEndDate.Value.Date.AddDays(1);
				string strEndDate=string.Format("{0}/{1}/{2}",dtEnd.Year,dtEnd.Month,dtEnd.Day);
				string strSQL="DELETE FROM T_PrintedData WHERE PrintDateTime >= '" + strStartDate + "' AND PrintDateTime< '" + strEndDate+ "'";
				// A NonQuery result of -1 counts as failure; otherwise the stored procedure runs
				// and a success message follows.
				if(CAccessDB.NonQuery(strSQL)!=-1)
				{
					
					string	strResult = "";

					OdbcCommand	command = CAccessDB.connection.CreateCommand();
					command.CommandType = CommandType.StoredProcedure;
					OdbcParameter sParam = new OdbcParameter("@strReturn", OdbcType.VarChar, 100);
					sParam.Value = "";
					command.Parameters.Add(sParam);
					command.CommandText = "{ call prdDeleteGroup_SubManagerBak(?) }";
					// The timeout is in seconds, so the procedure may run for up to ten minutes.
					command.CommandTimeout = 600;
					command.ExecuteNonQuery();
					strResult = sParam.Value.ToString();

					MessageBox.Show(this,Common.GetResourceString("MES_OPTION_PRINTDATA_DEL"),
						Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,MessageBoxIcon.Information );
				}
				else
				{
					MessageBox.Show(this,Common.GetResourceString("MES_OPTION_PRINTDATA_ERDEL"),
						Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,MessageBoxIcon.Information );
				}
			}
		}

		/// <summary>
		/// btnOK_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// グループ名は128Byte以下であることを確認
			if( 128 < System.Text.Encoding.Default.GetByteCount(this.txtGroup.Text) )
			{
				// Encoding.Default counts bytes in the system ANSI code page, so double-byte
				// characters count twice. This limit is stricter than txtGroup.MaxLength, which
				// counts characters.
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_GROUPNAME_MAXINPUT"),
					Common.GetResourceString("MES_DBCONN_MAIN_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
				return;
			}
			// 緊急停止キーの入力チェック
			if ( bKeyStopChecked )
			{
				// The stop-key tab is selected before the warning so that the user sees the empty
				// field.
				if ( txtKeyStop.Text.Trim().Length <= 0 )
				{
					//緊急停止タブを表示
					tabControl.SelectedTab = tabPageKeyStop;
					MessageBox.Show( this, Common.GetResourceString( "MES_PB3LUP_OPTION_KEYEMPTY" ),
									 Common.GetResourceString( "MES_DBCONN_MAIN_TITLE" ),
									 MessageBoxButtons.OK, MessageBoxIcon.Warning );
					return;
				}
			}

			string strSQL;
			// These codes are the inverse of the constructor's mapping: login check on is 2, auto
			// add on is 1.
			int iConfirm = chkUse.Checked ? 2 : 1;
			int iNewUserOption = chkAutoAdd.Checked ? 1 : 2;
			int iDomainUserOption = 2;
			// With auto add off, the domain option is stored as off (2) whatever chkAutoDomainAdd
			// shows.
			if ( iNewUserOption == 1 )
				iDomainUserOption = chkAutoDomainAdd.Checked ? 1 : 2;
		
			if(this.txtGroup.Text.Trim().Length != 0)
			{
				// Quotes are doubled for the SQL literal. The group name is written before the
				// connection check below, so a non-empty name is saved even when the rest is not.
				string strGroup = this.txtGroup.Text.Replace("'", "''");
				strSQL = "UPDATE T_Group SET GroupName='" + strGroup + "' WHERE Type = 1";
				CAccessDB.NonQuery(strSQL);
			}
			else
			{
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_GROUPNAME_INPUT"),
					Common.GetResourceString("MES_DBCONN_MAIN_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning );
				return;
			}

			// With a closed connection the form closes and none of the later settings are written.
			if(CAccessDB.connection.State == ConnectionState.Closed)
			{
				this.Close();
				return ; 
			}

			#region "認証の更新"
			// The statement has no WHERE clause, so every T_Option row gets the flags.
			strSQL = "UPDATE T_Option SET " + 
				"Flag_UserAdd=" + iNewUserOption + ", " +
				"Flag_DomainUserAdd=" + iDomainUserOption +
				", Flag_LogInCheck=" + iConfirm;
			try
			{
				CAccessDB.NonQuery(strSQL);
			}
			catch(Exception ex)
			{
				string strMsg=ex.ToString();
				MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Hand );
				return;
			}
			#endregion
			string sType;

			#region "用紙単価の更新"
			//T_OptionOtherテーブルをクリア
			strSQL = "DELETE FROM T_OptionOther";
			try
			{
				// T_OptionOther is cleared and then rebuilt from the list, so entries removed from
				// lstPaper disappear from the table.
				CAccessDB.NonQuery(strSQL);
			}
			catch(Exception ex)
			{
				string strMsg=ex.ToString();
				MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Hand );
				return;
			}
			//T_OptionOtherテーブルに設定する
			for(int i=0;i<lstPaper.Items.Count;i++)
			{
				// Example: a monochrome A4 entry at 10.0000 gives sType "1  3 10.0000".
				// Substring(0,1) is "1", Substring(2,2) is " 3", and Substring(5) is "10.0000";
				// Letter gives "1 10 ..." with size "10".
				sType = GetPaperItem(lstPaper.Items[i].ToString(),true);

				strSQL = "INSERT INTO T_OptionOther (PageType, PageCost, PageSize) VALUES(" + 
							sType.Substring(0,1) + "," +
							sType.Substring(5,sType.Length-5) + "," + 
							sType.Substring(2,2) + ")";
				CAccessDB.NonQuery(strSQL);
			}
			#endregion

			#region "仮想プリンタ設定の更新"
			//仮想プリンタ設定情報テーブルクリア
			strSQL="DELETE FROM T_OptionPrinter";
			try
			{
				CAccessDB.NonQuery(strSQL);
			}
			catch(Exception ex)
			{
				string strMsg=ex.ToString();
				MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Hand );
				return;
			}
			//新規設定
			//因為只要有設定就一定存在一個のデフォルト值
			//so lsvPrinter.Items.Count不可能=0 故 IsDefaultの默认值不可能===1
			int iDefault;
			for(int i=0; i<lsvPrinter.Items.Count; i++)
			{
				// A "V" marker is stored as IsDefault 0 and any other text as 1. Rows are
				// rewritten in list order.
				iDefault=(lsvPrinter.Items[i].SubItems[1].Text=="V"?0:1);
				strSQL = "INSERT INTO T_OptionPrinter (PrinterDriverName, IsDefault) VALUES('"
					+ lsvPrinter.Items[i].Text.Replace("'", "''")+ "'," + iDefault + ")";
				CAccessDB.NonQuery(strSQL);
			}
			#endregion

			#region "緊急停止キーの更新"
			if ( bKeyStopChecked )
			{
				// strKeyCode is either the key loaded at start-up or the last key captured. When
				// the key is unchecked, an empty string is stored instead.
				strSQL = string.Format( "UPDATE T_Option SET [Key] = '{0}'", strKeyCode );
				try
				{
					CAccessDB.NonQuery(strSQL);
				}
				catch(Exception ex)
				{
					string strMsg=ex.ToString();
					MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,MessageBoxIcon.Hand );
					return;
				}
			}
			else
			{
				strSQL = "UPDATE T_Option SET [Key] = ''";
				try
				{
					CAccessDB.NonQuery(strSQL);
				}
				catch(Exception ex)
				{
					string strMsg=ex.ToString();
					MessageBox.Show(this,strMsg,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,MessageBoxIcon.Hand );
					return;
				}
			}
			#endregion

			// The form closes only after every save has passed; each error path above returns and
			// leaves it open.
			this.Close();
		}

		/// <summary>
		/// btnCancel_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// btnCancel is also the form's CancelButton with DialogResult Cancel, and nothing is
			// written.
			this.Close();
			return;
		}

		/// <summary>
		/// CheckPrice
		/// </summary>
		/// <returns></returns>
		private bool CheckPrice()
		{	
			// The 9-character limit matches txtCost.MaxLength set in the constructor.
			string strText=this.txtPrice.Text.Trim();		
			if(strText.Length>9) return false;

			double fprice=0;
			try
			{
				fprice = double.Parse(strText);
			}
			catch
			{
				return false;
			}

			// Zero is rejected even though the control allows it; the valid range is above 0 and
			// up to Maximum (1000).
			if(	fprice<=0	||	fprice>(double)this.txtPrice.Maximum)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// btnAdd_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(this.txtPrice.Text=="")
			{
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_PRICE_INPUT"),
					Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning );
				this.txtPrice.Focus();
			}
			else if(!CheckPrice())
			{
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_MPRICE_INPUT"),
					Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning );
				this.txtPrice.Focus();
			}
			else
			{
				string strTemp;

				// A placeholder entry ending in "-    " gives GetPaperItem a dash to split on, so
				// it can extract the type and size without a price.
				string strType=Convert.ToString(rdoWhiteBlack.Checked?
							Common.GetResourceString("IDS_OPTION_BW_STR"):
							Common.GetResourceString("IDS_OPTION_OPN_CR_STR"))+
					Convert.ToString(cmbSize.SelectedItem.ToString()+
					"-"+
					"    ");

				string strTemp1 = GetPaperItem(strType, false);
				
				for(int i=0;i<lstPaper.Items.Count;i++)
				{
					strTemp = lstPaper.Items[i].ToString();
					strTemp = GetPaperItem(strTemp, false);
					// Entries match on type and size only; adding monochrome A4 at 12.5 while
					// monochrome A4 at 10.0000 is listed replaces the old entry.
					if( strTemp1 == strTemp )
					{
						strTemp=Convert.ToString(rdoWhiteBlack.Checked?
							Common.GetResourceString("IDS_OPTION_BW_STR"):
							Common.GetResourceString("IDS_OPTION_OPN_CR_STR"))+
							cmbSize.SelectedItem.ToString()+
							"-"+
							txtPrice.Value.ToString("0.0000")+
							Common.GetResourceString("IDS_OPTION_JGD_STR");
						//这句不可去掉
						lstPaper.Items.RemoveAt(i);
						// The replaced entry moves to the end of the list.
						lstPaper.Items.Add(strTemp);
						return;
					}
				}
				strTemp=Convert.ToString(rdoWhiteBlack.Checked?
					Common.GetResourceString("IDS_OPTION_BW_STR"):
					Common.GetResourceString("IDS_OPTION_OPN_CR_STR"))+
					cmbSize.SelectedItem.ToString()+
					"-"+
					txtPrice.Value.ToString("0.0000")+
					Common.GetResourceString("IDS_OPTION_JGD_STR");
				lstPaper.Items.Add(strTemp);
			}
		}

		/// <summary>
		/// btnMinus_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnMinus_Click(object sender, System.EventArgs e)
		{
			// With multi-extended selection, SelectedIndex is the lowest selected index, so each
			// pass removes one selected entry until none remain.
			while (this.lstPaper.SelectedItems.Count!=0)
				this.lstPaper.Items.RemoveAt(this.lstPaper.SelectedIndex);
			btnMinus.Enabled=false;
		}

		/// <summary>
		/// AddLstPaper
		/// </summary>
		private void AddLstPaper()
		{
			lstPaper.Items.Clear();
			string strSQL="SELECT PageType,PageCost,PageSize FROM T_OptionOther";
			OdbcDataReader datRead=CAccessDB.QueryTable(strSQL);

			while(datRead.Read())
			{
				int iType=datRead.GetInt16(0);
				string strCost=datRead.GetString(1);
				int iSize=datRead.GetInt16(2);
				string strSize;
				// These database size codes are the inverse of GetPaperItem's mapping: 9 is
				// Envelope, 10 is Letter, 13 is Japanese Envelope, and 12 or any unknown code is
				// Other.
				switch(iSize)
				{
					case 1:strSize="A2";
						break;
					case 2:strSize="A3";
						break;
					case 3:strSize="A4";
						break;
					case 4:strSize="A5";
						break;
					case 5:strSize="A6";
						break;
					case 6:strSize="B4";
						break;
					case 7:strSize="B5";
						break;
					case 8:strSize="B6";
						break;
					case 9:strSize="Envelope";
						break;
					case 10:strSize="Letter";
						break;
					case 11:strSize="Japanese Postcard";
						break;
					case 13:strSize="Japanese Envelope";
						break;
					default:strSize="Other";
						break;
				}
				string strTemp;
				// Type 1 is shown as monochrome and any other type as colour. The cost text from
				// the database is inserted as read.
				strTemp=(iType==1?
					Common.GetResourceString("IDS_OPTION_BW_STR"):Common.GetResourceString("IDS_OPTION_OPN_CR_STR"))+
					strSize+
					"-"+
					strCost+
					Common.GetResourceString("IDS_OPTION_JGD_STR");
				lstPaper.Items.Add(strTemp);
			}
			datRead.Close();
			//用户新增开始时间为系统时间前一天
			cmbStartDate.Value=cmbEndDate.Value.AddDays(-1);
		}

		/// <summary>
		/// 转换到数据库格式GetPaperItem()
		/// </summary>
		/// <param name="strItem"></param>
		/// <param name="flgMoneyReturn"></param>
		/// <returns></returns>
		private string GetPaperItem(string strItem,bool flgMoneyReturn)
		{
			// Expects "<type><size>-<price><suffix>", with the type in the first five characters,
			// as btnAdd_Click and AddLstPaper build it.
			int iLength = strItem.Length;
			int iLine = strItem.IndexOf("-");
			// The first four characters, trimmed, are compared with the trimmed colour string: a
			// match gives type 2, anything else gives type 1.
			int iType =  strItem.Substring(0, 4).Trim()==Common.GetResourceString("IDS_OPTION_OPN_CR_STR").Trim() ?2:1;
			double fMoney;
			string iSize,strReturn;
			// The size name is the text from index 5 up to the first dash.
			switch(strItem.Substring(5, iLine - 5)) 
			{
				case "A2":iSize=" 1";
					break;
				case "A3":iSize=" 2";
					break;
				case "A4":iSize=" 3";
					break;
				case "A5":iSize=" 4";
					break;
				case "A6":iSize=" 5";
					break;
				case "B4":iSize=" 6";
					break;
				case "B5":iSize=" 7";
					break;
				case "B6":iSize=" 8";
					break;
				case "Envelope":iSize=" 9";
					break;
				case "Letter":iSize="10";
					break;
				case "Japanese Postcard":iSize="11";
					break;
				case "Japanese Envelope":iSize="13";
					break;
				default:iSize="12";//Other
					break;
			}
			if(flgMoneyReturn)
			{
				// The price is the text after the dash without the final character, so exactly one
				// suffix character is expected.
				fMoney=Convert.ToDouble(strItem.Substring(iLine+1,iLength-iLine-2));
				strReturn = string.Format("{0} {1} {2}",iType,iSize,fMoney.ToString("0.0000"));
			}
			else
			{
				// Without the price, for example "1  3", the result serves as a type-and-size key
				// for the duplicate test in btnAdd_Click.
				strReturn = string.Format("{0} {1}",iType,iSize);
			}
			return strReturn;
		}

		/// <summary>
		/// 価格が変更されるとき
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdoWhiteBlack_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on both check and uncheck, so any switch of paper type resets
			// the price and discards a typed value.
			txtPrice.Value = 10;
		}

		/// <summary>
		/// 価格が変更されるとき
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rdoColor_CheckedChanged(object sender, System.EventArgs e)
		{
			txtPrice.Value = 20;
		}

		/// <summary>
		/// lstPaper_SelectedIndexChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lstPaper_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Also fires when the selection is cleared; btnMinus_Click then removes nothing and
			// disables the button again.
			btnMinus.Enabled=true;
		}


		/// <summary>
		/// tabControl_SelectedIndexChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//タブが切り替わる時に仮装プリンターの削除ボタンが可給ため
			btnDelPt.Enabled=false;

			// Only the printer tab needs a reset: it returns to add mode with an empty input box.
			switch(tabControl.SelectedIndex)
			{
				//認証設定
				case 0:
					break;
				//新規ユーザー管理
				case 1:
					break;
				//実績削除
				case 2:
					break;
				//紙単価設定
				case 3:
					break;
				//仮想プリンタ設定
				case 4:
					txtInputPrinter.Text = "";
					// btnAddPt and btnEdit share one location; BringToFront together with Enabled
					// and TabStop decides which one the user can use.
					btnAddPt.BringToFront();
					btnAddPt.Enabled =true;
					btnAddPt.TabStop =true;
					btnEdit.Enabled=false;
					btnEdit.TabStop =false;
					//タブが切り替わる時に仮想プリンターの削除ボタンが可給ため
					btnDelPt.Enabled =false;
					break;
			}
		}		

		/// <summary>
		/// btnAddPt_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAddPt_Click(object sender, System.EventArgs e)
		{
			//入力フィールドに
			if(txtInputPrinter.Text.Trim().Length!=0)
			{
				//追加するフィールドがあればView表示しない
				for(int i=0; i<lsvPrinter.Items.Count; i++)
				{
					// An exact match of the trimmed input with an existing name makes the add do
					// nothing, and the input is kept.
					if(txtInputPrinter.Text.Trim().CompareTo(lsvPrinter.Items[i].Text)==0)
						return;
				}
				// New rows always get an empty marker, so they are never the default.
				lsvPrinter.Items.Add(txtInputPrinter.Text.Trim()).SubItems.Add("");
				txtInputPrinter.Text ="";
				if ( lsvPrinter.Items.Count >4)
					lsvPrinter.Columns[0].Width = 332;

			}
		}

		/// <summary>
		/// btnDelPt_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelPt_Click(object sender, System.EventArgs e)
		{
			//デフォルトのフィールドが削除しないことを確認
			if(lsvPrinter.SelectedItems[0].SubItems[1].Text.Trim()!="V")
			{
				// The default row is never removed, and the delete button is disabled either way.
				lsvPrinter.Items.Remove(lsvPrinter.SelectedItems[0]);
				txtInputPrinter.Text="";
				//仮想プリンタ設定タブに削除後、変更ボタンは見えない
				btnAddPt.BringToFront();
				btnAddPt.Enabled =true;
				btnAddPt.TabStop =true;
				btnEdit.Enabled =false;
				btnEdit.TabStop =false;
			}
			btnDelPt.Enabled=false;
		}
		
		/// <summary>
		/// btnEdit_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			//入力フィールドに
			if(txtInputPrinter.Text.Trim().Length!=0)
			{
				//変更後のフィールドが他にあるならViewに表示しない
				for(int i=0; i<lsvPrinter.Items.Count; i++)
				{
					//変更後と重複するならクリア・タブを仮想プリンターから削除ボタンに変更
					if(txtInputPrinter.Text.Trim().CompareTo(lsvPrinter.Items[i].Text)==0)
					{
						//仮想プリンタ設定タブに変更後、さっきの結果によって削除ボタンに表示する
						btnAddPt.BringToFront();
						// The duplicate check includes the row being edited, so confirming an
						// unchanged name simply leaves edit mode.
						btnAddPt.Enabled=true;
						btnAddPt.TabStop =true;
						btnEdit.Enabled=false;
						btnEdit.TabStop  =false;
						txtInputPrinter.Text="";
						btnDelPt.Enabled=false;
						return;
					}
				}
				//仮想プリンタ設定タブに変更後、実際変更ボタンを削除に変更
				btnAddPt.BringToFront();
				btnAddPt.Enabled=true;
				btnAddPt.TabStop =true;

				// The rename below uses iIndex, which was set when a non-default row was last
				// selected.
				btnEdit.Enabled=false;
				btnEdit.TabStop  =false;

				//TextでViewのTextを变更する
				lsvPrinter.Items[iIndex].Text =txtInputPrinter.Text.Trim();
				//Textの値を戻す
				txtInputPrinter.Text="";
				//タブが切り替わる時に仮装プリンター削除ボタンを不可給ため
				btnDelPt.Enabled =false;
			}
		}

		/// <summary>
		/// lsvPrinter_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lsvPrinter_Click(object sender, System.EventArgs e)
		{
			// Same mode switching as lsvPrinter_SelectedIndexChanged: a non-default row enters
			// edit mode, and the default row clears the input and stays in add mode.
			if(lsvPrinter.SelectedItems.Count!=0)
			{
				//デフォルトの場合
				if(lsvPrinter.SelectedItems[0].SubItems[1].Text!="V")
				{
					//文本框的値を設定する及びitemの値をもらう
					txtInputPrinter.Text =lsvPrinter.SelectedItems[0].Text;
					iIndex =lsvPrinter.SelectedItems[0].Index;
					//変更ボタンを見える
					btnEdit.BringToFront();
					btnEdit.Enabled   =true;
					btnEdit.TabStop    =true;
					btnAddPt.Enabled   =false;
					btnAddPt.TabStop  =false;
					//削除ボタンを見える
					btnDelPt.Enabled=true;
				}
				else
				{
					//仮装プリンターの設定をなくなり,追加ボタンを見える.
					txtInputPrinter.Text="";
					btnAddPt.BringToFront();
					btnAddPt.Enabled=true;
					btnAddPt.TabStop =true;
					btnEdit.Enabled=false;
					btnEdit.TabStop  =false;
				}
			}
			else
			{
				btnDelPt.Enabled=false;
			}
		}
		/// <summary>
		/// txtInputPrinter_MouseDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtInputPrinter_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//テキストを触ったら削除可能を不可になり
			btnDelPt.Enabled=false;
		}

		/// <summary>
		/// txtPrice_KeyDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtPrice_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		/// <summary>
		/// txtPrice_KeyUp
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtPrice_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}

		/// <summary>
		/// txtGroup_KeyDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtGroup_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyValue 222 is Keys.OemQuotes; pressing it shows a warning and clears the whole
			// group name.
			if(e.KeyValue ==222)
			{
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_ERROR_CHAR"),
					Common.GetResourceString("MES_DBCONN_MAIN_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				txtGroup.Text="";
			}
		}

		/// <summary>
		/// txtInputPrinter_KeyDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtInputPrinter_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//if ('に当たるを
			//キーコードを用いる。キーコードはWinUser.hの#define VK_OEM_7 0xDE のために
			if(e.KeyValue ==222)
			{
				// Same quote-key rule as txtGroup_KeyDown, applied to the printer name.
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_ERROR_CHAR"),
					Common.GetResourceString("MES_DBCONN_MAIN_TITLE"),
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				txtInputPrinter.Text="";
			}
		}
		/// <summary>
		/// lsvPrinter_SelectedIndexChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lsvPrinter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Losing the selection returns the tab to add mode and disables delete.
			if(lsvPrinter.SelectedItems.Count!=0)
			{
				//デフォルトの場合
				if(lsvPrinter.SelectedItems[0].SubItems[1].Text != "V")
				{
					//文本框的値を設定する及びitemの値をもらう
					txtInputPrinter.Text =lsvPrinter.SelectedItems[0].Text;
					iIndex =lsvPrinter.SelectedItems[0].Index;
					//変更ボタンを見える
					btnEdit.BringToFront();
					btnEdit.Enabled   =true;
					btnEdit.TabStop    =true;
					btnAddPt.Enabled   =false;
					btnAddPt.TabStop  =false;
					btnDelPt.Enabled   =true;
				}
				else
				{
					//デフォルトの場合
					//仮装プリンターの設定をなくなり,追加ボタンを見える.
					txtInputPrinter.Text="";
					btnAddPt.BringToFront();
					btnAddPt.Enabled = true;
					btnAddPt.TabStop  =true;
					btnEdit.Enabled  =false;
					btnEdit.TabStop   =false;
				}
			}
			else
			{
				txtInputPrinter.Text="";
				btnAddPt.BringToFront();
				btnAddPt.Enabled=true;
				btnAddPt.TabStop  =true;
				btnEdit.Enabled =false;
				btnEdit.TabStop  =false;
				btnDelPt.Enabled=false;
			}
		}

		/// <summary>
		/// 金額のキーダウン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtCost_KeyPress(object sender, KeyPressEventArgs e)
		{
			String strText = e.KeyChar.ToString();

			// Backspace and Delete pass through without the length checks below.
			if ( strText == Keys.Delete.ToString() || strText.Equals(Keys.Back.ToString()) )
			{
				e.Handled = false;
				return;
			}

			if ( strText.Equals(",") || strText.Equals("-") )
			{
				e.Handled = true;
				return;
			}

			// Only digits and the dot are checked against the price layout of up to four integer
			// digits and four decimals.
			if ( (strText.CompareTo("0") >= 0 && strText.CompareTo("9") <= 0) || strText.Equals(".") )
			{
				// Builds the text as it would look after the keystroke replaces the current
				// selection, so the checks judge the result and not the old text.
				String strTmp = this.txtCost.Text.Substring(0, this.txtCost.SelectionStart) 
						+ strText + this.txtCost.Text.Substring(this.txtCost.SelectionStart + this.txtCost.SelectionLength);
				int iTextIndexOf = strTmp.IndexOf( "." );

				if ( iTextIndexOf < 0 )
				{
					// With no dot, at most four characters are allowed: "1234" is kept, while a
					// fifth digit making "12345" is blocked.
					if ( 4 < strTmp.Length )
					{
						e.Handled = true;
						return;
					}
					else
					{
						return;
					}
				}
				else
				{
					// A second dot anywhere is blocked.
					if ( strTmp.LastIndexOf( "." ) != iTextIndexOf )
					{
						e.Handled = true;
						return;
					}
					// More than four digits before the dot are blocked.
					if ( 4 < iTextIndexOf )
					{
						e.Handled = true;
						return;
					}
					// At most four characters after the dot: in "1.23456" the dot is at index 1
					// and the length is 7, and 6 > 5 blocks the key.
					if ( 5 < strTmp.Length - iTextIndexOf )
					{
						e.Handled = true;
						return;
					}
					else
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// 金額が変更される時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtCost_TextChanged(object sender, EventArgs e)
		{
			// Writing txtCost.Text raises this handler again, and setting txtPrice.Value raises
			// txtPrice_ValueChanged, which reformats the text.
			if ( 0 < this.txtCost.Text.Trim().Length )
			{
				double dData = 0;
				try
				{
					dData = double.Parse( this.txtCost.Text.Trim() );
				}
				catch
				{
					this.txtCost.Text = "0.0000";
					this.txtPrice.Value = (decimal)dData;
				}

				// Values above Maximum are clamped to it, for example 1500 becomes "1000.0000".
				if ( dData > (double)this.txtPrice.Maximum )
				{
					this.txtCost.Text = this.txtPrice.Maximum.ToString("0.0000");
					dData = (double)this.txtPrice.Maximum;
					this.txtPrice.Value = (decimal)dData;
				}
				if ( dData < 0 )
				{
					this.txtCost.Text = "0.0000";
					dData = 0;
					this.txtPrice.Value = (decimal)dData;
				}
			}
			else
			{
				// Text made only of spaces is reduced to empty.
				this.txtCost.Text = "";
			}
		}

		/// <summary>
		/// 価格が変更される時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtPrice_ValueChanged(object sender, EventArgs e)
		{
			// Keeps the edit box at four decimals, matching DecimalPlaces.
			this.txtCost.Text = this.txtPrice.Value.ToString("0.0000");
		}
		#endregion

		private void txtKeyStop_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( bKeyStopChecked )
			{
				// Modifier keys, Backspace and Delete leave the captured key unchanged. The box is
				// read-only, so only this handler changes its text.
				if ( e.Control || e.Shift || e.Alt
					|| e.KeyValue == ( int )Keys.Back || e.KeyValue == ( int )Keys.Delete )
				{
					return;
				}

				String strText = e.KeyCode.ToString();
				// The key is stored as lowercase hex, for example F1 (112) becomes "0x70".
				strKeyCode = "0x" + Convert.ToString( e.KeyValue, 16 );
				if ( NUM_0 <= e.KeyValue && e.KeyValue <= NUM_9 )
				{
					txtKeyStop.Text = strText.Substring( 1, 1 );
				}
				else if ( e.Alt || e.Shift || e.Control )
				{
					txtKeyStop.Text = "";
					e.Handled = true;
					return;
				}
				else
				{
					txtKeyStop.Text = strText;
				}
				// Places the caret at the end of the shown key name.
				txtKeyStop.Select( txtKeyStop.Text.Length, 0 );
			}
		}

		private void chkKeyStop_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also runs when the constructor sets Checked, keeping bKeyStopChecked and the box
			// colour in step with the loaded key.
			if ( chkKeyStop.Checked )
			{
				this.txtKeyStop.BackColor = System.Drawing.SystemColors.Window;
				this.txtKeyStop.Focus();
				this.txtKeyStop.Select( txtKeyStop.Text.Length, 0 );
				bKeyStopChecked = true;
			}
			else
			{
				this.txtKeyStop.BackColor = System.Drawing.SystemColors.Control;
				bKeyStopChecked = false;
			}
		}

		/// <summary>
		/// EventHandler for Add new users to databse
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void chkAutoAdd_CheckedChanged(object sender, System.EventArgs e)
		{
			// Any change to auto add unchecks the domain option; the domain option can be changed
			// only while auto add is on.
			if(chkAutoAdd.Checked)
			{
				this.chkAutoDomainAdd.Checked = false;
				this.chkAutoDomainAdd.Enabled = true;
			}
			else
			{
				this.chkAutoDomainAdd.Checked = false;
				this.chkAutoDomainAdd.Enabled = false;
			}
		}
	}
}
