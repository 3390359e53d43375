/*
 * Shows a small progress window while a report is built, and holds any close until the building
 * work confirms it has stopped. Closing by the button or the title bar reaches WndProc, which
 * calls CancelCreate and then pumps messages until SetStopped signals the event. The work must
 * therefore call SetStopped, or the window never closes.
 */
#define TRACE
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// レポート作成中のプロセスバーを描く
	/// </summary>
	public class FrmReportCrtProcess : Form
	{
		/// <summary>
		/// Points at the most recently constructed instance and is cleared in Dispose, so it is
		/// null once that form is disposed.
		/// </summary>
		public static FrmReportCrtProcess staticForm = null; 
		//消息定义
		const int WM_CLOSE=0x0010;
		private Button btnSendCancel;
		private Label lblSend;
		public ProgressBar pgbCreate;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
		public DelegateCancelCreate CancelCreate;
		public void SetStopped()
		{
			m_evtStopped.Set();
		}
        public bool SetProcessStep(int nStep)
        {
            // pgbCreate starts with Maximum 0, so any step above 0 throws
            // ArgumentOutOfRangeException unless the caller first raises pgbCreate.Maximum.
            pgbCreate.Value = nStep;
            return true;
        }

		/// <summary>
		/// Nothing resets this event, so once it is set, later WM_CLOSE messages pass straight
		/// through.
		/// </summary>
		private System.Threading.ManualResetEvent m_evtStopped = new System.Threading.ManualResetEvent(false);

		public FrmReportCrtProcess()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			staticForm = this;
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			staticForm = null;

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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmReportCrtProcess));
			this.btnSendCancel = new System.Windows.Forms.Button();
			this.lblSend = new System.Windows.Forms.Label();
			this.pgbCreate = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// btnSendCancel
			// 
			this.btnSendCancel.Location = new System.Drawing.Point(280, 72);
			this.btnSendCancel.Name = "btnSendCancel";
			this.btnSendCancel.Size = new System.Drawing.Size(80, 24);
			this.btnSendCancel.TabIndex = 25;
			this.btnSendCancel.Text = "キャンセル";
			this.btnSendCancel.Click += new System.EventHandler(this.btnCreateCancel_Click);
			// 
			// lblSend
			// 
			this.lblSend.Location = new System.Drawing.Point(16, 48);
			this.lblSend.Name = "lblSend";
			this.lblSend.Size = new System.Drawing.Size(336, 16);
			this.lblSend.TabIndex = 24;
			this.lblSend.Text = "レポート作成中．．．";
			// 
			// pgbCreate
			// 
			this.pgbCreate.Location = new System.Drawing.Point(16, 16);
			this.pgbCreate.Maximum = 0;
			this.pgbCreate.Name = "pgbCreate";
			this.pgbCreate.Size = new System.Drawing.Size(344, 23);
			this.pgbCreate.TabIndex = 26;
			// 
			// FrmReportCrtProcess
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(384, 109);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSendCancel,
																		  this.lblSend,
																		  this.pgbCreate});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmReportCrtProcess";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "レポート作成";
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCreateCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}	
		protected override void WndProc(ref Message m)
		{
			switch(m.Msg)
			{
				case WM_CLOSE:
					//強制でカーソルをWait状態にする
					this.Cursor=System.Windows.Forms.Cursors.WaitCursor;

					//レポート作成の取消
					if(CancelCreate!=null)
						CancelCreate();

					//レポート作成処理の中断
					while(!m_evtStopped.WaitOne(100,true))
					{
						// DoEvents keeps the window painting and handling input while the 100 ms
						// waits repeat.
						System.Windows.Forms.Application.DoEvents();
					}
					break;

			}
			//基本のWinMsg処理を行っておく
			base.WndProc(ref m);
		}		
	}
}
