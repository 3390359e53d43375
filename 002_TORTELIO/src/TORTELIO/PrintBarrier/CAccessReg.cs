using System;
using System.Windows.Forms;
using Microsoft.Win32;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Common registry access class.
	/// </summary>
	public class CAccessReg
	{		
		/// <summary>
		/// These are registry value names under the MainManager key. Changing one orphans any value
		/// already stored under the old name.
		/// </summary>
		private const string strUserSchedule = "UserSchedule";				//User setting Schedule
		private const string strUserDay = "UserDay";						//User setting Day
		private const string strUserWeek = "UserWeek";						//User setting Week
		private const string strUserTime = "UserTime";						//User setting Time
		private const string strUserInfoPath = "UserInfoPath";				//Global variable path for users
		private const string strADLock = "ADLoadLock";						//Whether to lock the MainManger or not.
		#region Definition of registry data constants
		/// <summary>
		/// This is the subkey path under HKEY_LOCAL_MACHINE that is shared by every read and write
		/// in this class.
		/// </summary>
		private const string strRegManagerKey = "SOFTWARE\\TORTELIO\\PrintBarrier Corporate\\MainManager";	//Registry Keyname
		private const string strSQLFileName = "CreateTable.sql";			//CreateDB Operation Name of SQL and file
		private const string strCorporationName = "ＦＦＣ";	//Corporation Name
		/// <summary>
		/// These are the defaults written back when a value is missing.
		/// </summary>
		private const int nTcpTimeout = 3600;								//TCP/IP Time Out
		private const int nTcpPort = 1024;									//TCP/IP Default Port Number
		private const int nBlockSize = 1024;									//TCP/IP Block Size
		private const int connectFlag = 1;									//Connection flag
		/// <summary>
		/// The query timeout is in seconds.
		/// </summary>
		private const int nLogQueryTimeout = 600;							//SQLクエリタイムアウト(sec)
		#endregion

		/// <summary>
		/// Constructor
		/// </summary> 
		public CAccessReg()
		{
		}


		#region Public access methods
		/// <summary>
		/// Function to read the name of the server where the database is stored from the registry
		/// </summary>
		/// <returns>Server name</returns> 
		public static string CReadRegServerName()
		{
			RegistryKey myKey;
			Object myData = null;
			try
			{
				// The key is opened read-only, so this read needs only read access to the key. A
				// missing key gives null, and the member call then throws into the catch. A
				// missing value also gives null, and its ToString throws. In both cases the method
				// returns null.
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				// Values are read from the MainManager key under HKEY_LOCAL_MACHINE.
				myData = myKey.GetValue("ServerName");
				myKey.Close();
				return myData.ToString();
			}
			catch
			{
				// Every failure maps to null: missing key, missing value and access errors alike.
				return null;
			}
		}

		/// <summary>
		/// Function to read the name of the database from the registry
		/// </summary>
		/// <returns>Database name</returns> 
		public static string CReadRegDBName()
		{
			RegistryKey myKey;
			Object myData = null;
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				myData = myKey.GetValue("DBName");
				myKey.Close();
				return myData.ToString();
			}
			catch
			{
				// Null means the name could not be read, for any reason.
				return null;
			}
		}

		/// <summary>
		/// Function to read data User ID to access the database from the registry
		/// </summary>
		/// <returns>User ID.</returns> 
		public static string CReadRegDBUserID()
		{
			RegistryKey myKey;
			Object myData = null;
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				myData = myKey.GetValue("DBUserID");
				myKey.Close();
				return myData.ToString();
			}
			catch
			{
				// Null means the user ID could not be read, for any reason.
				return null;
			}
		}

		/// <summary>
		/// Function which saves data User ID to entry to the database to the registry
		/// </summary>
		/// <param name="DBUserID">User id.</param> 
		public static void CSetRegDBUserID(string DBUserID)
		{
			RegistryKey reg;
			try
			{
				// CreateSubKey opens the key if it exists and creates it otherwise. Writing under
				// HKEY_LOCAL_MACHINE needs write rights on that key.
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				// Exit only asks the message loops to close. DoEvents lets the queued close
				// messages be processed. The method then returns without writing, because reg is
				// unassigned.
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// A null value makes SetValue throw, and that exception is reported by the general
				// catch below.
				reg.SetValue("DBUserID",DBUserID);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				// ExternalException carries an error code, which is shown after the message so the
				// failure can be identified.
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function which saves data of the name of the server
		/// to store the database in the registry
		/// </summary>
		/// <param name="ServerName">Server name.</param> 
		public static void CSetRegServerName(string ServerName)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				reg.SetValue("ServerName",ServerName);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function which saves name of database to enter to the registry
		/// </summary>
		/// <param name="DBName">Database name.</param> 
		public static void CSetRegDBName(string DBName)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				reg.SetValue("DBName",DBName);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function to read the password to access the database from the registry
		/// </summary>
		/// <returns>Password.</returns> 
		public static string CReadRegDBPwd()
		{
			RegistryKey myKey;
			string retVal;
			Object myData = null;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				myData = myKey.GetValue("DBPWD");
				myKey.Close();
				retVal = myData.ToString();
			}
			catch
			{
				// Null means the password could not be read, for any reason.
				return null;
			}
			return retVal;
		}

		/// <summary>
		/// Function which saves password to enter database in registry
		/// </summary>
		/// <param name="DBPwd">Password.</param> 
		public static void CSetRegDBPwd(string DBPwd)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// The password is stored as the given string.
				reg.SetValue("DBPWD",DBPwd);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function to read connection information from the registry
		/// </summary>
		/// <returns>Connection information.</returns> 
		public static long CReadRegDbConnectFlag()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("DbConnectFlag");
				myKey.Close();
				// Registry value names are case-insensitive, so "DbConnectFlag" here and
				// "DBConnectFlag" in the setter refer to the same value. A DWORD comes back boxed
				// as an int, and Int32.GetHashCode returns the integer itself, so a stored 1 reads
				// back as 1. A missing value or key lands in the catch.
				return myData.GetHashCode();
			}
			catch
			{
				// The fallback is outside any try. If the key cannot be created or written here,
				// the exception goes to the caller rather than being reported in a message box.
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				// The default is written back so later reads find a stored value instead of taking
				// this path again.
				myKey.SetValue("DBConnectFlag",connectFlag);
				myKey.Close();
				return connectFlag;
			}
		}

		/// <summary>
		/// Function to save the connection information in the registry
		/// </summary>
		/// <param name="DBConnectFlag">Connection information.</param> 
		public static void CSetRegDBConnectFlag(int DBConnectFlag)
		{
			RegistryKey reg;
			try
			{
				// Same key handling as the other setters: if the key cannot be opened or created,
				// the application is asked to exit.
				reg = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}

			try
			{
				// The flag is stored as a DWORD, the same form the reader converts back to an
				// integer.
				reg.SetValue("DBConnectFlag",DBConnectFlag);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function to read the information of TCP / IP block size
		/// from windows registry
		/// </summary>
		/// <returns>Block size of TCP / IP communication.</returns> 
		public static long CReadRegTcpBlockSize()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("TCP/IP Block Size");
				myKey.Close();
				// GetHashCode yields the stored DWORD unchanged, e.g. 1024 stays 1024. A missing
				// key or value throws on the null and falls through to storing the default.
				return myData.GetHashCode();
			}
			catch
			{
				// CreateSubKey is not guarded here, so a failure to create the key propagates to
				// the caller.
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue("TCP/IP Block Size",nBlockSize);
					myKey.Close();
				}
				catch
				{
					// If the default cannot be stored, 0 is returned instead of the default.
					// Callers get 0 rather than 1024 in that case.
					return 0;
				}
				return nBlockSize;
			}
		}

		/// <summary>
		/// Function to read the information of TCP / IP Time Out
		/// from windows registry
		/// </summary>
		/// <returns>Time Out.</returns> 
		public static long CReadRegTcpTimeOut()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("TCP/IP Time Out");
				myKey.Close();
				// Same conversion as the block size: a stored 3600 reads back as 3600.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue("TCP/IP Time Out",nTcpTimeout);
					myKey.Close();
				}
				catch
				{
					// A failed write of the default yields 0, not the 3600 default.
					return 0;
				}
				return nTcpTimeout;
			}
		}

		/// <summary>
		/// Function to read the port number of TCP/IP port number
		/// from windows registry
		/// </summary>
		/// <returns>Default port number.</returns> 
		public static long CReadRegTcpPort()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("TCP/IP Default Port Number");
				myKey.Close();
				// Same conversion as the block size: a stored 1024 reads back as 1024.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue("TCP/IP Default Port Number",nTcpPort);
					myKey.Close();
				}
				catch
				{
					// A failed write of the default yields 0, not the 1024 default.
					return 0;
				}
				return nTcpPort;
			}
		}

		/// <summary>
		/// Function to read the information of SQL file name from the registry
		/// of create DB function
		/// </summary>
		/// <returns>DB creation SQL to file name.</returns> 
		public static string CReadRegSQLFileName()
		{
			RegistryKey myKey;
			Object myData = null;
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				myData = myKey.GetValue("CreateDB SQL File");
				myKey.Close();
				// A missing key or value makes this throw, and the catch then stores and returns
				// the default file name.
				return myData.ToString();
			}
			catch
			{
				try
				{
					myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				}
				catch(Exception e)
				{
					// If the key cannot even be created, the application is asked to exit and null
					// is returned, so callers must handle null.
					MessageBox.Show( e.Message, Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
					System.Windows.Forms.Application.Exit(); 
					System.Windows.Forms.Application.DoEvents();
					return null;
				}
				try
				{
					myKey.SetValue("CreateDB SQL File",strSQLFileName);
					myKey.Close();
				}
				catch
				{
					// The default name is returned even when storing it fails, so the caller can
					// still continue.
					return strSQLFileName;
				}
				return strSQLFileName;
			}
		}

		/// <summary>
		/// Function to read the information of the corporate name from the registry
		/// </summary> 
		/// <returns>Corporation name.</returns> 
		public static string CReadRegCorporationName()
		{
			RegistryKey myKey;
			Object myData = null;
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				myData = myKey.GetValue("Corporation");
				myKey.Close();
				// A missing value makes ToString throw, and the catch stores and returns the
				// default name.
				return myData.ToString();
			}
			catch
			{
				// This CreateSubKey is outside the inner try, so its failure goes to the caller.
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue("Corporation",strCorporationName);
					myKey.Close();
				}
				catch
				{
					// The default name is returned whether or not it could be stored.
					return strCorporationName;
				}
				return strCorporationName;
			}

		}

		/// <summary>
		/// SQLクエリタイムアウト時間取得
		/// </summary>
		/// <returns>SQLクエリタイムアウト時間</returns> 
		public static int CReadRegLogQueryTimeOut()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("LogQueryTimeOut");
				myKey.Close();
				// A stored 600 reads back as 600 seconds.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue("LogQueryTimeOut",nLogQueryTimeout);
					myKey.Close();
				}
				catch
				{
					// A failed write of the default yields 0, not the 600-second default.
					return 0;
				}
				return nLogQueryTimeout;
			}
		}

		/// <summary>
		/// Retrieval of option information of CMT.
		/// </summary>
		/// <returns>Obtaining results.</returns> 
		public static int CReadRegOption()
		{
			RegistryKey myKey;

			// オプションをレジストリから取得
			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue("Option");
				myKey.Close();
				// A missing Option value is treated as 0 and stored as 0.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					// Option has no named constant; its default is always 0.
					myKey.SetValue("Option",0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}

		/// <summary>
		/// SQLクエリタイムアウト時間設定
		/// </summary>
		/// <param name="nTimeOut">タイムアウト(sec)</param> 
		public static void CSetRegLogQueryTimeOut(int nTimeOut)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// The value is stored as given, with no range check, unlike the schedule setters.
				reg.SetValue("LogQueryTimeOut",nTimeOut);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// Function to get day of every week of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0:Everyday</remarks>
		/// <returns>Day of every week.</returns> 
		public static long CReadRegUserSchedule()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strUserSchedule);
				myKey.Close();
				// 0 means every day, per the remarks. A missing value is stored as 0 and read back
				// as 0.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strUserSchedule,0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}

		/// <summary>
		/// Function to get day of month of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0:Everyday,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28</remarks>
		/// <returns>Day.</returns> 
		public static long CReadRegUserDay()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strUserDay);
				myKey.Close();
				// 0 is the "every day" value. The setter never stores 0, because it clamps to
				// 1..28, so 0 only comes from this default.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strUserDay,0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}
		/// <summary>
		/// Function to get day of week of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0:Everyday,1:Sunday,2:Monday,3:Tuesday,4:Wednesday,5:Thursday,6:Friday,7:Saturday</remarks>
		/// <returns>Day of week.</returns> 
		public static long CReadRegUserWeek()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strUserWeek);
				myKey.Close();
				// 0 is the "every day" value. Note that this reader documents 1..7 for the days,
				// while the setter clamps to 0..6.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strUserWeek,0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}
		/// <summary>
		/// Function to get time of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0からの時間計数</remarks>
		/// <returns>Time.</returns> 
		public static long CReadRegUserTime()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strUserTime);
				myKey.Close();
				// A missing time is stored and returned as 0.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strUserTime,0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}

		/// <summary>
		/// Function to set day of every week of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0 to 3</remarks>
		/// <param name="nSchedule">Day of every week.</param> 
		public static void CSetRegUserSchedule(int nSchedule)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// Values are clamped to 0..3 before writing: -2 is stored as 0 and 5 is stored as
				// 3.
				if(nSchedule < 0)
				{
					nSchedule = 0;
				}
				else if(nSchedule > 3)
				{
					nSchedule = 3;
				}
				reg.SetValue(strUserSchedule,nSchedule);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}
		/// <summary>
		/// Function to set day of month of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>1 to 28</remarks>
		/// <param name="nDay">Day.</param> 
		public static void CSetRegUserDay(int nDay)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// Values are clamped to 1..28: 0 is stored as 1 and 31 is stored as 28. This keeps
				// the day valid in every month.
				if(nDay < 1)
				{
					nDay = 1;
				}
				else if(nDay > 28)
				{
					nDay = 28;
				}
				reg.SetValue(strUserDay,nDay);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}
		/// <summary>
		/// Function to set day of week of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0 to 6</remarks>
		/// <param name="nWeek">Day of week.</param> 
		public static void CSetRegUserWeek(int nWeek)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// Values are clamped to 0..6: -1 is stored as 0 and 9 is stored as 6.
				if(nWeek < 0)
				{
					nWeek = 0;
				}
				else if(nWeek > 6)
				{
					nWeek = 6;
				}
				reg.SetValue(strUserWeek,nWeek);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}
		/// <summary>
		/// Function to set time of the setting time for user of the schedule.
		/// </summary>
		/// <remarks>0から23までの時間</remarks>
		/// <param name="nTime">Time.</param> 
		public static void CSetRegUserTime(int nTime)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// Values are clamped to the hour range 0..23: 24 is stored as 23.
				if(nTime < 0)
				{
					nTime = 0;
				}
				else if(nTime > 23)
				{
					nTime = 23;
				}
				reg.SetValue(strUserTime,nTime);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}

		/// <summary>
		/// For the information path of the global variable setting to each user 
		/// Setting method
		/// </summary>
		/// <param name="strPath">The path of the file to save global variables</param> 
		public static void CSetRegUserInfoPath(string strPath)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// The path is stored as a string. It is read back by CReadRegUserInfoPath.
				reg.SetValue(strUserInfoPath,strPath);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}
		/// <summary>
		/// Setting information of the global variable file 
		/// to each user read.
		/// </summary>
		/// <param name="strPath">Global variable file path</param> 
		/// <returns>Reading result</returns> 
		public static long CReadRegUserInfoPath(ref string strPath)
		{
			RegistryKey myKey;

			try
			{
				// On success strPath receives the stored path and 1 is returned. On any failure 0
				// is returned and strPath keeps the value passed in.
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strUserInfoPath);
				myKey.Close();
				// The ToString call throws when the value is missing, which sends control to the
				// catch.
				strPath = myData.ToString();
				return 1;
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strUserInfoPath,strPath);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}


		/// <summary>
		/// Get the setting of whether MainManger to lock
		/// </summary>
		/// <returns>Reading result</returns> 
		public static long CReadRegADLock()
		{
			RegistryKey myKey;

			try
			{
				myKey = Registry.LocalMachine.OpenSubKey(strRegManagerKey, false);
				Object myData = myKey.GetValue(strADLock);
				myKey.Close();
				// A stored DWORD comes back as its integer value. A missing flag is stored as 0
				// and read as 0.
				return myData.GetHashCode();
			}
			catch
			{
				myKey = Registry.LocalMachine.CreateSubKey(strRegManagerKey);
				try
				{
					myKey.SetValue(strADLock,0);
					myKey.Close();
				}
				catch
				{
					return 0;
				}
				return 0;
			}
		}
		/// <summary>
		/// Function to set whether lock the MainManger
		/// </summary>
		/// <param name="iLock">Lock setting</param> 
		public static void CSetRegADLock(int iLock)
		{
			RegistryKey reg;
			try
			{
				reg =Registry.LocalMachine.CreateSubKey(strRegManagerKey);			
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
				System.Windows.Forms.Application.Exit(); 
				System.Windows.Forms.Application.DoEvents();
				return;
			}
			try
			{
				// The lock flag is stored without any range check.
				reg.SetValue(strADLock,iLock);
				reg.Close();
			}
			catch(System.Runtime.InteropServices.ExternalException err)
			{
				int i = err.ErrorCode;
				string A1 = err.Message;
				MessageBox.Show(A1 + "\n" + Common.GetResourceString("IDS_USRMNG_ERRORNO") + i.ToString(), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);            
			}
			catch(Exception e)
			{
				string err = e.Message;
				MessageBox.Show(err ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);            
			}
		}
        #endregion
    }
}
