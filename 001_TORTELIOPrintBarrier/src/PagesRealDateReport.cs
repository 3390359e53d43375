/*
 * Builds a print-page report over a date range, with page totals spread by day, week or month.
 * GetSQL picks one of four query builders by the rule's object type. Each builder sums AllPages
 * and OutPages per PrintDateTime between dateBegin and dateEnd, sorted by PrintDateTime, and
 * OnChangeDataSet relies on that order. OnChangeDataSet adds a TypeData label column, merges rows
 * that share a week or month, and inserts zero rows for periods with no printing, so the result
 * runs without gaps from the begin date to the end. CompareWeek, WeekOfMonth and AddWeek share one
 * model in which a week never crosses a month boundary, and every step reads the inherited
 * m_ReportRule.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using System.Collections;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    ///  期間日付報表
    /// </summary>
    internal class PagesRealDateReport : ReportManager
    {
        protected ArrayList m_lstSortType = null;

        /// <summary>
        /// Binds the report to the table name that OnChangeDataSet later looks up in the DataSet,
        /// and sets the report object m_crReport.
        /// </summary>
        public PagesRealDateReport()
        {
            m_strViewStruct = PagesRealDateReportDefine.V_PRINTEDDATA;
            m_crReport = new PagesRealDate();
        }

        /// <summary>
        /// Runs the base setup first, then appends three spaces and the day, week or month title to
        /// m_strCompany; an unknown rule type leaves only the three spaces.
        /// </summary>
        protected override void InitItemsText()
        {
            base.InitItemsText();
            m_strCompany += "   ";
            switch (m_ReportRule.untRuleType)
            {
                case (int)PagesRealDateReportRule.RuleType.Day:
                    m_strCompany += PagesRealDateReportDefine.DAY_DISTRIBUTE;
                    break;
                case (int)PagesRealDateReportRule.RuleType.Week:
                    m_strCompany += PagesRealDateReportDefine.WEEK_DISTRIBUTE;
                    break;
                case (int)PagesRealDateReportRule.RuleType.Month:
                    m_strCompany += PagesRealDateReportDefine.MONTH_DISTRIBUTE;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Compare two dates by week, 0 when in the same week
        /// </summary>
        /// <param name="time1">date 1</param>
        /// <param name="time2">date 2</param>
        /// <returns>date1 -date2 将精确到天</returns>
        private int CompareWeek(DateTime time1, DateTime time2)
        {
            // Within one month, Day minus DayOfWeek gives the day number of that week's Sunday
            // (DayOfWeek counts Sunday as 0), so equal values mean the same week. For example, day
            // 10 on a Wednesday (3) and day 12 on a Friday (5) both give 7, so the result is 0.
            // The value can be zero or negative for a first partial week, but it stays consistent
            // within the month.
            if (time1.Year == time2.Year && time1.Month == time2.Month)
            {
                return (time1.Day - (int)time1.DayOfWeek)
                    - (time2.Day - (int)time2.DayOfWeek);
            }
            else
            {
                // Across months the result is the month difference, which is never 0, so two dates
                // in one calendar week but in different months count as different weeks; callers
                // use only the sign to order them.
                return (time1.Year * 12 + time1.Month)
                    - (time2.Year * 12 + time2.Month);
            }
        }

        /// <summary>
        /// 判断当前时间是该时间所在月的第几周
        /// </summary>
        /// <param name="dtCurTime">要判断的时间</param>
        /// <returns>第几周</returns>
        private int WeekOfMonth(DateTime dtCurTime)
        {
            //获取月份第一天
            DateTime dt1 = DateTime.Parse(dtCurTime.Year + "/" + dtCurTime.Month + "/1");
            //该月的第一个周日为几号
            int nSunday = dt1.AddDays(ReportDefine.WEEK_DAYS).Day - (int)(dt1.AddDays(ReportDefine.WEEK_DAYS).DayOfWeek) - ReportDefine.ONE_DAY;
            //与传入时间相差天数
            int nDays = dtCurTime.Day - nSunday;
            //该月第一周为第一
            int nWeek = 1;

            // nSunday is taken from the date WEEK_DAYS after the first of the month, moved back to
            // that date's week start and then back by ONE_DAY. Days up to nSunday fall in week 1,
            // and a zero or negative nDays stays there. Each further block of WEEK_DAYS days adds
            // one week, and a partial block is rounded up.
            if (nDays > 0)
            {
                nWeek += nDays / ReportDefine.WEEK_DAYS;
                if ((nDays % ReportDefine.WEEK_DAYS) > 0)
                    nWeek++;
            }
            return nWeek;
        }

        /// <summary>
        /// 加周,加至本周日
        /// </summary>
        /// <param name="dtCurTime">要加上的时间</param>
        /// <returns>本周日</returns>
        private DateTime AddWeek(DateTime dtCurTime)
        {
            //本周剩余天数
            int nWeekEnd = ReportDefine.WEEK_DAYS - (int)dtCurTime.DayOfWeek - 1;
            //本月剩余天数
            int nMonDays = DateTime.DaysInMonth(dtCurTime.Year, dtCurTime.Month) - dtCurTime.Day;

            // nWeekEnd counts the days left in the week after this one, and nMonDays counts the
            // days left in the month. When the week runs to or past the month end, the cursor
            // moves to the first of the next month instead, so weekly periods split at month
            // boundaries just as CompareWeek treats them.
            if (nWeekEnd >= nMonDays)
            {
                //说明周日在下个月。
                return dtCurTime.AddDays(nMonDays + 1);
            }

            // Otherwise the cursor steps to the day after the week's last day, which is the start
            // of the next week; in both cases the time of day of dtCurTime is kept.
            return dtCurTime.AddDays(nWeekEnd + 1);
        }

        /// <summary>
        /// 比较两日期，精确到月
        /// </summary>
        /// <param name="time1">日期1</param>
        /// <param name="time2">日期2</param>
        /// <returns>time1-time2相差的月数</returns>
        private int CompareMonth(DateTime time1, DateTime time2)
        {

            // Counts whole months between the two dates and ignores days: for example, month 2 of
            // year Y+1 minus month 11 of year Y is 12 + 2 - 11 = 3.
            int nTime = (time1.Year - time2.Year) * 12;
            return time1.Month - time2.Month + nTime;
        }

        /// <summary>
        /// 月份加一
        /// </summary>
        private DateTime AddMonth(DateTime dtCurTime)
        {
            // AddMonths clamps the day to the end of a shorter month, which can shift the day
            // number; callers compare only year and month, so the period is unaffected.
            return dtCurTime.AddMonths(1);
        }

         
        
        /// <summary>
        /// 对数据集进行处理,数据为从数据库中查出的数据
        /// </summary>
        /// <param name="dataSet">要修改的数据集</param>
        protected override void OnChangeDataSet(ref DataSet dataSet)
        {
            // Looks up the table under the name set in the constructor; the query result must
            // already be stored under that name and sorted by PrintDateTime.
            DataTable table = dataSet.Tables[PagesRealDateReportDefine.V_PRINTEDDATA];
            //对源表作一修改
            //即在源表加上一列TypeData，按日、周、月分布写入对应的日期文字
            //中间可能存在断层，添加0纪录
            table.Columns.Add(PagesRealDateReportDefine.COLUMN_TYPEDATA, typeof(string));

            // Snapshot of the current rows. table.Rows changes as zero rows are inserted, so
            // nPrintIndex walks this array while nRealTimeIndex tracks the same row's shifting
            // position in table.Rows.
            DataRow[] rows = table.Select(null, null, DataViewRowState.CurrentRows);
            int nRealTimeIndex = 0;     //实际时间指针
            int nPrintIndex = 0;        //打印数据指针
            DateTime dsTimeValue;

            //当前时间用于比较
            DateTime dtCurTime = DateTime.Parse(m_ReportRule.dateBegin);
            // dateBegin and dateEnd are the same strings the SQL filters on; a value that Parse
            // cannot read throws here.
            DateTime dtEndTime = DateTime.Parse(m_ReportRule.dateEnd);
            DataRow dr;
            switch (m_ReportRule.untRuleType)
            {
                // Before each data row, inserts one zero row for every missing day between the
                // cursor and the row's date, then labels every row with year, month and day.
                case (int)PagesRealDateReportRule.RuleType.Day:
                    nPrintIndex = 0;

                    for (; nPrintIndex < rows.Length; nPrintIndex++, nRealTimeIndex++)
                    {
                        // Only the date part of the row's timestamp is compared, so a time of day
                        // in PrintDateTime does not add an extra zero row.
                        while (dtCurTime < DateTime.Parse(rows[nPrintIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString()).Date)
                        {
                            //添加并修改
                            dr = table.NewRow();
                            dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                                = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                                + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH
                                + dtCurTime.Day + ReportDefine.JP_DAY;

                            //插入时间
                            table.Rows.InsertAt(dr, nRealTimeIndex);
                            //不存在实际打印信息的时间
                            dtCurTime = dtCurTime.AddDays(ReportDefine.ONE_DAY);
                            // Each insert pushes the data row one position down, so the real index
                            // moves with it.
                            nRealTimeIndex++;
                        }
                        //修改打印时间
                        dsTimeValue = DateTime.Parse(
                            table.Rows[nRealTimeIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        // table.Rows[nRealTimeIndex] is now the same row as rows[nPrintIndex],
                        // because all inserts happened before it; its label is built from its own
                        // date.
                        table.Rows[nRealTimeIndex][PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dsTimeValue.Year.ToString() + ReportDefine.JP_YEAR
                            + dsTimeValue.Month.ToString() + ReportDefine.JP_MONTH
                            + dsTimeValue.Day + ReportDefine.JP_DAY;

                        // The cursor moves to the day after the row's own date, so further rows
                        // on that day add no zero rows.
                        dtCurTime = dsTimeValue.Date.AddDays(ReportDefine.ONE_DAY);


                    }  //输出打印时间

                    //添加后面纪录
                    while (dtCurTime < DateTime.Parse(dtEndTime.ToString()))
                    {
                        //添加并修改
                        dr = table.NewRow();
                        dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                            + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH
                            + dtCurTime.Day + ReportDefine.JP_DAY;
                        // Trailing zero rows go after all data, one per day while the cursor is
                        // strictly before dtEndTime, so a cursor equal to the end value adds no
                        // row.
                        table.Rows.Add(dr);
                        dtCurTime = dtCurTime.AddDays(ReportDefine.ONE_DAY);
                    }
                    break;
                // Works in two passes. The first pass folds each run of same-week rows into the
                // run's last row. The second pass fills missing weeks with zero rows and labels
                // every row with year, month and week of month.
                case (int)PagesRealDateReportRule.RuleType.Week:
                    nPrintIndex = 1;
                    DateTime dtTmp;
                    DateTime dtTmpComp;
                    int nAllPage;
                    int nAllPage_tmp;
                    int nOutPage;
                    int nOutPage_tmp;
                    // Each matching pair moves the earlier row's totals into the later row and
                    // deletes the earlier one. The next step compares against that later row, so
                    // three rows in one week with AllPages 2, 3 and 4 end as one row holding 9 and
                    // the latest date.
                    for (; nPrintIndex < rows.Length; nPrintIndex++)
                    {
                        dtTmp = DateTime.Parse(
                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        dtTmpComp = DateTime.Parse(
                            rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        //判断是不是一周
                        if (this.CompareWeek(dtTmp, dtTmpComp) == 0)
                        {
                            //合并数据，保留较后的日期
                            nAllPage = (int)rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_ALLPAGES];
                            nAllPage_tmp = (int)rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_ALLPAGES];
                            nOutPage = (int)rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_OUTPAGES];
                            nOutPage_tmp= (int)rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_OUTPAGES];


                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_ALLPAGES] = nAllPage_tmp + nAllPage;
                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_OUTPAGES] = nOutPage + nOutPage_tmp;

                            // Delete only marks the row. It stays in the rows array and is not
                            // read again, and the AcceptChanges below removes it from the table.
                            rows[nPrintIndex - 1].Delete();
                        }
                    }
                    // AcceptChanges drops the deleted rows, and the new Select gives the merged
                    // list that the second pass walks; the (int) casts above unbox, so the sums
                    // must come back as int values.
                    table.AcceptChanges();
                    rows = table.Select(null, null, DataViewRowState.CurrentRows);

                    // Both indices restart here; dtCurTime still holds dateBegin because the first
                    // pass never moved it.
                    nRealTimeIndex = 0;
                    nPrintIndex = 0;
                    
                    for (; nPrintIndex < rows.Length; nRealTimeIndex++, nPrintIndex++)
                    {
                        dsTimeValue = DateTime.Parse(rows[nPrintIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        // Inserts a zero row for each week, or partial week at a month edge via
                        // AddWeek, whose start comes before the data row's week; across months,
                        // CompareWeek's month difference keeps the loop running until the cursor
                        // reaches the row's month.
                        while (CompareWeek(dtCurTime, dsTimeValue) < 0)
                        {
                            //添加并修改
                            dr = table.NewRow();
                            dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                                = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                                + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH
                                + this.WeekOfMonth(dtCurTime) + ReportDefine.JP_WEEK;
                            //插入
                            table.Rows.InsertAt(dr, nRealTimeIndex);

                            dtCurTime = this.AddWeek(dtCurTime);
                            nRealTimeIndex++;
                        }

                        // Reads the data row back at its shifted position to build its label.
                        dsTimeValue = DateTime.Parse(
                            table.Rows[nRealTimeIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        table.Rows[nRealTimeIndex][PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dsTimeValue.Year.ToString() + ReportDefine.JP_YEAR
                            + dsTimeValue.Month.ToString() + ReportDefine.JP_MONTH
                            + this.WeekOfMonth(dsTimeValue) + ReportDefine.JP_WEEK;

                        // The cursor moves to the start of the period after the data row's week;
                        // AcceptChanges then commits this iteration's inserts and label edit.
                        dtCurTime = this.AddWeek(dsTimeValue);
                        table.AcceptChanges();
                        
                    }
                    // Unlike the day case, the test is <= 0, so weeks up to and including the week
                    // of dtEndTime are appended.
                    while (CompareWeek(dtCurTime, DateTime.Parse(dtEndTime.ToString())) <= 0)
                    {
                        //添加并修改
                        dr = table.NewRow();
                        dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                            + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH
                            + this.WeekOfMonth(dtCurTime) + ReportDefine.JP_WEEK;
                        table.Rows.Add(dr);
                        dtCurTime = this.AddWeek(dtCurTime);
                    }
                    break;

                // Uses the same two passes as the week case, with CompareMonth deciding same-month
                // rows and AddMonth moving the cursor; labels hold only year and month.
                case (int)PagesRealDateReportRule.RuleType.Month:
                    nPrintIndex = 1; //指针指向表当前记录
                    for (; nPrintIndex < rows.Length; nPrintIndex++)
                    {
                        dtTmp = DateTime.Parse(
                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        dtTmpComp = DateTime.Parse(
                            rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        //判断是不是同一月
                        if (this.CompareMonth(dtTmp, dtTmpComp) == 0)
                        {
                            //合并数据，保留较后的日期
                            nAllPage = (int)rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_ALLPAGES];
                            nAllPage_tmp = (int)rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_ALLPAGES];
                            nOutPage = (int)rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_OUTPAGES];
                            nOutPage_tmp = (int)rows[nPrintIndex - 1][PagesRealDateReportDefine.COLUMN_OUTPAGES];


                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_ALLPAGES] = nAllPage_tmp + nAllPage;
                            rows[nPrintIndex][PagesRealDateReportDefine.COLUMN_OUTPAGES] = nOutPage + nOutPage_tmp;

                            rows[nPrintIndex - 1].Delete();
                        }
                    }
                    table.AcceptChanges();
                    rows = table.Select(null, null, DataViewRowState.CurrentRows);

                    nRealTimeIndex = 0;
                    nPrintIndex = 0;

                    for (; nPrintIndex < rows.Length; nRealTimeIndex++, nPrintIndex++)
                    {
                        dsTimeValue = DateTime.Parse(rows[nPrintIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        // Adds one zero row per month from the cursor up to, but not including,
                        // the data row's month; for example, a cursor in month 1 and a row in
                        // month 4 insert months 1, 2 and 3.
                        while (CompareMonth(dtCurTime, dsTimeValue) < 0)
                        {
                            //添加并修改
                            dr = table.NewRow();
                            dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                            dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                                = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                                + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH;
                            
                            //插入
                            table.Rows.InsertAt(dr, nRealTimeIndex);

                            dtCurTime = this.AddMonth(dtCurTime);
                            nRealTimeIndex++;
                        }

                        dsTimeValue = DateTime.Parse(
                            table.Rows[nRealTimeIndex]
                            [PagesRealDateReportDefine.COLUMN_PRINTDATETIME].ToString());

                        table.Rows[nRealTimeIndex][PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dsTimeValue.Year.ToString() + ReportDefine.JP_YEAR
                            + dsTimeValue.Month.ToString() + ReportDefine.JP_MONTH;
                        

                        // The next expected month is the one after the data row's own month,
                        // whatever day the row falls on.
                        dtCurTime = this.AddMonth(dsTimeValue);
                        table.AcceptChanges();


                    }
                    // Appends months through the month of dtEndTime, that month included.
                    while (CompareMonth(dtCurTime, DateTime.Parse(dtEndTime.ToString())) <= 0)
                    {
                        //添加并修改
                        dr = table.NewRow();
                        dr[PagesRealDateReportDefine.COLUMN_ALLPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_OUTPAGES] = 0;
                        dr[PagesRealDateReportDefine.COLUMN_TYPEDATA]
                            = dtCurTime.Year.ToString() + ReportDefine.JP_YEAR
                            + dtCurTime.Month.ToString() + ReportDefine.JP_MONTH;
                        table.Rows.Add(dr);
                        dtCurTime = this.AddMonth(dtCurTime);
                    }
                    break;

                // Any other rule type leaves the rows as queried, with the new TypeData column
                // empty.
                default:
                    
                    break;
            }
        }
        /// <summary>
        /// 获得SQL语句
        /// </summary>
        protected override string GetSQL()
        {
            // The rule's object type, not its distribution type, picks the query; the day, week or
            // month spread is applied later in OnChangeDataSet.
            return CreatePrintedPagesSQL(m_ReportRule.untObjectType);
        }

        /// <summary>
        /// 创建时间
        /// </summary>
        private string CreateTimeSQL()
        {
            DateTime dtmPro
                = DateTime.Parse(m_ReportRule.dateBegin);
            DateTime dtmAfter
                = DateTime.Parse(m_ReportRule.dateEnd);

            string strRet = "";
            DateTime dtmCurrent = dtmPro;
            int nDays = 0;
            TimeSpan tsp = TimeSpan.FromDays(1);
            // Emits one SELECT per day step while the current date is before dtmAfter, each giving
            // the begin date plus nDays days with zero page counts; for example, a two-day span
            // yields offsets 0 and 1. Every part, the last included, ends in UNION, so another
            // SELECT must follow the returned string.
            while (dtmCurrent < dtmAfter)
            {
                // The date offset is computed by SQL Server's DATEADD from the formatted begin
                // date, not in C#.
                strRet += "SELECT DATEADD(DAY, " + nDays
                            + ", '" + dtmPro.ToString(ReportDefine.TIME_FORMAT)
                            + "') AS PrintDateTime, "
                            + "0 as AllPages, "
                            + "0 as OutPages UNION ";
                dtmCurrent = dtmCurrent.AddDays(1);
                nDays++;
            }

            return strRet;
        }

        /// <summary>
        /// SQL文字列リテラル用にエスケープする
        /// </summary>
        private static string SqlText(object value)
        {
            // Doubles single quotes so a value stays inside its quoted SQL literal, for example
            // a'b becomes a''b; null gives an empty string.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        #region CreatePrintedPagesSQL
        /// <summary>
        /// 创建SQL语句
        /// </summary>
        private string CreatePrintedPagesSQL(int untRuleType)
        {
            string strRet = null;
            // The parameter receives the rule's object type from GetSQL; an unmatched value leaves
            // the result null.
            switch (untRuleType)
            {
                case (int)PagesRealDateReportRule.ObjectType.User:
                    strRet = CreateUserPrintedPagesSQL();
                    break;
                case (int)PagesRealDateReportRule.ObjectType.Group:
                    strRet = CreateGroupPrintedPagesSQL();
                    break;
                case (int)PagesRealDateReportRule.ObjectType.Printer:
                    strRet = CreatePrinterPrintedPagesSQL();
                    break;
                case (int)PagesRealDateReportRule.ObjectType.SubManager:
                    strRet = CreateSubManagerPrintedPagesSQL();
                    break;
                default :
                    break;
            }
            return strRet;
        }

 

        /// <summary>
        /// 创建SQL语句
        /// </summary>
        /// <returns>创建SQL语句</returns>
        private string CreateUserPrintedPagesSQL()
        {
            string strRet;

            // Totals are grouped by the exact PrintDateTime value, so several rows can share one
            // day, and OnChangeDataSet relies on the ORDER BY. The group filter reads only
            // strBelongObject[0].
            strRet = "SELECT PrintDateTime,"
                + "Sum(A.AllPages) as AllPages, "
                + "Sum(A.OutPages) as OutPages "
                + "FROM T_PrintedData A "
                + " WHERE  A.PrintDateTime >= '"
                + SqlText(m_ReportRule.dateBegin) + "'"
                + "AND      A.PrintDateTime <= '"
                + SqlText(m_ReportRule.dateEnd)
                + "' AND  A.GroupID  = '"
                + SqlText(m_ReportRule.strBelongObject[0])
                + "' AND (";
            // Builds A.Account = 'x' OR ... and adds the closing quote per item; with no entries
            // in strDatas the parentheses stay empty.
            for (int i = 0; i < m_ReportRule.strDatas.Count; i++)
            {
                strRet += "A.Account ='" + SqlText(m_ReportRule.strDatas[i]);
                if (i < m_ReportRule.strDatas.Count - 1)
                    strRet += "' OR ";
                else
                    strRet += "'";
            }
            strRet += ") GROUP BY ";
            strRet += "A.PrintDateTime ";
            strRet += "order by PrintDateTime";
            return strRet;
        }

        /// <summary>
        /// 特定组的打印页数SQL语句
        /// </summary>
        private string CreateGroupPrintedPagesSQL()
        {

            // Produces a T-SQL if/else batch rather than a single SELECT. Both branches share this
            // head and strCondition, and differ only in the derived table of group ids joined on
            // A.GroupID.
            string strRet = "SELECT  PrintDateTime, Sum(A.AllPages) As AllPages, "
            + "Sum(A.OutPages) As OutPages ";

            strRet += " FROM  T_PrintedData A INNER JOIN  ";
            strRet += "(";
            strRet += "SELECT DISTINCT F.id AS Data ";
            strRet += "FROM ";

            string strCondition = ") B ON A.GroupID = B.Data ";
            strCondition += "WHERE  A.PrintDateTime >='"
                + SqlText(m_ReportRule.dateBegin);
            strCondition += "' AND A.PrintDateTime <= '"
                + SqlText(m_ReportRule.dateEnd);

            strCondition += "' GROUP BY ";
            strCondition += " A.PrintDateTime ";
            strCondition += " ORDER BY PrintDateTime";


            // First branch: the derived table holds just the selected group ids.
            string strLeft = "T_Group F WHERE ( ";
            int nCount = 0;
            for (nCount = 0; nCount < this.m_ReportRule.strDatas.Count; nCount++)
            {
                strLeft += "F.id ='" + SqlText(m_ReportRule.strDatas[nCount]) + "'";
                if (nCount < this.m_ReportRule.strDatas.Count - 1)
                    strLeft += " OR ";
                else
                    strLeft += " ";
            }
            strLeft += ") ";
            // Second branch: for each selected group E, takes every group F whose ReportID begins
            // with E's ReportID (F's ReportID cut to E's length), plus E itself when its ReportID
            // is null; DISTINCT removes repeats when prefixes overlap.
            string strR = "T_Group E, ";
            strR += "T_Group F WHERE (";
            

            for (nCount = 0; nCount < this.m_ReportRule.strDatas.Count; nCount++)
            {
                strR += "E.id ='" + SqlText(m_ReportRule.strDatas[nCount]) + "'";
                if (nCount < this.m_ReportRule.strDatas.Count - 1)
                    strR += " OR ";
                else
                    strR += " ";

            }
            strR += ") AND ";
            strR += "(E.ReportID = LEFT(F.ReportID, LEN(E.ReportID)) OR (E.ReportID IS NULL AND F.id = E.id)) ";
            // Only the first selected group's ReportID chooses the branch, so strDatas needs at
            // least one entry; when that ReportID is null, the plain id list is used.
            string strFrom = "if ((select reportid from t_group where id= '" + SqlText(this.m_ReportRule.strDatas[0]) + "' ) is null)";
            // The placeholders assemble the batch as the if test, then head + id list + condition,
            // then else, head + prefix query + condition.
            string strSR = string.Format("{4} {0}{1}{3} else {0}{2}{3}",
                strRet, strLeft, strR, strCondition, strFrom);
            return strSR;
        }

        /// <summary>
        /// 按管理者进行查询
        /// </summary>
        private string CreateSubManagerPrintedPagesSQL()
        {
            // Matches A.SubManager against every entry of strDatas, each in its own parentheses
            // and joined by OR.
            string strRet = "SELECT ";
            strRet += " PrintDateTime, ";
            strRet += "Sum(A.AllPages) as AllPages, Sum(A.OutPages) as OutPages ";
            strRet += "FROM ";
            strRet += "T_PrintedData A ";
            strRet += "WHERE  A.PrintDateTime >= '"
                + SqlText(m_ReportRule.dateBegin);
            strRet += "' AND      A.PrintDateTime <= '"
                + SqlText(m_ReportRule.dateEnd);
            strRet += "' AND    (";
            for (int i = 0; i < this.m_ReportRule.strDatas.Count; i++)
            {
                strRet += "(A.SubManager = '" + SqlText(m_ReportRule.strDatas[i]);
                if (i < this.m_ReportRule.strDatas.Count - 1)
                    strRet += "') OR ";
                else
                    strRet += "') ";

            }

            strRet += ") GROUP BY ";
            strRet += "A.PrintDateTime ";
            strRet += "order by PrintDateTime";
            return strRet;
        }

        /// <summary>
        /// Matches printers by the text PrinterDriver + '(' + PrinterPort + ')' against the entries
        /// of strBelongObject, not strDatas; for example, driver D on port P is compared with
        /// 'D(P)'.
        /// </summary>
        private string CreatePrinterPrintedPagesSQL()
        {
            string strRet = "SELECT ";
            strRet += " PrintDateTime, ";
            strRet += "Sum(A.AllPages) as AllPages, Sum(A.OutPages) as OutPages ";
            strRet += "FROM ";
            strRet += "T_PrintedData A ";
            strRet += "WHERE  A.PrintDateTime >= '"
                + SqlText(m_ReportRule.dateBegin);
            strRet += "' AND      A.PrintDateTime <= '"
                + SqlText(m_ReportRule.dateEnd);
            strRet += "' AND   (";
            for (int i = 0; i < this.m_ReportRule.strBelongObject.Count; i++)
            {
                strRet += "(A.PrinterDriver + '(' + A.PrinterPort + ')'  = '"
                    + SqlText(m_ReportRule.strBelongObject[i]);
                if (i < this.m_ReportRule.strBelongObject.Count - 1)
                    strRet += "') OR ";
                else
                    strRet += "')";

            }

            strRet += ") GROUP BY ";
            strRet += " A.PrintDateTime ";
            strRet += "order by PrintDateTime";
            return strRet;
        }

        #endregion

        /// <summary>
        /// Names shared by the SQL, the DataSet and the report: the column constants must match the
        /// AS names in the queries, and V_PRINTEDDATA is the table name that OnChangeDataSet reads.
        /// </summary>
        private class PagesRealDateReportDefine : ReportDefine
        {
            /// <summary>
            /// Title suffixes that InitItemsText appends to m_strCompany for the day, week and
            /// month layouts.
            /// </summary>
            public static string DAY_DISTRIBUTE = "削減実績(日分布)";

            public static string WEEK_DISTRIBUTE = "削減実績(週分布)";

            public static string MONTH_DISTRIBUTE = "削減実績(月分布)";

            public static string COLUMN_ALLPAGES = "AllPages";
            
            public static string COLUMN_OUTPAGES = "OutPages";

            /// <summary>
            /// TypeData is not returned by the SQL; OnChangeDataSet adds this column and fills it
            /// with the period label.
            /// </summary>
            public static string COLUMN_TYPEDATA = "TypeData";

            public static string COLUMN_PRINTDATETIME = "PrintDateTime";
            
            public static string V_PRINTEDDATA = "V_PagesRealDate";

            public PagesRealDateReportDefine()
            {
            }
        }
    }
}
