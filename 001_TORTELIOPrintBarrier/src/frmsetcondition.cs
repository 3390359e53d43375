/*
 * Builds a fixed-size dialog where the user sets search conditions for the log list: a group tree,
 * an account box and a PDF-log checkbox on top, and a hidden option group below.
 * InitializeComponent creates every control, places it, and wires it to event handlers. It lays
 * out the option group row by row through SetRow and SetTextRow, which both rely on SetControl. In
 * each option row, a checkbox sits beside a panel that starts disabled. The form opens at a short
 * client height, so only the upper part shows at first.
 */
namespace TORTELIO.PrintBarrier
{
	using System.ComponentModel;
	using System.Windows.Forms;


	/// <summary>
	/// ログ一覧表示抽出条件設定フォーム。
	/// </summary>
	public partial class FrmSetCondition : System.Windows.Forms.Form
	{
		private const int VOFFSET			=	2;
		/// <summary>
		/// Height given to grpOption; since the group is placed at y 132, its bottom edge lands at
		/// 662.
		/// </summary>
		private const int MAXOPTIONTRSIZE	=	530;
		private const int MAXFORMSIZE		=	700;
		/// <summary>
		/// Starting client height; 160 covers grpCondition (0 to 124) and the separator at 128,
		/// leaving the option group below the visible area.
		/// </summary>
		private const int MINIFORMSIZE		=	160;

		/// <summary>
		/// The two captions keep the same &amp;O mnemonic, so Alt+O reaches the option button
		/// whichever caption it shows; this one is set at startup.
		/// </summary>
		private const string OPTIONBTN_CAPTION	=	"オプション(&O)>>";
		private const string RETURNBTN_CAPTION	=	"<<オプション(&O)";

		/// <summary>
		/// Parent log-display control handed in through the constructor.
		/// </summary>
		private CtlDispLog ctlDispLog = null;

