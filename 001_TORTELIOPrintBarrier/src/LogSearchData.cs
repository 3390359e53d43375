/*
 * Holds one print log record as plain strings: the account and user details, the computer and its
 * addresses, the printer, driver and port, and the page count, duplex setting, stamp, PDF and flag
 * values.
 */
namespace TORTELIO.PrintBarrier {
    using System.Data.Odbc;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;

	public class LogSearchData {
		public string Group;
		public string Account;
		public string Date;
		public string Time;
		public string Pages;
		public string Duplex;
		public string UserName;
		public string CompanyName;
		public string PostName;
		public string JobTitle;
		public string ComputerName;
		public string IP;
		public string MAC;
		public string Printer;
		public string PrinterDriver;
		public string PrinterPort;
		public string InputDateTime;
		public string Flag_PrintBarrier;
		public string Stamp;
		public string PDF;

		/// <summary>
		/// Every field starts as an empty string, so a new record has no null fields and callers
		/// can read or join any field without checking.
		/// </summary>
		public LogSearchData() {
			this.Group = "";
			this.Account = "";
			this.Date = "";
			this.Time = "";
			this.Pages = "";
			this.Duplex = "";
			this.UserName = "";
			this.CompanyName = "";
			this.PostName = "";
			this.JobTitle = "";
			this.ComputerName = "";
			this.IP = "";
			this.MAC = "";
			this.Printer = "";
			this.PrinterDriver = "";
			this.PrinterPort = "";
			this.InputDateTime = "";
			this.Flag_PrintBarrier = "";
			this.Stamp = "";
			this.PDF = "";
		}
	}
}
