/*
 * Main window and start-up sequence of an administration tool that manages users, print logs and
 * reports stored in a database reached through CAccessDB. Main lets only one process run through a
 * named mutex. It connects to the database or runs the connection wizard, seeds missing default
 * rows, and may ask for a password before showing FrmMain modally. Inside the form, SetLeftNav and
 * BuildLeft rebuild one task group in the left pane. SetRightNav keeps one docked page control in
 * front, and isRExist compares that page with the request and disposes or hides it. isClose reads
 * the front page's IsClosable into isCloseable, which both navigation methods obey. Report
 * creation goes through ReportFactory and returns through a delegate or a window message to
 * ShowReport.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Data.Odbc;
	using System.Diagnostics;
	using System.Drawing;
	using System.Runtime.InteropServices;
	using System.Security.Permissions;
	using System.Threading;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;
	using XPDock;
	using System.ServiceProcess;
	using System.Security.Cryptography;
	using System.Collections.Generic;
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Custom window message number matched in WndProc. When it arrives, ShowReport runs.
		/// CreateReport passes this form's handle to ReportFactory, which makes this window the
		/// target for that message.
		/// </summary>
		private const int WM_PBC_REPORTCREATED = 0x659;
		/// <summary>
		/// Named mutex created when the class is first touched. Main's single-instance check
		/// creates its own mutex under a different name.
		/// </summary>
		private static Mutex mutex = new Mutex(false, "PrintBarrierCoporateEdition");
		/// <summary>
		/// Printer list file name. The constructor appends it to the startup folder, and the
		/// leading backslash supplies the path separator.
		/// </summary>
		private const string GIniFilePath = "\\Printer.lst";
        private const int WM_CLOSE = 0x0010;
		/// <summary>
		/// Show command passed to ShowWindowAsync. The Win32 value 5 shows the window in its
		/// current size and position.
		/// </summary>
		private const int WS_SHOW = 5;
		private const string STR_PIC_DW = "res\\pic6.bmp";
		private const string STR_PIC_UP = "res\\pic2.bmp";
		#region Windows 窗体设计器生成的代码
		internal System.Windows.Forms.MenuItem MenuItem15;
		internal System.Windows.Forms.StatusBarPanel StatusBarPanel1;
		internal System.Windows.Forms.StatusBarPanel StatusBarPanel2;
		internal System.Windows.Forms.MenuItem mnuFile;
		internal System.Windows.Forms.MenuItem mnuPassword;
		private System.Windows.Forms.MenuItem mnuReportWizard;
		internal System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuWizard;
		private System.Windows.Forms.MenuItem mnuDBCreate;
		internal System.Windows.Forms.MainMenu MainMenu;
		internal System.Windows.Forms.MenuItem mnuManagement;
		internal System.Windows.Forms.MenuItem mnuEnvironment;
		internal System.Windows.Forms.MenuItem mnuUserManage;
		internal System.Windows.Forms.ImageList ImageList;
		internal System.Windows.Forms.MenuItem mnuLogCollect;
		internal System.Windows.Forms.MenuItem mnuReportCreate;
		internal System.Windows.Forms.MenuItem mnuLogShow;
		internal System.Windows.Forms.MenuItem mnuOption;
		internal System.Windows.Forms.MenuItem mnuHelp;
		internal System.Windows.Forms.MenuItem mnuHelpContent;
		internal System.Windows.Forms.MenuItem mnuVersion;
		internal System.Windows.Forms.ToolBarButton tblExit;
		internal System.Windows.Forms.ToolBarButton tblConnect;
		internal System.Windows.Forms.ToolBarButton tblHelp;
		internal System.Windows.Forms.ToolBarButton tblLogCollect;
		internal System.Windows.Forms.ToolBarButton tblSetPassword;
		internal System.Windows.Forms.ToolBarButton tblSeperate1;
		internal System.Windows.Forms.ToolBarButton tblManagerUser;
		internal System.Windows.Forms.ToolBarButton tblMakeReport;
		internal System.Windows.Forms.ToolBarButton tblSeperate2;
		private System.ComponentModel.IContainer components;
		internal System.Windows.Forms.StatusBar stbMain;
		internal System.Windows.Forms.ToolBar tlbMain;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.MenuItem menuItem1;
		private XPPanel expSetting;
		private TaskItem tskGetUserInfo;
		private TaskItem tskSubConstruct;
		private TaskItem tskSubManage;
		private TaskItem tskDateSel;
		private TaskPane lftPanel;
		private TaskItem tskReportMake;
		private TaskItem tskReportMakeSchedule;
		private TaskItem tskLogExport;
		private TaskItem tskLoadUser;
		public static string strSqlCondition;
		public static string strSelectedID;
		public static ulong nMinID;
		public static ulong nMaxID;
		public static int PAGESIZE;
		private XPPanel expReport;
		private XPPanel expManage;
		private TaskItem tskUserSeek;
		private TaskItem tskExportUserInfo;
		internal TaskItem tskUserUpdate;
		private XPPanel expPrint;
		private System.Windows.Forms.Label lblBWl;
		private System.Windows.Forms.Label lbllCl;
		private System.Windows.Forms.Label lblBW;
		private System.Windows.Forms.Label lblColor;
		private XPPanel expLogSeek;
		private TaskItem tskLogScan;
		private XPPanel expLogGather;
		private TaskItem tskGetLog;
		private TaskItem tskLogHis;
		private TaskItem tskLogDel;
		private XPPanel newPanel;
		private XPPanel expSeekName;
		private System.Windows.Forms.Label lblGroupName;
		public System.Windows.Forms.Label lblGroup;
		private System.Windows.Forms.Label lblAccountName;
		public System.Windows.Forms.Label lblAccount;
		private System.Windows.Forms.Label lblDateName;
		public System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.Label lblTimeName;
		public System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblUserName;
		public System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.Label lblCompanyName;
		public System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.Label lblPositionName;
		public System.Windows.Forms.Label lblPosition;
		private System.Windows.Forms.Label lblKeyWordName;
		public System.Windows.Forms.Label lblKeyWord;
		private System.Windows.Forms.Label lblPageName;
		public System.Windows.Forms.Label lblPage;
		private System.Windows.Forms.Label lblDuplexName;
		public System.Windows.Forms.Label lblDuplex;
		private System.Windows.Forms.Label lblStampOFFName;
		public System.Windows.Forms.Label lblStampOFF;
		private System.Windows.Forms.Label lblComputerName;
		public System.Windows.Forms.Label lblComputer;
		private System.Windows.Forms.Label lblIPAddrName;
		public System.Windows.Forms.Label lblIPAddr;
		private System.Windows.Forms.Label lblMACAddrName;
		public System.Windows.Forms.Label lblMACAddr;
		private System.Windows.Forms.Label lblPrinterName;
		public System.Windows.Forms.Label lblPrinter;
		private System.Windows.Forms.Label lblPrinterDriverName;
		public System.Windows.Forms.Label lblPrinterDriver;
		private System.Windows.Forms.Label lblPrinterPortName;
		public System.Windows.Forms.Label lblPrinterPort;
		private System.Windows.Forms.Label lblInputDateTimeName;
		public System.Windows.Forms.Label lblInputDateTime;
		public System.Windows.Forms.Label lblFlag_PrintBarrier;
		public System.Windows.Forms.Label lblFlag_PrintBarrierName;
		private System.Windows.Forms.Label lblPDFName;
		public System.Windows.Forms.Label lblPDF;
		/// <summary>
		/// Page controls for the right-hand area. Each field holds the instance that SetRightNav
		/// created most recently. isRExist and isClose reach the page at Controls[0] through these
		/// fields, so a field must refer to the control that is actually on the form.
		/// </summary>
		public CtlReportChart ctlReportChart;
		CtlManagerUser ctlManagerUser;
		CtlgrdDomainServer ctlgrdDomainServer;
		CtlSubManageBulid ctlSubManageBulid;
		CtlDispLog ctlDispLog;
		CtlColLogHis ctlColLogHis;
		CtlDelLog ctlDelLog;
		CtlColLogSch ctlColLogSch;
		public CtlReportDataSet ctlReportDataSet;
		CtlgrdSubManager ctlgrdSubManager;
		CtlReportschedule ctlReportschedule;
		/// <summary>
		/// Tells isRExist and mnuDBCreate_Click whether a report data page is being kept alive
		/// behind a report chart. When it is true, they treat ctlReportDataSet as live and show,
		/// dispose or flag it.
		/// </summary>
		public bool bDataExist = false;
		/// <summary>
		/// Result of the last isClose call. SetLeftNav refuses to rebuild the left pane while it is
		/// false, so a busy page also freezes the task groups.
		/// </summary>
		public bool isCloseable = true;
		/// <summary>
		/// Number of the left task group currently built, from 1 to 5, or 0 before any group
		/// exists. SetLeftNav disposes the panels that belong to this number before it builds
		/// another group.
		/// </summary>
		private int iLeftPanel = 0;

		/// <summary>
		/// Holds the already running process found by Main when the mutex shows that another
		/// instance exists.
		/// </summary>
		private static Process instance;
		/// <summary>
		/// Factory created anew by each CreateReport call. ShowReport later hands it by reference
		/// to the chart page.
		/// </summary>
		private ReportFactory m_ReportFactory = null;
		/// <summary>
		/// Top-left point shared by the first panel of every task group. It is static, so every
		/// form instance uses the same point.
		/// </summary>
		private static Point Menupt = new Point(12, 12);
		private System.Drawing.Color bkColor;
		/// <summary>
		/// Connection saved before the connection wizard runs. If the user gives up,
		/// mnuDBCreate_Click puts it back into CAccessDB.connection.
		/// </summary>
		private OdbcConnection conBak;
		private CtlLoadUser ctlLoadUser;

		public FrmMain()
		{
            // bkColor and newPanel are set before InitializeComponent runs. The designer code does
            // not create newPanel.
            bkColor = SystemColors.Window;
            newPanel = new XPPanel();
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();

			// 添加构造函数代码
			string strIniFilePath  = System.Windows.Forms.Application.StartupPath + GIniFilePath;
			// Failures while creating the printer list file are swallowed so that the form still
			// opens when the startup folder cannot be written.
			try
			{
				// The file is created only when it is missing, so an existing list is never
				// overwritten here.
				if (!System.IO.File.Exists(strIniFilePath))
				{
					WinAPI.CreatePrinterInfoFile(strIniFilePath);
				}
			}
			catch
			{
			}

			// Because && binds tighter than ||, the test reads as: not NT, or NT with major
			// version 5 or lower that is not 5.1. For example, 5.0 or 5.2 loads the custom theme,
			// while 5.1 and 6.0 or later keep the default look.
			OperatingSystem oSv = Environment.OSVersion;
			if(oSv.Platform != PlatformID.Win32NT || (oSv.Version.Major != 5 || oSv.Version.Minor != 1) && oSv.Version.Major <= 5)
			{
				string strFilePath = System.Windows.Forms.Application.StartupPath + "\\ShellStyle.dll";
				// The custom theme is applied only when ShellStyle.dll exists beside the program.
				// Otherwise the task pane keeps its default appearance.
				if(System.IO.File.Exists(strFilePath))
				{
						lftPanel.UseCustomTheme(strFilePath);
				}
			}
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose and not from the
			// finalizer path, following the standard disposing pattern.
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
			this.MainMenu = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuPassword = new System.Windows.Forms.MenuItem();
			this.mnuReportWizard = new System.Windows.Forms.MenuItem();
			this.mnuWizard = new System.Windows.Forms.MenuItem();
			this.mnuDBCreate = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuManagement = new System.Windows.Forms.MenuItem();
			this.mnuEnvironment = new System.Windows.Forms.MenuItem();
			this.mnuUserManage = new System.Windows.Forms.MenuItem();
			this.mnuLogCollect = new System.Windows.Forms.MenuItem();
			this.mnuReportCreate = new System.Windows.Forms.MenuItem();
			this.mnuLogShow = new System.Windows.Forms.MenuItem();
			this.mnuOption = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpContent = new System.Windows.Forms.MenuItem();
			this.MenuItem15 = new System.Windows.Forms.MenuItem();
			this.mnuVersion = new System.Windows.Forms.MenuItem();
			this.ImageList = new System.Windows.Forms.ImageList(this.components);
			this.StatusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.StatusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.stbMain = new System.Windows.Forms.StatusBar();
			this.tblExit = new System.Windows.Forms.ToolBarButton();
			this.tblSetPassword = new System.Windows.Forms.ToolBarButton();
			this.tblSeperate1 = new System.Windows.Forms.ToolBarButton();
			this.tblManagerUser = new System.Windows.Forms.ToolBarButton();
			this.tblConnect = new System.Windows.Forms.ToolBarButton();
			this.tblMakeReport = new System.Windows.Forms.ToolBarButton();
			this.tblLogCollect = new System.Windows.Forms.ToolBarButton();
			this.tblSeperate2 = new System.Windows.Forms.ToolBarButton();
			this.tblHelp = new System.Windows.Forms.ToolBarButton();
			this.tlbMain = new System.Windows.Forms.ToolBar();
			this.splitter = new System.Windows.Forms.Splitter();
			this.lftPanel = new XPDock.TaskPane();
			this.expSeekName = new XPDock.XPPanel();
			this.lblAccountName = new System.Windows.Forms.Label();
			this.lblGroupName = new System.Windows.Forms.Label();
			this.lblAccount = new System.Windows.Forms.Label();
			this.lblGroup = new System.Windows.Forms.Label();
			this.lblPageName = new System.Windows.Forms.Label();
			this.lblKeyWordName = new System.Windows.Forms.Label();
			this.lblDateName = new System.Windows.Forms.Label();
			this.lblDate = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.lblTimeName = new System.Windows.Forms.Label();
			this.lblUserName = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.lblCompanyName = new System.Windows.Forms.Label();
			this.lblCompany = new System.Windows.Forms.Label();
			this.lblPositionName = new System.Windows.Forms.Label();
			this.lblPosition = new System.Windows.Forms.Label();
			this.lblStampOFFName = new System.Windows.Forms.Label();
			this.lblStampOFF = new System.Windows.Forms.Label();
			this.lblComputerName = new System.Windows.Forms.Label();
			this.lblComputer = new System.Windows.Forms.Label();
			this.lblIPAddrName = new System.Windows.Forms.Label();
			this.lblIPAddr = new System.Windows.Forms.Label();
			this.lblMACAddrName = new System.Windows.Forms.Label();
			this.lblMACAddr = new System.Windows.Forms.Label();
			this.lblPrinterName = new System.Windows.Forms.Label();
			this.lblPrinter = new System.Windows.Forms.Label();
			this.lblPrinterDriverName = new System.Windows.Forms.Label();
			this.lblPrinterDriver = new System.Windows.Forms.Label();
			this.lblPrinterPortName = new System.Windows.Forms.Label();
			this.lblPrinterPort = new System.Windows.Forms.Label();
			this.lblInputDateTimeName = new System.Windows.Forms.Label();
			this.lblInputDateTime = new System.Windows.Forms.Label();
			this.lblPage = new System.Windows.Forms.Label();
			this.lblKeyWord = new System.Windows.Forms.Label();

			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lftPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.expSeekName)).BeginInit();
			this.SuspendLayout();
			// 
			// MainMenu
			// 
			this.MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuFile,
																					 this.mnuManagement,
																					 this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuPassword,
																					this.mnuReportWizard,
																					this.mnuDBCreate,
																					this.mnuExit,
																					this.menuItem1});
			this.mnuFile.Text = "ファイル(&F)";
			// 
			// mnuPassword
			// 
			this.mnuPassword.Index = 0;
			this.mnuPassword.Text = "管理者設定（&M）...";
			this.mnuPassword.Click += new System.EventHandler(this.mnuPassword_Click);
			// 
			// mnuReportWizard
			// 
			this.mnuReportWizard.Index = 1;
			this.mnuReportWizard.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.mnuWizard});
			this.mnuReportWizard.Text = "ウイザード（&W）";
			// 
			// mnuWizard
			// 
			this.mnuWizard.Index = 0;
			this.mnuWizard.Text = "レポート作成（&R）...";
			this.mnuWizard.Click += new System.EventHandler(this.mnuWizard_Click);
			// 
			// mnuDBCreate
			// 
			this.mnuDBCreate.Index = 2;
			this.mnuDBCreate.Text = "ユーザー管理サーバ接続（&C）...";
			this.mnuDBCreate.Click += new System.EventHandler(this.mnuDBCreate_Click);
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 3;
			this.mnuExit.Text = "終了(&X)";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "CReportID<Debug>";
			this.menuItem1.Visible = false;
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// mnuManagement
			// 
			this.mnuManagement.Index = 1;
			this.mnuManagement.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuEnvironment,
																						  this.mnuUserManage,
																						  this.mnuLogCollect,
																						  this.mnuReportCreate,
																						  this.mnuLogShow,
																						  this.mnuOption});
			this.mnuManagement.Text = "管理(&M)";
			// 
			// mnuEnvironment
			// 
			this.mnuEnvironment.Index = 0;
			this.mnuEnvironment.Text = "環境構築(&S)";
			this.mnuEnvironment.Click += new System.EventHandler(this.mnuEnvironment_Click);
			// 
			// mnuUserManage
			// 
			this.mnuUserManage.Index = 1;
			this.mnuUserManage.RadioCheck = true;
			this.mnuUserManage.Text = "ユーザー管理(&U)";
			this.mnuUserManage.Click += new System.EventHandler(this.mnuUserManage_Click);
			// 
			// mnuLogCollect
			// 
			this.mnuLogCollect.Index = 2;
			this.mnuLogCollect.Text = "ログ収集(&L)";
			this.mnuLogCollect.Click += new System.EventHandler(this.mnuLogCollect_Click);
			// 
			// mnuReportCreate
			// 
			this.mnuReportCreate.Index = 3;
			this.mnuReportCreate.Text = "レポート作成(&R)";
			this.mnuReportCreate.Click += new System.EventHandler(this.mnuReportCreate_Click);
			// 
			// mnuLogShow
			// 
			this.mnuLogShow.Index = 4;
			this.mnuLogShow.Text = "ログ検索(&V)";
			this.mnuLogShow.Click += new System.EventHandler(this.mnuLogShow_Click);
			// 
			// mnuOption
			// 
			this.mnuOption.Index = 5;
			this.mnuOption.Text = "オプション（&O）...";
			this.mnuOption.Click += new System.EventHandler(this.mnuOption_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 2;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuHelpContent,
																					this.MenuItem15,
																					this.mnuVersion});
			this.mnuHelp.Text = "ヘルプ(&H)";
			// 
			// mnuHelpContent
			// 
			this.mnuHelpContent.Index = 0;
			this.mnuHelpContent.Text = "ヘルプ目次(&H)";
			this.mnuHelpContent.Click += new System.EventHandler(this.mnuHelpContent_Click);
			// 
			// MenuItem15
			// 
			this.MenuItem15.Index = 1;
			this.MenuItem15.Text = "-";
			// 
			// mnuVersion
			// 
			this.mnuVersion.Index = 2;
			this.mnuVersion.Text = "バージョン情報(&A)";
			this.mnuVersion.Click += new System.EventHandler(this.mnuVersion_Click);
			// 
			// ImageList
			// 
			this.ImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.ImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ImageList.ImageStream")));
			this.ImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// StatusBarPanel2
			// 
			this.StatusBarPanel2.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.Raised;
			this.StatusBarPanel2.Text = "StatusBarPanel2";
			// 
			// stbMain
			// 
			this.stbMain.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.stbMain.Location = new System.Drawing.Point(0, 411);
			this.stbMain.Name = "stbMain";
			this.stbMain.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																					   this.StatusBarPanel1,
																					   this.StatusBarPanel2});
			this.stbMain.Size = new System.Drawing.Size(784, 16);
			this.stbMain.TabIndex = 8;
			// 
			// tblExit
			// 
			this.tblExit.ImageIndex = 9;
			this.tblExit.ToolTipText = "終了";
			// 
			// tblSetPassword
			// 
			this.tblSetPassword.ImageIndex = 11;
			this.tblSetPassword.ToolTipText = "管理者設定";
			// 
			// tblSeperate1
			// 
			this.tblSeperate1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tblManagerUser
			// 
			this.tblManagerUser.ImageIndex = 10;
			this.tblManagerUser.ToolTipText = "ユーザー管理";
			// 
			// tblConnect
			// 
			this.tblConnect.ImageIndex = 3;
			this.tblConnect.ToolTipText = "サーバ接続";
			// 
			// tblMakeReport
			// 
			this.tblMakeReport.ImageIndex = 12;
			this.tblMakeReport.ToolTipText = "レポート作成";
			// 
			// tblLogCollect
			// 
			this.tblLogCollect.ImageIndex = 7;
			this.tblLogCollect.ToolTipText = "ログ収集";
			// 
			// tblSeperate2
			// 
			this.tblSeperate2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tblHelp
			// 
			this.tblHelp.ImageIndex = 2;
			this.tblHelp.ToolTipText = "ヘルプ";
			// 
			// tlbMain
			// 
			this.tlbMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbMain.BackColor = System.Drawing.SystemColors.Menu;
			this.tlbMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.tblExit,
																					   this.tblSetPassword,
																					   this.tblSeperate1,
																					   this.tblManagerUser,
																					   this.tblConnect,
																					   this.tblMakeReport,
																					   this.tblLogCollect,
																					   this.tblSeperate2,
																					   this.tblHelp});
			this.tlbMain.ButtonSize = new System.Drawing.Size(23, 22);
			this.tlbMain.DropDownArrows = true;
			this.tlbMain.ImageList = this.ImageList;
			this.tlbMain.Location = new System.Drawing.Point(0, 0);
			this.tlbMain.Name = "tlbMain";
			this.tlbMain.ShowToolTips = true;
			this.tlbMain.Size = new System.Drawing.Size(784, 28);
			this.tlbMain.TabIndex = 7;
			this.tlbMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbMain_ButtonClick);
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(184, 28);
			this.splitter.MinExtra = 500;
			this.splitter.MinSize = 120;
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(8, 383);
			this.splitter.TabIndex = 139;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// lftPanel
			// 
			this.lftPanel.Animate = true;
			this.lftPanel.AutoScrollMargin = new System.Drawing.Size(12, 12);
			this.lftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.lftPanel.Location = new System.Drawing.Point( 0, 28 );
			this.lftPanel.Name = "lftPanel";
			this.lftPanel.Size = new System.Drawing.Size( 216, 383 );
			this.lftPanel.TabIndex = 141;
			// 
			// expSeekName
			// 
			this.expSeekName.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.expSeekName.Location = new System.Drawing.Point( 0, 0 );
			this.expSeekName.Name = "expSeekName";
			this.expSeekName.Size = new System.Drawing.Size( 186, 100 );
			this.expSeekName.TabIndex = 0;
			this.expSeekName.TaskPane = null;
			// 
			// lblAccountName
			// 
			this.lblAccountName.Location = new System.Drawing.Point( 0, 0 );
			this.lblAccountName.Name = "lblAccountName";
			this.lblAccountName.TabIndex = 0;
			// 
			// lblGroupName
			// 
			this.lblGroupName.Location = new System.Drawing.Point( 0, 0 );
			this.lblGroupName.Name = "lblGroupName";
			this.lblGroupName.TabIndex = 0;
			// 
			// lblAccount
			// 
			this.lblAccount.Location = new System.Drawing.Point( 0, 0 );
			this.lblAccount.Name = "lblAccount";
			this.lblAccount.TabIndex = 0;
			// 
			// lblGroup
			// 
			this.lblGroup.Location = new System.Drawing.Point( 0, 0 );
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.TabIndex = 0;
			// 
			// lblDateName
			// 
			this.lblDateName.Location = new System.Drawing.Point( 0, 0 );
			this.lblDateName.Name = "lblDateName";
			this.lblDateName.TabIndex = 0;
			// 
			// lblTimeName
			// 
			this.lblTimeName.Location = new System.Drawing.Point( 0, 0 );
			this.lblTimeName.Name = "lblTimeName";
			this.lblTimeName.TabIndex = 0;
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point( 0, 0 );
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.TabIndex = 0;
			// 
			// lblCompanyName
			// 
			this.lblCompanyName.Location = new System.Drawing.Point( 0, 0 );
			this.lblCompanyName.Name = "lblCompanyName";
			this.lblCompanyName.TabIndex = 0;
			// 
			// lblPositionName
			// 
			this.lblPositionName.Location = new System.Drawing.Point( 0, 0 );
			this.lblPositionName.Name = "lblPositionName";
			this.lblPositionName.TabIndex = 0;
			// 
			// lblStampOFFName
			// 
			this.lblStampOFFName.Location = new System.Drawing.Point( 0, 0 );
			this.lblStampOFFName.Name = "lblStampOFFName";
			this.lblStampOFFName.TabIndex = 0;
			// 
			// lblComputerName
			// 
			this.lblComputerName.Location = new System.Drawing.Point( 0, 0 );
			this.lblComputerName.Name = "lblComputerName";
			this.lblComputerName.TabIndex = 0;
			// 
			// lblIPAddrName
			// 
			this.lblIPAddrName.Location = new System.Drawing.Point( 0, 0 );
			this.lblIPAddrName.Name = "lblIPAddrName";
			this.lblIPAddrName.TabIndex = 0;
			// 
			// lblMACAddrName
			// 
			this.lblMACAddrName.Location = new System.Drawing.Point( 0, 0 );
			this.lblMACAddrName.Name = "lblMACAddrName";
			this.lblMACAddrName.TabIndex = 0;
			// 
			// lblPrinterName
			// 
			this.lblPrinterName.Location = new System.Drawing.Point( 0, 0 );
			this.lblPrinterName.Name = "lblPrinterName";
			this.lblPrinterName.TabIndex = 0;
			// 
			// lblPageName
			// 
			this.lblPageName.Location = new System.Drawing.Point( 0, 0 );
			this.lblPageName.Name = "lblPageName";
			this.lblPageName.TabIndex = 0;
			// 
			// lblKeyWordName
			// 
			this.lblKeyWordName.Location = new System.Drawing.Point( 0, 0 );
			this.lblKeyWordName.Name = "lblKeyWordName";
			this.lblKeyWordName.TabIndex = 0;
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point( 0, 0 );
			this.lblDate.Name = "lblDate";
			this.lblDate.TabIndex = 0;
			// 
			// lblTime
			// 
			this.lblTime.Location = new System.Drawing.Point( 0, 0 );
			this.lblTime.Name = "lblTime";
			this.lblTime.TabIndex = 0;
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point( 0, 0 );
			this.lblUser.Name = "lblUser";
			this.lblUser.TabIndex = 0;
			// 
			// lblCompany
			// 
			this.lblCompany.Location = new System.Drawing.Point( 0, 0 );
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.TabIndex = 0;
			// 
			// lblPosition
			// 
			this.lblPosition.Location = new System.Drawing.Point( 0, 0 );
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.TabIndex = 0;
			// 
			// lblStampOFF
			// 
			this.lblStampOFF.Location = new System.Drawing.Point( 0, 0 );
			this.lblStampOFF.Name = "lblStampOFF";
			this.lblStampOFF.TabIndex = 0;
			// 
			// lblComputer
			// 
			this.lblComputer.Location = new System.Drawing.Point( 0, 0 );
			this.lblComputer.Name = "lblComputer";
			this.lblComputer.TabIndex = 0;
			// 
			// lblIPAddr
			// 
			this.lblIPAddr.Location = new System.Drawing.Point( 0, 0 );
			this.lblIPAddr.Name = "lblIPAddr";
			this.lblIPAddr.TabIndex = 0;
			// 
			// lblMACAddr
			// 
			this.lblMACAddr.Location = new System.Drawing.Point( 0, 0 );
			this.lblMACAddr.Name = "lblMACAddr";
			this.lblMACAddr.TabIndex = 0;
			// 
			// lblPrinter
			// 
			this.lblPrinter.Location = new System.Drawing.Point( 0, 0 );
			this.lblPrinter.Name = "lblPrinter";
			this.lblPrinter.TabIndex = 0;
			// 
			// lblPage
			// 
			this.lblPage.Location = new System.Drawing.Point( 0, 0 );
			this.lblPage.Name = "lblPage";
			this.lblPage.TabIndex = 0;
			// 
			// lblKeyWord
			// 
			this.lblKeyWord.Location = new System.Drawing.Point( 0, 0 );
			this.lblKeyWord.Name = "lblKeyWord";
			this.lblKeyWord.TabIndex = 0;

			// 
			// FrmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(784, 427);
			this.Controls.Add(this.splitter);
			this.Controls.Add( this.lftPanel );
			this.Controls.Add(this.stbMain);
			this.Controls.Add(this.tlbMain);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.MainMenu;
			this.Name = "FrmMain";
			this.Text = "PrintBarrier3";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmMain_Closing);
			this.Load += new System.EventHandler(this.FrmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lftPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.expSeekName)).EndInit();

			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Win32 ShowWindowAsync. Main uses it to bring up the window of an instance that is
		/// already running, without waiting for that process to respond.
		/// </summary>
		[DllImport("User32.dll")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

		/// <summary>
		/// Main程序入口
		/// </summary>
		[STAThread]
		static void Main()
		{

			// true asks to own the mutex at once. isNewInstance becomes false when another process
			// already created "PrintBarrierCEMutex", and Main then takes the final else branch.
			bool onlyInstance = true;
			bool isNewInstance;
			Mutex mutex = new Mutex(onlyInstance, "PrintBarrierCEMutex", out isNewInstance);
			if (isNewInstance)
			{
				string strSql;
				FrmMain frmMain;
                // The form is built before any database work, so every branch below shows the same
                // instance. Its constructor also creates the printer list file.
                frmMain = new FrmMain();

                // ConnectDB reports whether a connection could be opened. On false, the outer else
                // runs the connection wizard first.
                if (CAccessDB.ConnectDB())
				{
					// isTableOK false means the connected database lacks the expected tables. The
					// user is told and sent into the wizard, and no default rows are seeded in
					// this branch.
					if (!CAccessDB.isTableOK())
					{
						MessageBox.Show(Common.GetResourceString("MES_FRMMAIN_DBCHK"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);

						FrmWzdCon frmWzdCon = new FrmWzdCon();
						frmWzdCon.ShowDialog();
						// The wizard leaves this loop by disposing itself. After a Cancel, the
						// question box decides what follows: answering Cancel reopens the wizard,
						// and answering OK returns from Main, which ends the program without the
						// main form.
						while (!frmWzdCon.IsDisposed)
						{
							if (frmWzdCon.DialogResult == DialogResult.Cancel)
							{
								if (MessageBox.Show(frmWzdCon, Common.GetResourceString("MES_MAINFRM_DB_CON_ERROR"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
								{
									frmWzdCon.ShowDialog();
								}
								else
								{
									return;
								}
							}
						}

						// Seeding is skipped on this path. FrmMain_Load inserts the missing
						// defaults once the form loads with an open connection.
						frmMain.ShowDialog();

					}
					else
					{
						//ユーザグループチェック

						strSql = "SELECT id FROM T_Group WHERE Type = 1";
						// QueryTable's result is cast to an ODBC reader. A null result skips the
						// check, and the default workgroup is then not inserted.
						OdbcDataReader dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
						if (dataReader != null)
						{
							// No group of Type 1 exists, so the default workgroup row is inserted.
							// The reader is closed in both branches before the next command runs
							// on the shared connection.
							if(!dataReader.HasRows)
							{
								dataReader.Close();
								strSql = CAccessDB.GetStrInsertWorkGroup();
								CAccessDB.NonQuery(strSql);
							}
							else
							{
								dataReader.Close();
							}
						}

						// Makes sure at least one row in T_OptionPrinter has IsDefault = 0. When
						// none exists, one row is added for the driver named in the INSERT.
						strSql = "SELECT * FROM T_OptionPrinter WHERE IsDefault = 0";
						dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
						if (dataReader != null)
						{
							if(!dataReader.HasRows)
							{
								dataReader.Close();
								strSql = "INSERT INTO T_OptionPrinter (PrinterDriverName, IsDefault) Values ('Hyper Printer(PrintBarrier)', 0);"; 
								CAccessDB.NonQuery(strSql);
							}
							else
							{
								dataReader.Close();
							}
						}


						// The group-limit row with id '1' is inserted only when it is absent, so
						// repeated starts do not duplicate it.
						strSql = "SELECT id FROM T_GroupLimit WHERE id = '1'";
						dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
						if (dataReader != null)
						{
							if(!dataReader.HasRows)
							{
								dataReader.Close();
								strSql = CAccessDB.GetStrInsertWorkGroupLimit();
								CAccessDB.NonQuery(strSql);
							}
							else
							{
								dataReader.Close();
							}
						}

						// These CAccessDB helpers seed further defaults. Each one receives
						// dataReader by reference and may replace it, so the variable is
						// reassigned just below before it is read again.
						CAccessDB.InsertDefultPageGroupTrace(ref dataReader);
						CAccessDB.InsertWorkGroupRyoutSetting(ref dataReader);
						CAccessDB.InsertWorkGroupAllowPrinter(ref dataReader);
						// The column order matters: GetInt16(1) below reads Flag_LogInCheck, the
						// second selected column.
						strSql = "SELECT Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse FROM T_Option";
						dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
						if (dataReader != null)
						{
							if(!dataReader.HasRows)
							{
								// With no option row, the default options are inserted and the
								// main form opens without a password prompt.
								dataReader.Close();
								strSql = CAccessDB.GerStrInsertOption();
								CAccessDB.NonQuery(strSql);
								frmMain.ShowDialog();
							}
							else
							{
								// Read() must succeed before GetInt16 can read the row. Only a
								// value of 2 in Flag_LogInCheck leads to the password check, and
								// any other value opens the form directly.
								if (dataReader.Read() && dataReader.GetInt16(1) == 2)
								{
									dataReader.Close();
									strSql = "SELECT Name FROM T_Authority";
									dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
									// A password is requested only if T_Authority holds rows. With
									// the flag set to 2 but an empty table, the else branch shows
									// the form directly.
									if (dataReader != null && dataReader.HasRows)
									{
										dataReader.Close();
										FrmVerifyPassword frmVerifyPassword = new FrmVerifyPassword();
										frmVerifyPassword.ShowDialog();

										// Cancel calls Application.Exit. A result other than
										// Cancel or OK shows nothing, and Main simply returns.
										if (frmVerifyPassword.DialogResult == DialogResult.Cancel)
										{
											Application.Exit();
										}
										else if (frmVerifyPassword.DialogResult == DialogResult.OK)
										{
											frmMain.ShowDialog();
										}
									}
									else
									{
										dataReader.Close();
										frmMain.ShowDialog();
									}

								}
								else
								{
									dataReader.Close();
									frmMain.ShowDialog();
								}
							}
						}
					}
				}
				else 
				{
					// No connection could be opened, so the user must complete or abandon the
					// wizard before anything else happens. Giving up returns from Main.
					FrmWzdCon frmWzdCon = new FrmWzdCon();
					frmWzdCon.ShowDialog();
					while (!frmWzdCon.IsDisposed)
					{
						if (frmWzdCon.DialogResult == DialogResult.Cancel)
						{
							if (MessageBox.Show(frmWzdCon, Common.GetResourceString("MES_MAINFRM_DB_CON_ERROR"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
							{
								frmWzdCon.ShowDialog();
							}
							else
							{
								return;
							}
						}
					}

					// After a successful wizard run, only the option and password check happens
					// here. FrmMain_Load inserts the group and limit defaults once the form loads.
					strSql = "SELECT Flag_UserAdd, Flag_LogInCheck, Flag_LogScheduleUse FROM T_Option";
					OdbcDataReader dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
					if (dataReader != null)
					{
						if(!dataReader.HasRows)
						{
							dataReader.Close();
							strSql = CAccessDB.GerStrInsertOption();
							CAccessDB.NonQuery(strSql);
							frmMain.ShowDialog();
						}
						else
						{
							// Same rule as the connected branch: Flag_LogInCheck equal to 2
							// together with rows in T_Authority leads to FrmVerifyPassword.
							if (dataReader.Read() && dataReader.GetInt16(1) == 2)
							{
								dataReader.Close();
								strSql = "SELECT Name FROM T_Authority";
								dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
								if (dataReader != null && dataReader.HasRows)
								{
									dataReader.Close();
									FrmVerifyPassword frmVerifyPassword = new FrmVerifyPassword();
									frmVerifyPassword.ShowDialog();

									if (frmVerifyPassword.DialogResult == DialogResult.Cancel)
									{
										Application.Exit();
									}
									else if (frmVerifyPassword.DialogResult == DialogResult.OK)
									{
										frmMain.ShowDialog();
									}
								}
								else
								{
									dataReader.Close();
									frmMain.ShowDialog();
								}

							}
							else
							{
								dataReader.Close();
								frmMain.ShowDialog();
							}
						}
					}
				}
			}
			else
			{
				// Another instance owns the mutex, so this process takes the first process named
				// "pbcmainui" and shows its main window instead of opening a second form.
				instance = Process.GetProcessesByName("pbcmainui")[0];
				ShowWindowAsync(instance.MainWindowHandle, WS_SHOW);
			}
		}
		#endregion

		/// <summary>
		/// Menu handlers pair a right-hand page with a left task group. SetRightNav goes first
		/// because it runs isClose, which refreshes isCloseable. SetLeftNav then reads that value,
		/// so a page that refuses to close blocks both changes.
		/// </summary>
		private void mnuEnvironment_Click(object sender, System.EventArgs e)
		{
			SetRightNav(2);
			SetLeftNav(5);
		}

		private void mnuUserManage_Click(object sender, System.EventArgs e)
		{
			SetRightNav(1);
			SetLeftNav(3);
		}

		private void mnuLogCollect_Click(object sender, System.EventArgs e)
		{
			SetRightNav(7);
			SetLeftNav(1);
		}

		/// <summary>
		/// Same page and task group as the environment menu: the settings page with the settings
		/// group.
		/// </summary>
		private void tskGetUserInfo_Click(object sender, System.EventArgs e)
		{
			SetRightNav(2);
			SetLeftNav(5);
		}

		/// <summary>
		/// Only the right-hand page changes. The settings group that contains this task item stays
		/// in place.
		/// </summary>
		private void tskSubConstruct_Click(object sender, System.EventArgs e)
		{
			SetRightNav(10);
		}

		private void tskSubManage_Click(object sender, System.EventArgs e)
		{
			SetRightNav(3);
		}




		/// <summary>
		/// Opens the scheduled user-update page. The settings group stays as it is.
		/// </summary>
		private void tskLoadUser_Click(object sender, System.EventArgs e)
		{
			SetRightNav(12);
		}

		private void mnuOption_Click(object sender, System.EventArgs e)
		{

			FrmOption frmOption = new FrmOption();
			// The options dialog opens only while the shared connection is not closed. With no
			// connection, the click does nothing.
			if (CAccessDB.connection.State == ConnectionState.Closed)
			{
			}
			else
			{
				frmOption.ShowDialog();
			}
		}

		private void mnuPassword_Click(object sender, System.EventArgs e)
		{
			FrmSetPassword frmSetPassword = new FrmSetPassword();
			frmSetPassword.ShowDialog();
		}

		private void mnuWizard_Click(object sender, System.EventArgs e)
		{
			// The wizard does not open while the current page reports that it cannot be closed.
			if (!isClose()) return;

			FrmWzdReportSel frmWzdReportSel = new FrmWzdReportSel();
			frmWzdReportSel.ShowDialog(this);
		}

		private void mnuDBCreate_Click(object sender, System.EventArgs e)
		{
			if (!isClose()) return;

			FrmWzdCon frmWzdCon = new FrmWzdCon();
			// Keeps the current connection so that it can be restored if the user abandons the new
			// wizard.
			conBak = CAccessDB.connection;

			frmWzdCon.ShowInTaskbar = false;
			frmWzdCon.ShowDialog(this);
			// Same disposal-driven loop as in Main. Here, giving up restores the saved connection
			// instead of ending the program, unless that connection is itself closed.
			while (!frmWzdCon.IsDisposed)
			{
				if (frmWzdCon.DialogResult == DialogResult.Cancel)
				{
					if (MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_DB_PCON_ERROR"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
					{
						frmWzdCon.ShowDialog();
					}
					else
					{
						CAccessDB.connection = conBak;
						// If the restored connection is closed, the program cannot continue. The
						// user is told, the wizard is disposed and the application exits.
						if (CAccessDB.connection.State == ConnectionState.Closed)
						{
							MessageBox.Show(this, Common.GetResourceString("MES_DBCONN_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							frmWzdCon.Dispose();
							Application.Exit();

						}
						else
						{
							return;
						}
					}
				}
			}
			// FrmWzdCon signals success by disposing itself; Mono then leaves its owner disabled (Windows doesn't)
			this.Enabled = true;
			// Before the start-up page replaces whatever is shown, a report data page kept for a
			// chart has its MainChartCls flag cleared.
			if (bDataExist)
				ctlReportDataSet.MainChartCls = false;
			// Page 70 always rebuilds the start-up page, even when it is already in front, and the
			// settings group follows.
			SetRightNav(70);
			SetLeftNav(5);
		}

		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void mnuReportCreate_Click(object sender, System.EventArgs e)
		{
			SetRightNav(8);
			SetLeftNav(4);
		}

		private void mnuLogShow_Click(object sender, System.EventArgs e)
		{
			SetRightNav(4);
			SetLeftNav(2);
		}

		private void mnuHelpContent_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers the time taken to launch the help file. The cursor is reset
			// after both the success path and the error path.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				// The help target comes from a resource string and is started through the shell.
				// Any failure is shown together with the exception message.
				ProcessStartInfo psi = new ProcessStartInfo(Common.GetResourceString("MMU_HELP_FILE"));
				Process.Start(psi);
			}
			catch (Exception exp)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_MAINFRM_HELP_EXCEP")+"\n\n"+exp.Message, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void mnuVersion_Click(object sender, System.EventArgs e)
		{
			FrmQueryRevision frmQueryRevision = new FrmQueryRevision();
			frmQueryRevision.ShowDialog();
		}

		private void tlbMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by ImageIndex, which must match the indexes set in
			// InitializeComponent: 2 is help, 3 connect, 7 log collection, 9 exit, 10 user
			// management, 11 password and 12 report. Separators match no case, so changing an icon
			// index also changes which action runs.
			switch (e.Button.ImageIndex)
			{
				case 2:
					mnuHelpContent_Click(sender, e);
					break;
				case 3:
					mnuDBCreate_Click(sender, e);
					break;
				case 7:
					mnuLogCollect_Click(sender, e);
					break;
				case 9:
					this.Close();
					break;
				case 10:
					mnuUserManage_Click(sender, e);
					break;
				case 11:
					mnuPassword_Click(sender, e);
					break;
				case 12:
					mnuReportCreate_Click(sender, e);
					break;
			}
		}

		/// <summary>
		/// MainForm StatusBar 文字列設定用関数
		/// </summary>
		/// <param name="strText">状态内容</param>
		public void SetStatusBar(string strText)
		{
			// Other pages call this to report progress. It replaces the whole status bar text.
			stbMain.Text = strText;
		}

		/// <summary>
		/// MainForm StatusBar 文字列設定用関数
		/// </summary>
		/// <returns>现状态栏内容</returns>
		public string GetStatusBar()
		{
			return stbMain.Text;
		}
		/// <summary>
		/// MainForm 設定
		/// </summary>
		/// <param name="strText">主标题</param>
		public void SetMainTitle(string TitleText)
		{
			this.Text = TitleText;
		}
		/// <summary>
		/// 左侧导航画板设定
		/// </summary>
		/// <param name="iMenuIndex">子画面index</param>
		public void SetLeftNav(int iMenuIndex)
		{
			// A page that refused to close in the last isClose call keeps the current task group
			// in place.
			if(!isCloseable)
				return;
			// Asking for the group already built does nothing, so the panels and their state
			// survive repeated menu clicks.
			if(iLeftPanel == iMenuIndex)
			{
				return;
			}
			// Disposes the panels of the group being left. Groups 2 and 3 own two panels each, so
			// both are released before anything new is built.
			switch(iLeftPanel)
			{
				case 1:
					expLogGather.Dispose();
					break;
				case 2:
					expLogSeek.Dispose();
					expSeekName.Dispose();
					break;
				case 3:
					expManage.Dispose();
					expPrint.Dispose();
					break;
				case 4:
					expReport.Dispose();
					break;
				case 5:
					expSetting.Dispose();
					break;
				default:
					break;
			}
			// The new number is recorded before building. A number outside 1 to 5 disposes the old
			// group, builds nothing and still becomes the current number.
			iLeftPanel = iMenuIndex;

			switch (iMenuIndex)
			{
				// Every rebuild creates fresh panels and task items, because the previous ones
				// were disposed above. BuildLeft then configures them and adds them to lftPanel.
				case 1:
					expLogGather = new XPPanel();

					tskGetLog = new TaskItem();
					tskLogHis = new TaskItem();
					tskLogDel = new TaskItem();
					//
					// expLogGather
					//
					BuildLeft(1);
					SetMainTitle(Common.GetResourceString("IDS_MAINFRM_TITLE_LOGGATHER"));
					break;
				// Group 2 recreates every search-condition label. BuildLeft and
				// splitter_SplitterMoved size these labels, and pages outside this file write text
				// into the public ones.
				case 2:
					expLogSeek = new XPPanel();
					tskLogScan = new TaskItem();
					tskLogExport = new TaskItem();
					expSeekName = new XPPanel();
					lblAccountName = new System.Windows.Forms.Label();
					lblGroupName = new System.Windows.Forms.Label();
					lblAccount = new System.Windows.Forms.Label();
					lblGroup = new System.Windows.Forms.Label();
					lblDateName = new System.Windows.Forms.Label();
					lblTimeName = new System.Windows.Forms.Label();
					lblUserName = new System.Windows.Forms.Label();
					lblCompanyName = new System.Windows.Forms.Label();
					lblPositionName = new System.Windows.Forms.Label();
					lblStampOFFName = new System.Windows.Forms.Label();
					lblPDFName = new System.Windows.Forms.Label();
					lblPDF = new System.Windows.Forms.Label();
					lblComputerName = new System.Windows.Forms.Label();
					lblIPAddrName = new System.Windows.Forms.Label();
					lblMACAddrName = new System.Windows.Forms.Label();
					lblPrinterName = new System.Windows.Forms.Label();
					lblDate = new System.Windows.Forms.Label();
					lblTime = new System.Windows.Forms.Label();
					lblUser = new System.Windows.Forms.Label();
					lblCompany = new System.Windows.Forms.Label();
					lblPosition = new System.Windows.Forms.Label();
					lblStampOFF = new System.Windows.Forms.Label();
					lblComputer = new System.Windows.Forms.Label();
					lblIPAddr = new System.Windows.Forms.Label();
					lblMACAddr = new System.Windows.Forms.Label();
					lblPrinter = new System.Windows.Forms.Label();
					lblPrinterDriverName = new System.Windows.Forms.Label();
					lblPrinterDriver = new System.Windows.Forms.Label();
					lblPrinterPortName = new System.Windows.Forms.Label();
					lblPrinterPort = new System.Windows.Forms.Label();
					lblInputDateTimeName = new System.Windows.Forms.Label();
					lblInputDateTime = new System.Windows.Forms.Label();
					lblFlag_PrintBarrierName = new System.Windows.Forms.Label();
					lblFlag_PrintBarrier = new System.Windows.Forms.Label();
					lblPageName = new System.Windows.Forms.Label();
					lblKeyWordName = new System.Windows.Forms.Label();
					lblDuplexName = new System.Windows.Forms.Label();
					lblPage = new System.Windows.Forms.Label();
					lblKeyWord = new System.Windows.Forms.Label();
					lblDuplex = new System.Windows.Forms.Label();
					//
					// expLogSeek
					//
					BuildLeft(2);
					SetMainTitle(Common.GetResourceString("IDS_MAINFRM_TITLE_LOGSEEK"));

					break;
				// Group 3 adds the print-detail panel, whose mono and color labels
				// ctlManagerUser_AfterNodeSelect fills.
				case 3:
					expManage = new XPPanel();
					tskUserSeek = new TaskItem();
					tskUserUpdate = new TaskItem();
					tskExportUserInfo = new TaskItem();
					SetMainTitle(Common.GetResourceString("IDS_MAINFRM_TITLE_MANAGEMEU"));

					expPrint = new XPPanel();
					lblBWl = new System.Windows.Forms.Label();
					lbllCl = new System.Windows.Forms.Label();
					lblBW = new System.Windows.Forms.Label();
					lblColor = new System.Windows.Forms.Label();
					//
					// expManage
					//
					BuildLeft(3);
					break;
				case 4:
					expReport = new XPPanel();
					tskDateSel = new TaskItem();
					tskReportMake = new TaskItem();
					tskReportMakeSchedule = new TaskItem();
					//
					// expReport
					//
					BuildLeft(4);
					SetMainTitle(Common.GetResourceString("IDS_MAINFRM_TITLE_RPCREATE"));

					break;
				case 5:
					expSetting = new XPPanel();
					tskGetUserInfo = new TaskItem();
					tskSubConstruct = new TaskItem();
					tskSubManage = new TaskItem();
					tskLoadUser = new TaskItem();
					//
					// expSetting
					//
					BuildLeft(5);
					SetMainTitle(Common.GetResourceString("IDS_MAINFRM_TITLE_SETTING"));

					break;
			}
		}

		/// <summary>
		/// Lays out the panels created by SetLeftNav for one group and adds them to lftPanel. It
		/// returns false only for a number outside 1 to 5, and in that case nothing is added.
		/// </summary>
		private bool BuildLeft(int iIndex)
		{
			switch (iIndex)
			{
				case 1:
					#region 收集日志收集
					// Task items inside each group sit at x = 13 and 32 pixels apart, at y = 48,
					// 80 and 112 here.
					expLogGather.Location = Menupt;
					expLogGather.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					expLogGather.ExpandedHeight = 150;
					expLogGather.Font = new Font("MS UI Gothic",11.25F);
					expLogGather.Name = "expLogGather";
					expLogGather.Controls.Add(tskGetLog);
					expLogGather.Controls.Add(tskLogHis);
					expLogGather.Controls.Add(tskLogDel);
					expLogGather.Size = new Size(160, 150);
					expLogGather.TabIndex = 159;
					expLogGather.TaskPane = lftPanel;
					expLogGather.Text = "ログ収集";
					//
					// tskGetLog
					//
					tskGetLog.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskGetLog.Cursor = System.Windows.Forms.Cursors.Hand;
					tskGetLog.XPPanel = expLogGather;
					tskGetLog.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskGetLog.Image = (System.Drawing.Image)Common.GetResourceIcon("GATHER_GETLOG");
					tskGetLog.Location = new Point(13, 48);
					tskGetLog.Name = "tskGetLog";
					tskGetLog.Size = new System.Drawing.Size(145, 16);
					tskGetLog.TabIndex = 0;
					tskGetLog.Text = "ﾛｸﾞ収集ｽｹｼﾞｭｰﾙ作成";
					tskGetLog.Click += new System.EventHandler(this.tskGetLog_Click);
					//
					// tskLogHis
					//
					tskLogHis.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskLogHis.Cursor = System.Windows.Forms.Cursors.Hand;
					tskLogHis.XPPanel = expLogGather;
					tskLogHis.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskLogHis.Image = (System.Drawing.Image)Common.GetResourceIcon("GATHER_LOGHIS");
					tskLogHis.Location = new Point(13, 80);
					tskLogHis.Name = "tskLogHis";
					tskLogHis.Size = new System.Drawing.Size(104, 16);
					tskLogHis.TabIndex = 0;
					tskLogHis.Text = "ﾛｸﾞ収集履歴";
					tskLogHis.Click += new System.EventHandler(this.tskLogHis_Click);
					//
					// tskLogDel
					//
					tskLogDel.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskLogDel.Cursor = System.Windows.Forms.Cursors.Hand;
					tskLogDel.XPPanel = expLogGather;
					tskLogDel.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskLogDel.Image = (System.Drawing.Image)Common.GetResourceIcon("GATHER_LOGDEL");
					tskLogDel.Location = new Point(13, 112);
					tskLogDel.Name = "tskLogDel";
					tskLogDel.Size = new System.Drawing.Size(104, 16);
					tskLogDel.TabIndex = 0;
					tskLogDel.Text = "ﾛｸﾞ削除";
					tskLogDel.Click += new System.EventHandler(this.tskLogDel_Click);

					this.lftPanel.Controls.Add(expLogGather);
					break;
				#endregion
					#region 日志检索
				case 2:
					// Location is assigned twice. The later value (12, 0) is the one that holds
					// when the panel is added.
					expLogSeek.Location = Menupt;
					expLogSeek.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					//
					// expLogSeek
					//
					expLogSeek.Controls.Add(tskLogScan);
					expLogSeek.Controls.Add(tskLogExport);
					expLogSeek.ExpandedHeight = 112;
					expLogSeek.Font = new System.Drawing.Font("MS UI Gothic", 11.25F);
					expLogSeek.Location = new System.Drawing.Point(12, 0);
					expLogSeek.Name = "expLogSeek";
					expLogSeek.Size = new System.Drawing.Size(160, 112);
					expLogSeek.TabIndex = 158;
					expLogSeek.TaskPane = lftPanel;
					expLogSeek.Text = "ログ検索";
					//
					// tskLogScan
					//
					tskLogScan.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskLogScan.Cursor = System.Windows.Forms.Cursors.Hand;
					tskLogScan.XPPanel = expLogSeek;
					tskLogScan.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskLogScan.Image = (System.Drawing.Image)Common.GetResourceIcon("LOGSEEK_SCAN");
					tskLogScan.Location = new System.Drawing.Point(13, 43);
					tskLogScan.Name = "tskLogScan";
					tskLogScan.Size = new System.Drawing.Size(128, 16);
					tskLogScan.TabIndex = 0;
					tskLogScan.Text = "ﾛｸﾞ検索";
					tskLogScan.Click += new System.EventHandler(this.tskLogScan_Click);
					//
					// tskLogExport
					//
					tskLogExport.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskLogExport.Cursor = System.Windows.Forms.Cursors.Hand;
					tskLogExport.XPPanel = expLogSeek;
					tskLogExport.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskLogExport.Image = (System.Drawing.Image)Common.GetResourceIcon("LOGSEEK_SCAN");
					tskLogExport.Location = new System.Drawing.Point(13, 75);
					tskLogExport.Name = "tskLogExport";
					tskLogExport.Size = new System.Drawing.Size(128, 16);
					tskLogExport.TabIndex = 0;
					tskLogExport.Text = "ﾛｸﾞｴｸｽﾎﾟｰﾄ";
					// Export starts disabled. Another component turns it on through
					// SetExportCsvEnable once there are results to export.
					tskLogExport.Enabled = false;
					tskLogExport.Click += new System.EventHandler(this.tskLogCsv_Click);

					this.lftPanel.Controls.Add(expLogSeek);

					#endregion
					#region 검색조건
					expSeekName.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					//
					// expSeekName
					// 
					expSeekName.Controls.Add(lblGroup);
					expSeekName.Controls.Add(lblAccount);
					expSeekName.Controls.Add(lblGroupName);
					expSeekName.Controls.Add(lblAccountName);
					expSeekName.Controls.Add(lblKeyWord);
					expSeekName.Controls.Add(lblPage);
					expSeekName.Controls.Add(lblDuplex);
					expSeekName.Controls.Add(lblDateName);
					expSeekName.Controls.Add(lblTimeName);
					expSeekName.Controls.Add(lblUserName);
					expSeekName.Controls.Add(lblCompanyName);
					expSeekName.Controls.Add(lblPositionName);
					expSeekName.Controls.Add(lblStampOFFName);
					expSeekName.Controls.Add(lblPDFName);
					expSeekName.Controls.Add(lblComputerName);
					expSeekName.Controls.Add(lblIPAddrName);
					expSeekName.Controls.Add(lblMACAddrName);
					expSeekName.Controls.Add(lblPrinterName);
					expSeekName.Controls.Add(lblDate);
					expSeekName.Controls.Add(lblTime);
					expSeekName.Controls.Add(lblUser);
					expSeekName.Controls.Add(lblCompany);
					expSeekName.Controls.Add(lblPosition);
					expSeekName.Controls.Add(lblStampOFF);
					expSeekName.Controls.Add(lblPrinterDriverName);
					expSeekName.Controls.Add(lblPrinterPortName);
					expSeekName.Controls.Add(lblInputDateTimeName);
					expSeekName.Controls.Add(lblFlag_PrintBarrierName);
					expSeekName.Controls.Add(lblFlag_PrintBarrier);
					expSeekName.Controls.Add(lblPDF);
					expSeekName.Controls.Add(lblComputer);
					expSeekName.Controls.Add(lblIPAddr);
					expSeekName.Controls.Add(lblMACAddr);
					expSeekName.Controls.Add(lblPrinter);
					expSeekName.Controls.Add(lblPrinterDriver);
					expSeekName.Controls.Add(lblPrinterPort);
					expSeekName.Controls.Add(lblInputDateTime);
					expSeekName.Controls.Add(lblKeyWordName);
					expSeekName.Controls.Add(lblPageName);
					expSeekName.Controls.Add(lblDuplexName);
					expSeekName.ExpandedHeight = 188;
					expSeekName.Font = new System.Drawing.Font("Tahoma", 8.25F);
					// The conditions panel is placed 10 pixels below the bottom of the log search
					// panel. expLogSeek must already have its final size and location, or the two
					// panels would overlap.
					expSeekName.Location = new System.Drawing.Point(Menupt.X, expLogSeek.Bottom + 10);
					expSeekName.Name = "expSeekName";
					expSeekName.Size = new System.Drawing.Size(160, 188);
					expSeekName.TabIndex = 0;
					expSeekName.TaskPane = lftPanel;
					expSeekName.Text = "検索条件";
					this.lftPanel.Controls.Add(expSeekName);
					//
					// LabelRight
					// 
					int iTotalWidth = expSeekName.Width;
					int iLableHeight = 16;
					#region labels
                    //
                    // lblGroupName
                    // 
                    lblGroupName.Name = "lblGroupName";
                    lblGroupName.TabIndex = 0;
                    lblGroupName.Text = "ｸﾞﾙｰﾌﾟ名：";
                    //
                    // lblAccountName
                    // 
                    lblAccountName.Name = "lblAccountName";
                    lblAccountName.TabIndex = 2;
                    lblAccountName.Text = "ｱｶｳﾝﾄ名：";
                    //
                    // lblDateName
                    // 
                    lblDateName.Name = "lblDateName";
                    lblDateName.TabIndex = 4;
                    lblDateName.Text = "日付：";
                    //
                    // lblTimeName
                    // 
                    lblTimeName.Name = "lblTimeName";
                    lblTimeName.TabIndex = 6;
                    lblTimeName.Text = "時刻：";
                    //
                    // lblUserName
                    // 
                    lblUserName.Name = "lblUserName";
                    lblUserName.TabIndex = 8;
                    lblUserName.Text = "ﾕｰｻﾞｰ名：";
                    //
                    // lblCompanyName
                    // 
                    lblCompanyName.Name = "lblCompanyName";
                    lblCompanyName.TabIndex = 10;
                    lblCompanyName.Text = "会社名：";
                    //
                    // lblPositionName
                    // 
                    lblPositionName.Name = "lblPositionName";
                    lblPositionName.TabIndex = 12;
                    lblPositionName.Text = "部署名：";
                    //
                    // lblKeyWordName
                    // 
                    lblKeyWordName.Name = "lblKeyWordName";
                    lblKeyWordName.TabIndex = 14;
                    lblKeyWordName.Text = "ﾄﾞｷｭﾒﾝﾄ名：";
                    //
                    // lblPageName
                    // 
                    lblPageName.Name = "lblPageName";
                    lblPageName.TabIndex = 16;
                    lblPageName.Text = "ﾍﾟｰｼﾞ数：";
                    //
                    // lblDuplexName
                    // 
                    lblDuplexName.Name = "lblDuplexName";
                    lblDuplexName.TabIndex = 36;
                    lblDuplexName.Text = "両面印刷：";
                    //
                    // lblStampOFFName
                    // 
                    lblStampOFFName.Name = "lblStampOFFName";
                    lblStampOFFName.TabIndex = 18;
                    lblStampOFFName.Text = "強制設定の解除：";
                    //
                    // lblComputerName
                    // 
                    lblComputerName.Name = "lblComputerName";
                    lblComputerName.TabIndex = 20;
                    lblComputerName.Text = "ﾏｼﾝ名：";
                    //
                    // lblIPAddrName
                    // 
                    lblIPAddrName.Name = "lblIPAddrName";
                    lblIPAddrName.TabIndex = 22;
                    lblIPAddrName.Text = "IPｱﾄﾞﾚｽ：";
                    //
                    // lblMACAddrName
                    // 
                    lblMACAddrName.Name = "lblMACAddrName";
                    lblMACAddrName.TabIndex = 24;
                    lblMACAddrName.Text = "MACｱﾄﾞﾚｽ：";
                    //
                    // lblPrinterName
                    // 
                    lblPrinterName.Name = "lblPrinterName";
                    lblPrinterName.TabIndex = 26;
                    lblPrinterName.Text = "出力ﾌﾟﾘﾝﾀ：";
                    //
                    // lblPrinterDriverName
                    //
                    lblPrinterDriverName.Name = "lblPrinterDriverName";
                    lblPrinterDriverName.TabIndex = 28;
                    lblPrinterDriverName.Text = "ﾌﾟﾘﾝﾀﾄﾞﾗｲﾊﾞ：";
                    //
                    // lblPrinterPortName
                    //
                    lblPrinterPortName.Name = "lblPrinterPortName";
                    lblPrinterPortName.TabIndex = 30;
                    lblPrinterPortName.Text = "ﾌﾟﾘﾝﾀﾎﾟｰﾄ：";
                    //
                    // lblInputDateTimeName
                    // 
                    lblInputDateTimeName.Name = "lblInputDateTimeName";
                    lblInputDateTimeName.TabIndex = 32;
                    lblInputDateTimeName.Text = "ﾛｸﾞ記録日時：";
                    //
                    // lblFlag_PrintBarrierName
                    // 
                    lblFlag_PrintBarrierName.Name = "lblFlag_PrintBarrierName";
                    lblFlag_PrintBarrierName.TabIndex = 34;
                    lblFlag_PrintBarrierName.Text = "PrintBarrier経由印刷ﾛｸﾞ：";
                    // The PrintBarrier flag label gets its text here and has no Name set, unlike
                    // most other value labels.
                    lblFlag_PrintBarrier.Text = "";
                    //
                    // lblPDFName
                    //
                    lblPDFName.Name = "lblPDF";
                    lblPDFName.TabIndex = 34;
                    lblPDFName.Text = "PDFログ検索：";
                    //
                    // lblGroup
                    // 
                    lblGroup.Text = "";
                    lblGroup.Name = "lblGroup";
                    lblGroup.TabIndex = 1;
                    //
                    // lblAccount
                    // 
                    lblAccount.Text = "";
                    lblAccount.Name = "lblAccount";
                    lblAccount.TabIndex = 3;
                    //
                    // lblDate
                    // 
                    lblDate.Text = "";
                    lblDate.Name = "lblDate";
                    lblDate.TabIndex = 5;
                    //
                    // lblTime
                    // 
                    lblTime.Text = "";
                    lblTime.Name = "lblTime";
                    lblTime.TabIndex = 7;
                    //
                    // lblUser
                    // 
                    lblUser.Text = "";
                    lblUser.Name = "lblUser";
                    lblUser.TabIndex = 9;
                    //
                    // lblCompany
                    // 
                    lblCompany.Text = "";
                    lblCompany.Name = "lblCompany";
                    lblCompany.TabIndex = 11;
                    //
                    // lblPosition
                    // 
                    lblPosition.Text = "";
                    lblPosition.Name = "lblPosition";
                    lblPosition.TabIndex = 13;
                    //
                    // lblKeyWord
                    // 
                    lblKeyWord.Text = "";
                    lblKeyWord.Name = "lblKeyWord";
                    lblKeyWord.TabIndex = 15;
                    //
                    // LabelRight 2
                    //
                    //
                    // lblPage
                    //
                    lblPage.Text = "";
                    lblPage.Name = "lblPage";
                    lblPage.TabIndex = 17;
                    //
                    // lblDuplex
                    //
                    lblDuplex.Text = "";
                    lblDuplex.Name = "lblDuplex";
                    lblDuplex.TabIndex = 37;
                    //
                    // lblStampOFF
                    // 
                    lblStampOFF.Text = "";
                    lblStampOFF.Name = "lblStampOFF";
                    lblStampOFF.TabIndex = 19;
                    //
                    // lblComputer
                    // 
                    lblComputer.Text = "";
                    lblComputer.Name = "lblComputer";
                    lblComputer.TabIndex = 21;
                    //
                    // lblIPAddr
                    // 
                    lblIPAddr.Text = "";
                    lblIPAddr.Name = "lblIPAddr";
                    lblIPAddr.TabIndex = 23;
                    //
                    // lblMACAddr
                    // 
                    lblMACAddr.Text = "";
                    lblMACAddr.Name = "lblMACAddr";
                    lblMACAddr.TabIndex = 25;
                    //
                    // lblPrinter
                    // 
                    lblPrinter.Text = "";
                    lblPrinter.Name = "lblPrinter";
                    lblPrinter.TabIndex = 27;
                    //
                    // lblPrinterDriver
                    //
                    lblPrinterDriver.Text = "";
                    lblPrinterDriver.TabIndex = 29;
                    //
                    // lblPrinterPort
                    //
                    lblPrinterPort.Text = "";
                    lblPrinterPort.TabIndex = 31;
                    //
                    // lblInputDateTime
                    // 
                    lblInputDateTime.Text = "";
                    lblInputDateTime.TabIndex = 33;
                    //
                    // lblFlag_PrintBarrier
                    // 
                    lblFlag_PrintBarrier.TabIndex = 35;
                    //
                    // lblPDF
                    //
                    lblPDF.Text = "";
                    lblPDF.Name = "lblPDF";
                    lblPDF.TabIndex = 37;

					#region Label Location 1
					// Name labels form one column at x = 8, placed every 20 pixels from y = 35 to
					// y = 415.
					lblDateName.Location = new System.Drawing.Point(8, 35);
					lblTimeName.Location = new System.Drawing.Point(8, 55);
					lblGroupName.Location = new System.Drawing.Point(8, 75);
					lblAccountName.Location = new System.Drawing.Point(8, 95);
					lblUserName.Location = new System.Drawing.Point(8, 115);
					lblCompanyName.Location = new System.Drawing.Point(8, 135);
					lblPositionName.Location = new System.Drawing.Point(8, 155);
					lblKeyWordName.Location = new System.Drawing.Point(8, 175);
					lblPageName.Location = new System.Drawing.Point(8, 195);
					lblDuplexName.Location = new System.Drawing.Point(8, 215);
					lblComputerName.Location = new System.Drawing.Point(8, 235);
					lblIPAddrName.Location = new System.Drawing.Point(8, 255);
					lblMACAddrName.Location = new System.Drawing.Point(8, 275);
					lblPrinterName.Location = new System.Drawing.Point(8, 295);
					lblPrinterDriverName.Location = new System.Drawing.Point(8, 315);
					lblPrinterPortName.Location = new System.Drawing.Point(8, 335);
					lblInputDateTimeName.Location = new System.Drawing.Point(8, 355);
					lblFlag_PrintBarrierName.Location = new System.Drawing.Point(8, 375);
					lblStampOFFName.Location = new System.Drawing.Point(8, 395);
					lblPDFName.Location = new System.Drawing.Point(8, 415);

                    #endregion
                    #region LabelName Size Set
                    // Name-label widths differ. SetLabelLocation below starts each value label at
                    // the right edge of its name label, so these widths decide where the value
                    // text begins.
                    lblGroupName.Size = new System.Drawing.Size(64, iLableHeight);
					lblAccountName.Size = new System.Drawing.Size(64, iLableHeight);
					lblDateName.Size = new System.Drawing.Size(48, iLableHeight);
					lblTimeName.Size = new System.Drawing.Size(48, iLableHeight);
					lblUserName.Size = new System.Drawing.Size(64, iLableHeight);
					lblCompanyName.Size = new System.Drawing.Size(48, iLableHeight);
					lblPositionName.Size = new System.Drawing.Size(48, iLableHeight);
					lblKeyWordName.Size = new System.Drawing.Size(72, iLableHeight);
					lblPageName.Size = new System.Drawing.Size(64, iLableHeight);
					lblDuplexName.Size = new System.Drawing.Size(72, iLableHeight);
					lblStampOFFName.Size = new System.Drawing.Size(96, iLableHeight);
					lblComputerName.Size = new System.Drawing.Size(64, iLableHeight);
					lblIPAddrName.Size = new System.Drawing.Size(64, iLableHeight);
					lblMACAddrName.Size = new System.Drawing.Size(64, iLableHeight);
					lblPrinterName.Size = new System.Drawing.Size(72, iLableHeight);
					lblPrinterDriverName.Size = new System.Drawing.Size(88, iLableHeight);
					lblPrinterPortName.Size = new System.Drawing.Size(80, iLableHeight);
					lblInputDateTimeName.Size = new System.Drawing.Size(96, iLableHeight);
					lblFlag_PrintBarrierName.Size = new System.Drawing.Size(136, iLableHeight);
					lblPDFName.Size = new System.Drawing.Size(80, iLableHeight);
					#endregion

					// Locations must be set before sizes, because SetLabelSize reads the value
					// label's Left. For example, lblDateName at (8, 35) with width 48 puts lblDate
					// at (56, 35).
					SetLabelLocation(lblGroup, lblGroupName);
					SetLabelLocation(lblAccount, lblAccountName);
					SetLabelLocation(lblDate, lblDateName);
					SetLabelLocation(lblTime, lblTimeName);
					SetLabelLocation(lblUser, lblUserName);
					SetLabelLocation(lblCompany, lblCompanyName);
					SetLabelLocation(lblPosition, lblPositionName);
					SetLabelLocation(lblKeyWord, lblKeyWordName);
					SetLabelLocation(lblPage, lblPageName);
					SetLabelLocation(lblDuplex, lblDuplexName);
					SetLabelLocation(lblStampOFF, lblStampOFFName);
					SetLabelLocation(lblComputer, lblComputerName);
					SetLabelLocation(lblIPAddr, lblIPAddrName);
					SetLabelLocation(lblMACAddr, lblMACAddrName);
					SetLabelLocation(lblPrinter, lblPrinterName);
					SetLabelLocation(lblPrinterDriver, lblPrinterDriverName);
					SetLabelLocation(lblPrinterPort, lblPrinterPortName);
					SetLabelLocation(lblInputDateTime, lblInputDateTimeName);
					SetLabelLocation(lblFlag_PrintBarrier, lblFlag_PrintBarrierName);
					SetLabelLocation(lblPDF, lblPDFName);
					// Continuing the example, lblDate gets width 160 - 56 - 1 = 103 and height 16.
					SetLabelSize(lblGroup, iTotalWidth, iLableHeight);
					SetLabelSize(lblAccount, iTotalWidth, iLableHeight);
					SetLabelSize(lblDate, iTotalWidth, iLableHeight);
					SetLabelSize(lblTime, iTotalWidth, iLableHeight);
					SetLabelSize(lblUser, iTotalWidth, iLableHeight);
					SetLabelSize(lblCompany, iTotalWidth, iLableHeight);
					SetLabelSize(lblPosition, iTotalWidth, iLableHeight);
					SetLabelSize(lblKeyWord, iTotalWidth, iLableHeight);
					SetLabelSize(lblPage, iTotalWidth, iLableHeight);
					SetLabelSize(lblDuplex, iTotalWidth, iLableHeight);
					SetLabelSize(lblStampOFF, iTotalWidth, iLableHeight);
					SetLabelSize(lblComputer, iTotalWidth, iLableHeight);
					SetLabelSize(lblIPAddr, iTotalWidth, iLableHeight);
					SetLabelSize(lblMACAddr, iTotalWidth, iLableHeight);
					SetLabelSize(lblPrinter, iTotalWidth, iLableHeight);
					SetLabelSize(lblPrinterDriver, iTotalWidth, iLableHeight);
					SetLabelSize(lblPrinterPort, iTotalWidth, iLableHeight);
					SetLabelSize(lblInputDateTime, iTotalWidth, iLableHeight);
					SetLabelSize(lblFlag_PrintBarrier, iTotalWidth, iLableHeight);
					SetLabelSize(lblPDF, iTotalWidth, iLableHeight);
					#endregion
					// Height comes from the log-date row: 355 + 16 + 70 = 441. The rows below it
					// at y = 375, 395 and 415 fall inside the 70-pixel margin. ExpandedHeight is
					// matched so that collapsing and expanding restores the full list.
					expSeekName.Height = lblInputDateTimeName.Top + lblInputDateTimeName.Height + 70;
					expSeekName.ExpandedHeight = expSeekName.Height;
					break;
				#endregion
					#region 印刷管理
				case 3:
					expManage.Location = Menupt;
					expManage.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					//
					// expManage
					//
					expManage.Controls.Add(tskUserSeek);
					expManage.Controls.Add(tskUserUpdate);
					expManage.Controls.Add(tskExportUserInfo);
					expManage.ExpandedHeight = 150;
					expManage.Font = new System.Drawing.Font("MS UI Gothic", 11.25F);
					expManage.Location = new System.Drawing.Point(12, 12);
					expManage.Name = "expManage";
					expManage.Size = new System.Drawing.Size(160, 150);
					expManage.TabIndex = 156;
					expManage.TaskPane = lftPanel;
					expManage.Text = "ユーザー管理";
					//
					// tskUserSeek
					//
					tskUserSeek.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskUserSeek.Cursor = System.Windows.Forms.Cursors.Hand;
					tskUserSeek.XPPanel = expManage;
					tskUserSeek.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskUserSeek.Image = (System.Drawing.Image)Common.GetResourceIcon("MANAGE_USER");
					tskUserSeek.Location = new System.Drawing.Point(13, 48);
					tskUserSeek.Name = "tskUserSeek";
					tskUserSeek.Size = new System.Drawing.Size(128, 16);
					tskUserSeek.TabIndex = 0;
					tskUserSeek.Text = "ﾕｰｻﾞｰ検索";
					tskUserSeek.Click += new System.EventHandler(this.tskUserSeek_Click);
					//
					// tskUserUpdate
					//
					tskUserUpdate.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskUserUpdate.Cursor = System.Windows.Forms.Cursors.Hand;
					tskUserUpdate.XPPanel = expManage;
					tskUserUpdate.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskUserUpdate.Image = (System.Drawing.Image)Common.GetResourceIcon("RENEW_USER");
					tskUserUpdate.Location = new System.Drawing.Point(13, 80);
					tskUserUpdate.Name = "tskUserUpdate";
					tskUserUpdate.Size = new System.Drawing.Size(128, 16);
					tskUserUpdate.TabIndex = 0;
					tskUserUpdate.Text = "ﾕｰｻﾞｰ設定更新";
					tskUserUpdate.Click += new System.EventHandler(this.tskUserUpdate_Click);
					//
					// tskExportUserInfo
					//
					tskExportUserInfo.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskExportUserInfo.Cursor = System.Windows.Forms.Cursors.Hand;
					tskExportUserInfo.XPPanel = expManage;
					tskExportUserInfo.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskExportUserInfo.Image = (System.Drawing.Image)Common.GetResourceIcon("RENEW_USER");
					tskExportUserInfo.Location = new System.Drawing.Point(13, 112);
					tskExportUserInfo.Name = "tskExportUserInfo";
					tskExportUserInfo.Size = new System.Drawing.Size(128, 16);
					tskExportUserInfo.TabIndex = 0;
					tskExportUserInfo.Text = "ｴｸｽﾎﾟｰﾄ";
					tskExportUserInfo.Click += new System.EventHandler(this.tskExportUserInfo_Click);

					this.lftPanel.Controls.Add(expManage);
					//
					// expPrint
					//
					expPrint.Location = new System.Drawing.Point(Menupt.X, expManage.Bottom + 10);
					expPrint.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					expPrint.Controls.Add(lblBWl);
					expPrint.Controls.Add(lbllCl);
					expPrint.Controls.Add(lblBW);
					expPrint.Controls.Add(lblColor);

					expPrint.Font = new System.Drawing.Font("MS UI Gothic", 11.25F);
					expPrint.Location = new System.Drawing.Point(12, 679);
					expPrint.Name = "expPrint";
					expPrint.Size = new System.Drawing.Size(160, 100);
					expPrint.TabIndex = 157;
					expPrint.TaskPane = lftPanel;
					expPrint.Text = "印刷詳細";
					//
					// lblBWl
					//
					lblBWl.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					lblBWl.Location = new System.Drawing.Point(13, 40);
					lblBWl.Name = "lblBWl";
					lblBWl.Size = new System.Drawing.Size(38, 16);
					lblBWl.TabIndex = 1;
					lblBWl.Text = "ﾓﾉｸﾛ：";
					//
					// lbllCl
					//
					lbllCl.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					lbllCl.Location = new System.Drawing.Point(13, 64);
					lbllCl.Name = "lbllCl";
					lbllCl.Size = new System.Drawing.Size(32, 16);
					lbllCl.TabIndex = 1;
					lbllCl.Text = "ｶﾗｰ：";
					//
					// lblBW
					//
					lblBW.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					// Value labels for page totals. They start empty and are filled when a node is
					// selected in the user manager page.
					lblBW.Location = new System.Drawing.Point(60, 40);
					lblBW.Name = "lblBW";
					lblBW.Size = new System.Drawing.Size(78, 16);
					lblBW.TabIndex = 1;
					//
					// lblColor
					//
					lblColor.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					lblColor.Location = new System.Drawing.Point(60, 64);
					lblColor.Name = "lblColor";
					lblColor.Size = new System.Drawing.Size(78, 16);
					lblColor.TabIndex = 1;
					this.lftPanel.Controls.Add(expPrint);
					break;
				#endregion
					#region 报告生成
				case 4:
					expReport.Location = Menupt;
					expReport.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					//
					// expReport
					//
					expReport.Controls.Add(tskDateSel);
					expReport.Controls.Add(tskReportMake);
					expReport.Controls.Add(tskReportMakeSchedule);
					expReport.ExpandedHeight = 144;
					expReport.Font = new System.Drawing.Font("MS UI Gothic", 11.25F);
					expReport.Location = new System.Drawing.Point(12, 463);
					expReport.Name = "expReport";
					expReport.Size = new System.Drawing.Size(160, 144);
					expReport.TabIndex = 155;
					expReport.TaskPane = lftPanel;
					expReport.Text = "レポート作成";

					//
					// tskDateSel
					//
					tskDateSel.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskDateSel.Cursor = System.Windows.Forms.Cursors.Hand;
					tskDateSel.XPPanel = expReport;
					tskDateSel.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskDateSel.Image = (System.Drawing.Image)Common.GetResourceIcon("REPORT_DATESEL");
					tskDateSel.Location = new System.Drawing.Point(13, 40);
					tskDateSel.Name = "tskDateSel";
					tskDateSel.Size = new System.Drawing.Size(116, 16);
					tskDateSel.TabIndex = 0;
					tskDateSel.Text = "ﾃﾞｰﾀ選択";
					tskDateSel.Click += new System.EventHandler(this.tskDateSel_Click);
					//
					// tskReportMake
					//
					tskReportMake.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskReportMake.Cursor = System.Windows.Forms.Cursors.Hand;
					tskReportMake.XPPanel = expReport;
					tskReportMake.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskReportMake.Image = (System.Drawing.Image)Common.GetResourceIcon("REPORT_REPORTMAKE");
					tskReportMake.Location = new System.Drawing.Point(13, 72);
					tskReportMake.Name = "tskReportMake";
					tskReportMake.Size = new System.Drawing.Size(116, 16);
					tskReportMake.TabIndex = 0;
					tskReportMake.Text = "ﾚﾎﾟｰﾄ作成";
					tskReportMake.Click += new System.EventHandler(this.tskReportMake_Click);
					//
					// tskReportMakeSchedule
					//
					tskReportMakeSchedule.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskReportMakeSchedule.Cursor = System.Windows.Forms.Cursors.Hand;
					tskReportMakeSchedule.XPPanel = expReport;
					tskReportMakeSchedule.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskReportMakeSchedule.Image = (System.Drawing.Image)Common.GetResourceIcon("REPORT_REPORTMAKE");
					tskReportMakeSchedule.Location = new System.Drawing.Point(13, 104);
					tskReportMakeSchedule.Name = "tskReportMakeSchedule";
					tskReportMakeSchedule.Size = new System.Drawing.Size(116, 16);
					tskReportMakeSchedule.TabIndex = 0;
					tskReportMakeSchedule.Text = "ﾚﾎﾟｰﾄ作成ｽｹｼﾞｭｰﾙ";
					tskReportMakeSchedule.Click += new System.EventHandler(this.tskReportMakeSchedule_Click);
					this.lftPanel.Controls.Add(expReport);
					break;
				#endregion
					#region 环境构築
				case 5:
					expSetting.Location = Menupt;
					expSetting.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					expSetting.Controls.Add(tskGetUserInfo);
					expSetting.Controls.Add(tskSubConstruct);
					expSetting.Controls.Add(tskSubManage);
					expSetting.Controls.Add(tskLoadUser);

					// The settings group holds four task items 31 to 33 pixels apart, so its
					// expanded height of 170 leaves room below the last item at y = 144.
					expSetting.ExpandedHeight = 170;
					expSetting.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					expSetting.Location = new System.Drawing.Point(12, 301);
					expSetting.Name = "expSetting";
					expSetting.Size = new System.Drawing.Size(160, 170);
					expSetting.TabIndex = 154;
					expSetting.TaskPane = lftPanel;
					expSetting.Text = "環境構築";
					//
					// tskGetUserInfo
					//
					tskGetUserInfo.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskGetUserInfo.Cursor = System.Windows.Forms.Cursors.Hand;
					tskGetUserInfo.XPPanel = expSetting;
					tskGetUserInfo.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskGetUserInfo.Image = (System.Drawing.Image)Common.GetResourceIcon("ENVIRON_GETUSERINFO");
					tskGetUserInfo.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
					tskGetUserInfo.Location = new System.Drawing.Point(13, 47);
					tskGetUserInfo.Name = "tskGetUserInfo";
					tskGetUserInfo.Size = new System.Drawing.Size(134, 16);
					tskGetUserInfo.TabIndex = 139;
					tskGetUserInfo.Text = "ﾕｰｻﾞｰ情報取得";
					tskGetUserInfo.Click += new System.EventHandler(this.tskGetUserInfo_Click);
					//
					// tskSubConstruct
					//
					tskSubConstruct.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskSubConstruct.Cursor = System.Windows.Forms.Cursors.Hand;
					tskSubConstruct.XPPanel = expSetting;
					tskSubConstruct.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskSubConstruct.Image = (System.Drawing.Image)Common.GetResourceIcon("SUBMANAGER_SET");
					tskSubConstruct.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
					tskSubConstruct.Location = new System.Drawing.Point(13, 78);
					tskSubConstruct.Name = "tskSubConstruct";
					tskSubConstruct.Size = new System.Drawing.Size(145, 16);
					tskSubConstruct.TabIndex = 139;
					tskSubConstruct.Text = "ｻﾌﾞﾏﾈｰｼﾞｬｰ構成設定";
					tskSubConstruct.Click += new System.EventHandler(this.tskSubConstruct_Click);
					//
					// tskSubManage
					//
					tskSubManage.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskSubManage.Cursor = System.Windows.Forms.Cursors.Hand;
					tskSubManage.XPPanel = expSetting;
					tskSubManage.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskSubManage.Image = (System.Drawing.Image)Common.GetResourceIcon("SUBMANAGER_CONTROLSET");
					tskSubManage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
					tskSubManage.Location = new System.Drawing.Point(13, 111);
					tskSubManage.Name = "tskSubManage";
					tskSubManage.Size = new System.Drawing.Size(145, 16);
					tskSubManage.TabIndex = 139;
					tskSubManage.Text = "ｻﾌﾞﾏﾈｰｼﾞｬｰ管理設定";
					tskSubManage.Click += new System.EventHandler(this.tskSubManage_Click);
					//
					// tskLoadUser
					//
					tskLoadUser.Anchor =
						AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					tskLoadUser.Cursor = System.Windows.Forms.Cursors.Hand;
					tskLoadUser.XPPanel = expSetting;
					tskLoadUser.Font = new System.Drawing.Font("MS UI Gothic", 9F);
					tskLoadUser.Image = (System.Drawing.Image)Common.GetResourceIcon("RENEW_USER");
					tskLoadUser.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
					tskLoadUser.Location = new System.Drawing.Point(13, 144);
					tskLoadUser.Name = "tskLoadUser";
					tskLoadUser.Size = new System.Drawing.Size(140, 16);
					tskLoadUser.TabIndex = 139;
					tskLoadUser.Text = "ﾕｰｻﾞｰ情報ｽｹｼﾞｭｰﾙ更新";
					tskLoadUser.Click += new System.EventHandler(this.tskLoadUser_Click);
					this.lftPanel.Controls.Add(expSetting);
					break;

				#endregion
				default:
					return false;
			}
				// Reached by every handled case after its panels have been added to lftPanel.
				return true;
		}

		/// <summary>
		/// 右侧导航菜单选择
		/// </summary>
		/// <param name="iConIndex">右侧导航菜单ID</param>
		/// 7:ログ収集
		/// 8:レポート作成
		/// 70:起動時画面
		public void SetRightNav(int iConIndex)
		{
			//自分で開いて、レポート作成中ではないかどうかを判断、自分でないならば
			//そうではない場合直接飛ばす
			if(iConIndex == 11 && this.Controls.Count > 0 && this.Controls[0].GetType().Name.CompareTo("CtlReportschedule") == 0)
				return;
			// Navigation stops while the front page reports that it cannot be closed.
			if (!isClose())
				return;
			//起動時画面の場合
			if (iConIndex ==70)	
			{
				// The form always holds the splitter, task pane, status bar, toolbar and the MDI
				// client created by IsMdiContainer. A count above 5 therefore means a page control
				// is present to check or remove.
				if (this.Controls.Count > 5)
				{
					// With index 70, isRExist compares against an empty name, which no type name
					// equals. The current page is therefore always disposed, and a new start-up
					// page is created.
					isRExist(70);
				}
				ctlgrdDomainServer = new CtlgrdDomainServer();
				this.Controls.Add(ctlgrdDomainServer);
				ctlgrdDomainServer.Dock = DockStyle.Fill;
				// BringToFront moves the new page to index 0 of Controls. isRExist, isClose,
				// CreateReport and WndProc all rely on that position.
				ctlgrdDomainServer.BringToFront();
			}
			else
			{
				if (this.Controls.Count > 5)
				{
					//すでに開いている画面の場合
					//開いている場合は、何もしない。
					if (isRExist(iConIndex))
						return;
				}
				switch (iConIndex)
				{
					case 1:
						#region case 1:ユーザー管理
						//ユーザー管理
						ctlManagerUser = new CtlManagerUser();
						
						// Selecting a node in the user tree raises this event, which copies the
						// page totals into the print-detail labels of left group 3.
						ctlManagerUser.AfterNodeSelect += new EventHandler(ctlManagerUser_AfterNodeSelect);
						
						// Each page is added hidden, brought to the front and sized to the area
						// right of the splitter and below the toolbar, then shown and docked. Dock
						// Fill takes over the final layout.
						ctlManagerUser.Visible = false;
						this.Controls.Add(ctlManagerUser);
						ctlManagerUser.BringToFront();
						ctlManagerUser.Height = this.splitter.Height;
						ctlManagerUser.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlManagerUser.Top = this.tlbMain.Bottom;
						ctlManagerUser.Left = this.splitter.Right;
						ctlManagerUser.Visible = true;
						ctlManagerUser.Dock = DockStyle.Fill;
						break;
						#endregion
					case 2:
						#region case 2:環境構築
						ctlgrdDomainServer = new CtlgrdDomainServer();
						ctlgrdDomainServer.Visible = false;
						this.Controls.Add(ctlgrdDomainServer);
						ctlgrdDomainServer.BringToFront();
						ctlgrdDomainServer.Height = this.splitter.Height;
						ctlgrdDomainServer.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlgrdDomainServer.Top = this.tlbMain.Bottom;
						ctlgrdDomainServer.Left = this.splitter.Right;
						ctlgrdDomainServer.Visible = true;
						ctlgrdDomainServer.Dock = DockStyle.Fill;
						break;
						#endregion
					case 3:
						#region case 3:サブマネージャー管理設定
						//サブマネージャー管理設定
						ctlSubManageBulid = new CtlSubManageBulid();
						ctlSubManageBulid.Visible = false;
						this.Controls.Add(ctlSubManageBulid);
						ctlSubManageBulid.BringToFront();
						ctlSubManageBulid.Height = this.splitter.Height;
						ctlSubManageBulid.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlSubManageBulid.Top = this.tlbMain.Bottom;
						ctlSubManageBulid.Left = this.splitter.Right;
						ctlSubManageBulid.Visible = true;
						ctlSubManageBulid.Dock = DockStyle.Fill;
						break;
						#endregion
					case 4:
						#region case 4:ログ検索
						//ログ検索
						ctlDispLog = new CtlDispLog();
						
						ctlDispLog.Visible = false;
						this.Controls.Add(ctlDispLog);
						ctlDispLog.BringToFront();
						ctlDispLog.Height = this.splitter.Height;
						ctlDispLog.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlDispLog.Top = this.tlbMain.Bottom;
						ctlDispLog.Left = this.splitter.Right;
						ctlDispLog.Visible = true;
						ctlDispLog.Dock = DockStyle.Fill;
						break;
						#endregion
					case 5:
						#region case 5:ログ収集履歴
						ctlColLogHis = new CtlColLogHis();
						ctlColLogHis.Visible = false;
						this.Controls.Add(ctlColLogHis);
						ctlColLogHis.BringToFront();
						ctlColLogHis.Height = this.splitter.Height;
						ctlColLogHis.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlColLogHis.Top = this.tlbMain.Bottom;
						ctlColLogHis.Left = this.splitter.Right;
						ctlColLogHis.Visible = true;
						ctlColLogHis.Dock = DockStyle.Fill;
						break;
						#endregion
					case 6:
						#region case 6:ログ削除
						ctlDelLog = new CtlDelLog();
						ctlDelLog.Visible = false;
						this.Controls.Add(ctlDelLog);
						ctlDelLog.BringToFront();
						ctlDelLog.Height = this.splitter.Height;
						ctlDelLog.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlDelLog.Top = this.tlbMain.Bottom;
						ctlDelLog.Left = this.splitter.Right;
						ctlDelLog.Visible = true;
						ctlDelLog.Dock = DockStyle.Fill;
						break;
						#endregion
					case 7:
						#region case 7:ログ収集スケジュール
						ctlColLogSch = new CtlColLogSch();
						ctlColLogSch.Visible = false;
						this.Controls.Add(ctlColLogSch);
						ctlColLogSch.BringToFront();
						ctlColLogSch.Height = this.splitter.Height;
						ctlColLogSch.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlColLogSch.Top = this.tlbMain.Bottom;
						ctlColLogSch.Left = this.splitter.Right;
						ctlColLogSch.Visible = true;
						ctlColLogSch.Dock = DockStyle.Fill;
						break;
						#endregion
					case 8:
						#region case 8:データ選択
						//データソース
						ctlReportDataSet = new CtlReportDataSet();
						ctlReportDataSet.Visible = false;
						// A data selection page created here may later be only hidden, not
						// disposed, when the chart opens. isRExist then shows it again on the way
						// back.
						this.Controls.Add(ctlReportDataSet);
						ctlReportDataSet.BringToFront();
						ctlReportDataSet.Height = this.splitter.Height;
						ctlReportDataSet.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlReportDataSet.Top = this.tlbMain.Bottom;
						ctlReportDataSet.Left = this.splitter.Right;
						ctlReportDataSet.Visible = true;
						ctlReportDataSet.Dock = DockStyle.Fill;
						break;
						#endregion
					case 9:
						#region case 9:報告表生成
						//レポート表示
						ctlReportChart = new CtlReportChart();
						ctlReportChart.Visible = false;
						this.Controls.Add(ctlReportChart);
						ctlReportChart.BringToFront();
						ctlReportChart.Height = this.splitter.Height;
						ctlReportChart.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlReportChart.Top = this.tlbMain.Bottom;
						ctlReportChart.Left = this.splitter.Right;
						ctlReportChart.Visible = true;
						ctlReportChart.Dock = DockStyle.Fill;
						break;
					#endregion
					case 10:
						//サブマネージャー設定
						ctlgrdSubManager = new CtlgrdSubManager();
						ctlgrdSubManager.Visible = false;
						this.Controls.Add(ctlgrdSubManager);
						ctlgrdSubManager.BringToFront();
						ctlgrdSubManager.Height = this.splitter.Height;
						ctlgrdSubManager.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlgrdSubManager.Top = this.tlbMain.Bottom;
						ctlgrdSubManager.Left = this.splitter.Right;
						ctlgrdSubManager.Visible = true;
						ctlgrdSubManager.Dock = DockStyle.Fill;
						break;
					case 11:
						//レポートスケジュール設定
						ctlReportschedule = new CtlReportschedule();
						ctlReportschedule.Visible = false;
						this.Controls.Add(ctlReportschedule);
						ctlReportschedule.BringToFront();
						ctlReportschedule.Height = this.splitter.Height;
						ctlReportschedule.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlReportschedule.Top = this.tlbMain.Bottom;
						ctlReportschedule.Left = this.splitter.Right;
						ctlReportschedule.Visible = true;
						ctlReportschedule.Dock = DockStyle.Fill;
						break;
					case 12:
						//ユーザー情報スケジュール更新
						ctlLoadUser = new CtlLoadUser();
						ctlLoadUser.Visible = false;
						this.Controls.Add(ctlLoadUser);
						ctlLoadUser.BringToFront();
						ctlLoadUser.Height = this.splitter.Height;
						ctlLoadUser.Width = this.ClientRectangle.Right - this.splitter.Right;
						ctlLoadUser.Top = this.tlbMain.Bottom;
						ctlLoadUser.Left = this.splitter.Right;
						ctlLoadUser.Visible = true;
						ctlLoadUser.Dock = DockStyle.Fill;
						// Only this page writes its own title into the status bar when it opens.
						SetStatusBar("ユーザー情報スケジュール更新");
						break;
				}
			}
		}

		
		#region ログ収集履歴
		private void tskLogHis_Click(object sender, System.EventArgs e)
		{
			SetRightNav(5);
		}
		#endregion
		#region ＣＳＶエクスポート
		private void tskLogScan_Click(object sender, System.EventArgs e)
		{
			// The log page is opened or kept first, so the conditions dialog receives the current
			// ctlDispLog.
			SetRightNav(4);
			FrmSetCondition frmSetCondition = new FrmSetCondition(this.ctlDispLog);
			frmSetCondition.ShowDialog();
		}

		private void tskLogCsv_Click(object sender, System.EventArgs e)
		{
			FrmLogCsvExport frmLogCsvExport = new FrmLogCsvExport();
			frmLogCsvExport.ShowDialog();
		}
		#endregion
		#region ログ削除
		private void tskLogDel_Click(object sender, System.EventArgs e)
		{
			SetRightNav(6);
			// Shows the log deletion page and keeps or restores the log gathering group.
			SetLeftNav(1);
		}
		#endregion
		#region ログ収集スケジュール
		private void tskGetLog_Click(object sender, System.EventArgs e)
		{
			SetRightNav(7);
		}
		#endregion

		#region Click for ReportCreate
		private void tskDateSel_Click(object sender, System.EventArgs e)
		{
			SetRightNav(8);
		}

		private void ctlManagerUser_AfterNodeSelect(object sender, EventArgs e)
		{
			// The event argument must be a pageEventArgs whose Tag is a NodeTotalPages. Any other
			// shape fails at these casts.
			pageEventArgs arg = (pageEventArgs)e;
			NodeTotalPages totalPages = (NodeTotalPages)arg.Tag;
			lblBW.Text = totalPages.pageMono.ToString();
			lblColor.Text = totalPages.pageColor.ToString();

		}

		#endregion
		#region ユーザー検索
		private void tskUserSeek_Click(object sender, System.EventArgs e)
		{
			// Relies on ctlManagerUser existing. The task item that raises this click lives in
			// left group 3, which menus open together with the user manager page.
			ctlManagerUser.mnuPopTreeSearch_Click(null, null);
		}

		private void tskExportUserInfo_Click(object sender, System.EventArgs e)
		{
			FrmProcessExportUserInfo frmProcessExportUserInfo = new FrmProcessExportUserInfo();
			frmProcessExportUserInfo.ShowDialog();
		}
		#endregion

		#region 设置更新
		private void tskUserUpdate_Click(object sender, System.EventArgs e)
		{
			ctlManagerUser.mnuPopTreeSet_Click(null, null);
		}

		#endregion


		/// <summary>
		/// Decides whether the requested page is already in front. If it is not, the front page is
		/// disposed through its field, or only hidden, and false tells SetRightNav to build the new
		/// page.
		/// </summary>
		public bool isRExist(int iIndex)
		{
			string sCtrlName;
			switch(iIndex)
			{
				case 1:
					sCtrlName = "CtlManagerUser";
					break;
				case 2:
					sCtrlName = "CtlgrdDomainServer";
					break;
				case 3:
					sCtrlName = "CtlSubManageBulid";
					break;
				case 4:
					sCtrlName = "CtlDispLog";
					break;
				case 5:
					sCtrlName = "CtlColLogHis";
					break;
				case 6:
					sCtrlName = "CtlDelLog";
					break;
				case 7:
					sCtrlName = "CtlColLogSch";
					break;
				case 8:
					sCtrlName = "CtlReportDataSet";
					break;
				case 9:
					sCtrlName = "CtlReportChart";
					break;
				case 10:
					sCtrlName = "CtlgrdSubManager";
					break;
				case 11:
					sCtrlName = "CtlReportschedule";
					break;
				case 12:
					sCtrlName = "CtlLoadUser";
					break;
				case 70:
					// No type has an empty name, so index 70 never matches and always clears the
					// current page.
					sCtrlName = "";
					break;
				default:
					// An unknown index returns false without disposing anything.
					return false;
			}

			// Only Controls[0] is checked, which is the page SetRightNav brought to the front
			// last.
			if (this.Controls[0].GetType().Name.CompareTo(sCtrlName) == 0)
			{
				return true;
			}
			else
			{
				switch(this.Controls[0].GetType().Name)
				{
					case "CtlManagerUser":
						ctlManagerUser.Dispose();
						break;
					case "CtlgrdDomainServer":
						ctlgrdDomainServer.Dispose();
						break;
					case "CtlSubManageBulid":
						ctlSubManageBulid.Dispose();
						break;
					case "CtlDispLog":
						ctlDispLog.Dispose();
						break;
					case "CtlColLogHis":
						ctlColLogHis.Dispose();
						break;
					case "CtlDelLog":
						ctlDelLog.Dispose();
						break;
					case "CtlColLogSch":
						ctlColLogSch.Dispose();
						break;
					case "CtlReportDataSet":
						// Moving from data selection to the chart (index 9) only hides the data
						// page, so its selections survive while the chart is open.
						if (iIndex == 9)
						{
							ctlReportDataSet.Hide();
						}
						else
						{
							ctlReportDataSet.Dispose();
						}
						break;
					case "CtlReportChart":
						// Going back from the chart to data selection with a kept data page
						// disposes the chart, shows the hidden page, disables the wizard menu and
						// reloads the rule list if none is selected. It returns true, so no second
						// data page is created.
						if (iIndex == 8)
						{
							if (bDataExist)
							{
								ctlReportChart.Dispose();
								ctlReportDataSet.Show();
								this.ctlReportDataSet.MainChartCls = true;
								SetStatusBar(Common.GetResourceString("IDS_RPTDATA_REPORTDATA"));
								SetMnuRepEnable(false);
								if(ctlReportDataSet.lsbRuleList.SelectedItems.Count ==0)
								{
									ctlReportDataSet.ruleList();
								}
								return true;
							}
							else
							{
								ctlReportChart.Dispose();
							}
						}
						else
						{
							// Leaving the chart for any other page releases the kept data page
							// too, so neither survives.
							if (bDataExist)
							{
								ctlReportDataSet.Dispose();
							}
							ctlReportChart.Dispose();
						}
						break;
					case "CtlgrdSubManager":
						ctlgrdSubManager.Dispose();
						break;
					case "CtlReportschedule":
						   ctlReportschedule.Dispose();
						break;
					case "CtlLoadUser":
						   ctlLoadUser.Dispose();
						break;
				}
				return false;
			}
		}

		/// <summary>
		/// レポート作成有効
		/// </summary>
		/// <param name="bValue">true -> 可能 | false -> 不可</param>
		public void SetRepEnable(bool bValue)
		{
			// tskReportMake exists only after left group 4 has been built at least once.
			tskReportMake.Enabled = bValue;
		}

		public void SetExportCsvEnable(bool bValue)
		{
			tskLogExport.Enabled = bValue;
		}

		/// <summary>
		/// メニュー バー[ウイザード]から[再起動]が可能かどうかを設定する[有効]/[無効]可能
		/// </summary>
		/// <param name="bValue">true -> 可能 | false -> 不可</param>
		public void SetMnuRepEnable(bool bValue)
		{ 
			// Controls the report item under the wizard menu. It is turned off while the data page
			// is shown again and turned on after a report is shown.
			mnuWizard.Enabled = bValue;
		}

		private void tskReportMake_Click(object sender, System.EventArgs e)
		{
			CreateReport();
		}

		#region ReportMake 
		private void tskReportMakeSchedule_Click(object sender, System.EventArgs e)
		{
		SetRightNav(11);
		}

		/// <summary>
		/// 調用报告书会功能
		/// </summary>
		public void CreateReport()
		{
				// When data selection is in front, the report is not started while that page
				// refuses to close. Otherwise its MainChartCls flag is cleared and MsgPoP runs
				// before the factory starts.
				if (this.Controls[0].GetType().Name.CompareTo("CtlReportDataSet") == 0)
				{
					if (!this.ctlReportDataSet.IsClosable)
						return;
					ctlReportDataSet.MainChartCls = false;
					ctlReportDataSet.MsgPoP();
				}
			// A fresh factory is created for every report. It receives the ShowReport callback and
			// this window's handle as an integer, so it can notify the form either way.
			m_ReportFactory = new ReportFactory();

			m_ReportFactory.CreateReport(
				new DelegateReportCreated(this.ShowReport), this.Handle.ToInt32());
		}

		public void ShowReport()
		{
			// When the report arrives while another section is shown, the report task group is
			// built first, so the chart appears with its matching left pane.
			if (this.Controls[0].GetType().Name.CompareTo("CtlReportDataSet") != 0 && this.Controls[0].GetType().Name.CompareTo("CtlReportChart") != 0)
			{
				SetLeftNav(4);
			}
			// SetRightNav(9) creates the chart page and sets ctlReportChart, which the next line
			// needs. If a data page was in front, it is only hidden.
			SetRightNav(9);
			ctlReportChart.ShowReport(ref m_ReportFactory);
			SetMnuRepEnable(true);
			SetStatusBar(Common.GetResourceString("IDS_RPTCRT_REPORTRESULT"));

		}

		/// <summary>
		/// Window 的 WndProc 消息过程由名为 USER32.DLL 的非托管 DLL 执行系统级函数。
		/// 为了确保 USER32.DLL 可以访问消息处理程序的处理程序块，必须使用
		/// UnmanagedCode 权限。此示例使用变量名 "USER32.DLL"
		/// 来指定含有没有安全检查提供给这段代码的编译程序指令的文件。
		/// </summary>
		/// <usercode>
		/// <mderivation>
		/// <length ansi="54">Must derive; WndProc() is virtual in System.Windows.Forms.Control</length>
		/// <length uni="13">Must derive</length>
		/// </mderivation>
		/// </usercode>
		/// <param name="m">消息
		///							</param>
		[PermissionSetAttribute(SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message m)
		{
			// Only two messages get extra handling. Every message, including these two, still goes
			// on to base.WndProc.
			switch(m.Msg)
			{
				case WM_PBC_REPORTCREATED:
				{
					ShowReport();
				}
					break;
				case WM_CLOSE:
					// A close request while data selection is in front clears that page's
					// MainChartCls flag. The close itself continues normally.
					if (this.Controls[0].GetType().Name.CompareTo("CtlReportDataSet") == 0)
					{
						ctlReportDataSet.MainChartCls = false;
					}
					
					break;
			}
			base.WndProc(ref m);
		}
		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Hidden debug menu item that composes a report identifier through CReportID.
			CReportID w_CReportID = new CReportID();

			w_CReportID.ComposeReportID();
		}

		private bool isClose()
		{ 
			// Only five page types report IsClosable. For any other page, the value left from the
			// previous call is returned unchanged.
			switch (this.Controls[0].GetType().Name)
			{
				case "CtlgrdDomainServer":
					isCloseable = ctlgrdDomainServer.IsClosable;
					break;
				case "CtlDelLog":
					isCloseable = ctlDelLog.IsClosable;
					break;
				case "CtlReportDataSet":
					isCloseable = ctlReportDataSet.IsClosable;
					break;
				case "CtlgrdSubManager":
					isCloseable = ctlgrdSubManager.IsClosable;
					break;
				case "CtlReportschedule":
					isCloseable = ctlReportschedule.IsClosable;
					break;
			}
			return isCloseable;
		}

		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			OdbcDataReader dataReader;
			
			string strSql;
			// With an open connection, the same default rows as in Main are seeded, so the form
			// also works on a database connected through the wizard. The option row is checked
			// here with SELECT *, for existence only.
			if (CAccessDB.connection.State != ConnectionState.Closed)
			{
				//groupテーブルのワークグループ設定
				strSql = "SELECT id FROM T_Group WHERE Type = 1";
				dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
				if (dataReader != null)
				{ 
					if(!dataReader.HasRows)
					{
						dataReader.Close();
						strSql = CAccessDB.GetStrInsertWorkGroup();
						CAccessDB.NonQuery(strSql);
					}
					else
					{
						dataReader.Close();
					}
				}

				strSql = "SELECT id FROM T_GroupLimit WHERE id = '1'";
				dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
				if (dataReader != null)
				{ 
					if(!dataReader.HasRows)
					{
						dataReader.Close();
						strSql = CAccessDB.GetStrInsertWorkGroupLimit();
						CAccessDB.NonQuery(strSql);
					}
					else
					{
						dataReader.Close();
					}
				}

				// Further default rows come from these CAccessDB helpers. They share dataReader by
				// reference, so it is reassigned before its next use.
				CAccessDB.InsertDefultPageGroupTrace(ref dataReader);
				CAccessDB.InsertWorkGroupRyoutSetting(ref dataReader);
				CAccessDB.InsertWorkGroupAllowPrinter(ref dataReader);
				strSql = "SELECT * FROM T_Option";
				dataReader = (OdbcDataReader)CAccessDB.QueryTable(strSql);
				if (dataReader != null)
				{
					if(!dataReader.HasRows)
					{
						dataReader.Close();
						strSql = CAccessDB.GerStrInsertOption();
						CAccessDB.NonQuery(strSql);
					}
					else
					{
						dataReader.Close();
					}
				}
			}
			else 
			{
				// Not connected: same wizard loop as in Main. Abandoning it disposes the wizard,
				// closes this form and returns.
				FrmWzdCon frmWzdCon = new FrmWzdCon();
				frmWzdCon.ShowDialog();
				while (!frmWzdCon.IsDisposed)
				{
					if (frmWzdCon.DialogResult == DialogResult.Cancel)
					{
						if (MessageBox.Show(frmWzdCon, Common.GetResourceString("MES_MAINFRM_DB_CON_ERROR"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
						{
							frmWzdCon.ShowDialog();
						}
						else
						{
							// Abandoning the wizard closes the main form and skips the navigation
							// and registry steps below.
							frmWzdCon.Dispose();
							this.Close();
							return;
						}
					}
				}
			}
			// Left group first, then the right page. isCloseable is still true at this point, so
			// both succeed on a first load.
			this.SetLeftNav(5);
			this.SetRightNav(2);
			// Runs after the initial pages are shown, on both the connected path and the wizard
			// path.
			CAccessReg.CSetRegClearPrint();
		}


		private void FrmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The chart is closed only if one was ever created. The shared database connection is
			// closed on every close attempt.
			if (ctlReportChart != null)
				this.ctlReportChart.Close();
			CAccessDB.CloseDB();
		}

		private void splitter_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
		{
			// Value labels are stretched again to the conditions panel's current width. The panel
			// is anchored left and right, so its width follows the splitter, and each label keeps
			// its left edge and 16-pixel height.
			int iLableHeight						= 16;
			int iTotalWidth = this.expSeekName.Width;
			#region labels
			
			SetLabelSize(lblGroup, iTotalWidth, iLableHeight);
			SetLabelSize(lblAccount, iTotalWidth, iLableHeight);
			SetLabelSize(lblDate, iTotalWidth, iLableHeight);
			SetLabelSize(lblTime, iTotalWidth, iLableHeight);
			SetLabelSize(lblUser, iTotalWidth, iLableHeight);
			SetLabelSize(lblCompany, iTotalWidth, iLableHeight);
			SetLabelSize(lblPosition, iTotalWidth, iLableHeight);
			SetLabelSize(lblKeyWord, iTotalWidth, iLableHeight);
			SetLabelSize(lblPage, iTotalWidth, iLableHeight);
			SetLabelSize(lblDuplex, iTotalWidth, iLableHeight);
			SetLabelSize(lblStampOFF, iTotalWidth, iLableHeight);
			SetLabelSize(lblComputer, iTotalWidth, iLableHeight);
			SetLabelSize(lblIPAddr, iTotalWidth, iLableHeight);
			SetLabelSize(lblMACAddr, iTotalWidth, iLableHeight);
			SetLabelSize(lblPrinter, iTotalWidth, iLableHeight);
			SetLabelSize(lblPrinterDriver, iTotalWidth, iLableHeight);
			SetLabelSize(lblPrinterPort, iTotalWidth, iLableHeight);
			SetLabelSize(lblInputDateTime, iTotalWidth, iLableHeight);
			SetLabelSize(lblFlag_PrintBarrier, iTotalWidth, iLableHeight);

			#endregion
		}

		/// <summary>
		/// ラベルサイズの設定
		/// </summary>
		/// <param name="lblNow">対象ラベル</param>
		/// <param name="nTotalWidth">全ラベルの幅</param>
		/// <param name="nHeight">ラベルの高さ</param>
		private void SetLabelSize(Label lblNow, int nTotalWidth, int nHeight)
		{
			// Null labels and non-positive sizes are ignored. The splitter handler can run when
			// group 2 was never built, or after its labels were disposed.
			if (lblNow == null || nTotalWidth <= 0 || nHeight <= 0)
				return;
			// Width runs from the label's left edge to one pixel short of the panel edge. A panel
			// width of 160 with Left 56 gives a width of 103.
			lblNow.Size = new Size(nTotalWidth - lblNow.Left - 1, nHeight);
		}

		/// <summary>
		/// ラベルの基準位置を設定
		/// </summary>
		/// <param name="lblNow">対象ラベル</param>
		/// <param name="lblLeft">基準ラベル</param>
		private void SetLabelLocation(Label lblNow, Label lblLeft)
		{
			// Either label may be missing, and then the position is left as it is.
			if (lblNow == null || lblLeft == null)
				return;
			// The value label starts where its name label ends, on the same row. lblGroupName at
			// (8, 75) with width 64 puts lblGroup at (72, 75).
			lblNow.Location = new Point(lblLeft.Left + lblLeft.Width, lblLeft.Top);

		}
	}
}