		private CGroupTree		treGroup;
		private ComboBox		cmbAcount;
		private Label			lblUserName;
		private Label			lblGroupName;
		private Button			btnSearch;
		private Button			btnClose;
		private GroupBox		grpOption;
		private CheckBox		chkDate;
		private RadioButton		rdoBetween;
		private RadioButton		rdoDay;
		private RadioButton		rdoMonth;
		private NumericUpDown	txtMonth;
		private NumericUpDown	txtDay;
		private DateTimePicker	dtpDayFrom;
		private DateTimePicker	dtpDayTo;
		private ComboBox		cmbPage;	
		private NumericUpDown	txtPageNum;
		private TextBox			txtKey;
		private Panel			pnlPage;
		private Panel			pnlDate;
		private CheckBox		chkPage;
		private GroupBox		grpCondition;
		private STRUCT_GROUP_TREE curTreeNodeInfo;
		private Label			lblPages;
		private Label			lblDayNum;
		private Label			lblMonth;
		private Label			lblToDate;
		private Label			lblUser;
		private System.Windows.Forms.ComboBox cmbUser;
		private System.Windows.Forms.Button btnOption;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel	pnlDocument;
		private System.Windows.Forms.CheckBox chkDocument;
		private System.Windows.Forms.CheckBox chkDocCase;
		private System.Windows.Forms.Panel	pnlStamp;
		private System.Windows.Forms.RadioButton rdoYes;
		private System.Windows.Forms.CheckBox chkStamp;
		private System.Windows.Forms.Panel	pnlPrinter;
		private System.Windows.Forms.CheckBox chkPrinter;
		private System.Windows.Forms.Panel pnlMac;
		private System.Windows.Forms.CheckBox chkMac;
		private System.Windows.Forms.Panel pnlIP;
		private System.Windows.Forms.CheckBox chkIP;
		private System.Windows.Forms.Panel pnlMachine;
		private System.Windows.Forms.CheckBox chkMachine;
		private System.Windows.Forms.Panel pnlPost;
		private System.Windows.Forms.CheckBox chkPostName;
		private System.Windows.Forms.Panel pnlCompany;
		private System.Windows.Forms.CheckBox chkCompany;
		private System.Windows.Forms.Panel pnlUser;
		private System.Windows.Forms.CheckBox chkUser;
		private System.Windows.Forms.CheckBox chkTime;
		private System.Windows.Forms.Panel pnlTime;
		private System.Windows.Forms.CheckBox chkPrinterCase;
		private System.Windows.Forms.TextBox txtPrinter;
		private System.Windows.Forms.CheckBox chkMacCase;
		private System.Windows.Forms.TextBox txtMac;
		private System.Windows.Forms.CheckBox chkIPCase;
		private System.Windows.Forms.TextBox txtIP;
		private System.Windows.Forms.CheckBox chkMachineCase;
		private System.Windows.Forms.TextBox txtMachine;
		private System.Windows.Forms.CheckBox chkPostCase;
		private System.Windows.Forms.TextBox txtPostName;
		private System.Windows.Forms.CheckBox chkCompanyCase;
		private System.Windows.Forms.TextBox txtCompany;
		private System.Windows.Forms.CheckBox chkCaseUser;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.RadioButton rdoNo;
		private System.Windows.Forms.DomainUpDown timeEndold;
		private System.Windows.Forms.DomainUpDown timeStartold;
		/// <summary>
		/// Time bounds are plain text boxes; MaxLength 8 matches the hh:mm:ss length of the
		/// defaults "00:00:00" and "23:59:59".
		/// </summary>
		private System.Windows.Forms.TextBox timeStart;
		private System.Windows.Forms.TextBox timeEnd;
		private System.Windows.Forms.Panel pnlInputDateTime;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpInsatu2;
		private System.Windows.Forms.DateTimePicker dtpInsatu1;
		private System.Windows.Forms.CheckBox chkInputDateTime;
		private System.Windows.Forms.Panel pnlPrinterPort;
		private System.Windows.Forms.CheckBox chkPrinterPortCase;
		private System.Windows.Forms.TextBox txtPrinterPort;
		private System.Windows.Forms.CheckBox chkPrinterPort;
		private System.Windows.Forms.Panel pnlPrinterDriver;
		private System.Windows.Forms.CheckBox chkPrinterDriverCase;
		private System.Windows.Forms.TextBox txtPrinterDriver;
		private System.Windows.Forms.CheckBox chkPrinterDriver;
		private System.Windows.Forms.CheckBox chkPDF;
		private CheckBox chkFlagPB;
		private Panel pnlFPB;
		private RadioButton rdoFPBNsi;
		private RadioButton rdoFPBAri;
		private CheckBox chkDuplex;
		private Panel pnlDuplex;
		private RadioButton rdoDuplex1;
		private RadioButton rdoDuplex2;

