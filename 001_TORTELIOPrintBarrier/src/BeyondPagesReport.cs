/*
 * Builds the list of accounts whose colour or monochrome page count has passed their set limit, as
 * a ReportManager subclass. The constructor picks the view name and report object. InitItemsText
 * composes the heading from the first target entry and the colour or mono rule type. GetSQL
 * chooses between two query builders by rule type. Each builder reads the target list from
 * m_ReportRule and returns a query for a group target, which also takes in subgroups found through
 * a ReportID prefix, or for submanager targets. GetADataString runs the one scalar lookup that the
 * group case needs.
 */
using System;
using System.Windows.Forms;
using System.Data.Odbc;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// 印刷超過者リスト
    /// </summary>
    class BeyondPagesReport : ReportManager
    {
        private class BeyondPagesReportDefine : ReportDefine
        {
            public static string COLUMN_NAME = "Name";					// 名前
            public static string COLUMN_PAGES = "Pages";                // 印刷枚数
            public static string COLUMN_BEYONDPAGES = "BeyondPages";	// 超過枚数

            public static string V_BEYONDPAGES = "V_BeyondPages";       // ビュー
            public static string REPORT_TITLE = "印刷超過者リスト";
        }

        public BeyondPagesReport()
        {
            // Stores the view name and a new report object in the inherited fields, before any
            // heading text or SQL is built.
            m_strViewStruct = BeyondPagesReportDefine.V_BEYONDPAGES;
            m_crReport = new RptBeyond();
        }

        protected override void InitItemsText()
        {
            // The base runs first so that the inherited fields hold their defaults before this
            // override replaces the heading.
            base.InitItemsText();

            // m_strDateRange is used here as scratch for the target label. A group target gives
            // the name GroupID2Name returns for its ID, and the other listed types give the first
            // entry as stored. Only strDatas[0] is read, even when several targets are chosen, and
            // a type that matches no case leaves whatever the base put there.
            switch (m_ReportRule.untObjectType)
            {
                case RuleDefine.RULE_TARGET_GROUP:		// グループ
                    m_strDateRange = GroupID2Name(m_ReportRule.strDatas[0].ToString());
                    break;
                case RuleDefine.RULE_TARGET_SUBMANAGER: // 所属グループ
                    m_strDateRange = m_ReportRule.strDatas[0].ToString();
                    break;
                case RuleDefine.RULE_TARGET_PRINTER: // プリンタ
                    m_strDateRange = m_ReportRule.strDatas[0].ToString();
                    break;
                case RuleDefine.RULE_TARGET_USER: // ユーザー
                    m_strDateRange = m_ReportRule.strDatas[0].ToString();
                    break;
            }
            // Any rule type other than the colour rule gets the monochrome suffix. For example, a
            // group labelled G1 under the colour rule gives the heading "G1印刷超過者リスト（カラー）".
            if (m_ReportRule.untRuleType == RuleDefine.RULE_TYPE_BEYONDPAGES_COLOR)
            {
                m_strCompany = m_strDateRange + BeyondPagesReportDefine.REPORT_TITLE + "（カラー）";
            }
            else
            {
                m_strCompany = m_strDateRange + BeyondPagesReportDefine.REPORT_TITLE + "（モノクロ）";

            }


            // Cleared because the label now lives in m_strCompany; otherwise the scratch label
            // would remain in the date range field.
            m_strDateRange = "";
        }

        /// <summary>
        /// レポート毎でSQLを編集
        /// </summary>
        /// <returns></returns>
        protected override string GetSQL()
        {
            // Returns null when the rule type is neither the colour limit rule nor the mono limit
            // rule.
            string strSQL = null;
            if(m_ReportRule.untRuleType == RuleDefine.RULE_TYPE_BEYONDPAGES_COLOR )
            {
                strSQL = GetColorBeyond();
            }
            else if ( m_ReportRule.untRuleType == RuleDefine.RULE_TYPE_BEYONDPAGES_MONO )
            {
                strSQL = GetMonoBeyond();
            }
            return strSQL;
        }
        /// <summary>
        /// 指定したsqlを送り、結果、先頭の値を返却する。
        /// </summary>
        /// <param name="strSql">SQL文</param>
        /// <returns>
        /// 戻り値)	成功:先頭の値
        ///					失敗:""
        /// 作成日]	2003/07/24
        /// </returns>
        private string GetADataString( string strSql )
        {
            // Any exception, such as a failed connection or bad SQL, is caught and turned into "",
            // so a caller cannot tell an error apart from an empty result.
            try
            {
                OdbcCommand odbParam = new OdbcCommand( strSql, CAccessDB.connection );
                // ExecuteScalar returns the first column of the first row. It returns null when no
                // row comes back, and a SQL NULL arrives as DBNull, whose ToString also gives "".
                object result = odbParam.ExecuteScalar();
                if ( result != null )
                {
                    return result.ToString();
                }
                return "";
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// カラー超過
        /// </summary>
        /// <returns></returns>
        private string GetColorBeyond()
        {
            string strSql = "";
            string strRtn = "";
            // Builds a quoted, comma-separated IN list with single quotes doubled; for example,
            // entries A and B'C give 'A','B''C'. The next line cuts the trailing comma, so
            // strDatas needs at least one entry, or Substring(0, -1) throws.
            for(int i=0;i<m_ReportRule.strDatas.Count;i++)
            {
                strRtn += "'" + m_ReportRule.strDatas[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0,strRtn.Length-1);
            string strmanager ="";
            switch( m_ReportRule.untObjectType )
            {
                case RuleDefine.RULE_TARGET_GROUP:		// グループ
                    // Fetches the selected group's ReportID with '%' appended, which gives a LIKE
                    // pattern matching that group and every group whose ReportID starts with it;
                    // for example, 01 becomes 01% and matches 01 and 0102. If the lookup returns
                    // "", the pattern matches only empty ReportIDs.
                    strmanager = GetADataString("SELECT ReportID+'%' FROM T_Group WHERE ID='" + m_ReportRule.strDatas[0].ToString().Replace("'", "''") + "'");

                    // Joins each account to its group, and to its limit row on domain, account and
                    // group ID. Only rows with Flag_Limit=1 and colour pages above the limit are
                    // kept. BEYONDPAGES is the excess: 130 pages printed against a limit of 100
                    // gives 30.
                    strSql += " SELECT A.Account AS Name, G.GroupName AS GroupName,A.Pages_Clr AS Pages, (A.Pages_Clr-L.Pages_Clr) AS BEYONDPAGES";
                    strSql += " FROM T_Account A , T_Group G ,  T_Limit L";
                    strSql += " WHERE L.Domain=A.Domain AND  L.Account=A.Account AND L.GroupID=A.GroupID AND A.GroupID=G.ID AND A.Pages_Clr>L.Pages_Clr AND L.Flag_Limit=1 ";
                    strSql += " AND G.ReportID LIKE '" + strmanager.Replace("'", "''") + "'";
                    break;
                case RuleDefine.RULE_TARGET_SUBMANAGER: // 所属グループ
                    strSql += " SELECT A.Account AS Name, G.GroupName AS GroupName,A.Pages_Clr AS Pages, (A.Pages_Clr-L.Pages_Clr) AS BEYONDPAGES";
                    strSql += " FROM T_Account A , T_Group G ,  T_Limit L";
                    strSql += " WHERE L.Domain=A.Domain AND  L.Account=A.Account AND L.GroupID=A.GroupID AND A.GroupID=G.ID AND A.Pages_Clr>L.Pages_Clr AND L.Flag_Limit=1 ";
                    // Submanager targets match every entry of strDatas, whereas the group case
                    // uses only the first entry.
                    strSql += " AND G.Submanager IN (" + strRtn + ")";
                    break;
            }
            // Printer and user targets match neither case, so they return "".
            return strSql;
        }
        /// <summary>
        /// モノクロ超過
        /// </summary>
        /// <returns></returns>
        private string GetMonoBeyond()
        {
            // Same steps as GetColorBeyond, but Pages_Mono is compared and subtracted in place of
            // Pages_Clr.
            string strSql = "";
            string strRtn = "";
            for(int i=0;i<m_ReportRule.strDatas.Count;i++)
            {
                strRtn += "'" + m_ReportRule.strDatas[i].ToString().Replace("'", "''") + "',";
            }
            strRtn = strRtn.Substring(0,strRtn.Length-1);
            string strmanager ="";
            switch( m_ReportRule.untObjectType )
            {
                case RuleDefine.RULE_TARGET_GROUP:		// グループ
                    strmanager = GetADataString("SELECT ReportID+'%' FROM T_Group WHERE ID='" + m_ReportRule.strDatas[0].ToString().Replace("'", "''") + "'");
                    strSql += " SELECT A.Account AS Name, G.GroupName AS GroupName,A.Pages_Mono AS Pages, (A.Pages_Mono-L.Pages_Mono) AS BEYONDPAGES";
                    strSql += " FROM T_Account A , T_Group G ,  T_Limit L";
                    strSql += " WHERE L.Domain=A.Domain AND  L.Account=A.Account AND L.GroupID=A.GroupID AND A.GroupID=G.ID AND A.Pages_Mono>L.Pages_Mono AND L.Flag_Limit=1 ";
                    strSql += " AND G.ReportID LIKE '" + strmanager.Replace("'", "''") + "'";
                    break;
                case RuleDefine.RULE_TARGET_SUBMANAGER: // 所属グループ
                    strSql += " SELECT A.Account AS Name,G.GroupName AS GroupName,A.Pages_Mono AS Pages, (A.Pages_Mono-L.Pages_Mono) AS BEYONDPAGES";
                    strSql += " FROM T_Account A , T_Group G ,  T_Limit L";
                    strSql += " WHERE L.Domain=A.Domain AND  L.Account=A.Account AND L.GroupID=A.GroupID AND A.GroupID=G.ID AND A.Pages_Mono>L.Pages_Mono AND L.Flag_Limit=1 ";
                    strSql += " AND G.Submanager IN (" + strRtn + ")";
                    break;
            }
            return strSql;
        }
    }
}
