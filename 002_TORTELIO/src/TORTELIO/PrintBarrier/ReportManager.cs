/*
 * Base class for building one report. It copies the shared ReportRule into a LocalReportRule and
 * fills a Crystal report in stages on a worker thread. CreateReportThread escapes quotes in the
 * rule values, turns the rule's period into begin and end times, narrows group names to child
 * groups, runs the subclass's GetSQL query into m_dataSet, lets the subclass adjust it, binds it
 * to m_crReport, and sets texts and chart sections. Between stages it calls m_pfnCreateStatusChg
 * with the number of remaining steps, from 6 down to 0, and stops when the handler returns true.
 * Any exception is reported as step 0 with failure. Subclasses must assign m_crReport and supply
 * GetSQL.
 */
using System;
using System.Timers;
using System.Collections;
using System.Data;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Data.Odbc;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ReportManager 摘要说明。
	/// </summary>
	public class ReportManager
	{
		/// <summary>
		/// 报表创建状态变化的时候产生的事件
		/// </summary>
		public event DelegateOnCreateStatusChg m_pfnCreateStatusChg;

		#region Member Variables
		//报表规则
		protected LocalReportRule m_ReportRule = null;
		//水晶报表
		public ReportClass m_crReport=null;	

		//图表类型
		protected ArrayList m_lstGraphType = null;
		//标题
		protected string m_strHeader = null;
		//脚注
		protected string m_strFoot=null;
		//公司或 会社名
		protected string m_strCompany=null;
		//报表种类
		protected string m_strType=null;
		//期间
		protected string m_strDateRange=null;
		//取得的视图结构
		protected string m_strViewStruct=null;
		//当前印刷页数
		protected int m_nCurPage=0;
		//X轴标题
		protected string m_strAxisX=null;
		//Y轴标题
		protected string m_strAxisY=null;
		//生成的Dataset
		protected DataSet m_dataSet=null;
		#endregion

		#region Public Function
		/// <summary>
		/// 构造函数
		/// </summary>
		public ReportManager()
		{
			//初始化图表类型
			m_ReportRule = new LocalReportRule();

			// The order is fixed: rule graph type 1 picks index 0, so type 2 picks "3DStick" and
			// GetShowGraphName returns "Graph3DStick".
			m_lstGraphType = new	ArrayList();
			m_lstGraphType.Add(ReportDefine.STICK);
			m_lstGraphType.Add(ReportDefine.THREED_STICK);
			m_lstGraphType.Add(ReportDefine.THREAD);
			m_lstGraphType.Add(ReportDefine.THREED_THREAD);
			m_lstGraphType.Add(ReportDefine.CIRCLE);
			m_lstGraphType.Add(ReportDefine.THREED_CIRCLE);		
		}

		/// <summary>
		/// 该函数生成DATASET
		/// </summary>
		public virtual void CreateReportThread()
		{
			try
			{
				//清理异常字符
				CorrectInvalidData();

				//如果中断创建
				if( m_pfnCreateStatusChg != null )
				{
					// The first count sent is taken by the handler as the total. A true return
					// means cancel or failure, so the thread stops here.
					if( m_pfnCreateStatusChg(6,true) )
					{
						return;
					}
				}

				//获取开始时间和结束时间
				//转化部门外键
				if( !ParseDateTime() 
					|| !GroupName2IDInStruct() 
					)
				{
					// A plain exception sends control to the catch below, which reports failure as
					// step 0.
					throw(new Exception());
				}

				//如果中断创建
				if( m_pfnCreateStatusChg != null )
				{
					if( m_pfnCreateStatusChg(4,true) )
					{
						return;
					}
				}

				//创建Dataset
				string strSQL = GetSQL();
				// CAccessDB.Timeout is static, so the 600-second limit applies to every query made
				// until it is set back to 30.
				CAccessDB.Timeout = 600;	//临时修改超时时间为10分钟
				m_dataSet = CAccessDB.Fill(strSQL,m_strViewStruct);
				CAccessDB.Timeout = 30;		//恢复超时时间为30秒

				//如果中断创建
				if( m_pfnCreateStatusChg != null )
				{
					if( m_pfnCreateStatusChg(3,true) )
					{
						return;
					}
				}

				//修订dataset
				OnChangeDataSet(ref m_dataSet);

				//如果中断创建
				if( m_pfnCreateStatusChg != null )
				{
					if( m_pfnCreateStatusChg(2,true) )
					{
						return;
					}
				}

				//构造Crystal Report
				m_crReport.SetDataSource(m_dataSet);

				//如果中断创建
				if( m_pfnCreateStatusChg != null )
				{
					if( m_pfnCreateStatusChg(1,true) )
					{
						return;
					}
				}

				//布置报表
				ReLayOut();

				//结束
				if( m_pfnCreateStatusChg != null )
				{
					if( m_pfnCreateStatusChg(0,true) )
					{
						return;
					}
				}

				Application.DoEvents();
			}
			catch(Exception e)
			{
				string strMessage = e.Message;

				//中断创建
				if( m_pfnCreateStatusChg != null )
				{
					// The false flag makes the handler close m_crReport and the progress form.
					if( m_pfnCreateStatusChg(0,false) )
					{
						return;
					}
				}
			}
		}
		/// <summary>
		/// 获取DataSet
		/// </summary>
		private DataSet GetDataSet()
		{
			//创建查询
			string strSQL = GetSQL();
			// Runs the same query as the worker thread but keeps the current CAccessDB timeout.
			DataSet dataSetTemp = CAccessDB.Fill(strSQL,m_strViewStruct);
			return dataSetTemp;
		}

		/// <summary>
		/// 该函数容错
		/// </summary>
		private void CorrectInvalidData()
		{
			// Doubles single quotes so the values can be placed inside SQL string literals: O'Neil
			// becomes O''Neil. Only the local copies change, not the shared ReportRule lists.
			for(int i = 0; i < m_ReportRule.strBelongObject.Count; i ++ )
			{
				m_ReportRule.strBelongObject[i] = m_ReportRule.strBelongObject[i].ToString().Replace("'","''");
			}

			for(int i = 0; i < m_ReportRule.strDatas.Count; i ++ )
			{
				m_ReportRule.strDatas[i] = m_ReportRule.strDatas[i].ToString().Replace("'","''");
			}
		}

		/// <summary>
		/// 显示报表
		/// </summary>
		/// <param name="viewer"></param>
		public void ShowReport(ref CrystalReportViewer viewer)
		{
			if( m_crReport!= null )
			{
				viewer.ReportSource = m_crReport;
			}
		}		

		//设置报表的顺序和图表的样式
		protected virtual string GetSQL()
		{
			// The base class has no query. Each subclass returns its own SQL.
			return null;
		}

		/// <summary>
		/// 得到当前显示图表的类型
		/// </summary>
		/// <returns></returns>
		protected virtual string GetShowGraphName()
		{
			// A graph type of 0 or less gives null, and ReLayOutGraph then leaves every section
			// visible. A type above 6 is past the end of m_lstGraphType and throws.
			string strGraphName = null;
			if( m_ReportRule.untGraphType >= 1 )
			{
				strGraphName += ReportDefine.GRAPHNAME_PREFIX;
				strGraphName += m_lstGraphType[m_ReportRule.untGraphType - 1];	
			}

			return strGraphName;
		}

		/// <summary>
		/// 字段初始化
		/// </summary>
		protected virtual void InitItemsText()
		{
			// The header is the corporation name read from the registry. The company text is the
			// name of the object the report belongs to.
			string strName = CAccessReg.CReadRegCorporationName();
			m_strHeader = strName;
			m_strCompany = GetBelongObject();

			// untObjectType is the shared value doubled, so 2, 4, 6 and 8 stand for 1 to 4. Each
			// case joins strDatas with commas, so A and B give "A,B". m_strFoot starts null, and
			// null plus a string gives that string.
			switch(m_ReportRule.untObjectType)
			{
				//用户
				case 8:
					for(int i=0; i<m_ReportRule.strDatas.Count; i++)
					{
						m_strFoot += m_ReportRule.strDatas[i];
						if( i < m_ReportRule.strDatas.Count - 1 )
						{
							m_strFoot += ",";
						}
					}
					break;
				//组
				case 2:
					for(int i=0; i<m_ReportRule.strDatas.Count; i++)
					{
						// Each entry is read as a numeric group ID. A non-numeric entry makes
						// int.Parse throw.
						m_strFoot += GroupID2Name(int.Parse(m_ReportRule.strDatas[i].ToString()));
						if( i < m_ReportRule.strDatas.Count - 1 )
						{
							m_strFoot += ",";
						}
					}
					break;
				//打印机
				case 6:
					for(int i=0; i<m_ReportRule.strDatas.Count; i++)
					{
						m_strFoot += m_ReportRule.strDatas[i]	;
						if( i < m_ReportRule.strDatas.Count - 1 )
						{
							m_strFoot += ",";
						}
					}
					break;
				//子管理员
				case 4:
					for(int i=0; i<m_ReportRule.strDatas.Count; i++)
					{
						m_strFoot += m_ReportRule.strDatas[i]	;
						if( i < m_ReportRule.strDatas.Count - 1 )
						{
							m_strFoot += ",";
						}
					}
					break;
			}


			try
			{				
				// The dates come from ParseDateTime in TIME_FORMAT. If either date fails to parse,
				// m_strDateRange stays null and the date-range text objects are left unchanged.
				DateTime dateBegin = DateTime.Parse(m_ReportRule.dateBegin);
				DateTime dateEnd = DateTime.Parse(m_ReportRule.dateEnd);
				m_strDateRange = string.Format("({0}～{1})",dateBegin.ToString(ReportDefine.DATE_FORMAT),dateEnd.ToString(ReportDefine.DATE_FORMAT));
			}
			catch
			{
			}
		}

		
		//得到次Dataset在生成报表前需要修改的内容
		protected virtual void OnChangeDataSet(ref DataSet dataSet)
		{
			return;
		}		


		/// <summary>
		/// 根据字段重新布局和生成图表
		/// </summary>
		protected virtual void ReLayOut()
		{
			// Texts are set before chart sections are hidden. Both work on the report definition
			// bound in CreateReportThread.
			SetReportText();
			ReLayOutGraph();
		}

		/// <summary>
		/// 生成报表字段
		/// </summary>
		protected virtual void SetReportText()
		{
			// Each text object is written only when it exists in the report and its value is not
			// null.
			InitItemsText();
			//项目名称
			TextObject txtHeader = GetTextObject(ReportDefine.HEADER);
			if(txtHeader != null && m_strHeader != null)
			{
				txtHeader.Text = m_strHeader;
				txtHeader = null;
			}
			//日期
			txtHeader = GetTextObject(ReportDefine.HEADERDATE);
			// The date is guarded by m_strHeader, so it is written only when a corporation name
			// was found.
			if(txtHeader != null && m_strHeader != null)
			{
				txtHeader.Text = DateTime.Today.ToString("yyyy年MM月dd日");
				txtHeader = null;
			}
			//脚注（问题：数据太长的处理）
			TextObject txtFoot = GetTextObject(ReportDefine.FOOT);
			if(txtFoot != null && m_strFoot != null) 
			{
				txtFoot.Text = m_strFoot;
				txtFoot = null;
			}
			//公司或会社名
			TextObject txtCompany = GetTextObject(ReportDefine.COMPANY);
			if(txtCompany != null && m_strCompany != null) 
			{
				txtCompany.Text = m_strCompany;
				txtCompany = null;
			}
			//报表种类
			TextObject txtType = GetTextObject(ReportDefine.TYPE);
			if(txtType != null && m_strType != null) 
			{
				txtType.Text = m_strType;
				txtType = null;
			}
			//期间
			TextObject txtDateRange = GetTextObject(ReportDefine.DATERANGE);
			if(txtDateRange != null && m_strDateRange != null) 
			{
				txtDateRange.Text = m_strDateRange;
				txtDateRange = null;
			}
			//打印页里的公司或会社名
			CrystalDecisions.CrystalReports.Engine.TextObject txtPHCompany = GetTextObject(ReportDefine.PH_COMPANY);
			if(txtPHCompany != null && m_strCompany != null) 
			{
				txtPHCompany.Text = m_strCompany;
				txtPHCompany = null;
			}
			//打印页里的报表种类
			CrystalDecisions.CrystalReports.Engine.TextObject txtPHType = GetTextObject(ReportDefine.PH_TYPE);
			if(txtPHType != null && m_strType != null) 
			{
				txtPHType.Text = m_strType;
				txtPHType = null;
			}	
			//打印页里的期间
			CrystalDecisions.CrystalReports.Engine.TextObject txtPHDateRange = GetTextObject(ReportDefine.PH_DATERANGE);
			if(txtPHDateRange != null && m_strDateRange != null) 
			{
				txtPHDateRange.Text = m_strDateRange;
				txtPHDateRange = null;
			}			

			//X轴标题
			TextObject txtAxisX = GetTextObject(ReportDefine.AXIS_X);
			if(txtAxisX != null && m_strAxisX != null) 
			{
				txtAxisX.Text = m_strAxisX;
				txtAxisX = null;
			}
			//Y轴标题
			TextObject txtAxisY = GetTextObject(ReportDefine.AXIS_Y);
			if(txtAxisY != null && m_strAxisY != null) 
			{
				txtAxisY.Text = m_strAxisY;
				txtAxisY = null;
			}

		}

		/// <summary>
		/// 重新布局Graph
		/// </summary>
		private void ReLayOutGraph()
		{
			// Null means no graph type was chosen, so no section is hidden.
			string strGraphName = GetShowGraphName();
			if(strGraphName == null)
			{
				return;
			}
			
			//隐藏含有其它图表的节，以免Crystal Report9发生无法打开文件的错误
			for(int i = 0; i < m_crReport.ReportDefinition.Sections.Count; i ++)
			{
				// A section is hidden whole, with its other objects, as soon as it holds any chart
				// with a different name. That includes a section that also holds the chosen chart.
				// The break stops the scan once the section is hidden.
				Section sec=m_crReport.ReportDefinition.Sections[i];
				for(int j = 0; j < sec.ReportObjects.Count; j ++)
				{
					if(sec.ReportObjects[j].Kind == ReportObjectKind.ChartObject
						&&sec.ReportObjects[j].Name != strGraphName)
					{
						sec.SectionFormat.EnableSuppress = true;	
						break;
					}
				}

			}
						
		}

		//获取报表对象
		private TextObject GetTextObject(string reportObjectName)
		{
			// A linear search by object name. Returns null when no object matches. The cast throws
			// if the matching object is not a text object.
			for(int j=0; j < m_crReport.ReportDefinition.ReportObjects.Count; j++)
			{
				ReportObject obj = null;
				obj =  m_crReport.ReportDefinition.ReportObjects[j];
				//查找对象
				if( obj.Name == reportObjectName)
				{
					return (TextObject)obj;
				}
			}
			return null;
		}

		//获取Chart对象
		private ChartObject GetChartObject(string reportObjectName)
		{
			// "as" gives null when the named object is not a chart.
			ChartObject obj = m_crReport.ReportDefinition.ReportObjects[reportObjectName] as ChartObject;

			if(obj!=null)
				return obj;
			else
                return null;
		}

		#region 数据库DataSet

		/// <summary>
		/// 根据Groupid获得组名
		/// </summary>
		/// <param name="nGroupID"></param>
		/// <returns></returns>
		public string GroupID2Name(int nGroupID)
		{
			// nGroupID is an int, so only digits enter the query. Query errors are swallowed and
			// give null. No matching row also gives null. The reader is closed in every case.
			string strQuery = "SELECT GroupName FROM T_Group WHERE id = " + nGroupID.ToString();
			
			string strGroupName=null;

			OdbcDataReader dr=null;
			try
			{
				dr = CAccessDB.QueryTable(strQuery);
				if(dr.Read())
				{
					strGroupName = dr.GetString(0);
				}
			}
			catch(Exception e)
			{
				string strMessage = e.Message;
				string strErroMSG = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n";
				strErroMSG+= strMessage;
			}
			finally
			{
				if(dr != null)
				{
					dr.Close();
				}
			}
			return strGroupName;
		}

		public string GroupID2Name(string strGroupID)
		{
			int nGroupID;
			// Non-numeric text returns null without a query.
			if( !int.TryParse(strGroupID, out nGroupID) )
			{
				return null;
			}

			string strQuery = "SELECT GroupName FROM T_Group WHERE id = " + nGroupID.ToString();
			
			string strGroupName=null;

			OdbcDataReader dr=null;
			try
			{
				dr = CAccessDB.QueryTable(strQuery);
				if(dr.Read())
				{
					strGroupName = dr.GetString(0);
				}
			}
			catch(Exception e)
			{
				string strMessage = e.Message;
				string strErroMSG = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n";
				strErroMSG+= strMessage;
			}
			finally
			{
				if(dr != null)
				{
					dr.Close();
				}
			}
			return strGroupName;
		}

		/// <summary>
		/// 获取所属对象的名称
		/// </summary>
		/// <returns></returns>
		protected string GetBelongObject()
		{
			string strBelongObjectName=null;

			// Group and user types both read their name from T_Group using the first belong object
			// as an ID. An empty strBelongObject makes the index throw. Types outside 2, 4, 6 and
			// 8 return null.
			switch(m_ReportRule.untObjectType)
			{
				//组
				case 2:
					//根据Groupid获得组名
					int nGroupID = int.Parse(m_ReportRule.strBelongObject[0].ToString());
					strBelongObjectName = GroupID2Name(nGroupID);
					break;
				//用户
				case 8:
					strBelongObjectName = GroupID2Name(int.Parse(m_ReportRule.strBelongObject[0].ToString()));
					break;
				//打印机
				case 6:
					//构造所属对象
					strBelongObjectName = ReportDefine.PRINTER;
					break;
				//子管理员
				case 4:
					//构造所属对象
					strBelongObjectName = ReportDefine.SUBMANAGER;
					break;
			}

			return strBelongObjectName;
		}

		/// <summary>
		/// 将组名转化成外键
		/// </summary>
		/// <returns></returns>
		private bool GroupName2IDInStruct()
		{
			// Only group reports with rule types below 6 are narrowed. Other cases return true
			// unchanged.
			if( m_ReportRule.untObjectType == 2 && m_ReportRule.untRuleType < 6 )
			{
				int nParentID;
				if( !int.TryParse(m_ReportRule.strBelongObject[0].ToString(), out nParentID) )
				{
					return false;
				}

				string strSql = null;
				strSql = "SELECT * FROM T_Group WHERE Parent =";
				strSql += nParentID.ToString();

				OdbcDataReader dr=null;
				try
				{
					dr = CAccessDB.QueryTableReport(strSql,FrmReportCrtProcess.staticForm);
					//如果选定组没有下层组
					if(!dr.HasRows)
					{
						// When the parent has no child groups, strDatas keeps the names the user
						// chose.
						return true;
					}
				}
				catch(Exception e)
				{
					string strMessage = e.Message;
					string strErroMSG = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n";
					strErroMSG+= strMessage;
					return false;
				}
				finally
				{
					if(dr != null)
					{
						dr.Close();
					}
				}

				//有下层组的时候需要筛选出规则中使用的组
				if( m_ReportRule.strDatas.Count > 0 )
				{
					// With two names a and b the filter becomes " AND ((GroupName ='a') OR
					// (GroupName ='b'))". It relies on the quotes already doubled by
					// CorrectInvalidData.
					strSql = "SELECT * FROM T_Group WHERE Parent =";
					strSql += nParentID.ToString();
					strSql += " AND (";

					for(int i=0;i<m_ReportRule.strDatas.Count;i++)
					{
						strSql+= "(GroupName ='";
						strSql+= m_ReportRule.strDatas[i].ToString();
						if( i < m_ReportRule.strDatas.Count - 1 )
						{
							strSql+= "') OR ";
						}
						else
						{
							strSql+= "'))";
						}
					}

					//保存用户使用的组名
					m_ReportRule.strDatas.Clear();

					dr = null;
					try
					{							
						dr = CAccessDB.QueryTableReport(strSql,FrmReportCrtProcess.staticForm);
						while(dr.Read())
						{	
							string strGroup = dr.GetString(0);
							m_ReportRule.strDatas.Add(strGroup);
						}
					}
					catch(Exception e)
					{
						string strMessage = e.Message;
						string strErroMSG = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n";
						strErroMSG+= strMessage;
						return false;
					}
					finally
					{
						if(dr != null)
						{
							dr.Close();
						}
					}
				}
				else //没有选定下层组的时候报错处理
				{
					// The parent has child groups but no names were chosen, so the build fails.
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// 将选定的日期转化为开始时间和结束时间字符串
		/// </summary>
		/// <returns></returns>
		private bool ParseDateTime()
		{
			DateTime dtDateBegin = DateTime.Now;
			DateTime dtDateEnd = DateTime.Now;
			DayOfWeek day = DayOfWeek.Saturday;
			TimeSpan ts=TimeSpan.Zero;
			TimeSpan ts2=TimeSpan.Zero;

			//如果是打印页数的统计
			if( m_ReportRule.untRuleType < 6 )
			{
				switch(m_ReportRule.untTermType)
				{
					//如果是月度比较
					case 1:
						// Both ends stay at the current moment, so the range becomes today only.
						break;
					//本周
					case 2:
						//得到开始日期
						dtDateBegin = DateTime.Now;
						day = dtDateBegin.DayOfWeek;
						ts = TimeSpan.FromDays((int)day);
						// DayOfWeek counts from Sunday as 0. On a Wednesday (3), begin moves back
						// 3 days to Sunday and end is the Saturday 6 days later.
						dtDateBegin = dtDateBegin.Subtract(ts);
						dtDateEnd = dtDateBegin.AddDays(6);
						break;
					//本月
					case 3:
						dtDateBegin = DateTime.Now;
						ts2 = TimeSpan.FromDays(dtDateBegin.Day-ReportDefine.ONE_DAY);
						// Moving back by Day minus 1 gives the first of the month. On day 15 it
						// moves back 14 days. One month later minus one day gives the last day.
						dtDateBegin = dtDateBegin.Subtract(ts2);
						dtDateEnd = dtDateBegin.AddMonths(ReportDefine.ONE_MONTH);
						ts = TimeSpan.FromDays(ReportDefine.ONE_DAY);
						dtDateEnd = dtDateEnd.Subtract(ts);
						break;
					//上周
					case 4:
						dtDateBegin = DateTime.Now;
						day = dtDateBegin.DayOfWeek;
						ts = TimeSpan.FromDays((int)day+ReportDefine.ONE_DAY);
						// Moving back by DayOfWeek plus 1 gives last Saturday: on a Wednesday that
						// is 4 days back. Begin is the Sunday 6 days before that.
						dtDateEnd = dtDateBegin.Subtract(ts);

						ts = TimeSpan.FromDays(6);
						dtDateBegin = dtDateEnd.Subtract(ts);
						break;
					//上月
					case 5:
						dtDateBegin = DateTime.Now;
						ts2 = TimeSpan.FromDays(dtDateBegin.Day);
						// Moving back by Day gives the last day of the previous month. Moving back
						// by that day's Day minus 1 gives the first day of that month: from day
						// 30, back 29 days to day 1.
						dtDateEnd = dtDateBegin.Subtract(ts2);
						ts2 = TimeSpan.FromDays(dtDateEnd.Day-ReportDefine.ONE_DAY);
						dtDateBegin = dtDateEnd.Subtract(ts2);
						break;
					default:
						//判断时间是否可用
						if( m_ReportRule.dateBegin == null || m_ReportRule.dateEnd == null )
						{
							return false;
						}
						// Parse failures throw, and CreateReportThread reports the failure.
						dtDateBegin = DateTime.Parse(m_ReportRule.dateBegin);
						dtDateEnd = DateTime.Parse(m_ReportRule.dateEnd);		
						break;
				}
			}
			else
			{
				//修订时间数使Daily的情况下使间隔为一天
				int nExtraDay=0;

				switch(m_ReportRule.untTermType2)
				{
					//每月
					case 1:
						dtDateBegin = DateTime.Parse(string.Format("{0}/{1}/01",m_ReportRule.untYear,m_ReportRule.untMonth));
						DateTime dtTemp = dtDateBegin.AddMonths(ReportDefine.ONE_MONTH);
						dtDateEnd = dtTemp.AddDays(ReportDefine.ONE_DAY*(-1));
						// Days left over after whole weeks of the month: 3 for a 31-day month.
						// Week 1 then covers days 1 to 3. Week 2 begins on day 4, and each later
						// week begins 7 days after the one before, so week 5 covers days 25 to 31.
						nExtraDay = dtDateEnd.Day%ReportDefine.WEEK_DAYS;
						if( m_ReportRule.untWeek == 1 )
						{
							dtDateEnd = dtDateBegin.AddDays(nExtraDay-ReportDefine.ONE_DAY);
						}
						else if( m_ReportRule.untWeek < 7 )
						{
							dtDateBegin = dtDateBegin.AddDays(nExtraDay+ReportDefine.WEEK_DAYS*(m_ReportRule.untWeek-2));
							dtDateEnd = dtDateBegin.AddDays(6);
						}
						else
						{
							// Week values of 7 or more are rejected and the build fails.
							return false;
						}
						break;
					
					//每年
					case 2:
						// Covers the whole chosen month, from the first to its last day.
						dtDateBegin = DateTime.Parse(string.Format("{0}/{1}/01",m_ReportRule.untYear,m_ReportRule.untMonth));
						dtTemp = dtDateBegin.AddMonths(ReportDefine.ONE_MONTH);
						dtDateEnd = dtTemp.AddDays(ReportDefine.ONE_DAY*(-1));
						break;
					//每年
					case 3:
						// Covers the whole chosen year.
						dtDateBegin = DateTime.Parse(string.Format("{0}/01/01",m_ReportRule.untYear));
						dtTemp = dtDateBegin.AddMonths(ReportDefine.ONE_MONTH*12);
						dtDateEnd = dtTemp.AddDays(ReportDefine.ONE_DAY*(-1));
						break;

					// Custom periods keep dateBegin and dateEnd exactly as stored, with no
					// midnight rounding.
					default:
						//自定义的情况
						return true;
				}

			}

			string[] strBeginTime=new string[5];
			strBeginTime[0] = dtDateBegin.Hour.ToString();
			strBeginTime[1] = ":";
			strBeginTime[2] = dtDateBegin.Minute.ToString();
			strBeginTime[3] = ":";
			strBeginTime[4] = dtDateBegin.Second.ToString();
			// Rebuilds the begin time of day as a TimeSpan, such as 14:30:0, so subtracting it
			// gives midnight of the begin day.
			TimeSpan tsBeginTime = TimeSpan.Parse(String.Concat(strBeginTime));

			string[] strEndTime=new string[5];
			strEndTime[0] = dtDateEnd.Hour.ToString();
			strEndTime[1] = ":";
			strEndTime[2] = dtDateEnd.Minute.ToString();
			strEndTime[3] = ":";
			strEndTime[4] = dtDateEnd.Second.ToString();
			TimeSpan tsEndTime = TimeSpan.Parse(String.Concat(strEndTime));
			TimeSpan tsCompens = TimeSpan.FromSeconds(ReportDefine.ONE_SECOND);
			// Adding one second to the end time of day and subtracting it from the next day gives
			// 23:59:59 of the end day. For 14:30:00, the next day 14:30:00 minus 14:30:01 lands on
			// 23:59:59.
			tsEndTime = tsEndTime.Add(tsCompens);

			dtDateBegin = dtDateBegin.Subtract(tsBeginTime);
			dtDateEnd = dtDateEnd.AddDays(ReportDefine.ONE_DAY);
			dtDateEnd = dtDateEnd.Subtract(tsEndTime);

			// Both bounds are written back as strings for the subclass query and for
			// InitItemsText.
			m_ReportRule.dateBegin = dtDateBegin.ToString(ReportDefine.TIME_FORMAT);
			m_ReportRule.dateEnd = dtDateEnd.ToString(ReportDefine.TIME_FORMAT);

			return true;
		}
		#endregion



		/// <summary>
		/// 关闭报表、释放报表资源及数据
		/// </summary>
		public void Close()
		{
			try
			{
				// Both steps share one try, so an exception from the dataset skips closing the
				// report. Every exception is swallowed.
				m_dataSet.Dispose();
				m_crReport.Close();
			}
			catch(Exception)
			{
			}
		}

		#endregion


		/// <summary>
		///保存规则(报表使用这个类)
		/// </summary>
		public class LocalReportRule
		{
			public string strRuleName;
			public int untObjectType;
			public int untTermType;
			public string dateBegin;
			public string dateEnd;
			public int untTermType2;
			public int untYear;
			public int untMonth;
			public int untWeek;
			public int untGraphType;
			public int untRuleType;
			public ArrayList strBelongObject;
			public ArrayList strDatas;

			/// <summary>
			/// 构造函数
			/// </summary>
			public LocalReportRule()
			{
				//设置报表参数
				dateBegin= ReportRule.dateBegin;
				dateEnd= ReportRule.dateEnd;
				untYear= ReportRule.untYear;
				untWeek= ReportRule.untWeek;
				untTermType2= ReportRule.untTermType2;
				untTermType= ReportRule.untTermType;
				untRuleType= ReportRule.untRuleType;
				// Doubled, so shared values 1 to 4 become 2, 4, 6 and 8. The switches in this
				// class test those doubled values.
				untObjectType = ReportRule.untObjectType*2;
				untMonth = ReportRule.untMonth;
				untGraphType = ReportRule.untGraphType;
				strRuleName = ReportRule.strRuleName;
				strDatas = new ArrayList();
				strBelongObject = new ArrayList();

				// Fresh lists of strings, so CorrectInvalidData and GroupName2IDInStruct never
				// change the shared ReportRule lists.
				for(int i=0;i<ReportRule.strDatas.Count;i++)
				{
					strDatas.Add(ReportRule.strDatas[i].ToString());
				}

				for(int i=0;i<ReportRule.strBelongObject.Count;i++)
				{
					strBelongObject.Add(ReportRule.strBelongObject[i].ToString());
				}
				
			}
		}

		/// <summary>
		/// 报表一些定义的常量
		/// </summary>
		protected class ReportDefine
		{
			//报表对象名
			public static string HEADER				= "txtHeader";
			/// <summary>
			/// These names must match the object names in the report designs. GetTextObject looks
			/// objects up by them.
			/// </summary>
			public static string HEADERDATE				= "txtHeaderDate";
			public static string FOOT				= "txtFoot";
			public static string COMPANY			= "txtCompany";
			public static string TYPE				= "txtType";
			public static string DATERANGE			= "txtDateRange";
			public static string PH_COMPANY			= "txtPHCompany";	
			public static string PH_TYPE			= "txtPHType";
			public static string PH_DATERANGE		= "txtPHDateRange";
			public static string AXIS_X				= "txtAxisX";
			public static string AXIS_Y				= "txtAxisY";			

			/// <summary>
			/// Chart objects are matched by this prefix plus one entry of m_lstGraphType, such as
			/// "GraphCircle".
			/// </summary>
			public static string GRAPHNAME_PREFIX	= "Graph";	

			public static string STICK				= "Stick";
			public static string THREED_STICK		= "3DStick";
			public static string THREAD				= "Thread";
			public static string THREED_THREAD		= "3DThread"; 
			public static string CIRCLE				= "Circle";
			public static string THREED_CIRCLE		= "3DCircle"; 

			public static string DAY				= "Day";
			public static string WEEK				= "Week";
			public static string MONTH				= "Month";

			public static string TITLE				= "株式会社  TORTELIO   印刷情報レポート";
			public static string JP_DAY				= "日";
			public static string JP_WEEK			= "週";
			public static string JP_MONTH			= "月";
			public static string JP_YEAR			= "年";
			
			//常量
			public static int ONE_MONTH				= 1;
			/// <summary>
			/// Used as day, month and second counts in the date arithmetic of ParseDateTime.
			/// </summary>
			public static int ONE_DAY				= 1;
			public static int ONE_SECOND				= 1;		
			public static int CHART_HEIGHT			= 1;
			public static int	CHART_WIDTH			= 1;		

			public static int CHART_TOP				= 0;		
			public static int CHART_LEFT			= 0;		
			public static int SECTION_HEIGHT		= 2;
			/// <summary>
			/// Used to split a month into week blocks in ParseDateTime.
			/// </summary>
			public static int WEEK_DAYS			= 7;
			/// <summary>
			/// The format of dateBegin and dateEnd after ParseDateTime. InitItemsText parses them
			/// back from it.
			/// </summary>
			public static string TIME_FORMAT       = "yyyy/MM/dd H:mm:ss";
			public static string DATE_FORMAT       = "yyyy/MM/dd";
			public static string USER				= "ユーザー";
			public static string GROUP				= "グループ";
			public static string PRINTER			= "プリンタ";
			public static string SUBMANAGER			= "サブマネージャ";			
		}
	}
}
