/*
 * Runs one report build for the main window and then shows, exports or mails the result.
 * CreateReport picks a ReportManager subclass from the shared rule type, starts its
 * CreateReportThread on a worker thread, and shows a progress form modally until the build ends.
 * The worker reports each remaining step count through OnCreateStatusChg, which runs on the form's
 * thread and moves the progress bar. On step 0 it closes the form and sends WM_PBC_REPORTCREATED
 * to the stored main window handle. A cancel from the form sets m_EventStop, and the next status
 * call turns that into a stop answer. ShowReport, CloseReport and the export methods use
 * m_ReportMan, so CreateReport must have run first.
 */
using System;
using System.Timers;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Data.Odbc;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

using System.Web.Mail;
namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ReportFactory 的摘要说明。
	/// </summary>
	public class ReportFactory
	{
		public ReportFactory()
		{
		}

		//进度条消息处理句柄
		const int WM_PBC_REPORTCREATED = 1625;

		//报表创建线程
		private Thread m_threadCreatReport = null;
		//程序执行状态窗口
		private FrmReportCrtProcess process=null;
		//MF的窗口句柄
		private System.Int32 m_hMainFrmWnd=0;
		//报表管理器
		private ReportManager m_ReportMan=null;
		//是否停止创建报表
		private ManualResetEvent m_EventStop = new ManualResetEvent(false);
		//最大的步骤数
		private int m_nMaxStep = 0;
		//取消创建报表
		private void CancelCreate()
		{
			// Only signals the event. The worker sees it at its next status call, when
			// OnCreateStatusChg polls m_EventStop.
			m_EventStop.Set();
		}

		/// <summary>
		/// 当报表创建结束的时候产生的事件
		/// </summary>
		public event DelegateReportCreated m_pfnReportCreated;

		/// <summary>
		/// Returns true to tell the worker thread to stop. Calls from the worker are re-run on the
		/// form's thread through Invoke, which blocks the worker until the result comes back.
		/// </summary>
		private bool OnCreateStatusChg(int nStep,bool bSuccess)
		{
			if( process.InvokeRequired )
				return (bool)process.Invoke(new DelegateOnCreateStatusChg(OnCreateStatusChg),new object[]{nStep,bSuccess});
			// A zero timeout polls the cancel event without blocking.
			bool bStop = m_EventStop.WaitOne(0,true);			

			bStop = bStop||!bSuccess;

			//设置进度条的最大值	
			if( m_nMaxStep == 0 )
			{
				// Doubles the first count so the bar has two units per step. With 6 the maximum is
				// 12, and counts 4, 3, 2, 1 and 0 place the bar at 4, 6, 8, 10 and 12.
				m_nMaxStep = nStep*2;
				process.pgbCreate.Maximum = m_nMaxStep;	
			}

			//如果没有停止，则设置进度条
			if( !bStop )
			{				
				
				// Counts fall toward 0, so subtracting from the maximum makes the bar grow.
				process.SetProcessStep(m_nMaxStep-(nStep*2));

				//如果创建报表成功
				if( nStep == 0 )
				{
					process.SetStopped();
					process.Close();
					// 通知创建报表结束				
					WinAPI.SendMessage(m_hMainFrmWnd,(System.Int32)WM_PBC_REPORTCREATED,0,0);
				}
			}
			else //否则停止报表创建
			{
				//取消创建
				if( m_ReportMan.m_crReport != null )
				{
					// Cancel and failure both end here, so the half-built report is closed before
					// the form is told to stop.
					m_ReportMan.m_crReport.Close();
				}

				//通知创建报表线程停止
				process.SetStopped();

				// Only a failure closes the form from here. After a cancel the form is left open
				// and only marked stopped.
				if( !bSuccess )
				{
					process.Close();
				}
			}

			// The worker returns as soon as this is true.
			return bStop;
		}

		/// <summary>
		/// 生成报表
		/// </summary>
		/// <param name="pfnReportCreated"></param>
		/// <param name="hWnd"></param>
		public void CreateReport(DelegateReportCreated pfnReportCreated,int hWnd)
		{
			try
			{
				m_pfnReportCreated = pfnReportCreated;
				m_hMainFrmWnd = hWnd;

				//创建并显示步骤窗体，捕获到cancel事件
				process = new FrmReportCrtProcess();
				// The form is placed far off-screen at 3000,3000.
				process.StartPosition = FormStartPosition.Manual;
				process.Location	  = new System.Drawing.Point(3000,3000);
				
				process.CancelCreate += new DelegateCancelCreate(CancelCreate);

				// Rule types 1 to 3 share the pages-by-date report, and 6 and 7 share the
				// over-limit report. Any other value leaves m_ReportMan null, and the next line
				// then throws; the catch below passes that on to the caller.
				switch(ReportRule.untRuleType)
				{
					case 1:
					case 2:
					case 3:
						m_ReportMan = new PagesDateReport();
						break;
					case 4:
						m_ReportMan = new CostReport();
						break;
					case 5:
						m_ReportMan = new PagesTypeReport();
						break;
					case 6:
						m_ReportMan = new BeyondPagesReport();
						break;
					case 7:
						m_ReportMan = new BeyondPagesReport();
						break;
				}
				m_ReportMan.m_pfnCreateStatusChg += new DelegateOnCreateStatusChg(OnCreateStatusChg);

				// Reading Handle creates the form's window handle before the worker starts, so the
				// worker's Invoke calls have a window to marshal to even before ShowDialog runs.
				IntPtr hProcessWnd = process.Handle;
				m_threadCreatReport = new Thread(new ThreadStart(m_ReportMan.CreateReportThread));
				m_threadCreatReport.Start();
				
				// Blocks here until the form closes, either on success or failure or by the form
				// itself.
				process.ShowDialog();
				
			}
			catch(Exception e)
			{
				e.ToString();
				// Rethrows with the original stack, so a bad rule type or thread start failure
				// reaches the caller.
				throw;
			}
		}

		/// <summary>
		/// 显示报表
		/// </summary>
		/// <param name="viwer"></param>
		public void ShowReport(ref CrystalReportViewer viwer)
		{
			try
			{
				// The viewer gets the report object itself. If assignment throws, the report
				// manager is closed and the exception is swallowed.
				viwer.ReportSource = m_ReportMan.m_crReport;
			}
			catch(Exception e)
			{
				m_ReportMan.Close();
				e.ToString();
			}
		}

		/// <summary>
		/// 关闭报表，释放资源
		/// </summary>
		public void CloseReport()
		{
			m_ReportMan.Close();
		}

		/// <summary>
		/// 文件下载功能
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportToDisk(string fileName)
		{
			ExportOptions CrExportOptions = new ExportOptions();
			DiskFileDestinationOptions CrDiskFileDestinationOptions = new DiskFileDestinationOptions();
			// The new ExportOptions is replaced by the report's own options, so the settings below
			// change the report's export settings directly.
			CrExportOptions = m_ReportMan.m_crReport.ExportOptions;
			CrExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
			CrExportOptions.ExportDestinationType = ExportDestinationType.DiskFile;
			CrDiskFileDestinationOptions.DiskFileName = fileName;
			CrExportOptions.DestinationOptions = CrDiskFileDestinationOptions;
			// Writes the report as a PDF to fileName.
			m_ReportMan.m_crReport.Export();

		}

		/// <summary>
		/// 传真功能
		/// </summary>
		public void ExportToMail()
		{
			ExportOptions CrExportOptions = new ExportOptions();
			MicrosoftMailDestinationOptions CrMicrosoftMailDestinationOptions = new MicrosoftMailDestinationOptions();
			// As in ExportToDisk, this edits the report's own export options, then sends the PDF
			// through a mail destination with a fixed recipient and subject.
			CrExportOptions = m_ReportMan.m_crReport.ExportOptions;
			CrExportOptions.ExportFormatType = ExportFormatType.PortableDocFormat;
			CrExportOptions.ExportDestinationType = ExportDestinationType.MicrosoftMail;
			CrMicrosoftMailDestinationOptions.MailToList = "reports@mail.example";
			CrMicrosoftMailDestinationOptions.MailSubject = "Report1";
			CrMicrosoftMailDestinationOptions.UserName = "";
			CrMicrosoftMailDestinationOptions.Password = "";

			CrExportOptions.DestinationOptions = CrMicrosoftMailDestinationOptions;
			m_ReportMan.m_crReport.Export();
		}

		//以下内容用以实现将pdf发送邮寄
		public void SendByMail(string strPdfPath,string strPdfName,string strFrom,string strFPwd,string strMTo,string strSmtp)
		{
			try
			{
				MailMessage m		= new MailMessage();
				m.From				= strFrom;
				m.To				= strMTo;
				m.Subject			= strPdfName;
				m.Priority			= MailPriority.Low;
				m.BodyFormat		= MailFormat.Text;
				m.Body				= strPdfName;
				// Path and name are joined with no separator, so strPdfPath must end with one: a
				// folder path ending in a backslash plus a file name such as r.pdf.
				MailAttachment att	= new MailAttachment(strPdfPath + strPdfName,MailEncoding.Base64);
				m.Attachments.Add(att);

				// These configuration fields turn on SMTP authentication and use the sender
				// address as the login name with strFPwd as the password.
				m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1");
				m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername",strFrom);
				m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword",strFPwd);

				try
				{

					// SmtpServer is a static setting, so it also applies to any later
					// SmtpMail.Send.
					SmtpMail.SmtpServer	= strSmtp;
					SmtpMail.Send(m);

				}
				catch(System.Web.HttpException e)
				{
					Console.WriteLine("{0}",e.Message);
					Console.WriteLine("Here is the full error message output");
					Console.Write("{0}",e.ToString());
					// The rethrown HttpException leaves this inner block and is caught again by
					// the outer catch(Exception), so it is logged twice before it reaches the
					// caller.
					throw;
				}
			}
			catch(System.IndexOutOfRangeException)
			{
				// An IndexOutOfRangeException only prints usage text and is not rethrown.
				Console.WriteLine("Usage SendMail.exe <to> <from> <subject> <body>");
				Console.WriteLine("<to> the addresses of the email recipients");
				Console.WriteLine("<from> your email address");
				Console.WriteLine("<subject> subject of your email");
				Console.WriteLine("<body> the text of the email");
				Console.WriteLine("Example:");
				Console.WriteLine("SendMail.exe SomeOne@Contoso.com;SomeOther@Contoso.com Me@contoso.com Hi hello");
			}
			catch(Exception e)
			{
				Console.WriteLine("Unknown Exception occurred {0}",e.Message);
				Console.WriteLine("Here is the Full Message output");
				Console.WriteLine("{0}",e.ToString());
				throw;
			}
		}

	}
}
