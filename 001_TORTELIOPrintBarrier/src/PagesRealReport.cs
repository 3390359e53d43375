/*
 * Builds the 削減実績 report. For each chosen user, group, submanager or printer, it shows the summed
 * AllPages (original pages) beside the summed OutPages (output pages) over the rule's date range.
 * InitItemsText extends the base heading and sets three axis labels. GetSQL passes the rule's
 * target type to CreatePrintedPagesSQL, which sends it to one builder per type. Each builder turns
 * a list from m_ReportRule into a quoted IN list and returns one query sorted by AllPages
 * descending. The user, group and submanager queries compute both totals with correlated
 * subqueries for each row; the printer query aggregates over a LEFT JOIN instead.
 */
using System;
using System.Windows.Forms;
using System.Data.Odbc;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// 削減実績リスト
    /// </summary>
    class PagesRealReport : ReportManager
    {
        private class PagesRealReportDefine : ReportDefine
        {
            public static string PRINTHIGH_DISTRIBUTE = "削減実績";

            // 画面ビュー
            public static string V_PAGESREAL = "V_PagesReal";
        }

        public PagesRealReport()
        {
            // Stores the view name and a new report object in the inherited fields, before any
            // heading text or SQL is built.
            m_strViewStruct = PagesRealReportDefine.V_PAGESREAL;
            m_crReport = new PagesReal();
        }

        protected override void InitItemsText()
        {
            base.InitItemsText();

            // Appends to the heading set by the base, so base.InitItemsText must run before this
            // line.
            m_strCompany += "   ";
            m_strCompany += PagesRealReportDefine.PRINTHIGH_DISTRIBUTE;

            // The X-axis label follows the target type, and a type matching no case keeps the
            // base's value. Y and Z then label the two measures, original pages and output pages.
            switch (m_ReportRule.untObjectType)
            {
                case RuleDefine.RULE_TARGET_USER:
                    m_strAxisX = "ユーザー"; // ユーザ
                    break;
                case RuleDefine.RULE_TARGET_GROUP:
                    m_strAxisX = "グループ"; // グループ
                    break;
                case RuleDefine.RULE_TARGET_PRINTER:
                    m_strAxisX = "プリンタ"; // プリンタ
                    break;
                case RuleDefine.RULE_TARGET_SUBMANAGER:
                    m_strAxisX = "SubManager"; // SubManager
                    break;
            }
            m_strAxisY = "元ページ数";		// 印刷枚数
            m_strAxisZ = "出力枚数";
        }

        /// <summary>
        /// 各レポートでSQLの作成を行う
        /// </summary>
        /// <returns></returns>
        protected override string GetSQL()
        {
            return CreatePrintedPagesSQL(m_ReportRule.untObjectType);
        }

        //---------------------------------------------------------
        //
        // 削減実績
        //
        //---------------------------------------------------------
        /// <summary>
        /// SQLを作成する
        /// </summary>
        /// <param name="untRuleType">対象の種類</param>
        /// <returns>SQL</returns>
        private string CreatePrintedPagesSQL(int untRuleType)
        {
            string strSQL = null;

            // A target type that matches none of the four cases returns null.
            switch (untRuleType)
            {
                case RuleDefine.RULE_TARGET_USER:
                    strSQL = CreateUserPrintedPagesSQL();
                    break;
                case RuleDefine.RULE_TARGET_GROUP:
                    strSQL = CreateGroupPrintedPagesSQL();
                    break;
                case RuleDefine.RULE_TARGET_PRINTER:
                    strSQL = CreatePrinterPrintedPagesSQL();
                    break;
                case RuleDefine.RULE_TARGET_SUBMANAGER:
                    strSQL = CreateSubManagerPrintedPagesSQL();
                    break;
            }
            return strSQL;

        }

        /// <summary>
        /// SQLを作成する(ユーザーの印刷枚数)
        /// </summary>
        /// <returns>SQL</returns>
        private string CreateUserPrintedPagesSQL()
        {
            string strRtn = "";
            // Quoted, comma-separated IN list with single quotes doubled, e.g. A and B'C give
            // 'A','B''C'. strDatas must hold at least one entry, or Substring(0, -1) throws.
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                strRtn += "'" + m_ReportRule.strDatas[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0, strRtn.Length - 1);

            // Correlated subquery: for each account row A, it sums AllPages of that account within
            // group strBelongObject[0], between dateBegin and dateEnd with both bounds inclusive.
            // ISNULL turns the sum over no rows into 0. The dates are written in as their string
            // form.
            string strPage = "SELECT ISNULL(SUM(P.AllPages),0) FROM T_PrintedData P WHERE ";
            strPage += " P.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''") + "'";
            strPage += " AND P.Account=A.Account ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            // Same filter as strPage, but it sums OutPages, so both columns cover the same prints.
            string strPage1 = "SELECT ISNULL(SUM(P.OutPages),0) FROM T_PrintedData P WHERE ";
            strPage1 += " P.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''") + "'";
            strPage1 += " AND P.Account=A.Account ";
            strPage1 += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage1 += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            // The group ID is written into the format string itself, so its braces are doubled to
            // stop string.Format reading them as placeholders. strPage, strPage1 and strRtn are
            // passed as arguments and need no such escaping. Only accounts of that one group whose
            // names appear in strDatas are listed.
            string sql = "SELECT ({0}) AS AllPages, ({1}) AS OutPages, A.Account AS TypeData FROM T_Account A WHERE A.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''").Replace("{", "{{").Replace("}", "}}") + "' AND A.Account IN ({2}) ORDER BY AllPages DESC";

            string strSQL = string.Format(sql, strPage, strPage1, strRtn);
            return strSQL;
        }

        /// <summary>
        /// SQLを作成する(全グループの印刷枚数)
        /// </summary>
        /// <returns>SQL</returns>
        private string CreateGroupPrintedPagesSQL()
        {

            string strRtn = "";
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                strRtn += "'" + m_ReportRule.strDatas[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0, strRtn.Length - 1);


            string sql = "SELECT ({0}) AS AllPages, ({1}) AS OutPages, G.GroupName AS TypeData FROM T_Group G WHERE G.ID IN ({2}) ORDER BY AllPages DESC";
            string strPage = "";
            // Each group's totals count prints from every group whose ReportID starts with that
            // group's ReportID. For example, a group with ReportID 01 also counts prints whose
            // GroupID belongs to a group with ReportID 0102.
            strPage = "SELECT ISNULL(SUM(P.AllPages),0) FROM T_PrintedData P WHERE P.GroupID IN (SELECT GR.ID FROM T_Group GR WHERE GR.ReportID LIKE G.ReportID+'%') ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string strPage1 = "";
            strPage1 = "SELECT ISNULL(SUM(P.OutPages),0) FROM T_PrintedData P WHERE P.GroupID IN (SELECT GR.ID FROM T_Group GR WHERE GR.ReportID LIKE G.ReportID+'%') ";
            strPage1 += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage1 += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            // {2} receives the group IDs from strDatas, which limit the outer rows; the subqueries
            // still reach down into subgroups.
            string strSQL = string.Format(sql, strPage, strPage1, strRtn);
            return strSQL;
        }

        /// <summary>
        /// SQLを作成する(所属の印刷枚数)
        /// </summary>
        /// <returns>SQL</returns>
        private string CreateSubManagerPrintedPagesSQL()
        {
            string strRtn = "";
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                strRtn += "'" + m_ReportRule.strDatas[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0, strRtn.Length - 1);

            string strPage = "SELECT ISNULL(SUM(P.AllPages),0) FROM T_PrintedData P WHERE ";
            // Prints are matched by their SubManager column against each T_SubManager name, and
            // both totals use the same inclusive date range.
            strPage += " P.SubManager=S.Name ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string strPage1 = "SELECT ISNULL(SUM(P.OutPages),0) FROM T_PrintedData P WHERE ";
            strPage1 += " P.SubManager=S.Name ";
            strPage1 += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage1 += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string sql = "SELECT ({0}) AS AllPages, ({1}) AS OutPages, S.Name AS TypeData FROM T_SubManager S WHERE S.Name IN ({2}) ORDER BY AllPages DESC";

            string strSQL = string.Format(sql, strPage, strPage1, strRtn);
            return strSQL;
        }

        /// <summary>
        /// SQLを作成する(プリンタの印刷枚数)
        /// </summary>
        /// <returns>SQL</returns>
        private string CreatePrinterPrintedPagesSQL()
        {
            string strRtn = "";

            // Printer targets come from strBelongObject, not strDatas. Each entry must have the
            // form driver(port) to match PrinterDriver + '(' + PrinterPort + ')'. An empty list
            // makes Substring throw.
            for (int i = 0; i < m_ReportRule.strBelongObject.Count; i++)
            {
                strRtn += "'" + m_ReportRule.strBelongObject[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0, strRtn.Length - 1);

            string sql;

            // P holds each distinct printer, driver and port seen for the chosen entries. The LEFT
            // JOIN keeps printers with no prints in the range, and their NULL sums become 0. The
            // date filter sits inside the joined subquery; in an outer WHERE it would drop those
            // printers.
            sql = "SELECT ISNULL(Sum(A.AllPages), 0) as AllPages, ISNULL(Sum(A.OutPages), 0) as OutPages, P.Printer as TypeData FROM (SELECT DISTINCT Printer, PrinterDriver, PrinterPort FROM T_PrintedData WHERE PrinterDriver + '(' + PrinterPort + ')' IN (";
            sql += strRtn;
            sql += ") ) As P LEFT JOIN (SELECT * FROM T_PrintedData WHERE PrintDateTime >= '";
            sql += m_ReportRule.dateBegin;
            sql += "' AND  PrintDateTime <= '";
            sql += m_ReportRule.dateEnd;			
            sql += "') A ";
	        
            sql += "ON (P.Printer = A.Printer AND P.PrinterDriver = A.PrinterDriver AND P.PrinterPort = A.PrinterPort) ";

            // Grouping by Printer alone adds together rows that share a printer name but reached P
            // with different driver or port pairs.
            sql += " GROUP BY ";
            sql += "P.Printer ORDER BY AllPages DESC";


            return sql;
        }
    }
}
