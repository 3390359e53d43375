using System;
using System.Runtime.InteropServices;
using System.Collections;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;
using System.Windows.Forms;
using TORTELIO.PrintBarrier;
using System.Web.Mail;


namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// スキャンした内容をPDFにし、メール送信を行います。
	/// </summary>

	#region 他から呼び出すProcedure
	/// <summary>
	/// 他から呼び出すProcedure
	/// </summary>
	[Guid("DDBFFAC0-4850-4509-B831-B0465FF3E44E")]
	public interface Export
	{
		/// <summary>
		/// The DispId and the interface Guid form the identity seen by COM callers, so changing
		/// either breaks existing clients.
		/// </summary>
		[DispId(1)]
		void PdfMailMultiSend(string strPdfFilePath, string strTime, string strRuleName, string strFrom, string strFPwd, string strMTo, string strSmtp);
	}
	#endregion □他から呼び出すProcedure

	/// <summary>
	/// ReportRule の概要の説明です。
	/// </summary>
	public struct ReportRule
	{
		/// <summary>
		/// All fields are static, so every ReportRule value shares one set of settings for the
		/// whole process.
		/// </summary>
		public static string strRuleName;
		public static int untObjectType;
		public static int untTermType;
		public static string dateBegin;
		public static string dateEnd;
		public static int untTermType2;
		public static int untYear;
		public static int untMonth;
		public static int untWeek;
		public static int untGraphType;
		public static int untRuleType;
		/// <summary>
		/// These lists start as null until assigned.
		/// </summary>
		public static System.Collections.ArrayList strBelongObject;
		public static System.Collections.ArrayList strDatas;
	}

	// プリントボタン使用不可通知用デリゲート
	public delegate void DelegateCancelCreate();

	// レポート作成完了を通知用デリゲート
	public delegate void DelegateReportCreated();

	// レポート作成状態変化通知用デリゲート
	public delegate bool DelegateOnCreateStatusChg( int nStep, bool bSuccess );
}
