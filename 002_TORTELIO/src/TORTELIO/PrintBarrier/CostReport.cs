/*
 * Builds a printing-cost report. The constructor points the base report at the V_CostData result
 * table and a Cost_Type PDF layout, and InitItemsText sets the heading and axis labels. GetSQL
 * then picks one of four query builders by m_ReportRule.untObjectType. Each query adds up Pages
 * times the PageCost in T_OptionOther that matches the row's color and paper size, for each
 * requested item inside the date range. OnChangeDataSet afterwards adds zero-cost rows for
 * requested items that returned nothing. Rule values enter the SQL text only through EscapeSql,
 * for quoted text, or SqlNumber, for integers.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;

	internal class CostReport : ReportManager
	{
		private class CostReportDefine : ReportManager.ReportDefine
		{
			public static string V_COSTDATA = "V_CostData";
			public static string USER_DISTRIBUTE = "統計対象(ユーザー)";
			public static string GROUP_DISTRIBUTE = "統計対象(グループ)";
			public static string SUB_DISTRIBUTE = "統計対象(SubManager)";
			public static string PRINTER_DISTRIBUTE = "統計対象(プリンタ)";

			public static string REPORT_TITLE = "トータル印刷コスト";
		}
		/// <summary>
		/// Holds a CostReportDefine instance; the constants themselves are read through the class
		/// name.
		/// </summary>
		private CostReportDefine m_ReportDefine;

		public CostReport() : base()
		{
			m_ReportDefine = new CostReportDefine();
			// OnChangeDataSet looks the result table up by this same name, so the two must stay in
			// step.
			m_strViewStruct = CostReportDefine.V_COSTDATA;
			m_crReport = new PdfCreate.Cost_Type();
		}

		private static string EscapeSql(object value)
		{
			// Doubles each single quote so the value can sit inside a '...' literal, for example
			// O'Neil becomes O''Neil; null becomes an empty string.
			return value == null ? "" : value.ToString().Replace("'", "''");
		}

		private static string SqlNumber(object value)
		{
			// Parses the value as a whole number in invariant culture and prints it back, so only
			// an optional sign and digits reach the SQL, for example " 42 " becomes "42".
			// Non-numeric text throws FormatException, a value outside the long range throws
			// OverflowException, and null throws when ToString is called.
			long number = long.Parse(value.ToString().Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
			return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override string GetShowGraphName()
		{
			string strName = "Graph";
			// untGraphType counts from 1, so subtracting one gives the list index; a graph type of
			// 2 yields "Graph" followed by the second entry of m_lstGraphType.
			strName += m_lstGraphType[m_ReportRule.untGraphType-1];
			return strName;
		}

		protected override void InitItemsText()
		{
			base.InitItemsText();
			// Three spaces separate the base company text from the report title in the heading.
			m_strCompany += "   ";
			m_strCompany += CostReportDefine.REPORT_TITLE;
			// Uses the same object-type codes as GetSQL. Any other code leaves m_strAxisX as the
			// base class set it, while the Y-axis label below is set in every case.
			switch(m_ReportRule.untObjectType)
			{
				case 8:
					m_strAxisX = ReportManager.ReportDefine.USER;
					break;
				case 2:
					m_strAxisX = ReportManager.ReportDefine.GROUP;
					break;
				case 6:
					m_strAxisX = ReportManager.ReportDefine.PRINTER;
					break;
				case 4:
					m_strAxisX = ReportManager.ReportDefine.SUBMANAGER;
					break;
			}
			m_strAxisY = "金額";
		}
		protected override string GetSQL()
		{
			string strSql = null;
			switch(m_ReportRule.untObjectType)
			{
				case 8: // user
				{
					strSql = CreateUserAccountSql();
					break;
				}
				case 2: // group
				{
					strSql = CreateGroupSql();
					break;
				}
				case 6: // printer
				{
					strSql = CreatePrintSql();
					break;
				}
				case 4: // sub manager
				{
					strSql = CreateSubManagerSql();
					break;
				}
				// An unknown object type leaves strSql null, and that null is what GetSQL returns.
				default:
				{
					break;
				}
			}
			return strSql;
		}
		

		// Creat Sql corresponding to User type, when count type is user.
		private string CreateUserAccountSql()
		{
            string lSqlWhere = null;
            // Joins one quoted Account test per requested user with OR, so a row matches when its
            // account equals any of them.
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                if (i == 0)
                {
                    lSqlWhere = "A.Account = '" + EscapeSql(m_ReportRule.strDatas[i]) + "'";
                }
                else
                {
                    lSqlWhere = lSqlWhere + " OR A.Account = '" + EscapeSql(m_ReportRule.strDatas[i]) + "'";
                }
            }

            // The inner query keeps rows that fall in the date range, belong to the single group
            // strBelongObject[0] and have a listed account. The LEFT JOIN keeps pages that have no
            // price row, and ISNULL counts them at zero cost. For example, 10 pages priced at 5
            // add 50 to that account.
            string strSql = "SELECT C.Account AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost " +
                            "FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, A.Account AS Account, A.Pages AS Pages " +
                            "FROM T_PrintedData A " +
                            "WHERE A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND A.GroupID = {2} AND ( {3} ) ) C " +
                            "LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) " +
                            "GROUP BY C.Account ";

            // Placeholders are filled in this order: begin date, end date, group id as an integer,
            // then the OR chain.
            strSql = string.Format(strSql, EscapeSql(m_ReportRule.dateBegin), EscapeSql(m_ReportRule.dateEnd), SqlNumber(m_ReportRule.strBelongObject[0]), lSqlWhere);
            return strSql;
		}	

        // Creat Sql corresponding to GROUP type,when count type is group.
        private string CreateGroupSql()
        {
            string strGroup;
            string subSQL_sentence1;
            string subSQL_sentence2;
            string strGroup_first;

            // T-SQL IF test: when the first requested group has no reportid, the then-branch runs;
            // otherwise the else-branch runs.
            subSQL_sentence1 = "if ((select reportid from t_group where id = " + SqlNumber(m_ReportRule.strDatas[0]) + ") is null) ";

            // The then-branch reports each print under the group id stored on the print row
            // itself.
            subSQL_sentence2 = "SELECT C.GroupName AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost" +
                    " FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, A.GroupID AS GroupID, A.Pages AS Pages, B.DataName AS GroupName " +
                    " FROM T_PrintedData A " +
                    " INNER JOIN ";

            // The else-branch takes GroupID from the joined B row instead, so prints from
            // subgroups are credited to the selected parent group.
            strGroup_first = "SELECT C.GroupName AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost" +
                    " FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, B.GroupID AS GroupID, A.Pages AS Pages, B.DataName AS GroupName " +
                    " FROM T_PrintedData A " +
                    " INNER JOIN ";

            // Direct match: B lists exactly the requested group ids with their names.
            strGroup = "(SELECT F.id AS Data, F.GroupName AS DataName FROM T_Group F WHERE ( ";
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                if (i == 0)
                {
                    strGroup = strGroup + " F.id =" + SqlNumber(m_ReportRule.strDatas[i]);
                }
                else
                {
                    strGroup = strGroup + " OR F.id =" + SqlNumber(m_ReportRule.strDatas[i]);
                }
            }
            strGroup += ") ";

            // Hierarchy match: for each requested group E, B lists every group F whose ReportID
            // begins with E's ReportID. For example, E "01" and F "0103" give LEFT("0103", 2) =
            // "01", so F's prints are counted under E's id and name.
            string strGroup1 = "(SELECT F.id AS Data, E.ID as GroupID, E.GroupName AS DataName  FROM T_Group F ,T_Group E WHERE ( ";
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                if (i == 0)
                {
                    strGroup1 = strGroup1 + " E.id =" + SqlNumber(m_ReportRule.strDatas[i]);
                }
                else
                {
                    strGroup1 = strGroup1 + " OR E.id =" + SqlNumber(m_ReportRule.strDatas[i]);
                }
            }
            strGroup1 += ") ";
            strGroup1 += " and E.ReportID = LEFT(F.ReportID, LEN(E.ReportID)) ";

            // Closes the B subquery and joins print rows to it by group id. It then filters by
            // date, prices the pages and groups by both id and name, so two groups that share a
            // name still get separate rows.
            string strCondition = string.Format(") B ON A.GroupID = B.Data WHERE  A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}') C " +
                    "LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) GROUP BY C.GroupID, C.GroupName",
                    EscapeSql(m_ReportRule.dateBegin), EscapeSql(m_ReportRule.dateEnd));

            // Assembles IF, then-branch, else-branch: {1}{2}{4} forms the direct query and
            // {5}{3}{4} the hierarchy query, and both reuse the same closing text {4}.
            string strSql = string.Format("{0} {1} {2} {4} else {5} {3} {4}", subSQL_sentence1, subSQL_sentence2, strGroup, strGroup1, strCondition, strGroup_first);
            return strSql;
            
        }

		private string CreateSubManagerSql()
		{
			string strSql;

			string strSqlWhere = null;
			// Each sub manager test is wrapped in parentheses and the tests are joined with OR;
			// the last test closes with "') " instead.
			for(int i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				strSqlWhere += "(A.SubManager = '";
				strSqlWhere += EscapeSql(m_ReportRule.strDatas[i]); 
				if(i < m_ReportRule.strDatas.Count - 1)
				{
					strSqlWhere += "') OR ";
				}
				else
				{
					strSqlWhere += "') ";
				}
			}
			strSql = string.Format("SELECT C.SubManager AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost " +
                "FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, A.SubManager AS SubManager, A.Pages AS Pages " +
                "FROM T_PrintedData A " +
                "WHERE A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND (" + strSqlWhere + ")) C " +
                "LEFT JOIN T_OptionOther D  ON (D.PageType = C.Color AND D.PageSize = C.PageSize) " +
                "GROUP BY C.SubManager ", EscapeSql(m_ReportRule.dateBegin), EscapeSql(m_ReportRule.dateEnd), m_ReportRule.strDatas[0].ToString());
            
			return strSql;
		}

		private string CreatePrintSql()
		{
			string strSql;
			string strSqlWhere = null;
		
			// Printers are matched on the driver name followed by the port in parentheses, for
			// example driver X on port LPT1 gives "X(LPT1)". The list comes from strBelongObject,
			// and the result is grouped by the Printer column.
			for(int i = 0; i < m_ReportRule.strBelongObject.Count; i++)
			{
				strSqlWhere+= " A.PrinterDriver + '(' + A.PrinterPort + ')'  = '";  // printerName
				strSqlWhere = strSqlWhere + EscapeSql(m_ReportRule.strBelongObject[i]);
				if(i < m_ReportRule.strBelongObject.Count - 1)
				{
					strSqlWhere += "'  OR ";
				}
				else
				{
					strSqlWhere += "' ";
				}
			}
			strSql = string.Format("SELECT C.Printer AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost " +
									"FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, A.Printer AS Printer, A.Pages AS Pages " +
									"FROM T_PrintedData A " +
									"WHERE  A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND ( {2} ) ) C " +
									"LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) " +
									"GROUP BY C.Printer ", EscapeSql(m_ReportRule.dateBegin), EscapeSql(m_ReportRule.dateEnd), strSqlWhere);

			return strSql;
		}

		protected override void OnChangeDataSet(ref DataSet dataSet) 
		{
			// Sorting the view on TypeData is what lets DefaultView.Find below search by item
			// name.
			DataTable table = dataSet.Tables[CostReportDefine.V_COSTDATA];
			table.DefaultView.Sort = "TypeData";
			// Padding runs only when fewer rows came back than items were requested.
			if(table.Rows.Count < m_ReportRule.strDatas.Count)
			{
				DataRow row;

				switch(m_ReportRule.untObjectType)
				{
					// For users and sub managers, the requested value is itself the TypeData text;
					// a missing one is added with cost 0 in column 1.
					case 8:
					case 4:
						for(int i=0; i<m_ReportRule.strDatas.Count; i++)
						{
							if(table.DefaultView.Find(m_ReportRule.strDatas[i]) < 0)
							{
								row = table.NewRow();
								row[0] = m_ReportRule.strDatas[i].ToString();
								row[1] = 0;
								table.Rows.Add(row);
							}
						}
						break;

					case 2:
						for(int i=0; i<m_ReportRule.strDatas.Count; i++)
						{
							// The group query returns names, so each requested id is turned into
							// its name before the lookup. int.Parse throws on an id that is not an
							// integer.
							string strGroupName = GroupID2Name(int.Parse(m_ReportRule.strDatas[i].ToString()));
							if(table.DefaultView.Find(strGroupName) < 0)
							{
								row = table.NewRow();
								row[0] = strGroupName;
								row[1] = 0;
								table.Rows.Add(row);
							}
						}
						break;

					case 6:
						for(int i=0; i<m_ReportRule.strDatas.Count; i++)
						{
							string strPrinterName = m_ReportRule.strDatas[i].ToString();
							// Only the text before the first "(" is kept, so "X(LPT1)" is looked
							// up as "X". A name that starts with "(" has IndexOf equal to 0 and is
							// kept whole.
							if(strPrinterName.IndexOf("(") > 0)
							{
								strPrinterName = strPrinterName.Substring(0, strPrinterName.IndexOf("("));
							}
							if(table.DefaultView.Find(strPrinterName) < 0)
							{
								row = table.NewRow();
								row[0] = strPrinterName;
								row[1] = 0;
								table.Rows.Add(row);
							}
						}
						break;

					default:
						break;
				}
			}
		}
	}
}
