/*
 * Builds a fixed dialog with a prompt line and twenty caption/value label rows, and exposes only
 * the value labels as internal fields. OK and Cancel close it through their DialogResult values,
 * and Enter and Esc are mapped to those buttons.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// ログ検索条件の確認ダイアログです。呼び出し側が値ラベルに条件を書き込み、OKで検索を実行します。
	/// </summary>
	public class FrmConfirmQuery : System.Windows.Forms.Form
	{
		/// <summary>
		/// Value labels returned by AddRow start with no text, so any condition the caller leaves
		/// unset shows as a blank row.
		/// </summary>
		internal Label lblGroup;
		internal Label lblAccount;
		internal Label lblDate;
		internal Label lblTime;
		internal Label lblPage;
		internal Label lblDuplex;
		internal Label lblDocument;
		internal Label lblUser;
		internal Label lblCompany;
		internal Label lblPostName;
		internal Label lblMachine;
		internal Label lblIP;
		internal Label lblMac;
		internal Label lblPrinter;
		internal Label lblPrinterDriver;
		internal Label lblPrinterPort;
		internal Label lblInputDateTime;
		internal Label lblFlag_PrintBarrier;
		internal Label lblStamp;
		internal Label lblPDFCont;
		private Label lblMessage;
		private Button btnOK;
		private Button btnCancel;
		private System.ComponentModel.Container components = null;

		public FrmConfirmQuery()
		{
			InitializeComponent();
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
			this.lblMessage = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 8);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(400, 20);
			this.lblMessage.Text = "以下の条件で検索します。よろしいですか？";
			this.Controls.Add(this.lblMessage);
			// 条件の見出しと値
			this.lblGroup = AddRow("グループ：", 0);
			this.lblAccount = AddRow("アカウント：", 1);
			this.lblDate = AddRow("印刷日：", 2);
			this.lblTime = AddRow("印刷時刻：", 3);
			this.lblPage = AddRow("ページ数：", 4);
			this.lblDuplex = AddRow("両面印刷：", 5);
			this.lblDocument = AddRow("ドキュメント名：", 6);
			this.lblUser = AddRow("ユーザー名：", 7);
			this.lblCompany = AddRow("会社名：", 8);
			this.lblPostName = AddRow("部署名：", 9);
			this.lblMachine = AddRow("マシン名：", 10);
			this.lblIP = AddRow("IPアドレス：", 11);
			this.lblMac = AddRow("MACアドレス：", 12);
			this.lblPrinter = AddRow("プリンタ：", 13);
			this.lblPrinterDriver = AddRow("プリンタドライバ：", 14);
			this.lblPrinterPort = AddRow("プリンタポート：", 15);
			this.lblInputDateTime = AddRow("ログ記録日：", 16);
			this.lblFlag_PrintBarrier = AddRow("PrintBarrier経由：", 17);
			this.lblStamp = AddRow("強制設定の解除：", 18);
			this.lblPDFCont = AddRow("PDF出力：", 19);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(248, 400);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(336, 400);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmConfirmQuery
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 432);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmConfirmQuery";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "検索条件の確認";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 見出しラベルと値ラベルを1行分作り、値ラベルを返す。
		/// </summary>
		private Label AddRow(string strName, int nRow)
		{
			Label lblName = new Label();
			// Rows are 18 pixels apart from y=32, so row 19 (PDF出力) sits at y=374 and ends at 390,
			// just above the buttons at y=400; adding a row past that would overlap them.
			lblName.Location = new Point(12, 32 + nRow * 18);
			lblName.Size = new Size(120, 16);
			lblName.Text = strName;
			Label lblValue = new Label();
			lblValue.Location = new Point(136, 32 + nRow * 18);
			lblValue.Size = new Size(276, 16);
			this.Controls.Add(lblName);
			this.Controls.Add(lblValue);
			// Only the value label is returned; the caption label stays reachable only through
			// Controls.
			return lblValue;
		}
	}
}
