/*
 * Produces page-count charts over days, weeks or months. GetSQL returns a query that sums Pages
 * per distinct PrintDateTime for the selected users, group tree, printers or SubManagers, ordered
 * by time. OnChangeDataSet depends on that order. For weeks and months it first merges
 * neighbouring rows that fall in the same period. It then walks the rows with a date cursor from
 * dateBegin, inserting zero-page rows for empty periods and writing each period's label into an
 * added Account column. CompareWeek, CompareMonth, WeekOfMonth, AddWeek and AddMonth supply the
 * calendar arithmetic for that walk.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// PagesDateReport
	/// 日付独自処理をする統計
	/// </summary>
	internal class PagesDateReport
		:ReportManager
	{
		/// <summary>
		/// PagesDateReportDefine
		/// 						  
		/// PagesDateReportの定数の定義
		/// </summary>
		private class PagesDateReportDefine
			:ReportManager.ReportDefine
		{
			/// <summary>
			/// 日別分布図
			/// </summary>
			public static string  DAY_DISTRIBUTE		= "日別印刷枚数";		

			/// <summary>
			/// 週別分布図
			/// </summary>
			public static string  WEEK_DISTRIBUTE		= "週別印刷枚数";		

			/// <summary>
			/// 月別分布図
			/// </summary>
			public static string  MONTH_DISTRIBUTE		= "月別印刷枚数";		
 

			/// <summary>
			/// 印刷枚数
			/// </summary>
			public static string  COLUMN_PAGES			= "Pages";	

			/// <summary>
			/// 印刷時間
			/// </summary>
			public static string  COLUMN_PRINTDATETIME	= "PrintDateTime";

			/// <summary>
			/// 用户名
			/// </summary>
			public static string  COLUMN_ACCOUNT		= "Account";	 

			/// <summary>
			/// 印刷中间统计视图
			/// </summary>
			public static string  V_PRINTEDDATA			= "V_PrintedData";
		}

		/// <summary>
		/// SortType跟踪记录变量
		/// </summary>
	 
		protected ArrayList m_lstSortType = null;

		/// <summary>
		/// 初始化后续处理
		/// </summary>
		 

		public PagesDateReport()
		{
			//视图定义初始化
			m_strViewStruct = PagesDateReportDefine.V_PRINTEDDATA;

			//打开综合统计水晶图表
			m_crReport = new PagesDate();
			 
		}
		
		
		#region 方法
		#region 覆盖父类的方法
		/// <summary>
		///  设定指定的标题
		/// </summary>
		protected override  void InitItemsText()
		{
			//职能调用
			base.InitItemsText();

			//标题
			m_strCompany += "   ";

			// Any other rule type leaves only the three spaces after the base title.
			switch(m_ReportRule.untRuleType)
			{
				case ((int)EventDefine.STATISTIC_TYPE.DAY):
				{
					m_strCompany  += PagesDateReportDefine.DAY_DISTRIBUTE;
					break;

				}
				case ((int)EventDefine.STATISTIC_TYPE.WEEK):
				{
					m_strCompany  += PagesDateReportDefine.WEEK_DISTRIBUTE;
					break;

				}
				case (int)EventDefine.STATISTIC_TYPE.MONTH:
				{
					m_strCompany  += PagesDateReportDefine.MONTH_DISTRIBUTE;
					break;

				}

			}
		}



#region private函数ついて
		

		/// <summary>
		/// GetSQLコンメント：				  
		///	SQL 語句を取得する
		/// </summary>
		protected override  string GetSQL()
		{
            
			// The query is chosen by object type. The report's rule type (day, week or month) only
			// shapes the data afterwards, in OnChangeDataSet.
			return CreatePrintedPagesSQL((int)m_ReportRule.untObjectType);
		}

		/// <summary>
		/// ChangeDataSetコンメント：
		/// 				DataSetを変更する
		/// </summary>
		protected override void OnChangeDataSet(ref DataSet dataSet)
		{
			//各データテーブルから、必要となるべきのデータテーブルのオブジェクト
			DataTable dtPrintedDataTable		= dataSet.Tables[PagesDateReportDefine.V_PRINTEDDATA];
 
			// Account is added to hold the period label shown on the chart; the query does not
			// return it.
			dtPrintedDataTable.Columns.Add(PagesDateReportDefine.COLUMN_ACCOUNT, typeof(String));

			// A snapshot of the rows in query order. Rows inserted later do not appear in this
			// array.
			DataRow[] arryRows = dtPrintedDataTable.Select(null, null,DataViewRowState.CurrentRows);
			int index1 = 0;
			int index2 = 0;
			
		
			//当前时间                                                                                                                                                                                                                                        
			DateTime dtCurTime ;
			
			DateTime dtBeginTime;
			DateTime dtEndTime;

			DataRow dr = null;

 

			switch (m_ReportRule.untRuleType)
			{
				//日別
				case(int)EventDefine.STATISTIC_TYPE.DAY:
				{
					// index1 walks the snapshot and index2 the live table position. index2 moves
					// ahead by one for each zero row inserted before a data row.
					index2 = 0;
					dtBeginTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtCurTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtEndTime  = DateTime.Parse(m_ReportRule.dateEnd);
					
					//統計対象                                                                                                                                                                                        
					for(index1 = 0; index1 < arryRows.Length;index1++, index2++)
					{
						//間違った位置
						while(dtCurTime < DateTime.Parse( arryRows[index1]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()))
						{
							dr=dtPrintedDataTable.NewRow();
							dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
							// The label is Year, Month and Day joined with the JP_YEAR, JP_MONTH
							// and JP_DAY suffixes.
							dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ dtCurTime.Day +ReportManager.ReportDefine.JP_DAY;
							dtPrintedDataTable.Rows.InsertAt(dr,index2);
							
							dtCurTime=dtCurTime.AddDays(ReportManager.ReportDefine.ONE_DAY); 
							index2++;
						}

						// Labels the data row from its own PrintDateTime. The cursor then moves
						// one day per data row.
						dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_ACCOUNT] = DateTime.Parse( dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + DateTime.Parse(dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ DateTime.Parse(dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Day +ReportManager.ReportDefine.JP_DAY;
						 
						dtCurTime=dtCurTime.AddDays(ReportManager.ReportDefine.ONE_DAY);
					}

					// Appends zero rows for the remaining days, up to but not including dateEnd.
					while(dtCurTime < DateTime.Parse(dtEndTime.ToString()))
					{
						dr=dtPrintedDataTable.NewRow();
						dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
						dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ dtCurTime.Day +ReportManager.ReportDefine.JP_DAY;
						dtPrintedDataTable.Rows.Add(dr);
						
						dtCurTime=dtCurTime.AddDays(ReportManager.ReportDefine.ONE_DAY);
					}

					break;
				}
				//週別
				case( int)EventDefine.STATISTIC_TYPE.WEEK:
				{
					 
					// Starting from the second row, a row in the same week as the previous one
					// takes over the previous row's pages, and the previous row is deleted.
					// Example: 3 pages then 5 pages in one week leave a single row holding 8. The
					// (int) casts need Pages to be Int32.
					for(index1 = 1; index1 < arryRows.Length; index1++)
					{
						DateTime dtBeginTime1 = DateTime.Parse(arryRows[index1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						DateTime dtEndTime1 = DateTime.Parse(arryRows[index1 -1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());

						if(CompareWeek(dtBeginTime1, dtEndTime1) == 0)
						{
							int intPages = (int)arryRows[index1][PagesDateReportDefine.COLUMN_PAGES];
							int intPagesPre = (int)arryRows[index1 - 1][PagesDateReportDefine.COLUMN_PAGES];
							arryRows[index1][PagesDateReportDefine.COLUMN_PAGES] = intPagesPre + intPages;
							arryRows[index1 -1].Delete();
						}
					}

					//統計対象                                                                                                                                                                                        
					dtPrintedDataTable.AcceptChanges();
					
					arryRows = dtPrintedDataTable.Select(null, null,DataViewRowState.CurrentRows);
					dtBeginTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtCurTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtEndTime  = DateTime.Parse(m_ReportRule.dateEnd);
					index2 = 0;
					for(index1 = 0; index1 < arryRows.Length;index1++, index2++)
					{
						//間違った位置
						while(CompareWeek(dtCurTime, DateTime.Parse( arryRows[index1]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString())) <0)
						{
							//統計された種目以外、すべて０になる。
							dr=dtPrintedDataTable.NewRow();
							dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
							dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ WeekOfMonth(dtCurTime) +ReportManager.ReportDefine.JP_WEEK;
							dtPrintedDataTable.Rows.InsertAt(dr,index2);
							
							dtCurTime=AddWeek(dtCurTime); 
							index2++;
						}

						dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_ACCOUNT] = DateTime.Parse( dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + DateTime.Parse(dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ WeekOfMonth(DateTime.Parse(dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString())) +ReportManager.ReportDefine.JP_WEEK;
						 
						// The cursor jumps to the period after the data row's own date rather than
						// stepping on from its previous value.
						dtCurTime=AddWeek(DateTime.Parse(dtPrintedDataTable.Rows[index2] [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()));

						dtPrintedDataTable.AcceptChanges();
					}

					// Trailing zero weeks run through the week that contains dateEnd, because the
					// test is <= 0.
					while(CompareWeek(dtCurTime, DateTime.Parse(dtEndTime.ToString())) <= 0)
					{
						dr=dtPrintedDataTable.NewRow();
						dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
						dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH+ WeekOfMonth(dtCurTime) +ReportManager.ReportDefine.JP_WEEK;
						dtPrintedDataTable.Rows.Add(dr);
						
						dtCurTime=AddWeek(dtCurTime);
					}
					break;
				}
				//月別
				case( int)EventDefine.STATISTIC_TYPE.MONTH:
				{
					// Merges rows of the same calendar month, summing pages forward into the last
					// row of each month, as in the week case.
					for(index1 = 1; index1 < arryRows.Length; index1++)
					{
						DateTime dtBeginTime1 = DateTime.Parse(arryRows[index1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());
						DateTime dtEndTime1 = DateTime.Parse(arryRows[index1 -1][PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString());

						if(CompareMonth(dtBeginTime1, dtEndTime1) == 0)
						{
							int intPages = (int)arryRows[index1][PagesDateReportDefine.COLUMN_PAGES];
							int intPagesPre = (int)arryRows[index1 - 1][PagesDateReportDefine.COLUMN_PAGES];
							arryRows[index1][PagesDateReportDefine.COLUMN_PAGES] = intPagesPre + intPages;
							arryRows[index1 -1].Delete();
						}
					}

					//統計対象                                                                                                                                                                                        
					dtPrintedDataTable.AcceptChanges();
					

					arryRows = dtPrintedDataTable.Select(null, null,DataViewRowState.CurrentRows);

					dtBeginTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtCurTime = DateTime.Parse(m_ReportRule.dateBegin);
					dtEndTime  = DateTime.Parse(m_ReportRule.dateEnd);
					index2 = 0;
					for(index1 = 0; index1 < arryRows.Length;index1++, index2++)
					{
						//間違った位置
						while(CompareMonth(dtCurTime, DateTime.Parse( arryRows[index1]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString())) <0)
						{
							dr=dtPrintedDataTable.NewRow();
							dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
							// Month labels carry only year and month.
							dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH;
							dtPrintedDataTable.Rows.InsertAt(dr,index2);
							
							dtCurTime=AddMonth(dtCurTime); 
							index2++;
						}

						dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_ACCOUNT] = DateTime.Parse( dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + DateTime.Parse(dtPrintedDataTable.Rows[index2]  [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH;
						 
						// AddMonths keeps the day where it can and clamps it otherwise;
						// CompareMonth ignores the day, so the clamp has no effect on the
						// comparison.
						dtCurTime=AddMonth(DateTime.Parse(dtPrintedDataTable.Rows[index2] [PagesDateReportDefine.COLUMN_PRINTDATETIME].ToString()));

						dtPrintedDataTable.AcceptChanges();
					}

					// Trailing zero months run through dateEnd's month, inclusive.
					while(CompareMonth(dtCurTime, DateTime.Parse( dtEndTime.ToString())) <= 0)
					{
						dr=dtPrintedDataTable.NewRow();
						dr[PagesDateReportDefine.COLUMN_PAGES] = 0;
						dr[PagesDateReportDefine.COLUMN_ACCOUNT] =  dtCurTime.Year.ToString()  + ReportManager.ReportDefine.JP_YEAR + dtCurTime.Month.ToString()  +  ReportManager.ReportDefine.JP_MONTH;
						dtPrintedDataTable.Rows.Add(dr);
						
						dtCurTime=AddMonth(dtCurTime);
					}

					break;
				}
			}
		}

		/// <summary>
		/// 第幾週判断
		/// </summary>
		/// <returns>月内の週番号</returns>
		private int WeekOfMonth(DateTime dtCurTime)
		{
			// The first day of the month is built by parsing "year/month/1" text.
			DateTime dtFirtDayOfMonth = DateTime.Parse(dtCurTime.Year +"/"+ dtCurTime.Month + "/1");

			// Takes the date WEEK_DAYS days after the 1st and subtracts its DayOfWeek, where
			// Sunday is 0, to reach the Sunday on or before it. Subtracting ONE_DAY more gives the
			// last day counted as week 1.
			int intFirstDayOfWeek = dtFirtDayOfMonth.AddDays(ReportManager.ReportDefine.WEEK_DAYS).Day - (int)dtFirtDayOfMonth.AddDays(ReportManager.ReportDefine.WEEK_DAYS).DayOfWeek - ReportManager.ReportDefine.ONE_DAY;

			//7日単位	                       
			int intDays = dtCurTime.Day - intFirstDayOfWeek;

			//識別                                      
			int intWeek = 1;

			// Days up to that boundary are week 1. Each further WEEK_DAYS-day block adds one, and
			// a partial block also counts as a full week.
			if(intDays > 0)
			{
				intWeek= intWeek + ( intDays/ReportManager.ReportDefine.WEEK_DAYS);
			
				if(intDays % ReportManager.ReportDefine.WEEK_DAYS>0) intWeek ++;	
			}
			return (intWeek);
		}

		/// <summary>
		/// 週の末を取る。
		/// </summary>
		private DateTime AddWeek(DateTime dtCurTime)
		{
			//週末まで、何日必要ですか？
			int intDaysOfCurWeek = ReportManager.ReportDefine.WEEK_DAYS - (int)dtCurTime.DayOfWeek - 1;
			//月末まで何日ですか？
			int intDaysOfCurMonth = System.DateTime.DaysInMonth(dtCurTime.Year, dtCurTime.Month) - dtCurTime.Day;
			//もし（末）前では、月末に直接行き、そうでない場合、周ことの指定に従って増える。
			if(intDaysOfCurWeek >= intDaysOfCurMonth)
			{
				// Stops at the month's end when it comes no later than the week's end. The result
				// is the first day of the next week or of the next month, so no week spans two
				// months.
				return dtCurTime.AddDays(intDaysOfCurMonth + 1);
			}
			else
				return dtCurTime.AddDays(intDaysOfCurWeek + 1);
		}

		/// <summary>
		/// 週の前後を比較する
		/// </summary>
		private int CompareWeek(DateTime time1, DateTime time2)
		{
			if(time1.Year == time2.Year && time1.Month == time2.Month)
			{
				// Within one month this compares the Sunday-start day numbers. Example: Wednesday
				// the 10th (DayOfWeek 3) and Saturday the 13th (6) both give 7, so the result is
				// 0.
				return (time1.Day - (int)time1.DayOfWeek) -(time2.Day - (int)time2.DayOfWeek);
			}

			else
				return (time1.Year * 12 + time1.Month) - (time2.Year * 12 + time2.Month);
		}
		
		/// <summary>
		/// 月度読み
		/// </summary>
		private int CompareMonth(DateTime time1, DateTime time2)
		{
			// Returns the difference in months. Example: January against November of the year
			// before gives 1 - 11 + 12 = 2.
			int year1Tomonth = (time1.Year - time2.Year) * 12;
			return time1.Month - time2.Month + year1Tomonth;
		}

		/// <summary>
		/// 月増加のため
		/// </summary>
		private DateTime AddMonth(DateTime dtCurTime)
		{
			return dtCurTime.AddMonths(1);
		}


		/// <summary>
		/// 時間がリストを作成する
		/// </summary>
		private string CreateTimeSQL()
		{
  
			DateTime beginDate = DateTime.Parse(m_ReportRule.dateBegin);
			DateTime endDate = DateTime.Parse(m_ReportRule.dateEnd);
  
  
			DateTime dtCurrentTime = beginDate;
  
			string strSql = "";
			int intRule = 0;

			TimeSpan span = TimeSpan.FromDays(1);
  

			while(dtCurrentTime < endDate)
			{
				// Emits one SELECT per day from dateBegin up to but not including dateEnd. Each
				// SELECT offsets dateBegin by the day counter, and each ends with UNION, so
				// another SELECT must follow the returned text.
				strSql = strSql  + "SELECT DATEADD(DAY, " + intRule + ", '" + beginDate.ToString(ReportManager.ReportDefine.TIME_FORMAT) + "') AS PrintDateTime, 0 as Pages UNION ";
 
				dtCurrentTime = dtCurrentTime.AddDays(1);
				intRule++;
			}

			return strSql;
		}
		
		/// <summary>
		/// SQL文字列リテラル用に値をエスケープする
		/// </summary>
		private static string EscapeSqlString(object value)
		{
			if(value == null) return null;
			return value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// SQL数値用に値を変換する（数値でない場合はNULL）
		/// </summary>
		private static string ToSqlNumber(object value)
		{
			// Same rule as the string helper above: trimmed whole numbers pass through and
			// anything else becomes NULL.
			long lngValue;
			if(value != null && long.TryParse(value.ToString().Trim(), out lngValue))
			{
				return lngValue.ToString();
			}
			return "NULL";
		}

		/// <summary>
		/// 印刷統計SQL指令を作成する
		/// </summary>
		/// <param name="untRuleType">統計対象の種類</param>
		private string CreatePrintedPagesSQL(int untRuleType)
		{
			// リザルトストリング
			string strSql = null;
			// The untRuleType parameter carries the object type. Unmatched values return null.
			switch(untRuleType)
			{
					
				case 	(int)EventDefine.OBJECT_TYPE.USER: //ユーザー				 
				{
					strSql = CreateUserPrintedPagesSQL(); 
					break;
				}
				case 	(int)EventDefine.OBJECT_TYPE.GROUP: //グループ			 
				{
					strSql = CreateGroupPrintedPagesSQL(); 
					break;
				}

				case 	(int)EventDefine.OBJECT_TYPE.PRINTER: //プリンタ			 
				{
					strSql = CreatePrinterPrintedPagesSQL(); 
					break;
				}
				case 	(int)EventDefine.OBJECT_TYPE.SUBMANAGER: //SubManager			 
				{
					strSql = CreateSubManagerPrintedPagesSQL(); 
					break;
				}
				
			}

			return strSql ;
		}

		/// <summary>
		/// ユーザー印刷統計SQL指令を作成する
		/// </summary>
		private string CreateUserPrintedPagesSQL()
		{
			string strSql;
			int  i;

			// Restricts prints to the group strBelongObject[0] and to the listed accounts. The
			// ORDER BY supplies the time order that OnChangeDataSet walks.
			strSql = "SELECT PrintDateTime ,Sum(A.Pages) as Pages FROM T_PrintedData A  WHERE  A.PrintDateTime >= '"
				+ EscapeSqlString(m_ReportRule.dateBegin) +"'"+
				"AND      A.PrintDateTime <= '"
				+ EscapeSqlString(m_ReportRule.dateEnd) +
				"' AND  A.GroupID  = ";

			strSql  = (string)strSql + ToSqlNumber(m_ReportRule.strBelongObject[0]);
			// 条件
			strSql  += " AND (";


			for(i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				strSql += "A.Account ='";
				strSql += EscapeSqlString(m_ReportRule.strDatas[i].ToString());
				if(i < m_ReportRule.strDatas.Count - 1) strSql += "' OR ";
				else            strSql += "'";
			}
			strSql  += ") GROUP BY ";
			strSql += "A.PrintDateTime ";
			strSql += "order by PrintDateTime" ;
			  
			return strSql;
		}

		/// <summary>
		/// グループ印刷統計SQL指令を作成する
		/// </summary>
		private string CreateGroupPrintedPagesSQL()
		{
			string strSql;

			strSql  = "SELECT  PrintDateTime, Sum(A.Pages) as Pages ";
			strSql += " FROM  T_PrintedData A INNER JOIN  "; 
			strSql += "(";
			// DISTINCT keeps a group that belongs to two selected groups from joining twice, which
			// would double its pages.
			strSql += "SELECT DISTINCT F.id AS Data ";
			strSql += "FROM ";
			string strEnd;
			strEnd = ") B ON A.GroupID = B.Data ";
			 
			strEnd = strEnd + "WHERE  A.PrintDateTime >='" + EscapeSqlString(m_ReportRule.dateBegin) ;
			strEnd =  strEnd + "' AND A.PrintDateTime <= '" + EscapeSqlString(m_ReportRule.dateEnd);
			//条件
			strEnd += "' GROUP BY ";
			strEnd += " A.PrintDateTime ";
			strEnd += " ORDER BY PrintDateTime" ;


			string strSource = "T_Group F WHERE ( ";
			int i;

			for(i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				strSource += "F.id =";
				strSource += ToSqlNumber(m_ReportRule.strDatas[i]);
				if(i < m_ReportRule.strDatas.Count - 1) strSource += " OR ";
				else       strSource += " ";
			}

		 
		   

			strSource +=") ";

	
			string strChildSql = "T_Group E, ";

			strChildSql += "T_Group F WHERE (";


			for(i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				strChildSql += "E.id =";
				strChildSql += ToSqlNumber(m_ReportRule.strDatas[i]);
				if(i < m_ReportRule.strDatas.Count - 1) strChildSql += " OR ";
				else            strChildSql += " ";
			}
			strChildSql +=") AND ";
			// A selected group with a NULL ReportID still matches itself through the second
			// clause.
			strChildSql +="(E.ReportID = LEFT(F.ReportID, LEN(E.ReportID)) OR (E.ReportID IS NULL AND F.id = E.id)) ";
			 
			// A T-SQL IF on the first selected group's reportid picks the source: the selected
			// groups only, or the selected groups plus their ReportID descendants.
			string strNullCondition = "if ((select reportid from t_group where id= " +ToSqlNumber(m_ReportRule.strDatas[0]) + " ) is null)";
 
			// Placeholders: {4} IF test, {0} head, {1} or {2} source, {3} date filter, grouping
			// and ORDER BY.
			string ss = "{4} {0}{1}{3} else {0}{2}{3}";
			string strResult = string.Format(ss,strSql, strSource,strChildSql,strEnd,strNullCondition);    
			return strResult;
		
		}

		/// <summary>
		/// SubManager印刷統計SQL指令を作成する
		/// </summary>
		private string CreateSubManagerPrintedPagesSQL()
		{
			string strSql;

			strSql = "SELECT " +
				" PrintDateTime, " +
				"Sum(A.Pages) as Pages " +
				"FROM " +
				"T_PrintedData A " ;

			strSql =  strSql+
				"WHERE  A.PrintDateTime >= '" +   EscapeSqlString(m_ReportRule.dateBegin) + "'" +
				" AND      A.PrintDateTime <= '" + EscapeSqlString(m_ReportRule.dateEnd)  + "'" +
				" AND    (";
			// 条件
			for(int i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				// Builds "(A.SubManager = 'x') OR ..." from strDatas, escaping quotes.
				strSql += "(A.SubManager = '";
				strSql += EscapeSqlString(m_ReportRule.strDatas[i].ToString());
				if(i < m_ReportRule.strDatas.Count - 1) strSql += "') OR ";
				else            strSql += "') ";
			}
			strSql += ") GROUP BY ";
			strSql += "A.PrintDateTime ";
			strSql += "order by PrintDateTime" ;
			   
			return strSql;
		}

		/// <summary>
		/// プリンタ印刷統計SQL指令を作成する
		/// </summary>
		private string CreatePrinterPrintedPagesSQL()
		{
			string strSql;

			strSql="SELECT " +
				" PrintDateTime, " +
				"Sum(A.Pages) as Pages " +
				"FROM " +
				"T_PrintedData A " ;

			strSql  = strSql  + "WHERE  A.PrintDateTime >= '" + EscapeSqlString(m_ReportRule.dateBegin)  + "'"  +
				" AND      A.PrintDateTime <= '" +   EscapeSqlString(m_ReportRule.dateEnd) +  "'"  +
				" AND   (";
			// 条件

			for(int i = 0; i < m_ReportRule.strBelongObject.Count; i++)
			{
				// Printers are matched by the "Driver(Port)" text taken from strBelongObject.
				strSql += "(A.PrinterDriver + '(' + A.PrinterPort + ')'  = '";
				strSql = (string)strSql + EscapeSqlString(m_ReportRule.strBelongObject[i]);
				if(i < m_ReportRule.strBelongObject.Count - 1) strSql += "') OR "; 
				else              strSql += "')"; 
			}

			strSql  +=") GROUP BY ";
			strSql += " A.PrintDateTime ";
			strSql += "order by PrintDateTime" ;
			  
			 
			return strSql;
		}
		#endregion
		#endregion
		#endregion
	}
}
