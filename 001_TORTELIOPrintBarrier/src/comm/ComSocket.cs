/*
 * Blocking TCP/IPv4 client for the sub-manager link: Create builds the socket, Connect, Send and
 * recv use it, and close releases it. Connect, Send and recv catch every exception and return -1,
 * showing its message over owner only when bPopMsg is true. Without Create, m_Socket is null, so
 * these calls fail the same way.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// サブマネージャーとのTCP通信
	/// </summary>
	public class ComSocket
	{
		/// <summary>エラー時にメッセージを表示する</summary>
		public bool bPopMsg = false;
		/// <summary>メッセージの親フォーム</summary>
		public Form owner = null;

		private Socket m_Socket = null;

		public ComSocket()
		{
		}

		/// <summary>
		/// ソケットを作成する
		/// </summary>
		public void Create()
		{
			m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		}

		/// <summary>
		/// 接続する
		/// </summary>
		/// <returns>0:成功 -1:失敗</returns>
		public int Connect(string strIP, int nPort)
		{
			try
			{
				m_Socket.Connect(strIP, nPort);
				return 0;
			}
			catch(Exception e)
			{
				PopMsg(e);
				return -1;
			}
		}

		/// <summary>
		/// 送信する
		/// </summary>
		/// <returns>送信したバイト数。-1:失敗</returns>
		public int Send(byte[] buf)
		{
			try
			{
				return m_Socket.Send(buf);
			}
			catch(Exception e)
			{
				PopMsg(e);
				return -1;
			}
		}

		/// <summary>
		/// buf が一杯になるか相手が閉じるまで受信する
		/// </summary>
		/// <param name="nTimeOut">タイムアウト(ミリ秒)</param>
		/// <returns>受信したバイト数。-1:失敗、タイムアウト</returns>
		public int recv(byte[] buf, int nTimeOut)
		{
			int nTotal = 0;
			int nLen;
			try
			{
				// The timeout applies to each Receive call, not to the whole loop. When it
				// expires, -1 is returned and the bytes already read are lost.
				m_Socket.ReceiveTimeout = nTimeOut;
				// Receive may return fewer bytes than asked, so the loop runs until buf is full or
				// a 0 return shows the peer closed. Example: a 100-byte buf filled by 60 then 40
				// returns 100.
				while(nTotal < buf.Length && (nLen = m_Socket.Receive(buf, nTotal, buf.Length - nTotal, SocketFlags.None)) > 0)
				{
					nTotal += nLen;
				}
				return nTotal;
			}
			catch(Exception e)
			{
				PopMsg(e);
				return -1;
			}
		}

		/// <summary>
		/// 閉じる
		/// </summary>
		public void close()
		{
			if(m_Socket != null)
			{
				m_Socket.Close();
			}
		}

		private void PopMsg(Exception e)
		{
			if(bPopMsg)
			{
				MessageBox.Show(owner, e.Message, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
