/*
 * Second step of the report wizard, where the user picks the unit a report is built for: group,
 * user, sub-manager or printer, kept as 1, 2, 3 or 4 in iRadioChecked. Next copies that code into
 * ReportRule.untObjectType, pushes this form on FrmWzdReportSel.WzdStack and opens the data-range
 * step modally under the same owner. Back pops the previous form off that stack, closes this one
 * and shows the popped form. Position is handed between steps through FrmWzdReportSel.frmPosition.
 * Closing by any route other than Back tears down every wizard form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Windows.Forms;

namespace TORTELIO.PrintBarrier
{	
	//*****************************************************************
	//  FRMウィザード1：レポート作成単位選択フォーム
	//    ○印刷対象の単位（グループ、サブマネージャー、プリンタ、ユーザー）
	//    　を選択します。
	//
	//　○FrmWzdUnitSel_VisibleChanged：表示切り替えスタック制御
	//　●FrmWzdUnitSel_Move：移動制御
	//　　非表示前のフォームを現フォームの開始位置に移動させる
	//　●Load :ロードイベント：使用レポートの種類によってプリンタ、ユーザーを使用不可にする
	//　●FrmWzdUnitSel_Closed：クローズイベント
	//　以下、RadioButtonのラジオ制御
	//　以下、ボタンクリック処理
	//　○btnCancel_Click：キャンセルボタン押下処理
	//　○btnNext_Click：次へボタン押下処理
	//　○btnReturn_Click：戻るボタンクリック処理
	//
	// Ver1.1:2004/4/27 修正
	// Ver1.2:2004/9/21 WebUrl参照先変更
	// Ver1.3:2005/09/08 桁数見直し(grbBox).
	// Ver2.0.0:2006/12/04 流動資産実在性チェック対応.
	//*****************************************************************	

	/// <summary>
	/// FrmWzdUnitSel の概要の説明です。
	/// </summary>
	public class FrmWzdUnitSel : System.Windows.Forms.Form
	{
		#region 変数定義

		internal System.Windows.Forms.PictureBox ptbImg;
		internal System.Windows.Forms.Label lblTitle;
		internal System.Windows.Forms.GroupBox grbBox;
		internal System.Windows.Forms.Button btnNext;
		internal System.Windows.Forms.Button btnReturn;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.RadioButton rdbUser;
		internal System.Windows.Forms.RadioButton rdbGroup;
		internal System.Windows.Forms.RadioButton rdbSubManager;
		internal System.Windows.Forms.RadioButton rdbPrint;
		/// <summary>
		/// Designer container, released in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// どのラジオがチェックされているか
		/// </summary>
		public int iRadioChecked = 1;

		/// <summary>
		/// 閉じるやりかたの種別
		/// 戻るボタンからのクロージングかどうか
		/// </summary>
		public bool bCloseSrcCheck = false;
		
		/// <summary>
		/// 非表示移動制御用
		/// </summary>
		private bool bMoveCHK = false;
		#endregion
	
		public FrmWzdUnitSel()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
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
				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdUnitSel));
			this.ptbImg = new System.Windows.Forms.PictureBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.rdbGroup = new System.Windows.Forms.RadioButton();
			this.rdbSubManager = new System.Windows.Forms.RadioButton();
			this.rdbPrint = new System.Windows.Forms.RadioButton();
			this.rdbUser = new System.Windows.Forms.RadioButton();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// ptbImg
			// 
			this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
			this.ptbImg.Location = new System.Drawing.Point(0, 0);
			this.ptbImg.Name = "ptbImg";
			this.ptbImg.Size = new System.Drawing.Size(168, 304);
			this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ptbImg.TabIndex = 37;
			this.ptbImg.TabStop = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(176, 14);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(230, 16);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "レポート作成単位を選択します。";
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
			// grbBox
			// 
			this.grbBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.rdbGroup,
																				  this.rdbSubManager,
																				  this.rdbPrint,
																				  this.rdbUser});
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 202);
			this.grbBox.TabIndex = 2;
			this.grbBox.TabStop = false;
			// 
			// rdbGroup
			// 
			this.rdbGroup.Checked = true;
			this.rdbGroup.Location = new System.Drawing.Point(88, 32);
			this.rdbGroup.Name = "rdbGroup";
			this.rdbGroup.Size = new System.Drawing.Size(96, 16);
			this.rdbGroup.TabIndex = 4;
			this.rdbGroup.TabStop = true;
			this.rdbGroup.Text = "グループ(&G)";
			this.rdbGroup.CheckedChanged += new System.EventHandler(this.rdbGroup_CheckedChanged);
			// 
			// rdbSubManager
			// 
			this.rdbSubManager.Location = new System.Drawing.Point(88, 96);
			this.rdbSubManager.Name = "rdbSubManager";
			this.rdbSubManager.Size = new System.Drawing.Size(128, 16);
			this.rdbSubManager.TabIndex = 6;
			this.rdbSubManager.Text = "サブマネージャー(&O)";
			this.rdbSubManager.CheckedChanged += new System.EventHandler(this.rdbSubManager_CheckedChanged);
			// 
			// rdbPrint
			// 
			this.rdbPrint.Location = new System.Drawing.Point(88, 128);
			this.rdbPrint.Name = "rdbPrint";
			this.rdbPrint.Size = new System.Drawing.Size(96, 16);
			this.rdbPrint.TabIndex = 5;
			this.rdbPrint.Text = "プリンタ(&P)";
			this.rdbPrint.CheckedChanged += new System.EventHandler(this.rdbPrint_CheckedChanged);
			// 
			// rdbUser
			// 
			this.rdbUser.Location = new System.Drawing.Point(88, 64);
			this.rdbUser.Name = "rdbUser";
			this.rdbUser.Size = new System.Drawing.Size(96, 16);
			this.rdbUser.TabIndex = 3;
			this.rdbUser.Text = "ユーザー(&U)";
			this.rdbUser.CheckedChanged += new System.EventHandler(this.rdbUser_CheckedChanged);
			// 
			// FrmWzdUnitSel
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ptbImg,
																		  this.lblTitle,
																		  this.btnNext,
																		  this.btnReturn,
																		  this.btnCancel,
																		  this.grbBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdUnitSel";
			this.ShowInTaskbar = false;
			this.Text = "レポート作成ウィザード";
			this.Load += new System.EventHandler(this.FrmWzdUnitSel_Load);
			this.Move += new System.EventHandler(this.FrmWzdUnitSel_Move);
			this.Closed += new System.EventHandler(this.FrmWzdUnitSel_Closed);
			this.VisibleChanged += new System.EventHandler(this.FrmWzdUnitSel_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region　イベント処理

		#region　ボタン動作系

		/// <summary>
		/// 次へボタン押下
		///形式選択フォームへ移行する
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			//親に渡す初期表示位置をセットする
			FrmWzdReportSel.frmPosition = this.Location;
			//Ver1.1:2004/4/27 修正
			//部として選択したかなどをしりたいので格納先を変換
			ReportRule.untObjectType = iRadioChecked;			
			// bMoveCHK is true only after this form was shown again and has not moved since, so
			// the earlier form is hidden here at most once for that showing.
			if(bMoveCHK == true)
			{
				//現表示を移動させるのでプロセスが残らないように　表示していた前プロセスを消去する
				//ガイダンスから来た場合はガイダンスを消す（以降戻れない）
				FrmWzdReportSel.hidePrevFrm();
			}
			
			//戻るボタンで戻れるようにスタックに積む
			FrmWzdReportSel.WzdStack.Push(this);

			//次のフォーム：さらに詳細を選択する
			FrmWzdDataExtentSel frepDataExtent = new FrmWzdDataExtentSel();
			// Blocks until the next step closes. The dialog is owned by this form's Owner, not by
			// this form, so the stacked forms share one owner.
			frepDataExtent.ShowDialog(this.Owner);
		}

		/// <summary>
		/// キャンセルボタン押下
		/// プログラム終了
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			//ウィンドウを閉じるとすべてのフォームが閉じます。
			this.Close();
		}

		/// <summary>
		/// 戻るボタン押下
		/// 一つ前のフォームの表示に戻る
		/// </summary>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			//表示切り替え制御で　戻るボタンからの移動を考慮している　（通常のプロセス移動ではないから）
			this.bCloseSrcCheck = true;
			//移動開始位置を先に変更
			//Stackを使う　戻るボタンは使用が決定している
			FrmWzdReportSel.frmPosition = this.Location;		
			//選択肢以外の場所からきた場合　同じデータの選択肢で区別しなくてはならない
			//形式と物件、物件と組織　、組織とガイダンスになる可能性アリ。更に 列指定であるかどうかの判断をしなくてはならないためにストックを利用する
			Form oldSelect = (Form)FrmWzdReportSel.WzdStack.Pop();
			//ウィザードを閉じても　Owner参照のフォームたちは残っている
												
			this.Close();
				
			//Owner参照のフォームたちを再表示させる
			oldSelect.Visible=true;
		}
		#endregion
		#region フォーム動作系
		/// <summary>
		/// ロードイベント：レポートの種類によってプリンタ、ユーザーの選択可否を切り替える
		/// </summary>
		private void FrmWzdUnitSel_Load(object sender, System.EventArgs e)
		{
			//Ver2.0.0:2006/12/04 流動資産実在性チェック 流用
			if(ReportRule.untRuleType == 6 || ReportRule.untRuleType == 7)
			{
				//プリンタ、ユーザーのボタンを無効にする（プリンタセットされない）
				this.rdbPrint.Enabled = false;
				// Rule types 6 and 7 cannot report per printer or user. Group or sub-manager stay
				// selectable, and the group default already gives the value 1.
				this.rdbUser.Enabled = false;
			}
			else
			{
				//プリンタ、ユーザーのボタンを有効にする
				this.rdbPrint.Enabled = true;
				// Any other rule type re-enables both, because the same instance can be loaded
				// again.
				this.rdbUser.Enabled = true;
			}

		}
		
		//Ver1.1:2004/4/27 修正
		/// <summary>
		/// ラジオボタン変更イベントに対するフォーム動作
		/// </summary>
		#region rdbPrint_CheckedChanged
		private void rdbPrint_CheckedChanged(object sender, System.EventArgs e)
		{
			// Each handler stores a fixed code whenever its button's state changes. The numbering
			// follows these handlers, not the on-screen order, where user sits second with code 4.
			iRadioChecked = 3;
		}
		#endregion

		#region rdbUser_CheckedChanged
		private void rdbUser_CheckedChanged(object sender, System.EventArgs e)
		{
			// User is code 4, although its button is drawn second.
			iRadioChecked = 4;
		}
		#endregion

		#region rdbGroup_CheckedChanged
		private void rdbGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			// Matches the field's default of 1, since the group button starts checked.
			iRadioChecked = 1;			
		}
		#endregion

		#region rdbSubManager_CheckedChanged
		private void rdbSubManager_CheckedChanged(object sender, System.EventArgs e)
		{
			// Sub-manager is code 2.
			iRadioChecked = 2;			
		}
		#endregion
		
		//Ver1.1:2004/4/27 修正
		/// <summary>
		/// クローズイベント
		/// 戻るボタン以外から閉じたときにはすべてのフォームが閉じるようにする
		/// </summary>
		private void FrmWzdUnitSel_Closed(object sender, System.EventArgs e)
		{
			//（戻るボタンからのプロセス移動）判定に使用する
			//common.save or execからもどってきた場合　戻る遷移はすべて消す
			if(this.bCloseSrcCheck == false)
			{
				//呼び出し元があると他フォームと非同期でWzdStackに残っている場合がある　一行目が表示されてしまう
				Owner.TopMost=true;
				// Runs only when Back did not set bCloseSrcCheck, so Cancel, the title bar close
				// and closes driven by later steps all end the whole wizard. Owner is raised to
				// topmost around the teardown and then released.
				FrmWzdReportSel.closeAllForm();
				Owner.TopMost=false;
			}
		}

		/// <summary>
		/// VisibleChangedイベント
		/// 戻るボタンから来たときの表示に対する表示切り替え
		/// </summary>
		private void FrmWzdUnitSel_VisibleChanged(object sender, System.EventArgs e)
		{
			// Only becoming visible counts. The location is taken from the shared position before
			// bMoveCHK is set, so the Move raised by that assignment does not yet hide the earlier
			// form.
			if(this.Visible == true)
			{
				//親から　表示位置をもらう
				this.Location = FrmWzdReportSel.frmPosition;
				//移動制御を真にする
				this.bMoveCHK = true;
			}
		}

		/// <summary>
		///  Movingイベント
		/// ウィンドウ位置移動に対する表示切り替え
		/// bMoveCHK制御を使って　戻ったときには一度だけ以外はプロセスが残らないようにする
		/// </summary>
		private void FrmWzdUnitSel_Move(object sender, System.EventArgs e)
		{
			//移動したとき
			//bMoveCHKによって　同じ画面で同じボタンを押しても　一度だけプロセスを消去する
			//（通常の移動では処理マネージャで問題が発生する。同じフォームどうし（１対１）
			if(this.bMoveCHK == true)
			{	
				// The first move after re-showing hides the earlier form. The flag is then
				// cleared, so later moves do nothing until the form is shown again.
				FrmWzdReportSel.hidePrevFrm();
				//移動したら　他移動がないかを制御するために　偽にしておく
				this.bMoveCHK = false;
			}
		}
		#endregion


		#endregion
	}
}
