/*
 * A modal dialog for editing a list of document names that it shares with FrmLimitSet through
 * ArrayDocList. The constructor loads up to 100 stored names into the list view. The user adds
 * names from the text box, selects a row to load it into the text box and enable deletion, and
 * deletes rows after confirming. OK rebuilds the shared list from the list view rows and assigns
 * it back. Cancel only closes the form and changes nothing in the list.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmLimitSetDocument の概要の説明です。
	/// </summary>
	public class FrmLimitSetDocument : System.Windows.Forms.Form
	{
		/// <summary>
		/// Row limit, applied both when loading and when adding; for example, a stored list of 120
		/// names shows only its first 100.
		/// </summary>
		private const int iMaxDocSum = 100;

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox grbBox;
		private System.Windows.Forms.Label lblDoc;
		private System.Windows.Forms.TextBox txtDoc;
		private System.Windows.Forms.Button btnAddDoc;
		private System.Windows.Forms.ColumnHeader chdName;
		private System.Windows.Forms.ListView lsvDoc;
		internal System.Windows.Forms.Button btnDelDoc;
		private int iIndex;
		/// <summary>
		/// Taken from FrmLimitSet.ArrayDocList in the constructor, then cleared, refilled and
		/// assigned back in btnOK_Click.
		/// </summary>
		private ArrayList strDocList;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmLimitSetDocument()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Widens the only column to nearly the list view's 520-pixel width, replacing the
			// designer's 260.
			lsvDoc.Columns[0].Width = 516;			// ListViewの列幅設定

			strDocList = FrmLimitSet.ArrayDocList;	// public変数で出力情報受け渡し
			InsertLsvDoc();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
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

		#region Windows フォーム デザイナで生成されたコード 

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLimitSetDocument));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.lsvDoc = new System.Windows.Forms.ListView();
			this.chdName = new System.Windows.Forms.ColumnHeader();
			this.btnDelDoc = new System.Windows.Forms.Button();
			this.txtDoc = new System.Windows.Forms.TextBox();
			this.lblDoc = new System.Windows.Forms.Label();
			this.btnAddDoc = new System.Windows.Forms.Button();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(472, 232);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnOK.Location = new System.Drawing.Point(384, 232);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// grbBox
			// 
			this.grbBox.Controls.Add(this.lsvDoc);
			this.grbBox.Controls.Add(this.btnDelDoc);
			this.grbBox.Controls.Add(this.txtDoc);
			this.grbBox.Controls.Add(this.lblDoc);
			this.grbBox.Controls.Add(this.btnAddDoc);
			this.grbBox.Location = new System.Drawing.Point(8, 4);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(544, 224);
			this.grbBox.TabIndex = 0;
			this.grbBox.TabStop = false;
			// 
			// lsvDoc
			// 
			this.lsvDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lsvDoc.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					 this.chdName});
			this.lsvDoc.FullRowSelect = true;
			this.lsvDoc.Location = new System.Drawing.Point(8, 40);
			this.lsvDoc.MultiSelect = false;
			this.lsvDoc.Name = "lsvDoc";
			this.lsvDoc.Size = new System.Drawing.Size(520, 176);
			this.lsvDoc.TabIndex = 5;
			this.lsvDoc.View = System.Windows.Forms.View.Details;
			this.lsvDoc.Click += new System.EventHandler(this.lsvDoc_Click);
			this.lsvDoc.SelectedIndexChanged += new System.EventHandler(this.lsvDoc_SelectedIndexChanged);
			// 
			// chdName
			// 
			this.chdName.Text = "ドキュメント名";
			this.chdName.Width = 260;
			// 
			// btnDelDoc
			// 
			this.btnDelDoc.Enabled = false;
			this.btnDelDoc.Location = new System.Drawing.Point(464, 12);
			this.btnDelDoc.Name = "btnDelDoc";
			this.btnDelDoc.Size = new System.Drawing.Size(64, 24);
			this.btnDelDoc.TabIndex = 4;
			this.btnDelDoc.Text = "削除(&V)";
			this.btnDelDoc.Click += new System.EventHandler(this.btnDelDoc_Click);
			// 
			// txtDoc
			// 
			this.txtDoc.Location = new System.Drawing.Point(104, 16);
			this.txtDoc.MaxLength = 59;
			this.txtDoc.Name = "txtDoc";
			this.txtDoc.Size = new System.Drawing.Size(280, 19);
			this.txtDoc.TabIndex = 1;
			this.txtDoc.Text = "";
			this.txtDoc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtDoc_MouseDown);
			this.txtDoc.TextChanged += new System.EventHandler(this.txtDoc_TextChanged);
			// 
			// lblDoc
			// 
			this.lblDoc.Location = new System.Drawing.Point(8, 19);
			this.lblDoc.Name = "lblDoc";
			this.lblDoc.Size = new System.Drawing.Size(96, 16);
			this.lblDoc.TabIndex = 0;
			this.lblDoc.Text = "ドキュメント名(&N)：";
			// 
			// btnAddDoc
			// 
			this.btnAddDoc.Location = new System.Drawing.Point(392, 12);
			this.btnAddDoc.Name = "btnAddDoc";
			this.btnAddDoc.Size = new System.Drawing.Size(64, 24);
			this.btnAddDoc.TabIndex = 2;
			this.btnAddDoc.Text = "追加(&A)";
			this.btnAddDoc.Click += new System.EventHandler(this.btnAddDoc_Click);
			// 
			// FrmLimitSetDocument
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(562, 263);
			this.Controls.Add(this.grbBox);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLimitSetDocument";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ドキュメント名登録";
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// 登録ボタン押下
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The list is rebuilt from the list view rows, so the added and deleted names are kept
			// in the order they are shown, each trimmed again.
			strDocList.Clear();	// ArrayList初期化
			for (int i = 0, s = lsvDoc.Items.Count; i < s; ++i){
				string strWk = lsvDoc.Items[i].SubItems[0].Text.Trim();
				strDocList.Add(strWk);
			}
			FrmLimitSet.ArrayDocList =strDocList;	// public変数で出力情報受け渡し
			this.DialogResult = DialogResult.OK;
			this.Close();

		}

		// キャンセルボタン押下
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		// ドキュメント名登録時イベント処理
		private void btnAddDoc_Click(object sender, System.EventArgs e)
		{
			string strMsg, strWk;
			// ドキュメント数が100件に達している場合
			if ( lsvDoc.Items.Count >= iMaxDocSum ){
				strMsg = Common.GetResourceString("MES_PB3LUP_DOCUMENTSET_MAXLINEWARNING");
				strWk = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				MessageBox.Show( this, strMsg, strWk, MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk );
				txtDoc.Text = "";
				txtDoc.Focus();
			} else {
				string strDocName = txtDoc.Text;
				string strDocTrim = strDocName.Trim();
				// ドキュメント名未入力の場合
				if ( strDocTrim == "" ){
					strMsg = "ドキュメント名を入力してください。";
					strWk = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
					MessageBox.Show(this,strMsg,strWk,MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					txtDoc.Focus();
				} else {
					// ドキュメント名が未入力じゃなくて、かつ存在しない場合
					if ( txtDoc.Text.Trim().Length != 0 ){
						for( int i = 0; i < lsvDoc.Items.Count; i++ ){
							// Compares the trimmed input with each row's text; on a match it
							// returns without a message, leaving the typed name in the text box.
							if ( txtDoc.Text.Trim().CompareTo((string)lsvDoc.Items[i].Text) == 0 ){
								// ドキュメント名は存在する場合
								txtDoc.Focus();
								return;
							}
						}
						// ドキュメント名は存在しない場合
						lsvDoc.Items.Add(txtDoc.Text.Trim());	// ドキュメント名リストに追加する
						txtDoc.Text = "";						// ドキュメント名テキストを文白化
					}
					txtDoc.Focus();
				}
			}
		}

		// ドキュメント名登録リストありのとき、ドキュメント名をリストビューに反映
		private void InsertLsvDoc()
		{
			int iCount = strDocList.Count;
			// Truncates rather than rejecting an oversized stored list, keeping the view within
			// the same cap that btnAddDoc_Click enforces.
			if( iCount > iMaxDocSum )	iCount = iMaxDocSum;
			for (int i = 0; i < iCount; ++i){
				lsvDoc.Items.Add(strDocList[i].ToString().Trim());
			}
		}

		// ドキュメント名削除イベント処理
		private void btnDelDoc_Click(object sender, System.EventArgs e)
		{
			string strMsg = "このドキュメント名を削除してもよろしいでしょうか？";
			DialogResult result = MessageBox.Show(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),
				MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
			if (result == DialogResult.OK){
				// Needs a selected row; the delete button is enabled only by the list view
				// handlers when a row is selected, and it is disabled again here after removal.
				lsvDoc.Items.Remove(lsvDoc.SelectedItems[0]);
				txtDoc.Text = "";
				btnAddDoc.BringToFront();
				btnAddDoc.Enabled = true;
				btnAddDoc.TabStop = true;
				btnDelDoc.Enabled = false;
			}
		}

		// ドキュメント名リストでのクリックイベント処理
		private void lsvDoc_Click(object sender, System.EventArgs e)
		{
			if (lsvDoc.SelectedItems.Count != 0){
				txtDoc.Text = lsvDoc.SelectedItems[0].Text;	// ドキュメント名選択でドキュメント名入力部に設定
				iIndex = lsvDoc.SelectedItems[0].Index;			// 選択行
				btnDelDoc.Enabled = true;
			} else {
				btnDelDoc.Enabled = false;
			}
		}

		// ドキュメント名リストでの変更時イベント処理
		private void lsvDoc_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lsvDoc.SelectedItems.Count != 0){
				txtDoc.Text = lsvDoc.SelectedItems[0].Text;	// ドキュメント名選択でドキュメント名入力部に設定
				iIndex = lsvDoc.SelectedItems[0].Index;			// 選択行
				btnDelDoc.Enabled = true;
			} else {
				// Clearing the selection also empties the text box, so a name typed while a row
				// was selected is discarded.
				txtDoc.Text = "";							// 選択解除でクリア
				btnDelDoc.Enabled = false;
			}
		}

		// マウスダウンイベント処理
		private void txtDoc_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Clicking into the text box to type a new name disables delete, even if a row is
			// still selected.
			btnDelDoc.Enabled = false;
		}

		// ドキュメント名入力部への入力チェック処理
		private void txtDoc_TextChanged(object sender, System.EventArgs e)
		{
			int cWK;
			cWK = txtDoc.Text.IndexOf("'");	// シングルクォート
			// Any single quote, whether typed or pasted, shows the message and then clears the
			// whole entry rather than just removing the quote.
			if (txtDoc.Text.IndexOf("'") >= 0){
				MessageBox.Show(this,Common.GetResourceString("MES_OPTION_ERROR_CHAR"),Common.GetResourceString("MES_DBCONN_MAIN_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				txtDoc.Text = "";
			}
		}
	}
}
