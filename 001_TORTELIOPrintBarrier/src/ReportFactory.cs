/*
 * Builds one of several Crystal report types on a worker thread while a modal progress dialog
 * runs, then hands the finished report to a viewer, exports it or mails a PDF. CreateReport picks
 * a ReportManager from ReportRule.untRuleType, subscribes OnCreateStatusChg to its status
 * callback, starts the worker and blocks in ShowDialog. Each status call is carried onto the
 * dialog's thread and advances the bar. At step zero it closes the dialog and sends
 * WM_PBC_REPORTCREATED to the main window. ShowReport, CloseReport and the exports all read
 * m_ReportMan, so CreateReport must run first.
 */
using System;
using System.Threading;
using System.Web.Mail;

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using CrystalDecisions.Windows.Forms;

using TORTELIO.PrintBarrier;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
    public class ReportFactory
    {
        /// <summary>
        /// Custom window message sent to m_hMainFrmWnd after the last step completes.
        /// </summary>
        private const int WM_PBC_REPORTCREATED = 0x0659;
        private Thread m_threadCreatReport = null;
        private FrmReportCrtProcess process = null;
        private int m_hMainFrmWnd = 0; 
        private ReportManager m_ReportMan = null;
        /// <summary>
        /// Manual-reset, so once cancel sets it every later status check sees the stop; nothing in
        /// this class resets it.
        /// </summary>
        private ManualResetEvent m_EventStop = new ManualResetEvent(false);
        /// <summary>
        /// Bar maximum, twice the nStep of the first status call; zero means it is not yet known,
        /// and it is set only once per instance.
        /// </summary>
        private int m_nMaxStep = 0;

        public ReportFactory()
        {
        }

        /// <summary>
        /// Wired to the dialog's CancelCreate event; it only raises the flag, which the next
        /// OnCreateStatusChg call reads.
        /// </summary>
        private void CancelCreate()
        {
            this.m_EventStop.Set();
        }

        /// <summary>
        /// The bar value is the maximum minus twice nStep, so it fills as nStep falls: a first call
        /// with nStep 5 sets the maximum to 10 and the bar to 0, nStep 3 gives 4, and nStep 0 gives
        /// 10 and finishes. Returns true when the dialog was cancelled or the step failed.
        /// </summary>
        private bool OnCreateStatusChg(int nStep, bool bSuccess)
        {
            // The dialog's bar is painted on the dialog's own thread, so it is set there (set from
            // the worker, Mono's paint of the bar races with it and can fail).
            if (this.process.InvokeRequired)
                return (bool)this.process.Invoke(new DelegateOnCreateStatusChg(this.OnCreateStatusChg), new object[] { nStep, bSuccess });
            // A zero timeout polls the cancel flag without blocking.
            bool bStop = this.m_EventStop.WaitOne(0, true) || !bSuccess;
            if (this.m_nMaxStep == 0)
            {
                this.m_nMaxStep = nStep * 2;
                this.process.pgbCreate.Maximum = this.m_nMaxStep;
            }
            if (!bStop)
            {
                this.process.SetProcessStep(this.m_nMaxStep - nStep * 2);
                if (nStep == 0)
                {
                    // Finished: closing the dialog lets ShowDialog in CreateReport return, then
                    // the main window is told through SendMessage.
                    this.process.SetStopped();
                    this.process.Close();
                    WinAPI.SendMessage(this.m_hMainFrmWnd, WM_PBC_REPORTCREATED, 0, 0);
                }
            }
            else
            {
                // Cancel or failure: the partly built report is closed. Only a failure closes the
                // dialog from here; a cancel leaves it open.
                if (this.m_ReportMan.m_crReport != null)
                {
                    this.m_ReportMan.m_crReport.Close();
                }
                this.process.SetStopped();
                if (!bSuccess) this.process.Close();
            }

            return bStop;
        }

        /// <summary>
        /// Blocks until the progress dialog closes; pfnReportCreated is only stored in the event
        /// field.
        /// </summary>
        public void CreateReport(DelegateReportCreated pfnReportCreated, int hWnd)
        {
            try
            {
                this.m_pfnReportCreated = pfnReportCreated;
                this.m_hMainFrmWnd = hWnd;
                this.process = new FrmReportCrtProcess();
                this.process.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                this.process.CancelCreate += new DelegateCancelCreate(this.CancelCreate);
                // Rule types 1 to 11 each map to a report class. Any other value leaves
                // m_ReportMan null, so the next line throws before the dialog is shown and the
                // catch below passes that on to the caller.
                switch (ReportRule.untRuleType)
                {
                    case 1:
                    case 2:
                    case 3:
                        this.m_ReportMan = new PagesDateReport();
                        break;
                    case 4:
                        this.m_ReportMan = new CostReport();
                        break;
                    case 5:
                        this.m_ReportMan = new PagesTypeReport();
                        break;
                    case 6:
                    case 7:
                        this.m_ReportMan = new BeyondPagesReport();
                        break;
                    case 8:
                        this.m_ReportMan = new PagesRealReport();
                        break;
                    case 9:
                    case 10:
                    case 11:
                        this.m_ReportMan = new PagesRealDateReport();
                        break;
                }
                // Subscribed before the thread starts so the first status call is not missed.
                this.m_ReportMan.m_pfnCreateStatusChg += new DelegateOnCreateStatusChg(OnCreateStatusChg);
                // A new Thread is a foreground thread by default, so it keeps the process alive
                // until CreateReportThread returns.
                this.m_threadCreatReport = new Thread(new ThreadStart(this.m_ReportMan.CreateReportThread));
                this.m_threadCreatReport.Start();
                // Modal: returns once the dialog is closed, for example by OnCreateStatusChg on
                // completion or failure.
                this.process.ShowDialog();

            }
            catch (Exception e)
            {
                // The original exception is rethrown unchanged to the caller.
                string strErr = e.ToString();
                throw;
            }


        }

        /// <summary>
        /// Binds the built report to the viewer; if that throws, the report manager is closed and
        /// the error is not passed on.
        /// </summary>
        public void ShowReport(ref CrystalReportViewer viwer)
        {
            try
            {
                //添加报表
                viwer.ReportSource = this.m_ReportMan.m_crReport;
            }
            catch (Exception e)
            {
                this.m_ReportMan.Close();
                string strErr = e.ToString();
            }
        }

        /// <summary>
        /// Needs a prior CreateReport, since m_ReportMan is only assigned there.
        /// </summary>
        public void CloseReport()
        {
            this.m_ReportMan.Close();
        }

        public event DelegateReportCreated m_pfnReportCreated;

        /// <summary>
        /// Writes the built report as a PDF to the file at fileName, setting format and destination
        /// on the report's ExportOptions before calling Export.
        /// </summary>
        public void ExportToDisk(String fileName)
        {
            ExportOptions myExportOptions = new ExportOptions();
            DiskFileDestinationOptions myDiskOpts = new DiskFileDestinationOptions();
            myExportOptions = m_ReportMan.m_crReport.ExportOptions;
            myExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
            myExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.DiskFile;
            myDiskOpts.DiskFileName = fileName;
            myExportOptions.DestinationOptions = myDiskOpts;
            //exports the report to disk
            m_ReportMan.m_crReport.Export();
        }

        /// <summary>
        /// Same steps as ExportToDisk, but with the MicrosoftMail destination and fixed recipient,
        /// subject, message and login settings.
        /// </summary>
        public void ExportToMail()
        {
            
            ExportOptions myExportOptions = new ExportOptions();
            MicrosoftMailDestinationOptions myMailOpts = new MicrosoftMailDestinationOptions();
            myExportOptions = m_ReportMan.m_crReport.ExportOptions;
            myExportOptions.ExportFormatType = CrystalDecisions.Shared.ExportFormatType.PortableDocFormat;
            myExportOptions.ExportDestinationType = CrystalDecisions.Shared.ExportDestinationType.MicrosoftMail;
            myMailOpts.MailToList = "recipient@mail.example";
            myMailOpts.MailSubject = "Report";
            myMailOpts.MailMessage = "Generated using Crystal Reports";
            myMailOpts.UserName = "sender";
            myMailOpts.Password = "<password>";
            myExportOptions.DestinationOptions = myMailOpts;
            //exports the report by mail
            m_ReportMan.m_crReport.Export();
            
        }

        /// <summary>
        /// Sends a fixed text message through SmtpMail with no attachment; every failure is written
        /// to the console and none reaches the caller.
        /// </summary>
        public void SendByMail()
        {
            try
            {
                try
                {
                    System.Web.Mail.MailMessage mail = new System.Web.Mail.MailMessage();
                    mail.To = "recipient@mail.example";
                    mail.From = "sender@mail.example";
                    mail.Subject = "Report";
                    mail.Body = "Generated using Crystal Reports";

                    try
                    {
                        System.Web.Mail.SmtpMail.SmtpServer = "smtp.mail.example";
                        System.Web.Mail.SmtpMail.Send("recipient@mail.example", "sender@mail.example", "Report", "Generated using Crystal Reports");
                    }
                    catch (System.Web.HttpException ex)
                    {
                        Console.WriteLine("{0}", ex.Message);
                        Console.WriteLine("Here is the full error message output");
                        Console.Write("{0}", ex.ToString());
                    }
                }
                catch (IndexOutOfRangeException)
                {
                    Console.WriteLine("Usage SendMail.exe <to> <from> <subject> <body>");
                    Console.WriteLine("<to> the addresses of the email recipients");
                    Console.WriteLine("<from> your email address");
                    Console.WriteLine("<subject> subject of your email");
                    Console.WriteLine("<body> the text of the email");
                    Console.WriteLine("Example:");
                    Console.WriteLine("SendMail.exe SomeOne@Contoso.com;SomeOther@Contoso.com Me@contoso.com Hi hello");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unknown Exception occurred {0}", ex.Message);
                Console.WriteLine("Here is the Full Message output");
                Console.WriteLine("{0}", ex.ToString());
            }
        }

        //以下内容用以实现将pdf发送邮寄
        public void SendByMail(string strPdfPath,string strPdfName,string strFrom,string strFPwd,string strMTo,string strSmtp)
        {
            // Attaches the file strPdfPath + strPdfName in Base64 and uses the name as subject and
            // body. The two strings are joined with nothing between them, so strPdfPath needs its
            // trailing separator, e.g. "C:\out\" plus "r.pdf".
            try
            {
                MailMessage m		= new MailMessage();
                m.From				= strFrom;
                m.To				= strMTo;
                m.Subject			= strPdfName;
                m.Priority			= MailPriority.Low;
                m.BodyFormat		= MailFormat.Text;
                m.Body				= strPdfName;
                MailAttachment att	= new MailAttachment(strPdfPath + strPdfName,MailEncoding.Base64);
                m.Attachments.Add(att);

                // These CDO configuration fields turn on SMTP authentication, with strFrom as user
                // name and strFPwd as password.
                m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/smtpauthenticate","1");
                m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendusername",strFrom);
                m.Fields.Add("http://schemas.microsoft.com/cdo/configuration/sendpassword",strFPwd);

                try
                {

                    SmtpMail.SmtpServer	= strSmtp;
                    SmtpMail.Send(m);

                }
                catch(System.Web.HttpException e)
                {
                    Console.WriteLine("{0}",e.Message);
                    Console.WriteLine("Here is the full error message output");
                    Console.Write("{0}",e.ToString());
                    // The outer catch(Exception) below also catches this rethrow, so the error is
                    // printed twice before it reaches the caller.
                    throw;
                }
            }
            catch(System.IndexOutOfRangeException)
            {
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
