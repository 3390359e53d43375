using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	public partial class FrmLimitSet : System.Windows.Forms.Form
	{
		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容を
		/// コード エディタで修正しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLimitSet));
			this.gtsuserinfo = new System.Windows.Forms.DataGridTableStyle();
			this.grdUserInfo = new System.Windows.Forms.DataGrid();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.tabLimit = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.chkPermitEventOver = new System.Windows.Forms.CheckBox();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.rdbNoLimit = new System.Windows.Forms.RadioButton();
			this.rdbLimit = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.grpResetDate = new System.Windows.Forms.GroupBox();
			this.cmbTime = new System.Windows.Forms.ComboBox();
			this.lblTime = new System.Windows.Forms.Label();
			this.dtpBeginDate = new System.Windows.Forms.DateTimePicker();
			this.lblDay = new System.Windows.Forms.Label();
			this.ckbAutoReset = new System.Windows.Forms.CheckBox();
			this.btnReSet = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cmbYearCount = new System.Windows.Forms.ComboBox();
			this.cmbMouthCount = new System.Windows.Forms.ComboBox();
			this.cmbWeekCount = new System.Windows.Forms.ComboBox();
			this.rdbWeek = new System.Windows.Forms.RadioButton();
			this.rdbMonth = new System.Windows.Forms.RadioButton();
			this.rdbYear = new System.Windows.Forms.RadioButton();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.nudBlackWhite = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudColor = new System.Windows.Forms.NumericUpDown();
			this.chkAccount = new System.Windows.Forms.CheckBox();
			this.grpGroup = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.nudblackwhiteGp = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.nudColorGp = new System.Windows.Forms.NumericUpDown();
			this.chkGroup = new System.Windows.Forms.CheckBox();
			this.tabPageStamp = new System.Windows.Forms.TabPage();
			this.grpStamp = new System.Windows.Forms.GroupBox();
			this.rdbbkValid = new System.Windows.Forms.RadioButton();
			this.rdbbkLogin = new System.Windows.Forms.RadioButton();
			this.rdbbkInvalid = new System.Windows.Forms.RadioButton();
			this.txtStampTran = new System.Windows.Forms.TextBox();
			this.lblStampTran = new System.Windows.Forms.Label();
			this.btnStamp = new System.Windows.Forms.Button();
			this.txtStampPosition = new System.Windows.Forms.TextBox();
			this.txtStampAngel = new System.Windows.Forms.TextBox();
			this.lblStampPosition = new System.Windows.Forms.Label();
			this.lblStampAngel = new System.Windows.Forms.Label();
			this.txtStampChar = new System.Windows.Forms.TextBox();
			this.lblStampChar = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.txtImage = new System.Windows.Forms.TextBox();
			this.chkStamp = new System.Windows.Forms.CheckBox();
			this.grpHead = new System.Windows.Forms.GroupBox();
			this.chkHdrFooter = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.rdbValid = new System.Windows.Forms.RadioButton();
			this.rdbLogin = new System.Windows.Forms.RadioButton();
			this.rdbInvalid = new System.Windows.Forms.RadioButton();
			this.btnHead = new System.Windows.Forms.Button();
			this.txtHeadRight = new System.Windows.Forms.TextBox();
			this.txtHeadCenter = new System.Windows.Forms.TextBox();
			this.lblHeadRight = new System.Windows.Forms.Label();
			this.lblHeadCenter = new System.Windows.Forms.Label();
			this.txtHeadLeft = new System.Windows.Forms.TextBox();
			this.lblHeadLeft = new System.Windows.Forms.Label();
			this.lblFootLeft = new System.Windows.Forms.Label();
			this.txtFootLeft = new System.Windows.Forms.TextBox();
			this.txtFootCenter = new System.Windows.Forms.TextBox();
			this.lblFootCenter = new System.Windows.Forms.Label();
			this.lblFootRight = new System.Windows.Forms.Label();
			this.txtFootRight = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.chkSet = new System.Windows.Forms.CheckBox();
			this.chkImage = new System.Windows.Forms.CheckBox();
			this.btnEditDoc = new System.Windows.Forms.Button();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.btnAddKey = new System.Windows.Forms.Button();
			this.lsbKeyword = new System.Windows.Forms.ListBox();
			this.txtKeyword = new System.Windows.Forms.TextBox();
			this.lblKeyword = new System.Windows.Forms.Label();
			this.btnDelKeyword = new System.Windows.Forms.Button();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.lblPage = new System.Windows.Forms.Label();
			this.nudFilePage = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.TabPage4 = new System.Windows.Forms.TabPage();
			this.grpAllowPrint = new System.Windows.Forms.GroupBox();
			this.grdPrinter = new System.Windows.Forms.DataGrid();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.txtPrintDriver = new System.Windows.Forms.TextBox();
			this.lblDriver = new System.Windows.Forms.Label();
			this.chkPrint = new System.Windows.Forms.CheckBox();
			this.chkLog = new System.Windows.Forms.CheckBox();
			this.grpLayout = new System.Windows.Forms.GroupBox();
			this.grpPrinter = new System.Windows.Forms.GroupBox();
			this.btnSelLayoutPrinter = new System.Windows.Forms.Button();
			this.cmbPapaerSize = new System.Windows.Forms.ComboBox();
			this.txtPrinter = new System.Windows.Forms.TextBox();
			this.lblPrintDriver = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.chkTwoPrint = new System.Windows.Forms.CheckBox();
			this.chkServer = new System.Windows.Forms.CheckBox();
			this.grpOnePage = new System.Windows.Forms.GroupBox();
			this.rdbPage1 = new System.Windows.Forms.RadioButton();
			this.rdbPage2 = new System.Windows.Forms.RadioButton();
			this.rdbPage4 = new System.Windows.Forms.RadioButton();
			this.rdbPage8 = new System.Windows.Forms.RadioButton();
			this.grpCut = new System.Windows.Forms.GroupBox();
			this.rdbPno = new System.Windows.Forms.RadioButton();
			this.rdbPc = new System.Windows.Forms.RadioButton();
			this.rdbPr = new System.Windows.Forms.RadioButton();
			this.rdbPcr = new System.Windows.Forms.RadioButton();
			this.grpPageUnit = new System.Windows.Forms.GroupBox();
			this.nudNum = new System.Windows.Forms.NumericUpDown();
			this.lblNum = new System.Windows.Forms.Label();
			this.chkUnit = new System.Windows.Forms.CheckBox();
			this.grpRyout = new System.Windows.Forms.GroupBox();
			this.rdbRow = new System.Windows.Forms.RadioButton();
			this.rdbCol = new System.Windows.Forms.RadioButton();
			this.chkRyoutSet = new System.Windows.Forms.CheckBox();
			this.lblStatus = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.grdUserInfo)).BeginInit();
			this.tabLimit.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox12.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.grpResetDate.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudBlackWhite)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColor)).BeginInit();
			this.grpGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudblackwhiteGp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColorGp)).BeginInit();
			this.tabPageStamp.SuspendLayout();
			this.grpStamp.SuspendLayout();
			this.grpHead.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox7.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudFilePage)).BeginInit();
			this.TabPage4.SuspendLayout();
			this.grpAllowPrint.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdPrinter)).BeginInit();
			this.grpLayout.SuspendLayout();
			this.grpPrinter.SuspendLayout();
			this.grpOnePage.SuspendLayout();
			this.grpCut.SuspendLayout();
			this.grpPageUnit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
			this.grpRyout.SuspendLayout();
			this.SuspendLayout();
			// 
			// gtsuserinfo
			// 
			this.gtsuserinfo.AllowSorting = false;
			this.gtsuserinfo.DataGrid = this.grdUserInfo;
			this.gtsuserinfo.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gtsuserinfo.MappingName = "";
			this.gtsuserinfo.ReadOnly = true;
			this.gtsuserinfo.RowHeadersVisible = false;
			// 
			// grdUserInfo
			// 
			this.grdUserInfo.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdUserInfo.CaptionVisible = false;
			this.grdUserInfo.DataMember = "";
			this.grdUserInfo.Enabled = false;
			this.grdUserInfo.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdUserInfo.Location = new System.Drawing.Point(8, 8);
			this.grdUserInfo.Name = "grdUserInfo";
			this.grdUserInfo.PreferredColumnWidth = 186;
			this.grdUserInfo.PreferredRowHeight = 16;
			this.grdUserInfo.RowHeadersVisible = false;
			this.grdUserInfo.Size = new System.Drawing.Size(456, 416);
			this.grdUserInfo.TabIndex = 0;
			this.grdUserInfo.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									 this.gtsuserinfo});
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(408, 472);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 88;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(320, 472);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 87;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// tabLimit
			// 
			this.tabLimit.Controls.Add(this.tabPage1);
			this.tabLimit.Controls.Add(this.tabPage2);
			this.tabLimit.Controls.Add(this.tabPage3);
			this.tabLimit.Controls.Add(this.tabPageStamp);
			this.tabLimit.Controls.Add(this.TabPage4);
			this.tabLimit.ItemSize = new System.Drawing.Size(0, 17);
			this.tabLimit.Location = new System.Drawing.Point(8, 8);
			this.tabLimit.Name = "tabLimit";
			this.tabLimit.SelectedIndex = 0;
			this.tabLimit.Size = new System.Drawing.Size(480, 456);
			this.tabLimit.TabIndex = 31;
			this.tabLimit.SelectedIndexChanged += new System.EventHandler(this.tabLimit_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.grdUserInfo);
			this.tabPage1.Location = new System.Drawing.Point(4, 21);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(472, 431);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "ユーザー情報";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox12);
			this.tabPage2.Controls.Add(this.groupBox9);
			this.tabPage2.Controls.Add(this.groupBox1);
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Controls.Add(this.grpGroup);
			this.tabPage2.Location = new System.Drawing.Point(4, 21);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(472, 431);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "印刷制限";
			this.tabPage2.Visible = false;
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.label10);
			this.groupBox12.Controls.Add(this.chkPermitEventOver);
			this.groupBox12.Location = new System.Drawing.Point(8, 184);
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new System.Drawing.Size(456, 56);
			this.groupBox12.TabIndex = 16;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "枚数制限超過時の動作";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(16, 24);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(97, 15);
			this.label10.TabIndex = 17;
			this.label10.Text = "枚数制限超過時：";
			this.label10.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// chkPermitEventOver
			// 
			this.chkPermitEventOver.Checked = true;
			this.chkPermitEventOver.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkPermitEventOver.Location = new System.Drawing.Point(128, 24);
			this.chkPermitEventOver.Name = "chkPermitEventOver";
			this.chkPermitEventOver.Size = new System.Drawing.Size(96, 16);
			this.chkPermitEventOver.TabIndex = 18;
			this.chkPermitEventOver.Text = "印刷許可(&O)";
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.rdbNoLimit);
			this.groupBox9.Controls.Add(this.rdbLimit);
			this.groupBox9.Location = new System.Drawing.Point(8, 8);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(456, 40);
			this.groupBox9.TabIndex = 1;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "印刷制限有無";
			// 
			// rdbNoLimit
			// 
			this.rdbNoLimit.Checked = true;
			this.rdbNoLimit.Location = new System.Drawing.Point(16, 16);
			this.rdbNoLimit.Name = "rdbNoLimit";
			this.rdbNoLimit.Size = new System.Drawing.Size(120, 19);
			this.rdbNoLimit.TabIndex = 2;
			this.rdbNoLimit.TabStop = true;
			this.rdbNoLimit.Text = "なし(&N)";
			this.rdbNoLimit.Click += new System.EventHandler(this.rdbNoLimit_Click_1);
			this.rdbNoLimit.CheckedChanged += new System.EventHandler(this.rdbNoLimit_CheckedChanged);
			// 
			// rdbLimit
			// 
			this.rdbLimit.Location = new System.Drawing.Point(200, 16);
			this.rdbLimit.Name = "rdbLimit";
			this.rdbLimit.Size = new System.Drawing.Size(128, 19);
			this.rdbLimit.TabIndex = 3;
			this.rdbLimit.Text = "あり(&L)";
			this.rdbLimit.Click += new System.EventHandler(this.rdbLimit_Click_1);
			this.rdbLimit.CheckedChanged += new System.EventHandler(this.rdbLimit_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.grpResetDate);
			this.groupBox1.Controls.Add(this.ckbAutoReset);
			this.groupBox1.Controls.Add(this.btnReSet);
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Location = new System.Drawing.Point(8, 248);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(456, 176);
			this.groupBox1.TabIndex = 71;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "リセッ卜時期";
			// 
			// grpResetDate
			// 
			this.grpResetDate.Controls.Add(this.cmbTime);
			this.grpResetDate.Controls.Add(this.lblTime);
			this.grpResetDate.Controls.Add(this.dtpBeginDate);
			this.grpResetDate.Controls.Add(this.lblDay);
			this.grpResetDate.Location = new System.Drawing.Point(224, 40);
			this.grpResetDate.Name = "grpResetDate";
			this.grpResetDate.Size = new System.Drawing.Size(216, 96);
			this.grpResetDate.TabIndex = 87;
			this.grpResetDate.TabStop = false;
			this.grpResetDate.Text = "初回リセット時間";
			// 
			// cmbTime
			// 
			this.cmbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTime.Items.AddRange(new object[] {
														 "00:00",
														 "01:00",
														 "02:00",
														 "03:00",
														 "04:00",
														 "05:00",
														 "06:00",
														 "07:00",
														 "08:00",
														 "09:00",
														 "10:00",
														 "11:00",
														 "12:00",
														 "13:00",
														 "14:00",
														 "15:00",
														 "16:00",
														 "17:00",
														 "18:00",
														 "19:00",
														 "20:00",
														 "21:00",
														 "22:00",
														 "23:00"});
			this.cmbTime.Location = new System.Drawing.Point(104, 56);
			this.cmbTime.Name = "cmbTime";
			this.cmbTime.Size = new System.Drawing.Size(88, 20);
			this.cmbTime.TabIndex = 79;
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.Location = new System.Drawing.Point(40, 56);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(50, 15);
			this.lblTime.TabIndex = 82;
			this.lblTime.Text = "時刻(&T)：";
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dtpBeginDate
			// 
			this.dtpBeginDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpBeginDate.Location = new System.Drawing.Point(104, 24);
			this.dtpBeginDate.MaxDate = new System.DateTime(3000, 12, 31, 0, 0, 0, 0);
			this.dtpBeginDate.MinDate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			this.dtpBeginDate.Name = "dtpBeginDate";
			this.dtpBeginDate.Size = new System.Drawing.Size(88, 19);
			this.dtpBeginDate.TabIndex = 78;
			// 
			// lblDay
			// 
			this.lblDay.AutoSize = true;
			this.lblDay.Location = new System.Drawing.Point(40, 24);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(39, 15);
			this.lblDay.TabIndex = 79;
			this.lblDay.Text = "日(&D)：";
			this.lblDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ckbAutoReset
			// 
			this.ckbAutoReset.Location = new System.Drawing.Point(16, 16);
			this.ckbAutoReset.Name = "ckbAutoReset";
			this.ckbAutoReset.Size = new System.Drawing.Size(216, 17);
			this.ckbAutoReset.TabIndex = 20;
			this.ckbAutoReset.Text = "スケジュールによる印刷実績リセット(&R)";
			this.ckbAutoReset.CheckedChanged += new System.EventHandler(this.ckbAutoReset_CheckedChanged);
			// 
			// btnReSet
			// 
			this.btnReSet.Location = new System.Drawing.Point(336, 144);
			this.btnReSet.Name = "btnReSet";
			this.btnReSet.Size = new System.Drawing.Size(104, 24);
			this.btnReSet.TabIndex = 90;
			this.btnReSet.Text = "手動リセッ卜(&I)";
			this.btnReSet.Click += new System.EventHandler(this.btnReSet_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cmbYearCount);
			this.groupBox3.Controls.Add(this.cmbMouthCount);
			this.groupBox3.Controls.Add(this.cmbWeekCount);
			this.groupBox3.Controls.Add(this.rdbWeek);
			this.groupBox3.Controls.Add(this.rdbMonth);
			this.groupBox3.Controls.Add(this.rdbYear);
			this.groupBox3.Location = new System.Drawing.Point(16, 40);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(200, 96);
			this.groupBox3.TabIndex = 71;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "リセット間隔";
			// 
			// cmbYearCount
			// 
			this.cmbYearCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYearCount.Location = new System.Drawing.Point(32, 64);
			this.cmbYearCount.Name = "cmbYearCount";
			this.cmbYearCount.Size = new System.Drawing.Size(56, 20);
			this.cmbYearCount.TabIndex = 77;
			// 
			// cmbMouthCount
			// 
			this.cmbMouthCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbMouthCount.Location = new System.Drawing.Point(32, 40);
			this.cmbMouthCount.Name = "cmbMouthCount";
			this.cmbMouthCount.Size = new System.Drawing.Size(56, 20);
			this.cmbMouthCount.TabIndex = 76;
			// 
			// cmbWeekCount
			// 
			this.cmbWeekCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWeekCount.Location = new System.Drawing.Point(32, 16);
			this.cmbWeekCount.Name = "cmbWeekCount";
			this.cmbWeekCount.Size = new System.Drawing.Size(56, 20);
			this.cmbWeekCount.TabIndex = 75;
			// 
			// rdbWeek
			// 
			this.rdbWeek.Location = new System.Drawing.Point(16, 16);
			this.rdbWeek.Name = "rdbWeek";
			this.rdbWeek.Size = new System.Drawing.Size(160, 16);
			this.rdbWeek.TabIndex = 72;
			this.rdbWeek.Text = "               週間(&W)";
			this.rdbWeek.CheckedChanged += new System.EventHandler(this.rdbWeek_CheckedChanged);
			// 
			// rdbMonth
			// 
			this.rdbMonth.Checked = true;
			this.rdbMonth.Location = new System.Drawing.Point(16, 40);
			this.rdbMonth.Name = "rdbMonth";
			this.rdbMonth.Size = new System.Drawing.Size(160, 16);
			this.rdbMonth.TabIndex = 73;
			this.rdbMonth.TabStop = true;
			this.rdbMonth.Text = "               ヶ月(&M)";
			this.rdbMonth.CheckedChanged += new System.EventHandler(this.rdbMonth_CheckedChanged);
			// 
			// rdbYear
			// 
			this.rdbYear.Location = new System.Drawing.Point(16, 64);
			this.rdbYear.Name = "rdbYear";
			this.rdbYear.Size = new System.Drawing.Size(160, 16);
			this.rdbYear.TabIndex = 74;
			this.rdbYear.Text = "               年(&Y)";
			this.rdbYear.CheckedChanged += new System.EventHandler(this.rdbYear_CheckedChanged);
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label3);
			this.groupBox5.Controls.Add(this.nudBlackWhite);
			this.groupBox5.Controls.Add(this.label4);
			this.groupBox5.Controls.Add(this.nudColor);
			this.groupBox5.Controls.Add(this.chkAccount);
			this.groupBox5.Location = new System.Drawing.Point(8, 56);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(456, 56);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "アカウント枚数設定";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(128, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(61, 15);
			this.label3.TabIndex = 6;
			this.label3.Text = "モノクロ(&B)：";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudBlackWhite
			// 
			this.nudBlackWhite.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudBlackWhite.Location = new System.Drawing.Point(200, 24);
			this.nudBlackWhite.Maximum = new System.Decimal(new int[] {
																		  999999999,
																		  0,
																		  0,
																		  0});
			this.nudBlackWhite.Name = "nudBlackWhite";
			this.nudBlackWhite.Size = new System.Drawing.Size(76, 19);
			this.nudBlackWhite.TabIndex = 7;
			this.nudBlackWhite.Value = new System.Decimal(new int[] {
																		iMaxPrintSum,
																		0,
																		0,
																		0});
			this.nudBlackWhite.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudBlackWhite_KeyPress);
			this.nudBlackWhite.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudBlackWhite_KeyUp);
			this.nudBlackWhite.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudBlackWhite_KeyDown);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(288, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 15);
			this.label4.TabIndex = 8;
			this.label4.Text = "カラー(&C)：";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudColor
			// 
			this.nudColor.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudColor.Location = new System.Drawing.Point(352, 24);
			this.nudColor.Maximum = new System.Decimal(new int[] {
																	 999999999,
																	 0,
																	 0,
																	 0});
			this.nudColor.Name = "nudColor";
			this.nudColor.Size = new System.Drawing.Size(76, 19);
			this.nudColor.TabIndex = 9;
			this.nudColor.Value = new System.Decimal(new int[] {
																   20,
																   0,
																   0,
																   0});
			this.nudColor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudColor_KeyPress);
			this.nudColor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudColor_KeyUp);
			this.nudColor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudColor_KeyDown);
			// 
			// chkAccount
			// 
			this.chkAccount.Location = new System.Drawing.Point(16, 24);
			this.chkAccount.Name = "chkAccount";
			this.chkAccount.Size = new System.Drawing.Size(96, 16);
			this.chkAccount.TabIndex = 5;
			this.chkAccount.Text = "枚数管理(&A)";
			this.chkAccount.CheckedChanged += new System.EventHandler(this.chkAccount_CheckedChanged);
			// 
			// grpGroup
			// 
			this.grpGroup.Controls.Add(this.label1);
			this.grpGroup.Controls.Add(this.nudblackwhiteGp);
			this.grpGroup.Controls.Add(this.label2);
			this.grpGroup.Controls.Add(this.nudColorGp);
			this.grpGroup.Controls.Add(this.chkGroup);
			this.grpGroup.Location = new System.Drawing.Point(8, 120);
			this.grpGroup.Name = "grpGroup";
			this.grpGroup.Size = new System.Drawing.Size(456, 56);
			this.grpGroup.TabIndex = 10;
			this.grpGroup.TabStop = false;
			this.grpGroup.Text = "グループ枚数設定";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(128, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 15);
			this.label1.TabIndex = 12;
			this.label1.Text = "モノクロ(&E)：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudblackwhiteGp
			// 
			this.nudblackwhiteGp.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudblackwhiteGp.Location = new System.Drawing.Point(200, 24);
			this.nudblackwhiteGp.Maximum = new System.Decimal(new int[] {
																			999999999,
																			0,
																			0,
																			0});
			this.nudblackwhiteGp.Name = "nudblackwhiteGp";
			this.nudblackwhiteGp.Size = new System.Drawing.Size(76, 19);
			this.nudblackwhiteGp.TabIndex = 13;
			this.nudblackwhiteGp.Value = new System.Decimal(new int[] {
																		  iMaxPrintSum,
																		  0,
																		  0,
																		  0});
			this.nudblackwhiteGp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudblackwhiteGp_KeyPress);
			this.nudblackwhiteGp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudblackwhiteGp_KeyUp);
			this.nudblackwhiteGp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudblackwhiteGp_KeyDown);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(288, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(52, 15);
			this.label2.TabIndex = 14;
			this.label2.Text = "カラー(&F)：";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudColorGp
			// 
			this.nudColorGp.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudColorGp.Location = new System.Drawing.Point(352, 24);
			this.nudColorGp.Maximum = new System.Decimal(new int[] {
																	   999999999,
																	   0,
																	   0,
																	   0});
			this.nudColorGp.Name = "nudColorGp";
			this.nudColorGp.Size = new System.Drawing.Size(76, 19);
			this.nudColorGp.TabIndex = 15;
			this.nudColorGp.Value = new System.Decimal(new int[] {
																	 20,
																	 0,
																	 0,
																	 0});
			this.nudColorGp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudColorGp_KeyPress);
			this.nudColorGp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudColorGp_KeyUp);
			this.nudColorGp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudColorGp_KeyDown);
			// 
			// chkGroup
			// 
			this.chkGroup.Location = new System.Drawing.Point(16, 24);
			this.chkGroup.Name = "chkGroup";
			this.chkGroup.Size = new System.Drawing.Size(96, 16);
			this.chkGroup.TabIndex = 11;
			this.chkGroup.Text = "枚数管理(&J)";
			this.chkGroup.CheckedChanged += new System.EventHandler(this.chkGroup_CheckedChanged);
			// 
			// tabPageStamp
			// 
			this.tabPageStamp.Controls.Add(this.grpStamp);
			this.tabPageStamp.Controls.Add(this.grpHead);
			this.tabPageStamp.Controls.Add(this.groupBox6);
			this.tabPageStamp.Location = new System.Drawing.Point(4, 21);
			this.tabPageStamp.Name = "tabPageStamp";
			this.tabPageStamp.Size = new System.Drawing.Size(472, 431);
			this.tabPageStamp.TabIndex = 3;
			this.tabPageStamp.Text = "オーバーレイ";
			// 
			// grpStamp
			// 
			this.grpStamp.Controls.Add(this.rdbbkValid);
			this.grpStamp.Controls.Add(this.rdbbkLogin);
			this.grpStamp.Controls.Add(this.rdbbkInvalid);
			this.grpStamp.Controls.Add(this.txtStampTran);
			this.grpStamp.Controls.Add(this.lblStampTran);
			this.grpStamp.Controls.Add(this.btnStamp);
			this.grpStamp.Controls.Add(this.txtStampPosition);
			this.grpStamp.Controls.Add(this.txtStampAngel);
			this.grpStamp.Controls.Add(this.lblStampPosition);
			this.grpStamp.Controls.Add(this.lblStampAngel);
			this.grpStamp.Controls.Add(this.txtStampChar);
			this.grpStamp.Controls.Add(this.lblStampChar);
			this.grpStamp.Controls.Add(this.label9);
			this.grpStamp.Controls.Add(this.txtImage);
			this.grpStamp.Controls.Add(this.chkStamp);
			this.grpStamp.Location = new System.Drawing.Point(16, 208);
			this.grpStamp.Name = "grpStamp";
			this.grpStamp.Size = new System.Drawing.Size(440, 176);
			this.grpStamp.TabIndex = 5;
			this.grpStamp.TabStop = false;
			this.grpStamp.Text = "背景";
			// 
			// rdbbkValid
			// 
			this.rdbbkValid.Enabled = false;
			this.rdbbkValid.Location = new System.Drawing.Point(208, 24);
			this.rdbbkValid.Name = "rdbbkValid";
			this.rdbbkValid.Size = new System.Drawing.Size(88, 16);
			this.rdbbkValid.TabIndex = 18;
			this.rdbbkValid.Text = "常に有効(&L)";
			this.rdbbkValid.Visible = false;
			this.rdbbkValid.GotFocus += new System.EventHandler(this.rdbbkValid_GotFocus);
			this.rdbbkValid.CheckedChanged += new System.EventHandler(this.rdbbkValid_CheckedChanged);
			// 
			// rdbbkLogin
			// 
			this.rdbbkLogin.Enabled = false;
			this.rdbbkLogin.Location = new System.Drawing.Point(248, 24);
			this.rdbbkLogin.Name = "rdbbkLogin";
			this.rdbbkLogin.Size = new System.Drawing.Size(184, 16);
			this.rdbbkLogin.TabIndex = 19;
			this.rdbbkLogin.Text = "登録ドキュメント名のみ有効(&M)";
			this.rdbbkLogin.Visible = false;
			this.rdbbkLogin.LostFocus += new System.EventHandler(this.rdbbkLogin_LostFocus);
			this.rdbbkLogin.GotFocus += new System.EventHandler(this.rdbbkLogin_GotFocus);
			this.rdbbkLogin.CheckedChanged += new System.EventHandler(this.rdbbkLogin_CheckedChanged);
			// 
			// rdbbkInvalid
			// 
			this.rdbbkInvalid.Enabled = false;
			this.rdbbkInvalid.Location = new System.Drawing.Point(184, 24);
			this.rdbbkInvalid.Name = "rdbbkInvalid";
			this.rdbbkInvalid.Size = new System.Drawing.Size(64, 16);
			this.rdbbkInvalid.TabIndex = 17;
			this.rdbbkInvalid.Text = "なし(&K)";
			this.rdbbkInvalid.Visible = false;
			this.rdbbkInvalid.LostFocus += new System.EventHandler(this.rdbbkInvalid_LostFocus);
			this.rdbbkInvalid.GotFocus += new System.EventHandler(this.rdbbkInvalid_GotFocus);
			this.rdbbkInvalid.CheckedChanged += new System.EventHandler(this.rdbbkInvalid_CheckedChanged);
			// 
			// txtStampTran
			// 
			this.txtStampTran.Enabled = false;
			this.txtStampTran.Location = new System.Drawing.Point(56, 96);
			this.txtStampTran.Name = "txtStampTran";
			this.txtStampTran.Size = new System.Drawing.Size(48, 19);
			this.txtStampTran.TabIndex = 23;
			this.txtStampTran.Text = "";
			// 
			// lblStampTran
			// 
			this.lblStampTran.Location = new System.Drawing.Point(8, 96);
			this.lblStampTran.Name = "lblStampTran";
			this.lblStampTran.Size = new System.Drawing.Size(40, 16);
			this.lblStampTran.TabIndex = 24;
			this.lblStampTran.Text = "透明：";
			this.lblStampTran.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnStamp
			// 
			this.btnStamp.Location = new System.Drawing.Point(280, 112);
			this.btnStamp.Name = "btnStamp";
			this.btnStamp.Size = new System.Drawing.Size(152, 24);
			this.btnStamp.TabIndex = 24;
			this.btnStamp.Text = "背景編集(&R)";
			this.btnStamp.Click += new System.EventHandler(this.btnStamp_Click);
			// 
			// txtStampPosition
			// 
			this.txtStampPosition.Enabled = false;
			this.txtStampPosition.Location = new System.Drawing.Point(56, 72);
			this.txtStampPosition.Name = "txtStampPosition";
			this.txtStampPosition.Size = new System.Drawing.Size(160, 19);
			this.txtStampPosition.TabIndex = 21;
			this.txtStampPosition.Text = "";
			// 
			// txtStampAngel
			// 
			this.txtStampAngel.Enabled = false;
			this.txtStampAngel.Location = new System.Drawing.Point(264, 72);
			this.txtStampAngel.Name = "txtStampAngel";
			this.txtStampAngel.Size = new System.Drawing.Size(48, 19);
			this.txtStampAngel.TabIndex = 22;
			this.txtStampAngel.Text = "";
			// 
			// lblStampPosition
			// 
			this.lblStampPosition.Location = new System.Drawing.Point(8, 72);
			this.lblStampPosition.Name = "lblStampPosition";
			this.lblStampPosition.Size = new System.Drawing.Size(40, 16);
			this.lblStampPosition.TabIndex = 4;
			this.lblStampPosition.Text = "位置：";
			this.lblStampPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblStampAngel
			// 
			this.lblStampAngel.Location = new System.Drawing.Point(224, 72);
			this.lblStampAngel.Name = "lblStampAngel";
			this.lblStampAngel.Size = new System.Drawing.Size(40, 16);
			this.lblStampAngel.TabIndex = 2;
			this.lblStampAngel.Text = "角度：";
			this.lblStampAngel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtStampChar
			// 
			this.txtStampChar.Enabled = false;
			this.txtStampChar.Location = new System.Drawing.Point(56, 48);
			this.txtStampChar.MaxLength = 255;
			this.txtStampChar.Name = "txtStampChar";
			this.txtStampChar.Size = new System.Drawing.Size(376, 19);
			this.txtStampChar.TabIndex = 20;
			this.txtStampChar.Text = "";
			// 
			// lblStampChar
			// 
			this.lblStampChar.Location = new System.Drawing.Point(8, 48);
			this.lblStampChar.Name = "lblStampChar";
			this.lblStampChar.Size = new System.Drawing.Size(48, 16);
			this.lblStampChar.TabIndex = 0;
			this.lblStampChar.Text = "文字列：";
			this.lblStampChar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(8, 120);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(136, 16);
			this.label9.TabIndex = 1;
			this.label9.Text = "背景画像ファイルパス(&C)：";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtImage
			// 
			this.txtImage.Location = new System.Drawing.Point(56, 144);
			this.txtImage.MaxLength = 259;
			this.txtImage.Name = "txtImage";
			this.txtImage.Size = new System.Drawing.Size(376, 19);
			this.txtImage.TabIndex = 28;
			this.txtImage.Text = "";
			// 
			// chkStamp
			// 
			this.chkStamp.Location = new System.Drawing.Point(8, 24);
			this.chkStamp.Name = "chkStamp";
			this.chkStamp.Size = new System.Drawing.Size(168, 16);
			this.chkStamp.TabIndex = 17;
			this.chkStamp.Text = "サーバ設定を有効にする(&M)";
			this.chkStamp.CheckedChanged += new System.EventHandler(this.chkStamp_CheckedChanged);
			// 
			// grpHead
			// 
			this.grpHead.Controls.Add(this.chkHdrFooter);
			this.grpHead.Controls.Add(this.label5);
			this.grpHead.Controls.Add(this.rdbValid);
			this.grpHead.Controls.Add(this.rdbLogin);
			this.grpHead.Controls.Add(this.rdbInvalid);
			this.grpHead.Controls.Add(this.btnHead);
			this.grpHead.Controls.Add(this.txtHeadRight);
			this.grpHead.Controls.Add(this.txtHeadCenter);
			this.grpHead.Controls.Add(this.lblHeadRight);
			this.grpHead.Controls.Add(this.lblHeadCenter);
			this.grpHead.Controls.Add(this.txtHeadLeft);
			this.grpHead.Controls.Add(this.lblHeadLeft);
			this.grpHead.Controls.Add(this.lblFootLeft);
			this.grpHead.Controls.Add(this.txtFootLeft);
			this.grpHead.Controls.Add(this.txtFootCenter);
			this.grpHead.Controls.Add(this.lblFootCenter);
			this.grpHead.Controls.Add(this.lblFootRight);
			this.grpHead.Controls.Add(this.txtFootRight);
			this.grpHead.Controls.Add(this.label7);
			this.grpHead.Location = new System.Drawing.Point(16, 24);
			this.grpHead.Name = "grpHead";
			this.grpHead.Size = new System.Drawing.Size(440, 168);
			this.grpHead.TabIndex = 1;
			this.grpHead.TabStop = false;
			this.grpHead.Text = "ヘッダー/フッター";
			// 
			// chkHdrFooter
			// 
			this.chkHdrFooter.Location = new System.Drawing.Point(8, 24);
			this.chkHdrFooter.Name = "chkHdrFooter";
			this.chkHdrFooter.Size = new System.Drawing.Size(168, 16);
			this.chkHdrFooter.TabIndex = 7;
			this.chkHdrFooter.Text = "サーバ設定を有効にする(&J)";
			this.chkHdrFooter.CheckedChanged += new System.EventHandler(this.chkHdrFooter_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 48);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 17;
			this.label5.Text = "ヘッダー";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rdbValid
			// 
			this.rdbValid.Enabled = false;
			this.rdbValid.Location = new System.Drawing.Point(216, 24);
			this.rdbValid.Name = "rdbValid";
			this.rdbValid.Size = new System.Drawing.Size(88, 16);
			this.rdbValid.TabIndex = 8;
			this.rdbValid.Text = "常に有効(&I)";
			this.rdbValid.Visible = false;
			this.rdbValid.LostFocus += new System.EventHandler(this.rdbValid_LostFocus);
			this.rdbValid.GotFocus += new System.EventHandler(this.rdbValid_GotFocus);
			this.rdbValid.CheckedChanged += new System.EventHandler(this.rdbValid_CheckedChanged);
			// 
			// rdbLogin
			// 
			this.rdbLogin.Enabled = false;
			this.rdbLogin.Location = new System.Drawing.Point(240, 24);
			this.rdbLogin.Name = "rdbLogin";
			this.rdbLogin.Size = new System.Drawing.Size(184, 16);
			this.rdbLogin.TabIndex = 9;
			this.rdbLogin.Text = "登録ドキュメント名のみ有効(&J)";
			this.rdbLogin.Visible = false;
			this.rdbLogin.LostFocus += new System.EventHandler(this.rdbLogin_LostFocus);
			this.rdbLogin.GotFocus += new System.EventHandler(this.rdbLogin_GotFocus);
			this.rdbLogin.CheckedChanged += new System.EventHandler(this.rdbLogin_CheckedChanged);
			// 
			// rdbInvalid
			// 
			this.rdbInvalid.Enabled = false;
			this.rdbInvalid.Location = new System.Drawing.Point(184, 24);
			this.rdbInvalid.Name = "rdbInvalid";
			this.rdbInvalid.Size = new System.Drawing.Size(64, 16);
			this.rdbInvalid.TabIndex = 7;
			this.rdbInvalid.Text = "なし(&H)";
			this.rdbInvalid.Visible = false;
			this.rdbInvalid.LostFocus += new System.EventHandler(this.rdbInvalid_LostFocus);
			this.rdbInvalid.GotFocus += new System.EventHandler(this.rdbInvalid_GotFocus);
			this.rdbInvalid.CheckedChanged += new System.EventHandler(this.rdbInvalid_CheckedChanged);
			// 
			// btnHead
			// 
			this.btnHead.Location = new System.Drawing.Point(280, 136);
			this.btnHead.Name = "btnHead";
			this.btnHead.Size = new System.Drawing.Size(152, 24);
			this.btnHead.TabIndex = 16;
			this.btnHead.Text = "ヘッダー/フッター編集(&O)";
			this.btnHead.Click += new System.EventHandler(this.btnHead_Click);
			// 
			// txtHeadRight
			// 
			this.txtHeadRight.Enabled = false;
			this.txtHeadRight.Location = new System.Drawing.Point(48, 112);
			this.txtHeadRight.MaxLength = 255;
			this.txtHeadRight.Name = "txtHeadRight";
			this.txtHeadRight.Size = new System.Drawing.Size(168, 19);
			this.txtHeadRight.TabIndex = 12;
			this.txtHeadRight.Text = "";
			// 
			// txtHeadCenter
			// 
			this.txtHeadCenter.Enabled = false;
			this.txtHeadCenter.Location = new System.Drawing.Point(48, 88);
			this.txtHeadCenter.MaxLength = 255;
			this.txtHeadCenter.Name = "txtHeadCenter";
			this.txtHeadCenter.Size = new System.Drawing.Size(168, 19);
			this.txtHeadCenter.TabIndex = 11;
			this.txtHeadCenter.Text = "";
			// 
			// lblHeadRight
			// 
			this.lblHeadRight.Location = new System.Drawing.Point(8, 112);
			this.lblHeadRight.Name = "lblHeadRight";
			this.lblHeadRight.Size = new System.Drawing.Size(40, 16);
			this.lblHeadRight.TabIndex = 4;
			this.lblHeadRight.Text = "右側：";
			this.lblHeadRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblHeadCenter
			// 
			this.lblHeadCenter.Location = new System.Drawing.Point(8, 88);
			this.lblHeadCenter.Name = "lblHeadCenter";
			this.lblHeadCenter.Size = new System.Drawing.Size(40, 16);
			this.lblHeadCenter.TabIndex = 2;
			this.lblHeadCenter.Text = "中央：";
			this.lblHeadCenter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHeadLeft
			// 
			this.txtHeadLeft.Enabled = false;
			this.txtHeadLeft.Location = new System.Drawing.Point(48, 64);
			this.txtHeadLeft.MaxLength = 255;
			this.txtHeadLeft.Name = "txtHeadLeft";
			this.txtHeadLeft.Size = new System.Drawing.Size(168, 19);
			this.txtHeadLeft.TabIndex = 10;
			this.txtHeadLeft.Text = "";
			// 
			// lblHeadLeft
			// 
			this.lblHeadLeft.Location = new System.Drawing.Point(8, 64);
			this.lblHeadLeft.Name = "lblHeadLeft";
			this.lblHeadLeft.Size = new System.Drawing.Size(40, 16);
			this.lblHeadLeft.TabIndex = 0;
			this.lblHeadLeft.Text = "左側：";
			this.lblHeadLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFootLeft
			// 
			this.lblFootLeft.Location = new System.Drawing.Point(224, 64);
			this.lblFootLeft.Name = "lblFootLeft";
			this.lblFootLeft.Size = new System.Drawing.Size(40, 16);
			this.lblFootLeft.TabIndex = 0;
			this.lblFootLeft.Text = "左側：";
			this.lblFootLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFootLeft
			// 
			this.txtFootLeft.Enabled = false;
			this.txtFootLeft.Location = new System.Drawing.Point(264, 64);
			this.txtFootLeft.MaxLength = 255;
			this.txtFootLeft.Name = "txtFootLeft";
			this.txtFootLeft.Size = new System.Drawing.Size(168, 19);
			this.txtFootLeft.TabIndex = 13;
			this.txtFootLeft.Text = "";
			// 
			// txtFootCenter
			// 
			this.txtFootCenter.Enabled = false;
			this.txtFootCenter.Location = new System.Drawing.Point(264, 88);
			this.txtFootCenter.MaxLength = 255;
			this.txtFootCenter.Name = "txtFootCenter";
			this.txtFootCenter.Size = new System.Drawing.Size(168, 19);
			this.txtFootCenter.TabIndex = 14;
			this.txtFootCenter.Text = "";
			// 
			// lblFootCenter
			// 
			this.lblFootCenter.Location = new System.Drawing.Point(224, 88);
			this.lblFootCenter.Name = "lblFootCenter";
			this.lblFootCenter.Size = new System.Drawing.Size(40, 16);
			this.lblFootCenter.TabIndex = 2;
			this.lblFootCenter.Text = "中央：";
			this.lblFootCenter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblFootRight
			// 
			this.lblFootRight.Location = new System.Drawing.Point(224, 112);
			this.lblFootRight.Name = "lblFootRight";
			this.lblFootRight.Size = new System.Drawing.Size(40, 16);
			this.lblFootRight.TabIndex = 4;
			this.lblFootRight.Text = "右側：";
			this.lblFootRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFootRight
			// 
			this.txtFootRight.Enabled = false;
			this.txtFootRight.Location = new System.Drawing.Point(264, 112);
			this.txtFootRight.MaxLength = 255;
			this.txtFootRight.Name = "txtFootRight";
			this.txtFootRight.Size = new System.Drawing.Size(168, 19);
			this.txtFootRight.TabIndex = 15;
			this.txtFootRight.Text = "";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(224, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(56, 16);
			this.label7.TabIndex = 17;
			this.label7.Text = "フッター";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.chkSet);
			this.groupBox6.Controls.Add(this.chkImage);
			this.groupBox6.Controls.Add(this.btnEditDoc);
			this.groupBox6.Location = new System.Drawing.Point(8, 8);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(456, 416);
			this.groupBox6.TabIndex = 28;
			this.groupBox6.TabStop = false;
			// 
			// chkSet
			// 
			this.chkSet.Location = new System.Drawing.Point(8, 384);
			this.chkSet.Name = "chkSet";
			this.chkSet.Size = new System.Drawing.Size(232, 19);
			this.chkSet.TabIndex = 29;
			this.chkSet.Text = "強制設定の解除を許可する(&Z)";
			this.chkSet.CheckedChanged += new System.EventHandler(this.chkSet_CheckedChanged);
			// 
			// chkImage
			// 
			this.chkImage.Enabled = false;
			this.chkImage.Location = new System.Drawing.Point(328, 392);
			this.chkImage.Name = "chkImage";
			this.chkImage.Size = new System.Drawing.Size(152, 16);
			this.chkImage.TabIndex = 27;
			this.chkImage.Text = "背景画像ファイル設定(&B)";
			this.chkImage.Visible = false;
			this.chkImage.CheckedChanged += new System.EventHandler(this.chkImage_CheckedChanged);
			// 
			// btnEditDoc
			// 
			this.btnEditDoc.Enabled = false;
			this.btnEditDoc.Location = new System.Drawing.Point(256, 384);
			this.btnEditDoc.Name = "btnEditDoc";
			this.btnEditDoc.Size = new System.Drawing.Size(56, 24);
			this.btnEditDoc.TabIndex = 26;
			this.btnEditDoc.Text = "ドキュメント名登録(&T)";
			this.btnEditDoc.Visible = false;
			this.btnEditDoc.Click += new System.EventHandler(this.btnEditDoc_Click);
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.groupBox4);
			this.tabPage3.Controls.Add(this.groupBox7);
			this.tabPage3.Location = new System.Drawing.Point(4, 21);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(472, 431);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "枚数とキーワード";
			this.tabPage3.Visible = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.btnAddKey);
			this.groupBox4.Controls.Add(this.lsbKeyword);
			this.groupBox4.Controls.Add(this.txtKeyword);
			this.groupBox4.Controls.Add(this.lblKeyword);
			this.groupBox4.Controls.Add(this.btnDelKeyword);
			this.groupBox4.Location = new System.Drawing.Point(8, 72);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(456, 352);
			this.groupBox4.TabIndex = 40;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "キーワード制限設定";
			// 
			// btnAddKey
			// 
			this.btnAddKey.Location = new System.Drawing.Point(304, 15);
			this.btnAddKey.Name = "btnAddKey";
			this.btnAddKey.Size = new System.Drawing.Size(64, 24);
			this.btnAddKey.TabIndex = 19;
			this.btnAddKey.Text = "追加(&A)";
			this.btnAddKey.Click += new System.EventHandler(this.btnAddKey_Click_1);
			// 
			// lsbKeyword
			// 
			this.lsbKeyword.HorizontalScrollbar = true;
			this.lsbKeyword.ImeMode = System.Windows.Forms.ImeMode.On;
			this.lsbKeyword.ItemHeight = 12;
			this.lsbKeyword.Location = new System.Drawing.Point(12, 43);
			this.lsbKeyword.Name = "lsbKeyword";
			this.lsbKeyword.Size = new System.Drawing.Size(432, 292);
			this.lsbKeyword.TabIndex = 21;
			this.lsbKeyword.Leave += new System.EventHandler(this.lsbKeyword_Leave);
			this.lsbKeyword.SelectedIndexChanged += new System.EventHandler(this.lsbKeyword_SelectedIndexChanged_1);
			// 
			// txtKeyword
			// 
			this.txtKeyword.Location = new System.Drawing.Point(88, 17);
			this.txtKeyword.MaxLength = 255;
			this.txtKeyword.Name = "txtKeyword";
			this.txtKeyword.Size = new System.Drawing.Size(208, 19);
			this.txtKeyword.TabIndex = 18;
			this.txtKeyword.Text = "";
			this.txtKeyword.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtKeyword_MouseDown);
			// 
			// lblKeyword
			// 
			this.lblKeyword.AutoSize = true;
			this.lblKeyword.Location = new System.Drawing.Point(8, 17);
			this.lblKeyword.Name = "lblKeyword";
			this.lblKeyword.Size = new System.Drawing.Size(74, 15);
			this.lblKeyword.TabIndex = 17;
			this.lblKeyword.Text = "キーワード(&K)：";
			this.lblKeyword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnDelKeyword
			// 
			this.btnDelKeyword.Location = new System.Drawing.Point(376, 15);
			this.btnDelKeyword.Name = "btnDelKeyword";
			this.btnDelKeyword.Size = new System.Drawing.Size(64, 24);
			this.btnDelKeyword.TabIndex = 20;
			this.btnDelKeyword.Text = "削除(&V)";
			this.btnDelKeyword.Click += new System.EventHandler(this.btnDelKeyword_Click_1);
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.lblPage);
			this.groupBox7.Controls.Add(this.nudFilePage);
			this.groupBox7.Controls.Add(this.label8);
			this.groupBox7.Location = new System.Drawing.Point(8, 8);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(456, 56);
			this.groupBox7.TabIndex = 39;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "一回印刷上限枚数設定";
			// 
			// lblPage
			// 
			this.lblPage.AutoSize = true;
			this.lblPage.Location = new System.Drawing.Point(8, 24);
			this.lblPage.Name = "lblPage";
			this.lblPage.Size = new System.Drawing.Size(69, 15);
			this.lblPage.TabIndex = 15;
			this.lblPage.Text = "ページ数(&P)：";
			this.lblPage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudFilePage
			// 
			this.nudFilePage.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudFilePage.Location = new System.Drawing.Point(88, 24);
			this.nudFilePage.Maximum = new System.Decimal(new int[] {
																		999999999,
																		0,
																		0,
																		0});
			this.nudFilePage.Name = "nudFilePage";
			this.nudFilePage.Size = new System.Drawing.Size(104, 19);
			this.nudFilePage.TabIndex = 16;
			this.nudFilePage.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.nudFilePage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudFilePage_KeyPress);
			this.nudFilePage.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudFilePage_KeyUp);
			this.nudFilePage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudFilePage_KeyDown);
			this.nudFilePage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nudFilePage_MouseDown);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(200, 26);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(17, 15);
			this.label8.TabIndex = 19;
			this.label8.Text = "枚";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TabPage4
			// 
			this.TabPage4.Controls.Add(this.grpAllowPrint);
			this.TabPage4.Controls.Add(this.grpLayout);
			this.TabPage4.Location = new System.Drawing.Point(4, 21);
			this.TabPage4.Name = "TabPage4";
			this.TabPage4.Size = new System.Drawing.Size(472, 431);
			this.TabPage4.TabIndex = 4;
			this.TabPage4.Text = "クライアント印刷";
			this.TabPage4.Visible = false;
			// 
			// grpAllowPrint
			// 
			this.grpAllowPrint.Controls.Add(this.grdPrinter);
			this.grpAllowPrint.Controls.Add(this.btnDelete);
			this.grpAllowPrint.Controls.Add(this.btnAdd);
			this.grpAllowPrint.Controls.Add(this.txtPrintDriver);
			this.grpAllowPrint.Controls.Add(this.lblDriver);
			this.grpAllowPrint.Controls.Add(this.chkPrint);
			this.grpAllowPrint.Controls.Add(this.chkLog);
			this.grpAllowPrint.Location = new System.Drawing.Point(8, 264);
			this.grpAllowPrint.Name = "grpAllowPrint";
			this.grpAllowPrint.Size = new System.Drawing.Size(456, 160);
			this.grpAllowPrint.TabIndex = 71;
			this.grpAllowPrint.TabStop = false;
			this.grpAllowPrint.Text = "印刷許可プリンタ";
			// 
			// grdPrinter
			// 
			this.grdPrinter.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdPrinter.CaptionVisible = false;
			this.grdPrinter.DataMember = "";
			this.grdPrinter.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdPrinter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.grdPrinter.Location = new System.Drawing.Point(8, 40);
			this.grdPrinter.Name = "grdPrinter";
			this.grdPrinter.Size = new System.Drawing.Size(440, 88);
			this.grdPrinter.TabIndex = 26;
			this.grdPrinter.Click += new System.EventHandler(this.grdPrinter_Click);
			this.grdPrinter.GotFocus += new System.EventHandler(this.grdPrinter_GotFocus);
			this.grdPrinter.CurrentCellChanged += new System.EventHandler(this.grdPrinter_CurrentCellChanged);
			this.grdPrinter.LostFocus += new System.EventHandler(this.grdPrinter_LostFocus);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(384, 14);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(64, 24);
			this.btnDelete.TabIndex = 25;
			this.btnDelete.Text = "削除(&V)";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.btnDelete.LostFocus += new System.EventHandler(this.btnDelete_LostFocus);
			this.btnDelete.GotFocus += new System.EventHandler(this.btnDelete_GotFocus);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(312, 14);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(64, 24);
			this.btnAdd.TabIndex = 24;
			this.btnAdd.Text = "追加(&A)";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnAdd.LostFocus += new System.EventHandler(this.btnAdd_LostFocus);
			this.btnAdd.GotFocus += new System.EventHandler(this.btnAdd_GotFocus);
			// 
			// txtPrintDriver
			// 
			this.txtPrintDriver.Location = new System.Drawing.Point(110, 16);
			this.txtPrintDriver.MaxLength = 255;
			this.txtPrintDriver.Name = "txtPrintDriver";
			this.txtPrintDriver.Size = new System.Drawing.Size(200, 19);
			this.txtPrintDriver.TabIndex = 23;
			this.txtPrintDriver.Text = "";
			this.txtPrintDriver.LostFocus += new System.EventHandler(this.txtPrintDriver_LostFocus);
			this.txtPrintDriver.GotFocus += new System.EventHandler(this.txtPrintDriver_GotFocus);
			// 
			// lblDriver
			// 
			this.lblDriver.Location = new System.Drawing.Point(8, 18);
			this.lblDriver.Name = "lblDriver";
			this.lblDriver.Size = new System.Drawing.Size(96, 16);
			this.lblDriver.TabIndex = 22;
			this.lblDriver.Text = "プリンタドライバ(&I)：";
			// 
			// chkPrint
			// 
			this.chkPrint.Location = new System.Drawing.Point(8, 136);
			this.chkPrint.Name = "chkPrint";
			this.chkPrint.Size = new System.Drawing.Size(200, 16);
			this.chkPrint.TabIndex = 28;
			this.chkPrint.Text = "全てのプリンタの印刷を許可する(&C)";
			this.chkPrint.LostFocus += new System.EventHandler(this.chkPrint_LostFocus);
			this.chkPrint.GotFocus += new System.EventHandler(this.chkPrint_GotFocus);
			this.chkPrint.CheckedChanged += new System.EventHandler(this.chkPrint_CheckedChanged);
			// 
			// chkLog
			// 
			this.chkLog.Location = new System.Drawing.Point(248, 136);
			this.chkLog.Name = "chkLog";
			this.chkLog.Size = new System.Drawing.Size(192, 16);
			this.chkLog.TabIndex = 29;
			this.chkLog.Text = "全てのプリンタのログを収集する(&D)";
			this.chkLog.LostFocus += new System.EventHandler(this.chkLog_LostFocus);
			this.chkLog.GotFocus += new System.EventHandler(this.chkLog_GotFocus);
			// 
			// grpLayout
			// 
			this.grpLayout.Controls.Add(this.grpPrinter);
			this.grpLayout.Controls.Add(this.chkTwoPrint);
			this.grpLayout.Controls.Add(this.chkServer);
			this.grpLayout.Controls.Add(this.grpOnePage);
			this.grpLayout.Controls.Add(this.grpCut);
			this.grpLayout.Controls.Add(this.grpPageUnit);
			this.grpLayout.Controls.Add(this.grpRyout);
			this.grpLayout.Controls.Add(this.chkRyoutSet);
			this.grpLayout.Location = new System.Drawing.Point(8, 8);
			this.grpLayout.Name = "grpLayout";
			this.grpLayout.Size = new System.Drawing.Size(456, 248);
			this.grpLayout.TabIndex = 70;
			this.grpLayout.TabStop = false;
			this.grpLayout.Text = "レイアウト設定";
			// 
			// grpPrinter
			// 
			this.grpPrinter.Controls.Add(this.btnSelLayoutPrinter);
			this.grpPrinter.Controls.Add(this.cmbPapaerSize);
			this.grpPrinter.Controls.Add(this.txtPrinter);
			this.grpPrinter.Controls.Add(this.lblPrintDriver);
			this.grpPrinter.Controls.Add(this.label6);
			this.grpPrinter.Location = new System.Drawing.Point(8, 40);
			this.grpPrinter.Name = "grpPrinter";
			this.grpPrinter.Size = new System.Drawing.Size(256, 72);
			this.grpPrinter.TabIndex = 1;
			this.grpPrinter.TabStop = false;
			this.grpPrinter.Text = "プリンタ";
			// 
			// btnSelLayoutPrinter
			// 
			this.btnSelLayoutPrinter.Location = new System.Drawing.Point(224, 17);
			this.btnSelLayoutPrinter.Name = "btnSelLayoutPrinter";
			this.btnSelLayoutPrinter.Size = new System.Drawing.Size(22, 19);
			this.btnSelLayoutPrinter.TabIndex = 2;
			this.btnSelLayoutPrinter.Text = "…";
			this.btnSelLayoutPrinter.Click += new System.EventHandler(this.btnSelLayoutPrinter_Click);
			// 
			// cmbPapaerSize
			// 
			this.cmbPapaerSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPapaerSize.Location = new System.Drawing.Point(112, 43);
			this.cmbPapaerSize.MaxLength = 255;
			this.cmbPapaerSize.Name = "cmbPapaerSize";
			this.cmbPapaerSize.Size = new System.Drawing.Size(112, 20);
			this.cmbPapaerSize.TabIndex = 4;
			// 
			// txtPrinter
			// 
			this.txtPrinter.Location = new System.Drawing.Point(112, 17);
			this.txtPrinter.MaxLength = 255;
			this.txtPrinter.Name = "txtPrinter";
			this.txtPrinter.Size = new System.Drawing.Size(112, 19);
			this.txtPrinter.TabIndex = 1;
			this.txtPrinter.Text = "";
			this.txtPrinter.Leave += new System.EventHandler(this.txtPrinter_Leave);
			// 
			// lblPrintDriver
			// 
			this.lblPrintDriver.Location = new System.Drawing.Point(8, 22);
			this.lblPrintDriver.Name = "lblPrintDriver";
			this.lblPrintDriver.Size = new System.Drawing.Size(112, 16);
			this.lblPrintDriver.TabIndex = 0;
			this.lblPrintDriver.Text = "プリンタドライバ(&E)：";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 48);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 16);
			this.label6.TabIndex = 3;
			this.label6.Text = "用紙サイズ(&B)：";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkTwoPrint
			// 
			this.chkTwoPrint.Location = new System.Drawing.Point(16, 192);
			this.chkTwoPrint.Name = "chkTwoPrint";
			this.chkTwoPrint.Size = new System.Drawing.Size(156, 16);
			this.chkTwoPrint.TabIndex = 21;
			this.chkTwoPrint.Text = "2重印刷をチェックする(&F)";
			// 
			// chkServer
			// 
			this.chkServer.Location = new System.Drawing.Point(16, 16);
			this.chkServer.Name = "chkServer";
			this.chkServer.Size = new System.Drawing.Size(168, 16);
			this.chkServer.TabIndex = 0;
			this.chkServer.Text = "サーバ設定を有効にする(&L)";
			this.chkServer.CheckedChanged += new System.EventHandler(this.chkServer_CheckedChanged);
			// 
			// grpOnePage
			// 
			this.grpOnePage.Controls.Add(this.rdbPage1);
			this.grpOnePage.Controls.Add(this.rdbPage2);
			this.grpOnePage.Controls.Add(this.rdbPage4);
			this.grpOnePage.Controls.Add(this.rdbPage8);
			this.grpOnePage.Location = new System.Drawing.Point(272, 16);
			this.grpOnePage.Name = "grpOnePage";
			this.grpOnePage.Size = new System.Drawing.Size(176, 72);
			this.grpOnePage.TabIndex = 5;
			this.grpOnePage.TabStop = false;
			this.grpOnePage.Text = "1枚のページ数";
			// 
			// rdbPage1
			// 
			this.rdbPage1.Checked = true;
			this.rdbPage1.Location = new System.Drawing.Point(8, 24);
			this.rdbPage1.Name = "rdbPage1";
			this.rdbPage1.Size = new System.Drawing.Size(80, 16);
			this.rdbPage1.TabIndex = 6;
			this.rdbPage1.TabStop = true;
			this.rdbPage1.Text = "(&1)ページ";
			this.rdbPage1.CheckedChanged += new System.EventHandler(this.rdbPage1_CheckedChanged);
			// 
			// rdbPage2
			// 
			this.rdbPage2.Location = new System.Drawing.Point(88, 24);
			this.rdbPage2.Name = "rdbPage2";
			this.rdbPage2.Size = new System.Drawing.Size(80, 16);
			this.rdbPage2.TabIndex = 7;
			this.rdbPage2.Text = "(&2)ページ";
			this.rdbPage2.CheckedChanged += new System.EventHandler(this.rdbPage2_CheckedChanged);
			// 
			// rdbPage4
			// 
			this.rdbPage4.Location = new System.Drawing.Point(8, 48);
			this.rdbPage4.Name = "rdbPage4";
			this.rdbPage4.Size = new System.Drawing.Size(80, 16);
			this.rdbPage4.TabIndex = 8;
			this.rdbPage4.Text = "(&4)ページ";
			// 
			// rdbPage8
			// 
			this.rdbPage8.Location = new System.Drawing.Point(88, 48);
			this.rdbPage8.Name = "rdbPage8";
			this.rdbPage8.Size = new System.Drawing.Size(80, 16);
			this.rdbPage8.TabIndex = 9;
			this.rdbPage8.Text = "(&8)ページ";
			// 
			// grpCut
			// 
			this.grpCut.Controls.Add(this.rdbPno);
			this.grpCut.Controls.Add(this.rdbPc);
			this.grpCut.Controls.Add(this.rdbPr);
			this.grpCut.Controls.Add(this.rdbPcr);
			this.grpCut.Location = new System.Drawing.Point(272, 144);
			this.grpCut.Name = "grpCut";
			this.grpCut.Size = new System.Drawing.Size(176, 72);
			this.grpCut.TabIndex = 16;
			this.grpCut.TabStop = false;
			this.grpCut.Text = "ページ区切り";
			// 
			// rdbPno
			// 
			this.rdbPno.Location = new System.Drawing.Point(88, 48);
			this.rdbPno.Name = "rdbPno";
			this.rdbPno.Size = new System.Drawing.Size(72, 16);
			this.rdbPno.TabIndex = 20;
			this.rdbPno.Text = "なし(&N)";
			// 
			// rdbPc
			// 
			this.rdbPc.Location = new System.Drawing.Point(88, 24);
			this.rdbPc.Name = "rdbPc";
			this.rdbPc.Size = new System.Drawing.Size(80, 16);
			this.rdbPc.TabIndex = 18;
			this.rdbPc.Text = "縦(&V)";
			// 
			// rdbPr
			// 
			this.rdbPr.Location = new System.Drawing.Point(8, 48);
			this.rdbPr.Name = "rdbPr";
			this.rdbPr.Size = new System.Drawing.Size(80, 16);
			this.rdbPr.TabIndex = 19;
			this.rdbPr.Text = "横(&H)";
			// 
			// rdbPcr
			// 
			this.rdbPcr.Checked = true;
			this.rdbPcr.Location = new System.Drawing.Point(8, 24);
			this.rdbPcr.Name = "rdbPcr";
			this.rdbPcr.Size = new System.Drawing.Size(80, 16);
			this.rdbPcr.TabIndex = 17;
			this.rdbPcr.TabStop = true;
			this.rdbPcr.Text = "縦横(&X)";
			// 
			// grpPageUnit
			// 
			this.grpPageUnit.Controls.Add(this.nudNum);
			this.grpPageUnit.Controls.Add(this.lblNum);
			this.grpPageUnit.Controls.Add(this.chkUnit);
			this.grpPageUnit.Location = new System.Drawing.Point(8, 120);
			this.grpPageUnit.Name = "grpPageUnit";
			this.grpPageUnit.Size = new System.Drawing.Size(256, 64);
			this.grpPageUnit.TabIndex = 13;
			this.grpPageUnit.TabStop = false;
			this.grpPageUnit.Text = "印刷ページ部数";
			// 
			// nudNum
			// 
			this.nudNum.Location = new System.Drawing.Point(88, 32);
			this.nudNum.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudNum.Name = "nudNum";
			this.nudNum.Size = new System.Drawing.Size(48, 19);
			this.nudNum.TabIndex = 14;
			this.nudNum.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.nudNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudNum_KeyPress);
			this.nudNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudNum_KeyUp);
			this.nudNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudNum_KeyDown);
			// 
			// lblNum
			// 
			this.lblNum.Location = new System.Drawing.Point(24, 32);
			this.lblNum.Name = "lblNum";
			this.lblNum.Size = new System.Drawing.Size(56, 16);
			this.lblNum.TabIndex = 6;
			this.lblNum.Text = "部数(&O)：";
			// 
			// chkUnit
			// 
			this.chkUnit.Enabled = false;
			this.chkUnit.Location = new System.Drawing.Point(152, 24);
			this.chkUnit.Name = "chkUnit";
			this.chkUnit.Size = new System.Drawing.Size(72, 16);
			this.chkUnit.TabIndex = 15;
			this.chkUnit.Text = "部数単位で印刷(&P)";
			this.chkUnit.Visible = false;
			// 
			// grpRyout
			// 
			this.grpRyout.Controls.Add(this.rdbRow);
			this.grpRyout.Controls.Add(this.rdbCol);
			this.grpRyout.Location = new System.Drawing.Point(272, 96);
			this.grpRyout.Name = "grpRyout";
			this.grpRyout.Size = new System.Drawing.Size(176, 40);
			this.grpRyout.TabIndex = 10;
			this.grpRyout.TabStop = false;
			this.grpRyout.Text = "レイアウト方向";
			// 
			// rdbRow
			// 
			this.rdbRow.Location = new System.Drawing.Point(88, 16);
			this.rdbRow.Name = "rdbRow";
			this.rdbRow.Size = new System.Drawing.Size(80, 16);
			this.rdbRow.TabIndex = 12;
			this.rdbRow.Text = "横方向(&Y)";
			// 
			// rdbCol
			// 
			this.rdbCol.Checked = true;
			this.rdbCol.Location = new System.Drawing.Point(8, 16);
			this.rdbCol.Name = "rdbCol";
			this.rdbCol.Size = new System.Drawing.Size(80, 16);
			this.rdbCol.TabIndex = 11;
			this.rdbCol.TabStop = true;
			this.rdbCol.Text = "縦方向(&T)";
			// 
			// chkRyoutSet
			// 
			this.chkRyoutSet.Location = new System.Drawing.Point(16, 216);
			this.chkRyoutSet.Name = "chkRyoutSet";
			this.chkRyoutSet.Size = new System.Drawing.Size(184, 16);
			this.chkRyoutSet.TabIndex = 72;
			this.chkRyoutSet.Text = "強制設定の解除を許可する(&Z)";
			this.chkRyoutSet.CheckedChanged += new System.EventHandler(this.chkRyoutSet_CheckedChanged);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(8, 472);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(304, 32);
			this.lblStatus.TabIndex = 86;
			// 
			// FrmLimitSet
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(498, 503);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.tabLimit);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLimitSet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "印刷制限";
			this.Load += new System.EventHandler(this.FrmLimitSet_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdUserInfo)).EndInit();
			this.tabLimit.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox12.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.grpResetDate.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudBlackWhite)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColor)).EndInit();
			this.grpGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudblackwhiteGp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudColorGp)).EndInit();
			this.tabPageStamp.ResumeLayout(false);
			this.grpStamp.ResumeLayout(false);
			this.grpHead.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudFilePage)).EndInit();
			this.TabPage4.ResumeLayout(false);
			this.grpAllowPrint.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdPrinter)).EndInit();
			this.grpLayout.ResumeLayout(false);
			this.grpPrinter.ResumeLayout(false);
			this.grpOnePage.ResumeLayout(false);
			this.grpCut.ResumeLayout(false);
			this.grpPageUnit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
			this.grpRyout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
