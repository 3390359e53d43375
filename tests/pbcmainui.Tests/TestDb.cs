using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using Xunit;

namespace pbcmainui.Tests
{
	/// <summary>
	/// Connects the program's CAccessDB to the SQL Server stand-in (127.0.0.1, sa/sa) and makes
	/// the tables once through CAccessDB.CreateDB, as the connect wizard does.
	/// </summary>
	public static class TestDb
	{
		public const string Server = "127.0.0.1";
		public const string User = "sa";
		public const string Password = "sa";
		public static readonly string Name = Environment.GetEnvironmentVariable("PBC_TEST_DB") ?? "pbctest";
		static bool created;
		static readonly object gate = new object();

		public static void Connect()
		{
			lock (gate)
			{
				CAccessReg.CSetRegServerName(Server);
				CAccessReg.CSetRegDBName(Name);
				CAccessReg.CSetRegDBUserID(User);
				CAccessReg.CSetRegDBPwd(Password);
				if (CAccessDB.connection == null || CAccessDB.connection.State != ConnectionState.Open || CAccessDB.sDBName != Name)
					Assert.Empty(Answer(DialogResult.OK, () => CAccessDB.ConnectDB(Server, User, Password, Name)));
				if (!created && !CAccessDB.isTableOK())
					CAccessDB.CreateDB();
				created = true;
				CAccessDB.myTransaction = null;
			}
		}

		/// <summary>Runs action, closing each modal dialog it opens with result; returns the message texts / form names.</summary>
		public static List<string> Answer(DialogResult result, Action action, Action<Form> look = null)
		{
			List<string> seen = new List<string>();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToArray())
				{
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
					seen.Add(text != null ? (string)text.GetValue(f) : f.Name);
					if (look != null) look(f);
					f.DialogResult = result;
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return seen;
		}

		public static int Exec(string sql)
		{
			Connect();
			return CAccessDB.NonQuery(sql);
		}

		public static DataTable Query(string sql)
		{
			Connect();
			return CAccessDB.Fill(sql).Tables[0];
		}
	}

	/// <summary>Tests sharing the static connection and registry run one at a time.</summary>
	[CollectionDefinition("db", DisableParallelization = true)]
	public class DbCollection { }
}
