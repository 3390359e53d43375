/*
 * Builds the 印刷実績上位リスト report, which ranks chosen users, groups, submanagers or printers by pages
 * printed (the Pages column) within the rule's date range. The constructor sets the view and
 * report object, InitItemsText extends the base heading and labels the X and Y axes, and GetSQL
 * sends the target type through CreatePrintedPagesSQL to one builder per type. Every builder sorts
 * by Pages descending. When m_ReportRule.untNum is positive, it adds TOP untNum so that only the
 * highest counts come back; zero or a negative value returns all rows.
 */
using System;
using System.Windows.Forms;
using System.Data.Odbc;
using PdfCreate;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// 印刷実績上位リスト
    /// </summary>
    class PagesTypeReport : ReportManager
    {
        private class PagesTypeReportDefine : ReportDefine
        {
            public static string PRINTHIGH_DISTRIBUTE = "印刷実績上位リスト";

            // 画面ビュー
            public static string V_PAGESTYPE = "V_PagesType";
        }

        public PagesTypeReport()
        {
            // Stores the view name and a new report object in the inherited fields, before any
            // heading text or SQL is built.
            m_strViewStruct = PagesTypeReportDefine.V_PAGESTYPE;
            m_crReport = new PagesType();
        }

        protected override void InitItemsText()
        {
            base.InitItemsText();

            // Appends to the heading set by the base, so base.InitItemsText must run before this
            // line.
            m_strCompany += "   ";
            m_strCompany += PagesTypeReportDefine.PRINTHIGH_DISTRIBUTE;

            // The X-axis label follows the target type, and a type matching no case keeps the
            // base's value. Only one measure exists here, so only Y is set as well.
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
            m_strAxisY = "印刷枚数"; // 印刷枚数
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
        // 印刷実績上位リスト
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

            // Correlated subquery: for each account row A, it sums P.Pages of that account in
            // group strBelongObject[0] between the inclusive date bounds. ISNULL gives 0 when the
            // account has no prints.
            string strPage = "SELECT ISNULL(SUM(P.Pages),0) FROM T_PrintedData P WHERE ";
            strPage += " P.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''") + "'";
            strPage += " AND P.Account=A.Account ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string sql;
            // With untNum 5 the query starts "SELECT TOP 5", and after ORDER BY Pages DESC it
            // keeps the five accounts with the most pages. The group ID is doubled for braces
            // because it sits inside the format string.
            if (m_ReportRule.untNum > 0)
            {
                sql = "SELECT TOP " + m_ReportRule.untNum.ToString() + " ({0}) AS Pages, A.Account AS TypeData FROM T_Account A WHERE A.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''").Replace("{", "{{").Replace("}", "}}") + "' AND A.Account IN ({1}) ORDER BY Pages DESC";
            }
            else
            {
                sql = "SELECT ({0}) AS Pages, A.Account AS TypeData FROM T_Account A WHERE A.GroupID='" + m_ReportRule.strBelongObject[0].ToString().Replace("'", "''").Replace("{", "{{").Replace("}", "}}") + "' AND A.Account IN ({1}) ORDER BY Pages DESC";
            }
            string strSQL = string.Format(sql, strPage, strRtn);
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


            string sql;
            // The TOP clause is fixed before strPage is built. Both only feed string.Format, so
            // the order of these two steps has no effect.
            if (m_ReportRule.untNum > 0)
            {
                sql = "SELECT TOP " + m_ReportRule.untNum.ToString() + " ({0}) AS Pages, G.GroupName AS TypeData FROM T_Group G WHERE G.ID IN ({1}) ORDER BY Pages DESC";
            }
            else
            {
                sql = "SELECT ({0}) AS Pages, G.GroupName AS TypeData FROM T_Group G WHERE G.ID IN ({1}) ORDER BY Pages DESC";
            }
            string strPage = "";
            // Each group's total also counts prints of every group whose ReportID starts with its
            // own, e.g. ReportID 01 takes in 0102.
            strPage = "SELECT ISNULL(SUM(P.Pages),0) FROM T_PrintedData P WHERE P.GroupID IN (SELECT GR.ID FROM T_Group GR WHERE GR.ReportID LIKE G.ReportID+'%') ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string strSQL = string.Format(sql, strPage, strRtn);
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

            string strPage = "SELECT ISNULL(SUM(P.Pages),0) FROM T_PrintedData P WHERE ";
            // Prints are matched by their SubManager column against each T_SubManager name listed
            // in strDatas.
            strPage += " P.SubManager=S.Name ";
            strPage += " AND P.PrintDateTime>='" + m_ReportRule.dateBegin + "'";
            strPage += " AND P.PrintDateTime<='" + m_ReportRule.dateEnd + "'";

            string sql;
            // With a positive untNum, TOP applies after the descending sort, so only the
            // submanagers with the highest totals remain.
            if (m_ReportRule.untNum > 0)
            {
                sql = "SELECT TOP " + m_ReportRule.untNum.ToString() + " ({0}) AS Pages, S.Name AS TypeData FROM T_SubManager S WHERE S.Name IN ({1}) ORDER BY Pages DESC";
            }
            else
            {
                sql = "SELECT ({0}) AS Pages, S.Name AS TypeData FROM T_SubManager S WHERE S.Name IN ({1}) ORDER BY Pages DESC";
            }
            string strSQL = string.Format(sql, strPage, strRtn);
            return strSQL;
        }

        /// <summary>
        /// SQLを作成する(プリンタの印刷枚数)
        /// </summary>
        /// <returns>SQL</returns>
        private string CreatePrinterPrintedPagesSQL()
        {
            string strRtn = "";

            // Printer targets come from strBelongObject, and each entry must match the
            // driver(port) form built from PrinterDriver and PrinterPort.
            for (int i = 0; i < m_ReportRule.strBelongObject.Count; i++)
            {
                strRtn += "'" + m_ReportRule.strBelongObject[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0, strRtn.Length - 1);

			string sql = "";

            // TOP applies to the grouped result. With untNum 3, only the three printer names with
            // the largest summed Pages remain, and printers with no prints in the range compete
            // with 0.
            if (m_ReportRule.untNum > 0)
            {
                sql = "SELECT TOP " + m_ReportRule.untNum.ToString() + " P.Printer as TypeData, ISNULL(SUM(A.Pages), 0) as Pages ";
            }
            else
            {
                sql = "SELECT P.Printer as TypeData, ISNULL(SUM(A.Pages), 0) as Pages ";
            }

			// P collects each distinct printer, driver and port triple seen in T_PrintedData for
			// the chosen entries, whatever its date.
			sql += "FROM (SELECT DISTINCT Printer, PrinterDriver, PrinterPort FROM T_PrintedData WHERE PrinterDriver + '(' + PrinterPort + ')' IN (";

            sql += strRtn;

			// The date filter sits inside the joined subquery, so the LEFT JOIN still keeps
			// printers that printed nothing in the range.
			sql += ") ) As P LEFT JOIN (SELECT * FROM T_PrintedData WHERE PrintDateTime >= '";
			sql += m_ReportRule.dateBegin;
			sql += "' AND  PrintDateTime <= '";
			sql += m_ReportRule.dateEnd;			
			sql += "') A ";
	        
			sql += "ON (P.Printer = A.Printer AND P.PrinterDriver = A.PrinterDriver AND P.PrinterPort = A.PrinterPort) ";

            // Grouping by Printer name alone adds together triples that share a name but differ in
            // driver or port.
            sql += " GROUP BY ";
			sql += "P.Printer ORDER BY Pages DESC";

            return sql;

        }
    }
}
