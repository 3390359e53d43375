/*
 * Shows a progress form that collects sub-manager names from the database into a checklist and
 * runs a background job for them. The ReportID constructor runs two queries and adds each distinct
 * name to the list once. It sets bShowFlag only when at least one name was added. On Load a worker
 * thread hands the checklist, the form and two reset events to LongProcess. Cancel, or closing
 * while bShowFlag is set, signals the stop event and keeps the UI responsive until the worker has
 * ended.
 */
using System.Drawing;
using System.ServiceProcess;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System;
using System.Data;

namespace TORTELIO.PrintBarrier
{
	public class FrmSetUserInfo : System.Windows.Forms.Form
	{
		private System.Threading.Thread m_WorkerThread;
		/// <summary>
		/// Both events start unsignalled and are reset on every Load; btnSendCancel_Click sets the
		/// stop event and then waits on the stopped event.
		/// </summary>
		private System.Threading.ManualResetEvent m_EventStopThread;
		private System.Threading.ManualResetEvent m_EventThreadStopped;

		public DelegateChangelabelString m_DelegateChangeString;
		public DelegateChangeCheck m_DelegateChangeCheck;
		public DelegateChangePgb m_DelegateChangePgb;
		public DelegateChangeButton m_DelegateChangeButton;

		private System.Windows.Forms.Button btnSendCancel;
		private System.Windows.Forms.Label lblSend;
		public System.Windows.Forms.Timer timProgress;
		public System.Windows.Forms.ProgressBar pgbSend;

		/// <summary>
		/// Counts the entries added to clbSub; zero means there is nothing to show.
		/// </summary>
		private int nSubManagerNum;
		private System.Windows.Forms.CheckedListBox clbSub;

		public string strSelectReportID;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Callers can read this to decide whether to show the form; FrmSetUserInfo_Closing also
		/// uses it to decide whether the worker must be stopped.
		/// </summary>
		public bool bShowFlag = false;
		/// <summary>
		/// Only the ReportID constructor creates this list, so it stays null after the
		/// parameterless constructor.
		/// </summary>
		public System.Collections.ArrayList SelSub;

		public FrmSetUserInfo()
		{
			InitializeComponent();

			this.m_DelegateChangeString  = new DelegateChangelabelString(this.chageString);
			this.m_DelegateChangeCheck = new DelegateChangeCheck(this.chageCheckBox); 
			this.m_DelegateChangePgb = new DelegateChangePgb(this.changePgb); 
			this.m_DelegateChangeButton = new DelegateChangeButton(this.changeButton); 

			this.m_EventStopThread = new System.Threading.ManualResetEvent(false);
			this.m_EventThreadStopped = new System.Threading.ManualResetEvent(false);			
		}

