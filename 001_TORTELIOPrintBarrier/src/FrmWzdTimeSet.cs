/*
 * Runs the period step of the report wizard. The user picks today, this week, this month, last
 * week, last month or a custom range, and the choice goes into the static ReportRule fields as
 * untTermType 1 to 6. Only a custom range also stores dateBegin and dateEnd, and only after the
 * order check and, for rule types 1 and 9, a one-year limit. Navigation uses the shared WzdStack
 * and frmPosition on FrmWzdReportSel: Next pushes this form and opens FrmWzdUnitSel modally, and
 * Back pops and re-shows the previous form. Closing the form any other way closes the whole
 * wizard.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;
namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmWzdTimeSet の概要の説明です。
	/// </summary>
	public class FrmWzdTimeSet : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.Label lblTitle;
		internal System.Windows.Forms.GroupBox grbBox;
		private System.Windows.Forms.RadioButton rdbLastWeek;
		private System.Windows.Forms.RadioButton rdbToday;
		internal System.Windows.Forms.PictureBox ptbImg;
		private System.Windows.Forms.RadioButton rdbTerm;
		private System.Windows.Forms.RadioButton rdbThisMon;
		private System.Windows.Forms.RadioButton rdbLastMon;
		private System.Windows.Forms.RadioButton rdbThisWeek;
		internal System.Windows.Forms.Button btnNext;
		internal System.Windows.Forms.Button btnReturn;
		internal System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.DateTimePicker dtpEnd;
		private System.Windows.Forms.DateTimePicker dtpBegin;
		private System.Windows.Forms.Label lblTo;

		/// <summary>
		/// Picker values captured in Load; when a custom range is rejected, both pickers are reset
		/// to these.
		/// </summary>
		private System.DateTime dtTimeBegin;
		private System.DateTime dtTimeEnd;
		private int intReturnNum;

		private System.ComponentModel.Container components = null;
		public bool bCloseSrcCheck = false;				// [クローズした委譲元のfromを表示させない
		private bool bMoveCHK = false;					// [フォームが移動したかのチェックフラグ

		/// <summary>
		/// 期間指定の日付保存で使用する時間フォーマットです。
		/// </summary>
		private const string TIMEFORMAT = "yyyy/MM/dd";	// [時間のフォーマット

		// [生成]
		public FrmWzdTimeSet()
		{
			InitializeComponent();
		}

		// [破棄]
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

		#region フォーム デザイナで生成されたコード
		// デザイナ サポートに必要なメソッドです。
		// このメソッドの内容を
		// コード エディタで変更しないでください。
		//
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdTimeSet));
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.dtpBegin = new System.Windows.Forms.DateTimePicker();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.lblTo = new System.Windows.Forms.Label();
			this.rdbTerm = new System.Windows.Forms.RadioButton();
			this.rdbThisMon = new System.Windows.Forms.RadioButton();
			this.rdbLastMon = new System.Windows.Forms.RadioButton();
			this.rdbThisWeek = new System.Windows.Forms.RadioButton();
			this.rdbLastWeek = new System.Windows.Forms.RadioButton();
			this.rdbToday = new System.Windows.Forms.RadioButton();
			this.ptbImg = new System.Windows.Forms.PictureBox();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(176, 14);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(224, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "レポート作成期間を選択します。";
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.SystemColors.Control;
			this.btnNext.Location = new System.Drawing.Point(288, 270);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 24);
			this.btnNext.TabIndex = 10;
			this.btnNext.Text = "次へ（&N）>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnReturn.Location = new System.Drawing.Point(200, 270);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(80, 24);
			this.btnReturn.TabIndex = 9;
			this.btnReturn.Text = "<戻る（&B）";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grbBox
			// 
			this.grbBox.Controls.Add(this.dtpBegin);
			this.grbBox.Controls.Add(this.dtpEnd);
			this.grbBox.Controls.Add(this.lblTo);
			this.grbBox.Controls.Add(this.rdbTerm);
			this.grbBox.Controls.Add(this.rdbThisMon);
			this.grbBox.Controls.Add(this.rdbLastMon);
			this.grbBox.Controls.Add(this.rdbThisWeek);
			this.grbBox.Controls.Add(this.rdbLastWeek);
			this.grbBox.Controls.Add(this.rdbToday);
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 202);
			this.grbBox.TabIndex = 0;
			this.grbBox.TabStop = false;
			// 
			// dtpBegin
			// 
			this.dtpBegin.CustomFormat = "yyyy年M月d日";
			this.dtpBegin.Enabled = false;
			this.dtpBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpBegin.Location = new System.Drawing.Point(24, 168);
			this.dtpBegin.Name = "dtpBegin";
			this.dtpBegin.Size = new System.Drawing.Size(112, 19);
			this.dtpBegin.TabIndex = 7;
			// 
			// dtpEnd
			// 
			this.dtpEnd.CustomFormat = "yyyy年M月d日";
			this.dtpEnd.Enabled = false;
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Location = new System.Drawing.Point(168, 168);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.Size = new System.Drawing.Size(112, 19);
			this.dtpEnd.TabIndex = 8;
			// 
			// lblTo
			// 
			this.lblTo.Location = new System.Drawing.Point(144, 176);
			this.lblTo.Name = "lblTo";
			this.lblTo.Size = new System.Drawing.Size(16, 8);
			this.lblTo.TabIndex = 9;
			this.lblTo.Text = "～";
			// 
			// rdbTerm
			// 
			this.rdbTerm.Location = new System.Drawing.Point(24, 144);
			this.rdbTerm.Name = "rdbTerm";
			this.rdbTerm.Size = new System.Drawing.Size(96, 16);
			this.rdbTerm.TabIndex = 6;
			this.rdbTerm.Text = "期間指定(&D)";
			this.rdbTerm.CheckedChanged += new System.EventHandler(this.rdbTerm_CheckedChanged);
			// 
			// rdbThisMon
			// 
			this.rdbThisMon.Location = new System.Drawing.Point(24, 72);
			this.rdbThisMon.Name = "rdbThisMon";
			this.rdbThisMon.Size = new System.Drawing.Size(184, 16);
			this.rdbThisMon.TabIndex = 3;
			this.rdbThisMon.Text = "今月(&M)";
			this.rdbThisMon.CheckedChanged += new System.EventHandler(this.rdbThisMon_CheckedChanged);
			// 
			// rdbLastMon
			// 
			this.rdbLastMon.Location = new System.Drawing.Point(24, 120);
			this.rdbLastMon.Name = "rdbLastMon";
			this.rdbLastMon.Size = new System.Drawing.Size(184, 16);
			this.rdbLastMon.TabIndex = 5;
			this.rdbLastMon.Text = "先月(&C)";
			this.rdbLastMon.CheckedChanged += new System.EventHandler(this.rdbLastMon_CheckedChanged);
			// 
			// rdbThisWeek
			// 
			this.rdbThisWeek.Location = new System.Drawing.Point(24, 48);
			this.rdbThisWeek.Name = "rdbThisWeek";
			this.rdbThisWeek.Size = new System.Drawing.Size(184, 16);
			this.rdbThisWeek.TabIndex = 2;
			this.rdbThisWeek.Text = "今週(&W)";
			this.rdbThisWeek.CheckedChanged += new System.EventHandler(this.rdbThisWeek_CheckedChanged);
			// 
			// rdbLastWeek
			// 
			this.rdbLastWeek.Location = new System.Drawing.Point(24, 96);
			this.rdbLastWeek.Name = "rdbLastWeek";
			this.rdbLastWeek.Size = new System.Drawing.Size(184, 16);
			this.rdbLastWeek.TabIndex = 4;
			this.rdbLastWeek.Text = "先週(&A)";
			this.rdbLastWeek.CheckedChanged += new System.EventHandler(this.rdbLastWeek_CheckedChanged);
			// 
			// rdbToday
			// 
			this.rdbToday.Checked = true;
			this.rdbToday.Location = new System.Drawing.Point(24, 24);
			this.rdbToday.Name = "rdbToday";
			this.rdbToday.Size = new System.Drawing.Size(184, 16);
			this.rdbToday.TabIndex = 1;
			this.rdbToday.TabStop = true;
			this.rdbToday.Text = "今日(&T)";
			this.rdbToday.CheckedChanged += new System.EventHandler(this.rdbToday_CheckedChanged);
			// 
			// ptbImg
			// 
			this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
			this.ptbImg.Location = new System.Drawing.Point(0, 0);
			this.ptbImg.Name = "ptbImg";
			this.ptbImg.Size = new System.Drawing.Size(168, 304);
			this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ptbImg.TabIndex = 16;
			this.ptbImg.TabStop = false;
			// 
			// FrmWzdTimeSet
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.Add(this.ptbImg);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnReturn);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grbBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdTimeSet";
			this.ShowInTaskbar = false;
			this.Text = "レポート作成ウィザード";
			this.Load += new System.EventHandler(this.FrmWzdTimeSet_Load);
			this.Move += new System.EventHandler(this.FrmWzdTimeSet_Move);
			this.Closed += new System.EventHandler(this.FrmWzdTimeSet_Closed);
			this.VisibleChanged += new System.EventHandler(this.FrmWzdTimeSet_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// Stores the position in the shared field that VisibleChanged reads, so a wizard form
			// that is shown again appears at the same spot.
			FrmWzdReportSel.frmPosition = this.Location;

			// The radio buttons share one group box, so exactly one of these assignments takes
			// effect; the codes run from 1 for today to 6 for a custom range.
			if(this.rdbToday.Checked)ReportRule.untTermType = 1;
			if(this.rdbThisWeek.Checked)ReportRule.untTermType = 2;
			if(this.rdbThisMon.Checked)ReportRule.untTermType = 3;
			if(this.rdbLastWeek.Checked)ReportRule.untTermType = 4;
			if(this.rdbLastMon.Checked)ReportRule.untTermType = 5;
			if(this.rdbTerm.Checked)ReportRule.untTermType = 6;

			if(ReportRule.untTermType == 6)
			{
				//日付の遅れ確認
				intReturnNum = dtpBegin.Value.CompareTo(dtpEnd.Value);

				//エラーの場合
				if(intReturnNum > 0)
				{
					string strMes = Common.GetResourceString("MES_RPTDATA_DATETIE_ERR");
					MessageBox.Show(strMes,	Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Reverts the pickers to their Load values, drops the user's edits and stays
					// on this step.
					dtpBegin.Value = dtTimeBegin;
					dtpEnd.Value = dtTimeEnd;
					return;
				}
				// For these rule types a range longer than a year is rejected. A range that begins
				// on the 10th and ends on the 11th of the same month a year later fails. One that
				// ends on the 10th passes, because the test is strictly greater.
				if(ReportRule.untRuleType == 1
					|| ReportRule.untRuleType == 9 )
				{
					//1年間しかログが残らないファイル名だったらエラーチェックを行う
					if(dtpBegin.Value.AddYears(1) < dtpEnd.Value)
					{
						//１年間以内を指定してくださいメッセージ
						MessageBox.Show(
							Common.GetResourceString("MES_RPTWZD_RULE_OUTTERM"),
							Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE")
							, MessageBoxButtons.OK, MessageBoxIcon.Error);
						dtpBegin.Value = dtTimeBegin;
						dtpEnd.Value = dtTimeEnd;
						return;

					}
				}
				//指定ある場合だけ日時を保存しておく
				ReportRule.dateBegin = dtpBegin.Value.ToString(TIMEFORMAT);
				ReportRule.dateEnd = dtpEnd.Value.ToString(TIMEFORMAT);
			}
			
			//フォームスタックを積む前に隠してもいいかのチェック
			if(bMoveCHK)
			{
				// If the form was just shown again and has not moved, the previous form is hidden
				// here instead of in the Move handler.
				FrmWzdReportSel.hidePrevFrm();
			}

			// [フォームの表示スタックに自分を積む]
			FrmWzdReportSel.WzdStack.Push(this);

            FrmWzdUnitSel FrmWzdSel = new FrmWzdUnitSel();

			// ShowDialog blocks until the next step closes, and the next step gets the same owner
			// as this one.
			FrmWzdSel.ShowDialog(this.Owner );
		}

		/// <summary>
		/// Narrows the choices by rule type before capturing the pickers' starting values. Types 2
		/// and 10 default to this week and disable today; types 3 and 11 default to this month and
		/// disable today and both week options.
		/// </summary>
		private void FrmWzdTimeSet_Load(object sender, System.EventArgs e)
		{
			// ＡＤ、データベースの場合
			if(ReportRule.untRuleType == 2
				|| ReportRule.untRuleType == 10)
			{
				this.rdbThisWeek.Checked = true;
				this.rdbToday.Enabled = false;
			}
			// WEBの場合
			else if(ReportRule.untRuleType == 3 
				|| ReportRule.untRuleType == 11)
			{
				this.rdbThisMon.Checked = true;
				this.rdbToday.Enabled = false;
				this.rdbThisWeek.Enabled = false;
				this.rdbLastWeek.Enabled = false;
			}
			dtTimeBegin = this.dtpBegin.Value;
			dtTimeEnd = this.dtpEnd.Value;
		}

		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			// Clears the period so that going back leaves no stale choice in ReportRule.
			ReportRule.untTermType = 0;
			ReportRule.dateBegin = null;
			ReportRule.dateEnd = null;

			this.bCloseSrcCheck = true;				//　委譲元から閉じたことをシグナル
			FrmWzdReportSel.frmPosition = this.Location;

			//委譲元を呼び出す
			Form frmPrvForm = (Form)FrmWzdReportSel.WzdStack.Pop();
			// Close raises the Closed handler, which sees bCloseSrcCheck set and so leaves the
			// other wizard forms open; the popped form is then made visible.
			this.Close();
			frmPrvForm.Visible = true;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void rdbTerm_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = true;
			this.dtpEnd.Enabled = true;
		}

		private void rdbToday_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = false;
			this.dtpEnd.Enabled = false;
		}

		private void rdbLastWeek_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = false;
			this.dtpEnd.Enabled = false;
		}

		private void rdbThisWeek_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = false;
			this.dtpEnd.Enabled = false;
		}

		private void rdbLastMon_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = false;
			this.dtpEnd.Enabled = false;
		}

		private void rdbThisMon_CheckedChanged(object sender, System.EventArgs e)
		{
			this.dtpBegin.Enabled = false;
			this.dtpEnd.Enabled = false;
		}

		/// <summary>
		/// Any close not started by Back, such as Cancel or the title-bar button, closes every
		/// wizard form through closeAllForm, with the owner kept TopMost during that call.
		/// </summary>
		private void FrmWzdTimeSet_Closed(object sender, System.EventArgs e)
		{
			// [クローズするときに委譲元から閉じられているかの判断]
			if( !this.bCloseSrcCheck )
			{
				//フォーム可視化の解消
				this.Owner.TopMost = true;
				FrmWzdReportSel.closeAllForm();
				this.Owner.TopMost = false;

			}
		}

		// [可視化したときにフォーム位置を設定しなおす]
		private void FrmWzdTimeSet_VisibleChanged(object sender, System.EventArgs e)
		{
			// The flag is set after Location is assigned, so the Move raised by that assignment
			// does not consume it; the next real move then hides the previous form.
			if( this.Visible )
			{
				this.Location = FrmWzdReportSel.frmPosition;
				this.bMoveCHK = true;
			}
		}

		// [フォーム移動のチェック]
		private void FrmWzdTimeSet_Move(object sender, System.EventArgs e)
		{
			if( this.bMoveCHK )
			{
                FrmWzdReportSel.hidePrevFrm();

				// Clearing the flag limits hidePrevFrm to one call for each time the form is
				// shown.
				this.bMoveCHK = false;
			}

		}
	}
}
