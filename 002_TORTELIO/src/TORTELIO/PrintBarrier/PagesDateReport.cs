/*
 * Builds a report of printed pages over time. GetSQL chooses, by untObjectType, one of four
 * builders, and each returns page sums per PrintDateTime for the chosen users, groups, printers or
 * sub managers, ordered by date. OnChangeDataSet then reshapes the V_PrintedData result for the
 * day, week or month mode in untRuleType. It adds an Account column for labels, merges
 * neighbouring rows that fall in the same week or month, and inserts zero-page rows for empty
 * periods between dateBegin and dateEnd, which gives the chart a continuous axis. The merge and
 * the gap filling both depend on the rows arriving in date order, which each builder's ORDER BY
 * supplies.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data;
	using System.Collections;

	internal class PagesDateReport : ReportManager
	{
		protected ArrayList m_lstSortType = null;
		private class PagesDateReportDefine : ReportManager.ReportDefine
		{
			public static string DAY_DISTRIBUTE = "日別印刷枚数";
			public static string WEEK_DISTRIBUTE = "週別印刷枚数";
			public static string MONTH_DISTRIBUTE = "月別印刷枚数";
			public static string COLUMN_PAGES = "Pages";
			public static string COLUMN_PRINTDATETIME = "PrintDateTime";
			public static string COLUMN_ACCOUNT = "Account";
			public static string V_PRINTEDDATA = "V_PrintedData";
		}

		public PagesDateReport()
			: base()
		{
			// OnChangeDataSet fetches the result table by this same name.
			m_strViewStruct = PagesDateReportDefine.V_PRINTEDDATA;
			m_crReport = new PdfCreate.PagesDate();
		}

		protected override void InitItemsText()
		{	
			base.InitItemsText();
			m_strCompany += "   ";	
			// Rule types 1, 2 and 3 are day, week and month, as labelled in OnChangeDataSet; any
			// other value appends only the spacing.
			switch(m_ReportRule.untRuleType)
			{
				case 1:
					m_strCompany += PagesDateReportDefine.DAY_DISTRIBUTE;
					break;
				case 2:
					m_strCompany += PagesDateReportDefine.WEEK_DISTRIBUTE;
					break;
				case 3:
					m_strCompany += PagesDateReportDefine.MONTH_DISTRIBUTE;
					break;
				default:
					break;
			}
		}

		private int CompareWeek(DateTime time1, DateTime time2)
		{
			// Within one month this compares the day number of the Sunday that starts each date's
			// week (Day minus DayOfWeek, where Sunday is 0), so 0 means the same week. For
			// example, a Wednesday on day 10 and a Saturday on day 13 both give 7. Dates in
			// different months compare by month alone, so a week never spans two months.
			if(time1.Year == time2.Year && time1.Month == time2.Month)
			{
				return time1.Day - (int)time1.DayOfWeek -(time2.Day - (int)time2.DayOfWeek);
			}
			return (time1.Year * 12 + time1.Month) - (time2.Year * 12 + time2.Month);
		}	

		private int WeekOfMonth(DateTime dtCurTime)
		{
			// The first of the month is built as "year/month/1" text and parsed with the current
			// culture.
			DateTime dtCurMonth = DateTime.Parse(dtCurTime.Year + "/" + dtCurTime.Month + "/1");
			// Takes the date WEEK_DAYS after the 1st and subtracts its DayOfWeek and ONE_DAY,
			// giving the last day of week 1. Days on or before it return 1, and each further full
			// or partial WEEK_DAYS span after it adds one.
			int nWeek1FirstDay = dtCurMonth.AddDays(ReportManager.ReportDefine.WEEK_DAYS).Day - (int)dtCurMonth.AddDays(ReportManager.ReportDefine.WEEK_DAYS).DayOfWeek - ReportManager.ReportDefine.ONE_DAY;
			int nDiffDay = dtCurTime.Day - nWeek1FirstDay;
			int nReturn = 1;
			if(nDiffDay > 0)
			{
				nReturn += nDiffDay / ReportManager.ReportDefine.WEEK_DAYS;
				if(nDiffDay % ReportManager.ReportDefine.WEEK_DAYS > 0)
				{
					nReturn += 1;
				}
			}
			return nReturn;
		}

		private DateTime AddWeek(DateTime dtCurTime)
		{
			// nLeftWeek counts the days left in this week and nLeftMonth the days left in this
			// month. The result is the start of the next week or the 1st of the next month,
			// whichever comes first, which matches CompareWeek's split at month ends.
			int nLeftWeek = ReportManager.ReportDefine.WEEK_DAYS - (int)dtCurTime.DayOfWeek - 1;
			int nLeftMonth = DateTime.DaysInMonth(dtCurTime.Year, dtCurTime.Month) - dtCurTime.Day;
			if(nLeftWeek >= nLeftMonth)
			{
				return dtCurTime.AddDays(nLeftMonth + 1);
			}
			return dtCurTime.AddDays(nLeftWeek + 1);
		}

		private int CompareMonth(DateTime time1, DateTime time2)
		{
			// Difference in months; 0 means the same month. For example, March of year Y+1 against
			// November of year Y gives 12 + (3 - 11) = 4.
			return (time1.Year - time2.Year) * 12 + (time1.Month - time2.Month);
		}

		private DateTime AddMonth(DateTime dtCurTime)
		{
			return dtCurTime.AddMonths(1);
		}

		private static string EscapeSql(object value)
		{
			// Doubles single quotes for use inside a quoted SQL literal; null becomes an empty
			// string.
			return value == null ? "" : value.ToString().Replace("'", "''");
		}

		private static string SqlNumber(object value)
		{
			// Accepts only an integer in the long range, printed in invariant culture. Other input
			// throws rather than reaching the SQL.
			long number = long.Parse(value.ToString().Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
			return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		
		protected override void OnChangeDataSet(ref DataSet dataSet) 
		{
			DataTable table = dataSet.Tables[PagesDateReportDefine.V_PRINTEDDATA];
			DataViewRowState viewStruct = DataViewRowState.CurrentRows;
			// Account holds the display label for each period; the period rows are fed to the
			// chart under this column.
			table.Columns.Add(PagesDateReportDefine.COLUMN_ACCOUNT, typeof(string));
			// Snapshot of the fetched rows. nRow walks this snapshot, while nIndex tracks the
			// position in table.Rows, which grows as filler rows are inserted.
			DataRow[] rows = table.Select(null, null, viewStruct);
			int nIndex = 0; // Insert point startIndex
			int nRow = 0; 
			DateTime dtTemp; // the DateTime of s table row.
			DateTime dtBegin = DateTime.Parse(m_ReportRule.dateBegin);
			DateTime dtEnd = DateTime.Parse(m_ReportRule.dateEnd);
			switch(m_ReportRule.untRuleType)	// Range
			{
				case 1: // Day
				{
					nRow = 0;
					while(nRow < rows.Length)
					{
						// fill the days before the current row
						while(dtBegin < DateTime.Parse(rows[nRow][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()))
						{
							DataRow row = table.NewRow();
							row[PagesDateReportDefine.COLUMN_PAGES] = 0;
							row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
										+ dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
										 + dtBegin.Day + ReportManager.ReportDefine.JP_DAY;

							table.Rows.InsertAt(row, nIndex);
							dtBegin = dtBegin.AddDays(ReportManager.ReportDefine.ONE_DAY);
							nIndex++;
						}

						// After the fillers, the real row sits at nIndex and is labelled from its
						// own date.
						dtTemp = DateTime.Parse(table.Rows[nIndex][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						table.Rows[nIndex][PagesDateReportDefine.COLUMN_ACCOUNT] = dtTemp.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
																							 + dtTemp.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
																							 + dtTemp.Day + ReportManager.ReportDefine.JP_DAY;
						// Moves past the day just labelled, so the next data row fills gaps from
						// the following day.
						dtBegin = dtBegin.AddDays(ReportManager.ReportDefine.ONE_DAY);

						nRow++;
						nIndex++;
					}
					// statistics rule tail head row
					while(dtBegin < DateTime.Parse(dtEnd.ToString()))
					{
						DataRow row = table.NewRow();
						row[PagesDateReportDefine.COLUMN_PAGES] = 0;
						row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
																 + dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
																 + dtBegin.Day + ReportManager.ReportDefine.JP_DAY;
						table.Rows.Add(row);
						dtBegin = dtBegin.AddDays(ReportManager.ReportDefine.ONE_DAY);
					}
					break;
				}
				case 2: // Weeek
				{
					// incorporate datas of same weeks.
					for(int nRowIndex = 1; nRowIndex < rows.Length; nRowIndex++)
					{
						DateTime dtDay = DateTime.Parse(rows[nRowIndex][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						DateTime dtDayFfront = DateTime.Parse(rows[nRowIndex - 1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						if(CompareWeek(dtDay, dtDayFfront) == 0)
						{
							int nDay = (int)rows[nRowIndex][PagesDateReportDefine.COLUMN_PAGES];
							int nDayFfront = (int)rows[nRowIndex - 1][PagesDateReportDefine.COLUMN_PAGES];
							rows[nRowIndex][PagesDateReportDefine.COLUMN_PAGES] = nDayFfront + nDay;
							rows[nRowIndex - 1].Delete();
						}
					}
					// AcceptChanges removes the deleted rows for good, and the new snapshot then
					// holds one row per week.
					table.AcceptChanges();
					rows = table.Select(null, null, viewStruct);
					nIndex = 0;
					// nRow is still 0 here, because the day branch that advances it did not run.
					while(nRow < rows.Length)
					{
						dtTemp = DateTime.Parse(rows[nRow][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						// Inserts a zero row for each week, counted from dtBegin, that comes
						// before the data row's week. AddWeek stops at month ends, so a week split
						// by a month boundary gets two filler rows.
						while(CompareWeek(dtBegin, dtTemp) < 0)
						{
							DataRow row = table.NewRow();
							row[PagesDateReportDefine.COLUMN_PAGES] = 0;
							row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
								+ dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
								+ WeekOfMonth(dtBegin) + ReportManager.ReportDefine.JP_WEEK;

							table.Rows.InsertAt(row, nIndex);
							dtBegin = AddWeek(dtBegin);
							nIndex++;
						}
						dtTemp = DateTime.Parse(table.Rows[nIndex][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						table.Rows[nIndex][PagesDateReportDefine.COLUMN_ACCOUNT] = dtTemp.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
							+ dtTemp.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
							+ (WeekOfMonth(dtTemp) + ReportManager.ReportDefine.JP_WEEK);


						// The next expected week starts after this row's week, so the position is
						// reset to a week boundary even when dtBegin was in mid-week.
						dtBegin = AddWeek(dtTemp);
						table.AcceptChanges();

						nIndex++;
						nRow++;
					}
					// Uses <=, so the week that contains dtEnd is filled if no data row has
					// covered it yet.
					while(CompareWeek(dtBegin, DateTime.Parse(dtEnd.ToString())) <= 0)
					{
						DataRow row = table.NewRow();
						row[PagesDateReportDefine.COLUMN_PAGES] = 0;
						row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
							+ dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH
							+ WeekOfMonth(dtBegin) + ReportManager.ReportDefine.JP_WEEK;
						table.Rows.Add(row);
						dtBegin = AddWeek(dtBegin);
					}
					break;
				}
				case 3: // Month
				{
					// incorporate datas of same month.
					for(int nRowIndex = 1; nRowIndex < rows.Length; nRowIndex++)
					{
						DateTime dtDay = DateTime.Parse(rows[nRowIndex][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						DateTime dtDayFfront = DateTime.Parse(rows[nRowIndex - 1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						if(CompareMonth(dtDay, dtDayFfront) == 0)
						{
							int nDay = (int)rows[nRowIndex][PagesDateReportDefine.COLUMN_PAGES];
							int nDayFfront = (int)rows[nRowIndex - 1][PagesDateReportDefine.COLUMN_PAGES];
							rows[nRowIndex][PagesDateReportDefine.COLUMN_PAGES] = nDayFfront + nDay;
							rows[nRowIndex - 1].Delete();
						}
					}
					table.AcceptChanges();
					rows = table.Select(null, null, viewStruct);

					nIndex = 0;
					while(nRow < rows.Length)
					{
						dtTemp = DateTime.Parse(rows[nRow][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						// Inserts zero rows, labelled with year and month only, for each month
						// before the data row's month.
						while(CompareMonth(dtBegin, dtTemp) < 0)
						{
							DataRow row = table.NewRow();
							row[PagesDateReportDefine.COLUMN_PAGES] = 0;
							row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
								+ dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH;

							table.Rows.InsertAt(row, nIndex);
							dtBegin = AddMonth(dtBegin);
							nIndex++;
						}
						dtTemp = DateTime.Parse(table.Rows[nIndex][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						table.Rows[nIndex][PagesDateReportDefine.COLUMN_ACCOUNT] = dtTemp.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
							+ dtTemp.Month.ToString() + ReportManager.ReportDefine.JP_MONTH;
					
								
						// AddMonth keeps the day of month and clamps it when the next month is
						// shorter. Because CompareMonth ignores the day, this does not change
						// which month is matched.
						dtBegin = AddMonth(dtTemp);
						table.AcceptChanges();

						nIndex++;
						nRow++;
					}
					// Also inclusive, so the month that contains dtEnd gets a row.
					while(CompareMonth(dtBegin, DateTime.Parse(dtEnd.ToString())) <= 0)
					{
						DataRow row = table.NewRow();
						row[PagesDateReportDefine.COLUMN_PAGES] = 0;
						row[PagesDateReportDefine.COLUMN_ACCOUNT] = dtBegin.Year.ToString() + ReportManager.ReportDefine.JP_YEAR
							+ dtBegin.Month.ToString() + ReportManager.ReportDefine.JP_MONTH;
						table.Rows.Add(row);
						dtBegin = AddMonth(dtBegin);
					}
					break;
				}
				default:
				{
					break;
				}
			}
		}
		
		protected override string GetSQL()
		{
			// The object type is passed into CreatePrintedPagesSQL's parameter; an unknown type
			// produces null.
			return CreatePrintedPagesSQL(m_ReportRule.untObjectType);
		}
		
		private string CreateTimeSQL()
		{
			DateTime dtBegin = DateTime.Parse(m_ReportRule.dateBegin);
			DateTime dtEnd = DateTime.Parse(m_ReportRule.dateEnd);
			DateTime dtAdd = dtBegin;
			string strSQL = "";
			int nIndex = 0;
			TimeSpan timeSpan = TimeSpan.FromDays(1);
			// Emits one SELECT per day from dateBegin up to but not including dateEnd, each
			// shifting dateBegin by nIndex days with DATEADD and giving 0 pages. Three days give
			// offsets 0, 1 and 2. The text ends in "UNION ", so another SELECT must follow it.
			while(dtAdd < dtEnd)
			{
                strSQL += "SELECT DATEADD(DAY, " + nIndex.ToString() + ", '" + dtBegin.ToString(ReportManager.ReportDefine.TIME_FORMAT) + "') AS PrintDateTime, 0 as Pages UNION ";
				dtAdd = dtAdd.AddDays(1);
				nIndex++;
			}
			return strSQL;
		}


		private string CreatePrintedPagesSQL(int untRuleType)
		{
			string strSQL = null;
			switch(untRuleType)
			{
				case 8: // user
				{
					strSQL = CreateUserPrintedPagesSQL();
					break;
				}
				case 2: // group
				{
					strSQL = CreateGroupPrintedPagesSQL();
					break;
				}
				case 6: // printer
				{
					strSQL = CreatePrinterPrintedPagesSQL();
					break;
				}
				case 4: // sub manager
				{
					strSQL = CreateSubManagerPrintedPagesSQL();
					break;
				}
				default:
				{
					break;
				}
			}
			return strSQL;
		}

		private string CreateUserPrintedPagesSQL()
		{
			string strSQL = "";
			// Rows are limited to the date range, the single group strBelongObject[0] and the
			// listed accounts. Sums are taken per exact PrintDateTime value.
			strSQL = "SELECT PrintDateTime " +
				",Sum(A.Pages) as Pages " +
				"FROM T_PrintedData A  " +
				"WHERE  A.PrintDateTime >= '" + EscapeSql(m_ReportRule.dateBegin) + 
				"'AND      A.PrintDateTime <= '" + EscapeSql(m_ReportRule.dateEnd) + 
				"' AND  A.GroupID  = " + SqlNumber(m_ReportRule.strBelongObject[0]);
			strSQL += " AND (";
			for(int i=0;i<m_ReportRule.strDatas.Count;i++)
			{
				strSQL += "A.Account ='";  // user
				strSQL += EscapeSql(m_ReportRule.strDatas[i]); 
				if(i < m_ReportRule.strDatas.Count - 1)
				{
					strSQL += "' OR ";
				}
				else
				{
					strSQL += "'";
				}
			}     
			strSQL += ") GROUP BY ";
			strSQL += "A.PrintDateTime ";
			strSQL += "order by PrintDateTime";
			return strSQL;
		}

		private string CreateGroupPrintedPagesSQL()
		{   
			// calculate the number of input group.
			string strSQL = "SELECT  PrintDateTime, Sum(A.Pages) as Pages ";

			strSQL += " FROM"+
					  " T_PrintedData A INNER JOIN "
					 +"(";
			// DISTINCT ensures that a group reached through two selected parents joins, and is
			// counted, only once.
			strSQL += "SELECT DISTINCT F.id AS Data "
					 +"FROM ";
			string strGroup = ") B ON A.GroupID = B.Data ";
			strGroup = strGroup + "WHERE " + " A.PrintDateTime >='" + EscapeSql(m_ReportRule.dateBegin)
					+ "' AND  A.PrintDateTime <= '" + EscapeSql(m_ReportRule.dateEnd) + "'"
					+ " GROUP BY "
					+" A.PrintDateTime "
					+" ORDER BY PrintDateTime";

			// Direct match: only the requested group ids.
			string strIntoDate = "T_Group F WHERE ( ";
			for (int i = 0; i < m_ReportRule.strDatas.Count;i++)
			{
				strIntoDate += "F.id =";
				strIntoDate += SqlNumber(m_ReportRule.strDatas[i]);
				if( i < m_ReportRule.strDatas.Count - 1)
				{
					strIntoDate += " OR ";
				}
				else
				{
					strIntoDate += " ";
				}
			}
			strIntoDate += ") ";
			// Hierarchy match: every group F whose ReportID begins with the ReportID of a
			// requested group E.
			string strFirstGroup = "T_Group E, ";
			strFirstGroup += "T_Group F WHERE (";
			for (int i = 0; i < m_ReportRule.strDatas.Count;i++)
			{
				strFirstGroup += "E.id =";
				strFirstGroup += SqlNumber(m_ReportRule.strDatas[i]);
				if( i < m_ReportRule.strDatas.Count - 1)
				{
					strFirstGroup += " OR ";
				}
				else
				{
					strFirstGroup += " ";
				}
			}
			strFirstGroup += ") AND ";
			strFirstGroup += "E.ReportID = LEFT(F.ReportID, LEN(E.ReportID)) ";

			// When the first requested group has no reportid, the direct list is used; otherwise
			// the hierarchy list is used.
			string strFirstGroupCondition = "if ((select reportid from t_group where id= " + SqlNumber(m_ReportRule.strDatas[0]) + " ) is null)";
			// Produces "IF ... select+direct+tail else select+hierarchy+tail"; {3} is the closing
			// join, the date filter, the GROUP BY and the ORDER BY, repeated in both branches.
			strSQL = string.Format("{4} {0}{1}{3} else {0}{2}{3}", strSQL, strIntoDate, strFirstGroup, strGroup, strFirstGroupCondition);
			return strSQL;
		}

		private string CreateSubManagerPrintedPagesSQL()
		{	
			string strSQL = "SELECT "
							+" PrintDateTime, "
						    +"Sum(A.Pages) as Pages "
							+"FROM "
						    +"T_PrintedData A ";
			strSQL = strSQL + "WHERE " + " A.PrintDateTime >= '" + EscapeSql(m_ReportRule.dateBegin)
						+ "' AND     " + " A.PrintDateTime <= '" + EscapeSql(m_ReportRule.dateEnd) 
						+ "' AND    (";
			// Each sub manager test is wrapped in parentheses and the tests are joined with OR
			// inside an outer bracket that closes after the loop.
			for(int i=0;i<m_ReportRule.strDatas.Count;i++)
			{
				strSQL+=  "(A.SubManager = '";  // subManager
				strSQL+= EscapeSql(m_ReportRule.strDatas[i]);
				if(i < m_ReportRule.strDatas.Count - 1)
				{
					strSQL += "') OR ";
				}
				else
				{
					strSQL += "') ";
				}
			} 

			strSQL += ") GROUP BY ";
			strSQL += "A.PrintDateTime ";
			strSQL += "order by PrintDateTime";
		
			return strSQL;
		}

		private string CreatePrinterPrintedPagesSQL()
		{
			string strSQL = "SELECT "
						    +" PrintDateTime, "
						    +"Sum(A.Pages) as Pages "
						    +"FROM "
						    +"T_PrintedData A ";
			strSQL = strSQL + "WHERE " + " A.PrintDateTime >= '" + EscapeSql(m_ReportRule.dateBegin)
						+ "' AND      " + " A.PrintDateTime <= '" + EscapeSql(m_ReportRule.dateEnd) 
						+ "' AND   (";	
		
			// Matches the driver name followed by "(port)" against each entry of strBelongObject,
			// the same way the cost report's printer query does.
			for(int i=0;i<m_ReportRule.strBelongObject.Count;i++)
			{
				strSQL+= "(A.PrinterDriver + '(' + A.PrinterPort + ')'  = '";  // printerName
				strSQL += EscapeSql(m_ReportRule.strBelongObject[i]);
				if(i < m_ReportRule.strBelongObject.Count - 1)
				{
					strSQL += "') OR ";
				}
				else
				{
					strSQL += "')";
				}
			}
			strSQL += ") GROUP BY ";
			strSQL += " A.PrintDateTime ";
			strSQL += "order by PrintDateTime";
			return strSQL;
		}
	}
}