		public FrmSetUserInfo(string ReportID)
		{
			InitializeComponent();

			SelSub = new ArrayList();
			this.strSelectReportID = ReportID;

			this.m_DelegateChangeString  = new DelegateChangelabelString(this.chageString);
			this.m_DelegateChangeCheck = new DelegateChangeCheck(this.chageCheckBox); 
			this.m_DelegateChangePgb = new DelegateChangePgb(this.changePgb); 
			this.m_DelegateChangeButton = new DelegateChangeButton(this.changeButton); 

			this.m_EventStopThread = new System.Threading.ManualResetEvent(false);
			this.m_EventThreadStopped = new System.Threading.ManualResetEvent(false);

			string strSQL;
			// "999999" takes every name from T_SubManager instead of filtering groups by report
			// ID.
			if(ReportID=="999999")
			{
				strSQL = "select DISTINCT Name from T_SubManager ";
			}
			else
			{
				// Quotes are doubled so the ID stays inside the SQL literal; the trailing %
				// matches every ReportID with this prefix, e.g. "12" also matches "123".
				string strReportIDParam = strSelectReportID == null ? null : strSelectReportID.Replace("'", "''");
				strSQL = "select DISTINCT SubManager,SubManagerBak from T_Group where Flag_Del != '1' and ReportID LIKE '" + strReportIDParam + "%'";
			}
			DataSet dsCode = CAccessDB.Fill(strSQL);

			int i;
			int count;
			DataRow dr;
			// On a failed fill the constructor returns early, leaving the list empty and bShowFlag
			// false.
			if(dsCode!=null)
			{
				count = dsCode.Tables[0].Rows.Count;
			}
			else
				return;

			this.nSubManagerNum =0;
			for(i=0;i<count;i++)
			{
				dr = dsCode.Tables[0].Rows[i];

				string strSubManager ="";
				string strSubManagerBak ="";
				if(ReportID=="999999")
				{
					if(!dr.IsNull("Name")){
						strSubManager = dr["Name"].ToString();
					}
				}
				else
				{
					if(!dr.IsNull("SubManager")){
						strSubManager = dr["SubManager"].ToString();
					}
					if(!dr.IsNull("SubManagerBak")){
						strSubManagerBak = dr["SubManagerBak"].ToString();
					}
				}

				// Only primary names go into SelSub; backup names appear in the checklist alone.
				if(!strSubManager.Equals("") && !this.HasSubExistInSelSub(strSubManager))
					this.SelSub.Add(strSubManager);

				if(!strSubManager.Equals(""))
				{
					if(!HasSubmanagerExist(strSubManager))
					{
						clbSub.Items.Add(strSubManager);
						nSubManagerNum += 1;
					}
				}

				if(!strSubManagerBak.Equals(""))
				{
					if(!HasSubmanagerExist(strSubManagerBak))
					{
						clbSub.Items.Add(strSubManagerBak);
						nSubManagerNum += 1;
					}
				}

			}
			dsCode.Clear();
			
			// This query has no report ID filter, so names from other groups are added as well;
			// HasSubmanagerExist keeps each name once.
			strSQL = "select DISTINCT SubManager,SubManagerBak from T_Group where SubManager is NULL OR SubManager='' AND SubManagerBak is not NULL  OR (SubManager is not NULL AND SubManager<>'' AND Flag_Del<>1 AND SubManagerBak is not NULL AND SubManager<>SubManagerBak)  OR (SubManager is  not NULL AND SubManager<>'' AND Flag_Del=1 AND SubManagerBak is not NULL)";
			dsCode = CAccessDB.Fill(strSQL);

			if(dsCode==null)
				return;

			for(i=0;i<dsCode.Tables[0].Rows.Count;i++)
			{
				dr = dsCode.Tables[0].Rows[i];
				
				// DBNull converts to "" here, so null columns are skipped by the Equals("") checks
				// below.
				string strSubManager  =dr["SubManager"].ToString();
				string strSubManagerBak  =dr["SubManagerBak"].ToString();

				if(!strSubManager.Equals(""))
				{
					if(!HasSubmanagerExist(strSubManager))
					{
						clbSub.Items.Add(strSubManager);
						nSubManagerNum += 1;
					}					
				}
				if(!strSubManagerBak.Equals(""))
				{
					if(!HasSubmanagerExist(strSubManagerBak))
					{
						clbSub.Items.Add(strSubManagerBak);
						nSubManagerNum += 1;
					}					
				}

			}
			if(nSubManagerNum == 0)
			{
				this.Close();

			}
			// A form with no names is reported as not to be shown.
			if(nSubManagerNum == 0)
			{
				this.bShowFlag = false;
			}
			else
				this.bShowFlag =true;
		}

		public bool HasSubmanagerExist(string SubName)
		{
			// ArrayList.IndexOf compares with Equals, so matching is exact and case-sensitive.
			int nIndex =this.clbSub.Items.IndexOf(SubName);
			if(nIndex == -1)
			{
				return false;
			}
			
			return true;
		}

