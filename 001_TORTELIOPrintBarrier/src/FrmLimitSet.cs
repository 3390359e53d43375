/*
 * Declares the fields and the lifetime code of a Windows Forms dialog whose controls cover limit
 * counts, reset periods, keywords, header, footer and stamp text, and a grid of printers. The
 * constructor builds the controls, then keeps the group ID, account, domain, report ID and
 * tree-node flag it is given for use by the rest of the partial class. It also caps how many
 * characters can be typed into each numeric box, and resets the header/footer and stamp structs.
 * Dispose releases the designer's component container before handing off to the base form.
 */
using System;
using System.DirectoryServices;
using System.Data;
using System.Net.Mail;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Web.Mail;
using System.ServiceProcess;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmLimitSet 的摘要描述。
	/// </summary>
	public partial class FrmLimitSet : System.Windows.Forms.Form
	{
		private const int iMaxPrintSum = 100;		//	100Page以下
		/// <summary>
		/// The C# escape yields a single leading backslash, so the value is a bare file name that
		/// starts at a folder root.
		/// </summary>
		private const string GIniFilePath = "\\Printer.lst";

		internal System.Windows.Forms.TabControl tabLimit;
		internal System.Windows.Forms.TabPage tabPage1;
		internal System.Windows.Forms.DataGrid grdUserInfo;
		internal System.Windows.Forms.TabPage tabPage3;
		internal System.Windows.Forms.TabPage tabPage2;
        internal System.Windows.Forms.TabPage TabPage4;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnOk;
		internal System.Windows.Forms.GroupBox groupBox9;
		internal System.Windows.Forms.RadioButton rdbNoLimit;
		internal System.Windows.Forms.RadioButton rdbLimit;
		internal System.Windows.Forms.GroupBox groupBox5;
		internal System.Windows.Forms.Label label3;
		internal System.Windows.Forms.NumericUpDown nudBlackWhite;
		internal System.Windows.Forms.Label label4;
		internal System.Windows.Forms.NumericUpDown nudColor;
		internal System.Windows.Forms.GroupBox groupBox12;
		internal System.Windows.Forms.Label label10;
		internal System.Windows.Forms.CheckBox chkPermitEventOver;
		internal System.Windows.Forms.GroupBox groupBox7;
		internal System.Windows.Forms.Label lblPage;
		internal System.Windows.Forms.NumericUpDown nudFilePage;
		internal System.Windows.Forms.Label label8;
		internal System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Button btnAddKey;
		internal System.Windows.Forms.ListBox lsbKeyword;
		internal System.Windows.Forms.TextBox txtKeyword;
		internal System.Windows.Forms.Label lblKeyword;
		internal System.Windows.Forms.Button btnDelKeyword;
		/// <summary>
		/// new int() evaluates to 0, so this starts out the same as the two int fields below.
		/// </summary>
		private int lstSelIndex = new int();
		private int intCompareType = 0;
		private int intLimit = 0;
		private string m_strBeginDateOld;

        private string sDriveName = "";

        private DataGridLabelColumn gtbProject;
        private DataGridLabelColumn gtbContext;
        private System.Windows.Forms.DataGridTableStyle gtsuserinfo;
        private System.Windows.Forms.TabPage tabPageStamp;
        private System.Windows.Forms.GroupBox grpHead;
        private System.Windows.Forms.GroupBox grpStamp;
        private System.Windows.Forms.TextBox txtHeadRight;
        private System.Windows.Forms.TextBox txtHeadCenter;
        private System.Windows.Forms.Label lblHeadRight;
        private System.Windows.Forms.Label lblHeadCenter;
        private System.Windows.Forms.TextBox txtHeadLeft;
        private System.Windows.Forms.Label lblHeadLeft;
        private System.Windows.Forms.TextBox txtStampTran;
        private System.Windows.Forms.TextBox txtStampPosition;
        private System.Windows.Forms.TextBox txtStampAngel;
        private System.Windows.Forms.TextBox txtStampChar;
        private System.Windows.Forms.Button btnStamp;
        private System.Windows.Forms.Label lblStampTran;
        private System.Windows.Forms.Label lblStampPosition;
        private System.Windows.Forms.Label lblStampAngel;
        private System.Windows.Forms.Label lblStampChar;
        private System.Windows.Forms.Label lblFootRight;
        private System.Windows.Forms.Label lblFootCenter;
        private System.Windows.Forms.Label lblFootLeft;
        private System.Windows.Forms.TextBox txtFootRight;
        private System.Windows.Forms.TextBox txtFootCenter;
        private System.Windows.Forms.TextBox txtFootLeft;
        private System.Windows.Forms.CheckBox chkAccount;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.NumericUpDown nudblackwhiteGp;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.GroupBox grpGroup;
        private System.Windows.Forms.CheckBox chkGroup;
        internal System.Windows.Forms.NumericUpDown nudColorGp;
        private System.Windows.Forms.CheckBox chkSet;
        internal System.Windows.Forms.GroupBox grpLayout;
        internal System.Windows.Forms.GroupBox groupBox1;
        internal System.Windows.Forms.GroupBox groupBox3;
        internal System.Windows.Forms.Button btnReSet;
        internal System.Windows.Forms.ComboBox cmbTime;
        internal System.Windows.Forms.Label lblTime;
        internal System.Windows.Forms.Label lblDay;
        internal System.Windows.Forms.RadioButton rdbWeek;
        internal System.Windows.Forms.RadioButton rdbMonth;
        internal System.Windows.Forms.RadioButton rdbYear;
        private System.Windows.Forms.RadioButton rdbInvalid;
        private System.Windows.Forms.RadioButton rdbLogin;
        private System.Windows.Forms.RadioButton rdbValid;
        private System.Windows.Forms.RadioButton rdbbkValid;
        private System.Windows.Forms.RadioButton rdbbkLogin;
        private System.Windows.Forms.RadioButton rdbbkInvalid;
        private System.Windows.Forms.CheckBox chkServer;
        private System.Windows.Forms.CheckBox chkUnit;
        private System.Windows.Forms.CheckBox chkTwoPrint;
        private System.Windows.Forms.CheckBox chkLog;
        private System.Windows.Forms.CheckBox chkPrint;
        private System.Windows.Forms.GroupBox grpPrinter;
        private System.Windows.Forms.GroupBox grpCut;
        private System.Windows.Forms.Label lblPrintDriver;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmbPapaerSize;
        private System.Windows.Forms.RadioButton rdbPage1;
        private System.Windows.Forms.RadioButton rdbCol;
        private System.Windows.Forms.RadioButton rdbPage8;
        private System.Windows.Forms.RadioButton rdbPage4;
        private System.Windows.Forms.RadioButton rdbPage2;
        private System.Windows.Forms.RadioButton rdbRow;
        private System.Windows.Forms.Label lblNum;
        private System.Windows.Forms.NumericUpDown nudNum;
        private System.Windows.Forms.GroupBox grpAllowPrint;
        private System.Windows.Forms.TextBox txtPrintDriver;
        private System.Windows.Forms.Label lblDriver;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDelete;
        private System.Data.DataRow dr;
        /// <summary>
        /// Each form instance gets its own table named PrintList and its own two column objects,
        /// created before the constructor body runs; PrintName holds strings and ChkLog holds
        /// booleans.
        /// </summary>
        private System.Data.DataTable tPrintlist = new DataTable("PrintList");
        private System.Data.DataColumn cPrintName = new DataColumn("PrintName", typeof(System.String));
        private System.Data.DataColumn cLog = new DataColumn("ChkLog", typeof(System.Boolean));
        private System.Data.DataView dv;
        private System.Windows.Forms.DataGrid grdPrinter;
        private System.Windows.Forms.RadioButton rdbPno;
        private System.Windows.Forms.RadioButton rdbPc;
        private System.Windows.Forms.RadioButton rdbPr;
        private System.Windows.Forms.RadioButton rdbPcr;
        private System.Windows.Forms.Button btnSelLayoutPrinter;
        private TextBox txtPrinter;
        private Button btnEditDoc;
        private Button btnHead;
        private GroupBox grpOnePage;
        private GroupBox grpPageUnit;
        private GroupBox grpRyout;
        private CheckBox chkRyoutSet;
        private Label label5;
        private Label label7;
        private GroupBox groupBox6;
        /// <summary>
        /// The struct is held by value in this public field, and the constructor resets it in place
        /// through HEADFOOT_INFO.Init.
        /// </summary>
        public FrmLimitSetHeadFoot.HEADFOOT_INFO stHeadFootInfo;
        private TextBox txtImage;
        private Label label9;
        private CheckBox chkImage;
        private CheckBox chkHdrFooter;
        private CheckBox chkStamp;
        private ComboBox cmbWeekCount;
        private ComboBox cmbMouthCount;
        private ComboBox cmbYearCount;
        private CheckBox ckbAutoReset;
        private DateTimePicker dtpBeginDate;
		private Label lblStatus;
		private GroupBox grpResetDate;
		/// <summary>
		/// Like stHeadFootInfo, the constructor fills this struct in place through STAMP_INFO.Init.
		/// </summary>
		public FrmLimitSetStamp.STAMP_INFO stStampInfo;

        /// <summary>
        /// These context fields are empty until the constructor copies its arguments into them, so
        /// the form's other members rely on the constructor having run.
        /// </summary>
        private String Account;
        private int GroupID;
        private String GroupName;
        private String Domain;
        private String ReportID;
		private Boolean bTreeNode;

		/// <summary>
		/// Each form holds its own pair of LIMIT_INFO objects, created when the form is
		/// constructed.
		/// </summary>
		private LIMIT_INFO li_before = new LIMIT_INFO();
		private LIMIT_INFO li_after = new LIMIT_INFO();

		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The parameters identify the group, account, domain and report the dialog works on;
		/// bTreeNode is stored as given.
		/// </summary>
		public FrmLimitSet(int iGroupid, String sAccount, String sDomain, String sReportID, Boolean bTreeNode)
		{
            // The field initializer has already set this to the empty string, so this line leaves
            // the same value in place.
            sDriveName = "";
			//
			// Win 表單設計工具的必要項。
			//
			InitializeComponent();

            // The arguments are stored as given, with no checks for null or range.
            this.GroupID = iGroupid;
            this.Account = sAccount;
            this.Domain = sDomain;
            this.ReportID = sReportID;
			this.bTreeNode = bTreeNode;

			((TextBox)(this.nudBlackWhite.Controls[1])).MaxLength = 9;
			((TextBox)(this.nudColor.Controls[1])).MaxLength = 9;
			((TextBox)(this.nudblackwhiteGp.Controls[1])).MaxLength = 9;
			((TextBox)(this.nudColorGp.Controls[1])).MaxLength = 9;
			((TextBox)(this.nudFilePage.Controls[1])).MaxLength = 9;
			((TextBox)(this.nudNum.Controls[1])).MaxLength = 3;
            // Passing the field by ref lets Init change the struct stored in this form rather than
            // a copy of it.
            FrmLimitSetHeadFoot.HEADFOOT_INFO.Init(ref this.stHeadFootInfo);
			FrmLimitSetStamp.STAMP_INFO.Init(ref this.stStampInfo);
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed objects such as the component container are released only when disposing is
			// true, because a finalizer must not touch other managed objects.
			if (disposing)
			{
				// components stays null unless the designer code assigns a container, which it
				// does only for components that need one.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base call runs in both cases, so the form's own window and control resources are
			// still released.
			base.Dispose(disposing);
		}

	}
}
