using System;
using System.Runtime.InteropServices;
namespace TORTELIO.PrintBarrier.comm
{
	public class WinAPI
	{
		public WinAPI()
		{}

		///<summary>
		///The SendMessageTimeout function sends the specified message to a window or windows. The 
		///function calls the window procedure for the specified window and does not return until the 
		///window procedure has processed the message or the specified time-out period elapses.
		///To send a message and return immediately, use the SendNotifyMessage function. To post a 
		///message to a thread's message queue and return immediately, use the PostMessage or 
		///PostThreadMessage function.
		///</summary>
		public enum SendMessageTimeoutFlags : uint
		{   
			///<summary>
			///The calling thread is not prevented from processing other requests while waiting for the function to 
			///return. 
			///Note that if you specify this value, the function behaves exactly the same as the SendMessage function, 
			///implying that you have specified a time-out value and it has no effect. 
			///</summary>
			SMTO_NORMAL = 0x0,
			///<summary>
			///Prevents the calling thread from processing any other requests until the function returns. 
			///</summary>
			SMTO_BLOCK = 0x1,
			///<summary>
			///If the specified window's thread is hung, return without waiting for the thread to process the message. 
			///</summary>
			SMTO_ABORTIFHUNG = 0x2,
			///<summary>
			///Microsoft Windows 2000/XP: Do not wait and immediately return if the target process is running. 
			///Failing with a timeout immediately protects the current process from hanging waiting for the response 
			///of the target process. We recommend that you use this value on applications which send 
			///notification messages to all top-level windows. Otherwise, a single hanging application can block the user interface of your application indefinitely. 
			///</summary>
			SMTO_NOTIMEOUTIFNOTHUNG = 0x8
		}
		/// <summary>
		/// Application-defined message numbers start at this value.
		/// </summary>
		public const int WM_USER             = 0x400;
		public const int EM_LIMITTEXT        = 0xC5;
		public const int WM_INITDIALOG       = 0x110;
		public const int WM_COMMAND          = 0x111;
		public const int CB_FINDSTRING       = 0x14C;
		/// <summary>
		/// CB_FINDSTRING returns this when no item matches.
		/// </summary>
		public const int CB_ERR              = (-1);
		public const int CB_INSERTSTRING     = 0x14A;
		public const int CB_SETITEMDATA      = 0x151;


		/// <summary>
		/// These strings are values for the lpDivision argument of PipeComm.
		/// </summary>
		public const string DIVISION_COLLECTLOG = "COLLECTLOG";
		public const string DIVISION_COLLECTLOG_ALL = "COLLECTLOG_ALL";
		public const string DIVISION_DELSUBMANAGER = "DELSUBMANAGER";
		public const string DIVISION_COMPRESS = "COMPRESS";
		public const int WM_CLOSE            = 0x10;
		public const int WM_LBUTTONDOWN      = 0x201;
		/// <summary>
		/// These are negative nIndex values for GetWindowLong and SetWindowLong.
		/// </summary>
		public const int GWL_STYLE           = (-16);
		public const int GWL_EXSTYLE         = (-20);
		/// <summary>
		/// These are bit flags that combine with OR, e.g. 0x01 | 0x04 = 0x05 for a smooth vertical
		/// bar.
		/// </summary>
		public const int PBS_SMOOTH          = 0x01;
		public const int PBS_VERTICAL        = 0x04;
		/// <summary>
		/// 128 is 0x80.
		/// </summary>
		public const int TVS_NOTOOLTIPS      = 128;

		/// <summary>
		/// 显示信息框
		/// </summary>
		[DllImport("User32.dll",CharSet = CharSet.Auto)]
		public static extern int MessageBox(int hWnd, [MarshalAs(UnmanagedType.LPTStr)] String pText,[MarshalAs(UnmanagedType.LPTStr)] String pCaption, uint uType);

