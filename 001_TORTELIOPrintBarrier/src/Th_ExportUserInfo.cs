/*
 * Runs on a worker thread to export user data. It makes sure the main manager service is started,
 * then writes account rows and sub-manager rows from the database into two temporary text files in
 * the current directory. Next it asks the service over a pipe to compress them. Progress goes to
 * the owning form through its setters at the checkpoints in prcState, and a failed step closes the
 * form by sending it WM_CLOSE.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Th_ExportUserInfo の概要の説明です。
	/// </summary>
	public class Th_ExportUserInfo
	{
		//SVR側テンポラリ・ファイル名
		const string USERINFO_TMPFILE = "SVRUserInfo.dat";
		const string SUBINFO_TMPFILE = "SVRSubInfo.ini";
		const string USERINFO_CABFILE = "UserInfo.cab";

		const string WINDOWNAME_FOR_MAINSRV = "PrintBarrier Corporate Edition MainManager Server";

		const uint WM_PBC_COMPRESS = 0x04CC;

		/// <summary>
		/// Checkpoints on the bar's 0–30 scale; the account rows advance the bar from 5 to 23.
		/// </summary>
		int[] prcState = new int[] {
			1,		//メッセージが送信される前の進行状況
			5,	//ユーザー情報を取り出す前の進行状況
			23,	//情報取り出し後の進行状況
			25,	//圧縮中の進行状況
			27,	//圧縮後の進行状況
			30	//メッセージが送信され終わった後の進行状況
		};

		private FrmProcessExportUserInfo m_Form = null;

		public Th_ExportUserInfo( FrmProcessExportUserInfo form )
		{
			this.m_Form = form;
		}

		public void ExportUserInfo()
		{
			ServiceController sc = new ServiceController();
			sc.ServiceName = WINDOWNAME_FOR_MAINSRV;
			// A stopped service is started here without waiting; CompressUserInfo later waits up
			// to 5 seconds for it to reach Running.
			if( sc.Status.Equals( ServiceControllerStatus.Stopped ) )
			{
				sc.Start();
			}

			m_Form.setProcInfo( Common.GetResourceString("IDS_EXPORTUSERINFO_STATUS1") );
			m_Form.setProcess( prcState[0] );

			string sysPath = Environment.CurrentDirectory;
			// ユーザー情報を取り出す

			if( !GetUserInfoFromDB( sysPath + "\\" + USERINFO_TMPFILE ) )
			{
				// A database or file failure closes the dialog without a message; only a
				// compression failure below shows one.
				WinAPI.SendMessage( this.m_Form.Handle.ToInt32(), WinAPI.WM_CLOSE, 0, 0 );
				return;
			}

			// 部署情報を取り出す

			if( !GetSubInfoFromDB( sysPath + "\\" + SUBINFO_TMPFILE ) )
			{
				WinAPI.SendMessage( this.m_Form.Handle.ToInt32(), WinAPI.WM_CLOSE, 0, 0 );
				return;
			}

			m_Form.setProcInfo( Common.GetResourceString("IDS_EXPORTUSERINFO_STATUS2") );
			m_Form.setProcess( prcState[3] );

			//メインサーバーに圧縮要求を出す
			if( !CompressUserInfo() )
			{
				MessageBox.Show( m_Form, Common.GetResourceString("MES_EXPORTUSERINFO_COMPRESSERROR"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				WinAPI.SendMessage( this.m_Form.Handle.ToInt32(), WinAPI.WM_CLOSE, 0, 0 );
				return;
			}

			m_Form.setProcInfo( Common.GetResourceString("IDS_EXPORTUSERINFO_STATUS3") );
			m_Form.setProcess( prcState[5] );

			// On success the dialog shows UserInfo.cab and the current directory, and the button
			// caption changes to OK, so a click no longer aborts.
			m_Form.setFileName( USERINFO_CABFILE );
			m_Form.setFolder( Environment.CurrentDirectory );

			m_Form.setBtnText( Common.GetResourceString("IDS_OPTION_BTN_OK") );
		}

		private bool GetUserInfoFromDB( string path )
		{
			string queryStr = "SELECT"
								+ "	T1.Account AS Account,"
								+ "	T1.Domain AS Domain,"
								+ "	T3.IP AS IP"
								+ "  FROM"
								+ "	T_Account T1, T_Group T2, T_SubManager T3"
								+ " WHERE"
								+ "	T1.GroupID = T2.id"
								+ "	AND T2.SubManager = T3.Name"
								+ "	AND T2.Type <> '1'";
			string qStr2 = "SELECT"
								+ "	Count(*)"
								+ " FROM"
								+ "	T_Account T1, T_Group T2, T_SubManager T3"
								+ " WHERE"
								+ "	T1.GroupID = T2.id"
								+ "	AND T2.SubManager = T3.Name"
								+ "	AND T2.Type <> '1'";
			try
			{
				int recordCount = 0;
				// The count query runs first only to scale the progress bar over the number of
				// rows the main query returns.
				OdbcDataReader dr = CAccessDB.QueryTable( qStr2 );
				if( dr == null ) return false;

				if( dr.Read() )
					recordCount = dr.GetInt32(0);

				dr.Close();

				dr = CAccessDB.QueryTable( queryStr );
				if( dr == null ) return false;

				m_Form.setProcess( prcState[1] );

				while( File.Exists( path ) ) File.Delete( path );

				// Any existing file at path has just been deleted, so each export starts from an
				// empty file.
				FileStream fs = File.Create( path );
				StreamWriter sw = new StreamWriter( fs, Encoding.Default );

				int basePos = m_Form.getProcess();
				int current = 0;
				while( dr.Read() )
				{
					// Each row becomes Account, Domain and IP joined by backslashes, written in
					// the system default encoding.
					sw.WriteLine( dr.GetString(0) + "\\" + dr.GetString(1) + "\\" + dr.GetString(2) );
					// Multiplying before dividing keeps integer precision: with 36 rows, after the
					// 18th row the value is 5 + 18 * 18 / 36 = 14, and the last row reaches 23.
					m_Form.setProcess( basePos + (prcState[2] - prcState[1]) * ++current / recordCount );
				}

				m_Form.setProcess( prcState[2] );

				sw.Flush();
				sw.Close();
				fs.Close();
				dr.Close();

			}
			catch
			{
				return false;
			}

			return true;
		}

		private bool GetSubInfoFromDB( string path )
		{
			string queryStr = "SELECT Name, IP FROM T_SubManager";

			try
			{
				OdbcDataReader dr = CAccessDB.QueryTable( queryStr );
				if( dr == null ) return false;

				while( File.Exists( path ) ) File.Delete( path );

				FileStream fs = File.Create( path );
				StreamWriter sw = new StreamWriter( fs, Encoding.Default );
				sw.WriteLine("[FileName]");
				while( dr.Read() )
				{
					// Lines go under a [FileName] section as IP=Name.pbc, one for each
					// sub-manager.
					sw.WriteLine( dr.GetString(1) + "=" + dr.GetString(0) + ".pbc" );
				}

				sw.Flush();
				sw.Close();
				fs.Close();
				dr.Close();
			}
			catch
			{
				return false;
			}
			return true;
		}

		private bool CompressUserInfo()
		{
			ServiceController sc = new ServiceController();
			sc.ServiceName = WINDOWNAME_FOR_MAINSRV;
			TimeSpan ts = new System.TimeSpan(0,0,5);
			try
			{
				// WaitForStatus throws when 5 seconds pass without Running, and that becomes a
				// false result.
				sc.WaitForStatus( ServiceControllerStatus.Running, ts );
			}
			catch
			{
				return false;
			}
			try
			{
				// The result of the COMPRESS request, or false on any exception, decides whether
				// the caller shows the compression error.
				bool ret = Common.PipeComm( "COMPRESS" );	
				return ret;
			}
			catch
			{
				return false;
			}
		}
	}
}
