/*
 * Checks whether an IPv4 host answers an ICMP echo by calling icmp.dll directly. PingByIPAddress
 * opens an ICMP handle, packs the address into a uint and sends one 16-byte zeroed echo request.
 * It returns true only when at least one reply arrives within the timeout, and it closes the
 * handle after the send.
 */
using System;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.NetworkInformation;

namespace TORTELIO.PrintBarrier.comm
{
	/// <summary>
	/// CPing 的摘要説明。
	/// </summary>
	public class CPing
	{
		# region icmp.dll
		[DllImport("icmp.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern System.IntPtr IcmpCreateFile();
		[DllImport("icmp.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern uint IcmpSendEcho(IntPtr IcmpHandle, uint DestinationAddress, byte[] RequestData, short RequestSize, IntPtr Null, byte[] ReplyBuffer, uint ReplySize, uint Timeout);
		[DllImport("icmp.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		private static extern bool IcmpCloseHandle(IntPtr IcmpHandle);
		# endregion

		#region 使用 icmp.dll

		/// <summary>
		/// Wait for an echo reply, in milliseconds.
		/// </summary>
		private const uint TIMEOUT = 5000;

		/// <summary>
		/// ping
		/// </summary>
		/// <param name="strIPAddress">指定的IP</param>
		/// <returns></returns>
		public static bool PingByIPAddress(string strIPAddress)
		{
			bool bPing = false;
			// IcmpCreateFile returns -1 when it cannot open a handle, and then the method returns
			// false without sending.
			IntPtr err = new IntPtr(-1);
			IntPtr hIP = IcmpCreateFile();

			//创建IP句柄
			if (!(hIP.Equals(err)))
			{
				//转换类型
				IPAddress ip = IPAddress.Parse(strIPAddress);
				byte[] bAddress = ip.GetAddressBytes();
				uint destinationAddress = 0;

				//循环计算目标Ip 点分10进制
				for (int i = 3; i >= 0; i--)
				{
					destinationAddress += bAddress[i];
					if (i != 0)
					{
						destinationAddress <<= System.Convert.ToByte(8); 
					}
				}

				byte[] bRequestBuffer = new byte[16];
				byte[] bResponseBuffer = new byte[(1024)];

				// An exception thrown by the send is swallowed, so the result stays false, and
				// finally still releases the handle.
				try
				{
					//请求发送
					uint replySize = IcmpSendEcho(hIP, destinationAddress, bRequestBuffer, System.Convert.ToInt16(bRequestBuffer.Length), IntPtr.Zero, bResponseBuffer, (uint)bResponseBuffer.Length, TIMEOUT);
					// IcmpSendEcho returns how many replies it got, and zero means none arrived
					// before the timeout.
					if (replySize != 0)
					{
						bPing = true;
					}
				}
				catch
				{ }
				finally
				{
					//关闭句柄
					IcmpCloseHandle(hIP);
				}
			}
			return bPing;
		}
		#endregion
	}
}
