/*
 * Builds the cost report's SQL and then pads its result table. The SQL sums Pages times the
 * per-page cost in T_OptionOther for each selected user, group, printer or SubManager inside the
 * date range. The constructor sets the view name and the Crystal report object. InitItemsText
 * composes the title and axis labels. GetSQL picks one of four query builders by
 * m_ReportRule.untObjectType. OnChangeDataSet adds a zero-cost row for each selected item the
 * query did not return. Every step reads the shared m_ReportRule held by ReportManager.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// CostReport
	/// 料金統計クラス
	/// </summary>
	internal class CostReport
		:ReportManager
	{
		/// <summary>
		/// CostReportDefine
		/// 						  
		/// CostReportの定数の定義
		/// </summary>
		private class CostReportDefine
			:ReportManager.ReportDefine
		{
			/// <summary>
			/// 料金統計ビュー
			/// </summary>
			public static string  V_COSTDATA			= "V_CostData";		
   

			/// <summary>
			/// 統計対象（ユーザー）
			/// </summary>
			public static string  USER_DISTRIBUTE		= "統計対象(ユーザー)";		
			
			
			/// <summary>
			///  統計対象（グループ）
			/// </summary>
			public static string  GROUP_DISTRIBUTE		= "統計対象(グループ)";		

			/// <summary>
			///  統計対象（SubManager）
			/// </summary>
			public static string  SUB_DISTRIBUTE		= "統計対象(SubManager)";		
			
			
			
			/// <summary>
			///　統計対象（プリンタ）
			///  </summary>
			public static string  PRINTER_DISTRIBUTE	= "統計対象(プリンタ)";		 
			

			/// <summary>
			///　レポートタイトル
			/// </summary>
			public static string  REPORT_TITLE	= "トータル印刷コスト";		 
		}

		
		/// <summary>
		/// CostReportDefine型のオブジェクト
		/// </summary>
		private CostReportDefine m_ReportDefine;


		#region メソッド

		/// <summary>
		/// コンストラク
		///  </summary>
		public CostReport()
		{
			//CostReportDefine型のオブジェクトを生成する 
			m_ReportDefine = new CostReportDefine();

			//集計料金表の初期化
			m_strViewStruct = CostReportDefine.V_COSTDATA;

			//コストの表を開く
			m_crReport = new Cost_Type();
		}

		/// <summary>
		///  ユーザー既定のチャート
		/// </summary>
		protected override  string GetShowGraphName()
		{
			// The graph name is "Graph" plus an entry of m_lstGraphType. untGraphType is 1-based
			// here, so type 1 picks entry 0; a value of 0 would index -1 and fail.
			string strTemp = "Graph";
			strTemp += m_lstGraphType[(int)m_ReportRule.untGraphType - 1];
			return strTemp;

		}

	 
		/// <summary>
		/// 上書きされた従類型方式の設定条件項目「Text」 
		/// </summary>
		protected override void InitItemsText()
		{  
			//初期化関数
			base.InitItemsText();	

			//課金統計テーブルxItemTextxItem
			m_strCompany += "   ";
		 
			// The title becomes the base company text, three spaces, then REPORT_TITLE.
			m_strCompany  += CostReportDefine.REPORT_TITLE;


			//x-axis
			switch((int)m_ReportRule.untObjectType)
			{
				// Only these four object types set the x-axis label; any other value leaves
				// m_strAxisX as the base class set it.
				case(int)EventDefine.OBJECT_TYPE.USER:
				{
					m_strAxisX = ReportManager.ReportDefine.USER;
					break;
				}
				case (int)EventDefine.OBJECT_TYPE.GROUP:
				{
					m_strAxisX = ReportManager.ReportDefine.GROUP;
					break;
				}
				case (int)EventDefine.OBJECT_TYPE.PRINTER:
				{
					m_strAxisX = ReportManager.ReportDefine.PRINTER;
					break;
				}
				case (int)EventDefine.OBJECT_TYPE.SUBMANAGER:
				{
					m_strAxisX = ReportManager.ReportDefine.SUBMANAGER;
					break;
				}
			}

			//y軸
			m_strAxisY = "金額";
			
			 
		}

		/// <summary>
		/// Returns null when untObjectType matches none of the four cases.
		/// </summary>
		protected override  string GetSQL()
		{// プリントアウトの単価+紙代していますよ
			//以下は説明します。
			string strResult = null;

			switch((int)m_ReportRule.untObjectType)
			{
					//ユーザーは内訳を統計します。
				case(int)EventDefine.OBJECT_TYPE.USER:
				{
					strResult = CreateUserAccountSql();
					break;
				}
					//グループは内訳を統計します。
				case (int)EventDefine.OBJECT_TYPE.GROUP:
				{
					strResult = CreateGroupSql();
					break;
				}
					//統計プリンタは、内訳します。
				case (int)EventDefine.OBJECT_TYPE.PRINTER:
				{
					strResult = CreatePrintSql();
					break;
				}
					//SubManagerは、詳しく統計します。
				case (int)EventDefine.OBJECT_TYPE.SUBMANAGER:
				{
					strResult = CreateSubManagerSql();
					break;
				}
			}
			return strResult;
		}
		
		/// <summary>
		/// SQL文字列リテラル用に値をエスケープする
		/// </summary>
		private static string EscapeSqlString(object value)
		{
			// A null value gives null, which string concatenation turns into empty text inside the
			// quotes.
			if(value == null) return null;
			// Doubling single quotes keeps the value inside its '...' literal; for example O'Neil
			// becomes O''Neil.
			return value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// SQL数値用に値を変換する（数値でない場合はNULL）
		/// </summary>
		private static string ToSqlNumber(object value)
		{
			long lngValue;
			// Surrounding whitespace is trimmed before parsing. Text that is not a whole number,
			// or null, becomes the literal NULL, and SQL comparisons with NULL are never true, so
			// no rows match.
			if(value != null && long.TryParse(value.ToString().Trim(), out lngValue))
			{
				return lngValue.ToString();
			}
			return "NULL";
		}

		/// <summary>
		/// User統計する文を作る
		/// </summary>
		private string CreateUserAccountSql()
		{
 
			string strResult ;

			string strCondition = null;
			// Produces "A.Account = 'a' OR A.Account = 'b'" and so on. With an empty strDatas the
			// condition stays null and the WHERE clause ends in "( )".
			for(int i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				if(i == 0)
				{
					strCondition   = "A.Account = '" 	+ EscapeSqlString(m_ReportRule.strDatas[i].ToString()) +"'";
				}
				else
				{
					strCondition  = strCondition + " OR A.Account = '" + EscapeSqlString(m_ReportRule.strDatas[i].ToString()) +"'";
			
				}
			}

			// The inner query keeps prints in the date range, in the group strBelongObject[0] and
			// from the listed accounts. The LEFT JOIN prices each row by Color and PageSize, and
			// ISNULL makes unpriced rows cost 0. Example: 10 pages at PageCost 5 plus 3 unpriced
			// pages give SumCost 50.
			strResult = string.Format("SELECT C.Account AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost FROM " +
				"(SELECT A.PageSize AS PageSize, A.Color AS Color, A.Account AS Account, A.Pages AS Pages " +
				"FROM T_PrintedData A WHERE A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND A.GroupID = {2} AND ( {3} ) ) C " +
				"LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) GROUP BY C.Account ", EscapeSqlString(m_ReportRule.dateBegin),EscapeSqlString(m_ReportRule.dateEnd), ToSqlNumber(m_ReportRule.strBelongObject[0]) ,strCondition);
  
			return strResult;
		}
 


		/// <summary>
		/// グループ統計する文を作る
		/// </summary>
		private string CreateGroupSql()
		{
			// A T-SQL IF picks the query shape by whether the first selected group's reportid is
			// NULL.
			string strGroupIDNull =  "if ((select reportid from t_group where id = " + ToSqlNumber(m_ReportRule.strDatas[0]) +") is null) " ;
			 
			 // In the NULL branch each print row keeps its own A.GroupID, matched directly against
			 // the selected groups.
			 string strNullBegin =  "SELECT C.GroupName AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost FROM " +
				"(SELECT A.PageSize AS PageSize, A.Color AS Color, A.GroupID AS GroupID, A.Pages AS Pages, B.DataName AS GroupName " +
				"FROM T_PrintedData A INNER JOIN ";

			// In the other branch GroupID comes from B, which is the selected ancestor group, so
			// prints in subgroups add up under that ancestor.
			string strNotNullBegin =  "SELECT C.GroupName AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost FROM " +
				"(SELECT A.PageSize AS PageSize, A.Color AS Color, B.GroupID AS GroupID, A.Pages AS Pages, B.DataName AS GroupName " +
				"FROM T_PrintedData A INNER JOIN ";			 

			// Lists the selected groups by id with their own names.
			string strDataSql = "(SELECT F.id AS Data, F.GroupName AS DataName FROM T_Group F WHERE ( ";
			
			int i;

			for(i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				if(i == 0)
				{
					strDataSql   = strDataSql 	+ " F.id =" + ToSqlNumber(m_ReportRule.strDatas[i]) ;
				}
				else
				{
					strDataSql  = strDataSql + " OR F.id =" + ToSqlNumber(m_ReportRule.strDatas[i]);
			
				}
			}

		 
		   

			strDataSql +=") ";

			 
			// Pairs each selected group E with each group F. Data is F's id and the name is E's,
			// so F's prints are reported under E.
			string strSourceSql = "(SELECT F.id AS Data, E.ID as GroupID, E.GroupName AS DataName  FROM T_Group F ,T_Group E WHERE ( ";


			for(i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
				if(i == 0)
				{
					strSourceSql   = strSourceSql + " E.id =" + ToSqlNumber(m_ReportRule.strDatas[i]) ;
				}
				else
				{
					strSourceSql  = strSourceSql +" OR E.id =" + ToSqlNumber(m_ReportRule.strDatas[i]);
			
				}
			}
			strSourceSql +=") ";
			// The pair is kept when F's ReportID starts with E's ReportID. Example: E "01" and F
			// "0103" match because LEFT("0103", 2) is "01".
			strSourceSql +=" and E.ReportID = LEFT(F.ReportID, LEN(E.ReportID)) ";
			// Closes derived table B, applies the date range, prices the rows and sums per group
			// id and name.
			string strEndSql = ") B ON A.GroupID = B.Data WHERE  A.PrintDateTime >= '" + EscapeSqlString(m_ReportRule.dateBegin) + "' AND A.PrintDateTime <= '" + EscapeSqlString(m_ReportRule.dateEnd) +
				"') C LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) GROUP BY C.GroupID, C.GroupName";
			// Placeholder order: IF test, NULL head, selected-groups source, tail, else, non-NULL
			// head, hierarchy source, tail. strEndSql is used in both branches.
			string strResult = string.Format("{0} {1} {2} {4} else {5} {3} {4}",strGroupIDNull,strNullBegin,
				strDataSql,strSourceSql,strEndSql,strNotNullBegin);
		 
			return strResult;
		
		}

		/// <summary>
		/// SubManagerの統計する文を作る
		/// </summary>
		private string CreateSubManagerSql()
		{
			string strCondition = null;

			for(int i = 0; i < m_ReportRule.strDatas.Count; i++)
			{
  
				// Builds "(A.SubManager = 'x') OR (A.SubManager = 'y') ", adding OR only before
				// items that are not last.
				strCondition += "(A.SubManager = '";
				strCondition += EscapeSqlString(m_ReportRule.strDatas[i].ToString());

				if(i < m_ReportRule.strDatas.Count - 1) strCondition += "') OR ";
				else                   strCondition += "') ";
			 
			}

			// Only {0} and {1} appear in the format text; the SubManager condition is concatenated
			// straight into it.
			string strSql =  string.Format("SELECT C.SubManager AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost FROM " +
				"(SELECT A.PageSize AS PageSize, A.Color AS Color, A.SubManager AS SubManager, A.Pages AS Pages " +
				"FROM T_PrintedData A WHERE A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND (" + strCondition + ")) C " +
				"LEFT JOIN T_OptionOther D" +
				"  ON (D.PageType = C.Color AND D.PageSize = C.PageSize) GROUP BY C.SubManager ", EscapeSqlString(m_ReportRule.dateBegin),EscapeSqlString(m_ReportRule.dateEnd) ,m_ReportRule.strDatas[0].ToString());
			 
			
			return strSql;
		
		}

	 
		/// <summary>
		/// プリンタ計算する文を作る
		/// </summary>
		private string CreatePrintSql()
		{
			string strCondition = null;

			// Printer conditions come from strBelongObject. Each compares driver and port as
			// "Driver(Port)"; for example driver X on port LPT1 gives "X(LPT1)".
			for(int i = 0; i < m_ReportRule.strBelongObject.Count; i++)
			{
				strCondition += " A.PrinterDriver + '(' + A.PrinterPort + ')'  = '";
				strCondition =  strCondition + EscapeSqlString(m_ReportRule.strBelongObject[i]);
				if(i < m_ReportRule.strBelongObject.Count - 1) strCondition += "'  OR "; 
				else                  strCondition += "' ";
			}
 
			// Rows are matched on driver and port but are grouped and labelled by A.Printer.
			string strSql = string.Format("SELECT C.Printer AS TypeData, SUM(C.Pages * ISNULL(D.PageCost,0)) AS SumCost "
				+"FROM (SELECT A.PageSize AS PageSize, A.Color AS Color, A.Printer AS Printer, A.Pages AS Pages "
				+"FROM T_PrintedData A "
				+"WHERE  A.PrintDateTime >= '{0}' AND A.PrintDateTime <= '{1}' AND ( {2} ) ) C "
				+"LEFT JOIN T_OptionOther D ON (D.PageType = C.Color AND D.PageSize = C.PageSize) GROUP BY C.Printer ",EscapeSqlString(m_ReportRule.dateBegin),EscapeSqlString(m_ReportRule.dateEnd),strCondition);
			 
			  
			return strSql;
		}
		
		#endregion メソッド

		#region 覆盖后的方法

		/// <summary>
		/// DataSetを変更する
		/// </summary>
		protected override void OnChangeDataSet(ref DataSet dataSet)
		{
			//正真正銘の　DataSetの初期値
			DataTable dr1 = dataSet.Tables[CostReportDefine.V_COSTDATA];
			// DefaultView.Find searches the view's sort key, so sorting by TypeData must come
			// first.
			dr1.DefaultView.Sort = "TypeData";
 
			
			// Padding runs only when fewer rows came back than items were selected, so each
			// selected item still gets a zero bar.
			if (dr1.Rows.Count < m_ReportRule.strDatas.Count)
			{
				DataRow myRow ;
				switch(m_ReportRule.untObjectType)
				{
					case (int)EventDefine.OBJECT_TYPE.SUBMANAGER :
					case (int)EventDefine.OBJECT_TYPE.USER:
					{
						for(int i = 0 ; i < m_ReportRule.strDatas.Count ; i++ )
						{
							// A negative Find result means no row has this TypeData. The new row
							// stores the name in column 0 and cost 0 in column 1. Because the view
							// updates as rows are added, an item repeated in the list is added
							// only once.
							if(dr1.DefaultView.Find(m_ReportRule.strDatas[i]) < 0)
							{
								myRow = dr1.NewRow();
								myRow[0] = m_ReportRule.strDatas[i].ToString() ;
								myRow[1] = 0;

								dr1.Rows.Add(myRow);
							}
						}
						break;
					}
					case (int)EventDefine.OBJECT_TYPE.GROUP :
					{ 
						for(int i = 0 ; i < m_ReportRule.strDatas.Count ; i++ )
						{
						     //IDをグループ名称に変える
                            string strGroupName = GroupID2Name(int.Parse(m_ReportRule.strDatas[i].ToString())) ;
							
							
							if(dr1.DefaultView.Find(strGroupName) < 0)
							{
								myRow = dr1.NewRow();
								myRow[0] = strGroupName;
								myRow[1] = 0;

								dr1.Rows.Add(myRow);
							}
						}
						break;
					}
				
					case (int)EventDefine.OBJECT_TYPE.PRINTER :
					{ 
						for(int i = 0 ; i < m_ReportRule.strDatas.Count ; i++ )
						{
							//プリンタ名の（ポート名）形式を持っているストリング

							string stringPrinterName = m_ReportRule.strDatas[i].ToString() ;
							// Cuts "Name(Port)" at the first "(", so "PrinterA(LPT1)" becomes
							// "PrinterA". A "(" at position 0 is left in place because the test is
							// > 0.
							if(stringPrinterName.IndexOf("(") > 0)
							{
								stringPrinterName = stringPrinterName.Substring(0,stringPrinterName.IndexOf("(")) ;
							}
							if(dr1.DefaultView.Find(stringPrinterName) < 0)
							{
								myRow = dr1.NewRow();
								myRow[0] = stringPrinterName;
								myRow[1] = 0;

								dr1.Rows.Add(myRow);
							}
						}
						break;
					}
				
				}
			
			}
		
		}
		#endregion
	}
}
