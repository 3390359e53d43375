/*
 * Shows a fixed-size progress dialog for exporting user information. Loading it starts a
 * Th_ExportUserInfo worker thread, which reports back through the public setters: it moves a 0–30
 * progress bar, updates the status line, shows the result file name and folder, and finally
 * changes the button caption. The button and the closing of the window abort the worker while it
 * is still running.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Threading;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmProcessExportUserInfo の概要の説明です。
	/// </summary>
	public class FrmProcessExportUserInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ProgressBar pgbInfo;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Label lblFile;
		private System.Windows.Forms.Label lblFolder;
		private System.Windows.Forms.TextBox txtFolder;
		/// <summary>
		/// Worker that runs the export. It stays null until Load, which is why the Closing handler
		/// checks it for null.
		/// </summary>
		private System.Threading.Thread ExeThd;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmProcessExportUserInfo()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているすべてのリソースをクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmProcessExportUserInfo));
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.pgbInfo = new System.Windows.Forms.ProgressBar();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.lblFile = new System.Windows.Forms.Label();
			this.lblFolder = new System.Windows.Forms.Label();
			this.txtFolder = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(280, 104);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 28;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(8, 40);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(352, 16);
			this.lblInfo.TabIndex = 27;
			this.lblInfo.Text = "ユーザー情報エクスポート中．．．";
			// 
			// pgbInfo
			// 
			this.pgbInfo.Location = new System.Drawing.Point(8, 8);
			this.pgbInfo.Maximum = 30;
			this.pgbInfo.Name = "pgbInfo";
			this.pgbInfo.Size = new System.Drawing.Size(352, 23);
			this.pgbInfo.TabIndex = 29;
			// 
			// txtFile
			// 
			this.txtFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFile.Location = new System.Drawing.Point(72, 56);
			this.txtFile.Name = "txtFile";
			this.txtFile.ReadOnly = true;
			this.txtFile.Size = new System.Drawing.Size(288, 19);
			this.txtFile.TabIndex = 30;
			this.txtFile.Text = "";
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(9, 55);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(63, 16);
			this.lblFile.TabIndex = 31;
			this.lblFile.Text = "ファイル名：";
			this.lblFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblFolder
			// 
			this.lblFolder.Location = new System.Drawing.Point(9, 80);
			this.lblFolder.Name = "lblFolder";
			this.lblFolder.Size = new System.Drawing.Size(62, 16);
			this.lblFolder.TabIndex = 33;
			this.lblFolder.Text = "場所：";
			this.lblFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtFolder
			// 
			this.txtFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFolder.Location = new System.Drawing.Point(72, 80);
			this.txtFolder.Name = "txtFolder";
			this.txtFolder.ReadOnly = true;
			this.txtFolder.Size = new System.Drawing.Size(288, 19);
			this.txtFolder.TabIndex = 32;
			this.txtFolder.Text = "";
			// 
			// FrmProcessExportUserInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(370, 135);
			this.Controls.Add(this.lblFolder);
			this.Controls.Add(this.txtFolder);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.txtFile);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.pgbInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmProcessExportUserInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ユーザー情報エクスポート";
			this.Load += new System.EventHandler(this.FrmProcessExportUserInfo_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmProcessExportUserInfo_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The form passes itself to the worker, so the thread starts only after the window exists
		/// and can take the worker's setter calls.
		/// </summary>
		private void FrmProcessExportUserInfo_Load(object sender, System.EventArgs e)
		{
			Th_ExportUserInfo thr = new Th_ExportUserInfo(this);
			ExeThd = new Thread(new ThreadStart(thr.ExportUserInfo));
			ExeThd.Start();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The thread is aborted only while the caption still matches the cancel resource
			// string. Once the worker has set the OK caption at the end of a successful export, a
			// click just closes the dialog.
			if (btnCancel.Text.Equals(Common.GetResourceString("IDS_OPTION_BTN_CANCEL")))
			{
				if( ExeThd.IsAlive ) ExeThd.Abort();
			}

			Close();
		}

		/// <summary>
		/// Closing from the title bar stops a running export as the cancel button does, so the
		/// worker does not go on with a form that is gone.
		/// </summary>
		private void FrmProcessExportUserInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if( ExeThd != null && ExeThd.IsAlive ) ExeThd.Abort();
		}

		/// <summary>
		/// val must stay within 0 to 30, the bar's Maximum, or ProgressBar throws.
		/// Th_ExportUserInfo's thread calls the setters; each sets its control on the form's own thread.
		/// </summary>
		public void setProcess( int val )
		{
			if( InvokeRequired ) { Invoke( new MethodInvoker( () => setProcess( val ) ) ); return; }
			pgbInfo.Value = val;
		}

		/// <summary>
		/// Th_ExportUserInfo reads this right after setting the bar to 5, and uses it as the base
		/// of the per-row progress.
		/// </summary>
		public int getProcess()
		{
			return pgbInfo.Value;
		}

		public void setProcInfo( string info )
		{
			if( InvokeRequired ) { Invoke( new MethodInvoker( () => setProcInfo( info ) ) ); return; }
			lblInfo.Text = info;
		}

		public void setFileName( string info )
		{
			if( InvokeRequired ) { Invoke( new MethodInvoker( () => setFileName( info ) ) ); return; }
			txtFile.Text = info;
		}

		public void setFolder( string info )
		{
			if( InvokeRequired ) { Invoke( new MethodInvoker( () => setFolder( info ) ) ); return; }
			txtFolder.Text = info;
		}

		public void setBtnText( string info )
		{
			if( InvokeRequired ) { Invoke( new MethodInvoker( () => setBtnText( info ) ) ); return; }
			btnCancel.Text = info;
		}
	}
}