		/// <summary>
		/// デザイナ変数
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FrmSetCondition( CtlDispLog	parentDispLog )
		{
			// Must run before anything touches a control field, since every control is created
			// here.
			this.InitializeComponent();
			this.ctlDispLog = parentDispLog;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the explicit Dispose path frees the designer container; the base class is
			// called in both cases.
			if (disposing)
			{
				if ( components != null )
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
			this.grpCondition = new System.Windows.Forms.GroupBox();
			this.lblGroupName = new System.Windows.Forms.Label();
			this.treGroup = new CGroupTree();
			this.lblUserName = new System.Windows.Forms.Label();
			this.cmbAcount = new System.Windows.Forms.ComboBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.cmbUser = new System.Windows.Forms.ComboBox();
			this.chkPDF = new System.Windows.Forms.CheckBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnOption = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.grpOption = new System.Windows.Forms.GroupBox();
			this.chkDate = new System.Windows.Forms.CheckBox();
			this.pnlDate = new System.Windows.Forms.Panel();
			this.rdoMonth = new System.Windows.Forms.RadioButton();
			this.txtMonth = new System.Windows.Forms.NumericUpDown();
			this.lblMonth = new System.Windows.Forms.Label();
			this.rdoDay = new System.Windows.Forms.RadioButton();
			this.txtDay = new System.Windows.Forms.NumericUpDown();
			this.lblDayNum = new System.Windows.Forms.Label();
			this.rdoBetween = new System.Windows.Forms.RadioButton();
			this.dtpDayFrom = new System.Windows.Forms.DateTimePicker();
			this.lblToDate = new System.Windows.Forms.Label();
			this.dtpDayTo = new System.Windows.Forms.DateTimePicker();
			this.chkTime = new System.Windows.Forms.CheckBox();
			this.pnlTime = new System.Windows.Forms.Panel();
			this.timeStart = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.timeEnd = new System.Windows.Forms.TextBox();
			this.timeStartold = new System.Windows.Forms.DomainUpDown();
			this.timeEndold = new System.Windows.Forms.DomainUpDown();
			this.chkPage = new System.Windows.Forms.CheckBox();
			this.pnlPage = new System.Windows.Forms.Panel();
			this.txtPageNum = new System.Windows.Forms.NumericUpDown();
			this.lblPages = new System.Windows.Forms.Label();
			this.cmbPage = new System.Windows.Forms.ComboBox();
			this.chkDuplex = new System.Windows.Forms.CheckBox();
			this.pnlDuplex = new System.Windows.Forms.Panel();
			this.rdoDuplex1 = new System.Windows.Forms.RadioButton();
			this.rdoDuplex2 = new System.Windows.Forms.RadioButton();
			this.chkDocument = new System.Windows.Forms.CheckBox();
			this.pnlDocument = new System.Windows.Forms.Panel();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.chkDocCase = new System.Windows.Forms.CheckBox();
			this.chkUser = new System.Windows.Forms.CheckBox();
			this.pnlUser = new System.Windows.Forms.Panel();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.chkCaseUser = new System.Windows.Forms.CheckBox();
			this.chkCompany = new System.Windows.Forms.CheckBox();
			this.pnlCompany = new System.Windows.Forms.Panel();
			this.txtCompany = new System.Windows.Forms.TextBox();
			this.chkCompanyCase = new System.Windows.Forms.CheckBox();
			this.chkPostName = new System.Windows.Forms.CheckBox();
			this.pnlPost = new System.Windows.Forms.Panel();
			this.txtPostName = new System.Windows.Forms.TextBox();
			this.chkPostCase = new System.Windows.Forms.CheckBox();
			this.chkMachine = new System.Windows.Forms.CheckBox();
			this.pnlMachine = new System.Windows.Forms.Panel();
			this.txtMachine = new System.Windows.Forms.TextBox();
			this.chkMachineCase = new System.Windows.Forms.CheckBox();
			this.chkIP = new System.Windows.Forms.CheckBox();
			this.pnlIP = new System.Windows.Forms.Panel();
			this.txtIP = new System.Windows.Forms.TextBox();
			this.chkIPCase = new System.Windows.Forms.CheckBox();
			this.chkMac = new System.Windows.Forms.CheckBox();
			this.pnlMac = new System.Windows.Forms.Panel();
			this.txtMac = new System.Windows.Forms.TextBox();
			this.chkMacCase = new System.Windows.Forms.CheckBox();
			this.chkPrinter = new System.Windows.Forms.CheckBox();
			this.pnlPrinter = new System.Windows.Forms.Panel();
			this.txtPrinter = new System.Windows.Forms.TextBox();
			this.chkPrinterCase = new System.Windows.Forms.CheckBox();
			this.chkPrinterDriver = new System.Windows.Forms.CheckBox();
			this.pnlPrinterDriver = new System.Windows.Forms.Panel();
			this.txtPrinterDriver = new System.Windows.Forms.TextBox();
			this.chkPrinterDriverCase = new System.Windows.Forms.CheckBox();
			this.chkPrinterPort = new System.Windows.Forms.CheckBox();
			this.pnlPrinterPort = new System.Windows.Forms.Panel();
			this.txtPrinterPort = new System.Windows.Forms.TextBox();
			this.chkPrinterPortCase = new System.Windows.Forms.CheckBox();
			this.chkInputDateTime = new System.Windows.Forms.CheckBox();
			this.pnlInputDateTime = new System.Windows.Forms.Panel();
			this.dtpInsatu1 = new System.Windows.Forms.DateTimePicker();
			this.dtpInsatu2 = new System.Windows.Forms.DateTimePicker();
			this.chkStamp = new System.Windows.Forms.CheckBox();
			this.pnlStamp = new System.Windows.Forms.Panel();
			this.rdoYes = new System.Windows.Forms.RadioButton();
			this.rdoNo = new System.Windows.Forms.RadioButton();
			this.chkFlagPB = new System.Windows.Forms.CheckBox();
			this.pnlFPB = new System.Windows.Forms.Panel();
			this.rdoFPBAri = new System.Windows.Forms.RadioButton();
			this.rdoFPBNsi = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.txtMonth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPageNum)).BeginInit();
			this.SuspendLayout();
			// 
			// grpCondition：グループとアカウント
			// 
			this.grpCondition.Location = new System.Drawing.Point(8, 0);
			this.grpCondition.Size = new System.Drawing.Size(448, 124);
			this.grpCondition.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblGroupName, this.treGroup, this.lblUserName, this.cmbAcount, this.lblUser, this.cmbUser, this.chkPDF});
			this.lblGroupName.Location = new System.Drawing.Point(8, 10);
			this.lblGroupName.Size = new System.Drawing.Size(200, 18);
			this.lblGroupName.Text = "グループ(&G)：";
			this.treGroup.Location = new System.Drawing.Point(8, 28);
			this.treGroup.Size = new System.Drawing.Size(240, 90);
			this.treGroup.TabIndex = 0;
			this.treGroup.AfterSelectEventHandler += new System.EventHandler(this.treGroup_AfterSelectEventHandler);
			this.lblUserName.Location = new System.Drawing.Point(256, 10);
			this.lblUserName.Size = new System.Drawing.Size(180, 18);
			this.lblUserName.Text = "アカウント(&A)：";
			this.cmbAcount.Location = new System.Drawing.Point(256, 28);
			this.cmbAcount.Size = new System.Drawing.Size(180, 20);
			this.cmbAcount.TabIndex = 1;
			this.cmbAcount.Leave += new System.EventHandler(this.cmbAcount_Leave);
			this.cmbAcount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbAcount_KeyDown);
			this.lblUser.Location = new System.Drawing.Point(256, 52);
			this.lblUser.Size = new System.Drawing.Size(180, 18);
			this.lblUser.Text = "ユーザー(&U)：";
			this.lblUser.Visible = false;
			this.cmbUser.Location = new System.Drawing.Point(256, 68);
			this.cmbUser.Size = new System.Drawing.Size(180, 20);
			this.cmbUser.Visible = false;
			this.cmbUser.Leave += new System.EventHandler(this.cmbUser_Leave);
			this.chkPDF.Location = new System.Drawing.Point(256, 92);
			this.chkPDF.Size = new System.Drawing.Size(180, 20);
			this.chkPDF.TabIndex = 2;
			this.chkPDF.Text = "PDF出力のログ(&F)";
			// 
			// ボタン
			// 
			this.btnSearch.Location = new System.Drawing.Point(464, 8);
			this.btnSearch.Size = new System.Drawing.Size(96, 23);
			this.btnSearch.TabIndex = 3;
			this.btnSearch.Text = "検索(&S)";
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			this.btnClose.Location = new System.Drawing.Point(464, 36);
			this.btnClose.Size = new System.Drawing.Size(96, 23);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "閉じる(&C)";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			this.btnOption.Location = new System.Drawing.Point(464, 96);
			this.btnOption.Size = new System.Drawing.Size(96, 23);
			this.btnOption.TabIndex = 5;
			this.btnOption.Text = OPTIONBTN_CAPTION;
			this.btnOption.Click += new System.EventHandler(this.btnOption_Click);
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label1.Location = new System.Drawing.Point(8, 128);
			this.label1.Size = new System.Drawing.Size(552, 2);
			// 
			// grpOption：オプション条件
			// 
			this.grpOption.Location = new System.Drawing.Point(8, 132);
			this.grpOption.Size = new System.Drawing.Size(552, MAXOPTIONTRSIZE);
			this.grpOption.TabIndex = 6;
			this.grpOption.Text = "オプション";
			this.grpOption.Visible = false;
			// 印刷日
			SetRow(this.chkDate, this.pnlDate, "印刷日(&D)", 16, 72, new System.EventHandler(this.chkDate_CheckedChanged));
			this.pnlDate.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.rdoMonth, this.txtMonth, this.lblMonth, this.rdoDay, this.txtDay, this.lblDayNum,
				this.rdoBetween, this.dtpDayFrom, this.lblToDate, this.dtpDayTo});
			SetControl(this.rdoMonth, "過去", 0, 0, 56);
			this.rdoMonth.Checked = true;
			this.rdoMonth.CheckedChanged += new System.EventHandler(this.rdoMonth_CheckedChanged);
			SetControl(this.txtMonth, "", 60, 0, 56);
			this.txtMonth.Minimum = 1;
			this.txtMonth.Maximum = 999;
			this.txtMonth.Value = 1;
			this.txtMonth.Leave += new System.EventHandler(this.txtMonth_Leave);
			SetControl(this.lblMonth, "ヶ月間", 120, 2, 60);
			SetControl(this.rdoDay, "過去", 0, 24, 56);
			this.rdoDay.CheckedChanged += new System.EventHandler(this.rdoDay_CheckedChanged);
			SetControl(this.txtDay, "", 60, 24, 56);
			this.txtDay.Minimum = 1;
			this.txtDay.Maximum = 999;
			this.txtDay.Value = 1;
			this.txtDay.Enabled = false;
			this.txtDay.Leave += new System.EventHandler(this.txtDay_Leave);
			SetControl(this.lblDayNum, "日間", 120, 26, 60);
			SetControl(this.rdoBetween, "期間", 0, 48, 56);
			this.rdoBetween.CheckedChanged += new System.EventHandler(this.rdoBetween_CheckedChanged);
			SetControl(this.dtpDayFrom, "", 60, 48, 120);
			this.dtpDayFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDayFrom.Enabled = false;
			SetControl(this.lblToDate, "～", 184, 50, 20);
			SetControl(this.dtpDayTo, "", 206, 48, 120);
			this.dtpDayTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDayTo.Enabled = false;
			// 印刷時刻
			SetRow(this.chkTime, this.pnlTime, "印刷時刻(&T)", 92, 24, new System.EventHandler(this.chkTime_CheckedChanged));
			this.pnlTime.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.timeStart, this.label2, this.timeEnd, this.timeStartold, this.timeEndold});
			SetControl(this.timeStart, "00:00:00", 0, 0, 70);
			this.timeStart.MaxLength = 8;
			this.timeStart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.timeEnd_KeyPress);
			this.timeStart.Leave += new System.EventHandler(this.timeStart_Leave);
			SetControl(this.label2, "～", 74, 2, 20);
			SetControl(this.timeEnd, "23:59:59", 96, 0, 70);
			this.timeEnd.MaxLength = 8;
			this.timeEnd.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.timeEnd_KeyPress);
			this.timeEnd.Leave += new System.EventHandler(this.timeEnd_Leave);
			this.timeStartold.Visible = false;
			this.timeEndold.Visible = false;
			// 印刷ページ数
			SetRow(this.chkPage, this.pnlPage, "印刷ページ数(&P)", 120, 24, new System.EventHandler(this.chkPage_CheckedChanged));
			this.pnlPage.Controls.AddRange(new System.Windows.Forms.Control[] {this.txtPageNum, this.lblPages, this.cmbPage});
			SetControl(this.txtPageNum, "", 0, 0, 90);
			this.txtPageNum.Maximum = int.MaxValue;
			this.txtPageNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPageNum_KeyPress);
			this.txtPageNum.Leave += new System.EventHandler(this.txtPageNum_Leave);
			SetControl(this.lblPages, "ページ", 94, 2, 44);
			SetControl(this.cmbPage, "", 140, 0, 64);
			this.cmbPage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbPage.Items.AddRange(new object[] {"以上", "以下"});
			// 両面印刷
			SetRow(this.chkDuplex, this.pnlDuplex, "両面印刷(&X)", 148, 24, new System.EventHandler(this.chkDuplex_CheckedChanged));
			this.pnlDuplex.Controls.AddRange(new System.Windows.Forms.Control[] {this.rdoDuplex1, this.rdoDuplex2});
			SetControl(this.rdoDuplex1, "片面", 0, 0, 80);
			this.rdoDuplex1.Checked = true;
			SetControl(this.rdoDuplex2, "両面", 84, 0, 80);
			// 文字列の条件
			SetTextRow(this.chkDocument, this.pnlDocument, this.txtKey, this.chkDocCase, "ドキュメント名(&K)", 176, new System.EventHandler(this.chkKey_CheckedChanged));
			SetTextRow(this.chkUser, this.pnlUser, this.txtUser, this.chkCaseUser, "ユーザー名(&U)", 204, new System.EventHandler(this.chkUser_CheckedChanged));
			SetTextRow(this.chkCompany, this.pnlCompany, this.txtCompany, this.chkCompanyCase, "会社名(&N)", 232, new System.EventHandler(this.chkCompany_CheckedChanged));
			SetTextRow(this.chkPostName, this.pnlPost, this.txtPostName, this.chkPostCase, "部署名(&B)", 260, new System.EventHandler(this.chkPostName_CheckedChanged));
			SetTextRow(this.chkMachine, this.pnlMachine, this.txtMachine, this.chkMachineCase, "マシン名(&M)", 288, new System.EventHandler(this.chkMachine_CheckedChanged));
			SetTextRow(this.chkIP, this.pnlIP, this.txtIP, this.chkIPCase, "IPアドレス(&I)", 316, new System.EventHandler(this.chkIP_CheckedChanged));
			SetTextRow(this.chkMac, this.pnlMac, this.txtMac, this.chkMacCase, "MACアドレス(&A)", 344, new System.EventHandler(this.chkMac_CheckedChanged));
			SetTextRow(this.chkPrinter, this.pnlPrinter, this.txtPrinter, this.chkPrinterCase, "プリンタ(&R)", 372, new System.EventHandler(this.chkPrinter_CheckedChanged));
			SetTextRow(this.chkPrinterDriver, this.pnlPrinterDriver, this.txtPrinterDriver, this.chkPrinterDriverCase, "プリンタドライバ(&V)", 400, new System.EventHandler(this.chkPrinterDriver_CheckedChanged));
			SetTextRow(this.chkPrinterPort, this.pnlPrinterPort, this.txtPrinterPort, this.chkPrinterPortCase, "プリンタポート(&L)", 428, new System.EventHandler(this.chkPrinterPort_CheckedChanged));
			// ログ記録日
			SetRow(this.chkInputDateTime, this.pnlInputDateTime, "ログ記録日(&E)", 456, 24, new System.EventHandler(this.chkInputDateTime_CheckedChanged));
			this.pnlInputDateTime.Controls.AddRange(new System.Windows.Forms.Control[] {this.dtpInsatu1, this.dtpInsatu2});
			SetControl(this.dtpInsatu1, "", 0, 0, 120);
			this.dtpInsatu1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			SetControl(this.dtpInsatu2, "", 146, 0, 120);
			this.dtpInsatu2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			// 強制設定の解除
			SetRow(this.chkStamp, this.pnlStamp, "強制設定の解除(&W)", 484, 24, new System.EventHandler(this.chkStamp_CheckedChanged));
			this.pnlStamp.Width = 130;
			this.pnlStamp.Controls.AddRange(new System.Windows.Forms.Control[] {this.rdoYes, this.rdoNo});
			SetControl(this.rdoYes, "あり", 0, 0, 60);
			this.rdoYes.Checked = true;
			SetControl(this.rdoNo, "なし", 64, 0, 60);
			// PrintBarrier経由
			SetRow(this.chkFlagPB, this.pnlFPB, "PrintBarrier経由(&Z)", 508, 24, new System.EventHandler(this.chkFlagPB_CheckedChanged));
			this.pnlFPB.Width = 130;
			this.pnlFPB.Controls.AddRange(new System.Windows.Forms.Control[] {this.rdoFPBAri, this.rdoFPBNsi});
			SetControl(this.rdoFPBAri, "あり", 0, 0, 60);
			this.rdoFPBAri.Checked = true;
			SetControl(this.rdoFPBNsi, "なし", 64, 0, 60);
			// 
			// FrmSetCondition
			// 
			this.AcceptButton = this.btnSearch;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(568, MINIFORMSIZE);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.grpCondition, this.btnSearch, this.btnClose, this.btnOption, this.label1, this.grpOption});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSetCondition";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ログ検索";
			this.Load += new System.EventHandler(this.FrmSetCondition_Load);
			((System.ComponentModel.ISupportInitialize)(this.txtMonth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtDay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtPageNum)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// オプション条件の1行：チェックボックスと、チェック中だけ有効なパネル。
		/// </summary>
		private void SetRow(CheckBox chk, Panel pnl, string strText, int nTop, int nHeight, System.EventHandler handler)
		{
			// Every row shares fixed columns: the checkbox takes x 8 to 138 and the panel starts
			// at x 140, so only nTop and nHeight vary. For example, the date row is 72 high at top
			// 16, and the text rows step 28 apart from 176 to 428.
			chk.Location = new System.Drawing.Point(8, nTop);
			chk.Size = new System.Drawing.Size(130, 20);
			chk.Text = strText;
			chk.CheckedChanged += handler;
			pnl.Location = new System.Drawing.Point(140, nTop);
			pnl.Size = new System.Drawing.Size(400, nHeight);
			// The panel starts greyed out and stays that way until the row's own CheckedChanged
			// handler, attached above, acts on it.
			pnl.Enabled = false;
			this.grpOption.Controls.Add(chk);
			this.grpOption.Controls.Add(pnl);
		}

		/// <summary>
		/// 文字列条件の1行：入力欄と「大文字/小文字を区別」。
		/// </summary>
		private void SetTextRow(CheckBox chk, Panel pnl, TextBox txt, CheckBox chkCase, string strText, int nTop, System.EventHandler handler)
		{
			// Text rows are always 24 high; inside the 400-wide panel, the input box spans 0 to
			// 240 and the case checkbox spans 248 to 398, so both fit.
			SetRow(chk, pnl, strText, nTop, 24, handler);
			pnl.Controls.Add(txt);
			pnl.Controls.Add(chkCase);
			SetControl(txt, "", 0, 0, 240);
			SetControl(chkCase, "大文字/小文字を区別", 248, 0, 150);
		}

		/// <summary>
		/// Positions a control relative to its parent and sets only its width, so the height stays
		/// at the control's default.
		/// </summary>
		private static void SetControl(Control ctl, string strText, int x, int y, int nWidth)
		{
			ctl.Location = new System.Drawing.Point(x, y);
			ctl.Width = nWidth;
			// An empty caption leaves Text untouched, so NumericUpDown and DateTimePicker controls
			// keep their own values; for txtMonth, Value 1 set just after the call is not
			// overwritten.
			if (strText != "")
				ctl.Text = strText;
		}
		#endregion
	}
}
