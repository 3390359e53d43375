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
		private const int MAXOPTIONTRSIZE	=	530;
		private const int MAXFORMSIZE		=	700;
		private const int MINIFORMSIZE		=	160;

		/// <summary>
		/// In Windows Forms the ampersand before O makes Alt+O the access key, and the ampersand
		/// itself is not drawn. Both captions keep the same key, so swapping the caption does not
		/// change the shortcut.
		/// </summary>
		private const string OPTIONBTN_CAPTION	=	"オプション(&O)>>";
		private const string RETURNBTN_CAPTION	=	"<<オプション(&O)";

		/// <summary>
		/// Holds the log list control passed to the constructor. It starts as null and is not
		/// checked for null when assigned.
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

		/// <summary>
		/// The caller passes the log list control that this dialog sets conditions for. Keep the
		/// order below: the controls are created first, and the parent control is stored
		/// afterwards.
		/// </summary>
		public FrmSetCondition( CtlDispLog	parentDispLog )
		{
			// Builds every control field declared above. Until this returns, those fields are
			// null, so no control may be touched before this call.
			this.InitializeComponent();
			this.ctlDispLog = parentDispLog;
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only when disposing is true, meaning Dispose was
			// called directly. On the finalizer path (false), other managed objects may already be
			// finalized and must not be touched.
			if (disposing)
			{
				// components stays null if the designer code added no component that needs a
				// container, so it is checked before use.
				if ( components != null )
				{
					components.Dispose();
				}
			}
			// The base form is always called, whatever the value of disposing, so that it can
			// release its window handle and child controls.
			base.Dispose( disposing );
		}
	}
}
