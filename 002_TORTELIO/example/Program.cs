// Example host in place of the product server's report scheduler (not part of this project):
// reads the schedule named on the command line from T_ReportSchedule / T_ReportSchedule_Mail
// (database from the program's registry settings) and calls Export.PdfMailMultiSend once.
// Usage: mono scheduleexample.exe <schedule name> <output folder>
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using TORTELIO.PrintBarrier;

class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		if (!CAccessDB.ConnectDB()) return;
		OdbcCommand cmd = new OdbcCommand("SELECT ReportRule, Mail_Address, Mail_PWD, Mail_SMTP FROM T_ReportSchedule WHERE Name = ?", CAccessDB.connection);
		cmd.Parameters.Add("Name", OdbcType.VarChar, 255).Value = args[0];
		DataTable schedule = new DataTable();
		new OdbcDataAdapter(cmd).Fill(schedule);
		cmd.CommandText = "SELECT Mail_Address FROM T_ReportSchedule_Mail WHERE Name = ?";
		DataTable mail = new DataTable();
		new OdbcDataAdapter(cmd).Fill(mail);
		CAccessDB.CloseDB();

		string[] to = new string[mail.Rows.Count];
		for (int i = 0; i < to.Length; i++) to[i] = mail.Rows[i][0].ToString();
		DataRow row = schedule.Rows[0];
		Export export = new PdfExport();
		export.PdfMailMultiSend(Path.GetFullPath(args[1]) + Path.DirectorySeparatorChar, DateTime.Now.ToString("yyyyMMddHHmmss"),
			row["ReportRule"].ToString(), row["Mail_Address"].ToString(), row["Mail_PWD"].ToString(), string.Join(";", to), row["Mail_SMTP"].ToString());
	}
}
