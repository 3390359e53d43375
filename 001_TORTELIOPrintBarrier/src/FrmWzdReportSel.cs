/*
 * First page of the report wizard. It resets the shared static ReportRule, records its own
 * position and pushes itself on WzdStack before opening the next page modally. The static helpers
 * let later pages hide or close the pages below them. When the page is shown again after a return,
 * it moves to the shared position.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// レポート作成ウィザードの最初の画面：新しいルールか既存のルールかを選択します。
	/// 各画面は次の画面を開く前にWzdStackへ積み、戻るで取り出します。
	/// </summary>
	public class FrmWzdReportSel : Form
	{
		/// <summary>各画面の表示位置</summary>
		public static Point frmPosition;
		/// <summary>表示済みの前画面</summary>
		public static Stack WzdStack = new Stack();

		internal Label lblTitle;
		internal Button btnCancel;
		internal Button btnNext;
		internal Button btnReturn;
		internal GroupBox grbBox;
		internal RadioButton rdoNew;
		internal RadioButton rdoOld;
		/// <summary>
		/// Separates the first display, which keeps the centred placement, from later ones.
		/// </summary>
		private bool bShown = false;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmWzdReportSel()
		{
			//
			// Windows フォーム デザイナ必須のコンストラクタです。
			//
			InitializeComponent();
			WzdStack.Clear();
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
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.rdoNew = new System.Windows.Forms.RadioButton();
			this.rdoOld = new System.Windows.Forms.RadioButton();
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
			this.lblTitle.Text = "レポートの作成方法を選択します。";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "キャンセル";
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(288, 270);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 24);
			this.btnNext.TabIndex = 6;
			this.btnNext.Text = "次へ（&N）>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.Enabled = false;
			this.btnReturn.Location = new System.Drawing.Point(200, 270);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(80, 24);
			this.btnReturn.TabIndex = 5;
			this.btnReturn.Text = "<戻る（&B）";
			// 
			// grbBox
			// 
			this.grbBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.rdoNew,
																				 this.rdoOld});
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 202);
			this.grbBox.TabIndex = 2;
			this.grbBox.TabStop = false;
			// 
			// rdoNew
			// 
			this.rdoNew.Checked = true;
			this.rdoNew.Location = new System.Drawing.Point(32, 56);
			this.rdoNew.Name = "rdoNew";
			this.rdoNew.Size = new System.Drawing.Size(240, 24);
			this.rdoNew.TabIndex = 3;
			this.rdoNew.TabStop = true;
			this.rdoNew.Text = "新しいルールでレポートを作成する(&C)";
			// 
			// rdoOld
			// 
			this.rdoOld.Location = new System.Drawing.Point(32, 112);
			this.rdoOld.Name = "rdoOld";
			this.rdoOld.Size = new System.Drawing.Size(240, 24);
			this.rdoOld.TabIndex = 4;
			this.rdoOld.Text = "既存のルールでレポートを作成する(&E)";
			// 
			// FrmWzdReportSel
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblTitle,
																		  this.btnCancel,
																		  this.btnNext,
																		  this.btnReturn,
																		  this.grbBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdReportSel";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "レポート作成ウィザード";
			this.VisibleChanged += new System.EventHandler(this.FrmWzdReportSel_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 積まれた一番上の画面（直前の画面）を隠す
		/// </summary>
		public static void hidePrevFrm()
		{
			if (WzdStack.Count > 0)
			{
				((Form)WzdStack.Peek()).Visible = false;
			}
		}

		/// <summary>
		/// 積まれた画面（すべてモーダル）をすべて閉じる。各画面のClosedから再び呼ばれるので、閉じる前に取り出す。
		/// 下位のモーダル画面はCloseではなくDialogResultで閉じる（MonoではCloseが効かないか、親画面が無効のまま残る）。
		/// </summary>
		public static void closeAllForm()
		{
			// Setting DialogResult on a modal form ends its ShowDialog, so the nested pages unwind
			// from the top down.
			while (WzdStack.Count > 0)
			{
				((Form)WzdStack.Pop()).DialogResult = DialogResult.Cancel;
			}
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// ルール情報を初期化
			ReportRule.strRuleName = null;
			ReportRule.untObjectType = 0;
			ReportRule.untTermType = 0;
			ReportRule.dateBegin = null;
			ReportRule.dateEnd = null;
			ReportRule.untTermType2 = 0;
			ReportRule.untYear = 0;
			ReportRule.untMonth = 0;
			ReportRule.untWeek = 0;
			ReportRule.untGraphType = 0;
			ReportRule.untRuleType = 0;
			ReportRule.strBelongObject = new ArrayList();
			ReportRule.strDatas = new ArrayList();
			ReportRule.untNum = 0;

			// Pushing before ShowDialog makes this page the one that hidePrevFrm and closeAllForm
			// act on; ShowDialog blocks until the next page closes.
			frmPosition = Location;
			WzdStack.Push(this);
			if (rdoNew.Checked)
			{
				FrmWzdStasSet frmStasSet = new FrmWzdStasSet();
				frmStasSet.ShowDialog(this.Owner);
			}
			else
			{
				FrmWzdRuleSel frmRuleSel = new FrmWzdRuleSel();
				frmRuleSel.ShowDialog(this.Owner);
			}
		}

		/// <summary>
		/// 戻るで再表示されたときは直前の画面の位置に置く
		/// </summary>
		private void FrmWzdReportSel_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				if (bShown) Location = frmPosition;
				bShown = true;
			}
		}
	}
}
