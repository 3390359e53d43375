/*
 * Shows print log records in a read-only grid, a page of at most PAGESIZE records at a time. A
 * caller passes a SQL condition fragment to SetCondition, and the toolbar then pages forward and
 * back from there. Each page takes two queries. The Bind* methods first pick the page's P.ID
 * values, ordered by ID and bounded by nMinID/nMaxID, then BindToGrid fetches the full joined rows
 * for those IDs and copies them into dt as display text. The page bounds live in fields that every
 * Bind* method reads and rewrites, and they are also copied to static fields on FrmMain. The
 * remaining handlers keep exactly one grid row highlighted, and a double-click opens the document
 * list for a log entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


namespace TORTELIO.PrintBarrier
{
	public class CtlDispLog : System.Windows.Forms.UserControl
	{
		///////////////////////////
		// =Const	Const	Const
		///////////////////////////
		private const int PAGESIZE=100;

		
		///////////////////////////
		// =Dim	Dim	Dim
		///////////////////////////
		int recordCount=0;
		/// <summary>
		/// Smallest and largest P.ID of the page on screen. Next asks for IDs above nMaxID and Prev
		/// for IDs below nMinID, so these must be updated before BindToGrid runs.
		/// </summary>
		ulong nMinID=0,nMaxID=0;
		/// <summary>
		/// Set when the first or last page is shown, so a repeat click on First or Last shows a
		/// message instead of querying again.
		/// </summary>
		bool bFirst = false;
		bool bLast = false;

		private System.Data.DataTable dt;
		private System.Data.DataSet ds;

		/// <summary>
		/// Appended right after "WHERE 1=1" and after "P.ID&gt;n"/"P.ID&lt;n", so it has to start
		/// with its own conjunction such as " AND ...".
		/// </summary>
		string strWhereCondition;
		int curPage;

		private System.Windows.Forms.DataGrid grdLog;
		private System.Windows.Forms.ImageList imlToolbar;
		private System.Windows.Forms.DataGridTableStyle gtsLogGrid;
		private DataGridLabelColumn gtbDate;
		private DataGridLabelColumn gtbGroup;
		private DataGridLabelColumn gtbAccount;
		private DataGridLabelColumn gtbAllPages;
		private DataGridLabelColumn gtbPages;
		private DataGridLabelColumn gtbOutPages;
		private DataGridLabelColumn gtbDuplex;
		private DataGridLabelColumn gtbPrinter;
		private DataGridLabelColumn gtbPrinterDriver;
		private DataGridLabelColumn gtbPrinterPort;
		private DataGridLabelColumn gtbInputDateTime;
		private DataGridLabelColumn gtbJobTitle;
		private System.Windows.Forms.ToolBar tlbNavigator;
		private System.Windows.Forms.ToolBarButton tbbFirst;
		private System.Windows.Forms.ToolBarButton tbbPreview;
		private System.Windows.Forms.ToolBarButton tbbNext;
		private System.Windows.Forms.ToolBarButton tbbLast;
		private System.Windows.Forms.GroupBox grpNavigator;
		private System.Windows.Forms.GroupBox grpGrid;
		private System.Windows.Forms.Timer timCheckSelect;
		private DataGridLabelColumn gtbUserName;
		private DataGridLabelColumn gtbCompany;
		private DataGridLabelColumn gtbDepartment;
		private DataGridLabelColumn gtbComputer;
		private DataGridLabelColumn gtbIP;
		private DataGridLabelColumn gtbMac;
		private DataGridLabelColumn gtbStamp;
		private DataGridLabelColumn gtbFlag_PrintBarrier;
		private System.Windows.Forms.DataGridTextBoxColumn columnStyleJobTitlePlural;
		private System.Windows.Forms.DataGridTextBoxColumn columnStyleJobTitle_No;
		private System.ComponentModel.IContainer components;

		///////////////////////////
		// =Constructor	Constructor	Constructor
		///////////////////////////
		public CtlDispLog()
		{
			InitializeComponent();
		}

		///////////////////////////
		// =Destructor	Destructor	Destructor
		///////////////////////////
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

		///////////////////////////
		// Component Designer generated code
		///////////////////////////
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CtlDispLog));
			this.dt = new System.Data.DataTable();
			this.grpNavigator = new System.Windows.Forms.GroupBox();
			this.imlToolbar = new System.Windows.Forms.ImageList(this.components);
			this.grpGrid = new System.Windows.Forms.GroupBox();
			this.grdLog = new System.Windows.Forms.DataGrid();
			this.gtsLogGrid = new System.Windows.Forms.DataGridTableStyle();
			this.gtbDate = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbGroup = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbAccount = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbUserName = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbCompany = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbDepartment = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbJobTitle = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbAllPages = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbPages = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbOutPages = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbDuplex = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbStamp = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbFlag_PrintBarrier = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.columnStyleJobTitlePlural = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnStyleJobTitle_No = new System.Windows.Forms.DataGridTextBoxColumn();
			this.gtbComputer = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbIP = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbMac = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbPrinter = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbPrinterDriver = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbPrinterPort = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.gtbInputDateTime = new TORTELIO.PrintBarrier.DataGridLabelColumn();
			this.tlbNavigator = new System.Windows.Forms.ToolBar();
			this.tbbFirst = new System.Windows.Forms.ToolBarButton();
			this.tbbPreview = new System.Windows.Forms.ToolBarButton();
			this.tbbNext = new System.Windows.Forms.ToolBarButton();
			this.tbbLast = new System.Windows.Forms.ToolBarButton();
			this.timCheckSelect = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dt)).BeginInit();
			this.grpGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grdLog)).BeginInit();
			this.SuspendLayout();
			// 
			// grpNavigator
			// 
			this.grpNavigator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpNavigator.Location = new System.Drawing.Point(0, -4);
			this.grpNavigator.Name = "grpNavigator";
			this.grpNavigator.Size = new System.Drawing.Size(520, 44);
			this.grpNavigator.TabIndex = 0;
			this.grpNavigator.TabStop = false;
			// 
			// imlToolbar
			// 
			this.imlToolbar.ImageSize = new System.Drawing.Size(16, 16);
			this.imlToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlToolbar.ImageStream")));
			this.imlToolbar.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// grpGrid
			// 
			this.grpGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGrid.Controls.Add(this.grdLog);
			this.grpGrid.Location = new System.Drawing.Point(0, 40);
			this.grpGrid.Name = "grpGrid";
			this.grpGrid.Size = new System.Drawing.Size(520, 280);
			this.grpGrid.TabIndex = 1;
			this.grpGrid.TabStop = false;
			// 
			// grdLog
			// 
			this.grdLog.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdLog.CaptionVisible = false;
			this.grdLog.DataMember = "";
			this.grdLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdLog.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdLog.Location = new System.Drawing.Point(3, 15);
			this.grdLog.Name = "grdLog";
			this.grdLog.ReadOnly = true;
			this.grdLog.Size = new System.Drawing.Size(514, 262);
			this.grdLog.TabIndex = 0;
			this.grdLog.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																							   this.gtsLogGrid});
			this.grdLog.Click += new System.EventHandler(this.grdLog_Click);
			this.grdLog.DoubleClick += new System.EventHandler(this.grdLog_DoubleClick);
			this.grdLog.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdLog_MouseUp);
			this.grdLog.CurrentCellChanged += new System.EventHandler(this.grdLog_CurrentCellChanged);
			// 
			// gtsLogGrid
			// 
			this.gtsLogGrid.DataGrid = this.grdLog;
			this.gtsLogGrid.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																										  this.gtbDate,
																										  this.gtbGroup,
																										  this.gtbAccount,
																										  this.gtbUserName,
																										  this.gtbCompany,
																										  this.gtbDepartment,
																										  this.gtbJobTitle,
																										  this.gtbAllPages,
																										  this.gtbPages,
																										  this.gtbOutPages,
																										  this.gtbDuplex,
																										  this.gtbComputer,
																										  this.gtbIP,
																										  this.gtbMac,
																										  this.gtbPrinter,
																										  this.gtbPrinterDriver,
																										  this.gtbPrinterPort,
																										  this.gtbInputDateTime,
																										  this.gtbFlag_PrintBarrier,
																										  this.gtbStamp,
																										  this.columnStyleJobTitlePlural,
																										  this.columnStyleJobTitle_No});
			this.gtsLogGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.gtsLogGrid.MappingName = "";
			this.gtsLogGrid.ReadOnly = true;
			this.gtsLogGrid.RowHeadersVisible = false;
			// 
			// gtbDate
			// 
			this.gtbDate.Format = "";
			this.gtbDate.FormatInfo = null;
			this.gtbDate.HeaderText = "印刷日時";
			this.gtbDate.MappingName = "LogDate";
			this.gtbDate.NullText = "";
			this.gtbDate.ReadOnly = true;
			this.gtbDate.Width = 115;
			// 
			// gtbGroup
			// 
			this.gtbGroup.Format = "";
			this.gtbGroup.FormatInfo = null;
			this.gtbGroup.HeaderText = "グループ名";
			this.gtbGroup.MappingName = "LogGroup";
			this.gtbGroup.NullText = "";
			this.gtbGroup.ReadOnly = true;
			this.gtbGroup.Width = 75;
			// 
			// gtbAccount
			// 
			this.gtbAccount.Format = "";
			this.gtbAccount.FormatInfo = null;
			this.gtbAccount.HeaderText = "アカウント名";
			this.gtbAccount.MappingName = "LogAccount";
			this.gtbAccount.NullText = "";
			this.gtbAccount.ReadOnly = true;
			this.gtbAccount.Width = 75;
			// 
			// gtbUserName
			// 
			this.gtbUserName.Format = "";
			this.gtbUserName.FormatInfo = null;
			this.gtbUserName.HeaderText = "ユーザー名";
			this.gtbUserName.MappingName = "UserName";
			this.gtbUserName.NullText = "";
			this.gtbUserName.Width = 75;
			// 
			// gtbCompany
			// 
			this.gtbCompany.Format = "";
			this.gtbCompany.FormatInfo = null;
			this.gtbCompany.HeaderText = "会社名";
			this.gtbCompany.MappingName = "CompanyName";
			this.gtbCompany.NullText = "";
			this.gtbCompany.Width = 75;
			// 
			// gtbDepartment
			// 
			this.gtbDepartment.Format = "";
			this.gtbDepartment.FormatInfo = null;
			this.gtbDepartment.HeaderText = "部署名";
			this.gtbDepartment.MappingName = "PostName";
			this.gtbDepartment.NullText = "";
			this.gtbDepartment.Width = 75;
			// 
			// gtbJobTitle
			// 
			this.gtbJobTitle.Format = "";
			this.gtbJobTitle.FormatInfo = null;
			this.gtbJobTitle.HeaderText = "ドキュメント名";
			this.gtbJobTitle.MappingName = "LogJobTitle";
			this.gtbJobTitle.NullText = "";
			this.gtbJobTitle.ReadOnly = true;
			this.gtbJobTitle.Width = 120;
			// 
			// gtbAllPages
			// 
			this.gtbAllPages.Format = "";
			this.gtbAllPages.FormatInfo = null;
			this.gtbAllPages.HeaderText = "元ページ数";
			this.gtbAllPages.MappingName = "LogAllPages";
			this.gtbAllPages.NullText = "";
			this.gtbAllPages.ReadOnly = true;
			this.gtbAllPages.Width = 75;
			// 
			// gtbPages
			// 
			this.gtbPages.Format = "";
			this.gtbPages.FormatInfo = null;
			this.gtbPages.HeaderText = "ページ数";
			this.gtbPages.MappingName = "LogPages";
			this.gtbPages.NullText = "";
			this.gtbPages.ReadOnly = true;
			this.gtbPages.Width = 75;
			// 
			// gtbOutPages
			// 
			this.gtbOutPages.Format = "";
			this.gtbOutPages.FormatInfo = null;
			this.gtbOutPages.HeaderText = "出力枚数";
			this.gtbOutPages.MappingName = "LogOutPages";
			this.gtbOutPages.NullText = "";
			this.gtbOutPages.ReadOnly = true;
			this.gtbOutPages.Width = 75;
			// 
			// gtbDuplex
			// 
			this.gtbDuplex.Format = "";
			this.gtbDuplex.FormatInfo = null;
			this.gtbDuplex.HeaderText = "両面印刷";
			this.gtbDuplex.MappingName = "LogDuplex";
			this.gtbDuplex.NullText = "";
			this.gtbDuplex.ReadOnly = true;
			this.gtbDuplex.Width = 75;
			// 
			// gtbComputer
			// 
			this.gtbComputer.Format = "";
			this.gtbComputer.FormatInfo = null;
			this.gtbComputer.HeaderText = "マシン名";
			this.gtbComputer.MappingName = "ComputerName";
			this.gtbComputer.NullText = "";
			this.gtbComputer.Width = 75;
			// 
			// gtbIP
			// 
			this.gtbIP.Format = "";
			this.gtbIP.FormatInfo = null;
			this.gtbIP.HeaderText = "IPアドレス";
			this.gtbIP.MappingName = "IP";
			this.gtbIP.NullText = "";
			this.gtbIP.Width = 75;
			// 
			// gtbMac
			// 
			this.gtbMac.Format = "";
			this.gtbMac.FormatInfo = null;
			this.gtbMac.HeaderText = "MACアドレス";
			this.gtbMac.MappingName = "Mac";
			this.gtbMac.NullText = "";
			this.gtbMac.Width = 75;
			// 
			// gtbPrinter
			// 
			this.gtbPrinter.Format = "";
			this.gtbPrinter.FormatInfo = null;
			this.gtbPrinter.HeaderText = "出力プリンタ";
			this.gtbPrinter.MappingName = "LogPrinter";
			this.gtbPrinter.NullText = "";
			this.gtbPrinter.ReadOnly = true;
			this.gtbPrinter.Width = 75;
			// 
			// gtbPrinterDriver
			// 
			this.gtbPrinterDriver.Format = "";
			this.gtbPrinterDriver.FormatInfo = null;
			this.gtbPrinterDriver.HeaderText = "プリンタドライバ";
			this.gtbPrinterDriver.MappingName = "LogPrinterDriver";
			this.gtbPrinterDriver.NullText = "";
			this.gtbPrinterDriver.ReadOnly = true;
			this.gtbPrinterDriver.Width = 90;
			// 
			// gtbPrinterPort
			// 
			this.gtbPrinterPort.Format = "";
			this.gtbPrinterPort.FormatInfo = null;
			this.gtbPrinterPort.HeaderText = "プリンタポート";
			this.gtbPrinterPort.MappingName = "LogPrinterPort";
			this.gtbPrinterPort.NullText = "";
			this.gtbPrinterPort.ReadOnly = true;
			this.gtbPrinterPort.Width = 73;
			// 
			// gtbInputDateTime
			// 
			this.gtbInputDateTime.Format = "";
			this.gtbInputDateTime.FormatInfo = null;
			this.gtbInputDateTime.HeaderText = "ログ記録日時";
			this.gtbInputDateTime.MappingName = "LogInputDateTime";
			this.gtbInputDateTime.NullText = "";
			this.gtbInputDateTime.ReadOnly = true;
			this.gtbInputDateTime.Width = 96;
			// 
			// gtbFlag_PrintBarrier
			// 
			this.gtbFlag_PrintBarrier.Format = "";
			this.gtbFlag_PrintBarrier.FormatInfo = null;
			this.gtbFlag_PrintBarrier.HeaderText = "PrintBarrier経由印刷ログ";
			this.gtbFlag_PrintBarrier.MappingName = "LogFlag_PrintBarrier";
			this.gtbFlag_PrintBarrier.NullText = "";
			this.gtbFlag_PrintBarrier.ReadOnly = true;
			this.gtbFlag_PrintBarrier.Width = 150;
			// 
			// gtbStamp
			// 
			this.gtbStamp.Format = "";
			this.gtbStamp.FormatInfo = null;
			this.gtbStamp.HeaderText = "強制設定の解除";
			this.gtbStamp.MappingName = "Flag_Stamp_Off";
			this.gtbStamp.NullText = "";
			this.gtbStamp.ReadOnly = true;
			this.gtbStamp.Width = 96;
			// 
			// columnStyleJobTitlePlural
			// 
			this.columnStyleJobTitlePlural.Format = "";
			this.columnStyleJobTitlePlural.FormatInfo = null;
			this.columnStyleJobTitlePlural.HeaderText = "複数ジョブ名";
			this.columnStyleJobTitlePlural.MappingName = "columnStyleJobTitlePlural";
			this.columnStyleJobTitlePlural.NullText = "";
			this.columnStyleJobTitlePlural.ReadOnly = true;
			this.columnStyleJobTitlePlural.Width = 110;
			// 
			// columnStyleJobTitle_No
			// 
			this.columnStyleJobTitle_No.Format = "";
			this.columnStyleJobTitle_No.FormatInfo = null;
			this.columnStyleJobTitle_No.MappingName = "columnStyleJobTitle_No";
			this.columnStyleJobTitle_No.Width = 0;
			// 
			// tlbNavigator
			// 
			this.tlbNavigator.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbNavigator.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							this.tbbFirst,
																							this.tbbPreview,
																							this.tbbNext,
																							this.tbbLast});
			this.tlbNavigator.Divider = false;
			this.tlbNavigator.Dock = System.Windows.Forms.DockStyle.None;
			this.tlbNavigator.DropDownArrows = true;
			this.tlbNavigator.ImageList = this.imlToolbar;
			this.tlbNavigator.Location = new System.Drawing.Point(8, 8);
			this.tlbNavigator.Name = "tlbNavigator";
			this.tlbNavigator.ShowToolTips = true;
			this.tlbNavigator.Size = new System.Drawing.Size(128, 26);
			this.tlbNavigator.TabIndex = 0;
			this.tlbNavigator.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbNavigator_ButtonClick);
			// 
			// tbbFirst
			// 
			this.tbbFirst.ImageIndex = 0;
			this.tbbFirst.ToolTipText = "最初ﾍ";
			// 
			// tbbPreview
			// 
			this.tbbPreview.ImageIndex = 1;
			this.tbbPreview.ToolTipText = "前ﾍ";
			// 
			// tbbNext
			// 
			this.tbbNext.ImageIndex = 2;
			this.tbbNext.ToolTipText = "次ﾍ";
			// 
			// tbbLast
			// 
			this.tbbLast.ImageIndex = 3;
			this.tbbLast.ToolTipText = "最終ﾍ";
			// 
			// timCheckSelect
			// 
			this.timCheckSelect.Tick += new System.EventHandler(this.timCheckSelect_Tick);
			// 
			// CtlDispLog
			// 
			this.Controls.Add(this.tlbNavigator);
			this.Controls.Add(this.grpGrid);
			this.Controls.Add(this.grpNavigator);
			this.DockPadding.Bottom = 4;
			this.DockPadding.Left = 8;
			this.DockPadding.Right = 8;
			this.Name = "CtlDispLog";
			this.Size = new System.Drawing.Size(520, 320);
			this.Load += new System.EventHandler(this.CtlDispLog_Load);
			((System.ComponentModel.ISupportInitialize)(this.dt)).EndInit();
			this.grpGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grdLog)).EndInit();
			this.ResumeLayout(false);

		}

		///////////////////////////
		// =Events	Events	Events
		///////////////////////////
		private void CtlDispLog_Load(object sender, System.EventArgs e)
		{
			// Loading starts with no condition, so the grid stays empty until SetCondition is
			// called.
			strWhereCondition="";

			//datatable定義
			dt=new System.Data.DataTable();
			// These names must match the MappingName of the column styles in gtsLogGrid. The
			// table's empty TableName matches the style's empty MappingName, which is what lets
			// the styles apply.
			dt.Columns.Add(new DataColumn("LogDate", typeof(string)));
			dt.Columns.Add(new DataColumn("LogFlag_PrintBarrier", typeof(string)));
			dt.Columns.Add(new DataColumn("LogGroup", typeof(string)));
			dt.Columns.Add(new DataColumn("LogAccount", typeof(string)));
			dt.Columns.Add(new DataColumn("UserName", typeof(string)));
			dt.Columns.Add(new DataColumn("CompanyName", typeof(string)));
			dt.Columns.Add(new DataColumn("PostName", typeof(string)));
			dt.Columns.Add(new DataColumn("LogJobTitle", typeof(string)));
			// BindToGrid stores the text of each page count in these int columns, so every such
			// value has to convert to an int.
			dt.Columns.Add(new DataColumn("LogAllPages", typeof(int)));
			dt.Columns.Add(new DataColumn("LogPages", typeof(int)));
			dt.Columns.Add(new DataColumn("LogOutPages", typeof(int)));
			dt.Columns.Add(new DataColumn("LogDuplex", typeof(string)));
			dt.Columns.Add(new DataColumn("Flag_Stamp_Off", typeof(string)));
			dt.Columns.Add(new DataColumn("ComputerName", typeof(string)));
			dt.Columns.Add(new DataColumn("IP", typeof(string)));
			dt.Columns.Add(new DataColumn("MAC", typeof(string)));
			// Shown as the last two style columns. grdLog_DoubleClick reads them by grid column
			// index 20 and 21, not by their position in dt.
			dt.Columns.Add(new DataColumn("columnStyleJobTitlePlural", typeof(string)));
			dt.Columns.Add(new DataColumn("columnStyleJobTitle_No", typeof(string)));
			dt.Columns.Add(new DataColumn("LogPrinter", typeof(string)));
			dt.Columns.Add(new DataColumn("LogPrinterDriver", typeof(string)));
			dt.Columns.Add(new DataColumn("LogPrinterPort", typeof(string)));
			dt.Columns.Add(new DataColumn("LogInputDateTime", typeof(string)));

			//datagrid初期化
			// No new row: Mono's read-only DataGrid otherwise tries to edit a row it never made.
			dt.DefaultView.AllowNew=false;
			this.grdLog.DataSource=dt;

			// recordCount is still 0 at this point, so all four navigation buttons start disabled.
			CheckNavigator();

			//statusbarにメッセージ
			FrmMain objMainForm=(FrmMain)this.FindForm();
			// The hosting form must be a FrmMain. Any other form fails the cast here.
			objMainForm.SetStatusBar(comm.Common.GetResourceString("IDS_LOGVIEW_LOGDISP_STATUS"));


		}

		///////////////////////////
		// Set Condition
		///////////////////////////
		public int SetCondition(string strCondition)
		{
			// Rows are cleared even for an empty condition. An empty string leaves the grid blank
			// and returns 0 while keeping the old condition and button states.
			dt.Rows.Clear();
			if (strCondition.Length>0)
			{
				strWhereCondition=strCondition;
				curPage=1;
				// Returns the number of rows loaded, 0 when nothing matches, or -1 when a query or
				// a row conversion threw. Only a positive count enables the buttons.
				recordCount=BindFirst();
				CheckNavigator();
				return recordCount;
			}
			else
			{
				return 0;
			}
		}
		///////////////////////////
		// Check Navigator
		///////////////////////////
		private void CheckNavigator()
		{
			// Any positive count enables all four buttons. The toolbar handler then turns First or
			// Last off depending on which end was just shown.
			if (recordCount>0)
			{
				tbbFirst.Enabled=true;
				tbbPreview.Enabled=true;
				tbbNext.Enabled=true;
				tbbLast.Enabled=true;
			}
			else
			{
				tbbFirst.Enabled=false;
				tbbPreview.Enabled=false;
				tbbNext.Enabled=false;
				tbbLast.Enabled=false;
			}
		}

		///////////////////////////
		// Get A Data[String] from Database
		///////////////////////////
		private string GetADataString(string strSql)
		{
			try
			{
				System.Data.Odbc.OdbcCommand myCommand=new System.Data.Odbc.OdbcCommand(strSql, CAccessDB.connection);
				myCommand.Transaction=CAccessDB.myTransaction;
				// A query with no rows gives null and a NULL value gives DBNull, whose text is
				// empty. Both, like any exception, come back as "".
				object obj=myCommand.ExecuteScalar();
				if (obj!=null)
				{
					return obj.ToString();
				}
				else
				{
					return "";
				}
			}
			catch
			{
				return "";
			}
		}

		///////////////////////////
		// Bind[Common]:Bind a dataset to listbox
		///////////////////////////
		private int BindToGrid(string strSelectedID,ulong lMinID,ulong lMaxID)
		{
			string strSql;
			int intCnt=0;

			// Joins group, account, company and department data to the chosen IDs. The ID range
			// and the IN list limit the rows to one page. With no ORDER BY, row order is whatever
			// the database returns.
			strSql=string.Format("SELECT DISTINCT P.*, G.GroupName AS GroupName,A.Name,P.CompanyName,P.PostName " + 
				"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
				"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
				"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
				"WHERE P.ID>={0} AND P.ID<={1} AND P.ID IN({2}) ", lMinID.ToString(), lMaxID.ToString(), strSelectedID);

			// Publishes the current page's ID list and bounds to FrmMain's static fields, which
			// can be read from outside this control.
			FrmMain.strSelectedID=strSelectedID;
			FrmMain.PAGESIZE = CtlDispLog.PAGESIZE;
			FrmMain.nMaxID=this.nMaxID;
			FrmMain.nMinID=this.nMinID;

			try
			{
				// The log query timeout is read from the registry for this query. It is set back
				// to 30 only after Fill returns normally.
				CAccessDB.Timeout=CAccessReg.CReadRegLogQueryTimeOut();
				System.Data.DataSet dsLog=CAccessDB.Fill(strSql);
				CAccessDB.Timeout=30;

				// With zero rows returned, intCnt stays 0 and the grid is left as it was.
				if (dsLog.Tables[0].Rows.Count>0)
				{
					// Rows are added while the grid is unbound: Mono's DataGrid, bound to an empty
					// table on screen, fails on the first added row and then ignores row selection.
					this.grdLog.DataSource=null;
					//データがあったときの処理
					for (int i=0;i<dsLog.Tables[0].Rows.Count;i++)
					{
						DataRow dr=dsLog.Tables[0].Rows[i];
						DataRow objRow=dt.NewRow();

						// PrintDateTime is parsed with the current culture and rewritten as
						// "yyyy/MM/dd HH:mm:ss". If any parse throws, the catch returns -1 with
						// the grid still unbound and dt holding only the rows added before the
						// failure.
						objRow["LogDate"]=System.DateTime.Parse(dr["PrintDateTime"].ToString()).ToString("yyyy/MM/dd HH:mm:ss");
						objRow["LogGroup"]=dr["GroupName"].ToString();
						objRow["LogAccount"]=dr["Account"].ToString();
						objRow["UserName"]=dr["Name"].ToString();
						objRow["CompanyName"]=dr["CompanyName"].ToString();
						objRow["PostName"]=dr["PostName"].ToString();
						objRow["LogJobTitle"]=dr["JobTitle"].ToString();
						objRow["LogAllPages"]=dr["AllPages"].ToString();
						objRow["LogPages"]=dr["Pages"].ToString();
						objRow["LogOutPages"]=dr["OutPages"].ToString();
						// Only the text "0" gets the first label. Any other value, including a
						// NULL read as empty text, gets the second one.
						if (dr["Duplex"].ToString()=="0")
						{
							objRow["LogDuplex"]="片面";
						}
						else
						{
							objRow["LogDuplex"]="両面";
						}
						objRow["LogPrinter"]=dr["Printer"].ToString();
						objRow["LogPrinterDriver"]=dr["PrinterDriver"].ToString();
						objRow["LogPrinterPort"]=dr["PrinterPort"].ToString();
						objRow["LogInputDateTime"]=System.DateTime.Parse(dr["InputDateTime"].ToString()).ToString("yyyy/MM/dd HH:mm:ss");
						objRow["ComputerName"]=dr["ComputerName"].ToString();
						objRow["IP"]=dr["IP"].ToString();
						objRow["MAC"]=dr["MAC"].ToString();
						// The stamp flag and the PrintBarrier flag each count as set only for the
						// exact text "1", and the label text comes from resources.
						if(dr["Flag_Stamp_Off"].ToString() == "1")
						{
							objRow["Flag_Stamp_Off"]= comm.Common.GetResourceString("IDS_PB3LUP_LOGCSVEXP_ARI");
						}
						else
						{
							objRow["Flag_Stamp_Off"]= comm.Common.GetResourceString("IDS_PB3LUP_LOGCSVEXP_NASI");
						}
						if(dr["Flag_PrintBarrier"].ToString() == "1")
						{
							objRow["LogFlag_PrintBarrier"]= comm.Common.GetResourceString("IDS_PB3LUP_LOGFPB_ARI");
						}
						else
						{
							objRow["LogFlag_PrintBarrier"]= comm.Common.GetResourceString("IDS_PB3LUP_LOGFPB_NASI");
						}

						// 複数ドキュメント名の有無,ドキュメントNo
						objRow["columnStyleJobTitlePlural"]=(dr["JobTitlePlural"].ToString() == "0" ?"なし":"あり");
						// Kept in the hidden column so a double-click can pass this number to
						// FrmLogDoc.
						objRow["columnStyleJobTitle_No"]=dr["JobTitle_No"].ToString();

						dt.Rows.Add(objRow);
						intCnt++;

					}
					this.grdLog.DataSource=dt;
				}
			}
			catch
			{
				intCnt=-1;
			}
			return intCnt;
		}

		///////////////////////////
		// Page:View First Page
		///////////////////////////
		private int BindFirst()
		{
			// Loads the first page. It takes the lowest PAGESIZE IDs that match the condition, in
			// ascending order, and then loads those rows.
			string strSql;
			string strSelectedID="";
			int intCnt=0;

			// Set before the query runs, so bFirst is true even when the query fails.
			bFirst=true;

			strSql=string.Format(
				"SELECT DISTINCT TOP {0} P.ID " + 
				"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
				"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
				"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
				"WHERE 1=1 {1} " +
				"ORDER BY P.ID "
				, CtlDispLog.PAGESIZE.ToString(), strWhereCondition);

			try
			{
				dt.Rows.Clear();
				CAccessDB.Timeout=CAccessReg.CReadRegLogQueryTimeOut();
				ds=CAccessDB.Fill(strSql);

				if (ds.Tables[0].Rows.Count>0)
				{
					for (int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						// Builds a comma-separated ID list, then drops the leading comma. For
						// example, IDs 5, 7 and 9 give "5,7,9".
						strSelectedID=strSelectedID+","+ds.Tables[0].Rows[i]["ID"].ToString();
					}
					strSelectedID=strSelectedID.Remove(0,1);

					// The ascending order makes the first row the minimum and the last row the
					// maximum. In the 5, 7, 9 example, nMinID is 5 and nMaxID is 9.
					nMinID=ulong.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
					nMaxID=ulong.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count-1]["ID"].ToString());

					intCnt=BindToGrid(strSelectedID,nMinID,nMaxID);
				}
				CAccessDB.Timeout=30;
			}
			catch
			{
				intCnt=-1;
			}

			return intCnt;
		}

		///////////////////////////
		// Page:View Next Page
		///////////////////////////
		private int BindNext()
		{
			string strSql;
			string strSelectedID="";
			// Keyset paging: with nMaxID at 250 and a user condition " AND X", the WHERE clause
			// becomes "1=1 AND P.ID>250 AND X".
			string strAdvCondition=" AND P.ID>"+nMaxID.ToString()+strWhereCondition;
			int intCnt=0;

			strSql=string.Format(
				"SELECT DISTINCT TOP {0} P.ID " + 
				"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
				"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
				"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
				"WHERE 1=1 {1} " +
				"ORDER BY P.ID " 
				, CtlDispLog.PAGESIZE.ToString(), strAdvCondition);

			try
			{
				CAccessDB.Timeout=CAccessReg.CReadRegLogQueryTimeOut();
				ds=CAccessDB.Fill(strSql);

				if (ds.Tables[0].Rows.Count>0)
				{
					// dt is cleared only once a next page exists. With no rows, the current page
					// and its bounds stay as they are and 0 is returned, which makes the handler
					// show its message.
					dt.Rows.Clear();
					for (int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						strSelectedID=strSelectedID+","+ds.Tables[0].Rows[i]["ID"].ToString();
					}
					strSelectedID=strSelectedID.Remove(0,1);


					nMinID=ulong.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
					nMaxID=ulong.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count-1]["ID"].ToString());

					intCnt=BindToGrid(strSelectedID,nMinID,nMaxID);
				}
				CAccessDB.Timeout=30;
			}
			catch
			{
				intCnt=-1;
			}

			return intCnt;
		}

		///////////////////////////
		// Page:View Privious Page
		///////////////////////////
		private int BindPrev()
		{
			string strSql;
			string strSelectedID="";
			// Takes the IDs just below the current page, highest first, so the TOP rows are the
			// ones nearest nMinID.
			string strAdvCondition=" AND P.ID<"+nMinID.ToString()+strWhereCondition;
			int intCnt=0;

			strSql=string.Format(
				"SELECT DISTINCT TOP {0} P.ID " + 
				"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
				"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
				"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
				"WHERE 1=1 {1} " +
				"ORDER BY P.ID DESC " 
				, CtlDispLog.PAGESIZE.ToString(), strAdvCondition);

			try
			{
				CAccessDB.Timeout=CAccessReg.CReadRegLogQueryTimeOut();
				ds=CAccessDB.Fill(strSql);
				CAccessDB.Timeout=30;

				// A partial page means the start has been reached, so the first full page is
				// reloaded instead. For example, with nMinID at 150 and only 60 IDs below it,
				// BindFirst shows the lowest 100 IDs.
				if (ds.Tables[0].Rows.Count>0 && ds.Tables[0].Rows.Count<CtlDispLog.PAGESIZE)
				{
					intCnt=BindFirst();
				}
				else if (ds.Tables[0].Rows.Count>0)
				{
					dt.Rows.Clear();
					for (int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						strSelectedID=strSelectedID+","+ds.Tables[0].Rows[i]["ID"].ToString();
					}
					strSelectedID=strSelectedID.Remove(0,1);

					//逆順なので、最終行のMin,Maxに反転させる
					nMaxID=ulong.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
                    // The descending order puts the maximum in the first row and the minimum in
                    // the last.
                    nMinID=ulong.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count-1]["ID"].ToString());

					intCnt=BindToGrid(strSelectedID,nMinID,nMaxID);
				}
			}
			catch
			{
				intCnt=-1;
			}

			return intCnt;
		}

		///////////////////////////
		// Page:View Last Page
		///////////////////////////
		private int BindLast()
		{
			// Loads the last page from the highest PAGESIZE matching IDs, taken in descending
			// order.
			string strSql;
			string strSelectedID="";
			int intCnt=0;

			strSql=string.Format(
				"SELECT DISTINCT TOP {0} P.ID " + 
				"FROM T_PrintLog P LEFT JOIN T_JobTitle J ON J.JobTitle_No = P.JobTitle_No " +
				"LEFT JOIN T_Group G ON P.GroupID=G.ID " +
				"LEFT JOIN T_Account A ON A.GroupID=P.GroupID AND A.Account=P.Account AND A.Domain=P.Domain " +
				"WHERE 1=1 {1} " +
				"ORDER BY P.ID DESC"
				, CtlDispLog.PAGESIZE.ToString(), strWhereCondition);

			try
			{
				dt.Rows.Clear();
				CAccessDB.Timeout=CAccessReg.CReadRegLogQueryTimeOut();
				ds=CAccessDB.Fill(strSql);
				CAccessDB.Timeout=30;

				if (ds.Tables[0].Rows.Count>0)
				{
					for (int i=0;i<ds.Tables[0].Rows.Count;i++)
					{
						strSelectedID=strSelectedID+","+ds.Tables[0].Rows[i]["ID"].ToString();
					}
					strSelectedID=strSelectedID.Remove(0,1);

					//逆順なので、最終行のMin,Maxに反転させる
					nMaxID=ulong.Parse(ds.Tables[0].Rows[0]["ID"].ToString());
					nMinID=ulong.Parse(ds.Tables[0].Rows[ds.Tables[0].Rows.Count-1]["ID"].ToString());

					intCnt=BindToGrid(strSelectedID,nMinID,nMaxID);
				}
				else
				{
					// When no record matches, dt is already empty and both bounds go back to 0.
					nMaxID=0;
					nMinID=0;
				}
			}
			catch
			{
				intCnt=-1;
			}

			return intCnt;
		}

		/////////////////////////////
		// Toolbar Clicked
		/////////////////////////////
		private void tlbNavigator_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			//カーソルを砂時計に
			this.Cursor = Cursors.WaitCursor;

			//Navigator Button Click
			switch (tlbNavigator.Buttons.IndexOf(e.Button))
			{
				// Buttons are told apart by their position in tlbNavigator.Buttons. Reordering the
				// buttons changes which action each one triggers.
				case 0:		//First Button
					curPage=1;
					// Does nothing but show a message while the first page is already on screen.
					if (!bFirst)
					{
						recordCount=BindFirst();
						bFirst=true;
						bLast=false;
						tbbFirst.Enabled =false ;
						tbbLast.Enabled=true;
					}
					else
					{
						MessageBox.Show(this, comm.Common.GetResourceString("MES_LOGVIEW_FIND_FIRST_NOT"),
										comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
										MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
					break;
				case 1:		//Privious(PageUp) Button

					// Prev and Next always query. A result of 0 means the page on screen was kept.
					// A result of -1 shows no message at all.
					curPage=curPage-1;
					recordCount=BindPrev();
					bLast=false;
					// This is cleared even when BindPrev fell back to BindFirst, so First stays
					// usable afterwards.
					bFirst=false;
					if (recordCount==0)
					{
						MessageBox.Show(this, comm.Common.GetResourceString("MES_LOGVIEW_FIND_PREV_NOT"),
										comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
										MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
					tbbFirst.Enabled =true ;
					tbbLast.Enabled=true;
					break;
				case 2:		//Next(PageDown) Button
					curPage=curPage+1;
					recordCount=BindNext();
					bLast=false;
					bFirst=false;
					if (recordCount==0)
					{
						MessageBox.Show(this, comm.Common.GetResourceString("MES_LOGVIEW_FIND_NEXT_NOT"),
										comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
										MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
					tbbFirst.Enabled =true ;
					tbbLast.Enabled=true;
					break;
				case 3:		//Last Button
					// The Last button is guarded the same way as First, using bLast.
					if (!bLast)
					{
						recordCount=BindLast();
						bLast=true;
						bFirst=false;
						tbbFirst.Enabled=true;
						tbbLast.Enabled=false;
					}
					else
					{
						MessageBox.Show(this, comm.Common.GetResourceString("MES_LOGVIEW_FIND_LAST_NOT"),
										comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
										MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					}
					break;
				default:
					break;
			}

			//カーソルを戻す
			this.Cursor = Cursors.Default;
			// Published again after every click so FrmMain sees the bounds of the page now shown.
			FrmMain.PAGESIZE = CtlDispLog.PAGESIZE;
			FrmMain.nMaxID=this.nMaxID;
			FrmMain.nMinID=this.nMinID;

		}

		/////////////////////////////
		// DataGrid Event
		/////////////////////////////
		private void grdLog_CurrentCellChanged(object sender, System.EventArgs e)
		{

			// A negative row number means there is no current row, so there is nothing to
			// highlight.
			int intRow=this.grdLog.CurrentCell.RowNumber;

			if (intRow<0)
			{
				return;
			}

			// Walks every dt row so that at most the current row stays highlighted.
			for (int cnt=0;cnt<dt.Rows.Count;cnt++)
			{
				if (intRow==cnt && !this.grdLog.IsSelected(cnt))
				{
					this.grdLog.Select(intRow);
				}
				else
				{
					this.grdLog.UnSelect(cnt);
				}
			}

			// On the first or last row, the timer is switched on so its ticks can re-select the
			// current row. Every other row switches it off.
			if (dt.Rows.Count>0 && (this.grdLog.CurrentRowIndex==dt.Rows.Count-1||this.grdLog.CurrentRowIndex==0))
			{
				//一行目以下の場合に強制選択解除を回避するために、timerでチェック
				timCheckSelect.Enabled=true;
			}
			else
			{
				timCheckSelect.Enabled=false;
			}
				
		}

		/////////////////////////////
		// ErrorMessageBox
		/////////////////////////////
		private void ErrorMessageBox(string strMessage)
		{
			// Shows strMessage as an exclamation box, using the same resource title as the
			// navigation messages.
			MessageBox.Show(this, strMessage, 
				comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
				MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
		}

		/////////////////////////////
		// DataGrid Click Event
		/////////////////////////////
		private void grdLog_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Any exception from selecting here, for example when there is no current row, is
				// swallowed.
				grdLog.Select(grdLog.CurrentRowIndex);
			}
			catch{
			}
		}

		/////////////////////////////
		// MouseUp
		//タイトル行クリック時の強制選択解除防止のため
		/////////////////////////////
		private void grdLog_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// Selects the current row again after a mouse release, and any failure is
				// swallowed.
				grdLog.Select(grdLog.CurrentRowIndex);
			}
			catch{
			}
		}

		/////////////////////////////
		// Check Grid Selection
		//タイトル行クリック時の強制選択解除防止のため
		/////////////////////////////
		private void timCheckSelect_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Runs on every tick while enabled, with the WinForms default interval of 100 ms,
				// and re-selects the current row whenever it has lost its highlight.
				if (!grdLog.IsSelected(grdLog.CurrentRowIndex))
				{
					grdLog.Select(grdLog.CurrentRowIndex);
				}
			}
			catch{
			}
		}

		/////////////////////////////
		// DataGrid Double click Event
		/////////////////////////////
		private void grdLog_DoubleClick(object sender, System.EventArgs e)
		{
			// A negative index means no current row, so nothing is opened.
			if(grdLog.CurrentRowIndex < 0) return;

			// 複数ジョブ名(20列目),ドキュメントNo(21列目)
			string strPlural = (string) grdLog[grdLog.CurrentRowIndex,20].ToString();
			// Indexes 20 and 21 are positions in gtsLogGrid's column styles, so reordering those
			// styles changes which values are read here.
			string strNo     = (string) grdLog[grdLog.CurrentRowIndex,21].ToString();
			// This is the same literal that BindToGrid writes when JobTitlePlural is anything
			// other than "0".
			if(strPlural == "あり")
			{
				FrmLogDoc objFrmLogDoc=new FrmLogDoc();
				objFrmLogDoc.strJobTitle_No=strNo;
				// The document number is set before the dialog opens. ShowDialog blocks until the
				// user closes it.
				objFrmLogDoc.ShowDialog();
			}
		}
	}
}
