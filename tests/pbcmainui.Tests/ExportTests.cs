using System;
using System.IO;
using System.Linq;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>Export.PdfMailMultiSend as the server's scheduler calls it; mail goes to the SMTP stand-in (stubs/smtp).</summary>
	[Collection("db")]
	public class ExportTests
	{
		/// <summary>
		/// When PBC_SMTP_DIR is unset, mails are read from /tmp/pbc-smtp/mail.
		/// </summary>
		static readonly string MailDir = Path.Combine(Environment.GetEnvironmentVariable("PBC_SMTP_DIR") ?? "/tmp/pbc-smtp", "mail");

		static string[] Mails(string address)
		{
			// Picks files ending in "_" + address + ".eml" so each recipient's mail is counted
			// apart. Directory.GetFiles throws if the folder does not exist.
			return Directory.GetFiles(MailDir, "*_" + address + ".eml").Select(File.ReadAllText).ToArray();
		}

		[Fact]
		public void PdfMailMultiSend_WritesReportAndMailsItToEachAddress()
		{
			ReportsTests.Seed();
			// Both rule rows are deleted first so a rerun inserts exactly one 'RptMail' rule.
			TestDb.Exec("DELETE FROM T_ReportRule WHERE Name = 'RptMail'");
			TestDb.Exec("DELETE FROM T_ReportRuleOther WHERE Name = 'RptMail'");
			TestDb.Exec("INSERT INTO T_ReportRule (Name, ObjectType, TermType, GraphType, RuleType, BeginDate, EndDate) VALUES ('RptMail', 4, 6, 1, 4, '2019/10/01', '2019/11/30')");
			TestDb.Exec("INSERT INTO T_ReportRuleOther (Name, BelongObject, Data) VALUES ('RptMail', '7002', 'RptU1')");
			// The trailing separator is needed because the expected file path is built by plain
			// concatenation, as in dir + "RptMail_...pdf".
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(dir);
			// A random tag makes both addresses new on each run, so Assert.Single is not upset by
			// mail left from earlier runs.
			string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
			string a = "a" + tag + "@example.test", b = "b" + tag + "@example.test";

			new PdfExport().PdfMailMultiSend(dir, "20191201093000", "RptMail", "admin@example.test", "pw", a + ";" + b, "127.0.0.1");

			// The file name is the rule name, "_", then the timestamp argument as passed.
			string file = dir + "RptMail_20191201093000.pdf";
			Assert.Contains(File.ReadAllLines(file), l => l.StartsWith("RptU1\t220"));
			string attached = Convert.ToBase64String(File.ReadAllBytes(file));
			foreach (string to in new[] { a, b })
			{
				string mail = Assert.Single(Mails(to));
				Assert.Contains("Subject: RptMail_20191201093000.pdf", mail);
				Assert.Contains("filename=\"RptMail_20191201093000.pdf\"", mail);
				// Line breaks are stripped because base64 bodies in mail are wrapped over several
				// lines; after stripping, the whole file's base64 must appear in one piece.
				Assert.Contains(attached, mail.Replace("\r\n", "").Replace("\n", ""));
			}

			// an unknown rule builds no report: the export fails and nothing is mailed
			Assert.ThrowsAny<Exception>(() => new PdfExport().PdfMailMultiSend(dir, "20191201093000", "RptNoSuchRule", "admin@example.test", "pw", a, "127.0.0.1"));
			Assert.False(File.Exists(dir + "RptNoSuchRule_20191201093000.pdf"));
			// Still one mail for a, so the failed export sent nothing.
			Assert.Single(Mails(a));
		}

		[Fact]
		public void SendByMail_UnreachableServer_IsReportedAndThrown()
		{
			string dir = Path.GetTempPath();
			File.WriteAllText(dir + "RptNone.pdf", "x");
			string to = "c" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
			Assert.ThrowsAny<Exception>(() => new ReportFactory().SendByMail(dir, "RptNone.pdf", "admin@example.test", "pw", to, "127.0.0.2"));
			// The address is new, so any file found here could only come from this failed send.
			Assert.Empty(Mails(to));
		}
	}
}
