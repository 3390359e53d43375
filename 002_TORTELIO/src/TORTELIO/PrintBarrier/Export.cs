/*
 * Declares the COM interface, identified by a fixed GUID, that outside callers use to request that
 * a PDF be built and mailed. Its one method takes every input as a string.
 */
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
		/// DispId 1 lets late-bound COM clients call this method by its dispatch ID.
		/// </summary>
		[DispId(1)]
		void PdfMailMultiSend(string strPdfFilePath, string strTime, string strRuleName, string strFrom, string strFPwd, string strMTo, string strSmtp);
	}
	#endregion □他から呼び出すProcedure
}
