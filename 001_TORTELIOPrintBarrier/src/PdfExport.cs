/*
 * Builds the report for one saved rule as a PDF file and mails it. PdfMailMultiSend opens the
 * database, then LoadRule fills the static ReportRule from the rule's stored rows, and
 * ReportFactory builds the report from that shared state, writes the file, closes the report and
 * sends it. LoadRule must run before CreateReport, because the factory reads the static rule
 * rather than a parameter. Once the connection has opened, the finally block closes it on every
 * path.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.Runtime.InteropServices;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Export の実装：ルールのレポートをPDFにし、メール送信を行います。
	/// サーバのレポートスケジュールから呼び出されます。
	/// </summary>
	[Guid("D7770F6C-82CC-4179-84FF-5AE2D8A3868E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class PdfExport : Export
	{
		public PdfExport()
		{
		}

		/// <summary>
		/// strPdfFilePathは区切り文字で終わること。ファイル名は「ルール名_strTime.pdf」。
		/// strMToは「;」区切りで複数指定できます。
		/// </summary>
		public void PdfMailMultiSend(string strPdfFilePath, string strTime, string strRuleName, string strFrom, string strFPwd, string strMTo, string strSmtp)
		{
			//レジストリの設定で接続
			if (!CAccessDB.ConnectDB()) return;
			// Reaching this point means ConnectDB returned true, so the finally below closes the
			// connection whether loading, exporting or mailing throws.
			try
			{
				LoadRule(strRuleName);

				//レポート作成（ルールが無ければm_ReportManが無くCreateReportで例外）
				ReportFactory factory = new ReportFactory();
				factory.CreateReport(null, 0);
				string strPdfName = strRuleName + "_" + strTime + ".pdf";
				factory.ExportToDisk(strPdfFilePath + strPdfName);
				// The report is closed before the mail step, which receives the folder and the
				// file name of the PDF just written as separate arguments.
				factory.CloseReport();

				//メール送信
				factory.SendByMail(strPdfFilePath, strPdfName, strFrom, strFPwd, strMTo, strSmtp);
			}
			finally
			{
				CAccessDB.CloseDB();
			}
		}

		/// <summary>
		/// FrmWzdRuleSelと同じくT_ReportRule・T_ReportRuleOtherからReportRuleを設定する
		/// </summary>
		private void LoadRule(string strRuleName)
		{
			// Every field of the shared static rule is reset first, so nothing from an earlier
			// rule survives for fields that the stored rows leave unset.
			ReportRule.strRuleName = strRuleName;
			ReportRule.untObjectType = 0;
			ReportRule.untTermType = 0;
			ReportRule.dateBegin = null;
			ReportRule.dateEnd = null;
			ReportRule.untGraphType = 0;
			ReportRule.untRuleType = 0;
			ReportRule.untNum = 0;
			ReportRule.strBelongObject = new ArrayList();
			ReportRule.strDatas = new ArrayList();

			// The inner join gives one row per T_ReportRuleOther entry, so ReadRuleRow runs once
			// for each belong/data pair, and a rule with no such entries yields no rows at all.
			OdbcCommand cmd = new OdbcCommand("SELECT T_ReportRule.*,T_ReportRuleOther.BelongObject,T_ReportRuleOther.Data " +
				"FROM T_ReportRule INNER JOIN T_ReportRuleOther ON (T_ReportRule.Name = T_ReportRuleOther.Name) " +
				"WHERE (T_ReportRule.Name = ?)", CAccessDB.connection);
			cmd.Parameters.Add("Name", OdbcType.VarChar, 255).Value = strRuleName;
			OdbcDataReader rd = cmd.ExecuteReader();
			try
			{
				while (rd.Read())
				{
					FrmWzdRuleSel.ReadRuleRow(rd);
				}
			}
			finally
			{
				rd.Close();
			}

			//プリンタ名を取得
			if (ReportRule.untObjectType == 3)
			{
				// For object type 3 the belong entries hold 'driver(port)' texts. One ?
				// placeholder is built per entry, so two entries give IN (?,?), and each distinct
				// printer name found is appended to strDatas.
				cmd = new OdbcCommand("SELECT DISTINCT Printer FROM T_PrintedData WHERE PrinterDriver + '(' + PrinterPort + ')' IN (" +
					String.Join(",", (string[])ArrayList.Repeat("?", ReportRule.strBelongObject.Count).ToArray(typeof(string))) + ")", CAccessDB.connection);
				foreach (object obj in ReportRule.strBelongObject)
				{
					// ODBC binds ? placeholders by position, so the repeated parameter name does
					// no harm, and the order follows strBelongObject.
					cmd.Parameters.Add("Printer", OdbcType.VarChar, 255).Value = obj.ToString();
				}
				rd = cmd.ExecuteReader();
				while (rd.Read())
				{
					ReportRule.strDatas.Add(rd.GetString(0));
				}
				rd.Close();
			}
		}
	}
}
