/*
 * Wraps one static ODBC connection to SQL Server with helpers that query it, run statements and
 * group them in a single shared transaction. ConnectDB opens the shared connection, using either
 * its arguments or values read from the registry, and every later helper builds its commands on
 * that connection. BeginTransaction, Commit and Rollback manage the one myTransaction field. While
 * that field is set, Fill, QueryTable, QueryTableReport and NonQuery enlist their commands in the
 * transaction and rethrow errors so the caller can roll back; otherwise they show an error dialog
 * and return null or -1. CreateDB builds the schema from SQL script files in the executable's
 * folder and then seeds default rows, and isTableOK checks that the expected tables exist.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// クラス名：CAccessDB
    /// </summary>
    /// <remarks>
	/// このクラスでは、DB共通メソッドを提供します。
    /// </remarks>
	public class CAccessDB
	{
		/// <summary>
		/// Command timeout in seconds, used to initialise nTimeout. Every command the helpers
		/// create copies nTimeout, so changing it through the Timeout property only affects
		/// commands created afterwards.
		/// </summary>
		public const int DefaultTimeOut = 30;

		//---------------------------------------------------------------
        // メンバー変数
		//---------------------------------------------------------------
		//接続
        public static OdbcConnection connection;
		//サーバー名
        public static string sServerName;
		//DB名
        public static string sDBName;
		//DB User ID
        public static string sDBUserID;
		//DB User PWD
        public static string sDBPWD;
		//Timeout
        private static int nTimeout = DefaultTimeOut;
		//Transaction
        public static OdbcTransaction myTransaction = null;


        #region 構造体

        #endregion

        #region コンストラクター／デストラクター

        #region コンストラクター

        /// <summary>
        /// クラスのインスタンスを初期化します。
        /// </summary>
        public CAccessDB() 
        {
        }
        #endregion

        #region デストラクター

        #endregion

        #endregion

        /// <summary>
		/// SQLテーブル作成
		/// </summary>
		/// <returns>実行結果（1:正常、0:異常）</returns>
		/// <remarks>
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　なし</para>
		/// 
		/// 		<para>　　　</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   int nFlg;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     nFlg = CAccessDB::CreateDB();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
        public static int CreateDB()
        {
            //ファイル名
            string strFileName = CAccessReg.CReadRegSQLFileName();
            //ファイル存在チェック
            if (File.Exists(Application.StartupPath + "\\" + strFileName))
            {
                //テーブル作成
                FileStream tmpStream;
                string strSQL;

                // The path is built from the executable's folder, not the current directory. The
                // file is read whole with Encoding.Default, which on .NET Framework is the system
                // ANSI code page, so the script must be saved in that encoding for non-ASCII text
                // to survive.
                tmpStream = File.OpenRead(Application.StartupPath + "\\" + strFileName);
                StreamReader strmr = new StreamReader(tmpStream, System.Text.Encoding.Default);
                strSQL = strmr.ReadToEnd();
                tmpStream.Close();

                string strErrMsg = "";

                //SQLの実行
                try
                {
                    // The whole main script goes to the server as one NonQuery call inside a
                    // transaction. Because myTransaction is set, NonQuery rethrows instead of
                    // showing its own dialog, so any failure reaches the catch below and is rolled
                    // back there.
                    BeginTransaction();
                    NonQuery(strSQL);
                    Commit();
                }
                catch (Exception ex)
                {
                    strErrMsg = ex.Message;
                    MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Rollback();// データベースコミット取消
                    // Application.Exit asks the message loops to close but does not stop this
                    // method. The following return 0 still runs, so the caller still receives the
                    // failure code.
                    Application.Exit();
                    return 0;
                }


                // These scripts run in array order only after the main script has committed, each
                // in its own transaction. If a later file is missing or fails, the scripts before
                // it stay committed.
                string[] strProcSqlFile = new string[5];
                strProcSqlFile[0] = "prdDeleteGroup.sql";
                strProcSqlFile[1] = "prdDeleteGroup_SubManagerBak.sql";
                strProcSqlFile[2] = "prdDeleteGroup_UserUpd.sql";
                strProcSqlFile[3] = "prdUpdatePrintedData.sql";
                strProcSqlFile[4] = "trNextReset_GroupLimit.sql";

                // The bound is written as 5 and matches the array length, so adding a script means
                // changing both the array size and this bound.
                for(int iCount=0; iCount < 5; iCount++)
                {
                    if (File.Exists(Application.StartupPath + "\\" + strProcSqlFile[iCount]))
                    {
                        tmpStream = File.OpenRead(Application.StartupPath + "\\" + strProcSqlFile[iCount]);
                        StreamReader streamProc = new StreamReader(tmpStream, System.Text.Encoding.Default);
                        strSQL = streamProc.ReadToEnd();
                        tmpStream.Close();

                        //SQLの実行
                        try
                        {
                            BeginTransaction();
                            NonQuery(strSQL);
                            Commit();
                        }
                        catch (Exception ex)
                        {
                            strErrMsg = ex.Message;
                            MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Rollback();// データベースコミット取消
                            Application.Exit();
                            return 0;
                        }

                    }
                    else
                    {
                        // A missing script file returns 0 without calling Application.Exit, unlike
                        // a script that fails to execute.
                        MessageBox.Show(strProcSqlFile[iCount] + Common.GetResourceString("MES_DBCONN_SQLFILE_NOTFOUND"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return 0;
                    }
                }


                //追加Data
                string strQuery;
                // Commit has cleared myTransaction, so no transaction is open from here on.
                // QueryTable and NonQuery therefore report their own errors in a dialog and return
                // null or -1 instead of throwing, and a null reader makes that seeding step be
                // skipped.
                OdbcDataReader odbcReader;

                //Printerのデフォルト情報追加
                strQuery = "SELECT * FROM T_OptionPrinter WHERE IsDefault = 0";
                odbcReader = QueryTable(strQuery);
                // Every seeding step uses the same pattern: query, then close the reader before
                // calling NonQuery, because the shared connection cannot run another command while
                // this reader is still open.
                if (odbcReader != null )
                {
                    if (!odbcReader.HasRows)
                    {
                        odbcReader.Close();
                        // Inserting this row lets the same SELECT find it on the next run, so
                        // calling CreateDB again does not add a second default printer row.
                        strQuery = "INSERT INTO T_OptionPrinter (PrinterDriverName, IsDefault) Values ('Hyper Printer(PrintBarrier)', 0);";
                        NonQuery(strQuery);
                    }
                    else
                    {
                        odbcReader.Close();
                    }
                }

                //WorkGroup Data
                strQuery = "SELECT id FROM T_Group WHERE Type = 1";
                // This try covers only the seeding steps. OdbcException and any other exception
                // both show the same dialog and return 0, with no rollback, since nothing here
                // runs inside a transaction.
                try
                {
                    odbcReader = QueryTable(strQuery);
                    if (odbcReader != null)
                    {
                        if (!odbcReader.HasRows)
                        {
                            odbcReader.Close();
                            // The inserted group has id 1 and Type 1, which is exactly the row the
                            // SELECT above checks for.
                            strQuery = GetStrInsertWorkGroup();
                            NonQuery(strQuery);
                        }
                        else
                        {
                            odbcReader.Close();
                        }
                    }

                    //WorkGroupLimit Data
                    strQuery = "SELECT id FROM T_GroupLimit WHERE id = '1'";
                    odbcReader = QueryTable(strQuery);
                    if (odbcReader != null)
                    {
                        if (!odbcReader.HasRows)
                        {
                            odbcReader.Close();
                            // The row inserted here has id 1, so the check above finds it on later
                            // runs.
                            strQuery = GetStrInsertWorkGroupLimit();
                            NonQuery(strQuery);
                        }
                        else
                        {
                            odbcReader.Close();
                        }
                    }

                    // 初期ページグループのレコード登録
                    InsertDefultPageGroupTrace(ref odbcReader);

                    //A defaul value of T_HeadFoot
                    InsertDefultHeadFoot(ref odbcReader);

                    //A defaul value of T_Stamp
                    InsertDefaultStampSetting();

                    //A defaul value of T_GroupRyoutSetting
                    InsertWorkGroupRyoutSetting(ref odbcReader);

                    //A defaul value of T_GroupAllowPrinter
                    InsertWorkGroupAllowPrinter(ref odbcReader);

                    //Optionのデフォルト情報追加
                    strQuery = "SELECT * FROM T_Option";
                    // This check looks at the whole table rather than a particular id. The option
                    // row is inserted only when T_Option has no rows at all.
                    odbcReader = QueryTable(strQuery);
                    if (odbcReader != null)
                    {
                        if (!odbcReader.HasRows)
                        {
                            odbcReader.Close();
                            strQuery = GerStrInsertOption();
                            NonQuery(strQuery);
                        }
                        else
                        {
                            odbcReader.Close();
                        }
                    }
                }
                catch (OdbcException oed)
                {
                    string strErrMsg1 = oed.Message;
                    MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg1), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }
                catch (Exception ed)
                {
                    string strErrMsg2 = ed.Message;
                    MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg2), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return 0;
                }

                // A result of 1 means the scripts ran. A seeding step whose QueryTable returned
                // null or whose NonQuery returned -1 has already shown a dialog and does not
                // change this result.
                return 1;
            }
			else
			{
				//SQLファイルが見つからない
				MessageBox.Show(strFileName + Common.GetResourceString("MES_DBCONN_SQLFILE_NOTFOUND"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				// 0 is returned here before anything has been executed on the server.
				return 0;
			}
        }

		/// <summary>
		/// SQLサーバー接続
		/// </summary>
		/// <param name="server">サーバー名</param>
		/// <param name="user">DB接続のユーザー名</param>
		/// <param name="pwd">DB接続のパスワード</param>
		/// <param name="DataBase">DB名</param>
		/// <returns>実行結果（1:正常、0:異常）</returns>
		/// <remarks>
		/// 		<para>このメソッドでは、SQLサーバー接続を行います。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		///		<para>　Server	       Input			サーバー名		</para>
		///		<para>　User		   Input			SQLサーバーへ接続するユーザー名		</para>
		///		<para>　Pwd		       Input			パスワード		</para>
		///		<para>　DataBase	   Input			データベース名		</para>
		///		
		/// 		<para>　　　</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   int nFlg;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     nFlg = CAccessDB::ConnectDB(server, user, pwd, database);</para>
		/// 		<para>
		/// 		　  </para>
		/// 
		/// </remarks>
		public static int ConnectDB(string server, string user, string pwd, string DataBase)
		{
			// A new connection object replaces the shared one on every call. The earlier object,
			// if any, is left as it was.
			connection = new OdbcConnection();
			
			// The static fields are assigned before Open is called, so they keep these values even
			// when Open fails and 0 is returned.
			sServerName = server;
			sDBName = DataBase;
			sDBUserID = user;
			sDBPWD = pwd;

			// Selects the "{SQL Server}" ODBC driver and joins the values unescaped as
			// semicolon-separated pairs. For example, server "srv", user "u", pwd "p" and database
			// "db" give driver={SQL Server};server=srv;uid=u;pwd=p;database=db;.
			string conStr = "driver={SQL Server};server=" + server + ";uid=" + user + ";pwd=" + pwd + 
				";database=" + DataBase + ";";
			
			connection.ConnectionString = conStr;
			try
			{
				// If Open fails, either catch shows the same dialog and the method returns 0.
				// Returning 1 means the shared connection is open.
				connection.Open();
			}
            catch (System.Data.Odbc.OdbcException ed)
			{
				string strErrMsg = ed.Message;
				MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 0;
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return 0;
			}
			return 1;
		}
		
		/// <summary>
		/// SQLサーバー切断
		/// </summary>
		/// <returns>実行結果（0:正常、-1:異常）</returns>
		/// <remarks>
		///         <para>このメソッドでは、SQLサーバー切断を行います。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　なし</para>
		/// 
		/// 		<para>　　　</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   int nFlg;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     nFlg = CAccessDB::CloseDB();</para>
		/// 		<para>
		/// 		　  </para>
		/// 
		/// </remarks>
		public static int CloseDB()
		{
			try
			{
				// The return codes here are 0 and -1, unlike the 1 and 0 of ConnectDB. If no
				// connection was ever created, the NullReferenceException lands in the general
				// catch and -1 is returned.
				if (connection.Database != "")
				{
					connection.Close();
				}
			}
            catch (System.Data.Odbc.OdbcException ed)
			{
				string strErrMsg = ed.Message;
				MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				MessageBox.Show(Common.GetResourceString("MES_DBCONN_CONT_DB", "\n" + strErrMsg), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			return 0;
		}
		
		/// <summary>
        /// ODBC.NETを使用して、DataSetを作成します
		/// </summary>
		/// <param name="QueryStr">select文字列</param>
		/// <param name="srcTable">DataSet内のDataTabel名前</param>
		/// <returns>DataSet</returns>
		/// <remarks>
		///         <para>このメソッドでは、ODBC.NETを使用して、DataSetを作成します。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　QueryStr       Input			        データソースからレコードを取得する</para>
		/// 						<para>						　SELECT SQL命令を文字列で指定する。</para>
		/// 						<para>						　SQL命令の代わりに、ストアドプロシジャ名</para>
		/// 						<para>						　やテーブル名を指定することもできます。</para>
		/// 		<para>　srcTable      Input			        DataSet内のテーブル名</para>
		/// 	　　　	<para>						当メソッドにより作成されたDataTabel名前。</para>
		/// 
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   System.Data.DataSet objSet;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     objSet = CAccessDB::Fill("select * from T_History", "History");</para>
		/// 		<para>
		/// 		　  </para>
		/// 	
		/// </remarks>
		public static DataSet Fill(string QueryStr, string srcTable)
		{
            // The adapter creates or fills a DataTable named srcTable. With no transaction open, a
            // failure yields null after a dialog; with one open, the exception propagates instead.
            DataSet myDataSet = new DataSet();
			try
			{
				OdbcCommand myCommand = new OdbcCommand(QueryStr, connection);
				myCommand.CommandTimeout = nTimeout;
				// Enlisting the command means the query runs inside the caller's open transaction
				// and sees its uncommitted changes.
				if (myTransaction != null)
					myCommand.Transaction = myTransaction;
				OdbcDataAdapter myDataAdapter = new OdbcDataAdapter(myCommand);
				myDataAdapter.Fill(myDataSet, srcTable);
			}
			catch (OdbcException od)
			{
				string strErrMsg = od.Message;
				myDataSet = null;
				// While a transaction is open, the error is rethrown so the caller can roll back,
				// and no dialog is shown. The dialog appears only in the no-transaction case.
				if (myTransaction != null)
					throw od;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				myDataSet = null;
				if (myTransaction != null)
					throw ed;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return myDataSet;
		}

		/// <summary>
        /// ODBC.NETを使用して、DataSetを作成します
		/// </summary>
		/// <param name="QueryStr">select文字列</param>
		/// <returns>DataSet</returns>
		/// <remarks>
        ///         <para>このメソッドでは、ODBC.NETを使用して、DataSetを作成します。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　QueryStr       Input			        データソースからレコードを取得する</para>
		/// 						<para>						　SELECT SQL命令を文字列で指定する。</para>
		/// 						<para>						　SQL命令の代わりに、ストアドプロシジャ名</para>
		/// 						<para>						　やテーブル名を指定することもできます。</para>
		/// 	
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   System.Data.DataSet objSet;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     objSet = CAccessDB::Fill("select * from T_History");</para>
		/// 		<para>
		/// 		　  </para>
		/// 	
		/// </remarks>
		public static DataSet Fill(string QueryStr)
		{
            DataSet myDataSet = new DataSet();
			try
			{
				OdbcCommand myCommand = new OdbcCommand(QueryStr, connection);
				myCommand.CommandTimeout = nTimeout;
				if (myTransaction != null)
					myCommand.Transaction = myTransaction;
				OdbcDataAdapter myDataAdapter = new OdbcDataAdapter(myCommand);
				// Without a table name, the adapter names the first table "Table", which is why
				// callers such as isTableOK read Tables[0].
				myDataAdapter.Fill(myDataSet);
			}
			catch (OdbcException od)
			{
				string strErrMsg = od.Message;
				myDataSet = null;
				if (myTransaction != null)
					throw od;
				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				myDataSet = null;
				if (myTransaction != null)
					throw ed;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
            return myDataSet;
		}
		
		/// <summary>
        /// ODBC.NETを使用して、OdbcDataReaderを返します
		/// </summary>
		/// <param name="QueryStr">select文字列</param>
		/// <returns>成功したら、OdbcDataReader、失敗時に、NULLを返します</returns>
		/// <remarks>
		/// 		<para>このメソッドでは、ODBC.NETを使用して、OdbcDataReaderを作成します。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　QueryStr       Input			        データソースからレコードを取得する</para>
		/// 						<para>						　SELECT SQL命令を文字列で指定する。</para>
		/// 						<para>						　SQL命令の代わりに、ストアドプロシジャ名</para>
		/// 						<para>						　やテーブル名を指定することもできます。</para>
		/// 	
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   OdbcDataReader objReader;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     objReader = CAccessDB::QueryTable("select * from T_History");</para>
		/// 		<para>
		/// 		　  </para>
		/// 	
		/// </remarks>
		public static OdbcDataReader QueryTable(string QueryStr)
		{
			// Returns an open reader that the caller must close before running another command on
			// the shared connection, as CreateDB does. Null is returned only on failure with no
			// transaction open.
			string sqlStr = QueryStr;
			OdbcDataReader dr;
			OdbcCommand cmd;
			try
			{
				cmd = new OdbcCommand(sqlStr, connection);
				cmd.CommandTimeout = nTimeout;
				if (myTransaction != null)
					cmd.Transaction = myTransaction;
				dr = cmd.ExecuteReader();
			}
			catch (OdbcException od)
			{
				string strErrMsg = od.Message;
				if (myTransaction != null)
					throw od;
				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				if (myTransaction != null)
					throw ed;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return dr;
		}
		
		
		/// <summary>
        /// ODBC.NETを使用して、OdbcDataReaderを返します
		/// 処理失敗時、指定の画面を親としてメッセージを表示します
		/// </summary>
		/// <param name="QueryStr">select文字列</param>
		/// <param name="Forms">処理失敗する画面</param>
		/// <returns>成功したら、OdbcDataReader、失敗時に、NULLを返します</returns>
		/// <remarks>
		/// 		<para>このメソッドでは、ODBC.NETを使用して、OdbcDataReaderを作成します。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　QueryStr       Input			        データソースからレコードを取得する</para>
		/// 						<para>						　SELECT SQL命令を文字列で指定する。</para>
		/// 						<para>						　SQL命令の代わりに、ストアドプロシジャ名</para>
		/// 						<para>						　やテーブル名を指定することもできます。</para>
		/// 	
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   OdbcDataReader objReader;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     objReader = CAccessDB::QueryTableReport("select * from T_History", this);</para>
		/// 		<para>
		/// 		　  </para>
		/// 	
		/// </remarks>
		public static OdbcDataReader QueryTableReport(string QueryStr, Form Forms)
		{
			string sqlStr = QueryStr;
			OdbcDataReader dr;
			OdbcCommand cmd;
			try
			{
				cmd = new OdbcCommand(sqlStr, connection);
				cmd.CommandTimeout = nTimeout;
				if (myTransaction != null)
					cmd.Transaction = myTransaction;
				dr = cmd.ExecuteReader();
			}
			catch (OdbcException od)
			{
				string strErrMsg = od.Message;
				if (myTransaction != null)
					throw od;

				// Passing Forms makes the error dialog owned by that window, so it appears over
				// it; otherwise this behaves the same as QueryTable.
				MessageBox.Show(Forms, strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				if (myTransaction != null)
					throw ed;

				MessageBox.Show(Forms, strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return dr;
		}
		
		
		/// <summary>
		/// command対象SQL Queryを実行します。
		/// </summary>
		/// <param name="sqlStr">SQL文字列</param>
		/// <returns>影響を受けた行数</returns>
        /// <remarks>
        /// <para>エラーが発生する場合、このメソッドが-1を返す</para>
        /// </remarks>
		/// <exception cref="OdbcException">Odbc例外</exception>
		public static int NonQuery(string sqlStr)
		{
			// The result is ExecuteNonQuery's count. That count is -1 for statements other than
			// INSERT, UPDATE and DELETE, so -1 does not always mean an error. For example, a
			// one-row INSERT returns 1, while a CREATE TABLE returns -1.
			OdbcCommand cmd = new OdbcCommand(sqlStr, connection);
            cmd.CommandTimeout = nTimeout;
			if (myTransaction != null)
				cmd.Transaction = myTransaction;
			int intRecordCnt = 0;
			try
			{
				intRecordCnt = cmd.ExecuteNonQuery();
			}
			catch (OdbcException od)
			{
				string strErrMsg = od.Message;
				intRecordCnt = -1;
				// While a transaction is open, the exception propagates to the caller. Otherwise a
				// dialog is shown and -1 is returned.
				if (myTransaction != null)
					throw od;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);

				return intRecordCnt;
			}
			catch (Exception ed)
			{
				string strErrMsg = ed.Message;
				intRecordCnt = -1;
				if (myTransaction != null)
					throw ed;

				MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);

				return intRecordCnt;
			}
			return intRecordCnt;
		}
		
		/// <summary>
		/// SQLサーバー接続
		/// </summary>
		/// <returns>接続ステータス</returns>
		/// <remarks>
		/// 		<para>このメソッドでは、レジストリのDB情報でSQLサーバー接続を行います。</para>
		/// 
		/// 		<para>　</para> 
		/// 		<para>　変数　　　　　名　（I/O）　　説　　明</para>
		/// 		<para>　なし</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   bool bFlg;</para>
		/// 		<para>　　</para>
		/// 　　　			<para>     bFlg = CAccessDB::ConnectDB();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
		public static bool ConnectDB()
		{
			//DB情報読み込み
			string sServerName = CAccessReg.CReadRegServerName();
			// These locals shadow the static fields of the same name, so this overload leaves the
			// statics untouched. They are filled only by the four-argument overload it calls
			// below. The password is not validated and may be null or empty.
			string sDBName = CAccessReg.CReadRegDBName();
			string sDBUserID = CAccessReg.CReadRegDBUserID();
			string sDBPassWord = CAccessReg.CReadRegDBPwd();
			if (sServerName == null || sDBName == null || sDBUserID == null )
			{
				return false;
			}
			else
			{
				// Whitespace-only values count as missing. For example, a server name of "  "
				// trims to length 0, so false is returned before any connection attempt.
				if (sServerName.Trim().Length == 0 || sDBName.Trim().Length == 0 || sDBUserID.Trim().Length == 0)
				{
					return false;
				}
			}

			//正常にDBに接続できるかどうかチェック
			if (ConnectDB(sServerName, sDBUserID, sDBPassWord, sDBName) == 0)
			{
				// false covers both missing registry values and a failed Open. In the second case,
				// the four-argument ConnectDB has already shown its dialog.
				return false;
			}
			else
			{
				return true;
			}
		}
		
		
		/// <summary>
		/// SQLトランザクション処理キャンセル
		/// </summary>
		/// <remarks>
		/// 		<para>このメソッドでは、SQLトランザクション処理キャンセルを行います。</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   </para>
		/// 　　　			<para>     CAccessDB::Rollback();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
		public static void Rollback()
		{
			try
			{
				// Clearing the field after a successful rollback sends the helpers back to dialog
				// mode. With no transaction open, the Rollback call throws a
				// NullReferenceException, and the general catch finds the field null and stays
				// silent. If the rollback itself fails, the field keeps its value.
				myTransaction.Rollback();
				myTransaction = null;
			}
			catch (OdbcException od)
			{
                // The dialog is shown only while the transaction still reports a connection.
                if (myTransaction.Connection != null)
                {
                    string strErrMsg = od.Message;
                    MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
			}
			catch (Exception ed)
			{
                if (myTransaction != null)
                {
                    if (myTransaction.Connection != null)
                    {
                        string strErrMsg = ed.Message;
                        MessageBox.Show(strErrMsg + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
			}
		}
		
		/// <summary>
		/// SQLトランザクション処理確定
		/// </summary>
		/// <remarks>
		/// 		<para>このメソッドでは、SQLトランザクション処理確定を行います。</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   </para>
		/// 　　　			<para>     CAccessDB::Commit();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
		public static void Commit()
		{
			// There is no catch here. If the commit throws, the exception propagates and
			// myTransaction is not cleared, so the caller can still call Rollback, as CreateDB
			// does.
			myTransaction.Commit();
			myTransaction = null;
		}
		
		/// <summary>
		/// SQLトランザクション処理開始
		/// </summary>
		/// <remarks>
		/// 		<para>このメソッドでは、SQLトランザクション処理開始を行います。</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>   </para>
		/// 　　　			<para>     CAccessDB::BeginTransaction();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
		public static void BeginTransaction()
		{
			// The connection must already be open through ConnectDB. Only one transaction is
			// tracked: calling this again overwrites the field.
			myTransaction = connection.BeginTransaction();
		} 
		
		/// <summary>
		/// データベーステーブルがあるかどうかCheck
		/// </summary>
		/// <returns>Databaseの正常判定</returns>
		/// <remarks>
		/// 		<para>データベーステーブルがあるかどうかCheck</para>
		/// 		<para>
		///          【サンプル】
		///                                </para>
		/// 		<para>     CAccessDB::isTableOK();</para>
		/// 		<para>
		/// 		　  </para>
		/// </remarks>
		public static bool isTableOK()
		{
			//DB内のTable存在チェック
			string sSQL = "Select (a1.cnt * a2.cnt * a3.cnt * a4.cnt * a5.cnt * a6.cnt * a7.cnt * a8.cnt * a9.cnt * a10.cnt * a11.cnt * a12.cnt * a13.cnt * a14.cnt * a15.cnt * a16.cnt * a17.cnt * a18.cnt * a19.cnt * a20.cnt * a21.cnt * a22.cnt * a23.cnt * a24.cnt * a25.cnt * a26.cnt * a27.cnt * a28.cnt * a29.cnt * a30.cnt * a31.cnt * a32.cnt * a33.cnt * a34.cnt * a35.cnt * a36.cnt * a37.cnt * a38.cnt) as result "
				+ "From (select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_SubManager]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a1, "
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Authority]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a2,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DomainServerInfo]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a3,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogSchedule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a4,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogScheduleOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a5,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Option]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a6,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_OptionOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a7,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_History]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a8,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportRule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a9,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportRuleOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a10,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LogAutoDel]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a11,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Account]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a12,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Group]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a13,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Limit]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a14,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_LimitOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a15,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_JobTitle]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a16,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PrintLog]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a17,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupLimit]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a18,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupLimitOther]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a19,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PrintedData]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a20,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DM_Account]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a21,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DM_Group]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a22,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Group_Relation]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a23,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_OptionPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a24,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PageTrace]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a25,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_PageGroupTrace]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a26,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_HeadFoot]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a27,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_Stamp]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a28,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupRyoutSetting]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a29,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_RyoutSetting]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a30,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupDocumentSet]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a31,"
				+ "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_DocumentSet]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a32,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupAllowPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a33,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_GroupAllowPrinterSub]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a34,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_AllowPrinter]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a35,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_AllowPrinterSub]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a36,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportSchedule]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a37,"
                + "(select count(*) as cnt from dbo.sysobjects where id = object_id(N'[dbo].[T_ReportSchedule_Mail]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) a38;";
			try
			{
				// Each subquery counts sysobjects rows for one named user table, giving 0 or 1,
				// and the result is the product of all 38 counts. If every table exists, 1×1×…×1 =
				// 1 and the method returns true; if one is missing, the product is 0 and it
				// returns false. When Fill returns null, ds.Tables throws and the catch returns
				// false.
				DataSet ds = Fill(sSQL);
				DataRow dr;
				dr = ds.Tables[0].Rows[0];
				//「38」はPrintBarrierで使用していたテーブルの個数
                if (dr["result"].ToString() == "1")
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		} 
		/// <summary>
		/// Sqlから指定の１カラムのみのオブジェクトを抽出
		/// </summary>
		/// <param name="strSql">SQL文字列</param>
		/// <returns>Sqlから指定の１カラムのオブジェクト</returns>
		public static string GetADataString(string strSql)
		{
			// No transaction is attached and there is no catch, so errors propagate to the caller.
			// ExecuteScalar returns the first column of the first row. With no rows it returns
			// null, which maps to an empty string; a database NULL comes back as DBNull, whose
			// ToString is also empty.
			OdbcCommand cmd = new OdbcCommand(strSql, connection);
			cmd.CommandTimeout = nTimeout;
			Object myObj = cmd.ExecuteScalar();
			if (myObj != null)
			{
				return myObj.ToString();
			}
			else
			{
                return "";
			}
		}
		#region プロパティー
		/// <summary>
		/// commandオブジェクトの実行時間を取得/設定します
		/// </summary>
		/// <returns>なし</returns>
        /// <remarks>
        /// この値はデフォルト30
        /// </remarks>
		public static int Timeout
		{
			get{return nTimeout;}
			// Values of zero or less are ignored. For example, setting Timeout to 0 leaves the
			// previous value in place.
			set{if(value > 0) nTimeout = value;}
		}
		#endregion プロパティー

		#region publicメソッド

		#endregion publicメソッド

		#region privateメソッド
		// 初期ページグループのレコード登録
		public static void InsertDefultPageGroupTrace(ref OdbcDataReader odbc)
        {
            // Uses the same check-then-insert pattern as CreateDB, keyed on GroupID 1. Through the
            // ref parameter, the caller's variable ends up holding this reader, either closed or
            // null.
            string strInsert = "SELECT GroupID FROM T_PageGroupTrace WHERE GroupID = '1'";
            odbc = QueryTable(strInsert);

            if (odbc != null)
            {
                if (!odbc.HasRows)
                {
                    odbc.Close();
					strInsert = "INSERT INTO T_PageGroupTrace (GroupID) Values (1)";
                    NonQuery(strInsert);
                }
                else
                {
                    odbc.Close();
                }
            }
        }
    

		/// <summary>
		/// T_HeadFootの初期レコードを登録します。
		/// </summary>
		public static void InsertDefultHeadFoot(ref OdbcDataReader odbc)
		{
			//-------------------------------------------------------
			//1 / ? ページ
			//----------------------------------
			string strInsert=string.Format("INSERT INTO T_HeadFoot ("
				+"Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char)"
				+" VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')"
				,"1 / ? ページ"
				,""
				,""
				,""
				,""
				,"<ページ> / <総ページ> ページ"
				,"");

			// Unlike the other seeding steps, none of these four inserts is preceded by an
			// existence check, and the ref parameter is not read. Every call adds all four
			// templates. The seven format values fill the seven columns in order, and the
			// angle-bracket tokens are stored as plain text.
			NonQuery(strInsert);
			//-------------------------------------------------------
			//ページ・日付
			//----------------------------------
		
			strInsert=string.Format("INSERT INTO T_HeadFoot ("
				+"Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char)"
				+" VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')"
				,"ページ・日付"
				,""
				,""
				,""
				,""
				,"<ページ> ページ"
				,"<日付>");
			
			NonQuery(strInsert);
			//-------------------------------------------------------
			//アカウント名・ページ・日付
			//----------------------------------
			strInsert=string.Format("INSERT INTO T_HeadFoot ("
									+"Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char)"
									+" VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')"
				,"アカウント名・ページ・日付"
				,""
				,""
				,"<アカウント名>"
				,""
				,"<ページ> ページ"
				,"<日付>");
			
			// This template places the account token in Head_Right_Char, the fourth column. It
			// also shares the page-count footer format used by the second template.
			NonQuery(strInsert);
			//-------------------------------------------------------
			//社外秘・文書名・ページ
			//----------------------------------
			strInsert=string.Format("INSERT INTO T_HeadFoot ("
				+"Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char, Foot_Left_Char, Foot_Center_Char, Foot_Right_Char)"
				+" VALUES ('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}')"
				,"社外秘・文書名・ページ"
				,"社外秘"
				,""
				,"<文書名>"
				,""
				,"<ページ> ページ"
				,"");
			
			NonQuery(strInsert);
		}

		/// <summary>
		/// T_Stampの初期レコードを登録します。
		/// </summary>
		public static void InsertDefaultStampSetting()
		{
            string strInsert;

            // string.Format is called with no arguments and the text contains no braces, so it
            // returns the text unchanged and acts only as concatenation. The four stamp rows
            // differ only in Stamp_Name and Stamp_Char; all four are inserted on every call
            // without an existence check.
            strInsert = string.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
				+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
				+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B)  VALUES ('社外秘', '社外秘', 30, 0, 70, "
				+ "'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)"
				);
			NonQuery(strInsert);

			//STMP_CONFIDENTIAL_Value
			strInsert = string.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
				+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
				+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B)  VALUES ('CONFIDENTIAL', 'CONFIDENTIAL', 30, 0, 70, "
				+ "'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)"
				);

			NonQuery(strInsert);
			//STMP_CONFIDENTIAL_DATE_VALUE
			strInsert = string.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
				+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
				+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B)  VALUES ('社外秘・日付', '社外秘 <日付>', 30, 0, 70, "
				+ "'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)"
				);
			NonQuery(strInsert);
			//STMP_MACHINE_DATE_VALUE  マシン名・日付
			strInsert = string.Format("INSERT Into T_Stamp (Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, "
				+ " Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, "
				+ " Stamp_Color_R, Stamp_Color_G, Stamp_Color_B)  VALUES ('マシン名・日付', '<マシン名> <日付>', 30, 0, 70, "
				+ "'ＭＳ Ｐゴシック', '0', 48, '128', 0, 0, 0)"
				);
			NonQuery(strInsert);
		}

		/// <summary>
		/// 挿入WorkGroupのSQL。
		/// </summary>
        public static string GetStrInsertWorkGroup()
        {
            // Inserts id 1 with Type 1, which is the pair the CreateDB check for Type = 1 looks
            // for; Parent is 0.
            string strInsert = "INSERT INTO T_Group (id, GroupName, Parent, GroupID_Limit, Type, ReportID) "
                + "Values (1, 'WorkGroup', 0, 0, 1, '999999')";
            return strInsert;
        }

		/// <summary>
		/// 挿入WorkGroupLimitのSQL。
		/// </summary>
		public static string GetStrInsertWorkGroupLimit()
		{
		
			// The 13 columns are matched by position to the 13 values, so the column list and the
			// VALUES list must stay aligned when either one is edited.
			string strInsert = "INSERT INTO T_GroupLimit (id, Flag_Limit, Group_Flag_Limit, Group_Pages_Clr, Group_Pages_Mono, "
				+ "Account_Flag_Limit, Account_Pages_Clr, Account_Pages_Mono, Pages_File, Flag_Print, UpdateType, Update_Time, Update_Day) "
				+ "VALUES(1, 2, 2, 20, 100, 2, 20, 100, 10, 1, 2, 23, 1)";
		
			return strInsert;
		}

		/// <summary>
		/// 挿入OptionのSQL。
		/// </summary>
		public static string GerStrInsertOption()
		{
            string strKeyEnc = "";
			// Key is a reserved word in T-SQL, which is why the column name is bracketed.
			// strKeyEnc is placed inside a quoted literal through the {0} placeholder.
			string strInsert = string.Format("INSERT INTO T_Option (Flag_UserAdd, Flag_LogInCheck, [Key], Flag_ReportSchedule, Flag_LogScheduleUse) "
				+ "VALUES(1, 1, '{0}', 1, 1)", strKeyEnc);
		
			return strInsert;
		}

		/// <summary>
		/// A function that inserts a record of T_GroupRyoutSetting.
		/// </summary>
		/// <param name="odbc"></param>
		/// <returns></returns>
		public static bool InsertWorkGroupRyoutSetting(ref OdbcDataReader odbc)
		{
			// Returns false only when the insert runs and returns 0 or less, such as -1 after an
			// error dialog. It returns true when the row already exists, when the insert succeeds,
			// or when the query failed and returned null, because in that case the whole step is
			// skipped.
			string strQuery = "SELECT GroupID FROM T_GroupRyoutSetting WHERE GroupID = 1";
			odbc = QueryTable(strQuery);
			if (odbc != null)
			{
				if (!odbc.HasRows)
				{
					odbc.Close();
					strQuery = "INSERT INTO T_GroupRyoutSetting (GroupID) VALUES (1)";
					int nRes = NonQuery(strQuery);
					if (nRes <= 0)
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
		/// A function that inserts a record of T_GroupAllowPrinter.
		/// </summary>
		/// <param name="odbc"></param>
		/// <returns></returns>
		public static bool InsertWorkGroupAllowPrinter(ref OdbcDataReader odbc)
		{
			// Follows the same rules as InsertWorkGroupRyoutSetting, but against
			// T_GroupAllowPrinter and keyed on GroupID 1.
			string strQuery = "SELECT GroupID FROM T_GroupAllowPrinter WHERE GroupID = 1";
			odbc = QueryTable(strQuery);
			if (odbc != null)
			{
				if (!odbc.HasRows)
				{
					odbc.Close();
					strQuery = "INSERT INTO T_GroupAllowPrinter (GroupID) VALUES (1)";
					int nRes = NonQuery(strQuery);
					if (nRes <= 0)
						return false;
				}
				else
				{
					odbc.Close();
				}
			}
			return true;
		}

		#endregion privateメソッド

	}
}
