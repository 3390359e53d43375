/*
 * Runs the user-information fetch for a list of domains on a worker thread and shows its progress.
 * CGetUserInfoClass reports results, status text, per-domain check states and completion through
 * delegates that marshal back to the UI thread. The worker drives a hidden progress bar, and a
 * timer copies its maximum and value to the visible one. Until the end notification sets bEnd,
 * Cancel and closing the window only request cancellation; after that, the button reads OK and
 * closes the form.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ユーザー情報取得。指定されたドメインサーバからユーザー情報を取得し(CGetUserInfoClass)、
	/// ドメインごとの結果を呼び出し元のグリッドに返す。
	/// </summary>
	public class FrmGetUserInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckedListBox clbDomain;
		private System.Windows.Forms.ProgressBar pgbGetUserInfo;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TreeView tvwTemp;
		private System.Windows.Forms.ProgressBar pgbProcess;//取得処理が進める進捗(画面に置かない)
		private System.Windows.Forms.Timer timProgress;
		private System.ComponentModel.IContainer components = null;

		private System.Collections.ArrayList aDomain;//取得対象のドメイン(CDomainInfo)
		private VoidStringStringDelegate SetResultToGrid;//取得状況をグリッドに設定
		private CGetUserInfoClass getUserInfo;
		private System.Threading.Thread thrGetUserInfo;
		private bool bEnd = false;//取得処理が終了したか

		public FrmGetUserInfo(ref System.Collections.ArrayList _aDomain, VoidStringStringDelegate _SetResult)
		{
			InitializeComponent();

			this.aDomain = _aDomain;
			this.SetResultToGrid = _SetResult;
			// Items are added in list order, so checked-list item i corresponds to aDomain[i].
			foreach(CDomainInfo domain in this.aDomain)
			{
				this.clbDomain.Items.Add(domain.AD);
			}
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.clbDomain = new System.Windows.Forms.CheckedListBox();
			this.pgbGetUserInfo = new System.Windows.Forms.ProgressBar();
			this.lblResult = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tvwTemp = new System.Windows.Forms.TreeView();
			this.pgbProcess = new System.Windows.Forms.ProgressBar();
			this.timProgress = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// clbDomain
			// 
			this.clbDomain.Location = new System.Drawing.Point(8, 16);
			this.clbDomain.Name = "clbDomain";
			this.clbDomain.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.clbDomain.Size = new System.Drawing.Size(352, 144);
			this.clbDomain.TabIndex = 0;
			// 
			// pgbGetUserInfo
			// 
			this.pgbGetUserInfo.Location = new System.Drawing.Point(8, 168);
			this.pgbGetUserInfo.Maximum = 10000;
			this.pgbGetUserInfo.Name = "pgbGetUserInfo";
			this.pgbGetUserInfo.Size = new System.Drawing.Size(352, 23);
			this.pgbGetUserInfo.Step = 1;
			this.pgbGetUserInfo.TabIndex = 1;
			// 
			// lblResult
			// 
			this.lblResult.Location = new System.Drawing.Point(8, 200);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(352, 16);
			this.lblResult.TabIndex = 2;
			this.lblResult.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(280, 224);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// tvwTemp
			// 
			this.tvwTemp.Name = "tvwTemp";
			this.tvwTemp.Visible = false;
			// 
			// pgbProcess
			// 
			this.pgbProcess.Maximum = 10000;
			this.pgbProcess.Name = "pgbProcess";
			this.pgbProcess.Step = 1;
			// 
			// timProgress
			// 
			this.timProgress.Tick += new System.EventHandler(this.timProgress_Tick);
			// 
			// FrmGetUserInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(368, 253);
			this.Controls.Add(this.clbDomain);
			this.Controls.Add(this.pgbGetUserInfo);
			this.Controls.Add(this.lblResult);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmGetUserInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ユーザー情報取得";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmGetUserInfo_Closing);
			this.Load += new System.EventHandler(this.FrmGetUserInfo_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmGetUserInfo_Load(object sender, System.EventArgs e)
		{
			// 取得処理はワーカースレッドから進捗バーを直接操作するため、画面に置かない進捗バーを渡し、
			// その値をタイマーで画面の進捗バーに写す
			this.getUserInfo = new CGetUserInfoClass(ref this.tvwTemp, ref this.pgbProcess,
				new VoidStringStringDelegate(this.SetResult),
				new VoidStringDelegate(this.SetLabel),
				new VoidIntBoolDelegate(this.SetCheckedListBox),
				ref this.aDomain,
				new VoidNonParameterDelegate(this.NotifyEndProcess),
				this);
			// 取得中もキャンセルできるよう、取得処理はワーカースレッドで実行する
			this.thrGetUserInfo = new System.Threading.Thread(new System.Threading.ThreadStart(this.getUserInfo.Run));
			this.thrGetUserInfo.Start();
			this.timProgress.Enabled = true;
		}

		private void timProgress_Tick(object sender, System.EventArgs e)
		{
			int nMaximum = this.pgbProcess.Maximum;
			int nValue = this.pgbProcess.Value;
			// Maximum is copied before Value so the value is checked against the new range; Min
			// keeps it in range if the worker changes the hidden bar between the two reads.
			this.pgbGetUserInfo.Maximum = nMaximum;
			this.pgbGetUserInfo.Value = Math.Min(nValue, nMaximum);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(this.bEnd)
			{
				// bEnd is already true here, so the Closing handler lets this close through.
				this.Close();
				return;
			}
			// Stays disabled until NotifyEndProcess re-enables it, so cancellation is requested
			// only once.
			this.btnCancel.Enabled = false;
			this.getUserInfo.CancelProcess();
		}

		private void FrmGetUserInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// 取得中は閉じずに、キャンセルして終了を待つ
			if(!this.bEnd)
			{
				// A window close during the fetch is refused, so the user must close again after
				// NotifyEndProcess sets bEnd.
				e.Cancel = true;
				this.btnCancel.Enabled = false;
				this.getUserInfo.CancelProcess();
			}
		}

		#region CGetUserInfoClassからの通知(ワーカースレッドから呼ばれる)
		private void SetResult(string strDomain, string strResult)
		{
			// Invoke blocks the worker until the caller's grid update has finished on the UI
			// thread.
			this.Invoke(this.SetResultToGrid, new object[]{strDomain, strResult});
		}

		private void SetLabel(string strText)
		{
			if(this.InvokeRequired)
			{
				// When called from the worker, the method re-enters itself through Invoke, so the
				// label is only touched on the UI thread.
				this.Invoke(new VoidStringDelegate(this.SetLabel), new object[]{strText});
				return;
			}
			this.lblResult.Text = strText;
		}

		private void SetCheckedListBox(int nIndex, CheckState state)
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new VoidIntBoolDelegate(this.SetCheckedListBox), new object[]{nIndex, state});
				return;
			}
			this.clbDomain.SetItemCheckState(nIndex, state);
		}

		private void NotifyEndProcess()
		{
			if(this.InvokeRequired)
			{
				this.Invoke(new VoidNonParameterDelegate(this.NotifyEndProcess));
				return;
			}
			this.bEnd = true;
			this.timProgress.Enabled = false;
			// The timer is stopped and one last copy is made, so the visible bar shows the final
			// value rather than the one from the last tick.
			this.timProgress_Tick(this, EventArgs.Empty);
			this.btnCancel.Text = "OK";
			this.btnCancel.Enabled = true;
		}
		#endregion
	}
}
