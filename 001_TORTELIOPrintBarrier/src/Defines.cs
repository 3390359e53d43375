using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// 設定ファイルの内容
	/// </summary>
	internal struct STRUCT_GROUP
	{
		//IDを保持
		public int ID;
		//Parentを保持
		public int Parent;
		//ReportIDを保持
		public string ReportID;
	}

	/// <summary>
	/// 設定ファイルの内容
	/// </summary>
	public struct ReportRule
	{
		//规则名
		public static string strRuleName;
		//対象タイプ
		public static int untObjectType;
		//期間タイプ
		public static int untTermType;
		//期間開始
		public static string dateBegin;
		//期間終了
		public static string dateEnd;
		//期間タイプ2
		public static int untTermType2;
		//年
		public static int untYear;
		//月
		public static int untMonth;
		//第n周
		public static int untWeek;
		//图表类型
		public static int untGraphType;
		//规则类型
		public static int untRuleType;
		//属于的对象
		public static ArrayList strBelongObject;
		//数据
		public static ArrayList strDatas;
		public static int untNum;
	};

	//发送标记保存
	public struct SubSend
	{
		#region Field
		//To Menu Name
		public string SubName;
		//是否需要Send
		public bool state;
		#endregion
	}

	/// <summary>
	/// 打印页数合计
	/// </summary>
	public struct NodeTotalPages
	{
		//黑白
		public int pageMono;
		//彩色
		public int pageColor;
	}

	/// <summary>
	/// 帐户数据
	/// </summary>
	internal struct STRUCT_DM_ACCOUNT
	{
		public int GroupID;
		public string Account;
		public string Username;
		public string CompanyName;
		public string PostName;
		public int Flag_Do;
		public string Domain;
	}

	/// <summary>
	/// Group数据
	/// </summary>
	internal struct STRUCT_DM_GROUP
	{
		public int GroupID;
		public int Parent;
		public string GroupName;
		public int New_ID;
		public int Flag_Do;
	}

	/// <summary>
	/// 域帐户数据
	/// </summary>
	internal struct STRUCT_DOMAIN_ACCOUNT
	{
		public string Account;
		public string CompanyName;
		public string PostName;
		public string UserName;
		public string Domain;
	}

	/// <summary>
	/// 左侧Tree显示数据
	/// </summary>
	internal struct STRUCT_GROUP_TREE
	{
		//ID
		public int ID;				//ID
		//ParentID
		public int Parent;			//ParentID
		public int GroupID_Limit;
		//ReportID
		public string ReportID;		//ReportID
		//Group名
		public string GroupName;	//Group Name
		//sub数
		public string SubManager;	//Sub manager name
		//AD
		public string AD;			//Active Directory
	}

	/// <summary>
	/// pbcserver 传来的
	/// 左侧Tree显示数据
	/// </summary>
	internal struct nodGroup
	{
		//ParentID
		public int nParentID;
		//Group名
		public string sGroupname;
	}

	/// <summary>
	/// pbcserver 传来的
	/// 左侧Tree显示数据
	/// </summary>
	public struct nodAccount
	{
		//ID
		public int groupID;
		//account名
		public string Account;
		//domain
		public string Domain;
	}


	#region Command Infomation define
	/// <summary>
	/// Sequential layout sends the fields in declared order, matching the binary layout the server
	/// reads.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct PBC_RETURNINFO
	{
		public uint nCmdInfoSize;
		public uint nVersion;
		public uint nCmdId;
		public uint nReturn;
		/// <summary>
		/// ByValArray arrays must be exactly SizeConst bytes when marshalled; a shorter array makes
		/// StructureToPtr throw.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] szMessage;//256
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct PBC_UPTPRINTED
	{
		public uint nCmdInfoSize;
		public uint nVersion;
		public uint nCmdId;
		public uint iUserFlg;		//如果在AD中需要设置成1
		/// <summary>
		/// 128 and 256 are fixed field widths, so longer account or domain text must be cut to fit.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
		public byte[] szAccount;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] szDomain;
		/// <summary>
		/// Unsigned 32-bit on the wire, so a negative GroupID cannot be sent unchanged.
		/// </summary>
		public uint nGroupIDSum;	//统计打印页数的GroupID
		public uint nPagesReduce;	//打印页数
	}

	/// <summary>
	/// 构造向C++端发送的帐户信息结构体
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct PBC_UPTUSERINFO
	{
		//包长度，32位，设置PBC_UPTUSERINFO的sizeof值
		public uint nCmdInfoSize;
		//版本号，32位，设置
		public uint nVersion;
		//更新DB,指令号，32位，设置
		public uint nCmdId;
		//Group的数，32位
		public uint nGroupSize;
		//Account的数，32位
		public uint nAccountSize;
		//GroupLimit的数，32位
		public uint nGroupLimitSize;
		//GroupLimitOther的数，32位
		public uint nGroupLimitOtherSize;
		//Limit的数，32位
		public uint nLimitSize;
		//LimitOther的数，32位
		public uint nLimitOtherSize;
		//OptionPrinter的数，32位
		public uint nOptionPrinterSize;
		//PageTrace的数，32位
		public uint nPageTraceSize;
		//PageGroupTrace的数，32位
		public uint nPageGroupTraceSize;
		//nGroupRyoutSetting的数，32位
		public uint nGroupRyoutSettingSize;
		//nRyoutSetting的数，32位
		public uint nRyoutSettingSize;
		//GroupDocumentSet的数，32位
		public uint nGroupDocumentSetSize;
		//DocumentSet的数，32位
		public uint nDocumentSetSize;
		//GroupAllowPrinterSet的数，32位
		public uint nGroupAllowPrinterSize;
		//GroupAllowPrinterSetSub的数，32位
		public uint nGroupAllowPrinterSubSize;
		//AllowPrinterSet的数，32位
		public uint nAllowPrinterSize;
		//AllowPrinterSubSet的数，32位
		public uint nAllowPrinterSubSize;
		//接收校验码，16*16位
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
		public byte[] szKey;

		//更新、添加Flg
		public uint nFlag_UserAdd;
		//区分user新增Flag
		public uint nFlag_DomainUserAdd;
	}

	/// <summary>
	/// 授权结构体(Account and Group)
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct LIMIT_INFO
	{ 
		/// <summary>
		/// All fields are 32-bit ints in this order, making the struct 32 bytes when marshalled.
		/// </summary>
		public int iFlag_Limit;			//是否有报表输出权限
		public int iGroup_Flag_Limit;	//上级Group是否有报表输出权限
		public int iGroup_Pages_Clr;	//上级Group的设定值	彩色
		public int iGroup_Pages_Mono;	//上级Group的设定值	黑白

		public int iAccount_Flag_Limit;	//Account账户是否有报表输出权限
		public int iAccount_Pages_Clr;	//Account账户的设定值	彩色
		public int iAccount_Pages_Mono;	//Account账户的设定值	黑白

		/// <summary>
		/// Printed pages are subtracted from the total of this group.
		/// </summary>
		public int iGroup_Limit_ID;		//打印了的页数需要减去这个GroupID
	}

	#endregion

	/// <summary>
	/// ノード選択時の印刷枚数(Tag に NodeTotalPages)
	/// </summary>
	public class pageEventArgs : System.EventArgs
	{
		public object Tag;
	}

	/// <summary>
	/// ユーザー情報取得対象のドメインサーバ
	/// </summary>
	public class CDomainInfo
	{
		public string AD;
		public string IP;
		public string Account;
		public string Password;
		public string UserInputType;
	}

	/// <summary>
	/// ユーザー情報取得のキャンセル
	/// </summary>
	public class CCancelException : System.Exception
	{
		public CCancelException() : base(TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_GETUSERINFO_CANCEL"))
		{
		}
	}

	/// <summary>
	/// ウィンドウメッセージ
	/// </summary>
	public class Constants
	{
		public const uint WM_LBUTTONDOWN = 0x0201;
		public const int MK_LBUTTON = 1;
	}
}