		public bool HasSubExistInSelSub(string subName)
		{
			int nIndex = this.SelSub.IndexOf(subName);

			if(nIndex == -1)
			{
				return false;
			}

			return true;
		}


		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmSetUserInfo));
			this.btnSendCancel = new System.Windows.Forms.Button();
			this.lblSend = new System.Windows.Forms.Label();
			this.pgbSend = new System.Windows.Forms.ProgressBar();
			this.timProgress = new System.Windows.Forms.Timer(this.components);
			this.clbSub = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// btnSendCancel
			// 
			this.btnSendCancel.Location = new System.Drawing.Point(272, 224);
			this.btnSendCancel.Name = "btnSendCancel";
			this.btnSendCancel.Size = new System.Drawing.Size(80, 24);
			this.btnSendCancel.TabIndex = 21;
			this.btnSendCancel.Text = "キャンセル";
			this.btnSendCancel.Click += new System.EventHandler(this.btnSendCancel_Click);
			// 
			// lblSend
			// 
			this.lblSend.Location = new System.Drawing.Point(8, 200);
			this.lblSend.Name = "lblSend";
			this.lblSend.Size = new System.Drawing.Size(336, 16);
			this.lblSend.TabIndex = 20;
			this.lblSend.Text = "ﾕｰｻﾞｰ情報転送中．．．";
			// 
			// pgbSend
			// 
			this.pgbSend.Location = new System.Drawing.Point(8, 168);
			this.pgbSend.Maximum = 10000;
			this.pgbSend.Name = "pgbSend";
			this.pgbSend.Size = new System.Drawing.Size(344, 23);
			this.pgbSend.TabIndex = 23;
			// 
			// timProgress
			// 
			this.timProgress.Enabled = true;
			this.timProgress.Tick += new System.EventHandler(this.timProgress_Tick);
			// 
			// clbSub
			// 
			this.clbSub.Location = new System.Drawing.Point(8, 16);
			this.clbSub.Name = "clbSub";
			this.clbSub.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.clbSub.Size = new System.Drawing.Size(352, 144);
			this.clbSub.TabIndex = 24;
			// 
			// FrmSetUserInfo
			// 
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(368, 253);
			this.Controls.Add(this.clbSub);
			this.Controls.Add(this.btnSendCancel);
			this.Controls.Add(this.lblSend);
			this.Controls.Add(this.pgbSend);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSetUserInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ユーザー設定更新";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmSetUserInfo_Closing);
			this.Load += new System.EventHandler(this.FrmSetUserInfo_Load);
			this.ResumeLayout(false);

		}
		#endregion

#region Delegate targets
		/// <summary>
		/// These methods touch controls directly and must run on the UI thread; other threads
		/// should call them through the matching public delegate fields.
		/// </summary>
		private void chageString(string strText)
		{

			this.lblSend.Text = strText;
		}

		private void chageCheckBox(int itemIndex, CheckState ckState)
		{
			this.clbSub.SetItemCheckState(itemIndex, ckState);
		}

		private void changePgb(int nValue)
		{
			// The value must stay between 0 and Maximum (10000), or ProgressBar throws.
			this.pgbSend.Value = nValue;
		}

		private void changeButton()
		{
			this.btnSendCancel.Text = "OK";
		}

#endregion

#region Event handlers

		private void btnSendCancel_Click(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			
			btnSendCancel.Enabled = false;
			pgbSend.Enabled = false;

			if (m_WorkerThread != null && m_WorkerThread.IsAlive)
			{
				// If wait for event used "EventWaitHandle.Set()"
				m_EventStopThread.Set();
				while (m_WorkerThread.IsAlive)
				{
					// Waits up to one second per pass; DoEvents lets the UI thread keep handling
					// messages, such as calls marshalled from the worker, while it waits.
					if(System.Threading.WaitHandle.WaitAll(new System.Threading.ManualResetEvent[]{m_EventThreadStopped},1000,true))
						break;
					Application.DoEvents();
				}

			}

			// Cleared before Close so that FrmSetUserInfo_Closing does not run this handler a
			// second time.
			this.bShowFlag = false;
			this.Close();

		}

		private void FrmSetUserInfo_Load(object sender, System.EventArgs e)
		{
			m_EventStopThread.Reset();
			m_EventThreadStopped.Reset();
			// A new thread is created on every Load, after both events are reset.
			m_WorkerThread = new System.Threading.Thread(new System.Threading.ThreadStart(WorkerThreadFunction));
			m_WorkerThread.Start();

			this.timProgress.Enabled = true;
		}
		private void timProgress_Tick(object sender, System.EventArgs e)
		{
			// The bar moves by one per tick, whatever the worker is doing. With the default 100 ms
			// interval it needs about 1000 seconds to reach 10000.
			if(this.pgbSend.Value<this.pgbSend.Maximum)
				this.pgbSend.Value += 1;
			else
				this.timProgress.Enabled =false;
		}
#endregion

		// Worker Thread func.
		private void WorkerThreadFunction()
		{
			LongProcess _process = new LongProcess(this.clbSub,this.m_EventStopThread, this.m_EventThreadStopped,this);
			_process.Run();
		}
#region Closing

		/// <summary>
		/// Closing from the title bar while bShowFlag is set takes the same stop-and-wait path as
		/// the button.
		/// </summary>
		private void FrmSetUserInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.bShowFlag)
				this.btnSendCancel_Click(sender,e);
		}

#endregion
	}
}
