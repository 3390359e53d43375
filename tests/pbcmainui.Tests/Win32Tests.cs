using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using TORTELIO.PrintBarrier.comm;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>
	/// The Windows DLLs under Mono (user32, icmp stand-ins) and the program's PrintList.Dll (printer
	/// list, pipe to the server stand-in). The sub-manager port and COMPRESS: UsersTests.
	/// </summary>
	public class Win32Tests
	{
		static readonly string Server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "stubs", "server");

		class MsgForm : Form
		{
			public int UiThread;
			protected override void WndProc(ref Message m)
			{
				if (m.Msg == 0x659)
					UiThread = Thread.CurrentThread.ManagedThreadId;
				base.WndProc(ref m);
			}
		}

		[Fact]
		public void SendMessage_FromWorker_ReachesWndProcOnUiThread_AndCloses()
		{
			MsgForm form = new MsgForm();
			// As ReportFactory (0x659) and Th_ExportUserInfo (WM_CLOSE) do from their threads.
			form.Shown += (s, e) => new Thread(() =>
			{
				WinAPI.SendMessage(form.Handle.ToInt32(), 0x659, 0, 0);
				WinAPI.SendMessage(form.Handle.ToInt32(), WinAPI.WM_CLOSE, 0, 0);
			}).Start();
			System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer { Interval = 10000 };
			guard.Tick += (s, e) => form.Dispose();
			guard.Start();
			Application.Run(form);
			guard.Dispose();
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, form.UiThread);
		}

		[Fact]
		public void Ping_AnswersFromLoopbackOnly()
		{
			Assert.True(CPing.PingByIPAddress("127.0.0.1"));
			Assert.False(CPing.PingByIPAddress("198.51.100.1"));
		}

		[Fact]
		public void PrinterInfoFile_WrittenAsAtStart_UnknownDriverHasNoPapers()
		{
			// FrmMain writes it beside the exe; FrmLimitSet falls back to its own sizes on false.
			string list = Application.StartupPath + "\\Win32Tests.lst";
			Assert.Equal(1, WinAPI.CreatePrinterInfoFile(list));
			Assert.True(File.Exists(list));
			Assert.False(WinAPI.GetPaperList2(list, "no such driver", new byte[2048]));
			File.Delete(list);
		}

		static void Run(string script)
		{
			using (Process p = Process.Start(new ProcessStartInfo("/bin/sh", Path.Combine(Server, script)) { UseShellExecute = false }))
				p.WaitForExit();
		}

		[Fact]
		public void PipeComm_TrueOnlyWhileServerRuns()
		{
			Run("stop.sh");
			try
			{
				Assert.False(Common.PipeComm(WinAPI.DIVISION_COLLECTLOG));
			}
			finally
			{
				Run("start.sh");
			}
			Assert.True(Common.PipeComm(WinAPI.DIVISION_COLLECTLOG));
		}
	}
}
