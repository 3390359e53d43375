/*
 * Builds a Crystal Reports report from a report rule. The constructor snapshots the static
 * ReportRule into a LocalReportRule. CreateReportThread then runs a fixed pipeline: it doubles
 * quotes, turns the term settings into a begin/end time range and resolves group names to group
 * rows. It then fills a DataSet from the SQL that a subclass's GetSQL supplies, lets a subclass
 * adjust that data, binds it to m_crReport, and finally sets the text objects and hides every
 * chart section except the chosen one. A progress callback is called between steps with a falling
 * step count and can cancel the build. m_crReport must be assigned from outside before the build
 * starts.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Collections;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Windows.Forms;
using TORTELIO.PrintBarrier.comm;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier{
	public class ReportManager
	{
		/// <summary>
		/// Names of text and chart objects looked up by name in the report definition, plus display
		/// labels and the step sizes used by the date arithmetic. The fields are static but not
		/// readonly, so any change affects every report.
		/// </summary>
		protected class ReportDefine
		{
			public static string	HEADER			= "txtHeader";	//标题对象名
			public static string	HEADERDATE		= "txtHeaderDate";	//头日期对象名
			public static string	FOOT			= "txtFoot";	//指定条件对象名
			public static string	COMPANY			= "txtCompany";	//集团对象名
			public static string	TYPE			= "txtType";	//类型对象名
			public static string	DATERANGE		= "txtDateRange";//日期范围对象名
			public static string	PH_COMPANY		= "txtPHCompany";	//集团对象名
			public static string	PH_TYPE			= "txtPHType";	//类型对象名
			public static string	PH_DATERANGE	= "txtPHDateRange";//日期范围对象名
			public static string	AXIS_X			= "txtAxisX";	//横坐标对象名
			public static string	AXIS_Y			= "txtAxisY";	//纵坐标对象名
			public static string	AXIS_Z			= "txtAxisZ";	//纵坐标对象名
			public static string	GRAPHNAME_PREFIX= "Graph";		//排版时对象前缀
			public static string	STICK			= "Stick";		//直方图对象名
			public static string	THREED_STICK	= "3DStick";	//立体直方图对象名
			public static string	THREAD			= "Thread";		//曲线图对象名
			public static string	THREED_THREAD	= "3DThread";	//立体曲线图对象名
			public static string	CIRCLE			= "Circle";		//饼型图对象名
			public static string	THREED_CIRCLE	= "3DCircle";	//立体饼型图对象名
			public static string	DAY				= "Day";		//横坐标轴日对象名
			public static string	WEEK			= "Week";		//横坐标轴周对象名
			public static string	MONTH			= "Month";		//横坐标轴月对象名
			public static string	TITLE			= "株式会社  TORTELIO   印刷情報レポート";
			public static string	JP_DAY			= "日";		//日对象名
			public static string	JP_WEEK			= "週";		//周对象名
			public static string	JP_MONTH		= "月";		//月对象名
			public static string	JP_YEAR			= "年";		//年对象名
			/// <summary>
			/// ParseDateTime uses these as units, so changing any of them shifts every computed
			/// begin and end time.
			/// </summary>
			public static int		ONE_MONTH		= 1;
			public static int		ONE_DAY			= 1;
			public static int		ONE_SECOND		= 1;
			public static int		CHART_HEIGHT	= 1;
			public static int		CHART_WIDTH		= 1;
			public static int		CHART_TOP		= 0;
			public static int		CHART_LEFT		= 0;
			public static int		SECTION_HEIGHT	= 2;
			public static int		WEEK_DAYS		= 7;
			/// <summary>
			/// TIME_FORMAT is how ParseDateTime writes the final range back into the rule;
			/// DATE_FORMAT is used only for the displayed range text.
			/// </summary>
			public static string	TIME_FORMAT		= "yyyy/MM/dd H:mm:ss";
			public static string	DATE_FORMAT		="yyyy/MM/dd";
			//使用情报
			public static string	USER			= "ユーザー";					//ユーザー
			public static string	GROUP			= "グループ";					//グループ
			public static string	PRINTER			= "プリンタ";					//プリンタ 
			public static string	SUBMANAGER		= "サブマネージャー";			//サブマネージャー
		 }
		/// <summary>
		/// Per-build copy of the static ReportRule, taken when the manager is constructed. Quote
		/// doubling, date parsing and group resolution change this copy and leave ReportRule as it
		/// was.
		/// </summary>
		public class LocalReportRule
		{
			public string			strRuleName;			//规则名
			public int				untObjectType;			//对象类型
			public int				untTermType;			//时间类型
			public string			dateBegin;				//开始日期
			public string			dateEnd;				//结束日期

			public int				untTermType2;			//时间类型2
			public int				untYear;				//年
			public int				untMonth;				//月
			public int				untWeek;				//日

			public int				untGraphType;			//图型
			public int				untRuleType;			//规则类型
			public ArrayList		strBelongObject;		//所属对象列表
			public ArrayList		strDatas;				//指定条件列表
			public int				untNum;					//项目数
			public LocalReportRule()
			{
				dateBegin	= ReportRule.dateBegin;
				dateEnd		= ReportRule.dateEnd;
				untYear		= ReportRule.untYear;
				untWeek		= ReportRule.untWeek;
				untTermType2= ReportRule.untTermType2;
				untTermType = ReportRule.untTermType;
				untRuleType = ReportRule.untRuleType;
				// The object type is stored doubled, and the switches in InitItemsText,
				// GetBelongObject and GroupName2IDInStruct test the doubled values 2, 4, 6 and 8.
				// For example, ReportRule.untObjectType 3 arrives here as 6, the printer case.
				untObjectType=ReportRule.untObjectType * 2;
				untMonth	= ReportRule.untMonth;
				untGraphType= ReportRule.untGraphType;
				strRuleName = ReportRule.strRuleName;
				strDatas	= new ArrayList();
				strBelongObject=new ArrayList();
				// Each element is copied through ToString, so these lists hold new string lists
				// and later edits do not reach ReportRule's lists.
				for(int i=0;i<ReportRule.strDatas.Count;i++)
				{
					strDatas.Add(ReportRule.strDatas[i].ToString());
				}

				for(int i=0;i<ReportRule.strBelongObject.Count;i++)
				{
					strBelongObject.Add(ReportRule.strBelongObject[i].ToString());
				}
				untNum = ReportRule.untNum;
			}
		}

		//规则
		protected LocalReportRule								m_ReportRule			= null;
		public CrystalDecisions.CrystalReports.Engine.ReportClass	m_crReport				= null;		//报表
		protected ArrayList										m_lstGraphType			= null;		//图片类型表
		protected string										m_strHeader				= null;		//标题文字
		protected string										m_strFoot				= null;		//指定条件项目
		protected string										m_strCompany				= null;		//集团名称
		protected string										m_strType				= null;		//类型
		protected string										m_strDateRange			= null;		//日付範囲
		protected string										m_strViewStruct			= null;		//视图区索引
		protected int											m_nCurPage				= 0;		//当前页码
		protected string										m_strAxisX				= null;		//横坐标
		protected string										m_strAxisY				= null;		//纵坐标
		protected string										m_strAxisZ				= null;		//纵坐标
		protected DataSet										m_dataSet				= null;		//数据源
		private DelegateOnCreateStatusChg						m_createStatusChg		= null;		//进度条
		/// <summary>
		/// Add and remove lock on this instance so handlers attached from different threads are not
		/// lost. The handler gets the number of remaining steps and a success flag, and returns
		/// true to cancel.
		/// </summary>
		public event DelegateOnCreateStatusChg				   m_pfnCreateStatusChg
		{
			add  
			{
				lock(this)
					m_createStatusChg += value;  
			}
			remove
			{
				lock(this)
					m_createStatusChg -= value;  
			}
		}  
	
		/// <summary>
		/// ReportRule must already be filled, because the snapshot is taken here. The graph list
		/// order matters: GetShowGraphName indexes it with untGraphType - 1, so type 1 picks
		/// "Stick" and type 6 picks "3DCircle".
		/// </summary>
		public ReportManager()
		{
			//初始化规则
			m_ReportRule = new LocalReportRule();
			m_lstGraphType = new ArrayList();
			m_lstGraphType.Add(ReportDefine.STICK);
			m_lstGraphType.Add(ReportDefine.THREED_STICK);
			m_lstGraphType.Add(ReportDefine.THREAD);
			m_lstGraphType.Add(ReportDefine.THREED_THREAD);
			m_lstGraphType.Add(ReportDefine.CIRCLE);
			m_lstGraphType.Add(ReportDefine.THREED_CIRCLE);
		}

		/// <summary>
		/// The steps run in a fixed order, and each check passes a smaller count (6, 4, 3, 2, 1,
		/// 0). If the handler returns true, the method returns at once and leaves the report partly
		/// built. Any exception, including the bare one thrown below, ends in a single (0, false)
		/// call.
		/// </summary>
		public virtual void CreateReportThread()
		{
			try
			{
				//修正错误数据。比如，如果数据中包含单引号，则构造SQL时，会//
				//发生错误异常。                                              //
				//*************************************************************//
				CorrectInvalidData();

				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) 
					if (m_createStatusChg(6, true) == true)
						return;

				//解析日期,转换集团名称
				if (!ParseDateTime() || !GroupName2IDInStruct())
				{
					throw new Exception();
				}

				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) if (m_createStatusChg(4, true) == true)
					return;

				//取得数据
				string strSql		= GetSQL();
				//延长超时时间
				CAccessDB.Timeout = 600;
				// m_strViewStruct is passed unchanged; no code in this class assigns it.
				m_dataSet	= CAccessDB.Fill(strSql, m_strViewStruct);
				//将超时时间重置为30秒
				CAccessDB.Timeout = 30;

				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) if (m_createStatusChg(3, true) == true)
					return;
				//改变数据源
				OnChangeDataSet(ref m_dataSet);

				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) if (m_createStatusChg(2, true) == true)
					return;

				//设置数据源
				m_crReport.SetDataSource(m_dataSet);

				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) if (m_createStatusChg(1, true) == true)
					return;
				
				//重排版
				ReLayOut();
	
				//（中断检测）如果用户取消报表生成，则执行退出操作           //
				//*************************************************************//
				if (m_createStatusChg != null) if (m_createStatusChg(0, true) == true)
					return;

				//发送消息
				Application.DoEvents();
			}
			catch
			{
				//生成报表出错
				if (m_createStatusChg != null) if (m_createStatusChg(0, false) == true)
					return;
			}
		}

		/// <summary>
		/// Runs the same query as CreateReportThread, but with whatever timeout is current and
		/// without progress reporting.
		/// </summary>
		private DataSet GetDataSet()
		{
			string strSql = GetSQL();
			
			return CAccessDB.Fill(strSql, m_strViewStruct);
		}

		//修正错误数据。比如，如果数据中包含单引号，则构造SQL时，会//
		//发生错误异常。                                              //
		//*************************************************************//
		private void CorrectInvalidData()
		{
			int i = 0;

			for(i=0;i<m_ReportRule.strBelongObject.Count;i++)
			{
				m_ReportRule.strBelongObject[i] = m_ReportRule.strBelongObject[i].ToString().Replace("'", "''");
			}

			for(i=0;i<m_ReportRule.strDatas.Count;i++)
			{
				m_ReportRule.strDatas[i] = m_ReportRule.strDatas[i].ToString().Replace("'", "''");
			}
		}


		//显示报表
		public void ShowReport(ref CrystalReportViewer viewer)
		{
			if (m_crReport != null) viewer.ReportSource = m_crReport;
		}

		//GetSQL
		protected virtual string GetSQL()
		{
			return null;
		}

		//虚函数获得应该显示的统计图名称
		protected virtual string GetShowGraphName()
		{
			string str = null;

			if (m_ReportRule.untGraphType >=1)		//非柱状图
			{
				str += "Graph";
				str += m_lstGraphType[m_ReportRule.untGraphType - 1];
			}
	
			return str;
		}

		//初始化对象文字
		protected virtual void InitItemsText()
		{
			string strTitle = CAccessReg.CReadRegCorporationName();
			m_strHeader = strTitle;

			//取得所属和指定条件
			m_strCompany = GetBelongObject();
	
			//指定条件
			int i;
			switch(m_ReportRule.untObjectType)
			{
				case 8:		//使用情报
					for(i=0;i<m_ReportRule.strDatas.Count;i++)
					{
						m_strFoot += m_ReportRule.strDatas[i];
						if(i<m_ReportRule.strDatas.Count-1) m_strFoot += ",";
					}
					break;
				case 2:		//ユーザー
					for(i=0;i<m_ReportRule.strDatas.Count;i++)
					{
						//父
						m_strFoot += GroupID2Name(int.Parse(m_ReportRule.strDatas[i].ToString()));
						if(i<m_ReportRule.strDatas.Count-1) 
						{
							m_strFoot += ",";
						}
					}
					break;
				case 6:		//プリンタ
					for(i=0;i<m_ReportRule.strDatas.Count;i++)
					{
						m_strFoot += m_ReportRule.strDatas[i];
						if(i<m_ReportRule.strDatas.Count-1) m_strFoot += ",";
					}
					break;
				case 4:    //サブマネージャー
					for(i=0;i<m_ReportRule.strDatas.Count;i++)
					{
						m_strFoot += m_ReportRule.strDatas[i];
						if(i<m_ReportRule.strDatas.Count-1) m_strFoot += ",";
					}
					break;
			}

			//日付范围
			try
			{
				DateTime dtBegin	= DateTime.Parse(m_ReportRule.dateBegin);
				DateTime dtEnd	= DateTime.Parse(m_ReportRule.dateEnd);
				m_strDateRange	= string.Format("({0}～{1})",dtBegin.ToString(ReportDefine.DATE_FORMAT),dtEnd.ToString(ReportDefine.DATE_FORMAT));
			}
			catch
			{
			}
		}

		//改变数据源
		protected virtual void OnChangeDataSet(ref DataSet dataSet)
		{
		}

		//重排报表
		protected virtual void ReLayOut()
		{
			//设置各文字对象
			SetReportText();

			//显示哪一幅图
			ReLayOutGraph();
		}

		//设置文字对象
		protected virtual void SetReportText()
		{
			//初始化各对象的文字
			InitItemsText();

			//标题对象
			TextObject obj = GetTextObject(ReportDefine.HEADER);
			if (obj!= null && m_strHeader != null)
			{
				obj.Text = m_strHeader;
				obj = null;
			}
			//日付対象
			obj = GetTextObject(ReportDefine.HEADERDATE);
			if (obj!= null && m_strHeader != null)
			{
				obj.Text = DateTime.Today.ToString("yyyy年MM月dd日");
				obj = null;
			}
				//指定条件
			obj = GetTextObject(ReportDefine.FOOT);
			if (obj!= null && m_strFoot != null)
			{
				obj.Text = m_strFoot;
				obj = null;
			}
			//集团
			obj	= GetTextObject(ReportDefine.COMPANY);
			if (obj!= null && m_strCompany != null)
			{
				obj.Text = m_strCompany;
				obj = null;
			}
				//类型对象
			obj	= GetTextObject(ReportDefine.TYPE);
			if (obj!= null && m_strType != null)
			{
				obj.Text = m_strType;
				obj = null;
			}
				//日付范围
			obj	= GetTextObject(ReportDefine.DATERANGE);
			if (obj!= null && m_strDateRange != null)
			{
				obj.Text = m_strDateRange;
				obj = null;
			}

			//集团
			obj	= GetTextObject(ReportDefine.PH_COMPANY);
			if (obj!= null && m_strCompany != null)
			{
				obj.Text = m_strCompany;
				obj = null;
			}
				//类型对象
			obj	= GetTextObject(ReportDefine.PH_TYPE);
			if (obj!= null && m_strType != null)
			{
				obj.Text = m_strType;
				obj = null;
			}
				//日付范围
			obj	= GetTextObject(ReportDefine.PH_DATERANGE);
			if (obj!= null && m_strDateRange != null)
			{
				obj.Text = m_strDateRange;
				obj = null;
			}

			


			//横坐标对象
			obj	= GetTextObject(ReportDefine.AXIS_X);
			if (obj!= null && m_strAxisX != null)
			{
				obj.Text = m_strAxisX;
				obj = null;
			}

			//纵坐标对象
			obj	= GetTextObject(ReportDefine.AXIS_Y);
			if (obj!= null && m_strAxisY != null)
			{
				obj.Text = m_strAxisY;
				obj = null;
			}
			//立体图时纵坐标对象
			if( ReportRule.untRuleType == 8)//使用情报
			{
				obj = GetTextObject(ReportDefine.AXIS_Z);
				if (obj != null && m_strAxisZ != null)
				{
					obj.Text = m_strAxisZ;
					obj = null;
				}
			}

		}

		//根据统计图选择显示隐藏的图
		private void ReLayOutGraph()
		{
			string strShowName = GetShowGraphName();
			if(strShowName==null)
			{

			}
			else
			{
				//检查section中的所有ChartObject是否有显示的，如果没有显示，隐藏整个section。
				for(int i=0;i<m_crReport.ReportDefinition.Sections.Count;++i)
				{
					Section section=m_crReport.ReportDefinition.Sections[i];

					for(int j=0;j<section.ReportObjects.Count;++j)
					{
						if(section.ReportObjects[j].Kind == ReportObjectKind.ChartObject
							&& section.ReportObjects[j].Name != strShowName)
						{
							section.SectionFormat.EnableSuppress = true;
							break;
						}
					}
				}
			}
		}

		//辅助方法获得文字对象
		private TextObject GetTextObject(string reportObjectName)
		{
			for( int i=0; i<m_crReport.ReportDefinition.ReportObjects.Count; i++ )
			{
				ReportObject obj = null;
				obj = m_crReport.ReportDefinition.ReportObjects[i];

				if( obj.Name == reportObjectName )
					return (TextObject)obj;
			}
			return null;
		}

		//辅助方法获得统计图对象
		private ChartObject GetChartObject(string reportObjectName)
		{
			ChartObject old = m_crReport.ReportDefinition.ReportObjects[reportObjectName] as ChartObject;
			
			if (old != null)
			{
				return old;
			}
			return null;
		}

		//辅助方法获得THEN条件项目名称
		public string GroupID2Name(int nGroupID)
		{
			string		strSQL	= "SELECT GroupName FROM T_Group WHERE id = " + nGroupID.ToString();
			string strName		= null;
			OdbcDataReader reader	= null;
			try
			{
				reader	= CAccessDB.QueryTable(strSQL);
				if (reader.Read())
				{
					strName	= reader.GetString(0);
				}
			}
			catch(Exception e)
			{
				string stemp = e.Message;
				string strErr =	Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + stemp ;
				MessageBox.Show((IWin32Window)FrmReportCrtProcess.staticForm,strErr,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				if (reader != null) reader.Close();
			}
			return strName;
		}
		//辅助方法获得THEN条件项目名称
		public string GroupID2Name(string strGroupID)
		{
			int nGroupID;
			if (!int.TryParse(strGroupID, out nGroupID)) return null;
			string		strSQL	= "SELECT GroupName FROM T_Group WHERE id = " + nGroupID.ToString();
			string strName		= null;
			OdbcDataReader reader	= null;
			try
			{
				reader	= CAccessDB.QueryTable(strSQL);
				if (reader.Read())
				{
					strName	= reader.GetString(0);
				}
			}
			catch(Exception e)
			{
				string stemp = e.Message;
				string strErr =	Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + stemp ;
				MessageBox.Show((IWin32Window)FrmReportCrtProcess.staticForm,strErr,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			finally
			{
				if (reader != null) reader.Close();
			}
			return strName;
		}

		//获得所属
		protected string GetBelongObject()
		{
			string strBelongObj=null;
			//确定所属
			switch(m_ReportRule.untObjectType)
			{
				case 2:		//ユーザー
				case 8:		//使用情报
					int nID = int.Parse(m_ReportRule.strBelongObject[0].ToString());
					strBelongObj = GroupID2Name(nID);
					break;
				case 6:		//プリンタ
					strBelongObj = ReportDefine.PRINTER;
					break;
				case 4:
					strBelongObj = ReportDefine.SUBMANAGER;
					break;
			}
			return strBelongObj;
		}

		//将用户挂接到组的语句从文件名改为组ID
		private bool GroupName2IDInStruct()
		{
			if(m_ReportRule.untObjectType == 2 && m_ReportRule.untRuleType != 6 && m_ReportRule.untRuleType != 7)
			{
				int nParentID;
				if (!int.TryParse(m_ReportRule.strBelongObject[0].ToString(), out nParentID)) return false;
				// SQL
				string strSQL	= null;
				// 初始化SQL
				strSQL			= "SELECT * FROM T_Group WHERE Parent =";
				strSQL			+= nParentID.ToString();
			
				OdbcDataReader reader = null;

				try
				{
					reader	= CAccessDB.QueryTableReport(strSQL,FrmReportCrtProcess.staticForm);

					if (!reader.HasRows) return true;
				}
				catch(Exception e)
				{
					string stemp = e.Message;
					string strErr =	Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + stemp ;
					MessageBox.Show((IWin32Window)FrmReportCrtProcess.staticForm,strErr,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
					return false;
				}
				finally{
					if (reader != null) reader.Close();
				}
				

				if(m_ReportRule.strDatas.Count > 0)
				{	
					strSQL	= "SELECT * FROM T_Group WHERE Parent =";
					strSQL	+= nParentID.ToString();
					// The conditions are joined with OR. With parent 5 and names A and B, the text
					// becomes "...Parent =5 AND ((GroupName ='A') OR (GroupName ='B'))".
					strSQL	+= " AND (";
					for(int i = 0;i<m_ReportRule.strDatas.Count;i++)
					{
						strSQL += "(GroupName ='" ;
						strSQL += m_ReportRule.strDatas[i].ToString() ;
						
						if(i<m_ReportRule.strDatas.Count-1)
							strSQL += "') OR ";
						else
							strSQL += "'))";
					}

					// The list is cleared before the query and refilled with column 0 of each
					// matching row. If the query fails, the list stays empty and the method
					// returns false.
					m_ReportRule.strDatas.Clear();
					try
					{
						reader	= CAccessDB.QueryTableReport(strSQL,FrmReportCrtProcess.staticForm);

						while (reader.Read())
						{
							string strtemp = reader.GetString(0);
							m_ReportRule.strDatas.Add(strtemp);
						}
					}
					catch(Exception e1)
					{
						string stemp = e1.Message;
						string strErr =	Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + stemp ;
						MessageBox.Show((IWin32Window)FrmReportCrtProcess.staticForm,strErr,Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
						return false;
					}
					finally
					{
						if (reader != null) reader.Close();
					}
				}
				else
					return false;
			}
			return true;
		}

		//准备条件
		private bool ParseDateTime()
		{
			//根据时间类型设置开始和结束时间
			DateTime dtBegin	= DateTime.Now;
			DateTime dtEnd	    = DateTime.Now;
			DayOfWeek day       = DayOfWeek.Saturday;
			TimeSpan ZeroTime	= TimeSpan.Zero;
			TimeSpan ts1		= TimeSpan.Zero;
			if(m_ReportRule.untRuleType !=6 
				&& m_ReportRule.untRuleType !=7)
			{
				
				switch (m_ReportRule.untTermType) 
				{
					case 1:	//过去1小时(从选择时间为禁止状态)
						break;
					// DayOfWeek counts from Sunday = 0. On a Wednesday (3), the begin moves back 3
					// days to Sunday and the end is the Saturday 6 days later.
					case 2:	//今週
						dtBegin		= System.DateTime.Now;
						day			= dtBegin.DayOfWeek;
						ZeroTime	= TimeSpan.FromDays((int)day); //以周日为第一天
						dtBegin		= dtBegin.Subtract(ZeroTime);
						dtEnd		= dtBegin.AddDays(6);  //以周六为最后一天
						break;
					// On day 15 of a month, 14 days are subtracted to reach the 1st. One month is
					// then added and one day taken away, which gives the last day of this month.
					case 3:	//今月
						dtBegin	= System.DateTime.Now;
						ts1		= TimeSpan.FromDays(dtBegin.Day-ReportDefine.ONE_DAY);
						dtBegin = dtBegin.Subtract(ts1);
						dtEnd	= dtBegin.AddMonths(ReportDefine.ONE_MONTH);
						TimeSpan ts2 = TimeSpan.FromDays(ReportDefine.ONE_DAY);
						dtEnd =dtEnd.Subtract(ts2);
						break;
					// On a Wednesday (3), subtracting 4 days gives the previous Saturday as the
					// end. Subtracting 6 more days gives the Sunday that starts that week.
					case 4:	//先週
						dtBegin	= System.DateTime.Now;
						day		= dtBegin.DayOfWeek;
						ZeroTime= TimeSpan.FromDays(((int)day + ReportDefine.ONE_DAY)); //先周末的结束时间
						dtEnd	= dtBegin.Subtract(ZeroTime);
						ZeroTime= TimeSpan.FromDays(6); //将上周末提前到周六
						dtBegin	= dtEnd.Subtract(ZeroTime);
						break;
					// On day 15, subtracting 15 days lands on the last day of the previous month.
					// If that month has 30 days, subtracting 29 more reaches its 1st.
					case 5: //先月
						dtBegin	= System.DateTime.Now;
						ZeroTime= TimeSpan.FromDays(dtBegin.Day);//上月末
						dtEnd	= dtBegin.Subtract(ZeroTime);
						ZeroTime= TimeSpan.FromDays((dtEnd.Day-ReportDefine.ONE_DAY)); //上月初
						dtBegin	= dtEnd.Subtract(ZeroTime);
						break;
					// Explicit dates are used here. A missing date fails the method; an
					// unparseable one throws to the caller's catch.
					default:
						if(m_ReportRule.dateBegin==null || m_ReportRule.dateEnd== null) return false;
						dtBegin = DateTime.Parse(m_ReportRule.dateBegin);
						dtEnd	= DateTime.Parse(m_ReportRule.dateEnd);
						break;
				}
			}
			else	//如果期间规则为曜日，则从哪一年开始，
			{
				int numTemp;
				switch (m_ReportRule.untTermType2)
				{
					case 1:											//第几曜日
						dtBegin	= DateTime.Parse(string.Format("{0}/{1}/01",m_ReportRule.untYear,m_ReportRule.untMonth));
						dtEnd	= dtBegin.AddMonths(ReportDefine.ONE_MONTH).AddDays(ReportDefine.ONE_DAY * -1);//月末日期
						// numTemp is the month length modulo 7: 3 for a 31-day month, 2 for 30
						// days, 0 for 28. Week 1 is the first numTemp days, and week N (2 to 5)
						// starts at day numTemp + 7*(N-2) + 1. With 31 days, week 2 runs from the
						// 4th to the 10th.
						numTemp = dtEnd.Day % ReportDefine.WEEK_DAYS;									//求得不足1周的天数
						//先確定結束日期
						if(m_ReportRule.untWeek == 1)													//选择1曜日则结束日期为当月最后一个星期
						{
							// Week values 2 to 5 select a seven-day span. Values of 6 or more make
							// the method fail.
							dtEnd	= dtBegin.AddDays(numTemp - ReportDefine.ONE_DAY);					//当月最后1周
						}
						else if(m_ReportRule.untWeek <6)
						{
							dtBegin	= dtBegin.AddDays(numTemp + ReportDefine.WEEK_DAYS * (m_ReportRule.untWeek - 2));//选定周的第一天
							dtEnd	= dtBegin.AddDays(6);										//选定周的最后一天
						}
						else
							return false;
					
						break;
					// The whole chosen month, from the 1st to the last day.
					case 2:											//当月指定曜日
						dtBegin	= DateTime.Parse(string.Format("{0}/{1}/01",m_ReportRule.untYear,m_ReportRule.untMonth));
						dtEnd	= dtBegin.AddMonths(ReportDefine.ONE_MONTH).AddDays(ReportDefine.ONE_DAY * -1);//月末日
						break;
					// Adding 12 months and taking away one day gives the last day of the chosen
					// year.
					case 3:											//指定年間
						dtBegin	= DateTime.Parse(string.Format("{0}/01/01",m_ReportRule.untYear));
						dtEnd	= dtBegin.AddMonths(ReportDefine.ONE_MONTH * 12).AddDays(ReportDefine.ONE_DAY * -1);//年末日付
						break;
					// Any other value keeps the stored dateBegin and dateEnd exactly as they are,
					// without normalization.
					default:
						return true;
				}			
			}
	
			// These spans drop the sub-second part. The begin is therefore left a few milliseconds
			// past midnight, but TIME_FORMAT does not print that part.
			TimeSpan ts_begin = TimeSpan.Parse(dtBegin.Hour.ToString()+":"+dtBegin.Minute.ToString()+":"+dtBegin.Second.ToString());
			TimeSpan ts_end   = TimeSpan.Parse(dtEnd.Hour.ToString()+":"+dtEnd.Minute.ToString()+":"+dtEnd.Second.ToString());
			TimeSpan ts3      = TimeSpan.FromSeconds(ReportDefine.ONE_SECOND);
			
			ts_end				= ts_end.Add(ts3);/*结束时间的当天最后一秒也为结束日期－
							  按此规则：本日开始时间为当天0时，
							  结束时间的本日最后时间为23：59：59*/
			dtBegin				= dtBegin.Subtract(ts_begin);
			// If the end is at 14:30:00, adding a day gives 14:30:00 on the next day. Subtracting
			// 14:30:01 then leaves 23:59:59 on the original end day.
			dtEnd				= dtEnd.AddDays(ReportDefine.ONE_DAY);
			dtEnd				= dtEnd.Subtract(ts_end);
			
			// The range is written back as text, and InitItemsText parses it again for display.
			m_ReportRule.dateBegin	= dtBegin.ToString(ReportDefine.TIME_FORMAT);
			m_ReportRule.dateEnd	= dtEnd.ToString(ReportDefine.TIME_FORMAT);
			return true;
		}

		/// <summary>
		/// distory the reports and dataset which used to show data in the form
		/// </summary>
		public void Close()
		{
			try
			{
				m_dataSet.Dispose();
				m_crReport.Close();
			}
			catch(Exception e)
			{
				if(e.GetType() != typeof(NullReferenceException))
				{

				}
			}
		}
	}
}
