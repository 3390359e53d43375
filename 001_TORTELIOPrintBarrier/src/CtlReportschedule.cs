/*
 * Provides a Windows Forms user control for editing report schedules stored over ODBC in the
 * T_ReportSchedule and T_ReportSchedule_Mail tables. Each schedule pairs a frequency and an hour
 * with SMTP sender details, one report rule and a list of recipient addresses. Loading is deferred
 * to timLoad_Tick, which builds the two in-memory tables, reads the rule names and the global
 * enable flag, fills the time and weekday choices and lists the stored schedules. Selecting a grid
 * row copies that schedule into the editing fields through ScheduleReCalled, and the save and
 * delete buttons write the fields back inside a CAccessDB transaction and then rebind the grid.
 * Edits set bChanged, and IsClosable uses that flag with the save button's state to offer a final
 * save when the host closes the control.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Data.Odbc;				//データベース操作
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using System.Text.RegularExpressions ;

	// ---------------------------------------------
	// System
	// ---------------------------------------------
	using System.ComponentModel;
	using System.Drawing;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// CtlReportschedule の概要の説明です。
	/// </summary>
	public class CtlReportschedule : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Caption for every message box shown by this control, read once from resources in the
		/// constructor.
		/// </summary>
		private string strTitle;
		/// <summary>
		/// Dirty flag: set by the edit handlers and cleared after a load, save or delete;
		/// IsClosable offers a save only while it is true and btnSchAdd is enabled.
		/// </summary>
		private bool bChanged = false;
		/// <summary>
		/// Display rows for grdSchedule: column 0 is the name and column 1 a sentence built in
		/// BindDataGrid. Its row order matches ds.Tables[0], which ScheduleReCalled depends on when
		/// it indexes ds by the grid's current row.
		/// </summary>
		private	DataTable		dtSchedule;
		/// <summary>
		/// Recipient addresses of the schedule being edited, in one string column "mail"; created
		/// in timLoad_Tick and written to T_ReportSchedule_Mail on save.
		/// </summary>
		private	DataTable		dtMailAddress;
		/// <summary>
		/// Holds the raw T_ReportSchedule rows from the last BindDataGrid, so ScheduleReCalled can
		/// read columns that the grid does not show.
		/// </summary>
		private	DataSet			ds;								//Scedulenameを受ける

			//追加或いは削除の場合
		private int nAddDeleFlag = 0;

		private System.Windows.Forms.CheckBox chkScheduleSet;
		private System.Windows.Forms.GroupBox grbSch;
		private System.Windows.Forms.GroupBox grbSchedule;
		private System.Windows.Forms.GroupBox grbMail;

		private System.Windows.Forms.Label lblmail1;
		private System.Windows.Forms.Label lblmail2;
		private System.Windows.Forms.Label lblmail3;

		private System.Windows.Forms.GroupBox grbMailAddSet;
		private System.Windows.Forms.TextBox txtSMTP;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.TextBox txtMailAddFrom;
		private System.Windows.Forms.Label lblMailAddress;
		private System.Windows.Forms.TextBox txtMailAddTo;
		private System.Windows.Forms.Button btnAddressAdd;

		private System.Windows.Forms.Button btnAddressDel;
		private System.Windows.Forms.TextBox txtSchedule;
		private System.Windows.Forms.Label lblSchedule;
		private System.Windows.Forms.Button btnSchDel;
		private System.Windows.Forms.Button btnSchAdd;
		private System.Windows.Forms.GroupBox grpDayTime;
		private System.Windows.Forms.Label lblWeek;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblDay;
		private System.Windows.Forms.NumericUpDown nudDay;
		private System.Windows.Forms.ComboBox cmbTime;
		private System.Windows.Forms.ComboBox cmbWeekDay;
		private System.Windows.Forms.GroupBox grpSequence;
		private System.Windows.Forms.RadioButton rdoMonth;
		private System.Windows.Forms.RadioButton rdoWeek;
		private System.Windows.Forms.RadioButton rdoDay;
		private System.Windows.Forms.DataGrid grdSchedule;
		private System.Windows.Forms.DataGrid grdMailAddress;
		private System.Windows.Forms.GroupBox grpReportRule;
		private System.Windows.Forms.Button btnMinus;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListBox lstDstRule;
		private System.Windows.Forms.ListBox lstSrcRule;
		private DataGridLabelColumn colSchName;
		private DataGridLabelColumn colSchContent;
		private System.Windows.Forms.GroupBox grbSchAdd;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyleMail;
		private System.Windows.Forms.DataGridTableStyle GridColumnStyle;
		private System.Windows.Forms.Timer timLoad;
		private System.Windows.Forms.Timer timCheck;
		private System.ComponentModel.IContainer components;

		public CtlReportschedule()
		{
			InitializeComponent();
			strTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
			// Hooks the text part of nudDay as well as its ValueChanged event, so typing in the
			// day box marks the form changed.
			TextBox txt = (TextBox)nudDay.Controls[1];
			txt.TextChanged += new System.EventHandler(this.txtDay_TextChanged);
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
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

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkScheduleSet = new System.Windows.Forms.CheckBox();
			this.grbSch = new System.Windows.Forms.GroupBox();
			this.grpReportRule = new System.Windows.Forms.GroupBox();
			this.btnMinus = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lstDstRule = new System.Windows.Forms.ListBox();
			this.lstSrcRule = new System.Windows.Forms.ListBox();
			this.grbSchedule = new System.Windows.Forms.GroupBox();
			this.grpDayTime = new System.Windows.Forms.GroupBox();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblWeek = new System.Windows.Forms.Label();
			this.lblDay = new System.Windows.Forms.Label();
			this.cmbTime = new System.Windows.Forms.ComboBox();
			this.nudDay = new System.Windows.Forms.NumericUpDown();
			this.cmbWeekDay = new System.Windows.Forms.ComboBox();
			this.grpSequence = new System.Windows.Forms.GroupBox();
			this.rdoMonth = new System.Windows.Forms.RadioButton();
			this.rdoWeek = new System.Windows.Forms.RadioButton();
			this.rdoDay = new System.Windows.Forms.RadioButton();
			this.grbMail = new System.Windows.Forms.GroupBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.grbMailAddSet = new System.Windows.Forms.GroupBox();
			this.grdMailAddress = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyleMail = new System.Windows.Forms.DataGridTableStyle();
			this.btnAddressDel = new System.Windows.Forms.Button();
			this.btnAddressAdd = new System.Windows.Forms.Button();
			this.txtMailAddTo = new System.Windows.Forms.TextBox();
			this.lblMailAddress = new System.Windows.Forms.Label();
			this.txtMailAddFrom = new System.Windows.Forms.TextBox();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.txtSMTP = new System.Windows.Forms.TextBox();
			this.lblmail3 = new System.Windows.Forms.Label();
			this.lblmail2 = new System.Windows.Forms.Label();
			this.lblmail1 = new System.Windows.Forms.Label();
			this.grbSchAdd = new System.Windows.Forms.GroupBox();
			this.grdSchedule = new System.Windows.Forms.DataGrid();
			this.GridColumnStyle = new System.Windows.Forms.DataGridTableStyle();
			this.btnSchDel = new System.Windows.Forms.Button();
			this.btnSchAdd = new System.Windows.Forms.Button();
			this.txtSchedule = new System.Windows.Forms.TextBox();
			this.lblSchedule = new System.Windows.Forms.Label();
			this.timLoad = new System.Windows.Forms.Timer(this.components);
			this.colSchName = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.colSchContent = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.timCheck = new System.Windows.Forms.Timer(this.components);
			this.grbSch.SuspendLayout();
			this.grpReportRule.SuspendLayout();
			this.grbSchedule.SuspendLayout();
			this.grpDayTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
			this.grpSequence.SuspendLayout();
			this.grbMail.SuspendLayout();
			this.grbMailAddSet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdMailAddress)).BeginInit();
			this.grbSchAdd.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdSchedule)).BeginInit();
			this.SuspendLayout();
			// 
			// chkScheduleSet
			// 
			this.chkScheduleSet.Location = new System.Drawing.Point(8, 16);
			this.chkScheduleSet.Name = "chkScheduleSet";
			this.chkScheduleSet.Size = new System.Drawing.Size(176, 24);
			this.chkScheduleSet.TabIndex = 0;
			this.chkScheduleSet.Text = "スケジュール有效設定(&C)";
			this.chkScheduleSet.CheckedChanged += new System.EventHandler(this.chkScheduleSet_CheckedChanged);
			// 
			// grbSch
			// 
			this.grbSch.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grbSch.Controls.Add(this.grpReportRule);
			this.grbSch.Controls.Add(this.grbSchedule);
			this.grbSch.Controls.Add(this.chkScheduleSet);
			this.grbSch.Location = new System.Drawing.Point(0, -4);
			this.grbSch.Name = "grbSch";
			this.grbSch.Size = new System.Drawing.Size(744, 200);
			this.grbSch.TabIndex = 0;
			this.grbSch.TabStop = false;
			// 
			// grpReportRule
			// 
			this.grpReportRule.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grpReportRule.Controls.Add(this.btnMinus);
			this.grpReportRule.Controls.Add(this.btnAdd);
			this.grpReportRule.Controls.Add(this.lstDstRule);
			this.grpReportRule.Controls.Add(this.lstSrcRule);
			this.grpReportRule.Location = new System.Drawing.Point(392, 40);
			this.grpReportRule.Name = "grpReportRule";
			this.grpReportRule.Size = new System.Drawing.Size(344, 152);
			this.grpReportRule.TabIndex = 2;
			this.grpReportRule.TabStop = false;
			this.grpReportRule.Text = "レポートルール選択";
			// 
			// btnMinus
			// 
			this.btnMinus.Enabled = false;
			this.btnMinus.Location = new System.Drawing.Point(176, 64);
			this.btnMinus.Name = "btnMinus";
			this.btnMinus.Size = new System.Drawing.Size(64, 23);
			this.btnMinus.TabIndex = 2;
			this.btnMinus.Text = "削除(&R)";
			this.btnMinus.Click += new System.EventHandler(this.btnMinus_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new System.Drawing.Point(176, 32);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(64, 23);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "追加(&A)";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lstDstRule
			// 
			this.lstDstRule.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lstDstRule.HorizontalScrollbar = true;
			this.lstDstRule.ItemHeight = 12;
			this.lstDstRule.Location = new System.Drawing.Point(248, 16);
			this.lstDstRule.Name = "lstDstRule";
			this.lstDstRule.Size = new System.Drawing.Size(88, 124);
			this.lstDstRule.TabIndex = 3;
			// 
			// lstSrcRule
			// 
			this.lstSrcRule.HorizontalScrollbar = true;
			this.lstSrcRule.ItemHeight = 12;
			this.lstSrcRule.Location = new System.Drawing.Point(8, 16);
			this.lstSrcRule.Name = "lstSrcRule";
			this.lstSrcRule.Size = new System.Drawing.Size(160, 124);
			this.lstSrcRule.TabIndex = 0;
			this.lstSrcRule.SelectedIndexChanged += new System.EventHandler(this.lstSrcRule_SelectedIndexChanged);
			this.lstSrcRule.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstSrcRule_MouseDown);
			// 
			// grbSchedule
			// 
			this.grbSchedule.Controls.Add(this.grpDayTime);
			this.grbSchedule.Controls.Add(this.grpSequence);
			this.grbSchedule.Location = new System.Drawing.Point(8, 40);
			this.grbSchedule.Name = "grbSchedule";
			this.grbSchedule.Size = new System.Drawing.Size(376, 152);
			this.grbSchedule.TabIndex = 1;
			this.grbSchedule.TabStop = false;
			this.grbSchedule.Text = "スケジュール";
			// 
			// grpDayTime
			// 
			this.grpDayTime.Controls.Add(this.lblTime);
			this.grpDayTime.Controls.Add(this.lblWeek);
			this.grpDayTime.Controls.Add(this.lblDay);
			this.grpDayTime.Controls.Add(this.cmbTime);
			this.grpDayTime.Controls.Add(this.nudDay);
			this.grpDayTime.Controls.Add(this.cmbWeekDay);
			this.grpDayTime.Location = new System.Drawing.Point(144, 16);
			this.grpDayTime.Name = "grpDayTime";
			this.grpDayTime.Size = new System.Drawing.Size(132, 128);
			this.grpDayTime.TabIndex = 5;
			this.grpDayTime.TabStop = false;
			this.grpDayTime.Text = "タイミング";
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.Location = new System.Drawing.Point(8, 55);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(50, 15);
			this.lblTime.TabIndex = 4;
			this.lblTime.Text = "時刻(&T)：";
			// 
			// lblWeek
			// 
			this.lblWeek.AutoSize = true;
			this.lblWeek.Location = new System.Drawing.Point(20, 24);
			this.lblWeek.Name = "lblWeek";
			this.lblWeek.Size = new System.Drawing.Size(38, 15);
			this.lblWeek.TabIndex = 2;
			this.lblWeek.Text = "毎(&R)：";
			this.lblWeek.Visible = false;
			// 
			// lblDay
			// 
			this.lblDay.AutoSize = true;
			this.lblDay.Location = new System.Drawing.Point(20, 24);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(39, 15);
			this.lblDay.TabIndex = 0;
			this.lblDay.Text = "日(&C)：";
			// 
			// cmbTime
			// 
			this.cmbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTime.Location = new System.Drawing.Point(60, 52);
			this.cmbTime.Name = "cmbTime";
			this.cmbTime.Size = new System.Drawing.Size(64, 20);
			this.cmbTime.TabIndex = 5;
			this.cmbTime.SelectedIndexChanged += new System.EventHandler(this.cmbTime_SelectedIndexChanged);
			// 
			// nudDay
			// 
			this.nudDay.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudDay.Location = new System.Drawing.Point(60, 20);
			this.nudDay.Maximum = new System.Decimal(new int[] {
																   28,
																   0,
																   0,
																   0});
			this.nudDay.Minimum = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.nudDay.Name = "nudDay";
			this.nudDay.Size = new System.Drawing.Size(64, 19);
			this.nudDay.TabIndex = 1;
			this.nudDay.Value = new System.Decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.nudDay.ValueChanged += new System.EventHandler(this.nudDay_ValueChanged);
			// 
			// cmbWeekDay
			// 
			this.cmbWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWeekDay.Location = new System.Drawing.Point(60, 20);
			this.cmbWeekDay.Name = "cmbWeekDay";
			this.cmbWeekDay.Size = new System.Drawing.Size(64, 20);
			this.cmbWeekDay.TabIndex = 3;
			this.cmbWeekDay.SelectedIndexChanged += new System.EventHandler(this.cmbWeekDay_SelectedIndexChanged);
			// 
			// grpSequence
			// 
			this.grpSequence.Controls.Add(this.rdoMonth);
			this.grpSequence.Controls.Add(this.rdoWeek);
			this.grpSequence.Controls.Add(this.rdoDay);
			this.grpSequence.Location = new System.Drawing.Point(8, 16);
			this.grpSequence.Name = "grpSequence";
			this.grpSequence.Size = new System.Drawing.Size(132, 128);
			this.grpSequence.TabIndex = 4;
			this.grpSequence.TabStop = false;
			this.grpSequence.Text = "頻度";
			// 
			// rdoMonth
			// 
			this.rdoMonth.Location = new System.Drawing.Point(4, 83);
			this.rdoMonth.Name = "rdoMonth";
			this.rdoMonth.Size = new System.Drawing.Size(120, 24);
			this.rdoMonth.TabIndex = 2;
			this.rdoMonth.Text = "一ヶ月に一回(&B)";
			this.rdoMonth.CheckedChanged += new System.EventHandler(this.rdoMonth_CheckedChanged);
			// 
			// rdoWeek
			// 
			this.rdoWeek.Checked = true;
			this.rdoWeek.Location = new System.Drawing.Point(4, 50);
			this.rdoWeek.Name = "rdoWeek";
			this.rdoWeek.Size = new System.Drawing.Size(116, 24);
			this.rdoWeek.TabIndex = 1;
			this.rdoWeek.TabStop = true;
			this.rdoWeek.Text = "一週に一回(&W)";
			this.rdoWeek.CheckedChanged += new System.EventHandler(this.rdoWeek_CheckedChanged);
			// 
			// rdoDay
			// 
			this.rdoDay.Location = new System.Drawing.Point(4, 17);
			this.rdoDay.Name = "rdoDay";
			this.rdoDay.Size = new System.Drawing.Size(120, 24);
			this.rdoDay.TabIndex = 0;
			this.rdoDay.Text = "一日に一回(&D)";
			this.rdoDay.CheckedChanged += new System.EventHandler(this.rdoDay_CheckedChanged);
			// 
			// grbMail
			// 
			this.grbMail.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.grbMail.Controls.Add(this.txtPassword);
			this.grbMail.Controls.Add(this.label1);
			this.grbMail.Controls.Add(this.grbMailAddSet);
			this.grbMail.Controls.Add(this.txtMailAddFrom);
			this.grbMail.Controls.Add(this.txtPort);
			this.grbMail.Controls.Add(this.txtSMTP);
			this.grbMail.Controls.Add(this.lblmail3);
			this.grbMail.Controls.Add(this.lblmail2);
			this.grbMail.Controls.Add(this.lblmail1);
			this.grbMail.Location = new System.Drawing.Point(0, 208);
			this.grbMail.Name = "grbMail";
			this.grbMail.Size = new System.Drawing.Size(384, 416);
			this.grbMail.TabIndex = 1;
			this.grbMail.TabStop = false;
			this.grbMail.Text = "メール設定";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(216, 88);
			this.txtPassword.MaxLength = 60;
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(160, 19);
			this.txtPassword.TabIndex = 7;
			this.txtPassword.Text = "";
			this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(200, 23);
			this.label1.TabIndex = 6;
			this.label1.Text = "送信元に使用するメールパスワード(&E)：";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grbMailAddSet
			// 
			this.grbMailAddSet.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.grbMailAddSet.Controls.Add(this.grdMailAddress);
			this.grbMailAddSet.Controls.Add(this.btnAddressDel);
			this.grbMailAddSet.Controls.Add(this.btnAddressAdd);
			this.grbMailAddSet.Controls.Add(this.txtMailAddTo);
			this.grbMailAddSet.Controls.Add(this.lblMailAddress);
			this.grbMailAddSet.Location = new System.Drawing.Point(8, 112);
			this.grbMailAddSet.Name = "grbMailAddSet";
			this.grbMailAddSet.Size = new System.Drawing.Size(368, 296);
			this.grbMailAddSet.TabIndex = 8;
			this.grbMailAddSet.TabStop = false;
			this.grbMailAddSet.Text = "送信先にメールアドレス設定(&M)";
			// 
			// grdMailAddress
			// 
			this.grdMailAddress.AllowSorting = false;
			this.grdMailAddress.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grdMailAddress.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdMailAddress.CaptionVisible = false;
			this.grdMailAddress.DataMember = "";
			this.grdMailAddress.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdMailAddress.Location = new System.Drawing.Point(8, 48);
			this.grdMailAddress.Name = "grdMailAddress";
			this.grdMailAddress.PreferredColumnWidth = 348;
			this.grdMailAddress.ReadOnly = true;
			this.grdMailAddress.RowHeadersVisible = false;
			this.grdMailAddress.Size = new System.Drawing.Size(352, 240);
			this.grdMailAddress.TabIndex = 9;
			this.grdMailAddress.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									   this.dataGridTableStyleMail});
			this.grdMailAddress.Click += new System.EventHandler(this.grdMailAddress_Click);
			this.grdMailAddress.CurrentCellChanged += new System.EventHandler(this.grdMailAddress_CurrentCellChanged);
			this.grdMailAddress.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdMailAddress_MouseUp);
			// 
			// dataGridTableStyleMail
			// 
			this.dataGridTableStyleMail.AllowSorting = false;
			this.dataGridTableStyleMail.DataGrid = this.grdMailAddress;
			this.dataGridTableStyleMail.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridTableStyleMail.MappingName = "";
			this.dataGridTableStyleMail.RowHeadersVisible = false;
			// 
			// btnAddressDel
			// 
			this.btnAddressDel.Enabled = false;
			this.btnAddressDel.Location = new System.Drawing.Point(285, 16);
			this.btnAddressDel.Name = "btnAddressDel";
			this.btnAddressDel.TabIndex = 3;
			this.btnAddressDel.Text = "削除(&Q)";
			this.btnAddressDel.Click += new System.EventHandler(this.btnAddressDel_Click);
			// 
			// btnAddressAdd
			// 
			this.btnAddressAdd.Enabled = false;
			this.btnAddressAdd.Location = new System.Drawing.Point(206, 16);
			this.btnAddressAdd.Name = "btnAddressAdd";
			this.btnAddressAdd.TabIndex = 2;
			this.btnAddressAdd.Text = "追加(&O)";
			this.btnAddressAdd.Click += new System.EventHandler(this.btnAddressAdd_Click);
			// 
			// txtMailAddTo
			// 
			this.txtMailAddTo.Location = new System.Drawing.Point(104, 16);
			this.txtMailAddTo.Name = "txtMailAddTo";
			this.txtMailAddTo.Size = new System.Drawing.Size(96, 19);
			this.txtMailAddTo.TabIndex = 1;
			this.txtMailAddTo.Text = "";
			this.txtMailAddTo.TextChanged += new System.EventHandler(this.txtMailAddTo_TextChanged);
			// 
			// lblMailAddress
			// 
			this.lblMailAddress.Location = new System.Drawing.Point(8, 16);
			this.lblMailAddress.Name = "lblMailAddress";
			this.lblMailAddress.Size = new System.Drawing.Size(96, 23);
			this.lblMailAddress.TabIndex = 0;
			this.lblMailAddress.Text = "メールアドレス(&X)：";
			this.lblMailAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMailAddFrom
			// 
			this.txtMailAddFrom.Location = new System.Drawing.Point(216, 64);
			this.txtMailAddFrom.MaxLength = 60;
			this.txtMailAddFrom.Name = "txtMailAddFrom";
			this.txtMailAddFrom.Size = new System.Drawing.Size(160, 19);
			this.txtMailAddFrom.TabIndex = 5;
			this.txtMailAddFrom.Text = "";
			this.txtMailAddFrom.TextChanged += new System.EventHandler(this.txtMailAddFrom_TextChanged);
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(216, 40);
			this.txtPort.MaxLength = 60;
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(160, 19);
			this.txtPort.TabIndex = 3;
			this.txtPort.Text = "";
			this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
			this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPort_KeyPress);
			// 
			// txtSMTP
			// 
			this.txtSMTP.Location = new System.Drawing.Point(216, 16);
			this.txtSMTP.MaxLength = 60;
			this.txtSMTP.Name = "txtSMTP";
			this.txtSMTP.Size = new System.Drawing.Size(160, 19);
			this.txtSMTP.TabIndex = 1;
			this.txtSMTP.Text = "";
			this.txtSMTP.TextChanged += new System.EventHandler(this.txtSMTP_TextChanged);
			// 
			// lblmail3
			// 
			this.lblmail3.Location = new System.Drawing.Point(8, 64);
			this.lblmail3.Name = "lblmail3";
			this.lblmail3.Size = new System.Drawing.Size(200, 23);
			this.lblmail3.TabIndex = 4;
			this.lblmail3.Text = "送信元に使用するメールアドレス(&F)：";
			this.lblmail3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblmail2
			// 
			this.lblmail2.Location = new System.Drawing.Point(8, 40);
			this.lblmail2.Name = "lblmail2";
			this.lblmail2.Size = new System.Drawing.Size(200, 23);
			this.lblmail2.TabIndex = 2;
			this.lblmail2.Text = "ポート番号(&P)：";
			this.lblmail2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblmail1
			// 
			this.lblmail1.Location = new System.Drawing.Point(8, 16);
			this.lblmail1.Name = "lblmail1";
			this.lblmail1.Size = new System.Drawing.Size(200, 23);
			this.lblmail1.TabIndex = 0;
			this.lblmail1.Text = "送信メール(&SMTP)：";
			this.lblmail1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grbSchAdd
			// 
			this.grbSchAdd.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grbSchAdd.Controls.Add(this.grdSchedule);
			this.grbSchAdd.Controls.Add(this.btnSchDel);
			this.grbSchAdd.Controls.Add(this.btnSchAdd);
			this.grbSchAdd.Controls.Add(this.txtSchedule);
			this.grbSchAdd.Controls.Add(this.lblSchedule);
			this.grbSchAdd.Location = new System.Drawing.Point(392, 208);
			this.grbSchAdd.Name = "grbSchAdd";
			this.grbSchAdd.Size = new System.Drawing.Size(352, 416);
			this.grbSchAdd.TabIndex = 2;
			this.grbSchAdd.TabStop = false;
			this.grbSchAdd.Text = "スケジュール追加";
			// 
			// grdSchedule
			// 
			this.grdSchedule.AllowSorting = false;
			this.grdSchedule.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grdSchedule.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdSchedule.CaptionVisible = false;
			this.grdSchedule.DataMember = "";
			this.grdSchedule.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdSchedule.Location = new System.Drawing.Point(8, 48);
			this.grdSchedule.Name = "grdSchedule";
			this.grdSchedule.PreferredColumnWidth = 150;
			this.grdSchedule.ReadOnly = true;
			this.grdSchedule.RowHeaderWidth = 200;
			this.grdSchedule.RowHeadersVisible = false;
			this.grdSchedule.Size = new System.Drawing.Size(336, 352);
			this.grdSchedule.TabIndex = 8;
			this.grdSchedule.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									this.GridColumnStyle});
			this.grdSchedule.CurrentCellChanged += new System.EventHandler(this.grdSchedule_CurrentCellChanged);
			this.grdSchedule.Click += new System.EventHandler(this.grdSchedule_Click);
			this.grdSchedule.SizeChanged += new System.EventHandler(this.grdSchedule_SizeChanged);
			this.grdSchedule.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdSchedule_MouseUp);
			// 
			// GridColumnStyle
			// 
			this.GridColumnStyle.AllowSorting = false;
			this.GridColumnStyle.DataGrid = this.grdSchedule;
			this.GridColumnStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.GridColumnStyle.MappingName = "";
			this.GridColumnStyle.RowHeadersVisible = false;
			// 
			// btnSchDel
			// 
			this.btnSchDel.Enabled = false;
			this.btnSchDel.Location = new System.Drawing.Point(272, 16);
			this.btnSchDel.Name = "btnSchDel";
			this.btnSchDel.TabIndex = 7;
			this.btnSchDel.Text = "削除(&K)";
			this.btnSchDel.Click += new System.EventHandler(this.btnSchDel_Click);
			// 
			// btnSchAdd
			// 
			this.btnSchAdd.Enabled = false;
			this.btnSchAdd.Location = new System.Drawing.Point(192, 16);
			this.btnSchAdd.Name = "btnSchAdd";
			this.btnSchAdd.TabIndex = 6;
			this.btnSchAdd.Text = "追加(&I)";
			this.btnSchAdd.Click += new System.EventHandler(this.btnSchAdd_Click);
			// 
			// txtSchedule
			// 
			this.txtSchedule.Location = new System.Drawing.Point(104, 16);
			this.txtSchedule.MaxLength = 60;
			this.txtSchedule.Name = "txtSchedule";
			this.txtSchedule.Size = new System.Drawing.Size(80, 19);
			this.txtSchedule.TabIndex = 5;
			this.txtSchedule.Text = "";
			this.txtSchedule.TextChanged += new System.EventHandler(this.txtSchedule_TextChanged);
			// 
			// lblSchedule
			// 
			this.lblSchedule.Location = new System.Drawing.Point(8, 16);
			this.lblSchedule.Name = "lblSchedule";
			this.lblSchedule.Size = new System.Drawing.Size(96, 23);
			this.lblSchedule.TabIndex = 4;
			this.lblSchedule.Text = "スケジュール名(&N)：";
			this.lblSchedule.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// timLoad
			// 
			this.timLoad.Tick += new System.EventHandler(this.timLoad_Tick);
			// 
			// colSchName
			// 
			this.colSchName.Format = "";
			this.colSchName.FormatInfo = null;
			this.colSchName.HeaderText = "スケジュール名";
			this.colSchName.MappingName = "Schedule";
			this.colSchName.NullText = "";
			this.colSchName.ReadOnly = true;
			this.colSchName.Width = 130;
			// 
			// colSchContent
			// 
			this.colSchContent.Format = "";
			this.colSchContent.FormatInfo = null;
			this.colSchContent.HeaderText = "内容";
			this.colSchContent.MappingName = "Content";
			this.colSchContent.NullText = "";
			this.colSchContent.ReadOnly = true;
			this.colSchContent.Width = 232;
			// 
			// timCheck
			// 
			this.timCheck.Tick += new System.EventHandler(this.timCheck_Tick);
			// 
			// CtlReportschedule
			// 
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(725, 450);
			this.Controls.Add(this.grbSchAdd);
			this.Controls.Add(this.grbMail);
			this.Controls.Add(this.grbSch);
			this.Name = "CtlReportschedule";
			this.Size = new System.Drawing.Size(744, 624);
			this.Load += new System.EventHandler(this.CtlReportschedule_Load);
			this.Resize += new System.EventHandler(this.CtlReportschedule_Resize);
			this.grbSch.ResumeLayout(false);
			this.grpReportRule.ResumeLayout(false);
			this.grbSchedule.ResumeLayout(false);
			this.grpDayTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
			this.grpSequence.ResumeLayout(false);
			this.grbMail.ResumeLayout(false);
			this.grbMailAddSet.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdMailAddress)).EndInit();
			this.grbSchAdd.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdSchedule)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region /* 菜单上按钮状态 */
		/// <summary>
		/// Each radio button raises CheckedChanged both when it is checked and when it is cleared,
		/// so bChanged is set either way, but only the newly checked button adjusts the controls. A
		/// daily schedule needs neither a weekday nor a day of the month, so both pickers and their
		/// labels are hidden.
		/// </summary>
		private void rdoDay_CheckedChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			
			if (rdoDay.Checked)
			{
				nudDay.Visible = false;
				cmbWeekDay.Visible = false;
				lblDay.Visible = false;
				lblWeek.Visible = false;
			}
		}

		/// <summary>
		/// A weekly schedule shows the weekday list in the same spot that the day-of-month spin box
		/// occupies.
		/// </summary>
		private void rdoWeek_CheckedChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			
			if (rdoWeek.Checked)
			{
				nudDay.Visible = false;
				cmbWeekDay.Visible = true;
				lblDay.Visible = false;
				lblWeek.Visible = true;
			}
		}

		/// <summary>
		/// A monthly schedule shows nudDay, whose range of 1 to 28 limits the choice to a day that
		/// exists in every month.
		/// </summary>
		private void rdoMonth_CheckedChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			
			if (rdoMonth.Checked)
			{
				nudDay.Visible = true;
				lblDay.Visible = true;
				lblWeek.Visible = false;
				cmbWeekDay.Visible = false;
			}
		}

		#endregion //菜单上按钮状态

		#region /* 初始化该Control */
		/// <summary>
		/// Runs once the control is hosted. Data loading is left to timLoad_Tick, whose first tick
		/// comes after Load returns, so by then FindForm returns the FrmMain host that the loader
		/// casts to.
		/// </summary>
		private void CtlReportschedule_Load(object sender, System.EventArgs e)
		{
			// Column styles for the schedule grid are attached here and map to the Schedule and
			// Content columns of dtSchedule.
			grdSchedule.TableStyles[0].GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[]{this.colSchName,this.colSchContent});

			timLoad.Enabled=true;

			((FrmMain)this.FindForm()).SetRepEnable(false);

			//スケジュール設定
			if (rdoWeek.Checked)
			{
				// rdoWeek starts checked from the designer, so its CheckedChanged does not fire at
				// startup; these blocks apply the same visibility that the radio handlers would.
				nudDay.Visible = false;
				cmbWeekDay.Visible = true;
				lblDay.Visible = false;
				lblWeek.Visible = true;
			}
			if (rdoDay.Checked)
			{
				nudDay.Visible = false;
				cmbWeekDay.Visible = false;
				lblDay.Visible = false;
				lblWeek.Visible = false;
			}
			if (rdoMonth.Checked)
			{
				nudDay.Visible = true;
				lblDay.Visible = true;
				lblWeek.Visible = false;
				cmbWeekDay.Visible = false;
			}
		}


		/// <summary>
		/// Copies the selected source rule into lstDstRule. A schedule takes exactly one rule, so
		/// afterwards the add button is disabled and the remove button enabled. A selected source
		/// item is required, and lstSrcRule_SelectedIndexChanged checks for one before it enables
		/// the button.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			bChanged = true;
			
			//レポートルールが無い場合は何もしない
			if (lstSrcRule.Items.Count==0)
				return;
			//新規登録ルールへ追加
			lstDstRule.Items.Add(lstSrcRule.SelectedItem.ToString());

			btnAdd.Enabled = false;
			btnMinus.Enabled = true;

			lstDstRule.SetSelected(0,true);
			// After the first add, changes to the source selection no longer toggle btnAdd; from
			// then on btnMinus_Click and ReInit set it directly. Removing the handler a second
			// time has no effect.
			lstSrcRule.SelectedIndexChanged-=new System.EventHandler(lstSrcRule_SelectedIndexChanged);
			CheckbtSchAdd();
		}
		/// <summary>
		/// Removes the single chosen rule, re-enables adding when a source rule is still selected,
		/// and re-evaluates whether the schedule can be saved.
		/// </summary>
		private void btnMinus_Click(object sender, System.EventArgs e)
		{
			lstDstRule.Items.RemoveAt(0);
			btnAdd.Enabled = (lstSrcRule.SelectedIndex >= 0);
			btnMinus.Enabled = false;
			CheckbtSchAdd();
		}

		#endregion /* 初始化该Control */

		#region /* 初期表示・スケジュール保存 */
		//画面の初期設定：時刻と曜日の選択肢を作成
		private void DoInitBind()
		{
			//nudDayの入力欄を取得して入力桁数を制限
			TextBox txt = (TextBox)nudDay.GetChildAtPoint(new System.Drawing.Point(1,1));
			// The spin box's edit box is found by hit-testing its top-left corner; two digits are
			// enough for the range 1 to 28.
			if (txt!=null)
			{
				txt.MaxLength = 2;
			}

			cmbTime.Items.Clear();
			cmbTime.DisplayMember = "DisplayMember";
			cmbTime.ValueMember = "ValueMember";
			// Builds 24 hour entries so that the index equals the hour: index 7 shows "07:00" with
			// the value "7". Saving stores SelectedIndex as CollectTime, and ScheduleReCalled sets
			// SelectedIndex back from it.
			for (int i=0;i<24;i++)
			{
				string strTime = i.ToString().PadLeft(2, '0').ToString() + ":00";
				ListItem item = new ListItem(strTime,i.ToString());
				cmbTime.Items.Add(item);
			}
			// Index 23 is the 23:00 default, which ReInit and InitCtlColLogSch also use.
			cmbTime.SelectedIndex = 23;

			//曜日表示
			cmbWeekDay.Items.Clear();
			cmbWeekDay.DisplayMember = "DisplayMember";
			cmbWeekDay.ValueMember = "ValueMember";
			// Weekday entries run from Sunday to Saturday at indexes 0 to 6. CollectWeek stores
			// the index, and BindDataGrid reads the display text back by that index.
			ListItem item1 = new ListItem("日曜日" ,"0");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("月曜日" ,"1");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("火曜日" ,"2");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("水曜日" ,"3");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("木曜日" ,"4");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("金曜日" ,"5");
			cmbWeekDay.Items.Add(item1);
			item1 = new ListItem("土曜日" ,"6");
			cmbWeekDay.Items.Add(item1);
			cmbWeekDay.SelectedIndex = 0;

			//スケジュール単位を設定画面に初期
			rdoWeek.Checked = true;
		}

		//スケジュール設定保存
		private void btnSchAdd_Click(object sender, System.EventArgs e)
		{
			// Validates the editing fields, then inserts or updates one schedule with its
			// recipients in a single transaction and refreshes the grid. Nothing is written unless
			// exactly one rule is chosen, the three mail checks pass and the trimmed name fits the
			// byte limit. An empty name skips the database but still rebinds.
			bool blsxiugai;
			// The password is taken untrimmed, unlike the other mail fields.
			string strMailPwd = txtPassword.Text;
			//レポートルールを取得
			if (lstDstRule.Items.Count != 1)
				return;
			
			string strRptRule= lstDstRule.Items[0].ToString();
			if (strRptRule=="")
				return ;
			//メール送信情報をチェック
			string strAddfrom = txtMailAddFrom.Text.Trim();
			string strPort = txtPort.Text.Trim();
			string strSMTP = txtSMTP.Text.Trim();
			// The first failing check shows its own message box and gives focus to its field; the
			// later checks are not run.
			blsxiugai = this.SMTPCheck(strSMTP);
			if (blsxiugai == false)
			{
				txtSMTP.Focus();
				return;
			}
			blsxiugai = this.PortCheck(strPort);
			if (blsxiugai == false)
			{
				txtPort.Focus();
				return;
			}
			blsxiugai = this.MailCheck(strAddfrom);
			if (blsxiugai == false)
			{
				txtMailAddFrom.Focus();
				return;
			}
			//
			//レポートの頻度は表示フォームから取得
			string strCType="";
			// CollectType codes are 1 for daily, 2 for weekly and 3 for monthly; BindDataGrid and
			// ScheduleReCalled decode the same values.
			if (rdoDay.Checked)
			{
				strCType="1";
			}
			else if (rdoWeek.Checked)
			{
				strCType="2";
			}
			else if (rdoMonth.Checked)
			{
				strCType="3";
			}

			//スケジュール名のバイト数チェック
			string strSchedule = txtSchedule.Text.Trim();
			// The limit is counted in bytes of the system default encoding, not in characters:
			// with MaxLength 60, a name of 31 characters that each take two bytes gives 62 bytes
			// and is rejected.
			byte[] b = System.Text.Encoding.Default.GetBytes( strSchedule );
			if ( b.Length > txtSchedule.MaxLength )
			{
				//"{0}バイト以内で入力してください。"
				MessageBox.Show(this,Common.GetResourceString("MES_COM_MAXLENTH",txtSchedule.MaxLength.ToString()), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtSchedule.Focus();
				return;
			}

			//シングルクオテーションの置き換え
			strSchedule = strSchedule.Replace("'","''");
			//
			FrmMain frmP = (FrmMain) this.FindForm();
			frmP.Cursor=Cursors.WaitCursor;

			//データベースにスケジューリング情報新規挿入または修正
			if (strSchedule!="")
			{
				//既存スケジューリングの存在をチェックして有無によって挿入又は修正
				bool bRecordExist = false;
				//既存件数を取得
				string strCountCheck = this.GetADataString("select count(*) from T_ReportSchedule where Name ='"+strSchedule+"'");
				// GetADataString returns "" when the count query fails, so such a failure is
				// treated as a new schedule and leads to an insert.
				if (strCountCheck != "")
				{
					bRecordExist = (int.Parse(strCountCheck) > 0);

				}



				try
				{
					// Removing the old recipient rows first lets the loops below re-insert the
					// current list as a whole, so addresses deleted in the grid also leave the
					// table. For a new name the delete matches nothing.
					CAccessDB.BeginTransaction();

					//送信先アドレス削除
					string strDeladdresssql =
						"DELETE T_ReportSchedule_Mail WHERE [Name] = '"+strSchedule+"'";
					CAccessDB.NonQuery(strDeladdresssql);

					//更新操作必要か
					if (bRecordExist == true)
					{
						//情報修正
						string strSQL="UPDATE T_ReportSchedule SET ";

						// Numeric columns are written straight from the controls. CollectWeek and
						// CollectDay are saved for every frequency, not only for the one they
						// belong to.
						strSQL = strSQL + "CollectType =" +strCType + ",";
						strSQL = strSQL + "CollectTime =" + cmbTime.SelectedIndex.ToString() + ",";
						strSQL = strSQL + "CollectWeek =" + cmbWeekDay.SelectedIndex.ToString() + ",";
						strSQL = strSQL + "CollectDay =" + nudDay.Value.ToString() + ",";
						strSQL = strSQL + "Mail_SMTP = '" + strSMTP.Replace("'","''")+"',";
						strSQL = strSQL + "Mail_Port = '" + strPort+"',";
						strSQL = strSQL + "Mail_Address = '" + strAddfrom.Replace("'","''")+"'," ;
						strSQL = strSQL + "Mail_PWD = '" + strMailPwd.Replace("'","''")+"', " ;
						strSQL = strSQL + "ReportRule = '"  + strRptRule.Replace("'","''")+ "' ";
						strSQL = strSQL + "where [Name]='"+strSchedule+"';";
						CAccessDB.NonQuery(strSQL);

						//送信先メールアドレス取得
						DataRow[] drs = dtMailAddress.Select();
						//送信先メールアドレスの挿入
						foreach(DataRow dr in drs)
						{
							// One insert runs per recipient row, with each value quote-doubled
							// like the other text fields.
							string strmail_add_sql = "insert into T_ReportSchedule_Mail([Name],Mail_Address)values('";
							strmail_add_sql = strmail_add_sql + strSchedule +"','" ; 
							strmail_add_sql = strmail_add_sql + dr[0].ToString().Replace("'","''") +"');";
							CAccessDB.NonQuery(strmail_add_sql);
						}

						// The commit happens only after every statement succeeds; any exception
						// jumps to the catch, which rolls back.
						CAccessDB.Commit();
					}
					//新規挿入
					else
					{
						//スケジュール設定を挿入
						string strAdd_Sql = "insert into T_ReportSchedule([Name],CollectType,CollectTime,CollectWeek,";
						strAdd_Sql = strAdd_Sql + "CollectDay,Mail_SMTP,Mail_Port,Mail_Address,";
						strAdd_Sql = strAdd_Sql + "Mail_PWD,ReportRule)" ;
						strAdd_Sql = strAdd_Sql + "Values (";
						strAdd_Sql = strAdd_Sql +"'" + strSchedule + "', " ;
						strAdd_Sql = strAdd_Sql + strCType + ", ";
						strAdd_Sql = strAdd_Sql + cmbTime.SelectedIndex.ToString() + ", ";
						strAdd_Sql = strAdd_Sql + cmbWeekDay.SelectedIndex.ToString() + ", ";
						strAdd_Sql = strAdd_Sql + nudDay.Value.ToString() + ", ";
						strAdd_Sql = strAdd_Sql + "'" + strSMTP.Replace("'","''")+ "', " ;
						strAdd_Sql = strAdd_Sql + "'"+ strPort + "', ";
						strAdd_Sql = strAdd_Sql + "'" + strAddfrom.Replace("'","''") + "', ";
						strAdd_Sql = strAdd_Sql + "'"  + strMailPwd.Replace("'","''") + "', ";
						strAdd_Sql = strAdd_Sql + "'"+ strRptRule.Replace("'","''")+ "'); ";
						
						CAccessDB.NonQuery(strAdd_Sql);
						//送信先メールアドレス取得
						DataRow[] drs1 = dtMailAddress.Select();

						//メールアドレス新規挿入
						foreach(DataRow dr in drs1)
						{
							string strmail_add_sql = "insert into T_ReportSchedule_Mail([Name],Mail_Address)values('";							
							strmail_add_sql = strmail_add_sql + strSchedule +"','" ; 
							strmail_add_sql = strmail_add_sql + dr[0].ToString().Replace("'","''") +"');";
							CAccessDB.NonQuery(strmail_add_sql);
						}
						CAccessDB.Commit();
					}
				}
				catch(Exception e1)
				{
					// On failure the whole transaction is undone and the driver's message is shown
					// with a resource suffix; the method still goes on to rebind below.
					CAccessDB.Rollback();
					MessageBox.Show(this,e1.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

			}
			
			//データグリッドレコードの更新
			this.FindForm().Cursor = Cursors.Default;
			// Rebinding rebuilds ds, and ScheduleReCalled then reloads the fields from the grid's
			// current row, so the form shows what was actually stored. bChanged is cleared after
			// that reload because the reload itself raises change events.
			if (this.BindDataGrid()) ScheduleReCalled();
			bChanged = false;

			//テーブルがレコードを含む場合は行を選択
			if (dtSchedule.Rows.Count > 0)
				grdSchedule.Select(grdSchedule.CurrentRowIndex);


		}

		/// <summary>
		/// Runs a scalar query on the shared connection and returns its first value as text, for
		/// example "0" or "2" for a count. Returns "" when the query throws or yields no row; a
		/// DBNull value also becomes "".
		/// </summary>
		private string GetADataString(string strSql)
		{
			string str = "";
			try
			{
				OdbcCommand aCommand = new OdbcCommand(strSql,CAccessDB.connection);
				object objVal =aCommand.ExecuteScalar();
				if(objVal!=null)
				{
					str = objVal.ToString();
				}
			}
			catch{}
			return str ;
		}

		#endregion /* 初期表示・スケジュール保存 */

		#region /* スケジュール一覧表示 */
		/// <summary>
		/// Reloads all schedules, ordered by name, into ds and rebuilds dtSchedule with one
		/// readable line per row. Returns false when the fill returns null or throws; callers use
		/// the result to decide whether to call ScheduleReCalled.
		/// </summary>
		private bool BindDataGrid()
		{
			//各欄表示するスケジュールデータ
			dtSchedule.Rows.Clear();

			//スケジューリング定時表示情報
			string[] arr = new String[4];
			// arr is indexed directly by CollectType, so slot 0 stays unset.
			arr[1] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYDAY");//"毎日";
			arr[2] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYWEEK");//毎週";
			arr[3] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYMONTH");//每月";



			//データベースからスケジュールデータ取得
			string strsql = "SELECT * FROM T_ReportSchedule ORDER BY [Name]";
			int	iCount = 0;
            try
			{
				 // ds is kept in the field because ScheduleReCalled reads it later by grid row
				 // index.
				 ds = CAccessDB.Fill(strsql);
				if(ds != null)
					iCount = ds.Tables[0].Rows.Count;//T_ReportScheduleに存在するデータ件数
				else
					return false;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			//グリッドにデータを挿入
			for (int i=0; i < iCount; i++)
			{
				DataRow dr = ds.Tables[0].Rows[i];
				DataRow drSche = dtSchedule.NewRow();
				drSche[0] = dr["Name"].ToString();//スケジュール名

				// Example: CollectType 2, CollectWeek 3, CollectTime 7 and rule R give the weekly
				// prefix, the weekday text at index 3, then "07:00", and then R between the two
				// resource strings. Monthly rows use CollectDay followed by 日.
				switch (int.Parse(dr["CollectType"].ToString()))
				{
					case 1 :
						strsql= arr[1];
						break;
					case 2 :
						// CollectWeek must be 0 to 6, an index into the weekday list that
						// DoInitBind filled.
						int iDay = int.Parse(dr["CollectWeek"].ToString());
						strsql =arr[2]+ cmbWeekDay.GetItemText(cmbWeekDay.Items[iDay]);
						break;
					case 3 :
						strsql =arr[3] + dr["CollectDay"].ToString()+"日";
						break;
				}
				//時刻と内容を追加
				strsql = strsql + dr["CollectTime"].ToString().PadLeft(2,'0') + ":00" + Common.GetResourceString("IDS_PB3LUP_REPORTSCH_REPORT") + dr["ReportRule"].ToString() + Common.GetResourceString("IDS_PB3LUP_REPORTSCH_DOSCHEDULE");
				drSche[1] = strsql;
				dtSchedule.Rows.Add(drSche);
			}
			//Monoの読み取り専用DataGridは空の表に最初に足した行をグリッドに持たないため、結び直す
			if (iCount == 1) { grdSchedule.DataSource = null; grdSchedule.DataSource = dtSchedule; }
			return true;
		}

		#endregion /* スケジュール一覧表示 */

		#region /* スケジュール削除・送信先アドレス */
		/// <summary>
		/// After confirmation, deletes the selected schedule together with its recipient rows. The
		/// key is the name in column 0 of the current grid row, quote-doubled for the literal.
		/// </summary>
		private void btnSchDel_Click(object sender, System.EventArgs e)
		{

			DialogResult result = MessageBox.Show(this,Common.GetResourceString("MES_LOGSCH_DEL"), strTitle,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
			if(result==DialogResult.OK)
			{

				string strKey =dtSchedule.Rows[grdSchedule.CurrentRowIndex][0].ToString().Replace("'","''");

				//スケジュール削除
				string strDelSchedule =
					"DELETE T_ReportSchedule WHERE [Name] = '"+strKey+"'";
				//送信先アドレス削除
				string strDelmailaddress =
					"DELETE T_ReportSchedule_Mail WHERE [Name] = '" + strKey + "'";
				try
				{
					// Both deletes commit together or roll back together.
					CAccessDB.BeginTransaction();
					CAccessDB.NonQuery(strDelSchedule);	//スケジュール削除
					CAccessDB.NonQuery(strDelmailaddress);		//送信アドレスアイテム削除
					CAccessDB.Commit();
				}
				catch(Exception e1)
				{
					CAccessDB.Rollback();
					MessageBox.Show(e1.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				//表示情報更新
				if (dtSchedule.Rows.Count>0)
					grdSchedule.Select(0);
				// After rebinding, either the fields reload from the new current row or, when no
				// schedules remain, ReInit clears them for a new entry.
				if (this.BindDataGrid()) ScheduleReCalled();
				bChanged = false;
				//テーブルにレコードを含有
				if (dtSchedule.Rows.Count>0)
					grdSchedule.Select(grdSchedule.CurrentRowIndex);
				else
					ReInit();

			}
		}

		/// <summary>
		/// 送信先アドレス一欄にアドレスアイテム追加
		/// </summary>
		private void btnAddressAdd_Click(object sender, System.EventArgs e)
		{
			// The changed flag, nAddDeleFlag and the delete button are all set before validation,
			// so they hold even when the address is rejected.
			bChanged = true;
			// A value of 1 tells GrdMailAddressIsErr to accept the recipient list even when it
			// counts 0 rows. dtMailAddress raises RowChanging, which calls CheckbtSchAdd, before
			// an added row is counted. The flag stays 1 until an address is deleted.
			nAddDeleFlag = 1;
			btnAddressDel.Enabled=true;

			string strMailAdd = txtMailAddTo.Text.Trim();
			//入力値チェック
			if (!MailCheck(strMailAdd))
			{
				txtMailAddTo.Focus();
				return;
			}

			// The row is created before the duplicate check but is added only if no existing row
			// holds exactly the same text; the comparison is case-sensitive.
			DataRow dr = dtMailAddress.NewRow();
			dr[0] = strMailAdd;

			//既に登録済みのメールアドレスかを判断
			DataRow[] drs = dtMailAddress.Select();
			foreach(DataRow drCnt in drs)
			{
				if (drCnt[0].ToString() == strMailAdd) return;
			}


			// The list is capped at 100 rows: reaching 100 disables the add button, and deleting
			// below 100 re-enables it.
			dtMailAddress.Rows.Add(dr);
			//Monoの読み取り専用DataGridは空の表に最初に足した行をグリッドに持たないため、結び直す
			if (dtMailAddress.Rows.Count == 1) { grdMailAddress.DataSource = null; grdMailAddress.DataSource = dtMailAddress; }

			//100件で追加不可
			if (dtMailAddress.Rows.Count == 100)
				btnAddressAdd.Enabled = false;

			// Highlights the grid's current row, which is not necessarily the address just added.
			grdMailAddress.Select(grdMailAddress.CurrentRowIndex);
		}

		/// <summary>
		/// 送信先アドレス一覧にアドレスアイテム削除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnAddressDel_Click(object sender, System.EventArgs e)
		{
			// Removes the grid's current row. Afterwards the first remaining address is selected
			// and copied into the input box, or the box is cleared when the list is empty. Setting
			// nAddDeleFlag back to 0 makes an empty list block saving again.
			bChanged = true;
			nAddDeleFlag = 0;
			if (dtMailAddress.Rows.Count==0)
				return;
			dtMailAddress.Rows.RemoveAt(grdMailAddress.CurrentRowIndex);
			//送信先アドレスアイテム100件未満の場合は追加可能
			if(dtMailAddress.Rows.Count<100)
				btnAddressAdd.Enabled = true;
			if (dtMailAddress.Rows.Count > 0)
			{
				grdMailAddress.Select(0);
				txtMailAddTo.Text = dtMailAddress.Rows[0][0].ToString();
				btnAddressDel.Enabled = true;
			}
			else
			{
				btnAddressDel.Enabled = false;
				txtMailAddTo.Text = "";
			}
		}
		#region　/* 保存ボタン状態 */
		/// <summary>
		/// Save is enabled only when the name, SMTP server, port and sender are non-empty, exactly
		/// one rule is chosen and the recipient list passes GrdMailAddressIsErr. These are presence
		/// checks only; the format checks run when saving.
		/// </summary>
		private void CheckbtSchAdd()
		{
			//情報入力チェック
			if ( this.TxtScheduleIsErr() ||
				this.TxtSMTPIsErr()    ||
				this.TxtPortIsErr()    ||
				this.TxtMailAddFromIsErr() ||
				this.GrdMailAddressIsErr() ||
				this.LstDstRuleIsErr()
				)
			{
				//情報入力不足ありデータ登録不可能
				this.btnSchAdd.Enabled = false;
			}

			//情報入力完成
			else
				btnSchAdd.Enabled = true;
		}

		#endregion
		//スケジュール名
		private bool TxtScheduleIsErr()
		{
			// Checks presence only; any non-empty text counts.
			if(txtSchedule.Text == "")
				return true;
			else
				return false;
		}

		//SMTPサーバ
		private bool TxtSMTPIsErr()
		{
			if(txtSMTP.Text == "")
				return true;
			else
				return false;
		}

		//ポート
		private bool TxtPortIsErr()
		{
			if(txtPort.Text == "")
				return true;
			else
				return false;
		}

		//送信元メールアドレス
		private bool TxtMailAddFromIsErr()
		{
			if(txtMailAddFrom.Text == "")
				return true;
			else
				return false;
		}

		//送信先アドレス
		private bool GrdMailAddressIsErr()
		{
			//送信先アドレス追加直後は件数を問わない
			if (nAddDeleFlag == 1)
				return false;
			else if(dtMailAddress.Rows.Count==0)
				return true;
			else
				return false;
		}

		//レポートルール
		private bool LstDstRuleIsErr()
		{
			if(lstDstRule.Items.Count!=1)
				return true;
			else
				return false;
		}
		#endregion

		#region //　入力変更イベント
		/// <summary>
		/// Each required text field re-evaluates the save button as it changes.
		/// </summary>
		private void txtSchedule_TextChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			CheckbtSchAdd();
		}

		private void txtSMTP_TextChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			CheckbtSchAdd();
		}

		private void txtPort_TextChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			CheckbtSchAdd();
		}

		private void txtMailAddFrom_TextChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
			CheckbtSchAdd();
		}

		//新規送信先アドレス入力
		private void txtMailAddTo_TextChanged(object sender, System.EventArgs e)
		{
			// The add button tracks only whether the recipient box has text; validation waits for
			// the click.
			if(txtMailAddTo.Text == "")
				btnAddressAdd.Enabled = false;
			else
				btnAddressAdd.Enabled = true;
		}
		#endregion

		#region 　行削除時発生
		/// <summary>
		/// Both table events re-run CheckbtSchAdd so the save button follows the recipient list.
		/// RowChanging fires before a change is applied, which is why nAddDeleFlag is consulted.
		/// </summary>
		private void dtMailAddress_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
		{
			CheckbtSchAdd();
		}

		//行更新始まる前
		private void dtMailAddress_RowChanging(object sender, System.Data.DataRowChangeEventArgs e)
		{
			CheckbtSchAdd();
		}
		#endregion

		#region　レポートルール選択
		private void lstSrcRule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Adding is allowed only while a source rule is selected and no rule has been chosen
			// yet.
			btnAdd.Enabled =
				(lstSrcRule.SelectedIndex >= 0 && lstDstRule.Items.Count <= 0);
		}
		#endregion

		#region　//グリッド選択
		/// <summary>
		/// Clicking a row that is not highlighted selects it and loads its schedule, then starts
		/// timCheck to keep the current row highlighted. Errors from an empty grid are swallowed.
		/// </summary>
		private void grdSchedule_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (!grdSchedule.IsSelected(grdSchedule.CurrentRowIndex))
				{
					if (dtSchedule.Rows.Count > 0)
						grdSchedule.Select(grdSchedule.CurrentRowIndex);
					ScheduleReCalled();
					bChanged = false;

					timCheck.Enabled =true;
				}
			}
			catch{}
		}

		/// <summary>
		/// Keeps exactly one highlighted row: the current row is selected and loaded if it was not
		/// already, and every other row is unselected. Loading resets bChanged because the fields
		/// now match the stored data.
		/// </summary>
		private void grdSchedule_CurrentCellChanged(object sender, System.EventArgs e)
		{
			//カレント行のみ選択状態にする
			int tempRow = grdSchedule.CurrentCell.RowNumber;
			if (tempRow < 0) {}
			else
			{
				try
				{
					for (int i=0;i<dtSchedule.Rows.Count;i++)
					{
						if (tempRow == i)
						{
							if (!grdSchedule.IsSelected(i))
							{
								grdSchedule.Select(tempRow);
								ScheduleReCalled();
								bChanged = false;
							}
						}
						else
						{
							grdSchedule.UnSelect(i);
						}
					}
				}
				catch{}
				timCheck.Enabled =true;
			}
		}

		private void grdSchedule_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Unselects all rows, then selects nRowIndex when it is below the row count; an index past
		/// the end leaves nothing selected.
		/// </summary>
		private void SelectRow(int nRowIndex)
		{
			for (int i=0;i<dtSchedule.Rows.Count;i++)
			{
				grdSchedule.UnSelect(i);
			}
			if (nRowIndex<dtSchedule.Rows.Count)
			{
				grdSchedule.Select(nRowIndex);
			}
		}

		//選択中のスケジュールのデータを画面に表示
		private void ScheduleReCalled()
		{
			//該当情報が無ければ何もしない
			if (dtSchedule.Rows.Count == 0)
				return;

			//削除ボタン可能
			btnSchDel.Enabled = true;

			// The grid row index is used directly on ds, which relies on dtSchedule being built
			// from ds in the same order. CollectType decides whether the weekday or the day is
			// restored, and the radio change shows the matching picker.
			DataRow dr = ds.Tables[0].Rows[grdSchedule.CurrentRowIndex];//カレント行
			switch (dr["CollectType"].ToString())
			{
				case "1":
					rdoDay.Checked =true;
					break;
				case "2" :
					rdoWeek.Checked=true;
					cmbWeekDay.SelectedIndex = int.Parse(dr["CollectWeek"].ToString());
					break;
				case "3" :
					rdoMonth.Checked =true;
					nudDay.Value =int.Parse(dr["CollectDay"].ToString());
					break;
			}
			// CollectTime must be 0 to 23 to be a valid index into cmbTime.
			cmbTime.SelectedIndex = int.Parse(dr["CollectTime"].ToString());
			txtSchedule.Text =dr["Name"].ToString();
			txtSMTP.Text = dr["Mail_SMTP"].ToString();
			txtPort.Text = dr["Mail_Port"].ToString();
			txtMailAddFrom.Text = dr["Mail_Address"].ToString();
			txtPassword.Text = dr["Mail_PWD"].ToString();
		
			//レポートルール
			lstDstRule.Items.Clear();
			// The stored rule is shown as chosen even if it no longer appears in lstSrcRule.
			lstDstRule.Items.Add(dr["ReportRule"].ToString());

			btnAdd.Enabled = false;
			btnMinus.Enabled = true;

			lstDstRule.SetSelected(0,true);

			//送信先アドレス取得
			string strsql1 = "SELECT Mail_Address FROM T_ReportSchedule_Mail "
				+ "WHERE [Name]='" + txtSchedule.Text.Trim().Replace("'","''") + "'";
			FrmMain frmP = (FrmMain) this.FindForm();
			frmP.Cursor=Cursors.WaitCursor;
			// Recipients of the selected schedule are read by name into dtMailAddress; the reader
			// is closed in finally whether or not reading fails.
			dtMailAddress.Clear();
			OdbcDataReader dr1 =null;
			try
			{
				 dr1 = CAccessDB.QueryTable(strsql1);
				while (dr1.Read())
				{
					DataRow dr2 = dtMailAddress.NewRow();
					dr2[0] = dr1.GetString(0);
					dtMailAddress.Rows.Add(dr2);
				}
				if (dtMailAddress.Rows.Count == 1) { grdMailAddress.DataSource = null; grdMailAddress.DataSource = dtMailAddress; }
			}
			catch (Exception e1)
			{
				MessageBox.Show(this,e1.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (dr1!=null)
				{
					dr1.Close();
				}
			}
			// The input box is cleared and delete is disabled until a recipient is clicked;
			// CheckbtSchAdd then reflects the loaded values.
			txtMailAddTo.Text = "";
			btnAddressDel.Enabled = false;
			frmP.Cursor=Cursors.Default;
			CheckbtSchAdd();

		}

		//選択中のメールアドレスを入力欄に表示
		private void grdMailAddress_Click(object sender, System.EventArgs e)
		{
			// Copies the clicked address into the input box so it can be viewed or deleted; the
			// Select call inside try keeps the row highlighted.
			if (dtMailAddress.Rows.Count>0)
			{
				txtMailAddTo.Text = dtMailAddress.Rows[grdMailAddress.CurrentRowIndex][0].ToString();
				btnAddressDel.Enabled = true;
			}
			try
			{
				if (!grdMailAddress.IsSelected(grdMailAddress.CurrentRowIndex))
				{
					grdMailAddress.Select(grdMailAddress.CurrentRowIndex);
				}
			}
			catch{}
		}

		/// <summary>
		/// Does the same copy as a click, then the same single-row highlighting as
		/// grdSchedule_CurrentCellChanged, without loading anything.
		/// </summary>
		private void grdMailAddress_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if (dtMailAddress.Rows.Count>0)
			{
				txtMailAddTo.Text = dtMailAddress.Rows[grdMailAddress.CurrentRowIndex][0].ToString();
				btnAddressDel.Enabled = true;
			}
			//カレント行のみ選択状態にする
			int tempRow = grdMailAddress.CurrentCell.RowNumber;
			if (tempRow < 0) {}
			else
			{
				try
				{
					for (int i=0;i<dtMailAddress.Rows.Count;i++)
					{
						if (tempRow == i)
						{
							if (!grdMailAddress.IsSelected(i))
							{
								grdMailAddress.Select(tempRow);
							}
						}
						else
						{
							grdMailAddress.UnSelect(i);
						}
					}
				}
				catch{}
			}
		}

		private void grdMailAddress_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Writes the enable flag straight to T_Option on each change: 1 when checked and 2 when
		/// cleared. There is no WHERE clause, so every row of T_Option is set, and the write is not
		/// tied to the save button. timLoad_Tick also raises this handler when it sets the box to
		/// checked.
		/// </summary>
		private void chkScheduleSet_CheckedChanged(object sender, System.EventArgs e)
		{
			string strFlag;

			if (chkScheduleSet.Checked)
				strFlag = "1";
			else
				strFlag = "2";

			string strSql = "UPDATE T_Option SET Flag_ReportSchedule=" + strFlag ;
			try
			{
				CAccessDB.NonQuery(strSql);
			}
			catch (Exception e1)
			{
				MessageBox.Show(this,e1.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		/// <summary>
		/// One-shot initializer; disabling the timer first stops it from firing again. The order
		/// matters: both tables must exist before BindDataGrid, and the rules must be listed before
		/// InitCtlColLogSch selects the first one.
		/// </summary>
		private void timLoad_Tick(object sender, System.EventArgs e)
		{
			timLoad.Enabled=false;
			
			//************************************************
			//初期情報
			//************************************************

			//新規スケジュールテーブルを作る
			dtSchedule = new DataTable();
			// Column names must match the MappingName values Schedule and Content given to
			// colSchName and colSchContent.
			dtSchedule.Columns.Add(new DataColumn("Schedule",typeof(string)));
			dtSchedule.Columns.Add(new DataColumn("Content",typeof(string)));
			grdSchedule.DataSource = dtSchedule;

			//送信先アドレスデータテーブルを作ります
			dtMailAddress = new DataTable();
			// RowChanging and RowDeleted keep the save button in step with the recipient list.
			dtMailAddress.RowChanging += new System.Data.DataRowChangeEventHandler(this.dtMailAddress_RowChanging);
			dtMailAddress.RowDeleted += new System.Data.DataRowChangeEventHandler(this.dtMailAddress_RowDeleted);
			dtMailAddress.Columns.Add(new DataColumn("mail",typeof(string)));

			grdMailAddress.DataSource = dtMailAddress;

			//データグリッドカラムスタイル作成
			DataGridLabelColumn dlString = new DataGridLabelColumn() ;
			// The mail grid's designer style is replaced by one label column mapped to "mail", the
			// same column that btnAddressAdd_Click and ScheduleReCalled write to.
			grdMailAddress.TableStyles[0].GridColumnStyles.Clear();

			grdMailAddress.TableStyles[0].GridColumnStyles.AddRange(new
				System.Windows.Forms.DataGridColumnStyle[] { dlString });
			dlString.MappingName = "mail";//データソースカラムマッピング
			dlString.ReadOnly = true;
			dlString.Width = 348;
			dlString.HeaderText = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_MAILADDRESS");
			dlString.Format = "";
			dlString.FormatInfo = null;
			dlString.NullText = "";

			//スケジュールの周期を設定
			rdoWeek.Checked = true;
			// Requires the control to be hosted in FrmMain, as do the other casts of FindForm in
			// this class.
			FrmMain frmP = (FrmMain) this.FindForm();
			frmP.Cursor=Cursors.WaitCursor;
			frmP.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
			OdbcDataReader dr =null;
			try
			{
				//レポートルールを取得
				dr = CAccessDB.QueryTable( "Select [Name] FROM T_ReportRule");
				while (dr.Read())
				{
					lstSrcRule.Items.Add(dr.GetString(0));
				}
				//スケジュール有効フラグを取得
				if (dr!=null) dr.Close();
				// The first reader is closed before the second query runs. Only the first T_Option
				// row is read; an empty table leaves the check box as it is.
				dr = CAccessDB.QueryTable("Select Flag_ReportSchedule FROM T_Option");
				if(dr.Read())
				{
					// A flag of 1 means enabled; any other value, including the 2 written by
					// chkScheduleSet_CheckedChanged, leaves the box unchecked.
					int iFlag =dr.GetInt32(0);
					if (dr != null)
					{
						dr.Close();
					}
					if (iFlag == 1)
						chkScheduleSet.Checked = true;
					else
						chkScheduleSet.Checked = false;
				}
			}
			catch (Exception e1)
			{
				MessageBox.Show(this,e1.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
				
			finally
			{
				if (dr!=null) dr.Close();
			}

			//定時実行の初期値化
			DoInitBind();
		
			//スケジュールの一覧を登録
			BindDataGrid();

			//欄項目初期化
			InitCtlColLogSch();

			// Cleared last because the setup above raises change handlers that set it.
			bChanged = false;
			frmP.SetStatusBar(Common.GetResourceString("IDS_PB3LUP_REPORTSCH_STATUS"));
			frmP.Cursor=Cursors.Default;

		}

		private void grdSchedule_SizeChanged(object sender, System.EventArgs e)
		{
			// Gives the content column the rest of the grid width, with a minimum of 100: a
			// 336-pixel grid with the 130-pixel name column gives 336 - 130 - 5 = 201.
			colSchContent.Width = grdSchedule.Width - colSchName.Width - 5;
			if (colSchContent.Width < 100)
			{
				colSchContent.Width = 100;
			}
		}

		private void lstSrcRule_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
	
		}

		#region　/* 入力チェック */
		/***============================================***/
		#region　ポートチェック
		//ポートチェックする
		private bool PortCheck(string strPort)
		{
			// Accepts a decimal integer from 0 to 65535. Empty text, non-digits and values beyond
			// Int32 make Convert.ToInt32 throw. These are reported in the same way as an
			// out-of-range value such as 70000: each failure shows the warning and returns false.
			int	nPort ;

			// ポート番号は0-65535の整数

			try
			{
				nPort = Convert.ToInt32(strPort, 10);
			}
			catch
			{
				MessageBox.Show(this,Common.GetResourceString("MES_PB3LUP_REPORTSCH_INVALIDPORT"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if ( nPort < 0 || nPort > 65535 )
			{
				MessageBox.Show(this,Common.GetResourceString("MES_PB3LUP_REPORTSCH_INVALIDPORT"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}
		#endregion

		#region　SMTPサーバチェックする
		//チェックメールサーバー
		private bool SMTPCheck(string strSMTP)
		{
			return true;
		}
		#endregion

		#region　メールアドレスチェックする
		//メールをチェックします
		private bool MailCheck(string strMailAdd)
		{
			string str="^[0-9A-Za-z][_.0-9A-Za-z-]{0,31}@([0-9A-Za-z-]{0,30}[0-9A-Za-z].){1,4}[A-Za-z]{2,4}$";
			Regex mailReg=new Regex(str);
			if(mailReg.IsMatch(strMailAdd))
				return true;
			else
			{
				MessageBox.Show(this,Common.GetResourceString("MES_PB3LUP_REPORTSCH_INVALIDMAIL"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
		}
		#endregion
		/***============================================***/
		#endregion /* 入力チェック */

		#region /* 一時処理 */
		#region　グリッド選択状態の復元
		private void timCheck_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Re-highlights the grid's current row and enables delete whenever the grid shows
				// that row unselected; exceptions such as indexing an empty grid are ignored.
				if (!grdSchedule.IsSelected(grdSchedule.CurrentRowIndex))
				{
					if (dtSchedule.Rows.Count > 0)
					{
						//削除ボタンイネーブルに変更
						btnSchDel.Enabled=true;
						grdSchedule.Select(grdSchedule.CurrentRowIndex);
					}
				}
			}
			catch{}
}
		#endregion //グリッド選択状態の復元

		#region /*画面初期化*/
		//新規登録用に画面をクリア
		private void ReInit()
		{
			//スケジュール名
			txtSchedule.Text = "";
			//SMTPサーバ
			txtSMTP.Text = "";
			//ポート
			txtPort.Text = "";
			//送信元メールアドレス
			txtMailAddFrom.Text = "";
			//パスワード
			txtPassword.Text = "";
			//送信先メールアドレス入力欄
			txtMailAddTo.Text = "";
			//送信先アドレス
			dtMailAddress.Clear();
			//レポートルール
			lstDstRule.Items.Clear();
			// The rule choice resets, and adding depends only on whether a source rule is still
			// selected.
			btnAdd.Enabled = (lstSrcRule.SelectedIndex >= 0);
			btnMinus.Enabled = false;
			btnSchDel.Enabled = false;

			//スケジュールの周期を初期化します
			rdoWeek.Checked = true;
			// These are the same defaults as a fresh load: weekly, Sunday, 23:00 and day 1.
			nudDay.Value = 1;
			cmbWeekDay.SelectedIndex = 0;
			cmbTime.SelectedIndex = 23;

			btnAddressDel.Enabled = false;

		}
		#endregion //画面初期化
		#endregion /* 一時処理 */

		/// <summary>
		/// Decides whether the control may close. When the save button is enabled and there are
		/// unsaved edits, it runs SaveSchedule and passes on its result, so false means a length or
		/// mail check failed. Otherwise it returns true without asking.
		/// </summary>
		public bool IsClosable
		{
			get
			{//条件1：更新ボタン可用　　条件2：データが変更された
				if (btnSchAdd.Enabled && bChanged)
				{

					FrmMain frmP = (FrmMain)this.FindForm();
					frmP.Cursor =Cursors.WaitCursor;
					bool iResult= this.SaveSchedule();
					frmP.Cursor=Cursors.Default; 
					return iResult;
				}
				else
				{
					return true;
				}
			}
		}

		#region /* 終了時のスケジュール保存 */
		/// <summary>
		/// Close-time variant of btnSchAdd_Click that asks before writing. It expects exactly one
		/// rule in lstDstRule, which holds because IsClosable calls it only while btnSchAdd is
		/// enabled. It returns false only when the name is too long or a port or address check
		/// fails. Answering No, an empty name and a rolled-back database error all return true.
		/// </summary>
		private bool SaveSchedule()
		{
			bool blsxiugai;
			string strMailPwd = txtPassword.Text;
			//レポートルールを取得
			string strRptRule= lstDstRule.Items[0].ToString();
			
			//メール送信情報
			string strAddfrom = txtMailAddFrom.Text.Trim();
			string strPort = txtPort.Text.Trim();
			string strSMTP = txtSMTP.Text.Trim();

			//レポート頻度
			string strCType="";
			if (rdoDay.Checked)
			{
				strCType="1";
			}
			else if (rdoWeek.Checked)
			{
				strCType="2";
			}
			else if (rdoMonth.Checked)
			{
				strCType="3";
			}

			//スケジュール名のバイト数チェック
			string strSchedule = txtSchedule.Text.Trim();
			byte[] b = System.Text.Encoding.Default.GetBytes( strSchedule );
			if ( b.Length > txtSchedule.MaxLength )
			{
				MessageBox.Show(this,Common.GetResourceString("MES_COM_MAXLENTH",txtSchedule.MaxLength.ToString()), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtSchedule.Focus();
				return false;
			}

			//シングルクオテーションの置き換え
			strSchedule =strSchedule.Replace("'","''");
			//								  
			FrmMain frmP = (FrmMain) this.FindForm();
			frmP.Cursor=Cursors.WaitCursor;

			if (strSchedule!="")
			{
				bool bRecordExist = false;
				//既存件数を取得
				string strCountCheck = this.GetADataString("select count(*) from T_ReportSchedule where Name ='"+strSchedule+"'");
				// Uses the same existence test as btnSchAdd_Click; a failed count query reads as a
				// new schedule.
				if (strCountCheck != "")
				{
					bRecordExist = (int.Parse(strCountCheck) > 0);

				}


				try
				{
					//更新処理が必要か？
					if (bRecordExist == true)
					{
						
						// The update branch asks for confirmation and validates only after a Yes,
						// focusing the failing field. Here the update runs before the recipient
						// delete, with both inside one transaction.
						if (MessageBox.Show(this,Common.GetResourceString("MES_PB3LUP_REPORTSCH_SCHMOD"),strTitle,MessageBoxButtons.YesNo,MessageBoxIcon.Warning).Equals(DialogResult.Yes))
						{
							blsxiugai = this.SMTPCheck(strSMTP);
							if (blsxiugai == false)
							{
								txtSMTP.Focus();
								return blsxiugai;
							}
							blsxiugai = this.PortCheck(strPort);
							if (blsxiugai == false)
							{
								txtPort.Focus();
								return blsxiugai;
							}
							blsxiugai = this.MailCheck(strAddfrom);
							if (blsxiugai == false)
							{
								txtMailAddFrom.Focus();
								return blsxiugai;
							}

							CAccessDB.BeginTransaction();
							//情報修正
							string strSQL="UPDATE T_ReportSchedule SET ";

							strSQL = strSQL + "CollectType =" +strCType + ",";
							strSQL = strSQL + "CollectTime =" + cmbTime.SelectedIndex.ToString() + ",";
							strSQL = strSQL + "CollectWeek =" + cmbWeekDay.SelectedIndex.ToString() + ",";
							strSQL = strSQL + "CollectDay =" + nudDay.Value.ToString() + ",";
							strSQL = strSQL + "Mail_SMTP = '" + strSMTP.Replace("'","''")+"',";
							strSQL = strSQL + "Mail_Port = '" + strPort+"',";
							strSQL = strSQL + "Mail_Address = '" + strAddfrom.Replace("'","''")+"'," ;
							strSQL = strSQL + "Mail_PWD = '" + strMailPwd.Replace("'","''")+"', " ;
							strSQL = strSQL + "ReportRule = '"  + strRptRule.Replace("'","''")+ "' ";
							strSQL = strSQL + "where [Name]='"+strSchedule+"';";
							CAccessDB.NonQuery(strSQL);
				
							//修正前送信アドレス削除
							string strDeladdresssql =
								"DELETE T_ReportSchedule_Mail WHERE [Name] = '"+strSchedule+"'";
							CAccessDB.NonQuery(strDeladdresssql);

							//送信先アドレス取得
							DataRow[] drs = dtMailAddress.Select();
							//メールアドレス新規挿入
							foreach(DataRow dr in drs)
							{
								string strmail_add_sql = "insert into T_ReportSchedule_Mail([Name],Mail_Address)values('";
								strmail_add_sql = strmail_add_sql + strSchedule +"','" ; 
								strmail_add_sql = strmail_add_sql + dr[0].ToString ().Replace("'","''")+"');";
								CAccessDB.NonQuery(strmail_add_sql);
							}

							CAccessDB.Commit();
						}
					}
					//新規挿入
					else
					{
						// The insert branch returns on a failed check without setting focus.
						if (MessageBox.Show(this,Common.GetResourceString("MES_PB3LUP_REPORTSCH_SCHADD"),strTitle,MessageBoxButtons.YesNo,MessageBoxIcon.Warning).Equals(DialogResult.Yes))
						{
							//入力チェック
							blsxiugai = this.SMTPCheck(strSMTP);
							if (blsxiugai == false)
								return blsxiugai ;
							blsxiugai = this.PortCheck(strPort);
							if (blsxiugai == false)
								return blsxiugai;
							blsxiugai = this.MailCheck(strAddfrom);
							if (blsxiugai == false)
								return blsxiugai;
								
							CAccessDB.BeginTransaction();
							//スケジュール設定を挿入

							string strAdd_Sql = "insert into T_ReportSchedule([Name],CollectType,CollectTime,CollectWeek,";
							strAdd_Sql = strAdd_Sql + "CollectDay,Mail_SMTP,Mail_Port,Mail_Address,";
							strAdd_Sql = strAdd_Sql + "Mail_PWD,ReportRule)" ;
							strAdd_Sql = strAdd_Sql + "Values (";
							strAdd_Sql = strAdd_Sql +"'" + strSchedule + "', " ;
							strAdd_Sql = strAdd_Sql + strCType + ", ";
							strAdd_Sql = strAdd_Sql + cmbTime.SelectedIndex.ToString() + ", ";
							strAdd_Sql = strAdd_Sql + cmbWeekDay.SelectedIndex.ToString() + ", ";
							strAdd_Sql = strAdd_Sql + nudDay.Value.ToString() + ", ";
							strAdd_Sql = strAdd_Sql + "'" + strSMTP.Replace("'","''")+ "', " ;
							strAdd_Sql = strAdd_Sql + "'"+ strPort + "', ";
							strAdd_Sql = strAdd_Sql + "'" + strAddfrom.Replace("'","''") + "', ";
							strAdd_Sql = strAdd_Sql + "'"  + strMailPwd.Replace("'","''") + "', ";
							strAdd_Sql = strAdd_Sql + "'"+ strRptRule.Replace("'","''")+ "'); ";
							
							CAccessDB.NonQuery(strAdd_Sql);

							//送信先アドレスを挿入
							DataRow[] drs1 = dtMailAddress.Select();
							foreach(DataRow dr in drs1)
							{
								string strmail_add_sql = "insert into T_ReportSchedule_Mail([Name],Mail_Address)values('";							
								strmail_add_sql = strmail_add_sql + strSchedule +"','" ; 
								strmail_add_sql = strmail_add_sql + dr[0].ToString().Replace("'","''") +"');";
								CAccessDB.NonQuery(strmail_add_sql);
							}
							CAccessDB.Commit();
						}


					}
				}
				catch(Exception e1)
				{
					CAccessDB.Rollback();
					MessageBox.Show(this,e1.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

			}
			
			this.FindForm().Cursor = Cursors.Default;


			return true;
		}


		/// <summary>
		/// These handlers only mark the form changed; their fields are not among the required ones
		/// checked in CheckbtSchAdd, so the save button is not re-evaluated.
		/// </summary>
		private void cmbWeekDay_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
		}

		private void nudDay_ValueChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
		}

		private void cmbTime_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
		}

		private void txtPassword_TextChanged(object sender, System.EventArgs e)
		{
			bChanged = true;
		}
		#endregion


		#region　入力欄初期化
		//スケジュール設定欄の初期化
		private void InitCtlColLogSch()
		{
			// Resets the timing fields and the rule buttons after a load. Selecting the first
			// source rule raises lstSrcRule_SelectedIndexChanged, which enables btnAdd again while
			// no rule is chosen.
			rdoWeek.Checked = true;
			btnAdd.Enabled = false;
			btnMinus.Enabled = false;
			cmbWeekDay.SelectedIndex = 0;
			cmbTime.SelectedIndex = 23;

			//レポートルール一覧の先頭を選択
			if (lstSrcRule.Items.Count > 0)
				lstSrcRule.SetSelected(0,true);
		}
		
		#endregion

		/// <summary>
		/// Splits the rule group's width between the two lists, giving each (width - 96) / 2. A
		/// 344-pixel group gives 124 each, so with lstSrcRule at 8, btnAdd sits at 140 and
		/// lstDstRule at 212.
		/// </summary>
		private void CtlReportschedule_Resize(object sender, System.EventArgs e)
		{
			lstSrcRule.Width = (grpReportRule.Width -96) /2 ;
			btnAdd.Left = lstSrcRule.Left + lstSrcRule.Width +8 ;
			btnMinus.Left = btnAdd.Left ;
			lstDstRule.Left = lstSrcRule.Left + lstSrcRule.Width + 80;
			lstDstRule.Width = (grpReportRule.Width -96) /2 ;
			//スケジュールのボタンをグリッドの右端に合わせる
			btnSchDel.Left = grdSchedule.Left + grdSchedule.Width - btnSchDel.Width ;
			// Example: with the grid at 8 and 336 wide and 75-pixel buttons (the Button default,
			// since no size is set), delete sits at 269 and add at 186, and the name box shrinks
			// to 186 - 104 - 8 = 74.
			btnSchAdd.Left = btnSchDel.Left -  btnSchAdd.Width - 8;
			txtSchedule.Width= btnSchAdd.Left - txtSchedule.Left - 8;			
		}

		/// <summary>
		/// Attached in the constructor to the spin box's text part.
		/// </summary>
		private void txtDay_TextChanged(object sender, System.EventArgs e)
		{
			bChanged =true;
		}

		private void txtPort_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Lets through only the digits 0 to 9 and backspace (character 8); any other key is
			// swallowed by setting Handled. Pasted text is not filtered here, so PortCheck still
			// checks it when saving.
			if (e.KeyChar != '0' && e.KeyChar !='1' && e.KeyChar !='2' && e.KeyChar !='3'&& e.KeyChar !='4'
				&& e.KeyChar !='5'&& e.KeyChar !='6'&& e.KeyChar !='7'&& e.KeyChar !='8'&& e.KeyChar !='9'&&e.KeyChar !=8)
			{
				e.Handled =true;
			}
		}
	}
}