		//DIALOG声明为IntPtr
		[DllImport("User32.dll",CharSet = CharSet.Auto)]  
		public static extern int SendMessage( int hWnd,uint msg,int wParam,int lParam );
		/// <summary>
		/// This overload passes lParam as a pointer to a string, for messages whose lParam is text.
		/// </summary>
		[DllImport("User32.dll",CharSet = CharSet.Auto)]  
		public static extern int SendMessage(IntPtr hWnd,uint msg,int wParam,[MarshalAs(UnmanagedType.LPTStr)] string lParam);
		[DllImport("User32.dll",CharSet = CharSet.Auto)]  
		public static extern int SendMessage(IntPtr hWnd,uint msg,int wParam,int lParam);
		[DllImport("User32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SendMessageTimeout(IntPtr hWnd,uint Msg, UIntPtr wParam,string  lParam, SendMessageTimeoutFlags fuFlags, uint uTimeout, out UIntPtr lpdwResult) ;
		[DllImport("User32.dll",CharSet = CharSet.Auto)]  
		public static extern int GetWindowText( int hWnd,System.Text.StringBuilder lpWindowText,int nMaxCount );
		[DllImport("User32.dll",CharSet = CharSet.Auto)]  
		public static extern IntPtr GetDlgItem(IntPtr hWnd,int nIDDlgItem );
		//向一个窗口目的发送一个信息
		//参数(窗口目的句柄，处理函数，参数1，参数2)
		[DllImport("User32.dll",CharSet = CharSet.Auto)]
		public static extern bool  PostMessage(int hWnd,uint msg,int wParam,int lParam);
		//通过窗口查找
		//参数(对话框类名，标题)
		[DllImport("User32.Dll",CharSet = CharSet.Auto)] 
		public static extern int FindWindow([MarshalAs(UnmanagedType.LPTStr)]string lpClassName,
											[MarshalAs(UnmanagedType.LPTStr)]string lpWindowName);
		public static int FindWindow(string lpWindowName)
		{
			// A null class name makes the search match on the window title alone. The result is 0
			// when no window matches.
			return FindWindow(null, lpWindowName);
		}

		[DllImport("User32.Dll",CharSet = CharSet.Auto)] 
		public static extern int FindWindowEx([MarshalAs(UnmanagedType.I4)]int hwndParent, 
											  [MarshalAs(UnmanagedType.I4)]int hwndChildAfter, 
											  [MarshalAs(UnmanagedType.LPTStr)]string lpszClass, 
											  [MarshalAs(UnmanagedType.LPTStr)]string lpszWindow);
		public static int FindWindowEx(int hwndParent, string lpszClass)
		{
			// A zero child-after handle starts at the first child, and a null window name matches
			// any title.
			return FindWindowEx(hwndParent, 0, lpszClass, null);
		}

		//获取窗口部件参数
		[DllImport("User32.Dll",CharSet = CharSet.Auto)] 
		public static extern int GetWindowLong([MarshalAs(UnmanagedType.I4)]int hWnd,
											   [MarshalAs(UnmanagedType.I4)]int nIndex);
		//设置窗口部件参数
		[DllImport("User32.Dll",CharSet = CharSet.Auto)] 
		public static extern int SetWindowLong([MarshalAs(UnmanagedType.I4)]int hWnd,
											   [MarshalAs(UnmanagedType.I4)]int nIndex,
											   [MarshalAs(UnmanagedType.I4)]int dwNewLong);
		/// <summary>
		/// 打印机API
		/// </summary>
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern int CreatePrinterInfoFile([MarshalAs(UnmanagedType.LPStr)]String lpFilePath);
		/// <summary>
		/// Although CharSet is Auto, the LPStr attributes pass these paths and names as ANSI
		/// strings. The caller allocates each output byte array, and the native side writes into it
		/// without the marshaller resizing it.
		/// </summary>
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern int GetPrintList([MarshalAs(UnmanagedType.LPStr)]String lpFilePath, [MarshalAs(UnmanagedType.LPArray), Out]Byte[] lpPrintNames);
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern int GetPrnDriver([MarshalAs(UnmanagedType.LPStr)]String lpFilePath, [MarshalAs(UnmanagedType.LPStr)]String lpPrintName, [MarshalAs(UnmanagedType.LPArray), Out]Byte[] lpPrnDrvName);
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern int GetPaperList([MarshalAs(UnmanagedType.LPStr)]String lpFilePath, [MarshalAs(UnmanagedType.LPStr)]String lpPrintName, [MarshalAs(UnmanagedType.LPArray), Out]Byte[] lpPaperName);

		/// <summary>
		/// This one takes a driver name instead of a printer name and reports success as a bool.
		/// </summary>
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern bool GetPaperList2([MarshalAs(UnmanagedType.LPStr)]String lpFilePath,[MarshalAs(UnmanagedType.LPStr)]String lpDrvName, [MarshalAs(UnmanagedType.LPArray), Out]Byte[] lpPaperName);
		[DllImport("PrintList.Dll",CharSet = CharSet.Auto)] 
		public static extern bool PipeComm([MarshalAs(UnmanagedType.LPStr)]String lpDivision);
	}
}
