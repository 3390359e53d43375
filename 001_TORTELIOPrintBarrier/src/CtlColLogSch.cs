/*
 * A WinForms user control that edits log-collection schedules stored in database tables and asks a
 * Windows service to collect logs immediately. Loading is deferred to a timer tick, which fills
 * the sub-manager list from T_SubManager and reads the enable flag from T_Option. DoInitBind then
 * builds the time and weekday choices, and BindDataGrid rebuilds the grid from T_LogSchedule and
 * T_LogScheduleOther. Selecting a row copies that schedule back into the inputs; saving inserts or
 * updates by name inside one transaction. The "collect now" button writes the chosen targets to a
 * temp file and sends a pipe command.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Data.Odbc;				//データベース操作
	using System.IO;
	using System.ServiceProcess;
	using System.Windows.Forms;

	// ---------------------------------------------
	// System
	// ---------------------------------------------
	using System.ComponentModel;
	using System.Drawing;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// ログ収集スケジュール設定画面です。
	/// </summary>
	public class CtlColLogSch : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Temp file under %SystemRoot%\TEMP\ that btnCollect_Click overwrites with the selected
		/// sub-managers before sending the pipe command.
		/// </summary>
		private const string PBC_UITOSRV_FILE = "pbcUI2Sv.tmp";
		/// <summary>
		/// Used as the ServiceController service name that btnCollect_Click checks and starts.
		/// </summary>
		private const string WINDOWNAME_FOR_MAINSRV = "PrintBarrier Corporate Edition MainManager Server";

		/// <summary>
		/// Title for every message box in this control, read once in the constructor.
		/// </summary>
		private string strTitle;
		/// <summary>
		/// Grid data source with two string columns, Schedule and Content, created in timLoad_Tick;
		/// BindDataGrid clears and refills its rows.
		/// </summary>
		private	DataTable		dtSchedule;
		/// <summary>
		/// Name and IP of each sub-manager, loaded once; btnCollect_Click looks up the IP by name
		/// here.
		/// </summary>
		private	DataTable		dtSubManager;					//サブマネージャー名とIP
		/// <summary>
		/// Raw T_LogSchedule rows sorted by Name; row i here produced grid row i, so
		/// ScheduleReCalled indexes it by the grid's current row.
		/// </summary>
		private	DataSet			ds;								//スケジュールを受ける
		/// <summary>
		/// All target rows of every schedule; GetScheduleSubManagers filters them per schedule
		/// name.
		/// </summary>
		private	DataSet			dsOther;						//収集対象サブマネージャーを受ける

		private System.Windows.Forms.CheckBox chkScheduleSet;
		private System.Windows.Forms.GroupBox grbSch;
		private System.Windows.Forms.GroupBox grbSchedule;
		private System.Windows.Forms.TextBox txtSchedule;
		private System.Windows.Forms.Label lblSchedule;
		private System.Windows.Forms.Button btnSchDel;
		private System.Windows.Forms.Button btnSchAdd;
		private System.Windows.Forms.Button btnCollect;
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
		private System.Windows.Forms.GroupBox grpSubManager;
		private System.Windows.Forms.RadioButton rdoAll;
		private System.Windows.Forms.RadioButton rdoOther;
		private System.Windows.Forms.Button btnMinus;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.ListBox lstDstSub;
		private System.Windows.Forms.ListBox lstSrcSub;
		private DataGridLabelColumn colSchName;
		private DataGridLabelColumn colSchContent;
		private System.Windows.Forms.GroupBox grbSchAdd;
		private System.Windows.Forms.DataGridTableStyle GridColumnStyle;
		private System.Windows.Forms.Timer timLoad;
		private System.ComponentModel.IContainer components;

		public CtlColLogSch()
		{
			InitializeComponent();
			strTitle = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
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
			this.grpSubManager = new System.Windows.Forms.GroupBox();
			this.rdoAll = new System.Windows.Forms.RadioButton();
			this.rdoOther = new System.Windows.Forms.RadioButton();
			this.btnMinus = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lstDstSub = new System.Windows.Forms.ListBox();
			this.lstSrcSub = new System.Windows.Forms.ListBox();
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
			this.grbSchAdd = new System.Windows.Forms.GroupBox();
			this.grdSchedule = new System.Windows.Forms.DataGrid();
			this.GridColumnStyle = new System.Windows.Forms.DataGridTableStyle();
			this.btnCollect = new System.Windows.Forms.Button();
			this.btnSchDel = new System.Windows.Forms.Button();
			this.btnSchAdd = new System.Windows.Forms.Button();
			this.txtSchedule = new System.Windows.Forms.TextBox();
			this.lblSchedule = new System.Windows.Forms.Label();
			this.timLoad = new System.Windows.Forms.Timer(this.components);
			this.colSchName = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.colSchContent = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.grbSch.SuspendLayout();
			this.grpSubManager.SuspendLayout();
			this.grbSchedule.SuspendLayout();
			this.grpDayTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
			this.grpSequence.SuspendLayout();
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
			this.chkScheduleSet.Text = "スケジュール有効設定(&C)";
			this.chkScheduleSet.CheckedChanged += new System.EventHandler(this.chkScheduleSet_CheckedChanged);
			// 
			// grbSch
			// 
			this.grbSch.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grbSch.Controls.Add(this.grpSubManager);
			this.grbSch.Controls.Add(this.grbSchedule);
			this.grbSch.Controls.Add(this.chkScheduleSet);
			this.grbSch.Location = new System.Drawing.Point(0, -4);
			this.grbSch.Name = "grbSch";
			this.grbSch.Size = new System.Drawing.Size(744, 200);
			this.grbSch.TabIndex = 0;
			this.grbSch.TabStop = false;
			// 
			// grpSubManager
			// 
			this.grpSubManager.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.grpSubManager.Controls.Add(this.rdoAll);
			this.grpSubManager.Controls.Add(this.rdoOther);
			this.grpSubManager.Controls.Add(this.btnMinus);
			this.grpSubManager.Controls.Add(this.btnAdd);
			this.grpSubManager.Controls.Add(this.lstDstSub);
			this.grpSubManager.Controls.Add(this.lstSrcSub);
			this.grpSubManager.Location = new System.Drawing.Point(392, 40);
			this.grpSubManager.Name = "grpSubManager";
			this.grpSubManager.Size = new System.Drawing.Size(344, 152);
			this.grpSubManager.TabIndex = 2;
			this.grpSubManager.TabStop = false;
			this.grpSubManager.Text = "収集対象サブマネージャー";
			// 
			// rdoAll
			// 
			this.rdoAll.Checked = true;
			this.rdoAll.Location = new System.Drawing.Point(8, 14);
			this.rdoAll.Name = "rdoAll";
			this.rdoAll.Size = new System.Drawing.Size(120, 20);
			this.rdoAll.TabIndex = 0;
			this.rdoAll.TabStop = true;
			this.rdoAll.Text = "すべて(&L)";
			this.rdoAll.CheckedChanged += new System.EventHandler(this.rdoAll_CheckedChanged);
			// 
			// rdoOther
			// 
			this.rdoOther.Location = new System.Drawing.Point(136, 14);
			this.rdoOther.Name = "rdoOther";
			this.rdoOther.Size = new System.Drawing.Size(120, 20);
			this.rdoOther.TabIndex = 1;
			this.rdoOther.Text = "選択する(&S)";
			// 
			// btnMinus
			// 
			this.btnMinus.Enabled = false;
			this.btnMinus.Location = new System.Drawing.Point(176, 80);
			this.btnMinus.Name = "btnMinus";
			this.btnMinus.Size = new System.Drawing.Size(64, 23);
			this.btnMinus.TabIndex = 4;
			this.btnMinus.Text = "削除(&R)";
			this.btnMinus.Click += new System.EventHandler(this.btnMinus_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Enabled = false;
			this.btnAdd.Location = new System.Drawing.Point(176, 48);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(64, 23);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "追加(&A)";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lstDstSub
			// 
			this.lstDstSub.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lstDstSub.Enabled = false;
			this.lstDstSub.HorizontalScrollbar = true;
			this.lstDstSub.ItemHeight = 12;
			this.lstDstSub.Location = new System.Drawing.Point(248, 40);
			this.lstDstSub.Name = "lstDstSub";
			this.lstDstSub.Size = new System.Drawing.Size(88, 100);
			this.lstDstSub.TabIndex = 5;
			this.lstDstSub.SelectedIndexChanged += new System.EventHandler(this.lstSub_SelectedIndexChanged);
			// 
			// lstSrcSub
			// 
			this.lstSrcSub.Enabled = false;
			this.lstSrcSub.HorizontalScrollbar = true;
			this.lstSrcSub.ItemHeight = 12;
			this.lstSrcSub.Location = new System.Drawing.Point(8, 40);
			this.lstSrcSub.Name = "lstSrcSub";
			this.lstSrcSub.Size = new System.Drawing.Size(160, 100);
			this.lstSrcSub.TabIndex = 2;
			this.lstSrcSub.SelectedIndexChanged += new System.EventHandler(this.lstSub_SelectedIndexChanged);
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
			// 
			// nudDay
			// 
			this.nudDay.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.nudDay.Location = new System.Drawing.Point(60, 20);
			this.nudDay.Maximum = new System.Decimal(28);
			this.nudDay.Minimum = new System.Decimal(1);
			this.nudDay.Name = "nudDay";
			this.nudDay.Size = new System.Drawing.Size(64, 19);
			this.nudDay.TabIndex = 1;
			this.nudDay.Value = new System.Decimal(1);
			// 
			// cmbWeekDay
			// 
			this.cmbWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWeekDay.Location = new System.Drawing.Point(60, 20);
			this.cmbWeekDay.Name = "cmbWeekDay";
			this.cmbWeekDay.Size = new System.Drawing.Size(64, 20);
			this.cmbWeekDay.TabIndex = 3;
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
			this.rdoMonth.CheckedChanged += new System.EventHandler(this.rdoSequence_CheckedChanged);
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
			this.rdoWeek.CheckedChanged += new System.EventHandler(this.rdoSequence_CheckedChanged);
			// 
			// rdoDay
			// 
			this.rdoDay.Location = new System.Drawing.Point(4, 17);
			this.rdoDay.Name = "rdoDay";
			this.rdoDay.Size = new System.Drawing.Size(120, 24);
			this.rdoDay.TabIndex = 0;
			this.rdoDay.Text = "一日に一回(&D)";
			this.rdoDay.CheckedChanged += new System.EventHandler(this.rdoSequence_CheckedChanged);
			// 
			// grbSchAdd
			// 
			this.grbSchAdd.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grbSchAdd.Controls.Add(this.grdSchedule);
			this.grbSchAdd.Controls.Add(this.btnCollect);
			this.grbSchAdd.Controls.Add(this.btnSchDel);
			this.grbSchAdd.Controls.Add(this.btnSchAdd);
			this.grbSchAdd.Controls.Add(this.txtSchedule);
			this.grbSchAdd.Controls.Add(this.lblSchedule);
			this.grbSchAdd.Location = new System.Drawing.Point(0, 208);
			this.grbSchAdd.Name = "grbSchAdd";
			this.grbSchAdd.Size = new System.Drawing.Size(744, 416);
			this.grbSchAdd.TabIndex = 1;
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
			this.grdSchedule.ReadOnly = true;
			this.grdSchedule.RowHeadersVisible = false;
			this.grdSchedule.Size = new System.Drawing.Size(728, 360);
			this.grdSchedule.TabIndex = 5;
			this.grdSchedule.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									this.GridColumnStyle});
			this.grdSchedule.CurrentCellChanged += new System.EventHandler(this.grdSchedule_CurrentCellChanged);
			this.grdSchedule.SizeChanged += new System.EventHandler(this.grdSchedule_SizeChanged);
			// 
			// GridColumnStyle
			// 
			this.GridColumnStyle.AllowSorting = false;
			this.GridColumnStyle.DataGrid = this.grdSchedule;
			this.GridColumnStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.GridColumnStyle.MappingName = "";
			this.GridColumnStyle.RowHeadersVisible = false;
			// 
			// btnCollect
			// 
			this.btnCollect.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCollect.Location = new System.Drawing.Point(640, 16);
			this.btnCollect.Name = "btnCollect";
			this.btnCollect.Size = new System.Drawing.Size(96, 23);
			this.btnCollect.TabIndex = 4;
			this.btnCollect.Text = "今すぐ収集(&G)";
			this.btnCollect.Click += new System.EventHandler(this.btnCollect_Click);
			// 
			// btnSchDel
			// 
			this.btnSchDel.Enabled = false;
			this.btnSchDel.Location = new System.Drawing.Point(272, 16);
			this.btnSchDel.Name = "btnSchDel";
			this.btnSchDel.TabIndex = 3;
			this.btnSchDel.Text = "削除(&K)";
			this.btnSchDel.Click += new System.EventHandler(this.btnSchDel_Click);
			// 
			// btnSchAdd
			// 
			this.btnSchAdd.Enabled = false;
			this.btnSchAdd.Location = new System.Drawing.Point(192, 16);
			this.btnSchAdd.Name = "btnSchAdd";
			this.btnSchAdd.TabIndex = 2;
			this.btnSchAdd.Text = "追加(&I)";
			this.btnSchAdd.Click += new System.EventHandler(this.btnSchAdd_Click);
			// 
			// txtSchedule
			// 
			this.txtSchedule.Location = new System.Drawing.Point(104, 16);
			this.txtSchedule.MaxLength = 60;
			this.txtSchedule.Name = "txtSchedule";
			this.txtSchedule.Size = new System.Drawing.Size(80, 19);
			this.txtSchedule.TabIndex = 1;
			this.txtSchedule.Text = "";
			this.txtSchedule.TextChanged += new System.EventHandler(this.txtSchedule_TextChanged);
			// 
			// lblSchedule
			// 
			this.lblSchedule.Location = new System.Drawing.Point(8, 16);
			this.lblSchedule.Name = "lblSchedule";
			this.lblSchedule.Size = new System.Drawing.Size(96, 23);
			this.lblSchedule.TabIndex = 0;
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
			this.colSchContent.Width = 593;
			// 
			// CtlColLogSch
			// 
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(725, 450);
			this.Controls.Add(this.grbSchAdd);
			this.Controls.Add(this.grbSch);
			this.Name = "CtlColLogSch";
			this.Size = new System.Drawing.Size(744, 624);
			this.Load += new System.EventHandler(this.CtlColLogSch_Load);
			this.grbSch.ResumeLayout(false);
			this.grpSubManager.ResumeLayout(false);
			this.grbSchedule.ResumeLayout(false);
			this.grpDayTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
			this.grpSequence.ResumeLayout(false);
			this.grbSchAdd.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdSchedule)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region /* 画面初期化 */
		private void CtlColLogSch_Load(object sender, System.EventArgs e)
		{
			// The column styles are attached at load time to the table style set up in
			// InitializeComponent, so the grid shows only the Schedule and Content columns.
			grdSchedule.TableStyles[0].GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[]{this.colSchName,this.colSchContent});
			// Called directly to apply label and input visibility for the default weekly choice.
			rdoSequence_CheckedChanged(null, null);
			// Database loading runs later on the timer tick rather than inside Load.
			timLoad.Enabled=true;
		}

		private void timLoad_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so the loading below runs only once.
			timLoad.Enabled=false;

			//新規スケジュールテーブルを作る
			dtSchedule = new DataTable();
			dtSchedule.Columns.Add(new DataColumn("Schedule",typeof(string)));
			dtSchedule.Columns.Add(new DataColumn("Content",typeof(string)));
			grdSchedule.DataSource = dtSchedule;

			// The host form must be FrmMain; its cursor and status bar show progress while
			// loading.
			FrmMain frmP = (FrmMain) this.FindForm();
			frmP.Cursor=Cursors.WaitCursor;
			frmP.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
			OdbcDataReader dr =null;
			try
			{
				//サブマネージャー一覧を取得
				DataSet dsSub = CAccessDB.Fill("SELECT [Name], IP FROM T_SubManager ORDER BY [Name]");
				dtSubManager = dsSub.Tables[0];
				foreach (DataRow drSub in dtSubManager.Rows)
				{
					// Only names are listed; IPs stay in dtSubManager.
					lstSrcSub.Items.Add(drSub[0].ToString());
				}
				//スケジュール有効フラグを取得
				dr = CAccessDB.QueryTable("SELECT Flag_LogScheduleUse FROM T_Option");
				if(dr.Read())
				{
					int iFlag = Convert.ToInt32(dr.GetValue(0));
					dr.Close();
					// The handler is detached while the stored flag is applied, so loading does
					// not write the same value back through an UPDATE. A stored 1 checks the box;
					// any other value leaves it unchecked.
					chkScheduleSet.CheckedChanged -= new System.EventHandler(this.chkScheduleSet_CheckedChanged);
					chkScheduleSet.Checked = (iFlag == 1);
					chkScheduleSet.CheckedChanged += new System.EventHandler(this.chkScheduleSet_CheckedChanged);
				}
			}
			catch (Exception e1)
			{
				// A load error is only reported; the combo setup and grid binding below still run.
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

			frmP.SetStatusBar(Common.GetResourceString("IDS_LOGSCH_STATUS"));
			frmP.Cursor=Cursors.Default;
		}

		//画面の初期設定：時刻と曜日の選択肢を作成
		private void DoInitBind()
		{
			cmbTime.Items.Clear();
			// Adds 24 entries, "00:00" to "23:00". The index equals the hour and is stored as
			// CollectTime.
			for (int i=0;i<24;i++)
			{
				cmbTime.Items.Add(i.ToString().PadLeft(2, '0') + ":00");
			}
			cmbTime.SelectedIndex = 23;

			//曜日表示
			cmbWeekDay.Items.Clear();
			// Index 0 is Sunday and index 6 is Saturday; the index is stored as CollectWeek.
			// BindDataGrid reads these items back, so they must exist before it runs.
			cmbWeekDay.Items.AddRange(new object[] {"日曜日","月曜日","火曜日","水曜日","木曜日","金曜日","土曜日"});
			cmbWeekDay.SelectedIndex = 0;

			// Setting this fires rdoSequence_CheckedChanged, which shows the weekday combo.
			rdoWeek.Checked = true;
		}

		//新規登録用に画面をクリア
		private void ReInit()
		{
			// Restores the same defaults as DoInitBind after a delete, so the next Add starts a
			// new weekly schedule for all sub-managers.
			txtSchedule.Text = "";
			rdoWeek.Checked = true;
			nudDay.Value = 1;
			cmbWeekDay.SelectedIndex = 0;
			cmbTime.SelectedIndex = 23;
			rdoAll.Checked = true;
			lstDstSub.Items.Clear();
			btnSchDel.Enabled = false;
		}
		#endregion /* 画面初期化 */

		#region /* 入力欄の状態 */
		private void rdoSequence_CheckedChanged(object sender, System.EventArgs e)
		{
			// Monthly shows the day spinner and weekly shows the weekday combo. Daily shows
			// neither; the time combo is always visible.
			nudDay.Visible = rdoMonth.Checked;
			lblDay.Visible = rdoMonth.Checked;
			cmbWeekDay.Visible = rdoWeek.Checked;
			lblWeek.Visible = rdoWeek.Checked;
		}

		private void rdoAll_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking rdoOther unchecks rdoAll, so this one handler covers both radio buttons.
			lstSrcSub.Enabled = rdoOther.Checked;
			lstDstSub.Enabled = rdoOther.Checked;
			lstSub_SelectedIndexChanged(null, null);
			CheckbtSchAdd();
		}

		private void lstSub_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Add needs a source selection that is not already a target, which keeps duplicates
			// out of lstDstSub.
			btnAdd.Enabled = rdoOther.Checked && lstSrcSub.SelectedIndex >= 0
				&& !lstDstSub.Items.Contains(lstSrcSub.SelectedItem);
			btnMinus.Enabled = rdoOther.Checked && lstDstSub.SelectedIndex >= 0;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			lstDstSub.Items.Add(lstSrcSub.SelectedItem);
			lstSub_SelectedIndexChanged(null, null);
			CheckbtSchAdd();
		}

		private void btnMinus_Click(object sender, System.EventArgs e)
		{
			lstDstSub.Items.RemoveAt(lstDstSub.SelectedIndex);
			lstSub_SelectedIndexChanged(null, null);
			CheckbtSchAdd();
		}

		private void txtSchedule_TextChanged(object sender, System.EventArgs e)
		{
			CheckbtSchAdd();
		}

		//スケジュール名と収集対象が入力されたときだけ追加可能
		private void CheckbtSchAdd()
		{
			// Saving needs a non-blank name plus either "all" or at least one chosen target.
			btnSchAdd.Enabled = txtSchedule.Text.Trim() != "" && (rdoAll.Checked || lstDstSub.Items.Count > 0);
		}

		private void grdSchedule_SizeChanged(object sender, System.EventArgs e)
		{
			// The content column takes the remaining width, e.g. grid 728 − name 130 − 5 = 593. It
			// never goes below 100.
			colSchContent.Width = grdSchedule.Width - colSchName.Width - 5;
			if (colSchContent.Width < 100)
			{
				colSchContent.Width = 100;
			}
		}
		#endregion /* 入力欄の状態 */

		#region /* スケジュール有効設定 */
		private void chkScheduleSet_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Writes 1 when checked and 2 when unchecked, immediately on each change.
				NewCommand("UPDATE T_Option SET Flag_LogScheduleUse = ?", chkScheduleSet.Checked ? 1 : 2).ExecuteNonQuery();
			}
			catch (Exception e1)
			{
				MessageBox.Show(this,e1.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region /* スケジュール保存・削除 */
		/// <summary>
		/// Builds a command on the shared connection, enlisted in CAccessDB.myTransaction. Values
		/// become unnamed parameters in call order, and ODBC binds them to the '?' markers by
		/// position, so their order must match the SQL.
		/// </summary>
		private static OdbcCommand NewCommand(string strSql, params object[] values)
		{
			OdbcCommand cmd = new OdbcCommand(strSql, CAccessDB.connection);
			cmd.Transaction = CAccessDB.myTransaction;
			foreach (object value in values)
			{
				cmd.Parameters.Add(new OdbcParameter("", value));
			}
			return cmd;
		}

		//スケジュール設定保存
		private void btnSchAdd_Click(object sender, System.EventArgs e)
		{
			//スケジュール名のバイト数チェック
			string strSchedule = txtSchedule.Text.Trim();
			if (strSchedule == "")
				return;
			// MaxLength limits characters, but this limit is in bytes of the system default code
			// page. For example, 40 two-byte characters are 80 bytes and are rejected.
			byte[] b = System.Text.Encoding.Default.GetBytes( strSchedule );
			if ( b.Length > txtSchedule.MaxLength )
			{
				MessageBox.Show(this,Common.GetResourceString("MES_COM_MAXLENTH",txtSchedule.MaxLength.ToString()), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				txtSchedule.Focus();
				return;
			}

			//収集の頻度は表示フォームから取得
			int nCType = rdoDay.Checked ? 1 : (rdoWeek.Checked ? 2 : 3);
			// Flag_All is 1 for all sub-managers and 2 for the listed ones.
			int nFlagAll = rdoAll.Checked ? 1 : 2;

			this.FindForm().Cursor=Cursors.WaitCursor;
			try
			{
				CAccessDB.BeginTransaction();
				// The name is the key. An existing name is updated; a renamed schedule is inserted
				// as a new row and the old one stays.
				object objCount = NewCommand("SELECT COUNT(*) FROM T_LogSchedule WHERE [Name] = ?", strSchedule).ExecuteScalar();
				if (Convert.ToInt32(objCount) > 0)
				{
					// Weekday, day and time are all saved whatever the type; the unused fields
					// keep the controls' current values.
					NewCommand("UPDATE T_LogSchedule SET Flag_All = ?, CollectType = ?, CollectTime = ?, CollectWeek = ?, CollectDay = ? WHERE [Name] = ?",
						nFlagAll, nCType, cmbTime.SelectedIndex, cmbWeekDay.SelectedIndex, (int)nudDay.Value, strSchedule).ExecuteNonQuery();
				}
				else
				{
					NewCommand("INSERT INTO T_LogSchedule([Name], Flag_All, CollectType, CollectTime, CollectWeek, CollectDay) VALUES (?, ?, ?, ?, ?, ?)",
						strSchedule, nFlagAll, nCType, cmbTime.SelectedIndex, cmbWeekDay.SelectedIndex, (int)nudDay.Value).ExecuteNonQuery();
				}
				//収集対象サブマネージャーを入れ替える
				NewCommand("DELETE FROM T_LogScheduleOther WHERE [Name] = ?", strSchedule).ExecuteNonQuery();
				if (nFlagAll == 2)
				{
					foreach (object item in lstDstSub.Items)
					{
						NewCommand("INSERT INTO T_LogScheduleOther([Name], LogSubManager) VALUES (?, ?)", strSchedule, item.ToString()).ExecuteNonQuery();
					}
				}
				CAccessDB.Commit();
			}
			catch(Exception e1)
			{
				// The transaction is cleared after rollback so later NewCommand calls do not
				// enlist in a finished transaction.
				CAccessDB.Rollback();
				CAccessDB.myTransaction = null;
				MessageBox.Show(this,e1.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.FindForm().Cursor = Cursors.Default;

			//データグリッドレコードの更新
			if (BindDataGrid())
			{
				// Reselects the saved schedule's row and reloads it into the inputs.
				for (int i = 0; i < dtSchedule.Rows.Count; i++)
				{
					if (dtSchedule.Rows[i][0].ToString() == strSchedule)
					{
						grdSchedule.CurrentRowIndex = i;
						ScheduleReCalled();
					}
				}
			}
		}

		private void btnSchDel_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this,Common.GetResourceString("MES_LOGSCH_DEL"), strTitle,MessageBoxButtons.OKCancel,MessageBoxIcon.Warning);
			if(result==DialogResult.OK)
			{
				// The key comes from the grid's current row. btnSchDel is enabled by
				// ScheduleReCalled once a row is loaded; ReInit disables it again after a delete.
				string strKey = dtSchedule.Rows[grdSchedule.CurrentRowIndex][0].ToString();
				try
				{
					CAccessDB.BeginTransaction();
					NewCommand("DELETE FROM T_LogSchedule WHERE [Name] = ?", strKey).ExecuteNonQuery();
					// Both deletes share one transaction, so a failure leaves neither table
					// changed.
					NewCommand("DELETE FROM T_LogScheduleOther WHERE [Name] = ?", strKey).ExecuteNonQuery();
					CAccessDB.Commit();
				}
				catch(Exception e1)
				{
					CAccessDB.Rollback();
					CAccessDB.myTransaction = null;
					MessageBox.Show(this,e1.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				BindDataGrid();
				ReInit();
			}
		}
		#endregion /* スケジュール保存・削除 */

		#region /* スケジュール一覧表示 */
		private bool BindDataGrid()
		{
			// Clears the old rows first. If either Fill returns null, the method returns false
			// while the grid is still bound to the now-empty table.
			dtSchedule.Rows.Clear();

			//スケジューリング定時表示情報
			string[] arr = new String[4];
			arr[1] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYDAY");//"毎日";
			arr[2] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYWEEK");//毎週";
			arr[3] = Common.GetResourceString("IDS_PB3LUP_REPORTSCH_EVERYMONTH");//每月";

			ds = CAccessDB.Fill("SELECT * FROM T_LogSchedule ORDER BY [Name]");
			dsOther = CAccessDB.Fill("SELECT [Name], LogSubManager FROM T_LogScheduleOther ORDER BY LogSubManager");
			if (ds == null || dsOther == null)
				return false;

			// 画面のグリッドから外して行を入れる（Monoでは空の表示中の表に行を足すと行選択が効かなくなる）
			grdSchedule.DataSource = null;
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				DataRow drSche = dtSchedule.NewRow();
				drSche[0] = dr["Name"].ToString();//スケジュール名

				string strContent = "";
				switch (int.Parse(dr["CollectType"].ToString()))
				{
					case 1 :
						strContent = arr[1];
						break;
					case 2 :
						// The weekday name is read from cmbWeekDay's items, which DoInitBind
						// fills.
						strContent = arr[2] + cmbWeekDay.Items[int.Parse(dr["CollectWeek"].ToString())].ToString();
						break;
					case 3 :
						// Example: CollectType 3, CollectDay 15 and CollectTime 9 give the monthly
						// label + "15日", then " 09:00 ", then the targets and the trailing text.
						strContent = arr[3] + dr["CollectDay"].ToString() + "日";
						break;
				}
				strContent = strContent + " " + dr["CollectTime"].ToString().PadLeft(2,'0') + ":00 ";

				//収集対象
				if (dr["Flag_All"].ToString() == "1")
				{
					strContent = strContent + "全サブマネージャー";
				}
				else
				{
					// Selected targets are joined with commas, in LogSubManager order from the
					// query.
					string[] arrSub = GetScheduleSubManagers(dr["Name"].ToString());
					strContent = strContent + string.Join(",", arrSub);
				}
				drSche[1] = strContent + "のログを収集";
				dtSchedule.Rows.Add(drSche);
			}
			grdSchedule.DataSource = dtSchedule;
			return true;
		}

		private string[] GetScheduleSubManagers(string strName)
		{
			// Single quotes are doubled for the DataTable.Select filter, e.g. a'b becomes 'a''b'.
			DataRow[] drs = dsOther.Tables[0].Select("Name = '" + strName.Replace("'","''") + "'");
			string[] arrSub = new string[drs.Length];
			for (int i = 0; i < drs.Length; i++)
			{
				arrSub[i] = drs[i]["LogSubManager"].ToString();
			}
			return arrSub;
		}

		private void grdSchedule_CurrentCellChanged(object sender, System.EventArgs e)
		{
			try
			{
				// The bounds check skips events raised with no row or a stale index; any exception
				// here is ignored.
				if (grdSchedule.CurrentRowIndex >= 0 && grdSchedule.CurrentRowIndex < dtSchedule.Rows.Count)
				{
					// Highlights the whole row as well as the current cell.
					grdSchedule.Select(grdSchedule.CurrentRowIndex);
					ScheduleReCalled();
				}
			}
			catch{}
		}

		//選択中のスケジュールのデータを画面に表示
		private void ScheduleReCalled()
		{
			if (dtSchedule.Rows.Count == 0)
				return;

			btnSchDel.Enabled = true;

			// Relies on ds and dtSchedule rows being in the same order.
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
			// The stored hour is used as the combo index, matching DoInitBind's 0–23 entries.
			cmbTime.SelectedIndex = int.Parse(dr["CollectTime"].ToString());
			txtSchedule.Text =dr["Name"].ToString();

			//収集対象サブマネージャー
			lstDstSub.Items.Clear();
			// Targets are loaded even for "all" schedules; they are empty then, because save
			// removes them.
			lstDstSub.Items.AddRange(GetScheduleSubManagers(dr["Name"].ToString()));
			// Changing these radios fires rdoAll_CheckedChanged, which enables or disables the
			// lists and the Add button.
			if (dr["Flag_All"].ToString() == "1")
				rdoAll.Checked = true;
			else
				rdoOther.Checked = true;
			// Refreshes the Add button, whose state no event has updated after the name and
			// targets were set from the row.
			CheckbtSchAdd();
		}
		#endregion /* スケジュール一覧表示 */

		#region /* 今すぐ収集 */
		/// <summary>
		/// 収集対象のログ収集をサーバーにパイプ通信で依頼する。
		/// 選択したサブマネージャーは DELSUBMANAGER と同じ一時ファイル（名前、0xFF、IP、改行）で渡す。
		/// </summary>
		private void btnCollect_Click(object sender, System.EventArgs e)
		{
			bool bResult = false;
			Cursor = Cursors.WaitCursor;
			try
			{
				// サービス停止時は起動して少し待つ
				ServiceController sc = new ServiceController();
				sc.ServiceName = WINDOWNAME_FOR_MAINSRV;
				// A stopped service is started, then given a fixed 2-second wait; its running
				// state is not rechecked.
				if (sc.Status.Equals(ServiceControllerStatus.Stopped))
				{
					sc.Start();
					System.Threading.Thread.Sleep(2000);
				}

				// Collects from all sub-managers unless "select" is chosen.
				string strDivision = WinAPI.DIVISION_COLLECTLOG_ALL;
				if (rdoOther.Checked)
				{
					// FileMode.Create truncates any earlier file, so it holds only this request.
					string filePath = System.Environment.GetEnvironmentVariable("SystemRoot") + "\\TEMP\\";
					using (FileStream fs = new FileStream(filePath + PBC_UITOSRV_FILE, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						foreach (object item in lstDstSub.Items)
						{
							// A name with no matching sub-manager gets an empty IP.
							DataRow[] drs = dtSubManager.Select("Name = '" + item.ToString().Replace("'","''") + "'");
							// 名前とIPはシステムの既定コードページで書き、区切りは1バイトの0xFF（サブマネージャー削除の通知と同じ形）
							byte[] byteArr = System.Text.Encoding.Default.GetBytes(item.ToString());
							fs.Write(byteArr, 0, byteArr.Length);
							fs.WriteByte(0xff);
							byteArr = System.Text.Encoding.Default.GetBytes((drs.Length > 0 ? drs[0]["IP"].ToString() : "") + "\n");
							fs.Write(byteArr, 0, byteArr.Length);
						}
					}
					// The command is switched only after the file is closed by the using block.
					strDivision = WinAPI.DIVISION_COLLECTLOG;
				}
				// The pipe call's result decides success; any exception above counts as failure.
				bResult = Common.PipeComm(strDivision);
			}
			catch
			{
				bResult = false;
			}
			Cursor = Cursors.Default;
			if (!bResult)
			{
				// One generic error message covers service, file and pipe failures alike.
				MessageBox.Show(this, Common.GetResourceString("MES_LOGSCH_COLLECT_ERR"), strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion /* 今すぐ収集 */
	}
}
