/*
 * Builds, saves, loads, updates and deletes report rules stored in T_ReportRule and
 * T_ReportRuleOther through CAccessDB, as a Windows Forms user control. Its event handlers write
 * the user's choices into the static ReportRule fields: rule type, graph, period, object type, and
 * the chosen groups, users, printers or submanagers. SaveRuleStr turns those fields into INSERT
 * statements, and DataDetail refills them from the database. Load resets ReportRule and starts a
 * one-shot timer whose tick loads the rule list and the group tree. While a stored rule is being
 * applied, bRuleUse stops the selection handlers from touching ReportRule, and changeFlag records
 * edits so that MsgPoP, run from Dispose, can offer to save them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using System.Resources;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.Windows;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// Several handlers and Dispose cast FindForm() to FrmMain, so the cast fails unless the
    /// control sits on that form. Codes used throughout: object type 1 group, 2 submanager, 3
    /// printer and 4 user, as set by the four data-selection radio buttons. The rule type is the
    /// cmbStRule index plus one (1 to 11). Term types are 1 today, 2 this week, 3 this month, 4
    /// last week, 5 last month and 6 custom range, as set by the period radio buttons.
    /// </summary>
    public class CtlReportDataSet : System.Windows.Forms.UserControl
    {
        #region ' Constants
        /// <summary>
        /// Smallest height and width at which grbLarge is laid out; when the control is smaller,
        /// CtlReportDataSet_Resize keeps grbLarge at these sizes and turns on AutoScroll instead of
        /// shrinking it.
        /// </summary>
        private const int HEIGHT = 426;
        private const int WIDTH = 616;
        /// <summary>
        /// Format of the date strings held in ReportRule.dateBegin and dateEnd. DataRuleChanged
        /// formats the stored BeginDate and EndDate with the same pattern before comparing, so both
        /// sides must keep using this one format.
        /// </summary>
        private const string TIMEFORMAT = "yyyy/MM/dd";
        #endregion

        #region ' Fields
        private System.Windows.Forms.GroupBox grbLarge;
        private System.Windows.Forms.GroupBox grbSet;
        private System.Windows.Forms.GroupBox grbStas;
        private System.Windows.Forms.GroupBox grbGraph;
        private System.Windows.Forms.GroupBox grbTerm1;
        private System.Windows.Forms.GroupBox grbDataSel;
        private System.Windows.Forms.GroupBox grbSave;
        private System.Windows.Forms.CheckBox chkOldRule;
        private System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.ListBox lsbRuleList;
        internal System.Windows.Forms.RadioButton rdbSubManager;
        internal System.Windows.Forms.RadioButton rdbGroup;
        private System.Windows.Forms.ListBox lsbObjList;
        private System.Windows.Forms.Button btnAllSel;
        private System.Windows.Forms.Button btnLift;
        private System.Windows.Forms.Label lblRule;
        private System.Windows.Forms.TextBox txtRuleName;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.ComboBox cmbStRule;
        private System.Windows.Forms.Label lblGraph;
        private System.Windows.Forms.RadioButton rdbToday;
        private System.Windows.Forms.RadioButton rdbLastW;
        private System.Windows.Forms.Label lblTo;
        private System.Windows.Forms.RadioButton rdbThisW;
        private System.Windows.Forms.RadioButton rdbLastM;
        private System.Windows.Forms.RadioButton rdbThisM;
        private System.Windows.Forms.RadioButton rdbTermSet;
        internal System.Windows.Forms.Label lblYW;
        internal System.Windows.Forms.Label lblWW;
        internal System.Windows.Forms.Label lblMM;
        internal System.Windows.Forms.ComboBox cmbMonW;
        internal System.Windows.Forms.TextBox txtYearY;
        internal System.Windows.Forms.Label lblYM;
        internal System.Windows.Forms.ComboBox cmbMonM;
        internal System.Windows.Forms.RadioButton rdbYear;
        internal System.Windows.Forms.RadioButton rdbWeek;
        internal System.Windows.Forms.RadioButton rdbMon;
        internal System.Windows.Forms.Label lblMW;
        internal System.Windows.Forms.NumericUpDown nudWeekW;
        internal System.Windows.Forms.TextBox txtYearM;
        internal System.Windows.Forms.Label lblYY;
        internal System.Windows.Forms.Label lblNum;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.DateTimePicker dtpBegin;
        private System.Windows.Forms.ComboBox cmbGraph;
        private System.Windows.Forms.ListBox lsbRange;
        /// <summary>
        /// Group tree used for group and user selection. It sits at the same location as lsbRange,
        /// and ShowTree and ShowListBox keep only one of the two visible.
        /// </summary>
        private CGroupTree tvwRange;
        internal System.Windows.Forms.TextBox txtYearW;
        private System.Windows.Forms.ContextMenu ctmDelete;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.Timer timLoad;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Date values last copied from the pickers or read by DataDetail for a custom range.
        /// TermChk writes them back into the pickers when it rejects a range, and
        /// RuleSelectedChanged copies them into the pickers after loading a rule.
        /// </summary>
        private DateTime dtTimeBegin;
        private DateTime dtTimeEnd;
        private System.Windows.Forms.Button btnDelete;
        internal System.Windows.Forms.RadioButton rdbUser;
        internal System.Windows.Forms.RadioButton rdbPrint;
        private System.Windows.Forms.NumericUpDown nudNum;
        /// <summary>
        /// Tag of the last node chosen in the group tree; its ID becomes the belong object or the
        /// data entry in tvwRange_AfterSelectEventHandler.
        /// </summary>
        private STRUCT_GROUP_TREE curTreeNodeInfo;
        /// <summary>
        /// Tells grbLarge_SizeChanged which dimension the resize handler is changing: 1 for width,
        /// 2 for height. Any other value makes that handler do nothing.
        /// </summary>
        private int ChangeHW = 0;
        /// <summary>
        /// Copy of chkOldRule.Checked, taken when saving, that tells the save paths whether an
        /// existing rule is being edited.
        /// </summary>
        public bool bUseR = false;
        /// <summary>
        /// True only while RuleSelectedChanged applies a loaded rule. The radio, list, tree and
        /// combo handlers test it so that the events raised by that work do not clear or overwrite
        /// the ReportRule data just read from the database.
        /// </summary>
        private bool bRuleUse = false;
        /// <summary>
        /// When true, Dispose calls MsgPoP so unsaved edits can be offered for saving before the
        /// control goes away.
        /// </summary>
        public bool MainChartCls = true;
        /// <summary>
        /// Set by most edit handlers and cleared at the end of timLoad_Tick; MsgPoP returns without
        /// asking anything while it is false.
        /// </summary>
        public bool changeFlag = false;
        #endregion

        #region ' Constructor
        public CtlReportDataSet()
        {
            InitializeComponent();
            // Keeps the chosen group highlighted in the tree while focus is in the lists or
            // buttons beside it.
            tvwRange.tvwGroup.HideSelection = false;
        }
        #endregion

        #region ' Dispose
        /// <summary>
        /// Reverses what Load did to the host form: bDataExist goes back to false and the report
        /// menu is enabled again. When MainChartCls is set, MsgPoP runs next, while the child
        /// controls still hold the user's settings. Only after that are the designer components
        /// released.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ((FrmMain)this.FindForm()).bDataExist = false;
            ((FrmMain)this.FindForm()).SetMnuRepEnable(true);
            if (MainChartCls)
            {
                MsgPoP();
            }

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ' InitializeComponent
        /// <summary>
        /// Designer layout. tvwRange and lsbRange share one position and lsbRange starts hidden.
        /// cmbStRule lists eleven rules, and its index plus one becomes ReportRule.untRuleType.
        /// cmbGraph lists six graph kinds, and its last two are removed for rules 8 to 11. rdbGroup
        /// and rdbToday start checked, matching the object type 1 and term type 1 that Load writes.
        /// nudNum is limited to 0 to 1000 and is hidden until rule 5 is chosen, and timLoad ticks
        /// 300 ms after it is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grbLarge = new System.Windows.Forms.GroupBox();
            this.grbSave = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtRuleName = new System.Windows.Forms.TextBox();
            this.lblRule = new System.Windows.Forms.Label();
            this.grbDataSel = new System.Windows.Forms.GroupBox();
            this.rdbPrint = new System.Windows.Forms.RadioButton();
            this.rdbUser = new System.Windows.Forms.RadioButton();
            this.tvwRange = new CGroupTree();
            this.lsbRange = new System.Windows.Forms.ListBox();
            this.btnLift = new System.Windows.Forms.Button();
            this.btnAllSel = new System.Windows.Forms.Button();
            this.lsbObjList = new System.Windows.Forms.ListBox();
            this.rdbSubManager = new System.Windows.Forms.RadioButton();
            this.rdbGroup = new System.Windows.Forms.RadioButton();
            this.grbSet = new System.Windows.Forms.GroupBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.lsbRuleList = new System.Windows.Forms.ListBox();
            this.ctmDelete = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.lblTitle = new System.Windows.Forms.Label();
            this.chkOldRule = new System.Windows.Forms.CheckBox();
            this.grbStas = new System.Windows.Forms.GroupBox();
            this.cmbStRule = new System.Windows.Forms.ComboBox();
            this.lblMsg = new System.Windows.Forms.Label();
            this.nudNum = new System.Windows.Forms.NumericUpDown();
            this.grbGraph = new System.Windows.Forms.GroupBox();
            this.cmbGraph = new System.Windows.Forms.ComboBox();
            this.lblGraph = new System.Windows.Forms.Label();
            this.grbTerm1 = new System.Windows.Forms.GroupBox();
            this.lblTo = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.dtpBegin = new System.Windows.Forms.DateTimePicker();
            this.rdbTermSet = new System.Windows.Forms.RadioButton();
            this.rdbThisM = new System.Windows.Forms.RadioButton();
            this.rdbLastM = new System.Windows.Forms.RadioButton();
            this.rdbThisW = new System.Windows.Forms.RadioButton();
            this.rdbLastW = new System.Windows.Forms.RadioButton();
            this.rdbToday = new System.Windows.Forms.RadioButton();
            this.lblNum = new System.Windows.Forms.Label();
            this.txtYearY = new System.Windows.Forms.TextBox();
            this.lblYY = new System.Windows.Forms.Label();
            this.txtYearM = new System.Windows.Forms.TextBox();
            this.lblYM = new System.Windows.Forms.Label();
            this.lblMM = new System.Windows.Forms.Label();
            this.cmbMonM = new System.Windows.Forms.ComboBox();
            this.txtYearW = new System.Windows.Forms.TextBox();
            this.lblYW = new System.Windows.Forms.Label();
            this.lblMW = new System.Windows.Forms.Label();
            this.cmbMonW = new System.Windows.Forms.ComboBox();
            this.rdbYear = new System.Windows.Forms.RadioButton();
            this.rdbMon = new System.Windows.Forms.RadioButton();
            this.lblWW = new System.Windows.Forms.Label();
            this.nudWeekW = new System.Windows.Forms.NumericUpDown();
            this.rdbWeek = new System.Windows.Forms.RadioButton();
            this.timLoad = new System.Windows.Forms.Timer(this.components);
            this.grbLarge.SuspendLayout();
            this.grbSave.SuspendLayout();
            this.grbDataSel.SuspendLayout();
            this.grbSet.SuspendLayout();
            this.grbStas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).BeginInit();
            this.grbGraph.SuspendLayout();
            this.grbTerm1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeekW)).BeginInit();
            this.SuspendLayout();
            // 
            // grbLarge
            // 
            this.grbLarge.Controls.Add(this.grbSave);
            this.grbLarge.Controls.Add(this.grbDataSel);
            this.grbLarge.Controls.Add(this.grbSet);
            this.grbLarge.Controls.Add(this.grbStas);
            this.grbLarge.Controls.Add(this.grbGraph);
            this.grbLarge.Controls.Add(this.grbTerm1);
            this.grbLarge.Location = new System.Drawing.Point(1, -4);
            this.grbLarge.Name = "grbLarge";
            this.grbLarge.Size = new System.Drawing.Size(703, 430);
            this.grbLarge.TabIndex = 0;
            this.grbLarge.TabStop = false;
            this.grbLarge.SizeChanged += new System.EventHandler(this.grbLarge_SizeChanged);
            // 
            // grbSave
            // 
            this.grbSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSave.Controls.Add(this.btnSave);
            this.grbSave.Controls.Add(this.txtRuleName);
            this.grbSave.Controls.Add(this.lblRule);
            this.grbSave.Location = new System.Drawing.Point(8, 382);
            this.grbSave.Name = "grbSave";
            this.grbSave.Size = new System.Drawing.Size(689, 40);
            this.grbSave.TabIndex = 7;
            this.grbSave.TabStop = false;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(256, 10);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 24);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "追加(&I)";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtRuleName
            // 
            this.txtRuleName.Location = new System.Drawing.Point(88, 11);
            this.txtRuleName.MaxLength = 60;
            this.txtRuleName.Name = "txtRuleName";
            this.txtRuleName.Size = new System.Drawing.Size(160, 19);
            this.txtRuleName.TabIndex = 1;
            this.txtRuleName.Text = "";
            this.txtRuleName.TextChanged += new System.EventHandler(this.txtRuleName_TextChanged);
            // 
            // lblRule
            // 
            this.lblRule.Location = new System.Drawing.Point(16, 16);
            this.lblRule.Name = "lblRule";
            this.lblRule.Size = new System.Drawing.Size(72, 16);
            this.lblRule.TabIndex = 0;
            this.lblRule.Text = "ルール名(&N)：";
            // 
            // grbDataSel
            // 
            this.grbDataSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grbDataSel.Controls.Add(this.rdbPrint);
            this.grbDataSel.Controls.Add(this.rdbUser);
            this.grbDataSel.Controls.Add(this.tvwRange);
            this.grbDataSel.Controls.Add(this.lsbRange);
            this.grbDataSel.Controls.Add(this.btnLift);
            this.grbDataSel.Controls.Add(this.btnAllSel);
            this.grbDataSel.Controls.Add(this.lsbObjList);
            this.grbDataSel.Controls.Add(this.rdbSubManager);
            this.grbDataSel.Controls.Add(this.rdbGroup);
            this.grbDataSel.Location = new System.Drawing.Point(8, 222);
            this.grbDataSel.Name = "grbDataSel";
            this.grbDataSel.Size = new System.Drawing.Size(689, 160);
            this.grbDataSel.TabIndex = 6;
            this.grbDataSel.TabStop = false;
            this.grbDataSel.Text = "データ選択";
            this.grbDataSel.Enter += new System.EventHandler(this.grbDataSel_Enter);
            // 
            // rdbPrint
            // 
            this.rdbPrint.Location = new System.Drawing.Point(24, 120);
            this.rdbPrint.Name = "rdbPrint";
            this.rdbPrint.TabIndex = 4;
            this.rdbPrint.Text = "プリンタ(&P)";
            this.rdbPrint.CheckedChanged += new System.EventHandler(this.rdbPrint_CheckedChanged);
            // 
            // rdbUser
            // 
            this.rdbUser.Location = new System.Drawing.Point(24, 56);
            this.rdbUser.Name = "rdbUser";
            this.rdbUser.TabIndex = 2;
            this.rdbUser.Text = "ユーザー(&U)";
            this.rdbUser.CheckedChanged += new System.EventHandler(this.rdbUser_CheckedChanged);
            // 
            // tvwRange
            // 
            this.tvwRange.Location = new System.Drawing.Point(160, 16);
            this.tvwRange.Name = "tvwRange";
            this.tvwRange.Size = new System.Drawing.Size(218, 104);
            this.tvwRange.TabIndex = 4;
            this.tvwRange.AfterSelectEventHandler += new System.EventHandler(this.tvwRange_AfterSelectEventHandler);
            // 
            // lsbRange
            // 
            this.lsbRange.IntegralHeight = false;
            this.lsbRange.ItemHeight = 12;
            this.lsbRange.Location = new System.Drawing.Point(160, 16);
            this.lsbRange.Name = "lsbRange";
            this.lsbRange.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lsbRange.Size = new System.Drawing.Size(216, 104);
            this.lsbRange.TabIndex = 8;
            this.lsbRange.Visible = false;
            this.lsbRange.SelectedIndexChanged += new System.EventHandler(this.lsbRange_SelectedIndexChanged);
            // 
            // btnLift
            // 
            this.btnLift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLift.Location = new System.Drawing.Point(583, 128);
            this.btnLift.Name = "btnLift";
            this.btnLift.Size = new System.Drawing.Size(94, 24);
            this.btnLift.TabIndex = 7;
            this.btnLift.Text = "すべて解除(&R)";
            this.btnLift.Click += new System.EventHandler(this.OnAllLift);
            // 
            // btnAllSel
            // 
            this.btnAllSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAllSel.Location = new System.Drawing.Point(479, 128);
            this.btnAllSel.Name = "btnAllSel";
            this.btnAllSel.Size = new System.Drawing.Size(94, 24);
            this.btnAllSel.TabIndex = 6;
            this.btnAllSel.Text = "すべて選択(&E)";
            this.btnAllSel.Click += new System.EventHandler(this.OnAllSelect);
            // 
            // lsbObjList
            // 
            this.lsbObjList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.lsbObjList.HorizontalScrollbar = true;
            this.lsbObjList.IntegralHeight = false;
            this.lsbObjList.ItemHeight = 12;
            this.lsbObjList.Location = new System.Drawing.Point(473, 16);
            this.lsbObjList.Name = "lsbObjList";
            this.lsbObjList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lsbObjList.Size = new System.Drawing.Size(208, 104);
            this.lsbObjList.TabIndex = 5;
            this.lsbObjList.SelectedIndexChanged += new System.EventHandler(this.OnselectedchageAccount);
            // 
            // rdbSubManager
            // 
            this.rdbSubManager.Location = new System.Drawing.Point(24, 88);
            this.rdbSubManager.Name = "rdbSubManager";
            this.rdbSubManager.Size = new System.Drawing.Size(136, 24);
            this.rdbSubManager.TabIndex = 3;
            this.rdbSubManager.Text = "サブマネージャー(&O)";
            this.rdbSubManager.CheckedChanged += new System.EventHandler(this.rdbSubManager_CheckedChanged);
            // 
            // rdbGroup
            // 
            this.rdbGroup.Checked = true;
            this.rdbGroup.Location = new System.Drawing.Point(24, 24);
            this.rdbGroup.Name = "rdbGroup";
            this.rdbGroup.Size = new System.Drawing.Size(96, 16);
            this.rdbGroup.TabIndex = 1;
            this.rdbGroup.TabStop = true;
            this.rdbGroup.Text = "グループ(&G)";
            this.rdbGroup.CheckedChanged += new System.EventHandler(this.rdbGroup_CheckedChanged);
            // 
            // grbSet
            // 
            this.grbSet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSet.Controls.Add(this.btnDelete);
            this.grbSet.Controls.Add(this.lsbRuleList);
            this.grbSet.Controls.Add(this.lblTitle);
            this.grbSet.Controls.Add(this.chkOldRule);
            this.grbSet.Location = new System.Drawing.Point(8, 16);
            this.grbSet.Name = "grbSet";
            this.grbSet.Size = new System.Drawing.Size(689, 86);
            this.grbSet.TabIndex = 1;
            this.grbSet.TabStop = false;
            this.grbSet.Text = "設定";
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(24, 56);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(94, 24);
            this.btnDelete.TabIndex = 3;
            this.btnDelete.Text = "ルール削除(&F)";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // lsbRuleList
            // 
            this.lsbRuleList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.lsbRuleList.ContextMenu = this.ctmDelete;
            this.lsbRuleList.Enabled = false;
            this.lsbRuleList.HorizontalScrollbar = true;
            this.lsbRuleList.IntegralHeight = false;
            this.lsbRuleList.ItemHeight = 12;
            this.lsbRuleList.Location = new System.Drawing.Point(160, 32);
            this.lsbRuleList.Name = "lsbRuleList";
            this.lsbRuleList.Size = new System.Drawing.Size(224, 44);
            this.lsbRuleList.TabIndex = 2;
            this.lsbRuleList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lsbRuleList_KeyDown);
            this.lsbRuleList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lsbRuleList_MouseDown);
            this.lsbRuleList.SelectedIndexChanged += new System.EventHandler(this.RuleSelectedChanged);
            // 
            // ctmDelete
            // 
            this.ctmDelete.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "削除(&D)";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(160, 16);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(80, 16);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "ルール一覧(&L)";
            // 
            // chkOldRule
            // 
            this.chkOldRule.Location = new System.Drawing.Point(8, 32);
            this.chkOldRule.Name = "chkOldRule";
            this.chkOldRule.Size = new System.Drawing.Size(136, 19);
            this.chkOldRule.TabIndex = 0;
            this.chkOldRule.Text = "既存ルールを使用(&C)";
            this.chkOldRule.CheckedChanged += new System.EventHandler(this.chkOldRule_CheckedChanged);
            // 
            // grbStas
            // 
            this.grbStas.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.grbStas.Controls.Add(this.cmbStRule);
            this.grbStas.Controls.Add(this.lblMsg);
            this.grbStas.Controls.Add(this.nudNum);
            this.grbStas.Location = new System.Drawing.Point(8, 110);
            this.grbStas.Name = "grbStas";
            this.grbStas.Size = new System.Drawing.Size(358, 48);
            this.grbStas.TabIndex = 2;
            this.grbStas.TabStop = false;
            this.grbStas.Text = "統計ルール";
            // 
            // cmbStRule
            // 
            this.cmbStRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbStRule.Items.AddRange(new object[] {
            "日分布",
            "週分布",
            "月分布",
            "コスト一覧",
            "印刷実績上位リスト",
            "上限超過者リスト(カラー)",
            "上限超過者リスト(モノクロ)",
            "削減実績",
            "削減実績(日分布)",
            "削減実績(週分布)",
            "削減実績(月分布)"});
            this.cmbStRule.Location = new System.Drawing.Point(160, 17);
            this.cmbStRule.MaxDropDownItems = 12;
            this.cmbStRule.Name = "cmbStRule";
            this.cmbStRule.Size = new System.Drawing.Size(144, 20);
            this.cmbStRule.TabIndex = 1;
            this.cmbStRule.SelectedIndexChanged += new System.EventHandler(this.cmbStRule_SelectedIndexChanged);
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(8, 21);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(152, 16);
            this.lblMsg.TabIndex = 0;
            this.lblMsg.Text = "レポート作成用統計ルール(&S)";
            // 
            // nudNum
            // 
            this.nudNum.Location = new System.Drawing.Point(306, 17);
            this.nudNum.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudNum.Name = "nudNum";
            this.nudNum.Size = new System.Drawing.Size(54, 19);
            this.nudNum.TabIndex = 2;
            this.nudNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudNum.Visible = false;
            this.nudNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.nudNum_KeyPress);
            this.nudNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.nudNum_KeyUp);
            this.nudNum.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudNum_KeyDown);
            // 
            // grbGraph
            // 
            this.grbGraph.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.grbGraph.Controls.Add(this.cmbGraph);
            this.grbGraph.Controls.Add(this.lblGraph);
            this.grbGraph.Location = new System.Drawing.Point(8, 166);
            this.grbGraph.Name = "grbGraph";
            this.grbGraph.Size = new System.Drawing.Size(358, 48);
            this.grbGraph.TabIndex = 3;
            this.grbGraph.TabStop = false;
            this.grbGraph.Text = "グラフ種類";
            // 
            // cmbGraph
            // 
            this.cmbGraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGraph.Items.AddRange(new object[] {
            "棒グラフ",
            "３D棒グラフ",
            "折れ線グラフ",
            "３D折れ線グラフ",
            "円グラフ",
            "３D円グラフ"});
            this.cmbGraph.Location = new System.Drawing.Point(160, 16);
            this.cmbGraph.Name = "cmbGraph";
            this.cmbGraph.Size = new System.Drawing.Size(144, 20);
            this.cmbGraph.TabIndex = 1;
            this.cmbGraph.SelectedIndexChanged += new System.EventHandler(this.cmbGraph_SelectedIndexChanged);
            // 
            // lblGraph
            // 
            this.lblGraph.Location = new System.Drawing.Point(48, 21);
            this.lblGraph.Name = "lblGraph";
            this.lblGraph.Size = new System.Drawing.Size(112, 16);
            this.lblGraph.TabIndex = 0;
            this.lblGraph.Text = "レポート作成グラフ(&H)";
            // 
            // grbTerm1
            // 
            this.grbTerm1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.grbTerm1.Controls.Add(this.lblTo);
            this.grbTerm1.Controls.Add(this.dtpEnd);
            this.grbTerm1.Controls.Add(this.dtpBegin);
            this.grbTerm1.Controls.Add(this.rdbTermSet);
            this.grbTerm1.Controls.Add(this.rdbThisM);
            this.grbTerm1.Controls.Add(this.rdbLastM);
            this.grbTerm1.Controls.Add(this.rdbThisW);
            this.grbTerm1.Controls.Add(this.rdbLastW);
            this.grbTerm1.Controls.Add(this.rdbToday);
            this.grbTerm1.Location = new System.Drawing.Point(371, 110);
            this.grbTerm1.Name = "grbTerm1";
            this.grbTerm1.Size = new System.Drawing.Size(282, 104);
            this.grbTerm1.TabIndex = 4;
            this.grbTerm1.TabStop = false;
            this.grbTerm1.Text = "期間";
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(136, 80);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(19, 8);
            this.lblTo.TabIndex = 8;
            this.lblTo.Text = "～";
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "yyyy年M月d日";
            this.dtpEnd.Enabled = false;
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(160, 72);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(112, 19);
            this.dtpEnd.TabIndex = 7;
            this.dtpEnd.ValueChanged += new System.EventHandler(this.dtpEnd_ValueChanged);
            // 
            // dtpBegin
            // 
            this.dtpBegin.CustomFormat = "yyyy年M月d日";
            this.dtpBegin.Enabled = false;
            this.dtpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBegin.Location = new System.Drawing.Point(16, 72);
            this.dtpBegin.Name = "dtpBegin";
            this.dtpBegin.Size = new System.Drawing.Size(112, 19);
            this.dtpBegin.TabIndex = 6;
            this.dtpBegin.ValueChanged += new System.EventHandler(this.dtpBegin_ValueChanged);
            // 
            // rdbTermSet
            // 
            this.rdbTermSet.Location = new System.Drawing.Point(188, 48);
            this.rdbTermSet.Name = "rdbTermSet";
            this.rdbTermSet.Size = new System.Drawing.Size(92, 16);
            this.rdbTermSet.TabIndex = 5;
            this.rdbTermSet.Text = "期間指定(&D)";
            this.rdbTermSet.CheckedChanged += new System.EventHandler(this.rdbTermSet_CheckedChanged);
            // 
            // rdbThisM
            // 
            this.rdbThisM.Location = new System.Drawing.Point(188, 24);
            this.rdbThisM.Name = "rdbThisM";
            this.rdbThisM.Size = new System.Drawing.Size(72, 16);
            this.rdbThisM.TabIndex = 4;
            this.rdbThisM.Text = "今月(&M)";
            this.rdbThisM.CheckedChanged += new System.EventHandler(this.rdbThisM_CheckedChanged);
            // 
            // rdbLastM
            // 
            this.rdbLastM.Location = new System.Drawing.Point(102, 48);
            this.rdbLastM.Name = "rdbLastM";
            this.rdbLastM.Size = new System.Drawing.Size(72, 16);
            this.rdbLastM.TabIndex = 3;
            this.rdbLastM.Text = "先月(&B)";
            this.rdbLastM.CheckedChanged += new System.EventHandler(this.rdbLastM_CheckedChanged);
            // 
            // rdbThisW
            // 
            this.rdbThisW.Location = new System.Drawing.Point(102, 24);
            this.rdbThisW.Name = "rdbThisW";
            this.rdbThisW.Size = new System.Drawing.Size(72, 16);
            this.rdbThisW.TabIndex = 2;
            this.rdbThisW.Text = "今週(&W)";
            this.rdbThisW.CheckedChanged += new System.EventHandler(this.rdbThisW_CheckedChanged);
            // 
            // rdbLastW
            // 
            this.rdbLastW.Location = new System.Drawing.Point(16, 48);
            this.rdbLastW.Name = "rdbLastW";
            this.rdbLastW.Size = new System.Drawing.Size(72, 16);
            this.rdbLastW.TabIndex = 1;
            this.rdbLastW.Text = "先週(&A)";
            this.rdbLastW.CheckedChanged += new System.EventHandler(this.rdbLastW_CheckedChanged);
            // 
            // rdbToday
            // 
            this.rdbToday.Checked = true;
            this.rdbToday.Location = new System.Drawing.Point(16, 24);
            this.rdbToday.Name = "rdbToday";
            this.rdbToday.Size = new System.Drawing.Size(72, 16);
            this.rdbToday.TabIndex = 0;
            this.rdbToday.TabStop = true;
            this.rdbToday.Text = "今日(&T)";
            this.rdbToday.CheckedChanged += new System.EventHandler(this.rdbToday_CheckedChanged);
            // 
            // lblNum
            // 
            this.lblNum.Location = new System.Drawing.Point(0, 0);
            this.lblNum.Name = "lblNum";
            this.lblNum.TabIndex = 0;
            // 
            // txtYearY
            // 
            this.txtYearY.Location = new System.Drawing.Point(0, 0);
            this.txtYearY.Name = "txtYearY";
            this.txtYearY.TabIndex = 0;
            this.txtYearY.Text = "";
            // 
            // lblYY
            // 
            this.lblYY.Location = new System.Drawing.Point(0, 0);
            this.lblYY.Name = "lblYY";
            this.lblYY.TabIndex = 0;
            // 
            // txtYearM
            // 
            this.txtYearM.Location = new System.Drawing.Point(0, 0);
            this.txtYearM.Name = "txtYearM";
            this.txtYearM.TabIndex = 0;
            this.txtYearM.Text = "";
            // 
            // lblYM
            // 
            this.lblYM.Location = new System.Drawing.Point(0, 0);
            this.lblYM.Name = "lblYM";
            this.lblYM.TabIndex = 0;
            // 
            // lblMM
            // 
            this.lblMM.Location = new System.Drawing.Point(0, 0);
            this.lblMM.Name = "lblMM";
            this.lblMM.TabIndex = 0;
            // 
            // cmbMonM
            // 
            this.cmbMonM.Location = new System.Drawing.Point(0, 0);
            this.cmbMonM.Name = "cmbMonM";
            this.cmbMonM.TabIndex = 0;
            // 
            // txtYearW
            // 
            this.txtYearW.Location = new System.Drawing.Point(0, 0);
            this.txtYearW.Name = "txtYearW";
            this.txtYearW.TabIndex = 0;
            this.txtYearW.Text = "";
            // 
            // lblYW
            // 
            this.lblYW.Location = new System.Drawing.Point(0, 0);
            this.lblYW.Name = "lblYW";
            this.lblYW.TabIndex = 0;
            // 
            // lblMW
            // 
            this.lblMW.Location = new System.Drawing.Point(0, 0);
            this.lblMW.Name = "lblMW";
            this.lblMW.TabIndex = 0;
            // 
            // cmbMonW
            // 
            this.cmbMonW.Location = new System.Drawing.Point(0, 0);
            this.cmbMonW.Name = "cmbMonW";
            this.cmbMonW.TabIndex = 0;
            // 
            // rdbYear
            // 
            this.rdbYear.Location = new System.Drawing.Point(0, 0);
            this.rdbYear.Name = "rdbYear";
            this.rdbYear.TabIndex = 0;
            // 
            // rdbMon
            // 
            this.rdbMon.Location = new System.Drawing.Point(0, 0);
            this.rdbMon.Name = "rdbMon";
            this.rdbMon.TabIndex = 0;
            // 
            // lblWW
            // 
            this.lblWW.Location = new System.Drawing.Point(0, 0);
            this.lblWW.Name = "lblWW";
            this.lblWW.TabIndex = 0;
            // 
            // nudWeekW
            // 
            this.nudWeekW.Location = new System.Drawing.Point(0, 0);
            this.nudWeekW.Name = "nudWeekW";
            this.nudWeekW.TabIndex = 0;
            // 
            // rdbWeek
            // 
            this.rdbWeek.Location = new System.Drawing.Point(0, 0);
            this.rdbWeek.Name = "rdbWeek";
            this.rdbWeek.TabIndex = 0;
            // 
            // timLoad
            // 
            this.timLoad.Interval = 300;
            this.timLoad.Tick += new System.EventHandler(this.timLoad_Tick);
            // 
            // CtlReportDataSet
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grbLarge);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "CtlReportDataSet";
            this.Size = new System.Drawing.Size(704, 426);
            this.Resize += new System.EventHandler(this.CtlReportDataSet_Resize);
            this.Load += new System.EventHandler(this.CtlReportDataSet_Load);
            this.grbLarge.ResumeLayout(false);
            this.grbSave.ResumeLayout(false);
            this.grbDataSel.ResumeLayout(false);
            this.grbSet.ResumeLayout(false);
            this.grbStas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudNum)).EndInit();
            this.grbGraph.ResumeLayout(false);
            this.grbTerm1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWeekW)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region ' MsgPoP
        /// <summary>
        /// Offers to save the current settings when the control is closing. It returns quietly when
        /// saving is disabled, nothing changed, or the typed name belongs to a stored rule that
        /// still matches the settings or could not be compared. If the user answers Yes in a
        /// use-existing-rule session, the matching or selected rule is updated in place. Every
        /// other Yes outcome, including the warnings for a missing or invalid name, ends in the
        /// FrmReportNameIn dialog.
        /// </summary>
        public void MsgPoP()
        {

            // The save button is disabled whenever ReportEnable(false) was the last call, and in
            // that state nothing is offered.
            if (false == btnSave.Enabled)
                return;

            if (!changeFlag)
            {
                return;
            }
            bUseR = chkOldRule.Checked;
            // The spin box value is turned into an int through its text form; for example, a Value
            // of 25 becomes 25.
            ReportRule.untNum = Int32.Parse(nudNum.Value.ToString());
            // Only a custom range refreshes the date strings here; the other terms do not use
            // them.
            if (rdbTermSet.Checked)
            {
                ReportRule.dateBegin = dtpBegin.Value.ToString(TIMEFORMAT);
                ReportRule.dateEnd = dtpEnd.Value.ToString(TIMEFORMAT);
            }
            ReportRule.strRuleName = txtRuleName.Text.Trim();
            // -2 is a starting value that no lookup returns, so an empty name skips the lookup and
            // goes straight to the question.
            int iRet = -2;
            if (ReportRule.strRuleName != "")
            {
                if (false == CheckString(ReportRule.strRuleName))
                {
                    // An invalid name is marked with null rather than the empty string, and the
                    // later branches use that difference to choose between two warnings.
                    ReportRule.strRuleName = null;
                }
                else
                {
                    // sameNameChk returns 0 when a rule with this name exists, 1 when none does
                    // and -1 after a failed query.
                    iRet = sameNameChk();
                    if (iRet == 0)
                    {
                        // For an existing name, the question is asked only when DataRuleChanged
                        // reports a difference (1). An unchanged rule (0) or a failed comparison
                        // (-1) ends here.
                        if (DataRuleChanged() != 1)
                        {
                            return;
                        }
                    }
                    else if (iRet == -1)
                    {
                        // The lookup failed and its error was already shown, so nothing is asked.
                        return;
                    }
                }
            }
            DialogResult msgResult;
            msgResult = MessageBox.Show(Common.GetResourceString("MES_RPTDATA_RULE_SAVE")
                , Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (msgResult == DialogResult.Yes)
            {
                if (bUseR)
                {
                    // Empty name: after the warning, control continues to the name dialog below.
                    if (ReportRule.strRuleName == "")
                    {
                        MessageBox.Show(Common.GetResourceString("MES_RPTDATA_INPUT_RULE"),
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (ReportRule.strRuleName == null)
                    {
                        MessageBox.Show(Common.GetResourceString("MES_PRTWZD_RIGHT_INPUTED"),
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // A second lookup chooses between updating the rule that already has this
                        // name and writing the settings under a new name.
                        if (sameNameChk() == 0)
                        {
                            // The typed name is the rule selected in the list, so it is updated
                            // without a further question.
                            if (lsbRuleList.SelectedItems.Count != 0
                                && ReportRule.strRuleName == lsbRuleList.SelectedItem.ToString())
                            {
                                UpdateRule(ReportRule.strRuleName);
                                return;
                            }
                            else
                            {
                                // The typed name belongs to a different stored rule, so the user
                                // must confirm overwriting it.
                                msgResult = MessageBox.Show(Common.GetResourceString("IDS_PRTDATA_RULE_OVER"),
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                                if (msgResult == DialogResult.Yes)
                                {
                                    UpdateRule(ReportRule.strRuleName);
                                    return;
                                }
                                else
                                {
                                    // Declining the overwrite shows this warning and then falls
                                    // through to the name dialog.
                                    MessageBox.Show(Common.GetResourceString("MES_RPTDATA_INPUT_RULE"),
                                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                            }
                        }
                        else
                        {
                            // New name while a rule is selected: UpdateRule deletes the selected
                            // rule's rows, inserts the settings under the typed name and repoints
                            // schedules, so the selected rule is in effect renamed.
                            if (lsbRuleList.SelectedItems.Count != 0)
                            {
                                string sRuleName = lsbRuleList.SelectedItem.ToString();
                                UpdateRule(sRuleName);
                                return;
                            }
                        }
                    }
                }
                // Reached for every new-rule save and for each warning path above that did not
                // return.
                FrmReportNameIn frmRe = new FrmReportNameIn(bUseR, true);
                frmRe.ShowDialog();
            }
        }
        #endregion 

        #region ' CtlReportDataSet_Load
        private void CtlReportDataSet_Load(object sender, System.EventArgs e)
        {
            // ReportRule is shared static state, so it is reset before any handler writes into it.
            StuClear();
            // Setting Text on a drop-down-list combo selects the matching item, so this raises
            // cmbStRule_SelectedIndexChanged, which applies the default rule's layout and sets
            // changeFlag.
            cmbGraph.Text = Common.GetResourceString("IDS_RPTDATA_GRAPH");
            cmbStRule.Text = Common.GetResourceString("IDS_RPTDATA_RULE_STADAY");

            rdbToday.Checked = true;
            // Term 1 and object 1 match the radio buttons that the designer checks.
            ReportRule.untTermType = 1;
            ReportRule.untObjectType = 1;

            ((FrmMain)this.FindForm()).SetStatusBar(
                Common.GetResourceString("IDS_RPTDATA_REPORTDATA"));
            ((FrmMain)this.FindForm()).SetMnuRepEnable(false);

            ((FrmMain)this.FindForm()).bDataExist = true;

            // The database work waits for the first timer tick, so Load returns before any query
            // runs.
            timLoad.Enabled = true;
        }
        #endregion

        #region ' timLoad_Tick
        private void timLoad_Tick(object sender, System.EventArgs e)
        {
            // The timer is switched off first so the load runs exactly once.
            this.timLoad.Enabled = false;
            // The tree is loaded only when the rule-list query succeeded; on failure ruleList has
            // already disabled the lists.
            if (this.ruleList())
            {
                this.InitGroupTree();
            }
            // An empty object list at this point disables saving and the host's report command.
            if (lsbObjList.Items.Count == 0)
            {
                ReportEnable(false);
            }
            else
            {
                ReportEnable(true);
            }
            chkOldRule.Focus();
            // Cleared last so that the selections made during start-up do not count as edits when
            // MsgPoP checks later.
            changeFlag = false;
        }
        #endregion

        #region ' ruleList
        /// <summary>
        /// Reloads lsbRuleList with the names from T_ReportRule, in the order the query returns
        /// them. On failure it shows the error, disables the rule list, tree and object list, and
        /// returns false. The finally block closes the reader and restores the status bar and
        /// cursor on both paths. It is called at start-up, when chkOldRule is checked and after
        /// each add, update or delete.
        /// </summary>
        public bool ruleList()
        {
            ((FrmMain)this.FindForm()).Cursor = Cursors.WaitCursor;
            ((FrmMain)this.FindForm()).SetStatusBar(
                Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
            // Cleared first so repeated reloads do not add duplicates; after a failed query the
            // list stays empty.
            this.lsbRuleList.Items.Clear();

            string sSQL = "SELECT Name FROM T_ReportRule";
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sSQL);
                while (reader.Read())
                {
                    lsbRuleList.Items.Add(reader.GetString(0));
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                lsbRuleList.Enabled = false;
                tvwRange.Enabled = false;
                lsbObjList.Enabled = false;
                return false;
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                }
                ((FrmMain)this.FindForm()).SetStatusBar(
                    Common.GetResourceString("IDS_RPTDATA_REPORTDATA"));
                ((FrmMain)this.FindForm()).Cursor = Cursors.Arrow;
            }
            return true;
        }
        #endregion

        #region ' CtlReportDataSet_Resize
        /// <summary>
        /// Worked example: a 704 by 426 control gives grbLarge a width of 702 (704 − 2) and a
        /// height of 430 (426 + 4), which is the designer size. A control 500 wide keeps grbLarge
        /// at 616 and scrolls instead.
        /// </summary>
        private void CtlReportDataSet_Resize(object sender, System.EventArgs e)
        {
            if (this.Width - 2 < WIDTH)
            {
                // ChangeHW is set before each size assignment because changing grbLarge's size
                // raises grbLarge_SizeChanged during that assignment, and that handler reads
                // ChangeHW to decide which layout to redo. If the size does not actually change,
                // no event is raised.
                ChangeHW = 1;
                grbLarge.Width = WIDTH;
                this.AutoScroll = true;
            }
            else
            {
                ChangeHW = 1;
                grbLarge.Width = this.Width - 2;
            }
            if (this.Height + 4 < HEIGHT)
            {
                // Height pass: the value 2 routes grbLarge_SizeChanged to the vertical layout.
                ChangeHW = 2;
                grbLarge.Height = HEIGHT;
                this.AutoScroll = true;
            }
            else
            {
                ChangeHW = 2;
                grbLarge.Height = this.Height + 4;
            }
        }
        #endregion

        #region ' ShowListBox
        /// <summary>
        /// Printer and submanager modes show lsbRange in the tree's place; ShowTree below restores
        /// the tree.
        /// </summary>
        private void ShowListBox()
        {
            lsbRange.Show();
            tvwRange.Hide();
        }
        #endregion

        #region ' ShowTree
        private void ShowTree()
        {
            tvwRange.Show();
            lsbRange.Hide();
        }
        #endregion

        #region ' InitGroupTree
        /// <summary>
        /// Fills tvwRange over the shared CAccessDB connection, using an OdbcCommand that is
        /// disposed in finally. Three of the tree's flags are set before FillTreeView, which
        /// receives the command by reference. Outside a rule load, focus moves to the tree when it
        /// has nodes, and an empty tree disables saving. On failure the tree and object list are
        /// disabled and saving is turned off. The status bar and cursor are restored in finally on
        /// every path.
        /// </summary>
        private void InitGroupTree()
        {
            FrmMain fMain = (FrmMain)this.FindForm();
            fMain.Cursor = Cursors.WaitCursor;
            fMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
            OdbcCommand cmd = new OdbcCommand();
            try
            {
                cmd.Connection = CAccessDB.connection;
                tvwRange.bIncludeDefaultGroup = true;
                tvwRange.bIncludeDeletedGroup = true;
                tvwRange.bSubManagerToolTip = false;
                tvwRange.FillTreeView(ref cmd);
                if (bRuleUse == false)
                {
                    if (tvwRange.tvwGroup.Nodes.Count != 0)
                    {
                        // Select here is Control.Select, which moves focus to the tree control.
                        tvwRange.tvwGroup.Select();
                    }
                    else
                    {
                        ReportEnable(false);
                    }
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                tvwRange.Enabled = false;
                lsbObjList.Enabled = false;
                ReportEnable(false);
                return;
            }
            finally
            {
                cmd.Dispose();
                fMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_REPORTDATA"));
                fMain.Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region ' DataList
        /// <summary>
        /// Refills lsbObjList with what belongs to the current choice, picked by untObjectType.
        /// Users get the accounts of the group in strBelongObject[0], groups get the child group
        /// names of that group, printers get the distinct printer names recorded for the chosen
        /// driver(port) entries, and submanagers get every submanager. Outside a rule load it then
        /// selects the first row so OnselectedchageAccount fills strDatas, and turns saving on or
        /// off depending on whether any rows came back.
        /// </summary>
        private void DataList()
        {
            string sSQL = "";
            FrmMain fMain = (FrmMain)this.FindForm();
            fMain.Cursor = Cursors.WaitCursor;
            fMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
            lsbObjList.Items.Clear();
            switch (ReportRule.untObjectType)
            {
                case 4:
                    // strBelongObject[0] holds the numeric group ID taken from the selected tree
                    // node, and it is appended as a number.
                    sSQL = "SELECT DISTINCT Account FROM T_Account WHERE GroupID =" + ReportRule.strBelongObject[0];
                    break;
                case 1:
                    sSQL = "SELECT DISTINCT GroupName FROM T_Group WHERE Parent =" + ReportRule.strBelongObject[0];
                    break;
                case 3:
                    sSQL = "SELECT DISTINCT Printer FROM T_PrintedData";
                    sSQL += " WHERE ";
                    // Worked example: the entries "A(P1)" and "B(P2)" give WHERE printerdriver +
                    // '(' + printerport + ')' = 'A(P1)' OR printerdriver + '(' + printerport + ')'
                    // = 'B(P2)'. Any single quote inside an entry is doubled. The expression
                    // rebuilds the same driver(port) text that InitListBox shows.
                    for (int i = 0; i < ReportRule.strBelongObject.Count; i++)
                    {
                        if (i != 0)
                        {
                            sSQL += " OR ";
                        }
                        sSQL += "printerdriver + '(' + printerport + ')' = '";
                        sSQL = sSQL + ReportRule.strBelongObject[i].ToString().Replace("'", "''") + "'";
                    }
                    break;
                case 2:
                    sSQL = "SELECT Name FROM T_SubManager";
                    break;
            }
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sSQL);
                // BeginUpdate and EndUpdate hold back repainting while the rows are added.
                lsbObjList.BeginUpdate();
                // Printer lists are display only: selection is switched off, and strDatas is
                // rebuilt from every returned row instead of from what the user selects.
                if (ReportRule.untObjectType == 3)
                {
                    lsbObjList.SelectionMode = SelectionMode.None;
                    ReportRule.strDatas.Clear();
                }
                else
                {
                    lsbObjList.SelectionMode = SelectionMode.MultiExtended;
                }
                while (reader.Read())
                {
                    lsbObjList.Items.Add(reader.GetString(0));
                    if (ReportRule.untObjectType == 3)
                    {
                        ReportRule.strDatas.Add(reader.GetString(0));
                    }
                }
                lsbObjList.EndUpdate();
                if (bRuleUse == false)
                {
                    if (ReportRule.untObjectType == 1)
                    {
                        // Group lists under rules 6 and 7 are left unselected. Those rules use the
                        // group itself, which tvwRange_AfterSelectEventHandler puts into strDatas,
                        // not a row of this list.
                        if (ReportRule.untRuleType == 6 || ReportRule.untRuleType == 7)
                        {
                            return;
                        }
                    }
                    if (lsbObjList.Items.Count != 0)
                    {
                        if (ReportRule.untObjectType != 3)
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged, so
                            // OnselectedchageAccount runs and stores the first row in strDatas.
                            // Printer lists are skipped because their selection is switched off.
                            lsbObjList.SelectedIndex = 0;
                        }
                        ReportEnable(true);
                        // Only the user list has its select-all and clear buttons switched here.
                        if (ReportRule.untObjectType == 4)
                        {
                            btnAllSel.Enabled = true;
                            btnLift.Enabled = true;
                        }
                    }
                    else
                    {
                        ReportEnable(false);
                        if (ReportRule.untObjectType == 4)
                        {
                            btnAllSel.Enabled = false;
                            btnLift.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // After a failed query the object list is disabled and saving is turned off until
                // another choice reloads it.
                lsbObjList.Enabled = false;
                ReportEnable(false);
                return;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                fMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_REPORTDATA"));
                fMain.Cursor = Cursors.Arrow;
            }
        }
        #endregion

        #region ' rdbGroup_CheckedChanged
        /// <summary>
        /// CheckedChanged is raised both when the button becomes checked and when it loses the
        /// check, so the first three lines run in both cases and the rest only for the newly
        /// checked button. With the tree shown, the chosen group is tested for children: a parent
        /// group lists its children, and a leaf group becomes the data itself while the list is
        /// cleared and disabled. Coming from the list-box modes, the tree is shown again and
        /// reloaded.
        /// </summary>
        private void rdbGroup_CheckedChanged(object sender,System.EventArgs e)
        {
            btnLift.Enabled = true;
            btnAllSel.Enabled = true;
            lsbObjList.SelectionMode = SelectionMode.MultiExtended;
            if (rdbGroup.Checked)
            {
                ReportRule.untObjectType = 1;
                if (tvwRange.Visible == true)
                {
                    if (tvwRange.Enabled == true)
                    {
                        // Filled by HasSonNode with whether any group has the chosen group as its
                        // parent.
                        bool bHasSonNode = false;
                        lsbObjList.Enabled = true;
                        if (bRuleUse == false)
                        {
                            ReportRule.strDatas.Clear();
                        }


                        // A false return means the query failed; the error was shown and nothing
                        // more happens.
                        if (HasSonNode(ReportRule.strBelongObject[0].ToString(), ref bHasSonNode) == true)
                        {
                            if (bHasSonNode)
                            {
                                this.DataList();
                            }
                            else
                            {
                                if (bRuleUse == false)
                                {
                                    // A leaf group is stored as its own data entry.
                                    // RuleSelectedChanged later recognises this shape when
                                    // strBelongObject[0] equals strDatas[0].
                                    ReportRule.strDatas.Add(ReportRule.strBelongObject[0]);
                                }
                                lsbObjList.Items.Clear();
                                lsbObjList.Enabled = false;
                                this.ReportEnable(true);
                            }
                        }
                    }

                }
                else
                {
                    this.ShowTree();
                    tvwRange.Enabled = true;
                    lsbObjList.Enabled = true;
                    lsbObjList.Items.Clear();
                    this.InitGroupTree();
                }
            }
        }
        #endregion

        #region ' rdbUser_CheckedChanged
        /// <summary>
        /// Object type 4. With the tree shown, DataList lists the accounts of the chosen group;
        /// coming from the list-box modes, the tree is shown and reloaded first. The first three
        /// lines run for both the checked and the unchecked transition.
        /// </summary>
        private void rdbUser_CheckedChanged(object sender,System.EventArgs e)
        {
            btnLift.Enabled = true;
            btnAllSel.Enabled = true;
            lsbObjList.SelectionMode = SelectionMode.MultiExtended;
            if (rdbUser.Checked)
            {
                ReportRule.untObjectType = 4;

                if (tvwRange.Visible == true)
                {
                    if (tvwRange.Enabled == true)
                    {
                        lsbObjList.Enabled = true;
                        this.DataList();
                    }
                }
                else
                {
                    this.ShowTree();
                    tvwRange.Enabled = true;
                    lsbObjList.Enabled = true;
                    lsbObjList.Items.Clear();
                    this.InitGroupTree();
                }
            }
        }
        #endregion
        
        #region ' InitListBox
        /// <summary>
        /// Adds one "driver(port)" entry to lsbRange for each distinct pair in T_PrintedData; for
        /// example, driver X on port Y gives "X(Y)". A query is built only for the printer type.
        /// The method only adds entries, so its caller clears lsbRange first. On failure it shows
        /// the error, disables lsbRange and returns false.
        /// </summary>
        private bool InitListBox()
        {
            string sSQL = "";
            if (ReportRule.untObjectType == 3)
            {
                sSQL = "SELECT DISTINCT PrinterDriver,PrinterPort FROM T_PrintedData";
            }
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sSQL);
                while (reader.Read())
                {
                    string sd = reader.GetString(0);
                    sd += "(";
                    sd += reader.GetString(1);
                    sd += ")";
                    lsbRange.Items.Add(sd);
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                lsbRange.Enabled = false;
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();	                
                }
            }
            return true;
        }
        #endregion

        #region ' rdbPrint_CheckedChanged
        /// <summary>
        /// Sets up printer mode: lsbRange replaces the tree, lsbObjList has no selection, and the
        /// select-all and clear buttons are off. lsbRange is reloaded, and outside a rule load its
        /// first entry is selected. The DataList call at the end runs whether this button became
        /// checked or lost the check, using whatever untObjectType holds at that moment.
        /// </summary>
        private void rdbPrint_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbPrint.Checked)
            {
                ReportRule.untObjectType = 3;

                ShowListBox();
                lsbRange.Enabled = true;
                lsbObjList.Enabled = true;
                lsbRange.Items.Clear();
                lsbObjList.Items.Clear();
                btnLift.Enabled = false;
                btnAllSel.Enabled = false;
                lsbObjList.SelectionMode = SelectionMode.None;

                if (this.InitListBox())
                {
                    if (bRuleUse==false)
                    {
                        if (lsbRange.Items.Count != 0)
                        {
                            // Setting SelectedIndex raises lsbRange_SelectedIndexChanged, which
                            // stores the printer in strBelongObject and lists its printer names.
                            lsbRange.SelectedIndex = 0;
                            ReportEnable(true);
                        }
                        else
                        {
                            ReportEnable(false);
                        }
                    }
                }
            }
            this.DataList();
        }
        #endregion

        #region ' rdbSubManager_CheckedChanged
        /// <summary>
        /// Submanager mode: lsbRange is shown but emptied and disabled, and lsbObjList lists every
        /// submanager for multi-selection. Unlike the other three object buttons, this one sets
        /// changeFlag.
        /// </summary>
        private void rdbSubManager_CheckedChanged(object sender,System.EventArgs e)
        {
            btnLift.Enabled = true;
            btnAllSel.Enabled = true;
            lsbObjList.SelectionMode = SelectionMode.MultiExtended;
            if (rdbSubManager.Checked)
            {
                changeFlag = true;
                ReportRule.untObjectType = 2;

                ShowListBox();
                lsbRange.Items.Clear();
                lsbRange.Enabled = false;
                lsbObjList.Enabled = true;
                this.DataList();
            }
        }
        #endregion

        #region ' StuClear
        /// <summary>
        /// Returns ReportRule to its empty state, with new empty lists and zero or null values.
        /// RuleSelectedChanged relies on this: a zero untRuleType after DataDetail means no joined
        /// rows were found. DataDetail only appends to the lists, so this reset must come before
        /// it.
        /// </summary>
        private void StuClear()
        {
            ReportRule.strDatas = new ArrayList();
            ReportRule.strBelongObject = new ArrayList();
            ReportRule.untGraphType = 0;
            ReportRule.untObjectType = 0;
            ReportRule.untRuleType = 0;
            ReportRule.untTermType = 0;
            ReportRule.strRuleName = null;
            ReportRule.dateBegin = null;
            ReportRule.dateEnd = null;
            ReportRule.untTermType2 = 0;
            ReportRule.untWeek = 0;
            ReportRule.untYear = 0;
            ReportRule.untMonth = 0;
        }
        #endregion

        #region ' cmbStRule_SelectedIndexChanged
        private void cmbStRule_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The count box is hidden and zeroed on every change, including during a rule load.
            // RuleSelectedChanged shows it again for rule 5.
            nudNum.Visible = false;
            nudNum.Value = 0;
            // The rest is skipped while a rule is being loaded, because RuleSelectedChanged does
            // its own layout for the loaded rule.
            if (bRuleUse == false)
            {
                changeFlag = true;

                // Indices 7 to 10 (rules 8 to 11) offer only the first four graphs. A selection at
                // index 4 or 5 is moved to 0 before the removal. RemoveAt(5) runs before
                // RemoveAt(4) because removing index 4 first would shift the last entry down to 4.
                // The count checks stop the removal or re-addition from repeating.
                if (cmbStRule.SelectedIndex >= 7 && cmbStRule.SelectedIndex <= 10)
                {
                    if (cmbGraph.Items.Count == 6)
                    {
                        if (cmbGraph.SelectedIndex >= 4)
                        {
                            cmbGraph.SelectedIndex = 0;
                        }
                        cmbGraph.Items.RemoveAt(5);
                        cmbGraph.Items.RemoveAt(4);

                    }
                }
                else
                {
                    if (cmbGraph.Items.Count == 4)
                    {
                        // The two labels are re-added in their designer order, so the list has six
                        // entries again.
                        cmbGraph.Items.Add("円グラフ");
                        cmbGraph.Items.Add("３D円グラフ");
                    }
                }

                // Indices 5 and 6 (rules 6 and 7) work on groups only, with no graph and no
                // period. The user and printer buttons are disabled, and an active user or printer
                // mode switches back to group.
                if (cmbStRule.SelectedIndex == 5 || cmbStRule.SelectedIndex == 6)
                {
                    rdbUser.Enabled = false;
                    rdbPrint.Enabled = false;
                    lsbObjList.Enabled = false;
                    if (ReportRule.untObjectType == 4 || ReportRule.untObjectType == 3)
                    {
                        rdbGroup.Checked = true;
                    }
                    // untRuleType still holds the previous rule until it is assigned below. This
                    // test therefore switches to single selection only when entering rule 6 or 7
                    // from a different rule.
                    if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7)
                    {
                        lsbObjList.SelectionMode = SelectionMode.One;
                        btnAllSel.Enabled = false;
                        btnLift.Enabled = false;
                        if (ReportRule.untObjectType == 1)
                        {
                            lsbObjList.Enabled = false;
                            if (lsbObjList.Items.Count != 0)
                            {
                                lsbObjList.ClearSelected();
                                // For a group choice, the group itself becomes the data entry and
                                // the child list is cleared of selection.
                                ReportRule.strDatas.Add(ReportRule.strBelongObject[0]);
                                ReportEnable(true);
                            }
                        }
                    }
                    ReportRule.untRuleType = cmbStRule.SelectedIndex + 1;
                    // Graph type 0 is what SaveRuleStr writes for these two rules.
                    ReportRule.untGraphType = 0;
                    cmbGraph.Enabled = false;
                    grbTerm1.Visible = false;
                    // With the period box hidden, the statistics and graph boxes stretch to
                    // grbSet's width.
                    grbStas.Width = this.grbSet.Width;
                    grbGraph.Width = this.grbSet.Width;
                }
                else
                {
                    // Index 4 (rule 5) is the only rule that uses the count box, and it starts at
                    // 0.
                    if (cmbStRule.SelectedIndex == 4)
                    {
                        nudNum.Visible = true;
                        nudNum.Value = 0;
                    }

                    rdbUser.Enabled = true;
                    rdbPrint.Enabled = true;
                    cmbGraph.Enabled = true;
                    grbTerm1.Visible = true;
                    // Leaving rule 6 or 7 restores multi-selection, and for a group the first
                    // child row is selected again.
                    if (ReportRule.untRuleType == 6 || ReportRule.untRuleType == 7)
                    {
                        lsbObjList.SelectionMode = SelectionMode.MultiExtended;
                        btnAllSel.Enabled = true;
                        btnLift.Enabled = true;
                        if (ReportRule.untObjectType == 1)
                        {
                            lsbObjList.Enabled = true;
                            if (lsbObjList.Items.Count != 0)
                            {
                                lsbObjList.SelectedIndex = 0;
                            }
                        }
                    }
                    // Example: graph index 2 gives graph type 3, and no selection (-1) gives 0.
                    ReportRule.untGraphType = cmbGraph.SelectedIndex + 1;
                    ReportRule.untRuleType = cmbStRule.SelectedIndex + 1;
                    // Example: grbTerm1 at x 371 and grbStas at x 8 give a width of 371 − 8 − 8 =
                    // 355.
                    grbStas.Width = grbTerm1.Location.X - grbStas.Location.X - 8;
                    grbGraph.Width = grbStas.Width;
                    // The weekly rule and index 9 allow week and month terms only, and the monthly
                    // rule and index 10 allow month terms only. Checking a radio button runs its
                    // handler, which writes untTermType. When the button is already checked no
                    // event fires, so the value is written directly.
                    if (cmbStRule.Text.Equals(Common.GetResourceString("IDS_RPTDATA_RULE_STAWEEK")))
                    {
                        rdbToday.Enabled = false;
                        rdbThisW.Enabled = true;
                        rdbLastW.Enabled = true;
                        if (rdbThisW.Checked)
                        {
                            ReportRule.untTermType = 2;                           
                        }
                        else
                        {
                            rdbThisW.Checked = true;
                        }
                    }
                    else if (cmbStRule.Text.Equals(Common.GetResourceString("IDS_RPTDATA_RULE_STAMON")))
                    {
                        rdbToday.Enabled = false;
                        rdbThisW.Enabled = false;
                        rdbLastW.Enabled = false;
                        if (rdbThisM.Checked)
                        {
                            ReportRule.untTermType = 3;                           
                        }
                        else
                        {
                            rdbThisM.Checked = true;
                        }
                    }
                    else if (cmbStRule.SelectedIndex == 9)
                    {
                        rdbToday.Enabled = false;
                        rdbThisW.Enabled = true;
                        rdbLastW.Enabled = true;
                        if (rdbThisW.Checked)
                        {
                            ReportRule.untTermType = 2;                           
                        }
                        else
                        {
                            rdbThisW.Checked = true;
                        }
                    }
                    else if (cmbStRule.SelectedIndex == 10)
                    {
                        rdbToday.Enabled = false;
                        rdbThisW.Enabled = false;
                        rdbLastW.Enabled = false;
                        if (rdbThisM.Checked)
                        {
                            ReportRule.untTermType = 3;                           
                        }
                        else
                        {
                            rdbThisM.Checked = true;
                        }
                    }
                    else
                    {
                        // All other rules allow every term and default to today.
                        rdbToday.Enabled = true;
                        rdbThisW.Enabled = true;
                        rdbLastW.Enabled = true;
                        if (rdbToday.Checked)
                        {
                            ReportRule.untTermType = 1;                           
                        }
                        else
                        {
                            rdbToday.Checked = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region ' rdbTermSet_CheckedChanged
        /// <summary>
        /// Term 6 enables both pickers. Outside a rule load, the current picker values become the
        /// fallback values for TermChk and the stored date strings. During a load, the values
        /// DataDetail read are kept.
        /// </summary>
        private void rdbTermSet_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbTermSet.Checked)
            {
                changeFlag = true;
                ReportRule.untTermType = 6;

                dtpBegin.Enabled = true;
                dtpEnd.Enabled = true;
                if (bRuleUse == false)
                {
                    dtTimeBegin = dtpBegin.Value;
                    dtTimeEnd = dtpEnd.Value;
                    ReportRule.dateBegin = dtpBegin.Value.ToString(TIMEFORMAT);
                    ReportRule.dateEnd = dtpEnd.Value.ToString(TIMEFORMAT);
                }
            }

        }
        #endregion

        #region ' rdbToday_CheckedChanged
        /// <summary>
        /// Term 1. The pickers are disabled because only term 6 reads them.
        /// </summary>
        private void rdbToday_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbToday.Checked)
            {
                ReportRule.untTermType = 1;
                dtpBegin.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }
        #endregion

        #region ' rdbLastW_CheckedChanged
        /// <summary>
        /// Term 4; the pickers are disabled because only term 6 reads them.
        /// </summary>
        private void rdbLastW_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbLastW.Checked)
            {
                changeFlag = true;
                ReportRule.untTermType = 4;
                dtpBegin.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }
        #endregion

        #region ' rdbThisW_CheckedChanged
        /// <summary>
        /// Term 2; the pickers are disabled because only term 6 reads them.
        /// </summary>
        private void rdbThisW_CheckedChanged(object sender,System.EventArgs e)
        {
           if (rdbThisW.Checked)
            {
                changeFlag = true;
                ReportRule.untTermType = 2;
                dtpBegin.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }
        #endregion

        #region ' rdbLastM_CheckedChanged
        /// <summary>
        /// Term 5; the pickers are disabled because only term 6 reads them.
        /// </summary>
        private void rdbLastM_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbLastM.Checked)
            {
                changeFlag = true;
                ReportRule.untTermType = 5;
                dtpBegin.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }
        #endregion

        #region ' rdbThisM_CheckedChanged
        /// <summary>
        /// Term 3; the pickers are disabled because only term 6 reads them.
        /// </summary>
        private void rdbThisM_CheckedChanged(object sender,System.EventArgs e)
        {
            if (rdbThisM.Checked) {
                changeFlag = true;
                ReportRule.untTermType = 3;
                dtpBegin.Enabled = false;
                dtpEnd.Enabled = false;
            }
        }
        #endregion

        #region ' chkOldRule_CheckedChanged
        /// <summary>
        /// Checked: the rule list is enabled and reloaded, and if no rule is stored, the settings
        /// groups and the host's report command stay off until a rule exists. Unchecked: the
        /// control returns to new-rule entry, with the settings groups enabled, the selection and
        /// name cleared, and the delete button disabled.
        /// </summary>
        private void chkOldRule_CheckedChanged(object sender, System.EventArgs e)
        {
            FrmMain fMain = (FrmMain)this.FindForm();
            if(chkOldRule.Checked)
            {
                btnSave.Text = Common.GetResourceString("IDS_RPTDATA_RULESAVE");
                lsbRuleList.Enabled = true;
                if(ruleList())
                {
                    if(lsbRuleList.Items.Count == 0)
                    {
                        AbleNo(false);
                        fMain.SetRepEnable(false);
                    }
                }
                btnSave.Text = "更新(&I)";
            }
            else
            {
                btnSave.Text = Common.GetResourceString("IDS_RPTDATA_RULEADD");
                lsbRuleList.Enabled = false;
                AbleNo(true);
                // The host's report command follows the save button's current state.
                fMain.SetRepEnable(btnSave.Enabled);
                lsbRuleList.ClearSelected();
                // Setting the name to null makes RuleSelectedChanged treat any later selection as
                // a new rule, so it reloads even the same name as before.
                ReportRule.strRuleName = null;
                btnDelete.Enabled = false;
                txtRuleName.Clear();
                btnSave.Text = "追加(&I)";
            }
        }
        #endregion

        #region ' AbleNo
        /// <summary>
        /// Enables or disables the five groups below grbSet. grbSet itself stays usable, so the
        /// checkbox and the rule list still respond.
        /// </summary>
        private void AbleNo(bool b)
        {
            grbStas.Enabled = b;
            grbGraph.Enabled = b;
            grbTerm1.Enabled = b;
            grbDataSel.Enabled = b;
            grbSave.Enabled = b;

        }
        #endregion

        #region ' tvwRange_AfterSelectEventHandler
        /// <summary>
        /// Handles a group chosen in the tree. The EventArgs is cast to TreeViewEventArgs, and the
        /// node's Tag must be a STRUCT_GROUP_TREE. In user mode, the group ID becomes the belong
        /// object and its accounts are listed. In group mode, a parent lists its children and a
        /// leaf becomes its own data. For rules 6 and 7, the group ID alone is the data.
        /// </summary>
        private void tvwRange_AfterSelectEventHandler(object sender,EventArgs e)
        {
            changeFlag = true;
            bool bHasSonNode = false;
            lsbObjList.Enabled = true;
            // The belong object is always replaced, while strDatas is kept during a rule load so
            // the loaded data survives.
            ReportRule.strBelongObject.Clear();
            if (bRuleUse == false)
            {
                ReportRule.strDatas.Clear();
            }
            
            TreeViewEventArgs evtSelect = (TreeViewEventArgs)e;
            TreeNode node = evtSelect.Node;
            curTreeNodeInfo = (STRUCT_GROUP_TREE)node.Tag;
            string grid = curTreeNodeInfo.ID.ToString();
            if (ReportRule.untObjectType == 4)
            {
                ReportRule.strBelongObject.Add(grid);
                DataList(); 
            }
            else if(ReportRule.untObjectType == 1)
            {
                // If HasSonNode fails, strBelongObject stays empty in group mode.
                if (HasSonNode(grid, ref bHasSonNode) == true)
                {
                    ReportRule.strBelongObject.Add(grid);
                    if (bHasSonNode)
                    {
                        DataList();
                    }
                    else
                    {
                        if (bRuleUse == false)
                        {
                            ReportRule.strDatas.Add(grid);
                        }
                        lsbObjList.Items.Clear();
                        lsbObjList.Enabled = false;
                        ReportEnable(true);
                    }                   
                }                
            }

            // Applied last so that for rules 6 and 7 it overrides whatever the child list step
            // stored.
            if (ReportRule.untRuleType == 6 || ReportRule.untRuleType == 7)
            {
                lsbObjList.Enabled = false;
                if (bRuleUse == false)
                {
                    ReportRule.strDatas.Clear();
                    ReportRule.strDatas.Add(grid);
                }
                ReportEnable(true);
            }
        }
        #endregion

        #region ' TermChk
        /// <summary>
        /// Applies two checks. A begin date later than the end date is rejected. For rules 1 and 9
        /// (indices 0 and 8), the range may span at most one year: a range of exactly one year
        /// passes, and one year and a day fails. Each rejection shows a message, writes dtTimeBegin
        /// and dtTimeEnd back into the pickers and returns false.
        /// </summary>
        private bool TermChk()
        {
            int iCompare = dtpBegin.Value.CompareTo(dtpEnd.Value);
            if (iCompare > 0)
            {
                string strMsg = Common.GetResourceString("MES_RPTDATA_DATETIE_ERR");
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Writing the pickers raises their ValueChanged handlers, which copy the same
                // values into the fields and ReportRule strings.
                dtpBegin.Value = dtTimeBegin;
                dtpEnd.Value = dtTimeEnd;
                dtpBegin.Focus();
                return false;
            }
            if (ReportRule.untRuleType == 1 || ReportRule.untRuleType == 9)
            {
                if (dtpBegin.Value.AddYears(1) < dtpEnd.Value)
                {
                    MessageBox.Show(Common.GetResourceString("MES_RPTWZD_RULE_OUTTERM"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dtpBegin.Value = dtTimeBegin;
                    dtpEnd.Value = dtTimeEnd;
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region ' HasSonNode
        /// <summary>
        /// Returns two results. The return value tells whether the query succeeded, and bHasson
        /// tells whether any group has strID as its Parent. On failure the error is shown and
        /// bHasson keeps the value the caller passed in. The reader is closed in finally.
        /// </summary>
        private bool HasSonNode(string strID, ref bool bHasson)
        {
            string SQL = "SELECT id FROM T_Group WHERE Parent = '" + strID.Replace("'", "''") +"'";
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(SQL);
                bHasson = reader.HasRows;

            }
            catch (Exception e)
            {
                string sMsg = e.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            return true;
        }
        #endregion

        #region ' OnAllSelect
        /// <summary>
        /// BeginUpdate only holds back repainting. Each SetSelected still raises
        /// SelectedIndexChanged, so OnselectedchageAccount rebuilds strDatas after every item.
        /// </summary>
        private void OnAllSelect(object sender, EventArgs e)
        {
            lsbObjList.BeginUpdate();
            for (int i = 0; i < lsbObjList.Items.Count; i++)
            {
                lsbObjList.SetSelected(i, true);
            }
            lsbObjList.EndUpdate();
        }
        #endregion

        #region ' OnAllLift
        /// <summary>
        /// OnselectedchageAccount decides what strDatas holds after the selection is cleared; an
        /// empty selection disables saving.
        /// </summary>
        private void OnAllLift(object sender, EventArgs e)
        {
            lsbObjList.ClearSelected();
        }
        #endregion

        #region ' OnselectedchageAccount
        /// <summary>
        /// Outside a rule load, rebuilds strDatas from the selected rows in list order. For
        /// example, selecting two accounts out of five leaves those two. With no selection, saving
        /// is disabled. Submanager rules get the literal "SubManager" as their single belong
        /// object. Printer rules take every listed item, whatever is selected.
        /// </summary>
        private void OnselectedchageAccount(object sender, EventArgs e)
        {
            if (bRuleUse == false)
            {
                changeFlag = true;
                ReportRule.strDatas.Clear();
                if (lsbObjList.SelectedItems.Count == 0)
                {
                    ReportEnable(false);
                }
                else
                {
                    for (int i = 0; i < lsbObjList.SelectedItems.Count; i++)
                    {
                        ReportRule.strDatas.Add(lsbObjList.SelectedItems[i]);
                    }
                    if (ReportRule.untObjectType == 2)
                    {
                        ReportRule.strBelongObject.Clear();
                        ReportRule.strBelongObject.Add("SubManager");
                    }
                    if (ReportRule.untObjectType == 3 && lsbObjList.Items.Count != 0)
                    {
                        ReportRule.strDatas.Clear();
                        for (int j = 0; j < lsbObjList.Items.Count; j++)
                        {
                            ReportRule.strDatas.Add(lsbObjList.Items[j].ToString());
                        }
                    }
                    ReportEnable(true);
                }
            }
        }
        #endregion

        #region ' lsbRange_SelectedIndexChanged
        /// <summary>
        /// Outside a rule load, the selected driver(port) entries become strBelongObject. DataList
        /// then lists their printer names, and strDatas takes all of those names. An empty
        /// selection clears the list and disables saving.
        /// </summary>
        private void lsbRange_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (bRuleUse == false)
            {
                ReportRule.strBelongObject.Clear();
                if (lsbRange.SelectedItems.Count != 0)
                {
                    for (int i = 0; i < lsbRange.SelectedItems.Count; i++)
                    {
                        ReportRule.strBelongObject.Add(lsbRange.SelectedItems[i]);
                    }
                    this.DataList();

                    if (ReportRule.untObjectType == 3
                        && lsbObjList.Items.Count != 0)
                    {
                        ReportRule.strDatas.Clear();
                        for (int j = 0; j < lsbObjList.Items.Count; j++)
                        {
                            ReportRule.strDatas.Add(lsbObjList.Items[j].ToString());
                        }
                    }
                }
                else
                {
                    lsbObjList.Items.Clear();
                    ReportEnable(false);
                }
            }
        }
        #endregion

        #region ' cmbGraph_SelectedIndexChanged
        /// <summary>
        /// Graph type is the index plus one; for example, index 1 gives 2. This also runs when
        /// RuleSelectedChanged sets SelectedIndex in code.
        /// </summary>
        private void cmbGraph_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            changeFlag = true;
            ReportRule.untGraphType = cmbGraph.SelectedIndex + 1;
        }
        #endregion

        #region ' RuleSelectedChanged
        /// <summary>
        /// Loads the selected stored rule into the controls. Reselecting the name already in
        /// strRuleName does nothing. After StuClear and DataDetail, an untRuleType of 0 means no
        /// joined rows were found, and the settings are disabled. Otherwise bRuleUse stays true
        /// while the controls are set, so the events they raise do not change ReportRule. It is
        /// cleared at the end of the successful path.
        /// </summary>
        private void RuleSelectedChanged(object sender, EventArgs e)
        {

            if (lsbRuleList.SelectedItems.Count != 0)
            {
                if (ReportRule.strRuleName != lsbRuleList.SelectedItem.ToString())
                {
                    StuClear();
                    ReportRule.strRuleName = lsbRuleList.SelectedItem.ToString();
                    txtRuleName.Text = ReportRule.strRuleName;
                    FrmMain fMain = (FrmMain)this.FindForm();
                    if (DataDetail() == true)
                    {
                        if (ReportRule.untRuleType == 0)
                        {
                            AbleNo(false);
                            fMain.SetRepEnable(false);
                        }
                        else
                        {
                            bRuleUse = true;
                            AbleNo(true);
                            // With bRuleUse set, the cmbStRule handler only hides and zeroes the
                            // count box; the layout is applied below.
                            cmbStRule.SelectedIndex = ReportRule.untRuleType - 1;

                            if (ReportRule.untRuleType >= 8 && ReportRule.untRuleType <= 11)
                            {
                                if (cmbGraph.Items.Count == 6)
                                {
                                    if (cmbGraph.SelectedIndex >= 4)
                                    {
                                        // Setting SelectedIndex to 0 runs
                                        // cmbGraph_SelectedIndexChanged, which overwrites
                                        // untGraphType with 1, so the loaded value is saved and
                                        // put back.
                                        int iGraphType = ReportRule.untGraphType;
                                        cmbGraph.SelectedIndex = 0;
                                        ReportRule.untGraphType = iGraphType;
                                    }
                                    cmbGraph.Items.RemoveAt(5);
                                    cmbGraph.Items.RemoveAt(4);

                                }
                            }
                            else
                            {
                                if (cmbGraph.Items.Count == 4)
                                {
                                    cmbGraph.Items.Add("円グラフ");
                                    cmbGraph.Items.Add("３D円グラフ");
                                }
                            }

                            // The cmbStRule handler has just hidden and zeroed the count box, so
                            // rule 5 shows it again with the stored number.
                            if (ReportRule.untRuleType == 5)
                            {
                                nudNum.Value = ReportRule.untNum;
                                nudNum.Visible = true;
                            }

                            if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7)
                            {
                                btnAllSel.Enabled = true;
                                btnLift.Enabled = true;
                                lsbObjList.SelectionMode = SelectionMode.MultiExtended;
                                if (ReportRule.untObjectType == 4)
                                {
                                    lsbObjList.Enabled = true;
                                }
                                if (ReportRule.untObjectType == 1)
                                {
                                    lsbObjList.Enabled = true;
                                }
                                grbStas.Width = grbTerm1.Location.X - grbStas.Location.X - 8;
                                grbGraph.Width = grbStas.Width;
                                cmbGraph.Enabled = true;
                                grbTerm1.Visible = true;
                                if (cmbStRule.Text.Equals(Common.GetResourceString("IDS_RPTDATA_RULE_STAWEEK")))
                                {
                                    rdbToday.Enabled = false;
                                    rdbThisW.Enabled = true;
                                    rdbLastW.Enabled = true;
                                }
                                else if (cmbStRule.Text.Equals(Common.GetResourceString("IDS_RPTDATA_RULE_STAMON")))
                                {
                                    rdbToday.Enabled = false;
                                    rdbThisW.Enabled = false;
                                    rdbLastW.Enabled = false;
                                }
                                else
                                {
                                    rdbToday.Enabled = true;
                                    rdbThisW.Enabled = true;
                                    rdbLastW.Enabled = true;
                                }
                                // Example: a stored graph type of 3 selects index 2.
                                cmbGraph.SelectedIndex = ReportRule.untGraphType - 1;
                                switch (ReportRule.untTermType)
                                {
                                    case 1:
                                        rdbToday.Checked = true;
                                        break;
                                    case 2:
                                        rdbThisW.Checked = true;
                                        break;
                                    case 3:
                                        rdbThisM.Checked = true;
                                        break;
                                    case 4:
                                        rdbLastW.Checked = true;
                                        break;
                                    case 5:
                                        rdbLastM.Checked = true;
                                        break;
                                    // Checking rdbTermSet while bRuleUse is set leaves dtTimeBegin
                                    // and dtTimeEnd as DataDetail read them, and they are then
                                    // copied into the pickers.
                                    case 6:
                                        rdbTermSet.Checked = true;
                                        dtpBegin.Value = dtTimeBegin;
                                        dtpEnd.Value = dtTimeEnd;
                                        break;
                                    default:
                                        break;
                                }
                                rdbUser.Enabled = true;
                                rdbPrint.Enabled = true;
                            }
                            else
                            {
                                rdbUser.Enabled = false;
                                rdbPrint.Enabled = false;
                                cmbGraph.Enabled = false;
                                grbTerm1.Visible = false;
                                btnAllSel.Enabled = false;
                                btnLift.Enabled = false;
                                lsbObjList.SelectionMode = SelectionMode.One;
                                if (ReportRule.untObjectType == 1)
                                {
                                    lsbObjList.Enabled = false;
                                }
                                grbStas.Width = this.grbSet.Width;
                                grbGraph.Width = this.grbSet.Width;
                            }

                            // Group and user rules store the numeric group ID in
                            // strBelongObject[0]; Int32.Parse throws if it is not a number.
                            int iObjectID = 0;
                            if (ReportRule.untObjectType == 1)
                            {
                                iObjectID = Int32.Parse(ReportRule.strBelongObject[0].ToString());
                            }
                            if (ReportRule.untObjectType == 4)
                            {
                                iObjectID = Int32.Parse(ReportRule.strBelongObject[0].ToString());
                            }
                            switch (ReportRule.untObjectType)
                            {
                                case 4:
                                    rdbUser.Checked = true;
                                    if (tvwRange.tvwGroup.Nodes.Count != 0)
                                    {
                                        
                                        // If the stored group cannot be found in the tree, the
                                        // list is cleared and saving is disabled.
                                        if (tvwRange.SelectNode(iObjectID))
                                        {
                                            if (lsbObjList.Items.Count != 0)
                                            {
                                                if(SelectData())
                                                    ReportEnable(true);
                                                else
                                                ReportEnable(false);
                                            }
                                            else
                                            {
                                                ReportEnable(false);
                                            }
                                        }
                                        else
                                        {
                                            lsbObjList.Items.Clear();
                                            ReportEnable(false);
                                        }
                                    }
                                    else
                                    {
                                        lsbObjList.Items.Clear();
                                        ReportEnable(false);
                                    }
                                    break;
                                case 1:
                                    rdbGroup.Checked = true;
                                    if (tvwRange.tvwGroup.Nodes.Count != 0)
                                    {
                                        if (tvwRange.SelectNode(iObjectID))
                                        {
                                            // Leaf groups and rule 6 or 7 groups were stored with
                                            // the group as their own data. In that case the first
                                            // data entry equals the belong object, and no list row
                                            // is selected.
                                            if (ReportRule.strBelongObject[0].Equals(
                                                ReportRule.strDatas[0]))
                                            {
                                                if (lsbObjList.Items.Count != 0)
                                                {
                                                    lsbObjList.ClearSelected();
                                                }
                                                ReportEnable(true);
                                            }
                                            else
                                            {
                                                if (lsbObjList.Items.Count != 0)
                                                {
                                                    if (SelectData())
                                                        ReportEnable(true);
                                                    else
                                                        ReportEnable(false);
                                                }
                                                else
                                                {
                                                    ReportEnable(false);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            lsbObjList.Items.Clear();
                                            ReportEnable(false);
                                        }
                                    }
                                    else
                                    {
                                        lsbObjList.Items.Clear();
                                        ReportEnable(false);
                                    }
                                    break;
                                case 3:
                                    rdbPrint.Checked = true;
                                    if (lsbRange.Items.Count != 0)
                                    {
                                        // lsbRange_SelectedIndexChanged does nothing during a rule
                                        // load, so DataList is called directly once the stored
                                        // printers are selected.
                                        if (SelectPrint())
                                        {
                                            this.DataList();
                                            ReportEnable(true);
                                        }
                                        else
                                            ReportEnable(false);
                                    }
                                    else
                                    {
                                        lsbObjList.Items.Clear();
                                        ReportEnable(false);
                                    }
                                    break;
                                case 2:
                                    rdbSubManager.Checked = true;
                                    if (lsbObjList.Items.Count != 0)
                                    {
                                        if (SelectData())
                                            ReportEnable(true);
                                        else
                                            ReportEnable(false);
                                    }
                                    else
                                    {
                                        ReportEnable(false);
                                    }                                                                        
                                    break;
                                default:
                                    break;
                            }
                            // The load is finished, so the handlers may update ReportRule again.
                            bRuleUse = false;
                        }
                    }
                }
            }

        }
        #endregion

        #region ' ReportEnable
        /// <summary>
        /// Keeps the save button and the host form's report command in step. btnSave.Enabled is
        /// also the state that MsgPoP and IsClosable test.
        /// </summary>
        private void ReportEnable(bool b)
        {
            FrmMain fMain = (FrmMain)this.FindForm();
            btnSave.Enabled = b;
            fMain.SetRepEnable(b);
        }
        #endregion

        #region ' SelectData
        /// <summary>
        /// Selects every row equal to some strDatas entry and returns true if at least one matched.
        /// The selection is cleared first because, in the multi-select modes, each SelectedIndex
        /// assignment adds to the existing selection; in SelectionMode.One only the last match
        /// stays selected. Example: rows a, b, c with stored b and c select b and c and return
        /// true.
        /// </summary>
        private bool SelectData()
        {

            lsbObjList.ClearSelected();
            int iInteger = 0;
            lsbObjList.BeginUpdate();
            for (int i = 0; i < lsbObjList.Items.Count; i++)
            {
                for (int j = 0; j < ReportRule.strDatas.Count; j++)
                {
                    if (lsbObjList.Items[i].Equals(ReportRule.strDatas[j]))
                    {
                        lsbObjList.SelectedIndex = i;
                        iInteger++;
                    }
                }
            }
            lsbObjList.EndUpdate();
            if (iInteger == 0)
                return false;
            else
                return true;

        }
        #endregion

        #region ' SelectPrint
        /// <summary>
        /// Same matching as SelectData, but for lsbRange against the printer entries in
        /// strBelongObject; it returns false when none of them is listed.
        /// </summary>
        private bool SelectPrint()
        {
            lsbRange.ClearSelected();
            int iInteger = 0;
            for (int i = 0; i < lsbRange.Items.Count; i++)
            {
                for (int j = 0; j < ReportRule.strBelongObject.Count; j++)
                {
                    if (lsbRange.Items[i].Equals(ReportRule.strBelongObject[j]))
                    {
                        lsbRange.SelectedIndex = i;
                        iInteger++;
                    }
                }
            }
            if (iInteger == 0)
                return false;
            else
                return true;

        }
        #endregion

        #region ' DataDetail
        /// <summary>
        /// Reads one joined row per T_ReportRuleOther entry. Every row repeats the T_ReportRule
        /// columns, so the single-value fields are rewritten with the same values. Rule 5 takes its
        /// count from RuleData. Graph and term are read only for rules other than 6 and 7, and term
        /// 6 also fills both date snapshots and date strings. The lists are only appended to, so
        /// StuClear must run first. On failure the settings are disabled and false is returned.
        /// </summary>
        private bool DataDetail()
        {
            string sql = "SELECT T_ReportRule.*,T_ReportRuleOther.BelongObject,T_ReportRuleOther.Data FROM T_ReportRule INNER JOIN T_ReportRuleOther ON (T_ReportRule.Name = T_ReportRuleOther.Name) WHERE (T_ReportRule.Name = '"+ ReportRule.strRuleName.Replace("'", "''") +"')";
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sql);
                while (reader.Read())
                {
                    ReportRule.untObjectType = reader.GetByte(reader.GetOrdinal("ObjectType"));
                    ReportRule.untRuleType = reader.GetByte(reader.GetOrdinal("RuleType"));
                    if (ReportRule.untRuleType == 5)
                    {
                        ReportRule.untNum = reader.GetByte(reader.GetOrdinal("RuleData"));
                    }
                    else
                    {
                        ReportRule.untNum = 0;
                    }
                    // Printer rules keep each printer in the Data column, so those values go to
                    // strBelongObject; other rules keep their selections in strDatas.
                    if (ReportRule.untObjectType == 3)
                    {
                        ReportRule.strBelongObject.Add(reader.GetString(reader.GetOrdinal("Data")));
                    }
                    else
                    {
                        ReportRule.strDatas.Add(reader.GetString(reader.GetOrdinal("Data")));
                    }
                    // Each distinct BelongObject value is added once, however many rows repeat it.
                    if (ReportRule.strBelongObject.Count == 0
                        && ReportRule.untObjectType != 3)
                    {
                        ReportRule.strBelongObject.Add(reader.GetString(
                            reader.GetOrdinal("BelongObject")));
                    }
                    else
                    {
                        bool bHave = false;
                        for (int i = 0; i < ReportRule.strBelongObject.Count; i++)
                        {
                            bHave = reader.GetString(reader.GetOrdinal("BelongObject")).Equals(
                                ReportRule.strBelongObject[i]);
                            if (bHave)
                            {
                                break;
                            }
                        }
                        if (!bHave)
                        {
                            ReportRule.strBelongObject.Add(reader.GetString(
                            reader.GetOrdinal("BelongObject")));
                        }
                    }
                    if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7)
                    {
                        ReportRule.untGraphType = reader.GetByte(reader.GetOrdinal("GraphType"));
                        ReportRule.untTermType = reader.GetByte(reader.GetOrdinal("TermType"));
                        if (ReportRule.untTermType == 6)
                        {
                            this.dtTimeBegin = reader.GetDate(reader.GetOrdinal("BeginDate"));
                            ReportRule.dateBegin = reader.GetDate(
                                reader.GetOrdinal("BeginDate")).ToString(TIMEFORMAT);
                            this.dtTimeEnd = reader.GetDate(reader.GetOrdinal("EndDate"));
                            ReportRule.dateEnd = reader.GetDate(
                                reader.GetOrdinal("EndDate")).ToString(TIMEFORMAT);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                AbleNo(false);
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
            
            return true;
        }
        #endregion

        #region ' menuItem1_Click
        /// <summary>
        /// Delete from the rule list's context menu; MouseDown hides this item when nothing is
        /// selected.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            DeleteRule();
        }
        #endregion

        #region ' UpdateRule
        /// <summary>
        /// Replaces the stored rule Name with the current ReportRule settings in one transaction.
        /// The rows in both tables are deleted, the SaveRuleStr inserts run under
        /// ReportRule.strRuleName, and schedules are repointed when the two names differ. Example:
        /// Name "A" with strRuleName "B" removes A's rows, inserts B's rows and moves A's schedules
        /// to B. On any error the transaction is rolled back, a message is shown and false is
        /// returned.
        /// </summary>
        private bool UpdateRule( string Name)
        {
            try
            {
                CAccessDB.BeginTransaction();
                string sSQL = "DELETE FROM T_ReportRule WHERE Name = '" + Name.Replace("'", "''") + "'";
                CAccessDB.NonQuery(sSQL);
                sSQL = "DELETE FROM T_ReportRuleOther WHERE Name = '" + Name.Replace("'", "''") + "'";
                CAccessDB.NonQuery(sSQL);

                sSQL = SaveRuleStr();
                CAccessDB.NonQuery(sSQL);

                if (Name != ReportRule.strRuleName)
                {
                    sSQL = string.Format("Update T_ReportSchedule Set ReportRule = '{0}' Where ReportRule = '{1}'", ReportRule.strRuleName.Replace("'", "''"), Name.Replace("'", "''"));
                    CAccessDB.NonQuery(sSQL);
                }

                CAccessDB.Commit();
                return true;
            }
            catch (Exception)
            {
                CAccessDB.Rollback();
                string msg = Common.GetResourceString("MES_RPTDATA_DB_UPDATE_FAIL");
                MessageBox.Show(msg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        #region ' SelRule
        /// <summary>
        /// Selects the rule named in strRuleName after the list is reloaded, and enables delete
        /// when something is selected. FindString returns the first item that begins with the text,
        /// ignoring case, or -1 when none does.
        /// </summary>
        private void SelRule()
        {
            if (lsbRuleList.FindString(ReportRule.strRuleName) != -1)
            {
                lsbRuleList.SelectedIndex = lsbRuleList.FindString(ReportRule.strRuleName);
            }
            if (lsbRuleList.SelectedItems.Count != 0)
            {
                btnDelete.Enabled = true;
            }
        }
        #endregion

        #region ' btnSave_Click
        /// <summary>
        /// Checks a custom range with TermChk, then reads the count and the name and rejects empty
        /// names and names with punctuation. sameNameChk then decides the path. A new name is
        /// inserted, or in use-existing mode with a selection, it rewrites the selected rule under
        /// that name after confirmation. An existing name updates or overwrites after confirmation,
        /// or is refused as a duplicate. A failed lookup (-1) does nothing further, because its
        /// error was already shown.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            DialogResult msgResult;
            if (rdbTermSet.Checked)
            {
                if (false == TermChk())
                {
                    return;
                }
                // The dates are copied only after TermChk accepts them, and the fallback snapshot
                // is updated to match.
                ReportRule.dateBegin = dtpBegin.Value.ToString(TIMEFORMAT);
                ReportRule.dateEnd = dtpEnd.Value.ToString(TIMEFORMAT);
                dtTimeBegin = dtpBegin.Value;
                dtTimeEnd = dtpEnd.Value;
            }
            ReportRule.untNum = Int32.Parse(nudNum.Value.ToString());
            ReportRule.strRuleName = txtRuleName.Text.Trim();
            if (ReportRule.strRuleName == "")
            {
                MessageBox.Show(Common.GetResourceString("MES_RPTDATA_INPUT_RULE"),
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtRuleName.Focus();
                return;
            }
            else if (false == CheckString(ReportRule.strRuleName))
            {
                MessageBox.Show(Common.GetResourceString("MES_PRTWZD_RIGHT_INPUTED"), 
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // null marks the name as invalid, the same marker MsgPoP uses.
                ReportRule.strRuleName = null;
                txtRuleName.Focus();
                return;
            }
            bUseR = chkOldRule.Checked;
            int iRet = sameNameChk();
            if (iRet == 1)
            {
                // New name while a stored rule is selected: after confirmation, the selected rule
                // is rewritten under the new name.
                if (bUseR && lsbRuleList.SelectedItems.Count != 0)
                {
                    msgResult = MessageBox.Show(Common.GetResourceString("MES_PRTDATA_RULE_UPDATE"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (msgResult == DialogResult.Yes)
                    {
                        string Name = lsbRuleList.SelectedItem.ToString();
                        if (UpdateRule(Name))
                        {
                            MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONSUCCESS"),
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            ruleList();
                            SelRule();
                        }
                    }
                }
                else
                {
                    // All insert statements are joined into one string and run in their own
                    // transaction, which is rolled back on error.
                    string sSQL = SaveRuleStr();
                    try
                    {
                        CAccessDB.BeginTransaction();
                        CAccessDB.NonQuery(sSQL);
                        CAccessDB.Commit();
                    }
                    catch (Exception ex)
                    {
                        CAccessDB.Rollback();
                        string sMsg = ex.Message;
                        string strMsg = Common.GetResourceString("MES_RPTDATA_DB_ADD_FAIL") + "\n" + sMsg;
                        MessageBox.Show(strMsg,
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The list is reloaded, and the new rule is selected only in use-existing
                    // mode.
                    ruleList();
                    if (bUseR)
                    {
                        SelRule();
                    }
                    MessageBox.Show(Common.GetResourceString("MES_RPTDATA_RULE_ADD"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else if (iRet == 0)
            {
                if (bUseR)
                {
                    // The name exists but no rule is selected, so overwriting needs confirmation;
                    // declining returns focus to the name box.
                    if (lsbRuleList.SelectedItems.Count == 0)
                    {

                        msgResult = MessageBox.Show(Common.GetResourceString("IDS_PRTDATA_RULE_OVER"),
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                          MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (msgResult == DialogResult.No)
                        {
                            txtRuleName.Focus();
                            return;
                        }
                        if (UpdateRule(ReportRule.strRuleName))
                        {
                            MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONSUCCESS"),
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            SelRule();
                        }
                    }
                    else
                    {
                        // The name is the selected rule itself, so it is updated in place after
                        // confirmation.
                        if (ReportRule.strRuleName.Equals(
                            lsbRuleList.SelectedItem.ToString()))
                        {
                            msgResult = MessageBox.Show(Common.GetResourceString("MES_PRTDATA_RULE_UPDATE"),
                            Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (msgResult == DialogResult.Yes)
                            {
                                UpdateRule(ReportRule.strRuleName);
                                MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONSUCCESS"),
                                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        else
                        {
                            // The name belongs to a stored rule other than the selected one, so it
                            // is refused.
                            MessageBox.Show(Common.GetResourceString("MES_RPTDATA_RULE_REPAET"),
                                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            txtRuleName.Focus();
                        }
                    }
                }
                else
                {
                    // New-rule mode refuses any name that already exists.
                    MessageBox.Show(Common.GetResourceString("MES_RPTDATA_RULE_REPAET"),
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        txtRuleName.Focus();
                }
            }

        }
        #endregion

        #region ' DataRuleChanged
        /// <summary>
        /// Returns 1 when the stored rule differs from ReportRule, 0 when it matches and -1 after a
        /// failed query. Each joined row is compared on object type, rule type, graph and term (for
        /// rules other than 6 and 7) and dates (for term 6). Then the data values are compared in
        /// order, and the distinct belong objects are compared by count. Example: stored data [a,
        /// b] against current [b, a] returns 1. Early returns still close the reader in finally.
        /// </summary>
        private int DataRuleChanged()
        {
            string sql = "SELECT T_ReportRule.*,T_ReportRuleOther.BelongObject,T_ReportRuleOther.Data FROM T_ReportRule INNER JOIN T_ReportRuleOther ON (T_ReportRule.Name = T_ReportRuleOther.Name) WHERE (T_ReportRule.Name = '" + ReportRule.strRuleName.Replace("'", "''") + "')";
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sql);
                ArrayList Data = new ArrayList();
                ArrayList BelongObject = new ArrayList();
                while (reader.Read())
                {
                    if (ReportRule.untObjectType != reader.GetByte(
                        reader.GetOrdinal("ObjectType")))
                    {
                        return 1;
                    }
                    if (ReportRule.untRuleType != reader.GetByte(
                        reader.GetOrdinal("RuleType")))
                    {
                        return 1;
                    }
                    if (ReportRule.untRuleType != 6 && ReportRule.untRuleType != 7)
                    {
                        if (ReportRule.untGraphType != reader.GetByte(
                            reader.GetOrdinal("GraphType")))
                        {
                            return 1;
                        }
                        if (ReportRule.untTermType != reader.GetByte(
                            reader.GetOrdinal("TermType")))
                        {
                            return 1;
                        }
                        if (ReportRule.untTermType == 6)
                        {
                            if (ReportRule.dateBegin != reader.GetDate(
                                reader.GetOrdinal("BeginDate")).ToString(TIMEFORMAT))
                            {
                                return 1;
                            }
                            if (ReportRule.dateEnd != reader.GetDate(
                                reader.GetOrdinal("EndDate")).ToString(TIMEFORMAT))
                            {
                                return 1;
                            }
                        }
                    }
                    // Data values are collected in read order, which is the order the
                    // element-by-element comparison below relies on.
                    Data.Add(reader.GetString(reader.GetOrdinal("Data")));
                    if (BelongObject.Count == 0)
                    {
                        BelongObject.Add(reader.GetString(
                            reader.GetOrdinal("BelongObject")));
                    }
                    else
                    {
                        bool bHave = false;
                        for (int i = 0; i < BelongObject.Count; i++)
                        {
                            bHave = reader.GetString(reader.GetOrdinal("BelongObject")).Equals(
                                BelongObject[i]);
                            if (bHave)
                            {
                                break;
                            }
                        }
                        if (!bHave)
                        {
                            BelongObject.Add(reader.GetString(
                            reader.GetOrdinal("BelongObject")));
                        }
                    }
                }
                if (ReportRule.strDatas.Count != Data.Count)
                {
                    return 1;
                }
                for (int i = 0; i < ReportRule.strDatas.Count; i++)
                {
                    if (!ReportRule.strDatas[i].Equals(Data[i]))
                    {
                        return 1;
                    }
                }
                // Only the number of distinct belong objects is compared here, not their values.
                if (ReportRule.strBelongObject.Count != BelongObject.Count)
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                AbleNo(false);
                return -1;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return 0;
        }
        #endregion

        #region ' sameNameChk
        /// <summary>
        /// Looks up ReportRule.strRuleName and returns 0 if any row exists, 1 if none does, and -1
        /// after showing a query error. strRuleName must not be null, because the query is built
        /// before the try block.
        /// </summary>
        public int sameNameChk()
        {
            string sql = "SELECT * FROM T_ReportRule WHERE Name = '" + ReportRule.strRuleName.Replace("'", "''") + "'";
            OdbcDataReader reader = null;
            try
            {
                reader = CAccessDB.QueryTable(sql);
                if (reader.HasRows)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            catch (Exception ex)
            {
                string sMsg = ex.Message;
                string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + sMsg;
                MessageBox.Show(strMsg,
                    Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }

            }

        }
        #endregion

        #region ' SaveRuleStr
        /// <summary>
        /// Builds the INSERT statements for ReportRule and returns them joined into one string.
        /// Rules 6 and 7 store no term. Printer rules get one detail row per strBelongObject entry,
        /// with BelongObject set to 'Print'. Other rules get one detail row per strDatas entry
        /// under strBelongObject[0]. Example: group 12 with data "a" and "b" gives rows (name,
        /// '12', 'a') and (name, '12', 'b'). Single quotes in the name and values are doubled.
        /// </summary>
        private string SaveRuleStr()
        {
            ArrayList sqllist = new ArrayList();
            string sql;
            string sRuleName = ReportRule.strRuleName.Replace("'", "''");
            if (ReportRule.untRuleType == 6 || ReportRule.untRuleType == 7)
            {
                sql = "INSERT INTO T_ReportRule (Name,ObjectType,GraphType,RuleType) VALUES('" + sRuleName + "'," + ReportRule.untObjectType + "," + ReportRule.untGraphType + "," + ReportRule.untRuleType + ")";
                sqllist.Add(sql);
            }
            else
            {
                sql = "";
                // A custom range (term 6) also stores the dates as yyyy/MM/dd text. Every term
                // stores the count from nudNum as RuleData.
                if (ReportRule.untTermType == 6)
                {
                    sql = "INSERT INTO T_ReportRule (Name,ObjectType,TermType,GraphType,RuleType ,BeginDate,EndDate, RuleData) VALUES('" + sRuleName + "'," + ReportRule.untObjectType + "," + ReportRule.untTermType + "," + ReportRule.untGraphType + "," + ReportRule.untRuleType + ",'" + ReportRule.dateBegin + "','" + ReportRule.dateEnd + "'," + ReportRule.untNum + ")";
                }
                else
                {
                    sql = "INSERT INTO T_ReportRule (Name,ObjectType,TermType,GraphType,RuleType, RuleData) VALUES('" + sRuleName + "'," + ReportRule.untObjectType + "," + ReportRule.untTermType + "," + ReportRule.untGraphType + "," + ReportRule.untRuleType + "," + ReportRule.untNum + ")";
                }
                sqllist.Add(sql);
            }
            if (ReportRule.untObjectType == 3)
            {
                for (int i = 0; i < ReportRule.strBelongObject.Count;i++ )
                {
                    sql = "INSERT INTO T_ReportRuleOther (Name,BelongObject,Data) VALUES('" + sRuleName + "','Print','" + ReportRule.strBelongObject[i].ToString().Replace("'", "''") + "')";
                    sqllist.Add(sql);
                }
            }
            else
            {
                for (int i = 0; i < ReportRule.strDatas.Count; i++)
                {
                    sql = "INSERT INTO T_ReportRuleOther (Name,BelongObject,Data) VALUES('" + sRuleName + "','" + ReportRule.strBelongObject[0].ToString().Replace("'", "''") + "','" + ReportRule.strDatas[i].ToString().Replace("'", "''") + "')";
                    sqllist.Add(sql);
                }
            }
            sql = "";
            for (int i = 0; i < sqllist.Count;i++)
            {
                sql += sqllist[i];
            }
            return sql;
        }
        #endregion
        
        #region ' CheckString
        /// <summary>
        /// Returns false if the text contains any of the 32 ASCII punctuation characters listed
        /// below. Letters, digits, spaces and other characters pass. Example: "Weekly A" passes,
        /// and "Weekly-A" fails on '-'.
        /// </summary>
        private bool CheckString(string strText)
        {
            char[] strChar =
              { '~','`','!','@','#','$','%','^','&','*','(',')','-','_','+','=','|','\\','{','[','}',']','?',':',';','"','\'',',','<','.','>','/'};
            if (strText.IndexOfAny(strChar) > -1)
            {
                return false;
            }
            return true;
           
        }
        #endregion

        #region ' lsbRuleList_MouseDown
        /// <summary>
        /// A right-click on an item selects it before the context menu opens. IndexFromPoint gives
        /// -1 below the last item, and then the selection is left as it was. The menu item is
        /// hidden when nothing is selected. Any mouse button enables the delete button once a
        /// selection exists.
        /// </summary>
        private void lsbRuleList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point interim = new Point(e.X, e.Y);
                int i = lsbRuleList.IndexFromPoint(interim);
                if (i >= 0)
                {
                    lsbRuleList.SelectedIndex = i;
                }
                if (lsbRuleList.SelectedItems.Count == 0)
                {
                    menuItem1.Visible = false;
                }
                else
                {
                    menuItem1.Visible = true;
                }
            }
            if (lsbRuleList.SelectedItems.Count != 0)
            {
                btnDelete.Enabled = true;
            }
        }
        #endregion

        #region ' lsbRuleList_KeyDown
        /// <summary>
        /// The Delete key removes the selected rule through the same confirmation as the button and
        /// the menu.
        /// </summary>
        private void lsbRuleList_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Delete)
            {
                if (lsbRuleList.SelectedItems.Count != 0)
                {
                    DeleteRule();
                }
            }
        }
        #endregion

        #region ' DeleteRule
        /// <summary>
        /// After confirmation, deletes the selected rule in one transaction: its rows in both rule
        /// tables, the mail rows of schedules that use it, and those schedules. The mail rows go
        /// first because their subquery finds the schedules by rule name. On success the list is
        /// reloaded and delete is disabled; on failure the transaction is rolled back and an error
        /// is shown.
        /// </summary>
        private void DeleteRule()
        {
            DialogResult dr = MessageBox.Show(Common.GetResourceString("IDS_RPTDATA_RULED_DEL"),
                Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.Yes)
            {
                try
                {
                    CAccessDB.BeginTransaction();
                    string sRuleName = lsbRuleList.SelectedItem.ToString();
                    string sSQL = "DELETE FROM T_ReportRule WHERE Name = '" + sRuleName.Replace("'", "''") + "'";
                    CAccessDB.NonQuery(sSQL);
                    sSQL = "DELETE FROM T_ReportRuleOther WHERE Name = '" + sRuleName.Replace("'", "''") + "'";
                    CAccessDB.NonQuery(sSQL);

                    sSQL = string.Format("Delete From T_ReportSchedule_Mail Where Name in (Select Name From T_ReportSchedule Where ReportRule = '{0}')", sRuleName.Replace("'", "''"));
                    CAccessDB.NonQuery(sSQL);
                    sSQL = string.Format("Delete From T_ReportSchedule Where ReportRule = '{0}'", sRuleName.Replace("'", "''"));
                    CAccessDB.NonQuery(sSQL);
                    CAccessDB.Commit();
                }
                catch (Exception ex)
                {
                    CAccessDB.Rollback();
                    string sMsg = ex.Message;
                    string strMsg = Common.GetResourceString("MES_RPTDATA_RULE_DEL") + "\n" + sMsg;
                    MessageBox.Show(strMsg,
                        Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                ruleList();
                btnDelete.Enabled = false;
            }
        }
        #endregion

        #region ' btnDelete_Click
        /// <summary>
        /// Same delete path as the context menu and the Delete key.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteRule();
        }
        #endregion

        #region ' txtRuleName_TextChanged
        /// <summary>
        /// Any edit to the name counts as a change for MsgPoP.
        /// </summary>
        private void txtRuleName_TextChanged(object sender, EventArgs e)
        {
            this.changeFlag = true;
        }
        #endregion

        #region ' dtpBegin_ValueChanged
        /// <summary>
        /// Every change to the begin picker is copied into dtTimeBegin and into the ReportRule
        /// string in TIMEFORMAT.
        /// </summary>
        private void dtpBegin_ValueChanged(object sender, EventArgs e)
        {
            this.dtTimeBegin = dtpBegin.Value;
            ReportRule.dateBegin = dtpBegin.Value.ToString(TIMEFORMAT);
        }
        #endregion

        #region ' dtpEnd_ValueChanged
        /// <summary>
        /// Every change to the end picker is copied into dtTimeEnd and into the ReportRule string
        /// in TIMEFORMAT.
        /// </summary>
        private void dtpEnd_ValueChanged(object sender, EventArgs e)
        {
            this.dtTimeEnd= dtpEnd.Value;
            ReportRule.dateEnd = dtpEnd.Value.ToString(TIMEFORMAT);
        }
        #endregion

        #region ' grbLarge_SizeChanged
        /// <summary>
        /// Redoes the inner layout for the dimension named by ChangeHW. Width: the tree and range
        /// list fill the space left of lsbObjList, and the statistics, graph and period boxes are
        /// re-placed. Height: grbSet and grbDataSel are fitted between their neighbours, and the
        /// tree and range list match lsbObjList's height.
        /// </summary>
        private void grbLarge_SizeChanged(object sender, EventArgs e)
        {
            int iNum;
            int iTerm;
            
            if (ChangeHW == 1)
            {
                iNum = lsbObjList.Location.X - tvwRange.Location.X - 8;
                tvwRange.Width = iNum;
                lsbRange.Width = iNum;
                // Example: a grbSet width of 689 gives (689 − 8 + 30) / 2 = 355 with integer
                // division. The period box then starts at 8 + 355 + 8 = 371, its designer
                // position.
                iNum = (grbSet.Width - 8 + 30) / 2;
                if (cmbStRule.SelectedIndex != 5 && cmbStRule.SelectedIndex != 6)
                {
                    grbStas.Width = iNum;
                    grbGraph.Width = iNum;
                }
                else
                {
                    // Rules 6 and 7 hide the period box, so the two boxes take grbSet's full
                    // width.
                    grbStas.Width = grbSet.Width;
                    grbGraph.Width = grbStas.Width;
                }

                iTerm = grbStas.Location.X + iNum + 8;
                grbTerm1.Location = new Point(iTerm, grbTerm1.Location.Y);
                grbTerm1.Width = grbStas.Width - 30;
            }
            else if (ChangeHW == 2)
            {
                // Example: 110 − 16 − 8 = 86 for grbSet, and 382 − 166 − 48 − 8 = 160 for
                // grbDataSel, both their designer heights.
                iNum = grbStas.Location.Y - grbSet.Location.Y - 8;
                grbSet.Height = iNum;
                iNum = grbSave.Location.Y - grbGraph.Location.Y - grbGraph.Height - 8;
                grbDataSel.Height = iNum;
                // lsbObjList is anchored top and bottom, so its height is used as the new height
                // for the tree and the range list.
                iNum = lsbObjList.Height;
                tvwRange.Height = iNum;
                lsbRange.Height = iNum;
            }
        }
        #endregion

        #region ' grbDataSel_Enter
        private void grbDataSel_Enter(object sender, EventArgs e)
        {

        }
        #endregion

        #region ' nudNum_KeyUp
        private void nudNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Caps the count at nudNum.Maximum, which the designer sets to 1000.
            if (nudNum.Value > nudNum.Maximum)
            {
                nudNum.Value = nudNum.Maximum;
                e.Handled = false;
            }
        }
        #endregion

        #region ' nudNum_KeyPress
        private void nudNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Rejects the minus sign, the decimal point and the comma as typed characters, so the
            // count stays a whole, non-negative number.
            if (e.KeyChar == '-')
            {
                e.Handled = true;
            }
            if (e.KeyChar == '.')
            {
                e.Handled = true;
            }
            if (e.KeyChar==',')
            {
                e.Handled = true;
            }
        }
        #endregion

        #region ' nudNum_KeyDown
        private void nudNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Two more key values are marked handled in KeyDown, alongside the character filter in
            // KeyPress.
            if (e.KeyValue == 189 || e.KeyValue == 109)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region ' IsClosable
        /// <summary>
        /// True when saving is disabled. Otherwise a custom range must pass TermChk, which shows
        /// its message and restores the pickers when it fails. Every other term returns true.
        /// </summary>
        public bool IsClosable
        {
            get
            {
                if (false == this.btnSave.Enabled)
                    return true;

                if (rdbTermSet.Checked)
                {
                    return this.TermChk();
                }
                return true;
            }
        }
        #endregion
    }
}
