/*
 * Manages one shared ODBC connection to SQL Server and the single transaction that may be open on
 * it, and builds and seeds the database from SQL script files. All state is static: ConnectDB
 * opens the connection and stores its settings, and each query helper then builds an OdbcCommand
 * on that connection with the shared timeout, enlisting it in myTransaction when one is set. While
 * a transaction is open the helpers rethrow errors so the caller can call Rollback; without one
 * they show an error dialog and return null or -1. CreateDB runs the table script and five further
 * scripts, each between BeginTransaction and Commit, then inserts default rows; isTableOK checks
 * that 38 expected tables exist.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using System.IO;
using System.Text;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// CAccessDB ï¿½Ì äµï¿½Å‚ï¿½ï¿½B
	/// </summary>
	public class CAccessDB
	{
        #region M E M B E R S
        /// <summary>
        /// Starts at 30 seconds. DefaultTimeOut is a const, so its value is fixed at compile time
        /// and this initializer works even though the constant is declared below it. Every command
        /// this class creates reads this value, and it changes only through the Timeout property.
        /// </summary>
        private static int nTimeout = DefaultTimeOut;
        public const int DefaultTimeOut = 30;
        /// <summary>
        /// The one connection used by every helper. It stays null until the four-argument ConnectDB
        /// runs, and each later call replaces it with a new object.
        /// </summary>
        public static OdbcConnection connection;
        /// <summary>
        /// These four fields are set by the four-argument ConnectDB before it tries to open the
        /// connection, so they keep the latest values even when the open fails.
        /// </summary>
        public static string sServerName;
        public static string sDBName;
        public static string sDBUserID;
        public static string sDBPWD;
        /// <summary>
        /// The single open transaction, or null. While it is set, each helper except GetADataString
        /// attaches it to its command and rethrows failures instead of showing a dialog.
        /// BeginTransaction sets it, and Commit and Rollback clear it.
        /// </summary>
        public static OdbcTransaction myTransaction = null;
        #endregion

        /// <summary>
        /// ï¿½Rï¿½ï¿½ï¿½Xï¿½gï¿½ï¿½ï¿½Nï¿½^
        /// </summary>
		public CAccessDB()
		{
            // DB ï¿½ï¿½ ODBC ï¿½yï¿½V SYSTEM DSNï¿½Ü‚ï¿½ï¿½ï¿½ USER DSN ï¿½ï¿½ "SQL Server"ï¿½ï¿½ ï¿½o  
            // ï¿½^ï¿½ï¿½ DataBase ï¿½ï¿½ ï¿½ï¿½ï¿½bï¿½N ï¿½ï¿½ï¿½Åƒï¿½ DB ï¿½ï¿½ï¿½ì¬ ï¿½ï¿½ï¿½ï¿½ @
            // ï¿½vï¿½Wï¿½Fï¿½Nï¿½gï¿½sï¿½ï¿½ ï¿½È‚ï¿½ï¿½ê‡ï¿½ï¿½ ï¿½ï¿½ï¿½ Trusted_Connection = Yes Oï¿½ï¿½ ï¿½oï¿½^ï¿½ B
		}
        #region R E A L I S I M A T I O N

        /// <summary>
        /// Returns 1 when the schema script, all five procedure scripts and the default-row seeding
        /// succeed. It returns 0 at the first failure, after showing a dialog. Scripts are looked
        /// up in the application start-up folder, and the schema script's name comes from the
        /// registry. Each script runs in its own transaction, so a failure in a later script does
        /// not undo scripts that were already committed.
        /// </summary>
        public static int CreateDB()
        {
            string sqlText = "";
            string sSQLFileName = "";

            // MSSQL SQLï¿½tï¿½@ï¿½Cï¿½ï¿½ï¿½Ì–ï¿½ï¿½Oï¿½ï¿½ï¿½Ç‚İï¿½ï¿½ï¿½
            sSQLFileName = CAccessReg.CReadRegSQLFileName();

            // DBï¿½ï¿½ï¿½ï¿½ï¿½ñ“še‚É‚æ‚éƒ}ï¿½ï¿½ï¿½`DBï¿½Î‰ï¿½
            if(File.Exists(Application.StartupPath + "\\" + sSQLFileName))
            {
                //--- ï¿½ï¿½pï¿½ï¿½ mdbtable.sqlï¿½Tï¿½[ï¿½ï¿½ï¿½ï¿½ ---
                // MSSQL SQLï¿½tï¿½@ï¿½Cï¿½ï¿½ï¿½Ì“Ç‚İï¿½ï¿½ï¿½
                FileStream fs = File.OpenRead(Application.StartupPath + "\\" + sSQLFileName);
                // Encoding.Default decides how the script bytes are turned into text; on .NET
                // Framework that is the system ANSI code page.
                StreamReader sr = new StreamReader(fs, Encoding.Default);
                // The whole file is sent to NonQuery as one command text, without being split into
                // batches.
                sqlText = sr.ReadToEnd();
                fs.Close();

                // MSSQLï¿½fï¿½[ï¿½^ï¿½xï¿½[ï¿½Xï¿½Ö‚Ìƒï¿½ï¿½Rï¿½[ï¿½hï¿½Ù‚É‚æ‚éƒï¿½ DBï¿½ï¿½ï¿½ì¬ 
                try
                {
                    // The open transaction makes NonQuery rethrow any failure into the catch below
                    // instead of showing its own dialog. That keeps the dialog, rollback and exit
                    // in one place.
                    CAccessDB.BeginTransaction();
                    CAccessDB.NonQuery(sqlText);
                    CAccessDB.Commit();
                }
                catch(Exception e)
                {
                    string strMeg = e.Message;
                    // The dialog is shown before Rollback, so the transaction stays open while the
                    // user reads it.
                    MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // Commit clears myTransaction only after it succeeds. If Commit itself threw,
                    // the transaction is still set here and can be rolled back.
                    CAccessDB.Rollback();
                    // Application.Exit asks the message loops to end but does not stop this
                    // method, so the return below still runs and reports 0.
                    Application.Exit();
                    return 0;
                }
                //------------------------

                //--- ï¿½ï¿½pï¿½ï¿½ ï¿½Xï¿½gï¿½ï¿½ï¿½[ï¿½hï¿½vï¿½ï¿½ï¿½Vï¿½[ï¿½Wï¿½ï¿½ ---
                string[] sqlFiles = new string[5]{"prdDeleteGroup.sql","prdDeleteGroup_SubManagerBak.sql","prdDeleteGroup_UserUpd.sql","prdUpdatePrintedData.sql","trNextReset_GroupLimit.sql"};
                // The bound 5 must match the length of sqlFiles. The scripts run in array order,
                // one transaction each.
                for(int i = 0; i < 5; i++)
                {
                    // A missing script stops the loop and returns 0. The schema script and any
                    // scripts earlier in the array stay committed.
                    if(File.Exists(Application.StartupPath + "\\" + sqlFiles[i]))
                    {
                        // The same stream and reader variables are reused for each script, and
                        // each file is released by closing its FileStream before the script runs.
                        fs = File.OpenRead(Application.StartupPath + "\\" + sqlFiles[i]);
                        sr = new StreamReader(fs, Encoding.Default);
                        sqlText = sr.ReadToEnd();
                        fs.Close();

                        //--- MSSQLï¿½fï¿½[ï¿½^ï¿½xï¿½[ï¿½Xï¿½Ö‚Ìƒï¿½ï¿½Rï¿½[ï¿½hï¿½Ù‚É‚æ‚éƒï¿½ ï¿½vï¿½ï¿½ï¿½Vï¿½[ï¿½Wï¿½ï¿½ï¿½ì¬ ---
                        try
                        {
                            // Same pattern as the schema script: the transaction routes any
                            // failure into the catch below, which rolls back only this one script.
                            CAccessDB.BeginTransaction();
                            CAccessDB.NonQuery(sqlText);
                            CAccessDB.Commit();
                        }
                        catch(Exception e)
                        {
                            string strMeg = e.Message;
                            MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            CAccessDB.Rollback();
                            Application.Exit();
                            return 0;
                        }
                    }
                    else
                    {
                        MessageBox.Show(sqlFiles[i] + Common.GetResourceString("MES_DBCONN_SQLFILE_NOTFOUND"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return 0;
                    }
                }
                //------------------------

                //-- T_OptionPrinter ï¿½Ìƒfï¿½[ï¿½^ï¿½ï¿½ï¿½Ü‚ï¿½ï¿½İ‚ï¿½ï¿½È‚ï¿½ï¿½ê‡ --
                string sqlStr = "SELECT * FROM T_OptionPrinter WHERE IsDefault = 0";
                // From here on no transaction is open, because Commit cleared it. QueryTable
                // therefore reports errors with its own dialog and returns null, and the null
                // check then skips the insert. This first block sits outside the try below, so an
                // exception thrown here is not caught by this method.
                OdbcDataReader odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
                if(odbc != null)
                {
                    if(odbc.HasRows == false)
                    {
                        // The reader is closed before NonQuery because the next command runs on
                        // the same shared connection. Every seeding step below keeps this order:
                        // query, close, then insert.
                        odbc.Close();
                        // Adds the row that the IsDefault = 0 select above looks for, so later
                        // runs of CreateDB find it and skip the insert.
                        sqlStr = "INSERT INTO T_OptionPrinter (PrinterDriverName, IsDefault) Values ('Hyper Printer(PrintBarrier)', 0);";
                        CAccessDB.NonQuery(sqlStr);
                    }
                    else
                    {
                        odbc.Close();
                    }
                }
                //-----------------------------------------------------------

                //--- ï¿½ï¿½Æƒï¿½ï¿½[ï¿½Nï¿½ï¿½ï¿½[ï¿½v ï¿½Ìƒfï¿½[ï¿½^ï¿½ï¿½ï¿½Ü‚ï¿½ï¿½İ‚ï¿½ï¿½È‚ï¿½ï¿½ê‡ ---
                sqlStr = "SELECT id FROM T_Group WHERE Type = 1";
	            // The catches below handle exceptions thrown by the readers and helpers in this
	            // block. QueryTable and NonQuery themselves report their errors by dialog and
	            // return, because no transaction is open.
	            try
	            {
		            odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
		            if(odbc != null)
		            {
			            if(odbc.HasRows == false)
			            {
				            odbc.Close();
				            // The inserted group has Type 1, which satisfies this check on later
				            // runs. Its id 1 is the same id that the following T_GroupLimit,
				            // T_PageGroupTrace, T_GroupRyoutSetting and T_GroupAllowPrinter rows
				            // use.
				            sqlStr = GetStrInsertWorkGroup();
				            CAccessDB.NonQuery(sqlStr);
			            }
			            else
			            {
				            odbc.Close();
			            }
		            }
		            
		            //--- ï¿½ï¿½Æƒï¿½ï¿½[ï¿½Nï¿½ï¿½ï¿½[ï¿½vï¿½ï¿½ï¿½ï¿½È‚ï¿½ï¿½ê‡ ---
		            sqlStr = "SELECT id FROM T_GroupLimit WHERE id = '1'";
		            // Looks for the limit row with id 1. GetStrInsertWorkGroupLimit supplies it
		            // when it is missing.
		            odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
		            if(odbc != null)
		            {
			            if(odbc.HasRows == false)
			            {
				            odbc.Close();
				            sqlStr = GetStrInsertWorkGroupLimit();
				            CAccessDB.NonQuery(sqlStr);
			            }
			            else
			            {
				            odbc.Close();
			            }
		            }
		            
		            // Each helper that takes odbc by ref reassigns it and leaves it closed.
		            // InsertDefultHeadFoot and InsertDefaultStampSetting insert without checking
		            // first, so every CreateDB run adds their rows again. The boolean results of
		            // the last two helpers are not used here.
		            InsertDefultPageGroupTrace(ref odbc);
		            InsertDefultHeadFoot(ref odbc);
		            InsertDefaultStampSetting();
		            InsertWorkGroupRyoutSetting(ref odbc);
		            InsertWorkGroupAllowPrinter(ref odbc);

		            //--- ( v2.1.3.0) "ï¿½Iï¿½vï¿½Vï¿½ï¿½ï¿½ï¿½ï¿½ï¿½Ö” ï¿½Ajï¿½]"  ---
		            sqlStr = "SELECT * FROM T_Option";
		            // T_Option is checked for any row at all rather than a given id, so its single
		            // row is inserted only into an empty table.
		            odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
		            if(odbc != null)
		            {
			            if(odbc.HasRows == false)
			            {
				            odbc.Close();
				            sqlStr = GerStrInsertOption();
				            CAccessDB.NonQuery(sqlStr);
			            }
			            else
			            {
				            odbc.Close();
			            }
		            }
	            }
	            catch (OdbcException odbcex)
	            {
		            string strMeg = odbcex.Message;
		            MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		            return 0;
	            }
	            catch (Exception ex)
	            {
		            string strMeg = ex.Message;
		            MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		            return 0;
	            }
                // Reached only when no step above returned 0.
                return 1;
            }
            else
            {
                // Reached when the schema script named in the registry is absent. In that case
                // nothing is run against the database.
                MessageBox.Show(sSQLFileName + Common.GetResourceString("MES_DBCONN_SQLFILE_NOTFOUND"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
        }

        //-------------------------------------------------------------------
        // ³ íF   : ConnectDB
        //-------------------------------------------------------------------
        public static int ConnectDB(string server, string user, string pwd, string DataBase)
        {
            // Returns 1 when the connection opens, and 0 after showing a dialog otherwise. A new
            // OdbcConnection replaces the shared one on every call.
            string sConnStr;
            connection = new OdbcConnection();
            sServerName = server;
            sDBName = DataBase;
            sDBUserID = user;
            sDBPWD = pwd;
            // Builds a connection string for the ODBC SQL Server driver with a user id and
            // password. The values are concatenated as given, so a null pwd becomes an empty
            // value. For example, server S, user U, pwd null and database D give driver={SQL
            // Server};server=S;uid=U;pwd=;database=D;.
            sConnStr = "driver={SQL Server};server=" + server + ";uid=" + user + ";pwd=" + pwd + ";database=" + DataBase + ";";

            connection.ConnectionString = sConnStr;
            try
            {
                connection.Open();
            }
            catch (OdbcException odbcex)
            {
                // Both catch blocks show the same dialog. OdbcException must come first because a
                // more specific catch cannot follow the general Exception catch.
                string strMeg = odbcex.Message;
                MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
            catch (Exception ex)
            {
                string strMeg = ex.Message;
                MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Returns 0 when the close succeeds or is skipped, and -1 after showing a dialog on error.
        /// If ConnectDB has never run, connection is null, reading Database throws, and the general
        /// catch reports it and returns -1.
        /// </summary>
        public static int CloseDB()
        {
            string strMeg;
            try
            {
                // Close is skipped when the connection reports an empty Database name.
                if(CAccessDB.connection.Database != "")
                {
                    CAccessDB.connection.Close();
                }
            }
            catch( System.Data.Odbc.OdbcException odbcex)
            {
                strMeg = odbcex.Message;
                MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return -1;
            }
            catch( Exception ex)
            {
                strMeg = ex.Message;
                MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strMeg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Runs the query through a data adapter into a new DataSet whose result table is named
        /// srcTable, and returns that DataSet. Outside a transaction, a failure shows a dialog and
        /// returns null. Inside one, the exception is rethrown so the caller can roll back.
        /// </summary>
        public static DataSet Fill(string QueryStr, string srcTable)
        {
            string selectQuerryStr = QueryStr;
            DataSet ds = new DataSet();

            try
            {
                //--- ï¿½Nï¿½Gï¿½ï¿½ï¿½Ì‚ï¿½ï¿½sï¿½Aï¿½ï¿½Mï¿½Ó‘ï¿½ï¿½[ï¿½ï¿½æ“¾ ---
                OdbcCommand cmd = new OdbcCommand(QueryStr, CAccessDB.connection);
                cmd.CommandTimeout = nTimeout;
                // Enlisting the command lets the select see the transaction's own uncommitted
                // changes.
                if(true == (CAccessDB.myTransaction != null))
                {
                    cmd.Transaction = CAccessDB.myTransaction;
                }
                OdbcDataAdapter odbca = new OdbcDataAdapter(cmd);
                // DbDataAdapter.Fill opens and then closes the connection only if it finds it
                // closed. Normally ConnectDB has already left it open.
                odbca.Fill(ds, srcTable);
            }
            catch(System.Data.Odbc.OdbcException odbcex)
            {
                string strMeg = odbcex.Message;
                ds = null;
                // Inside a transaction the error is rethrown before any dialog is shown, so the
                // caller must report it and call Rollback.
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw odbcex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch( Exception ex)
            {
                string strMeg = ex.Message;
                ds = null;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw ex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            // ds is null whenever an error was caught outside a transaction, so callers must check
            // it before reading Tables.
            return ds;
        }

        /// <summary>
        /// Same as the overload above, except the adapter gives the result table its default name.
        /// Callers reach it as Tables[0], as isTableOK does.
        /// </summary>
        public static DataSet Fill(string QueryStr)
        {
            string selectQuerryStr = QueryStr;
            DataSet ds = new DataSet();

            try
            {
                //--- ï¿½Nï¿½Gï¿½ï¿½ï¿½Ì‚ï¿½ï¿½sï¿½Aï¿½ï¿½Mï¿½Ó‘ï¿½ï¿½[ï¿½ï¿½æ“¾ ---
                OdbcCommand cmd = new OdbcCommand(QueryStr, CAccessDB.connection);
                cmd.CommandTimeout = nTimeout;
                if(true == (CAccessDB.myTransaction != null))
                {
                    cmd.Transaction = CAccessDB.myTransaction;
                }
                OdbcDataAdapter odbca = new OdbcDataAdapter(cmd);
                odbca.Fill(ds);
            }
            catch(System.Data.Odbc.OdbcException odbcex)
            {
                string strMeg = odbcex.Message;
                ds = null;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw odbcex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            catch
            (Exception ex)
            {
                string strMeg = ex.Message;
                ds = null;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw ex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return ds;
        }

        //-------------------------------------------------------------------
        // ³ íF   : QueryTable
        //-------------------------------------------------------------------
        public static OdbcDataReader QueryTable(string QueryStr)
        {
            // Returns an open data reader for QueryStr, or null after a dialog when the query
            // fails outside a transaction. The caller owns the reader and must Close it before
            // sending another command on the shared connection. Every caller in this class closes
            // it before its next NonQuery or query.
            string strMeg;
            string selectQuerryStr = QueryStr;
            OdbcDataReader odbc = null;

            try
            {
                OdbcCommand cmd = new OdbcCommand(selectQuerryStr, connection);
                cmd.CommandTimeout = nTimeout;
                if(true == (CAccessDB.myTransaction != null))
                {
                    cmd.Transaction = CAccessDB.myTransaction;
                }
                odbc = cmd.ExecuteReader();
            }
            catch (System.Data.Odbc.OdbcException odbcex)
            {
                strMeg = odbcex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw odbcex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            catch (Exception ex)
            {
                strMeg = ex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw ex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            return odbc;
        }

        /// <summary>
        /// Same as QueryTable, except that the error dialog is owned by the given form, so it opens
        /// as modal to that window.
        /// </summary>
        public static OdbcDataReader QueryTableReport(string QueryStr, Form Forms)
        {
            string strMeg;
            string selectQuerryStr = QueryStr;
            OdbcDataReader odbc = null;

            try
            {
                OdbcCommand cmd = new OdbcCommand(selectQuerryStr, connection);
                cmd.CommandTimeout = nTimeout;
                if(true == (CAccessDB.myTransaction != null))
                {
                    cmd.Transaction = CAccessDB.myTransaction;
                }
                odbc = cmd.ExecuteReader();
            }
            catch (System.Data.Odbc.OdbcException odbcex)
            {
                strMeg = odbcex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw odbcex;
                }
                MessageBox.Show(Forms, strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            catch (Exception ex)
            {
                strMeg = ex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw ex;
                }
                MessageBox.Show(Forms, strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }

            return odbc;
        }

        //-------------------------------------------------------------------
        // ³ íF   : NonQuery
        //-------------------------------------------------------------------
        public static int NonQuery(string sqlStr)
        {
            // Runs a statement or a whole script that returns no rows, and passes back the count
            // from ExecuteNonQuery. Outside a transaction a failure shows a dialog and returns -1.
            // Inside one the exception is rethrown, which is what lets CreateDB's catch roll back.
            // ExecuteNonQuery can also return -1 for statements that report no row count.
            OdbcCommand cmd = new OdbcCommand(sqlStr, connection);
            cmd.CommandTimeout = nTimeout;
            if(true == (CAccessDB.myTransaction != null))
            {
                cmd.Transaction = CAccessDB.myTransaction;
            }

            int ret = 0;
            string strMeg;
            try
            {
                ret = cmd.ExecuteNonQuery();				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
            }
            catch(System.Data.Odbc.OdbcException odbcex)
            {
                ret = -1;
                strMeg = odbcex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw odbcex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return ret;
            }
            catch(Exception ex)
            {
                ret = -1;
                strMeg = ex.Message;
                if(true == (CAccessDB.myTransaction != null))
                {
                    throw ex;
                }
                MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return ret;
            }

            return ret;
        }

        //-------------------------------------------------------------------
        // ³ íF   : ConnectDB
        //-------------------------------------------------------------------
        public static bool ConnectDB()
        {
            // ï¿½Ú‘ï¿½Ì‚ï¿½ï¿½ßƒï¿½ï¿½Wï¿½Xï¿½gï¿½ï¿½ï¿½ï¿½Ç‚İï¿½ï¿½ï¿½
            string sServer = CAccessReg.CReadRegServerName();
            // Reads the server, database, user and password from the registry and connects with
            // them. It returns true only when the connection opens. This local sDBName hides the
            // static field of the same name; the field itself is set inside the four-argument
            // ConnectDB.
            string sDBName = CAccessReg.CReadRegDBName();
            string sUser = CAccessReg.CReadRegDBUserID();
            string sPwd = CAccessReg.CReadRegDBPwd();
            // Server, database and user are required, but the password may be null or blank. Null
            // is tested first so that the Trim calls below never run on a null value.
            if((sServer == null)||(sDBName == null)||(sUser == null))
            {
                //ï¿½ÚÚµÛ°İƒï¿½ï¿½Wï¿½Xï¿½gï¿½ï¿½ï¿½ï¿½@ï¿½\ï¿½ï¿½ï¿½s
                return false;
            }
            else if((sServer.Trim().Length == 0)||(sDBName.Trim().Length == 0)||(sUser.Trim().Length == 0))
            {
                // Whitespace-only values count as missing. For example, a server name of two
                // spaces trims to length 0, and no connection is tried.
                return false;
            }
            else
            {
                //ï¿½ÚÚµÛ°İ‚Ö‚ÌÚ‘ï¿½
                if(CAccessDB.ConnectDB(sServer, sUser, sPwd, sDBName) == 0)
                {
                    // The four-argument ConnectDB has already shown its own dialog when it returns
                    // 0.
                    return false;
                }
                return true;
            }
        }

        //-------------------------------------------------------------------
        // ³ íF   : ï¿½Gï¿½ï¿½ï¿½[ï¿½ï¿½ï¿½ë‚µï¿½È‚ï¿½ï¿½Gï¿½ï¿½ï¿½[ï¿½ÆˆÙEï¿½nï¿½ß‚ï¿½
        //-------------------------------------------------------------------
        public static void Rollback()
        {
            // Undoes the open transaction. The field is cleared even when the rollback reports an
            // error, so later commands run without a transaction.
            string strMeg;
            try
            {
                // myTransaction is cleared after the rollback, so later commands run without a
                // transaction again. A null transaction throws, and the generic catch returns
                // quietly for that case.
                CAccessDB.myTransaction.Rollback();		// ï¿½ï¿½ï¿½ï¿½ï¿½[ï¿½ï¿½
            }
            catch (System.Data.Odbc.OdbcException odbcex)
            {
                // The dialog is shown only while the transaction still reports its connection.
                if(true == (CAccessDB.myTransaction.Connection != null))
                {
                    strMeg = odbcex.Message;
                    MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            catch(Exception ex)
            {
                if(null == CAccessDB.myTransaction)
                {
                    return;
                }
                if(true == (CAccessDB.myTransaction.Connection != null))
                {
                    strMeg = ex.Message;
                    MessageBox.Show(strMeg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
            // Runs however the rollback ended, except for the early return taken above when the
            // field was already null.
            CAccessDB.myTransaction = null;
        }

        //-------------------------------------------------------------------
        // ³ íF   : ï¿½Gï¿½ï¿½ï¿½[ï¿½ÆˆÙEï¿½nï¿½ß‚ï¿½
        //-------------------------------------------------------------------
        public static void Commit()
        {
            // This needs an open transaction and throws when myTransaction is null. The field is
            // cleared only after Commit returns, so on a failed commit it stays set and the caller
            // can still call Rollback, as CreateDB does.
            CAccessDB.myTransaction.Commit();
            CAccessDB.myTransaction = null;
        }

        //-------------------------------------------------------------------
        // ³ íF   : ï¿½gï¿½ï¿½ï¿½ï¿½ï¿½Uï¿½Nï¿½Aï¿½Nï¿½gï¿½Jï¿½n
        //-------------------------------------------------------------------
        public static void BeginTransaction()
        {
            // Starts a transaction on the shared connection and stores it, replacing any earlier
            // reference. The connection must already be open. Because the field is static, every
            // helper call from any caller joins this transaction until Commit or Rollback.
            CAccessDB.myTransaction = CAccessDB.connection.BeginTransaction();
        }

        /// <summary>
        /// Returns true only when all 38 listed tables exist as user tables in the dbo schema.
        /// </summary>
        public static bool isTableOK()
        {
            // Each derived table counts the sysobjects rows that match one table name, which gives
            // 0 or 1, and the select multiplies the 38 counts. The product is 1 only if every
            // table exists. One missing table, such as T_Stamp making a28.cnt 0, turns the whole
            // result into 0. Adding a table means adding both a derived table to the From list and
            // its alias to the product.
            string sSQL = "Select (a1.cnt * a2.cnt * " +
                            "a3.cnt * a4.cnt * a5.cnt * " +
                            "a6.cnt * a7.cnt * a8.cnt * " +
                            "a9.cnt * a10.cnt * a11.cnt * " +
                            "a12.cnt * a13.cnt * a14.cnt * " +
                            "a15.cnt * a16.cnt * a17.cnt * " +
                            "a18.cnt * a19.cnt * a20.cnt * " + 
                            "a21.cnt * a22.cnt * a23.cnt * " +
                            "a24.cnt * a25.cnt * a26.cnt * " +
                            "a27.cnt * a28.cnt * a29.cnt * " +
                            "a30.cnt * a31.cnt * a32.cnt * " +
                            "a33.cnt * a34.cnt * a35.cnt * " +
                            "a36.cnt * a37.cnt * a38.cnt " +
                            ") as result " +
                            "From " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_SubManager]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a1, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Authority]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a2, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DomainServerInfo]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a3, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogSchedule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a4, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogScheduleOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a5, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Option]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a6, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_OptionOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a7, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_History]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a8, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportRule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a9, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportRuleOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a10, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogAutoDel]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a11, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Account]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a12, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Group]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a13, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Limit]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a14, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LimitOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a15, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_JobTitle]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a16, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PrintLog]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a17, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupLimit]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a18, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupLimitOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a19, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PrintedData]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a20, " +
                                // ï¿½iv2.1.3.0ï¿½j--- add start
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DM_Account]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a21, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DM_Group]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a22, " +
                                "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Group_Relation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a23, " +
                                //--- add end
								// Printer
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_OptionPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a24, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PageTrace]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a25, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PageGroupTrace]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a26, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_HeadFoot]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a27, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Stamp]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a28, " +
								//v2.5.1.0
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupRyoutSetting]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a29, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_RyoutSetting]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a30, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupDocumentSet]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a31, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DocumentSet]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a32, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupAllowPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a33, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupAllowPrinterSub]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a34, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_AllowPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a35, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_AllowPrinterSub]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a36, " +
								//v2.5.3.0
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportSchedule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a37, " +
								"(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportSchedule_Mail]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a38 " +
							 ";";

            try
            {
                // Outside a transaction, Fill shows its own dialog and returns null on failure.
                // The exception that follows on td.Tables is then swallowed by the empty catch, so
                // any error yields false.
                DataSet td = CAccessDB.Fill(sSQL);
                // There is always exactly one row, because the From list cross-joins 38 single-row
                // aggregates.
                DataRow dr = td.Tables[0].Rows[0];
                // The product is compared in its text form. Any value other than 1 falls through
                // to false.
                if(dr["result"].ToString() == "1")
                {
                    return true;
                }
            }
            catch{}
            return false;
        }

        /// <summary>
        /// Returns the first column of the first row as text, or empty text when the query returns
        /// no rows. Unlike the other helpers, it attaches no transaction and catches nothing, so
        /// errors reach the caller.
        /// </summary>
        public static string GetADataString(string strSql)
        {
            OdbcCommand odCmd = new OdbcCommand(strSql, connection);
            odCmd.CommandTimeout = nTimeout;
            object odResult = odCmd.ExecuteScalar();
            if(odResult != null)
            {
                return odResult.ToString();
            }
            return "";
        }

        /// <summary>
        /// Command timeout in seconds. It applies to commands created after it is set.
        /// </summary>
        public static int Timeout
        {
            get
            {
                return nTimeout;
            }
            set
            {
                // Zero and negative values are ignored. For example, setting 0 leaves the previous
                // value in place, so this property never selects OdbcCommand's unlimited timeout.
                if(value > 0)
                {
                    nTimeout = value;
                }
            }
        }

		/// <summary>
		/// ( v2.3.0.0 Added )
		/// T_Page_Group_Trace ï¿½Ìƒfï¿½[ï¿½^ï¿½ï¿½ï¿½Ü‚ï¿½ï¿½İ‚ï¿½ï¿½È‚ï¿½ï¿½Æ‚ï¿½ ï¿½Fï¿½fï¿½[ï¿½^ï¿½ï¿½ï¿½Ü‚ï¿½ï¿½ï¿½
		/// <param name="odbc"></param>
		/// </summary>
		public static void InsertDefultPageGroupTrace(ref OdbcDataReader odbc)
		{
			//T_Page_Group_Trace
			string sqlStr = "SELECT GroupID FROM T_PageGroupTrace WHERE GroupID = '1'";
			// The reader is handed back through ref and is left closed on both branches below. A
			// failed query leaves odbc null, and nothing is inserted.
			odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
			if(odbc != null)
			{
				if(odbc.HasRows == false)
				{
					odbc.Close();
					// Only GroupID is supplied; the other columns take the table's defaults or
					// null.
					sqlStr = "INSERT INTO T_PageGroupTrace (GroupID) Values (1)";
					CAccessDB.NonQuery(sqlStr);
				}
				else
				{
					odbc.Close();
				}
			}
		}

		/// <summary>
		/// InsertDefultHeadFoot.
		/// </summary>
		/// <param name="odbc"></param>
		public static void InsertDefultHeadFoot(ref OdbcDataReader odbc)
		{
			// Inserts four header and footer presets with no existence check, and ignores each
			// NonQuery result. The seven format slots are the preset name followed by the left,
			// centre and right header texts and then the left, centre and right footer texts, in
			// column order.
			string sqlStr = "INSERT INTO T_HeadFoot (Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')";
			String str;
			str = String.Format(sqlStr, "1 / ? ページ", "", "", "", "", "<ページ> / <総ページ> ページ", "");
			CAccessDB.NonQuery(str);

			sqlStr = "INSERT INTO T_HeadFoot (Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')";
			str = String.Format(sqlStr, "ページ・日付", "", "", "", "", "<ページ> ページ", "<日付>");
			CAccessDB.NonQuery(str);

			sqlStr = "INSERT INTO T_HeadFoot (Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')";
			str = String.Format(sqlStr, "アカウント名・ページ・日付", "", "", "<アカウント名>", "", "<ページ> ページ", "<日付>");
			CAccessDB.NonQuery(str);

			sqlStr = "INSERT INTO T_HeadFoot (Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char) VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')";
			str = String.Format(sqlStr, "社外秘・文書名・ページ", "社外秘", "", "<文書名>", "", "<ページ> ページ", "");
			CAccessDB.NonQuery(str);
		}

		/// <summary>
		/// InsertDefaultStampSetting.
		/// </summary>
		public static void InsertDefaultStampSetting()
		{
            string sqlStr;
            // String.Format gets no arguments here, so the text is used as written. All four rows
            // share the angle, position, transparency, font and colour values, and differ only in
            // name and stamp text.
            sqlStr = String.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
                " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
				" Stamp_Color_R, Stamp_Color_G, Stamp_Color_B) " +
				" VALUES ('社外秘', '社外秘', 30, 0, 70, 'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)");
            CAccessDB.NonQuery(sqlStr);

            sqlStr = String.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
                " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
                " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B) " +
                " VALUES ('CONFIDENTIAL', 'CONFIDENTIAL', 30, 0, 70, 'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)");
            CAccessDB.NonQuery(sqlStr);

            sqlStr = String.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
                " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
                " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B) " +
                " VALUES ('社外秘・日付', '社外秘 <日付>', 30, 0, 70, 'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)");
            CAccessDB.NonQuery(sqlStr);

            sqlStr = String.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
                " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
                " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B) " +
                " VALUES ('マシン名・日付', '<マシン名> <日付>', 30, 0, 70, 'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)");
            CAccessDB.NonQuery(sqlStr);
		}

		/// <summary>
		/// Returns SQL for the base group row with id 1, Type 1 and Parent 0. CreateDB runs it only
		/// when no Type 1 group exists.
		/// </summary>
		public static string GetStrInsertWorkGroup()
		{
			string sqlStr;
			sqlStr = "INSERT INTO T_Group (id, GroupName, Parent, GroupID_Limit, Type, ReportID) "
				+ "Values (1, 'WorkGroup', 0, 0, 1, '999999')";
			return sqlStr;
		}

		/// <summary>
		/// Returns SQL for the limit row with id 1, which matches the group that
		/// GetStrInsertWorkGroup creates. CreateDB runs it only when that id is absent, and the
		/// values are given in the same order as the column list.
		/// </summary>
		public static string GetStrInsertWorkGroupLimit()
		{
			string sqlStr;
			sqlStr = "INSERT INTO T_GroupLimit (id, Flag_Limit, Group_Flag_Limit, Group_Pages_Clr, Group_Pages_Mono, Account_Flag_Limit, Account_Pages_Clr, Account_Pages_Mono, Pages_File, Flag_Print, UpdateType, Update_Time, Update_Day) VALUES(1, 2, 2, 20, 100, 2, 20, 100, 10, 1, 2, 23, 1)";
			return sqlStr;
		}

		public static string GerStrInsertOption()
		{
			string strKey = "";	// v2.5.1.0ï¿½Cï¿½ï¿½
			// Key is bracketed because KEY is a reserved word in T-SQL. String.Format places
			// strKey between the quotes for that column.
			string sqlStr = String.Format( "INSERT INTO T_Option (Flag_UserAdd, Flag_LogInCheck, [Key], Flag_ReportSchedule, Flag_LogScheduleUse, Flag_DomainUserAdd) VALUES(1, 1, '{0}', 1, 1, 2)", strKey );
			return sqlStr;
		}

        /// <summary>
		/// InsertWorkGroupRyoutSetting.
        /// </summary>
        /// <param name="odbc"></param>
		public static bool InsertWorkGroupRyoutSetting(ref OdbcDataReader odbc)
        {
			// Returns false only when the insert reports a count of zero or less, which includes
			// NonQuery's -1 on failure. A failed select leaves odbc null, skips the insert and
			// still returns true.
			string sqlStr = "SELECT GroupID FROM T_GroupRyoutSetting WHERE GroupID = 1";
			odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
			if(odbc != null)
			{
				if(odbc.HasRows == false)
				{
					odbc.Close();
					sqlStr = "INSERT INTO T_GroupRyoutSetting (GroupID) VALUES (1)";
					int iRet = CAccessDB.NonQuery(sqlStr);
					if( iRet <= 0 )
						return false;
				}
				else
				{
					odbc.Close();
				}
			}

			return true;
		}

        /// <summary>
		/// InsertWorkGroupAllowPrinter.
        /// </summary>
        /// <param name="odbc"></param>
		public static bool InsertWorkGroupAllowPrinter(ref OdbcDataReader odbc)
		{
			// Same check-then-insert steps and return rules as InsertWorkGroupRyoutSetting,
			// applied to the allowed-printer row for group 1.
			string sqlStr = "SELECT GroupID FROM T_GroupAllowPrinter WHERE GroupID = 1";
			odbc = CAccessDB.QueryTable(sqlStr);				// SQLï¿½ï¿½ï¿½sï¿½ß‚ï¿½lï¿½ğ“¾‚ï¿½B
			if(odbc != null)
			{
				if(odbc.HasRows == false)
				{
					odbc.Close();
					sqlStr = "INSERT INTO T_GroupAllowPrinter (GroupID) VALUES (1)";
					int iRet = CAccessDB.NonQuery(sqlStr);
					if( iRet <= 0 )
						return false;
				}
				else
				{
					odbc.Close();
				}
			}

			return true;
		}

        #endregion R E A L I S I M A T I O N 
	}
}
