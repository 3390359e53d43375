/*
 * Reads and writes program settings stored as named values under one HKLM key, plus an append-only
 * text log. Every reader opens the key read-only. The plain string readers return null when
 * anything fails. The other readers, when a value cannot be read, create the key, write a built-in
 * default and return that default, or 0 if the write throws. Every setter opens or creates the key
 * for writing, stores the value, and reports errors in a message box instead of throwing. The
 * schedule setters first clamp their input into a fixed range.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// レジストリへのアクセスを支援します。
	/// </summary>
	public class CAccessReg
	{
		#region レジストリへのアクセスを支援します。
		//ユーザー管理機能スケジュール情報をレジストリに格納するためのキー
		//ユーザー情報に変更があった時にこの値を変更し、ユーザー管理機能本体でキーを監視し、
		//値に変更があったらスケジュール設定ファイルを再読み込みし、ユーザーページを更新
		private static string strUserSchedule = "UserSchedule";
		/// <summary>
		/// strUserDay, strUserWeek and strUserTime name values under strRegManagerKey. Their
		/// readers seed each one as 0 when it is missing, and their setters clamp before writing:
		/// day to 1–28, week to 0–6, time to 0–23.
		/// </summary>
		private static string strUserDay = "UserDay";
		private static string strUserWeek = "UserWeek";
		private static string strUserTime = "UserTime";
		//ユーザー管理csvファイルのパス
		private static string strUserInfoPath = "UserInfoPath";

		//ユーザー管理機能でADが更新中かどうか。ADが更新中はデータ参照を行わない。
		//ver 2.1.0.2
		private static string strADLock = "ADLoadLock";

		/// <summary>
		/// All values live under this HKLM key. Reads need only read access to it; every write
		/// needs administrator rights on the machine.
		/// </summary>
		private static string strRegManagerKey = "SOFTWARE\\TORTELIO\\PrintBarrier Corporate\\MainManager";
		/// <summary>
		/// Default file name that CReadRegSQLFileName writes and returns when the CreateDB SQL File
		/// value cannot be read.
		/// </summary>
		private static string strSQLFileName = "CreateTable.sql";
		/// <summary>
		/// Default text that CReadRegCorporationName writes and returns when the Corporation value
		/// cannot be read.
		/// </summary>
		private static string strCorporationName = "ＦＦＣ";
		/// <summary>
		/// nTcpTimeout, nTcpPort and nBlockSize are the defaults seeded by CReadRegTcpTimeOut,
		/// CReadRegTcpPort and CReadRegTcpBlockSize. Each is stored as a DWORD because it goes
		/// through SetValue(string, int).
		/// </summary>
		private static int nTcpTimeout = 3600;
		private static int nTcpPort = 1024;
		private static int nBlockSize = 1024;
		/// <summary>
		/// Default that CReadRegDbConnectFlag writes as DBConnectFlag and returns when the stored
		/// flag cannot be read.
		/// </summary>
		private static int connectFlag = 1;
		/// <summary>
		/// Default for LogQueryTimeOut. It is returned only when the value was missing and writing
		/// it succeeded; a failed write yields 0 instead.
		/// </summary>
		private static int nLogQueryTimeout = 600;


		/// <summary>
		/// 標準のコンストラクタです。
		/// </summary>
		public CAccessReg()
		{
			
		}

		/// <summary>
		/// サーバ名をレジストリから読み込みます
		/// </summary>
		/// <returns>サーバ名</returns>
		public static string CReadRegServerName()
		{
			RegistryKey regkey;
			object regValue = null;

			// Every read opens the key read-only, so read access to HKLM is enough. A missing key
			// or value makes the catch run, and this returns null.
			try
			{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"ServerName");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				return regValue.ToString();
			}
			//何らかのエラー
			catch{
				//取得失敗
				return null;
			}
		}

		/// <summary>
		/// ＤＢ名をレジストリから読み込みます
		/// </summary>
		/// <returns>ＤＢ名</returns>
		public static string CReadRegDBName()
		{
			// Same flow as CReadRegServerName. The stored value goes through ToString, so a value
			// stored as a DWORD comes back as decimal text, e.g. 5 gives "5".
			RegistryKey regkey;
			object regValue = null;

			try
			{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"DBName");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				return regValue.ToString();
			}
			//何らかのエラー
			catch{
				//取得失敗
				return null;
			}
		}

		/// <summary>
		/// ＤＢ接続ユーザー名をレジストリから読み込みます
		/// </summary>
		/// <returns>接続者名</returns>
		public static string CReadRegDBUserID()
		{
			// Callers get null rather than an exception on any failure. A null result therefore
			// covers both a missing key and a missing value, and the two cannot be told apart
			// here.
			RegistryKey regkey;
			object regValue = null;

			try
			{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"DBUserID");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				return regValue.ToString();
			}
			//何らかのエラー
			catch{
				//取得失敗
				return null;
			}
		}

		/// <summary>
		/// ＤＢ接続ＩＤをレジストリに登録します
		/// </summary>
		/// <param name="DBUserID">データベース接続Ｉ</param>
		public static void CSetRegDBUserID(string DBUserID)
		{
			// Every setter uses CreateSubKey, which opens the key for writing and creates the
			// whole path when it is absent. The first write on a fresh machine therefore also
			// builds the key.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				// When the key cannot be opened for writing, the error is shown and the
				// application is asked to exit. Pending messages are then processed, and the
				// method returns without writing anything.
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// SetValue with a string stores REG_SZ text. A null DBUserID makes SetValue throw
				// ArgumentNullException, which lands in the general catch below and is shown as a
				// message.
				regkey.SetValue(
					"DBUserID", DBUserID);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				// ErrorCode is the HRESULT carried by the ExternalException. The dialog shows the
				// message, a newline, the resource label and then that code.
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				// Write errors caught here do not exit the application, unlike a failed
				// CreateSubKey. The caller gets no return value or exception, so it cannot learn
				// that the write failed.
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// サーバ名をレジストリに登録します
		/// </summary>
		/// <param name="ServerName">サーバー名</param>
		public static void CSetRegServerName(string ServerName)
		{
			// Same create-then-write flow as CSetRegDBUserID, but for the ServerName value that
			// CReadRegServerName reads back.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// The ExternalException handler must stay ahead of the Exception handler.
				// ExternalException derives from Exception, and C# rejects a catch clause that an
				// earlier clause already covers.
				regkey.SetValue(
					"ServerName", ServerName);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ＤＢ名をレジストリに登録します
		/// </summary>
		/// <param name="DBName">データベース名</param>
		public static void CSetRegDBName(string DBName)
		{
			// Writes the DBName value that CReadRegDBName returns.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// This write runs only after CreateSubKey succeeded, so regkey is always assigned
				// when this block is reached.
				regkey.SetValue(
					"DBName", DBName);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ＤＢ接続パスワードをレジストリから読み込みます
		/// </summary>
		/// <returns>パスワード</returns>
		public static string CReadRegDBPwd()
		{
			// The result is held in retStr and returned after the try, unlike the other string
			// readers. The outcome is the same: the stored text, or null on any failure.
			RegistryKey regkey;
			object regValue = null;
			string retStr;

			try
			{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"DBPWD");
				//基本レジストリ値をクローズ
				regkey.Close();
				retStr = regValue.ToString();
			}
			//何らかのエラー
			catch{
				//取得失敗
				return null;
			}
			return retStr;
		}

		/// <summary>
		/// ＤＢ接続パスワードをレジストリに登録します
		/// </summary>
		/// <param name="DBPwd">データベースパスワード</param>
		public static void CSetRegDBPwd(string DBPwd)
		{
			// DBPwd is stored as REG_SZ text exactly as given, and CReadRegDBPwd returns it
			// unchanged.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				regkey.SetValue(
					"DBPWD", DBPwd);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ＤＢ接続状態に関する情報をレジストリから読み込みます
		/// </summary>
		/// <returns>鍵となる値</returns>
		public static long CReadRegDbConnectFlag()
		{
			// The number is obtained through GetHashCode. For a REG_DWORD value the registry hands
			// back a boxed Int32, whose hash code is the value itself, so a stored 1 returns 1.
			RegistryKey regkey;
			object regValue;
			// When reading fails, the catch creates the key, writes connectFlag and returns it as
			// a long. That catch has no inner try, so an exception from CreateSubKey or SetValue,
			// such as one caused by missing write rights, reaches the caller.
			long lReturnValue;	//戻り値
			
			// The read uses the name DbConnectFlag while the fallback and the setter write
			// DBConnectFlag. Registry value names are case-insensitive, so all three refer to the
			// same value.
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"DbConnectFlag");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリに登録
				regkey.SetValue(
					"DBConnectFlag", connectFlag); //defaultFlag=1
				//基本レジストリ値をクローズ
				regkey.Close();
				//戻り値にも入れておく
				lReturnValue = (long)connectFlag;		//defaultFlag=1
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ＤＢ接続状態に関する情報をレジストリに登録します
		/// </summary>
		/// <param name="DBConnectFlag">登録する値</param>
		public static void CSetRegDBConnectFlag(int DBConnectFlag)
		{
			// Stores the flag as a DWORD, which CReadRegDbConnectFlag later returns unchanged
			// through GetHashCode.
			RegistryKey regkey;
			
			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// No range check is applied here, so any int, negatives included, is stored
				// exactly as passed.
				regkey.SetValue(
					"DBConnectFlag", DBConnectFlag);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ＴＣＰ接続のブロックサイズに関する情報をレジストリから読み込みます
		/// </summary>
		/// <returns>鍵となる値</returns>
		public static long CReadRegTcpBlockSize()
		{
			// On a read failure the key is created outside any try, so a CreateSubKey failure
			// propagates to the caller. Then nBlockSize is written: a failed write returns 0, and
			// a successful one returns 1024.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"TCP/IP Block Size");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					// Only the SetValue and Close pair is guarded. Its failure becomes the 0
					// result, which the caller can tell apart from the 1024 default.
					regkey.SetValue("TCP/IP Block Size", nBlockSize);
					regkey.Close();
				}
				catch
				{
					// 0 means neither a stored value nor the default could be put in place.
					return 0;
				}
				//戻り値にも入れておく
				return (long)nBlockSize;
			}
			//戻り値を返す
			return lReturnValue;
		}

		/// <summary>
		/// ＴＣＰ接続のタイムアウトに関する情報をレジストリから読み込みます
		/// </summary>
		/// <returns>鍵となる値</returns>
		public static long CReadRegTcpTimeOut()
		{
			// For example, with no TCP/IP Time Out value and write access, this writes 3600 and
			// returns 3600. If SetValue or Close throws in the fallback, it returns 0.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"TCP/IP Time Out");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue("TCP/IP Time Out", nTcpTimeout);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return (long)nTcpTimeout;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ＴＣＰ接続の代替ポートに関する情報をレジストリから読み込みます
		/// </summary>
		/// <returns>鍵となる値</returns>
		public static long CReadRegTcpPort()
		{
			// Uses the same read-or-seed pattern as the other TCP readers; the port seeded when
			// the value is missing is nTcpPort, 1024.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"TCP/IP Default Port Number");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					// Once this write succeeds, later calls read the value through the try path
					// and no longer seed it.
					regkey.SetValue("TCP/IP Default Port Number", nTcpPort);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return (long)nTcpPort;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		///データベース作成時に使うＳＱＬファイルのファイル名をレジストリから読み込みます
		/// </summary>
		/// <returns>データベース作成時に使うＳＱＬファイルのファイル名（ファイルがない場合はnull）</returns>
		public static string CReadRegSQLFileName()
		{
			// Unlike the numeric readers, the fallback CreateSubKey here is guarded. Its failure
			// shows an error, asks the application to exit and returns null.
			RegistryKey regkey;
			object regValue = null;

			try
			{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"CreateDB SQL File");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				return regValue.ToString();
			}
			//何らかのエラー
			catch{
				//基本レジストリ値を作成
				try
				{
					regkey = Registry.LocalMachine.CreateSubKey(
						strRegManagerKey);
				}
				catch (Exception exp)
				{
					MessageBox.Show(exp.Message
						, Common.GetResourceString("ERROR_MESSAGE_TITLE")
						, MessageBoxButtons.OK
						, MessageBoxIcon.Error);
					Application.Exit();
					Application.DoEvents();
					return null;
				}

				// Both outcomes of this write return strSQLFileName, so the caller gets the
				// default name whether or not it was stored.
				try{
					//指定したキーが存在しない＝何も入っていない
					//こうなったときは新規作成モードとする
					//基本レジストリ値に値を登録
					regkey.SetValue(
						"CreateDB SQL File", strSQLFileName);
					//基本レジストリ値をクローズ
					regkey.Close();
				}
				catch
				{
					return strSQLFileName;
				}
				return strSQLFileName;
			}
		}

		/// <summary>
		/// 導入企業名をレジストリから読み込みます
		/// </summary>
		/// <returns>導入企業名（設定がない場合はＦＦＣ）</returns>
		public static string CReadRegCorporationName()
		{
			// Reads the Corporation text. On failure it seeds strCorporationName and returns that
			// default whether or not the write succeeds. The fallback CreateSubKey is not guarded,
			// so its failure reaches the caller.
			RegistryKey regkey;
			object regValue = null;

			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"Corporation");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				return regValue.ToString();
			}
			catch{
				//指定したキーが存在しない＝何も入っていない
				//こうなったときは新規作成モードとする
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				try{
					//基本レジストリ値に値を登録
					regkey.SetValue(
						"Corporation", strCorporationName);
					//基本レジストリ値をクローズ
					regkey.Close();
				}
				catch
				{
					return strCorporationName;
				}

				//戻り値にも入れておく
				return strCorporationName;
			}
		}

		/// <summary>
		/// Ｌｏｇのタイムアウトをレジストリから読み込みます
		/// </summary>
		/// <returns>Ｌｏｇのタイムアウト</returns>
		public static int CReadRegLogQueryTimeOut()
		{
			// Returns an int directly. GetHashCode of a stored DWORD is its value, so a stored 600
			// comes back as 600.
			RegistryKey regkey;
			object regValue;
			int	iReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"LogQueryTimeOut");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				iReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					// A failed write here returns 0 rather than the 600 default, which lets
					// callers see that nothing usable was stored.
					regkey.SetValue("LogQueryTimeOut", nLogQueryTimeout);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return nLogQueryTimeout ;
			}

			//戻り値を返す
			return iReturnValue;
		

		}

		/// <summary>
		/// オプションをレジストリから読み込みます
		/// </summary>
		/// <returns>オプション</returns>
		public static int CReadRegOption()
		{
			// A missing Option value is seeded as 0, and every fallback path returns 0. Callers
			// therefore cannot tell a stored 0 from a missing or unwritable value.
			RegistryKey regkey;
			object regValue;
			int	iReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					"Option");
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				iReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue("Option", 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return iReturnValue;
		

		}

		/// <summary>
		/// Ｌｏｇのタイムアウトをレジストリに登録します
		/// </summary>
		/// <param name="nTimeOut">Ｌｏｇのタイムアウト</param>
		public static void CSetRegLogQueryTimeOut(int nTimeOut)
		{
			// Stores any int as given, with no clamping, and CReadRegLogQueryTimeOut reads it
			// back.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				regkey.SetValue(
					"LogQueryTimeOut", nTimeOut);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		#region ユーザー管理機能スケジュール情報等をレジストリから読み込みます
		/// <summary>
		/// ユーザー管理機能スケジュール情報をレジストリから読み込みます
		/// </summary>
		/// <returns>スケジュール</returns>
		public static long CReadRegUserSchedule()
		{
			// The four schedule readers share this shape: read the DWORD through GetHashCode, or
			// seed 0 and return 0 on failure. The result is a long, although CSetRegUserSchedule
			// stores an int clamped to 0–3.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strUserSchedule);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue(strUserSchedule, 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ユーザー管理機能の情報収集日をレジストリから読み込みます
		/// </summary>
		/// <returns>情報収集日</returns>
		public static long CReadRegUserDay()
		{
			// Returns the day stored by CSetRegUserDay, which writes only 1–28; when the value is
			// missing it seeds and returns 0.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strUserDay);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue(strUserDay, 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ユーザー管理機能の情報収集曜日をレジストリから読み込みます
		/// </summary>
		/// <returns>情報収集曜日</returns>
		public static long CReadRegUserWeek()
		{
			// Returns the weekday number stored by CSetRegUserWeek, which writes only 0–6. When
			// the value is missing it seeds and returns 0.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strUserWeek);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue(strUserWeek, 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ユーザー管理機能の情報収集時間をレジストリから読み込みます
		/// </summary>
		/// <returns>情報収集時間</returns>
		public static long CReadRegUserTime()
		{
			// Returns the hour stored by CSetRegUserTime, which writes only 0–23. When the value
			// is missing it seeds and returns 0.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strUserTime);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue(strUserTime, 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return lReturnValue;
		

		}
		#endregion

		#region ユーザー管理機能スケジュール情報等をレジストリに登録します
		/// <summary>
		/// ユーザー管理機能のスケジュール情報をレジストリに登録します
		/// </summary>
		/// <param name="nSchedule">
		/// スケジュール
		/// 0	無し
		/// 1	毎日
		/// 2	毎週
		/// 3	毎月
		/// </param>
		public static void CSetRegUserSchedule(int nSchedule)
		{
			// Uses the same create-then-write flow as the other setters, with a clamp inside the
			// guarded block before the write.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// Clamps rather than rejects: -1 is stored as 0 and 7 as 3, so out-of-range input
				// never reaches the registry through this method.
				if(nSchedule < 0)
					nSchedule = 0;
				else if(nSchedule > 3)
					nSchedule = 3;
				regkey.SetValue(
					strUserSchedule, nSchedule);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ユーザー管理機能の情報収集日をレジストリに登録します
		/// </summary>
		/// <param name="nDay">情報収集日（毎月選択時）</param>
		public static void CSetRegUserDay(int nDay)
		{
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// Clamped to 1–28: for example, 31 becomes 28 and 0 becomes 1. Day 28 is the
				// highest day number found in every month.
				if(nDay <1)
					nDay = 1;
				else if(nDay > 28)
					nDay = 28;
				regkey.SetValue(
					strUserDay, nDay);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ユーザー管理機能の情報収集曜日をレジストリに登録します
		/// </summary>
		/// <param name="nWeek">情報収集日（毎週選択時）</param>
		public static void CSetRegUserWeek(int nWeek)
		{
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// Clamped to 0–6: for example, 9 becomes 6 and -2 becomes 0.
				if(nWeek < 0)
					nWeek = 0;
				else if(nWeek > 6)
					nWeek = 6;
				regkey.SetValue(
					strUserWeek, nWeek);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ユーザー管理機能の情報収集時間をレジストリに登録します
		/// </summary>
		/// <param name="nTime">情報収集時間</param>
		public static void CSetRegUserTime(int nTime)
		{
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				// Clamped to 0–23: for example, 24 becomes 23 and -1 becomes 0.
				if(nTime < 0)
					nTime = 0;
				else if(nTime > 23)
					nTime = 23;
				regkey.SetValue(
					strUserTime, nTime);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region ユーザー管理機能csvファイルのパスをレジストリに登録します
		/// <summary>
		/// ユーザー管理機能csvファイルのパスをレジストリに登録します
		/// </summary>
		/// <param name="strPath">パス</param>
		public static void CSetRegUserInfoPath(string strPath)
		{
			// Stores the path as REG_SZ text without checking that the file exists or that the
			// text is a valid path.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				regkey.SetValue(
					strUserInfoPath, strPath);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region ユーザー管理機能csvファイルのパスをレジストリから読み込みます
		/// <summary>
		/// ユーザー管理機能csvファイルのパスをレジストリから読み込みます
		/// </summary>
		/// <param name="strPath">パス</param>
		/// <returns>取得できた場合は１、それ以外は０</returns>
		public static long CReadRegUserInfoPath(ref string strPath)
		{
			// strPath is changed only on success. On failure it keeps whatever the caller passed
			// in, and the method returns 0.
			RegistryKey regkey;
			object regValue;
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strUserInfoPath);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				strPath = regValue.ToString();
				// Returns 1 for any stored value, including the empty string seeded by the
				// fallback. Callers should check the text as well as the result.
				return 1;
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					// The path value is created empty, so the next read finds it.
					regkey.SetValue(strUserInfoPath, "");
					regkey.Close();
				}
				catch
				{
					// 0 is returned both when seeding failed and when it succeeded; only a later
					// call can return 1.
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

		}
		#endregion

		/// <summary>
		/// ユーザー管理機能でADが更新中かどうかをレジストリから読み込みます
		/// </summary>
		/// <returns>AD更新中フラグ</returns>
		public static long CReadRegADLock()
		{
			// Returns the stored DWORD through GetHashCode, seeding 0 when the value is missing.
			// It does not interpret the value, so any number CSetRegADLock wrote comes back as is.
			RegistryKey regkey;
			object regValue;
			long lReturnValue;	//戻り値
			
			try{
				//基本レジストリ値を参照
				regkey = Registry.LocalMachine.OpenSubKey(
					strRegManagerKey
					, false);
				//基本レジストリ値を取得
				regValue = regkey.GetValue(
					strADLock);
				//基本レジストリ値をクローズ
				regkey.Close();
				//取得成功
				lReturnValue = regValue.GetHashCode();
			}
			//何らかのエラー、指定したキーが存在しない＝何も入っていない
			//こうなったときは新規作成モードとする
			catch{
				//基本レジストリ値を作成
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				//基本レジストリ値をクローズ
				try
				{
					regkey.SetValue(strADLock, 0);
					regkey.Close();
				}
				catch
				{
					return 0;
				}
				//戻り値にも入れておく
				return 0;
			}

			//戻り値を返す
			return lReturnValue;
		

		}

		/// <summary>
		/// ユーザー管理機能でまだADが更新中かどうかをレジストリに登録します
		/// </summary>
		/// <param name="iLock">AD更新中フラグ</param>
		public static void CSetRegADLock(int iLock)
		{
			// Writes iLock unchanged with no clamping, so CReadRegADLock sees exactly the int
			// passed here.
			RegistryKey regkey;

			//基本レジストリ値を作成、もしくは参照
			try
			{
				regkey = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
				Application.Exit();
				Application.DoEvents();
				return;
			}

			//基本レジストリ値を変更
			try
			{
				regkey.SetValue(strADLock, iLock);
				//基本レジストリ値をクローズ
				regkey.Close();
			}
			//登録失敗（ExternalExceptionは指定キーが既に存在等）
			catch(ExternalException exp){
				//エラーメッセージを表示
				int iResult = exp.ErrorCode;
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					+ "\n"
					+ Common.GetResourceString("IDS_USRMNG_ERRORNO")
					+  iResult.ToString()
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
				//登録失敗（その他エラー）
			catch(Exception exp){
				//エラーメッセージを表示
				string strMessage = exp.Message;
				MessageBox.Show(strMessage
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// ログファイルを出力します
		/// </summary>
		/// <param name="strMsg">ログメッセージ</param>
		public static void CLogOut(string strMsg)
		{
			//現在時刻取得
			string	ymdHms;
			// Now is turned into text with the current culture, parsed back and then formatted. In
			// a custom format, '/' and ':' are replaced by the culture's date and time separators,
			// so the output depends on the current culture.
			ymdHms = System.DateTime.Parse(Convert.ToString(System.DateTime.Now)).ToString("yyyy/MM/dd HH:mm:ss");
			// Each log line is the timestamp, one space and then the message text.
			ymdHms = ymdHms + " " + strMsg;
			string	filePath;
			FileStream	fs;
			// The log file lives in the executable's StartupPath folder, so writing depends on
			// that folder being writable.
			filePath = System.Windows.Forms.Application.StartupPath + @"\pbcmainui.log";
			// FileMode.Append creates the file when it is missing and positions at its end.
			// FileShare.Write lets other writers open it at the same time. No try wraps this, so
			// I/O errors reach the caller.
			fs = File.Open(filePath, FileMode.Append, FileAccess.Write, FileShare.Write);
			TextWriter	tw = new StreamWriter(fs);
			tw.WriteLine(ymdHms);
			// Closing the StreamWriter flushes the buffered line to the file and also closes the
			// underlying stream.
			tw.Close();
			fs.Close();
		}

		/// <summary>
		/// ClearPrintボタンが押されたかどうかをレジストリから読み込みます。
		/// キーが無い場合はレジストリに０を登録します。
		/// </summary>
		/// <returns>レジストリの値（キーが無い場合は０）</returns>
		public static int CSetRegClearPrint()
		{
			// Reads ClearPrint through a read-only handle. If the value is absent, it is created
			// as 0 through a separate writable handle, and 0 is returned.
			RegistryKey regkey;
			RegistryKey regkeyCreate;
			int iResult = 0;

			//ClearPrintボタンが押されたか否かを表すキーを参照
			regkey = Registry.LocalMachine.OpenSubKey(
				strRegManagerKey
				, false);
			// There is no catch in this method. If the key itself is absent, OpenSubKey returned
			// null and this call throws to the caller.
			if(regkey.GetValue("ClearPrint") == null)
			{
				//もし万一キーが無かったら、先に作成する
				regkeyCreate = Registry.LocalMachine.CreateSubKey(
					strRegManagerKey);
				regkeyCreate.SetValue("ClearPrint", 0);
				regkeyCreate.Close();
			}
			else
			{
				// Convert.ToInt32 accepts a stored DWORD or numeric text, e.g. "1" gives 1; text
				// that is not numeric throws to the caller.
				iResult = System.Convert.ToInt32(regkey.GetValue("ClearPrint"));
			}
			// The read-only handle is closed on both branches, after the writable handle if one
			// was opened.
			regkey.Close();
			return iResult;
		}
		#endregion		
	}
}
