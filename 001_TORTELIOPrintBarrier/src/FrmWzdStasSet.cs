/*
 * Lets the user pick a statistics rule and a graph type, stores them as one-based codes in
 * ReportRule, and routes to the next wizard step. Rules at list indices 5 and 6 disable the graph
 * choice, store graph type 0 and continue to FrmWzdUnitSel; every other rule continues to
 * FrmWzdTimeSet. Back, close and positioning follow the same WzdStack, frmPosition and
 * bCloseSrcCheck handling as FrmWzdDataSel.
 */
#define TRACE
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	public class FrmWzdStasSet : Form
	{
		internal Label lblTitle;
		internal Button btnCancel;
		internal Button btnNext;
		internal Button btnReturn;
		internal GroupBox grbBox;
		internal ComboBox cmbStaRule;
		internal Label lblGraph;
		internal Label lblRule;
		internal ComboBox cmbGraphKind;
		internal PictureBox ptbImg;
		public bool bCloseSrcCheck = false;
		private bool bMoveCHK = false;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmWzdStasSet()
		{
			//
			// Windows フォーム デザイナ必須のコンストラクタです。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdStasSet));
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.cmbStaRule = new System.Windows.Forms.ComboBox();
			this.lblGraph = new System.Windows.Forms.Label();
			this.lblRule = new System.Windows.Forms.Label();
			this.cmbGraphKind = new System.Windows.Forms.ComboBox();
			this.ptbImg = new System.Windows.Forms.PictureBox();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(176, 14);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(280, 16);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "統計ルール及びグラフ種類を選択します。";
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.SystemColors.Control;
			this.btnNext.Location = new System.Drawing.Point(288, 270);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 24);
			this.btnNext.TabIndex = 8;
			this.btnNext.Text = "次へ（&N）>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnReturn.Location = new System.Drawing.Point(200, 270);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(80, 24);
			this.btnReturn.TabIndex = 7;
			this.btnReturn.Text = "<戻る（&B）";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// grbBox
			// 
			this.grbBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.cmbStaRule,
																				 this.lblGraph,
																				 this.lblRule,
																				 this.cmbGraphKind});
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 202);
			this.grbBox.TabIndex = 2;
			this.grbBox.TabStop = false;
			// 
			// cmbStaRule
			// 
			this.cmbStaRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbStaRule.ItemHeight = 12;
			this.cmbStaRule.Items.AddRange(new object[] {
															"日分布",
															"週分布",
															"月分布",
															"コスト一覧",
															"印刷実績上位リスト",
															"上限超過者リスト(カラー)",
															"上限超過者リスト(モノクロ)"});
			this.cmbStaRule.Location = new System.Drawing.Point(112, 56);
			this.cmbStaRule.Name = "cmbStaRule";
			this.cmbStaRule.Size = new System.Drawing.Size(150, 20);
			this.cmbStaRule.TabIndex = 4;
			this.cmbStaRule.SelectedIndexChanged += new System.EventHandler(this.cmbStaRule_SelectedIndexChanged);
			// 
			// lblGraph
			// 
			this.lblGraph.Location = new System.Drawing.Point(32, 114);
			this.lblGraph.Name = "lblGraph";
			this.lblGraph.Size = new System.Drawing.Size(80, 16);
			this.lblGraph.TabIndex = 5;
			this.lblGraph.Text = "グラフ種類(&H)";
			// 
			// lblRule
			// 
			this.lblRule.Location = new System.Drawing.Point(32, 58);
			this.lblRule.Name = "lblRule";
			this.lblRule.Size = new System.Drawing.Size(80, 16);
			this.lblRule.TabIndex = 3;
			this.lblRule.Text = "統計ルール(&S)";
			// 
			// cmbGraphKind
			// 
			this.cmbGraphKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGraphKind.ItemHeight = 12;
			this.cmbGraphKind.Items.AddRange(new object[] {
															  "棒グラフ",
															  "３D棒グラフ",
															  "折れ線グラフ",
															  "３D折れ線グラフ",
															  "円グラフ",
															  "３D円グラフ"});
			this.cmbGraphKind.Location = new System.Drawing.Point(112, 112);
			this.cmbGraphKind.Name = "cmbGraphKind";
			this.cmbGraphKind.Size = new System.Drawing.Size(150, 20);
			this.cmbGraphKind.TabIndex = 6;
			// 
			// ptbImg
			// 
			this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
			this.ptbImg.Location = new System.Drawing.Point(0, 0);
			this.ptbImg.Name = "ptbImg";
			this.ptbImg.Size = new System.Drawing.Size(168, 304);
			this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ptbImg.TabIndex = 0;
			this.ptbImg.TabStop = false;
			// 
			// FrmWzdStasSet
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ptbImg,
																		  this.lblTitle,
																		  this.btnCancel,
																		  this.btnNext,
																		  this.btnReturn,
																		  this.grbBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdStasSet";
			this.ShowInTaskbar = false;
			this.Text = "レポート作成ウィザード";
			this.Load += new System.EventHandler(this.FrmWzdStasSet_Load);
			this.Move += new System.EventHandler(this.FrmWzdStasSet_Move);
			this.Closed += new System.EventHandler(this.FrmWzdStasSet_Closed);
			this.VisibleChanged += new System.EventHandler(this.FrmWzdStasSet_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			FrmWzdReportSel.frmPosition = Location;
			// Each code is the list index plus one; choosing "月分布" at index 2 stores rule 3, and
			// with no selection the index is -1, so the rule becomes 0.
			ReportRule.untRuleType = cmbStaRule.SelectedIndex + 1;
			// Rules 6 and 7 are the same entries as indices 5 and 6 tested below, and they get
			// graph type 0.
			if ((ReportRule.untRuleType != 6) && 
				(ReportRule.untRuleType != 7))
			{
				ReportRule.untGraphType = cmbGraphKind.SelectedIndex + 1;
			}
			else
			{
				ReportRule.untGraphType = 0;
			}
			if (bMoveCHK == true)
			{
				FrmWzdReportSel.hidePrevFrm();
			}
			if (cmbStaRule.SelectedIndex == 5 || 
				cmbStaRule.SelectedIndex == 6)
			{
				FrmWzdReportSel.WzdStack.Push(this);
				FrmWzdUnitSel wfrmUnitSel = new FrmWzdUnitSel();
				wfrmUnitSel.ShowDialog(this.Owner);
			}
			else
			{
				FrmWzdReportSel.WzdStack.Push(this);
				FrmWzdTimeSet wfrmTimeSet = new FrmWzdTimeSet();
				wfrmTimeSet.ShowDialog(this.Owner);
			}
		}

		private void cmbStaRule_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbStaRule.SelectedIndex == 5 || 
				cmbStaRule.SelectedIndex == 6)
			{
				cmbGraphKind.Enabled = false;
			}
			else
			{
				cmbGraphKind.Enabled = true;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			bCloseSrcCheck = true;
			// Back clears both codes, so a later pass through this step starts again from 0.
			ReportRule.untRuleType = 0;
			ReportRule.untGraphType = 0;
			FrmWzdReportSel.frmPosition = Location;
			Form frm = (Form)(FrmWzdReportSel.WzdStack.Pop());
			Close();
			frm.Visible = true;
		}

		private void FrmWzdStasSet_Load(object sender, System.EventArgs e)
		{
			// Setting Text on a DropDownList combo selects the item with that text, which gives
			// both lists their starting selection.
			cmbGraphKind.Text = Common.GetResourceString("IDS_RPTDATA_GRAPH");
			cmbStaRule.Text = Common.GetResourceString("IDS_RPTDATA_RULE_STADAY");
		}

		private void FrmWzdStasSet_Closed(object sender, System.EventArgs e)
		{
			if (bCloseSrcCheck == false)
			{
				// Owner is made topmost only while closeAllForm runs and is then set back.
				Owner.TopMost = true;
				FrmWzdReportSel.closeAllForm();
				Owner.TopMost = false;
			}
		}

		private void FrmWzdStasSet_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				Location = FrmWzdReportSel.frmPosition;
				bMoveCHK = true;
			}
		}

		private void FrmWzdStasSet_Move(object sender, System.EventArgs e)
		{
			if (bMoveCHK == true)
			{
				FrmWzdReportSel.hidePrevFrm();
				bMoveCHK = false;
			}
		}
	}
}
