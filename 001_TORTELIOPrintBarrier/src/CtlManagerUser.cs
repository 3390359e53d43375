/*
 * A WinForms user control that pairs a group tree with a read-only grid listing the selected
 * group's child groups and member accounts, with printed-page totals, limits, forbidden keywords
 * and header/stamp marks. Choosing a tree node rebuilds the DataTable dt from the database through
 * CAccessDB. Choosing a node or a grid row raises AfterNodeSelect carrying a NodeTotalPages total.
 * Context menus open settings dialogs or send a reset packet over ComSocket to a submanager, and a
 * valid zero reply zeroes the matching T_Account counters. Handlers share nodSelect, sReportID,
 * nSelectRow, bFocusOnTree and blSubError, and dt has no columns until timLoad_Tick has run once.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Hosted by FrmMain: several handlers cast FindForm() to FrmMain, so placing the control on
	/// any other form makes that cast throw.
	/// </summary>
	public class CtlManagerUser : System.Windows.Forms.UserControl
	{
		//In file
		const int nAccountNameIndex = 0;
		/// <summary>
		/// Positions of the columns that timLoad_Tick adds to dt. Columns 0 to 11 are given visible
		/// styles, 12 and 13 hold the row's ReportID and GroupID, and 14 and 15 hold the numeric
		/// parts of the account limit.
		/// </summary>
		const int nUserNameIndex = 1;
		const int nGroupNameIndex = 2;
		const int nPrintpagesIndex =3;
		const int nPrintLimitIndex = 4;
		const int nGroupPrintLimitIndex = 5;
		const int nPerPageLimitIndex = 6;
		const int nForbiddenIndex = 7;
		const int nHeadIndex = 8;
		const int nStampIndex =9;
		/// <summary>
		/// Equals nReportIDIndex. The style loop in timLoad_Tick stops before 12, so ReportID and
		/// GroupID never get a column style.
		/// </summary>
		const int nVisiableColumn = 12;
		/// <summary>
		/// Mono and Color hold the two halves of a "mono/color" account limit as numbers, so
		/// DoGridSort can order column 4 numerically rather than as text.
		/// </summary>
		const int nMonoIndex = 14;
		const int nColorIndex = 15;
		const int nDomainIndex = 10;
		const int nSubmanagerIndex = 11;
		const int nReportIDIndex = 12;
		const int nGroupIDIndex = 13;
		/// <summary>
		/// Tracks whether a header sort is active, on which column and in which direction.
		/// grdUser_Paint and DrawSortPic read it to draw the arrow.
		/// </summary>
		private TORTELIO.PrintBarrier.GridStyle.SortStyle sortStyle = new TORTELIO.PrintBarrier.GridStyle.SortStyle();
		/// <summary>
		/// Both reset loops set this to true before calling ClearZero, which makes ClearZero update
		/// the database but leave the grid cell alone.
		/// </summary>
		private bool	bClearZero = false;
		/// <summary>
		/// Assigned in the constructor, so it refers to the most recently constructed instance.
		/// </summary>
		public static CtlManagerUser sticManagerUser;

		#region Variable Define

		public CGroupTree cGroupTree;
		/// <summary>
		/// The tree node last selected or right-clicked. When cGroupTree_AfterSelectEventHandler is
		/// called with a sender other than a TreeView, it reloads the grid from this node.
		/// </summary>
		public TreeNode SelNode;	// [CtlGroupInfo.cs]-Set
		public event EventHandler AfterNodeSelect;
		
		/// <summary>
		/// Bound to grdUser as its DataSource. Its rows are cleared and refilled on each full tree
		/// selection, and grid row indexes address dt.DefaultView.
		/// </summary>
		private DataTable	dt;
		/// <summary>
		/// Each send method sets this to true and clears it only on a valid reply whose nReturn is
		/// 0. Callers check it right after the send to decide whether to zero the counters in
		/// T_Account.
		/// </summary>
		private bool blSubError = false;
		/// <summary>
		/// Makes the "user info set" status-bar text appear only on the first completed selection.
		/// </summary>
		private bool bInit = false;
		/// <summary>
		/// Set to true by tree selection and to false once a grid row is chosen.
		/// mnuPopTreeSet_Click uses it to choose between the tree node's ReportID and sReportID.
		/// </summary>
		private bool bFocusOnTree = true;
		/// <summary>
		/// A right-click on the tree clears this. The AfterSelect that follows then reloads the
		/// grid even though the node ID has not changed.
		/// </summary>
		private bool bTreeLeftButton = true;

		public System.Windows.Forms.DataGrid grdUser;
		private System.Windows.Forms.ContextMenu mnuPop;
		private System.Windows.Forms.MenuItem mnuPopTreeSet;
		private System.Windows.Forms.MenuItem mnuPopTreeReset;
		private System.Windows.Forms.MenuItem mnuPopTreeSearch;
		private System.Windows.Forms.MenuItem mnuPopProperty;
		/// <summary>
		/// Tag of the current tree node. Its ID, ReportID, AD, SubManager and GroupID_Limit drive
		/// the tree menus, the reset and the grid queries.
		/// </summary>
		private STRUCT_GROUP_TREE nodSelect;
		private System.Windows.Forms.Splitter splMid;
		private System.Windows.Forms.ContextMenu mnuGrid;
		private System.Windows.Forms.MenuItem mnuPopGridSet;
		private System.Windows.Forms.MenuItem mnuPopGridReset;
		private System.Windows.Forms.MenuItem mnuPopGridProperty;
		/// <summary>
		/// Index into dt.DefaultView of the grid row last hit or made current, -1 until then.
		/// UpdateGridInfo, ClearZero and mnuGrid_Popup write to or read this row.
		/// </summary>
		private int nSelectRow = -1;
		/// <summary>
		/// One-shot timer. Load enables it, and the first tick disables it before building the grid
		/// and tree.
		/// </summary>
		private System.Windows.Forms.Timer timLoad;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// ReportID of the grid row last selected. The grid reset and the group property dialog use
		/// it.
		/// </summary>
		private string sReportID;
		/// <summary>
		/// Submanager IP from the most recent T_Submanager lookup. It is overwritten on every send.
		/// </summary>
		string sIPAddress;
		/// <summary>
		/// Button of the last MouseDown. grdUser_DoubleClick acts only when this was the left
		/// button.
		/// </summary>
		private MouseButtons mouseClick;
		/// <summary>
		/// Set when a MouseDown lands outside any row, so the following double-click opens nothing.
		/// </summary>
		private bool bClickBlank = false;
		#endregion

		#region constructor

		// コンストラクタ
		public CtlManagerUser()
		{
			// この呼び出しは、Windows.Forms フォーム デザイナで必要です。
			InitializeComponent();
			sticManagerUser = this;
		}

		#endregion

		#region Dispose

		// リソースをクリーンアップします。
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cGroupTree = new CGroupTree();
			this.mnuPop = new System.Windows.Forms.ContextMenu();
			this.mnuPopTreeSet = new System.Windows.Forms.MenuItem();
			this.mnuPopTreeReset = new System.Windows.Forms.MenuItem();
			this.mnuPopTreeSearch = new System.Windows.Forms.MenuItem();
			this.mnuPopProperty = new System.Windows.Forms.MenuItem();
			this.grdUser = new System.Windows.Forms.DataGrid();
			this.mnuGrid = new System.Windows.Forms.ContextMenu();
			this.mnuPopGridSet = new System.Windows.Forms.MenuItem();
			this.mnuPopGridReset = new System.Windows.Forms.MenuItem();
			this.mnuPopGridProperty = new System.Windows.Forms.MenuItem();
			this.dt = new System.Data.DataTable();
			this.splMid = new System.Windows.Forms.Splitter();
			this.timLoad = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdUser)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dt)).BeginInit();
			this.SuspendLayout();
			// 
			// cGroupTree
			// 
			this.cGroupTree.ContextMenu = this.mnuPop;
			this.cGroupTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.cGroupTree.Location = new System.Drawing.Point(0, 0);
			this.cGroupTree.Name = "cGroupTree";
			this.cGroupTree.Size = new System.Drawing.Size(160, 352);
			this.cGroupTree.TabIndex = 0;
			this.cGroupTree.AfterRightMouseDownEventHandler += new System.EventHandler(this.cGroupTree_AfterRightMouseDownEventHandler);
			this.cGroupTree.AfterSelectEventHandler += new System.EventHandler(this.cGroupTree_AfterSelectEventHandler);
			this.cGroupTree.Leave += new System.EventHandler(this.cGroupTree_Leave);
			// 
			// mnuPop
			// 
			this.mnuPop.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuPopTreeSet,
																					this.mnuPopTreeReset,
																					this.mnuPopTreeSearch,
																					this.mnuPopProperty});
			this.mnuPop.Popup += new System.EventHandler(this.mnuPop_Popup);
			// 
			// mnuPopTreeSet
			// 
			this.mnuPopTreeSet.Index = 0;
			this.mnuPopTreeSet.Text = "ユーザー設定更新（&S）";
			this.mnuPopTreeSet.Click += new System.EventHandler(this.mnuPopTreeSet_Click);
			// 
			// mnuPopTreeReset
			// 
			this.mnuPopTreeReset.Index = 1;
			this.mnuPopTreeReset.Text = "手動リセット（&R）";
			this.mnuPopTreeReset.Click += new System.EventHandler(this.mnuPopTreeReset_Click);
			// 
			// mnuPopTreeSearch
			// 
			this.mnuPopTreeSearch.Index = 2;
			this.mnuPopTreeSearch.Text = "ユーザー検索（&F）";
			this.mnuPopTreeSearch.Click += new System.EventHandler(this.mnuPopTreeSearch_Click);
			// 
			// mnuPopProperty
			// 
			this.mnuPopProperty.Index = 3;
			this.mnuPopProperty.Text = "プロパティ（&P）";
			this.mnuPopProperty.Click += new System.EventHandler(this.mnuPopProperty_Click);
			// 
			// grdUser
			// 
			this.grdUser.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdUser.CaptionVisible = false;
			this.grdUser.ContextMenu = this.mnuGrid;
			this.grdUser.DataMember = "";
			this.grdUser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdUser.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdUser.Location = new System.Drawing.Point(160, 0);
			this.grdUser.Name = "grdUser";
			this.grdUser.ReadOnly = true;
			this.grdUser.RowHeadersVisible = false;
			this.grdUser.RowHeaderWidth = 0;
			this.grdUser.Size = new System.Drawing.Size(264, 352);
			this.grdUser.TabIndex = 1;
			this.grdUser.Resize += new System.EventHandler(this.grdUser_Resize);
			this.grdUser.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdUser_MouseDown);
			this.grdUser.Click += new System.EventHandler(this.grdUser_Click);
			this.grdUser.DoubleClick += new System.EventHandler(this.grdUser_DoubleClick);
			this.grdUser.CurrentCellChanged += new System.EventHandler(this.grdUser_CurrentCellChanged);
			this.grdUser.Paint += new System.Windows.Forms.PaintEventHandler(this.grdUser_Paint);
			// 
			// mnuGrid
			// 
			this.mnuGrid.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuPopGridReset,
																					this.mnuPopGridProperty});
			this.mnuGrid.Popup += new System.EventHandler(this.mnuGrid_Popup);
			// 
			// mnuPopGridReset
			// 
			this.mnuPopGridReset.Index = 0;
			this.mnuPopGridReset.Text = "手動リセット（&R）";
			this.mnuPopGridReset.Click += new System.EventHandler(this.mnuPopGridReset_Click);
			// 
			// mnuPopGridProperty
			// 
			this.mnuPopGridProperty.Index = 1;
			this.mnuPopGridProperty.Text = "プロパティ（&P）";
			this.mnuPopGridProperty.Click += new System.EventHandler(this.mnuPopGridProperty_Click);
			// 
			// splMid
			// 
			this.splMid.Location = new System.Drawing.Point(160, 0);
			this.splMid.Name = "splMid";
			this.splMid.Size = new System.Drawing.Size(4, 352);
			this.splMid.TabIndex = 2;
			this.splMid.TabStop = false;
			// 
			// timLoad
			// 
			this.timLoad.Interval = 50;
			this.timLoad.Tick += new System.EventHandler(this.timLoad_Tick);
			// 
			// CtlManagerUser
			// 
			this.Controls.Add(this.splMid);
			this.Controls.Add(this.grdUser);
			this.Controls.Add(this.cGroupTree);
			this.Name = "CtlManagerUser";
			this.Size = new System.Drawing.Size(424, 352);
			this.Load += new System.EventHandler(this.CtlManagerUser_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdUser)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dt)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Common Function
		// SQL文字列リテラル用のエスケープ
		private static string SqlText(string value)
		{
			// Doubles single quotes so the value can sit inside a '...' SQL literal. For example,
			// O'Hara becomes O''Hara. A null input returns null, which adds nothing when
			// concatenated.
			if(value == null)
				return null;
			return value.Replace("'","''");
		}

		// ユーザーコントロールロード関数
		private void CtlManagerUser_Load(object sender, System.EventArgs e)
		{
			// Column -1 means no sort yet. The first header click therefore differs from the
			// stored column and always starts ascending, and Paint draws no arrow until a click
			// sets CanSort.
			sortStyle.CanSort = false;
			sortStyle.Column = -1;
			// Keeps the tree node highlighted while focus is on the grid.
			cGroupTree.tvwGroup.HideSelection = false;
			// Grid and tree construction is deferred to the first tick of timLoad, 50 ms after
			// Load.
			timLoad.Enabled = true;
		}

		public void mnuPopTreeSet_Click(object sender, System.EventArgs e)
		{
			// Uses the tree node's ReportID when the tree was last used, and otherwise the
			// ReportID of the last selected grid row.
			string strReportID = null; ;
			if(bFocusOnTree)
			{
				strReportID = nodSelect.ReportID;
			}
			else
			{
				strReportID = sReportID;
			}
			

			// A null ReportID, such as a node whose Tag gave none, ends the handler without
			// opening a dialog.
			if(strReportID == null)
				return;

			FrmSetUserInfo frmSet = new FrmSetUserInfo(strReportID);
			// FrmSetUserInfo decides in its constructor whether it can be shown. When it cannot,
			// the same "no submanager" error used by the reset paths is displayed.
			if(frmSet.bShowFlag)
			{
				frmSet.ShowDialog();
			}
			else
			{
				string strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				string strPromt = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
				MessageBox.Show(this,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				return;
			}
		}

		//--ユーザー管理画面ツリー部分の手動リセットボタンのイベント
		public	void mnuPopTreeReset_Click(object sender, System.EventArgs e)
		{
			// Tree-menu reset for the selected node. It asks for confirmation, may ask whether
			// pages are reduced, then sends one reset per distinct submanager found under the
			// node's ReportID prefix, and finally reports all names in a single message box.
			DialogResult iReply;
			string strCaption;
			string strPromt;
			bool bPagesReduce = true; 

			//--メッセージボックスを表示して確認を求める
			strPromt = Common.GetResourceString("MES_USRMNG_RESET_CONFIRM");
			strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
			iReply = MessageBox.Show(this, strPromt, strCaption, MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk);
			if(iReply==DialogResult.Cancel)
				return;

			// A GroupID_Limit that is non-zero and differs from the node's own ID means another
			// group holds this node's limit. The user's OK or Cancel becomes bPagesReduce, which
			// is sent as nPagesReduce 1 or 0. In every other case it stays true.
			if( nodSelect.GroupID_Limit != 0 && nodSelect.GroupID_Limit != nodSelect.ID )
			{
				IWin32Window owner = null;
				// When a Button raised the call, the box is owned by the button's parent.
				// Otherwise this control owns it, so the handler can also be driven from a button
				// on another surface.
				if(sender.GetType().FullName == "System.Windows.Forms.Button")
				{
					owner = ((Button)sender).Parent;
				}
				else
				{
					owner = this;
				}
				bPagesReduce = (MessageBox.Show(owner, Common.GetResourceString("MES_PB3LUP_USRMNG_REDUCEPAGES"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK);
			}
			string strReportID = nodSelect.ReportID; 	//--報告IDの取得
			if(strReportID == null)
				return;

			// The LIKE prefix selects every live group whose ReportID starts with the node's
			// ReportID. For example, "0102" matches both "0102" and "010203".
			string sql ="select DISTINCT SubManager from T_Group where Flag_Del <> 1 and ReportID LIKE '"
				+ SqlText(strReportID) + "%'";
			DataSet result = CAccessDB.Fill(sql);

			// A null DataSet ends the reset silently, after the confirmation has already been
			// shown.
			if(result==null)		//--収集できない場合リターン
			{
				return;
			}
			else
			{
				//--サブマネージャがあるかないかを判断
				if(result.Tables[0].Rows.Count > 0)
				{
					int SubManagerCount = result.Tables[0].Rows.Count;
					if (SubManagerCount == 0)
					{
						strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
						strPromt = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
						MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
						this.Cursor = Cursors.Arrow;
					}
					else
					{
						this.Cursor = Cursors.WaitCursor;
						int iSuccessCount = 0;
						string strSubNameSuccess = "";
						string strSubNameFailed = "";
						// Rows with an empty SubManager are skipped. iSuccessCount counts the
						// non-empty names attempted, whether or not their send succeeded.
						for(int iIndex = 0;iIndex < SubManagerCount;iIndex++)
						{
							DataRow dr=result.Tables[0].Rows[iIndex];
							string SubName;
							try
							{
								SubName = dr["SubManager"].ToString();
								if(!SubName.Equals(""))
								{
									iSuccessCount++;

									// The return value decides only whether the name is listed as
									// failed. Whether local counters are zeroed is decided by
									// blSubError.
									int nRetValue = SendResetSubInfo(SubName, strReportID, bPagesReduce);
									// After a good reply, the counters of each live group owned by
									// this submanager under the prefix are zeroed, and the grid is
									// rebuilt.
									if(!blSubError)
									{
										//クリアするグループのカウント数を
										string sql1 ="select id from T_Group where Flag_Del <> 1 and SubManager = '"+
											SqlText(SubName) +"'and  ReportID LIKE '"+SqlText(strReportID)+"%'";
										DataSet results1 = CAccessDB.Fill(sql1);
										foreach(DataRow dr1 in results1.Tables[0].Rows)
										{
											string GID=dr1["id"].ToString();
											// Tells ClearZero not to write grid row nSelectRow,
											// because the reload on the next lines replaces the
											// rows anyway.
											bClearZero = true;
											ClearZero(GID);
										}
										// The sender here is a menu item or a button, not a
										// TreeView, so the handler skips its same-node shortcut
										// and reloads from SelNode.
										cGroupTree_AfterSelectEventHandler(sender, e);
									}
									// Every attempted name is added to this list. Names whose send
									// returned -1 are also added to strSubNameFailed, so the
									// message shows both lists.
									strSubNameSuccess += SubName;
									strSubNameSuccess += ",";
									if(nRetValue == -1)
									{
										strSubNameFailed += SubName;
										strSubNameFailed += ",";
									}
								}
							}
							catch
							{
								SubName = "";
							}
						}

						// Reached when every SubManager value returned was empty.
						if(iSuccessCount == 0)
						{
							strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
							strPromt = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
							MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
							this.Cursor = Cursors.Arrow;
						}
						else
						{
							// Removes the trailing comma, so "SubA,SubB," becomes "SubA,SubB".
							strSubNameSuccess = strSubNameSuccess.Substring(0, strSubNameSuccess.Length - 1);
							strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
							strPromt =Common.GetResourceString("IDS_USRMNG_SUBRESET") + "\n" + strSubNameSuccess;
							if(!strSubNameFailed.Equals(""))
							{
								strSubNameFailed = strSubNameFailed.Substring(0,strSubNameFailed.Length - 1);
								// The failed names are passed to the resource lookup as an
								// argument and appended after the success list.
								strPromt += Common.GetResourceString("IDS_USRMNG_SUBFAILED", strSubNameFailed);
								MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
								this.Cursor = Cursors.Arrow;
							}
							else
							{
								MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
								this.Cursor = Cursors.Arrow;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Grid counterpart of the tree reset. It takes the prefix from sReportID and takes
		/// bPagesReduce from the caller. Unlike the tree version it does not reload the grid
		/// itself, because mnuPopGridReset_Click does that afterwards.
		/// </summary>
		private void GridSendResetInfo(bool bPagesReduce)
		{
			string strReportID = sReportID; 
			string sql ="select DISTINCT SubManager from T_Group where Flag_Del <> 1 and ReportID LIKE '"
				+ SqlText(strReportID) + "%'";
			DataSet result = CAccessDB.Fill(sql);

			if( result ==null )
			{
				return;
			}
			else
			{
				//--サブマネージャがあるかないかを判断
				if(result.Tables[0].Rows.Count > 0)
				{
					int iSubManagerNum = result.Tables[0].Rows.Count;
					string mes;
					string str;
					if (iSubManagerNum  == 0)
					{
						mes = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
						str = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
						MessageBox.Show(null,str,mes,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
						this.Cursor = Cursors.Arrow;
					}
					else
					{
						this.Cursor = Cursors.WaitCursor;
						int iSendSuccessCount = 0;
						string strSubNameSuccess = "";
						string strSubNameFailed = "";
						for(int i = 0;i < iSubManagerNum;i++)
						{
							DataRow dr=result.Tables[0].Rows[i];
							string strTemp;
							try
							{
								strTemp = dr["SubManager"].ToString();
								if(!strTemp.Equals(""))
								{
									iSendSuccessCount++;

									int nRetValue = SendResetSubInfo(strTemp,strReportID, bPagesReduce);
									// As in the tree reset, local counters are zeroed only for a
									// submanager whose send cleared blSubError.
									if(!blSubError)
									{
										//クリアするグループのガウント数を
										string sql1 ="select id from T_Group where Flag_Del <> 1 and SubManager = '"+
											SqlText(strTemp) +"'and ReportID LIKE '"+SqlText(strReportID)+"%'" ;
										DataSet results1 = CAccessDB.Fill(sql1);
										foreach(DataRow dr1 in results1.Tables[0].Rows)
										{
											string GID=dr1["id"].ToString();
											bClearZero = true;
											ClearZero(GID);
										}
									}
									strSubNameSuccess += strTemp;
									strSubNameSuccess += ",";
									if(nRetValue == -1)
									{
										strSubNameFailed += strTemp;
										strSubNameFailed += ",";
									}
								}
							}
							catch
							{
								strTemp = "";
							}
						}

						if(iSendSuccessCount == 0)
						{
							mes = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
							str = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
							MessageBox.Show(null,str,mes,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
							this.Cursor = Cursors.Arrow;
						}
						else
						{
							strSubNameSuccess = strSubNameSuccess.Substring(0, strSubNameSuccess.Length - 1);
							mes = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
							str =Common.GetResourceString("IDS_USRMNG_SUBRESET") + "\n" + strSubNameSuccess;
							if(!strSubNameFailed.Equals(""))
							{
								strSubNameFailed = strSubNameFailed.Substring(0,strSubNameFailed.Length - 1);
								str += Common.GetResourceString("IDS_USRMNG_SUBFAILED", strSubNameFailed);
								MessageBox.Show(null,str,mes,MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
								this.Cursor = Cursors.Arrow;
							}
							else
							{
								MessageBox.Show(null,str,mes,MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
								this.Cursor = Cursors.Arrow;
							}
						}
					}
				}
			}
		}
		//--サブマネージャー局側にリセット情報を送信する、Tree使用
		// 「一括リセット」ボタン押下時に発生するイベントて使われ
		private	int SendResetSubInfo(string strSubName, string strReportID, bool bPagesReduce)
		{
			//--[T_Group]からReportIDである管理すべき部署を取り出す
			string sql = "select DISTINCT id,AD from T_Group where ReportID LIKE '"
				+ SqlText(strReportID)+"%'" + " and Flag_Del <> 1"; ;
			// Sends one reset request to the named submanager covering every live group whose
			// ReportID begins with strReportID, then waits for one reply. Returns 0 when the reply
			// is valid and nReturn is 0, otherwise -1. Shows no message itself, so the caller can
			// report all submanagers in one box. blSubError is set here and cleared only by a valid
			// reply whose nReturn is 0.
			DataSet result = CAccessDB.Fill(sql);
			blSubError = true;

			//--コントロールが収集できるかを判断
			if(result==null)
			{
				// The callers decide from blSubError, not from this value, whether to zero the
				// local counters.
				return -1;
			}


			//--情報格納用配列を求め作成
			int iRecordCount,i;
			// One int per returned group ID goes into the packet body, and that count is also sent
			// as nGroupIDSum.
			iRecordCount = result.Tables[0].Rows.Count;
			int[] intRGroup =new int[iRecordCount];
			// The AD value of the first returned row is sent as the single domain for all of the
			// groups in the packet.
			string strDomain = result.Tables[0].Rows[0][1].ToString();

			for(i=0; i< iRecordCount;i++)
			{
				DataRow dr=result.Tables[0].Rows[i];
				// The cast requires the id column to come back as a 32-bit int.
				intRGroup[i]= (int)dr["id"];

			}

			result.Clear();
			int iPacketHead,iPacketTemp;
			iPacketHead = Marshal.SizeOf(typeof(PBC_UPTPRINTED));
			IntPtr tmpHead = Marshal.AllocCoTaskMem(iPacketHead);
			PBC_UPTPRINTED sendHead = (PBC_UPTPRINTED)Marshal.PtrToStructure(tmpHead,typeof(PBC_UPTPRINTED));

			// iUserFlg 1 marks this as a group-wide reset. SendResetUserInfo sends 2 for a single
			// account.
			sendHead.nCmdId = (ushort)ComTeleGraph.PBC_CMDID_UPTPRINTED ; 
			sendHead.iUserFlg = 1 ;			//--1:管理者
			sendHead.nPagesReduce = (uint)(bPagesReduce ? 1 : 0);
			// szAccount is left all zero for a group reset. Only szDomain is filled.
			Array.Clear(sendHead.szAccount ,0, sendHead.szAccount.Length);	//データクリア
			Array.Clear(sendHead.szDomain, 0, sendHead.szDomain.Length);

			// The domain is written with Encoding.Default, the system ANSI code page, starting at
			// byte 0 of szDomain.
			Encoding.Default.GetBytes(strDomain, 0, strDomain.Length, sendHead.szDomain, 0);

			// Total size is the header plus four bytes per group. For three groups that is
			// sizeof(PBC_UPTPRINTED) + 12.
			sendHead.nCmdInfoSize = (UInt32)(Marshal.SizeOf(typeof(PBC_UPTPRINTED))+Marshal.SizeOf(typeof(int))*iRecordCount);	
			sendHead.nVersion = (ushort)ComTeleGraph.PBC_STRUCT_VER;
			sendHead.nGroupIDSum = (uint)iRecordCount;

			Marshal.StructureToPtr(sendHead,tmpHead,true);
			// The buffer is 1000 bytes longer than nCmdInfoSize. Those extra bytes stay zero after
			// the header and body are copied in.
			byte[] sendBuffer = new byte[sendHead.nCmdInfoSize + 1000];
			Marshal.Copy(tmpHead,sendBuffer,0,iPacketHead);
			Marshal.FreeCoTaskMem(tmpHead);

			//--グループ管本体の格納
			iPacketTemp = iRecordCount *Marshal.SizeOf(typeof(int));
			IntPtr tmpBody = Marshal.AllocCoTaskMem(iPacketTemp);
			Marshal.Copy(intRGroup,0,tmpBody,iRecordCount);
			Marshal.Copy(tmpBody,sendBuffer,iPacketHead,iPacketTemp);
			Marshal.FreeCoTaskMem(tmpBody);

			// Both the TCP port and the receive timeout come from the registry through CAccessReg.
			long port = CAccessReg.CReadRegTcpPort();			//--ポート番号をレジストリから読む
			ComSocket clientSocket = new ComSocket();

			//--ソケットインターフェースの作成
			clientSocket.bPopMsg = false;
			clientSocket.owner = null;
			clientSocket.Create();

			//--サブマネージャーに接続した場合
			sql = "select  IP from T_Submanager where  Name='";
			sql = sql + SqlText(strSubName) + "'";
			result = CAccessDB.Fill(sql);
			if(result == null)
				return -1;
											
			// A missing T_Submanager row for the name closes the socket and reports failure
			// without connecting.
			if(result.Tables[0].Rows.Count!=0)
			{
				sIPAddress = result.Tables[0].Rows[0]["IP"].ToString();						//--IPアドレスの取得
			}
			else
			{
				sIPAddress = "";
				clientSocket.close();
				return -1;
			}

			result.Clear();

			int iRetConnect = clientSocket.Connect(sIPAddress,(int)port);
			// Connect is treated as successful only when it returns 0. Send and recv are treated
			// as successful when they return a positive value.
			if(iRetConnect != 0)
			{
				clientSocket.close();
				return -1;
			}
			else
			{
				iRetConnect = clientSocket.Send(sendBuffer);
				if(iRetConnect <= 0)
				{
					clientSocket.close();
					return -1;
				}
				else
				{
					//--受信動作
					//パケット全体の長さ
					int iRecvBufferSize = Marshal.SizeOf(typeof(PBC_RETURNINFO));
					byte[] RecvBuf = new byte[iRecvBufferSize];
					int iTimeOut = (int)CAccessReg.CReadRegTcpTimeOut();

					iRetConnect = clientSocket.recv(RecvBuf,iTimeOut);
					if(iRetConnect <= 0)
					{
						clientSocket.close();
						return -1;
					}
					else
					{
						clientSocket.close();
						if(iRetConnect > 0)
						{
							IntPtr recvIntPtr = Marshal.AllocCoTaskMem(iRecvBufferSize);
							Marshal.Copy(RecvBuf,0,recvIntPtr,iRecvBufferSize);
							PBC_RETURNINFO recvPacket= (PBC_RETURNINFO)Marshal.PtrToStructure(recvIntPtr,typeof(PBC_RETURNINFO));
							Marshal.FreeCoTaskMem(recvIntPtr);
							// A reply counts only if its command ID is either the UPTPRINTED reply
							// or the error-info reply, and its size and version match. Once those
							// checks pass, nReturn decides the outcome, so an error-info reply
							// carrying 0 still succeeds.
							if((recvPacket.nCmdId != ComTeleGraph.PBC_RCMDID_UPTPRINTED && recvPacket.nCmdId != ComTeleGraph.PBC_RCMDID_RERRINFO)
								|| recvPacket.nCmdInfoSize != iRecvBufferSize
								|| recvPacket.nVersion != ComTeleGraph.PBC_STRUCT_VER )
							{
								return -1;
							}
							else if (recvPacket.nReturn == 0)
							{
								blSubError = false;
								return 0;
							}
							else
							{
								return -1;
							}
						}
						else
							return -1;
					}
				}
			}
		}

		// ユーザー管理画面ツリー部分のユーザー検索ボタンのイベント
		public void mnuPopTreeSearch_Click(object sender, System.EventArgs e)
		{
			// Does nothing until a node with a ReportID has been selected. Otherwise it opens
			// FrmSearch for that node's ID as a topmost, screen-centred dialog.
			if(nodSelect.ReportID == null)
				return;

			FrmSearch frmSearch = new FrmSearch(nodSelect.ID);
			frmSearch.TopMost = true;
			frmSearch.StartPosition = FormStartPosition.CenterScreen;
			frmSearch.ShowDialog();
		}

		// ユーザー管理画面ツリー部分のユーザープロパティボタンのイベント
		private void mnuPopProperty_Click(object sender, System.EventArgs e)
		{
			// Opens FrmLimitSet for the tree node with no account and a final flag of true. The
			// grid paths pass false.
			if(nodSelect.ReportID == null)
				return;
			
			//　右クリック処理
			FrmLimitSet	frmSheet = new FrmLimitSet(nodSelect.ID, null, nodSelect.AD, nodSelect.ReportID, true);
			frmSheet.ShowDialog();
		}

		#endregion

		//　マウスのイベント
		private void cGroupTree_AfterRightMouseDownEventHandler(object sender, System.EventArgs e)
		{
			// Clearing this makes the AfterSelect that SelectNode may raise for the same node
			// perform a full reload instead of only refreshing totals.
			bTreeLeftButton = false;
			TreeViewEventArgs ea = (TreeViewEventArgs)e;
			nodSelect = (STRUCT_GROUP_TREE)ea.Node.Tag;
			bFocusOnTree = true;
			// The right-clicked node is also made the selected node, so the menu acts on what the
			// user sees highlighted.
			cGroupTree.SelectNode(nodSelect.ID);
			FrmMain	frmMain = (FrmMain)this.FindForm();

			mnuPopTreeSet.Enabled = true;
			mnuPopTreeReset.Enabled = true;
			// Any interaction with the tree or the grid enables FrmMain's user-update task
			// control.
			frmMain.tskUserUpdate.Enabled = true;
			SelNode = ea.Node;
		}
		private void grdUser_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Stored for grdUser_DoubleClick, which fires after this handler and has no button
			// information of its own.
			mouseClick = e.Button;

			FrmMain frmMain = (FrmMain)this.FindForm();
			frmMain.tskUserUpdate.Enabled = true;
			DataGrid.HitTestInfo hitTest = grdUser.HitTest(e.X,e.Y);
			// A left click on a header flips the direction. A header different from the last one
			// resets to ascending. Clicking column 4 twice therefore gives ASC and then DESC.
			if(DataGrid.HitTestType.ColumnHeader == hitTest.Type && MouseButtons.Left == e.Button)
			{
				sortStyle.CanSort = true;
				sortStyle.AscOrDesc = !sortStyle.AscOrDesc;
				if(sortStyle.Column != hitTest.Column)	//前回ソートしたフィールドと違うフィールドのソート
				{
					sortStyle.AscOrDesc = true;
				}
				sortStyle.Column = hitTest.Column;
				DoGridSort();
			}
			// A hit outside any row hides the grid menu items and sets bClickBlank, so a
			// double-click there opens nothing.
			if(hitTest.Row < 0)
			{
				mnuPopGridSet.Visible = false;
				mnuPopGridReset.Visible = false;
				mnuPopGridProperty.Visible = false;
				bClickBlank = true;
			}
			else
			{
				int nRow = hitTest.Row;
				nSelectRow = nRow;
			
				// The GroupID is read through DefaultView, so a sorted grid still maps the clicked
				// row to the right record. Group ID 1 disables the set, reset and property items.
				int GroupID=(int)dt.DefaultView[nSelectRow][nGroupIDIndex];
				if(GroupID==1)
				{
					mnuPopGridSet.Enabled=false;
					mnuPopGridReset.Enabled=false;
					mnuPopGridProperty.Enabled=false;
				}
				else
				{
					mnuPopGridSet.Enabled=true;
					mnuPopGridReset.Enabled=true;
				}

				// 選択されている全行を無選択にする。２行目以降無選択になるバグ対策
				for(int ii = 0; ii < dt.Rows.Count; ii ++)
				{
					if(grdUser.IsSelected(ii))
						grdUser.UnSelect(ii);
				}
				//右クリックのときニューをあらわれるために　hangon
				if(!grdUser.IsSelected(nRow))
				{
					grdUser.Select(nRow);
				}

				if(nRow >= 0)
				{
					bClickBlank = false;
					mnuPopGridSet.Visible = true;
					mnuPopGridReset.Visible = true;
					mnuPopGridProperty.Visible = true;
					// Moving the binding position makes Current the clicked row, so the DataRow
					// and sReportID come from the row under the mouse.
					BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
					myBindingManagerBase.Position = nRow;
					grdUser.Select(nRow);
					DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
					// Column 12 is ReportID. It is cached for the grid reset and the group
					// property dialog.
					sReportID = dr[12].ToString();		//--報告ID取得

					string Account = dr[0].ToString();
					pageEventArgs e1;
					NodeTotalPages printedPageForNode;

					// Group rows are built with an empty account name, and account rows carry the
					// account. Only the left button raises AfterNodeSelect, while a right click
					// just prepares the menu.
					if(Account.Equals(""))	//--アカウントを持っていない部分はグループ部分
					{
						mnuPopGridSet.Visible = true;
						if(e.Button == MouseButtons.Left)
						{
							bFocusOnTree = false;
							e1 = new pageEventArgs();
							printedPageForNode = GetGroupPrintedPages(GroupID);
							e1.Tag = printedPageForNode;
							if(this.AfterNodeSelect != null)
							{
								this.AfterNodeSelect(this, e1);
							}
						}
					}
					else						//--個人のアカウントを持っている部分
					{
						if(e.Button == MouseButtons.Left)
						{
							bFocusOnTree = false;
							string account = dr[0].ToString();
							int groupID = (int)dr[nGroupIDIndex];
							string domain;
							try
							{
								// The try keeps an unreadable domain from stopping the totals
								// query, which then runs with an empty domain.
								domain = dr[nDomainIndex].ToString();
							}
							catch
							{
								domain = "";
							}
						
							printedPageForNode = GetUserPrintedPages(account,groupID,domain);
							e1 = new pageEventArgs();
							e1.Tag = printedPageForNode;
							if(this.AfterNodeSelect != null)
							{
								this.AfterNodeSelect(this, e1);
							}
						}
						mnuPopGridSet.Visible = false;
					}
					// Group ID 1 also hides the reset and property items that were made visible
					// above.
					if(GroupID==1)
					{
						mnuPopGridProperty.Visible=false;
						mnuPopGridReset.Visible=false;
					}
				}
			}
		}

		private void mnuPopGridSet_Click(object sender, System.EventArgs e)
		{
			// Uses the grid's CurrentRowIndex to pick the row, then opens FrmSetUserInfo for that
			// row's ReportID.
			BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			myBindingManagerBase.Position = grdUser.CurrentRowIndex;
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			string ReportID = dr[12].ToString();
			string str = "select DISTINCT SubManager from T_Group where Flag_Del != '1' and ReportID LIKE '"
				+ SqlText(ReportID) + "%'";
			DataSet rs = CAccessDB.Fill(str);
			int rowcount =rs.Tables[0].Rows.Count;
			int indexs = 0; 
			for(int i=0;i<rowcount;i++) 
			{ 
				DataRow drr=rs.Tables[0].Rows[i]; 
				string SubName=drr["SubManager"].ToString();
				if(!SubName.Equals(""))
				{
					indexs++;
				}

			}
			FrmSetUserInfo frmSet = new FrmSetUserInfo(ReportID);
			if(frmSet.bShowFlag)
			{
				frmSet.ShowDialog();
			}
			else
			{
				string strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				string strPromt = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
				MessageBox.Show(this,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				return;
			}
		}

		//--ユーザー管理画面ツリー部分の手動リセットボタンのイベント
		public	void mnuPopGridReset_Click(object sender, System.EventArgs e)
		{
			// The row is taken from CurrentRowIndex. The reset therefore applies to the row made
			// current by the click that opened the menu.
			BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			myBindingManagerBase.Position = grdUser.CurrentRowIndex;
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			string Account = dr[0].ToString();
			int GroupID = (int)dr[nGroupIDIndex];
			string Domain = dr[nDomainIndex].ToString();

			DialogResult iReply;
			string strCaption;
			string strPromt;

			//--メッセージボックスを表示して確認を求める
			strPromt = Common.GetResourceString("MES_USRMNG_RESET_CONFIRM");
			strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
			iReply = MessageBox.Show(this, strPromt, strCaption, MessageBoxButtons.OKCancel,MessageBoxIcon.Asterisk);
			if(iReply==DialogResult.Cancel)
				return;

			bool bPagesReduce = true;	
			bool bRelationMsg = false;	
			DataSet GroupID_Limit;
			string str;
			// For a group row, the prompt is needed only when GroupID_Limit points at another
			// group. A query failure, or any row count other than one, ends the handler silently.
			if(Account.Equals(""))
			{
				str = " SELECT GroupID_Limit FROM T_Group WHERE id=" + GroupID;
				try
				{
					GroupID_Limit = CAccessDB.Fill( str );
					if( GroupID_Limit.Tables[0].Rows.Count != 1 )
					{
						return;
					}
					int nGroupID_Limit = Convert.ToInt32( GroupID_Limit.Tables[0].Rows[0]["GroupID_Limit"] );
					if( nGroupID_Limit != 0 && nGroupID_Limit != GroupID )
					{
						//上位にリレーションを組んでいる
						bRelationMsg = true;
					}
				}
				catch(Exception)
				{
					return;
				}
			}
			else
			{
				// For an account row, any non-zero GroupID_Limit on its group triggers the
				// pages-reduce prompt.
				str = " SELECT GroupID_Limit FROM T_Group WHERE id=" + GroupID;
				try
				{
					GroupID_Limit = CAccessDB.Fill( str );
					if( GroupID_Limit.Tables[0].Rows.Count != 1 )
					{
						return;
					}
					int nGroupID_Limit = Convert.ToInt32( GroupID_Limit.Tables[0].Rows[0]["GroupID_Limit"] );
					if( 0 != nGroupID_Limit )
					{
						//有効グループだから、、累積枚数をリセットできない。
						bRelationMsg = true;
						
					}
				}
				catch(Exception)
				{
					return;
				}
			}

			// The prompt uses the same owner choice and resource strings as the tree reset. OK
			// keeps bPagesReduce true.
			if( bRelationMsg )
			{
				IWin32Window owner = null;
				if(sender.GetType().FullName == "System.Windows.Forms.Button")
				{
					owner = ((Button)sender).Parent;
				}
				else
				{
					owner = this;
				}
				bPagesReduce = (MessageBox.Show(owner, Common.GetResourceString("MES_PB3LUP_USRMNG_REDUCEPAGES"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error) == DialogResult.OK);
			}


			if(Account.Equals(""))	//--アカウントを持たない部分
			{
				// A group row resets through every submanager under sReportID. The grid is then
				// rebuilt from SelNode and the group's total is re-sent.
				GridSendResetInfo(bPagesReduce);
				cGroupTree_AfterSelectEventHandler(sender, e);

				//--ユーザー一覧上部の「印刷ページ数」更新
				pageEventArgs e1 = new pageEventArgs();
				NodeTotalPages printedPageForNode = GetGroupPrintedPages(GroupID);
				e1.Tag = printedPageForNode;
				if(this.AfterNodeSelect != null)
				{
					this.AfterNodeSelect(this, e1);
				}
			}
			else	//--アカウントを持っている部分
			{
				// Account rows store the tree node's SubManager when the grid is built, so the
				// reset goes to that submanager.
				string SubName = dr[nSubmanagerIndex].ToString();
				this.Cursor = Cursors.WaitCursor;
				SendResetUserInfo(Account, SubName , bPagesReduce);
				// Only after a successful reply is the account's T_Account row zeroed. The row is
				// matched by GroupID, trimmed and quote-escaped account, and domain, and its grid
				// cell is then set to "0".
				if(!blSubError)
				{
					string sql;
					sql = "UPDATE T_Account SET Pages_Clr = 0,Pages_Mono = 0"
						+"  From T_Account "
						+" WHERE T_Account.GroupID = "+GroupID+"  AND T_Account.Account = '"+Account.Trim().Replace("'","''").Trim()+"' AND T_Account.Domain = '"+SqlText(Domain)+"'" ;
					CAccessDB.NonQuery(sql);
					this.grdUser[nSelectRow,nPrintpagesIndex] = "0";
					//Monoのグリッドは書き換えたセルを描き直さないため、描き直させる
					this.grdUser.Invalidate();
				}

				this.Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Uses Current without moving the binding position first, so it relies on an earlier
		/// MouseDown or cell change having set the position.
		/// </summary>
		private void mnuPopGridProperty_Click(object sender, System.EventArgs e)
		{
			BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			string Account = dr[0].ToString();
			int GroupID = (int)dr[nGroupIDIndex];
			string Domain = dr[nDomainIndex].ToString();

			if(Account.Equals(""))
			{
				// A group row passes no account and sReportID, while an account row passes its
				// account and no ReportID. Both pass false as the final flag.
				FrmLimitSet frmSheet = new FrmLimitSet(GroupID, null, Domain, sReportID,false);
				frmSheet.ShowDialog();
			}
			else
			{
				FrmLimitSet frmSheet = new FrmLimitSet(GroupID, Account, Domain, null ,false);
				frmSheet.ShowDialog();
			}
		}
		/// <summary>
		/// Writes results from the settings dialog into row nSelectRow by fixed column positions. A
		/// blank per-file limit is stored as "0".
		/// </summary>
		public void UpdateGridInfo(string sTotalLimit, string sPageLimit, string sKey, bool bClear, bool bHeadExist, bool bFootExist, bool bStampExist)
		{
			if(sPageLimit=="")
			{
				sPageLimit="0";
			}
			//--ユーザー管理画面の右側の情報更新
			grdUser[nSelectRow, 4] = sTotalLimit;		//--[T_Group350]に記録されている値（Account＝‘’）が表示されている。
			grdUser[nSelectRow, 6] = sPageLimit;		//--1度印刷の印刷上限枚数
			// sKey fills the forbidden-keyword column (7). The bool flags put the resource mark in
			// columns 8 and 9, or leave them empty.
			grdUser[nSelectRow, 7] = sKey;
			string yes = Common.GetResourceString("IDS_PBV3_COMMON_MARU");
			grdUser[nSelectRow, 8] = bHeadExist ? yes : "";
			grdUser[nSelectRow, 9] = bStampExist ? yes : "";

			try
			{
				// A "mono/color" limit is split into the hidden Mono and Color columns. For
				// example, "100/20" gives 100 and 20. A blank limit shows "0/0" and stores 0 and
				// 0. A value without '/' throws at strArray[1], and the catch writes the message
				// to the console.
				if(sTotalLimit.Trim().Length > 0)
				{
					string[] strArray = sTotalLimit.Split('/');
					dt.DefaultView[nSelectRow][nMonoIndex] = strArray[0];
					dt.DefaultView[nSelectRow][nColorIndex] = strArray[1];
				}
				else
				{
					grdUser[nSelectRow, 4] = "0/0";
					dt.DefaultView[nSelectRow][nMonoIndex] = 0;
					dt.DefaultView[nSelectRow][nColorIndex] = 0;
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			//--印刷ページ数のクリアは実際の送信後に行う
			if (bClear) grdUser[nSelectRow, nPrintpagesIndex] = "0";
			// Commits the edits so the DataTable does not keep these rows marked as modified.
			dt.AcceptChanges();
		}
		/// <summary>
		/// Variant taking the group limit and integer flags. The group limit column changes only
		/// when sTotalLimitGp is non-empty, and a flag of 1 shows the mark while any other value
		/// shows a full-width space.
		/// </summary>
		public void UpdateGridInfo(string sTotalLimit, string sTotalLimitGp, string sPageLimit, string sKey, bool bClear, int nHeadFootExist, int nStampExist)
		{
			if(sPageLimit=="")
			{
				sPageLimit="0";
			}
			//--ユーザー管理画面の右側の情報更新
			grdUser[nSelectRow, nPrintLimitIndex] = sTotalLimit;		//--[T_Group350]に記録されている値（Account＝‘’）が表示されている。
			grdUser[nSelectRow, nPerPageLimitIndex] = sPageLimit;		//--1度印刷の印刷上限枚数
			if( sTotalLimitGp != null && sTotalLimitGp.Length > 0 )
				grdUser[nSelectRow, nGroupPrintLimitIndex] = sTotalLimitGp;
			grdUser[nSelectRow, nForbiddenIndex] = sKey;
			if(nHeadFootExist == 1)
				grdUser[nSelectRow, nHeadIndex] = Common.GetResourceString("IDS_PBV3_COMMON_MARU");// "○";
			else
				grdUser[nSelectRow, nHeadIndex] = "　";
			if(nStampExist == 1)
				grdUser[nSelectRow, nStampIndex] = Common.GetResourceString("IDS_PBV3_COMMON_MARU");// "○";
			else
				grdUser[nSelectRow, nStampIndex] = "　";

			try
			{
				if(sTotalLimit.Trim().Length > 0)
				{
					string[] strArray = sTotalLimit.Split('/');
					dt.DefaultView[nSelectRow][nMonoIndex] = strArray[0];
					dt.DefaultView[nSelectRow][nColorIndex] = strArray[1];
				}
				else
				{
					grdUser[nSelectRow, 4] = "0/0";
					dt.DefaultView[nSelectRow][nMonoIndex] = 0;
					dt.DefaultView[nSelectRow][nColorIndex] = 0;
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			//--印刷ページ数のクリアは実際の送信後に行う
			if (bClear) grdUser[nSelectRow, nPrintpagesIndex] = "0";
			dt.AcceptChanges();
		}
		/// <summary>
		/// Resets one account on its submanager. The header carries iUserFlg 2 and is followed by
		/// the single group ID of the current grid row, so the payload is sizeof(PBC_UPTPRINTED) +
		/// 4. Unlike SendResetSubInfo, it reports each outcome in its own message box. blSubError is
		/// set before the IP query and cleared only by a successful reply.
		/// </summary>
		private bool SendResetUserInfo(string Account, string strSubName, bool bPagesReduce)
		{
			int iPacketHead;
			iPacketHead = Marshal.SizeOf(typeof(PBC_UPTPRINTED));
			IntPtr tmpHead = Marshal.AllocCoTaskMem(iPacketHead);
			PBC_UPTPRINTED sendHead = (PBC_UPTPRINTED)Marshal.PtrToStructure(tmpHead,typeof(PBC_UPTPRINTED));
			// The size covers the header plus one four-byte group ID.
			sendHead.nCmdInfoSize = (uint)(Marshal.SizeOf(typeof(PBC_UPTPRINTED))+Marshal.SizeOf(typeof(uint)));
			sendHead.nCmdId = (ushort)ComTeleGraph.PBC_CMDID_UPTPRINTED ; 
			sendHead.nVersion = (ushort)ComTeleGraph.PBC_STRUCT_VER;
			sendHead.iUserFlg = 2 			;		//--2:ユーザー
			sendHead.nPagesReduce = (uint)(bPagesReduce ? 1 : 0);
			sendHead.nGroupIDSum = 1;	// 数は1つなんだがの〜
			
			Array.Clear(sendHead.szAccount ,0, sendHead.szAccount.Length);
			// The account name is encoded with Encoding.Default into szAccount after it has been
			// zeroed, so the bytes that follow stay zero.
			Encoding.Default.GetBytes(Account,0,Account.Length,sendHead.szAccount,0);

			//--管理しているアカウントのドメインを送る
			BindingManagerBase myBindingManagerBase =
				grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			// The domain and group ID are read from the grid's current row, so that row must be
			// the account being reset.
			myBindingManagerBase.Position = grdUser.CurrentRowIndex;
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			string sDomain = dr[nDomainIndex].ToString();

			Array.Clear(sendHead.szDomain, 0, sendHead.szDomain.Length);
			Encoding.Default.GetBytes(sDomain, 0, sDomain.Length, sendHead.szDomain, 0);

			Marshal.StructureToPtr(sendHead,tmpHead,true);
			byte[] sendBuffer = new byte[sendHead.nCmdInfoSize + 1000];
			Marshal.Copy(tmpHead,sendBuffer,0,iPacketHead);
			Marshal.FreeCoTaskMem(tmpHead);

			//--グループ管本体息の格納
			int iPacketTemp;
			iPacketTemp = Marshal.SizeOf(typeof(int));
			IntPtr tmpBody = Marshal.AllocCoTaskMem(iPacketTemp);
			int[] intGroup =new int[1];
			intGroup[0] =(int)dr[nGroupIDIndex];	//--管理しているアカウントのグループIDを送る
			Marshal.Copy(intGroup,0,tmpBody,1);
			Marshal.Copy(tmpBody,sendBuffer,iPacketHead,iPacketTemp);
			Marshal.FreeCoTaskMem(tmpBody);

			long port = CAccessReg.CReadRegTcpPort();			//--ポート番号をレジストリから読む
			ComSocket clientSocket = new ComSocket();

			//--ソケットインターフェースの作成
			clientSocket.owner = null;
			clientSocket.Create();

			//--サブマネージャーに接続した場合
			string sql = "select  IP from T_Submanager where  Name='";
			sql = sql + SqlText(strSubName) + "'";
			DataSet result = CAccessDB.Fill(sql);
			blSubError = true;
			if(result == null)
				return false;
			
			string strCaption, strPromt;
			// A missing T_Submanager row shows the "no submanager" error and returns false without
			// connecting.
			if(result.Tables[0].Rows.Count!=0)
			{
				sIPAddress = result.Tables[0].Rows[0][0].ToString();						//--IPアドレスの取得
			}
			else
			{
				strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				strPromt = Common.GetResourceString("MES_USRMNG_NOSUBMANAGER");
				MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				return false;
			}

			result.Clear();

			int iRetConnect = clientSocket.Connect(sIPAddress,(int)port);
			if(iRetConnect != 0)
			{
				strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
				strPromt = Common.GetResourceString("MES_USRMNG_CONNECT_ERR", strSubName);
				MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
				clientSocket.close();
				return false;
			}
			else
			{
				iRetConnect = clientSocket.Send(sendBuffer);
				if(iRetConnect <= 0)
				{
					strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
					strPromt = Common.GetResourceString("MES_USRMNG_SEND_ERR", strSubName);
					MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
					clientSocket.close();
					return false;
				}
				else
				{
					//--受信動作
					//パケット全体の長さ
					int iRecvBufferSize = Marshal.SizeOf(typeof(PBC_RETURNINFO));
					byte[] RecvBuf = new byte[iRecvBufferSize];
					int iTimeOut = (int)CAccessReg.CReadRegTcpTimeOut();

					iRetConnect = clientSocket.recv(RecvBuf,iTimeOut);
					if(iRetConnect <= 0)
					{
						strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
						strPromt = Common.GetResourceString("MES_USRMNG_RECEIVE_ERR", strSubName);
						MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
						clientSocket.close();
						return false;
					}
					else
					{
						clientSocket.close();
						if(iRetConnect > 0)
						{
							IntPtr recvIntPtr = Marshal.AllocCoTaskMem(iRecvBufferSize);
							Marshal.Copy(RecvBuf,0,recvIntPtr,iRecvBufferSize);
							PBC_RETURNINFO recvPacket= (PBC_RETURNINFO)Marshal.PtrToStructure(recvIntPtr,typeof(PBC_RETURNINFO));
							Marshal.FreeCoTaskMem(recvIntPtr);
							// The reply is validated as in SendResetSubInfo. An invalid reply is
							// reported with the connect-error text.
							if((recvPacket.nCmdId != ComTeleGraph.PBC_RCMDID_UPTPRINTED && recvPacket.nCmdId != ComTeleGraph.PBC_RCMDID_RERRINFO)
								|| recvPacket.nCmdInfoSize != iRecvBufferSize
								|| recvPacket.nVersion != ComTeleGraph.PBC_STRUCT_VER )
							{
								strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
								strPromt = Common.GetResourceString("MES_USRMNG_CONNECT_ERR", strSubName);
								MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
								return false;
							}
							else if (recvPacket.nReturn == 0)
							{
								strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
								strPromt = Common.GetResourceString("MES_USRMNG_RESET_SUCCESS", strSubName);
								MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Information,MessageBoxDefaultButton.Button1);
								blSubError = false;
								return true;
							}
							else
							{
								strCaption = Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE");
								// For a non-zero nReturn, the reply's szMessage is decoded with
								// Encoding.Default and shown under the reset-error text.
								strPromt = Common.GetResourceString("MES_USRMNG_RESETUSRERROR") + "\n" + Encoding.Default.GetString(recvPacket.szMessage);
								MessageBox.Show(null,strPromt,strCaption,MessageBoxButtons.OK,MessageBoxIcon.Error,MessageBoxDefaultButton.Button1);
								return false;
							}
						}
						else
							return false;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the row selection and the AfterNodeSelect totals in step when the current cell
		/// moves, whether by keyboard or by click. Each move re-queries the totals for the new row.
		/// </summary>
		private void grdUser_CurrentCellChanged(object sender, System.EventArgs e)
		{
			int iRowIndex = grdUser.CurrentCell.RowNumber;
			grdUser.Select(iRowIndex);
			if(iRowIndex<0)
			{
				return;
			}
			int ii;
			for(ii = 0; ii < dt.Rows.Count; ii ++)
			{
				if(grdUser.IsSelected(ii))
					grdUser.UnSelect(ii);
			}
			//右クリックのときニューをあらわれるために　hangon
			if(!grdUser.IsSelected(iRowIndex))
			{
				grdUser.Select(iRowIndex);
			}

			int GroupID=(int)dt.DefaultView[iRowIndex][nGroupIDIndex];
			// Group ID 1 hides the property and reset items. The property item is hidden twice.
			if(GroupID==1)
			{
				mnuPopGridProperty.Visible=false;
				mnuPopGridReset.Visible=false;
				mnuPopGridProperty.Visible=false;
			}
			// Records the row for the menus and for UpdateGridInfo, then moves the binding
			// position to it so Current matches.
			nSelectRow = iRowIndex;
			BindingManagerBase myBindingManagerBase =grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			myBindingManagerBase.Position = iRowIndex;
			grdUser.Select(iRowIndex);
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			sReportID = dr[12].ToString();		//--報告ID取得

			string Account = dr[0].ToString();

			// Group rows raise the group's prefix total, and account rows raise that account's own
			// counters.
			if(Account.Equals(""))	// [T_Group]からAccountは取ってこない
			{
				//	当グループのページ合計を求めて表示する
				bFocusOnTree = false;
				pageEventArgs e1 = new pageEventArgs();
				NodeTotalPages printedPageForNode = GetGroupPrintedPages(GroupID);
				e1.Tag = printedPageForNode;
				if(this.AfterNodeSelect != null)
				{
					this.AfterNodeSelect(this, e1);
				}
			}
			else			
			{
				//当グループのページ合計を求めて表示する
				bFocusOnTree = false;
				string account = dr[0].ToString();
				int groupID = (int)dr[nGroupIDIndex];
				string domain;
				try
				{
					domain = dr[nDomainIndex].ToString();
				}
				catch
				{
					domain = "";
				}
				NodeTotalPages printedPageForNode = GetUserPrintedPages(account, groupID, domain);
				pageEventArgs e1 = new pageEventArgs();
				e1.Tag = printedPageForNode;
				if(this.AfterNodeSelect != null)
				{
					this.AfterNodeSelect(this, e1);
				}
			}
		}

		// 初期化タイマー
		private void timLoad_Tick(object sender, System.EventArgs e)
		{
			//--初めて表示する時のみタイマー処理実行
			timLoad.Enabled = false;

			FrmMain frmMain = (FrmMain)this.FindForm();
			frmMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
			frmMain.Cursor = Cursors.WaitCursor;

			// Columns are added in the order of the index constants above. Their names become both
			// the header text and the mapping names.
			dt.Columns.Add(new DataColumn("アカウント名", typeof(string)));
			dt.Columns.Add(new DataColumn("ユーザー名", typeof(string)));
			dt.Columns.Add(new DataColumn("グループ名", typeof(string)));
			dt.Columns.Add(new DataColumn("印刷実績",typeof(int)));
			dt.Columns.Add(new DataColumn("アカウント印刷枚数上限（モノクロ/カラー）", typeof(string)));
			dt.Columns.Add(new DataColumn("グループ枚数管理設定グループ、グループ印刷枚数上限（モノクロ/カラー）", typeof(string)));
			dt.Columns.Add(new DataColumn("一回印刷上限枚数", typeof(int)));
			dt.Columns.Add(new DataColumn("印刷禁止キーワード", typeof(string)));
			dt.Columns.Add(new DataColumn("ヘッダー/フッター", typeof(string)));
			dt.Columns.Add(new DataColumn("背景", typeof(string)));
			dt.Columns.Add(new DataColumn("所属ドメイン", typeof(string)));
			dt.Columns.Add(new DataColumn("所属サブマネージャー", typeof(string)));
			dt.Columns.Add(new DataColumn("ReportID", typeof(string)));
			dt.Columns.Add(new DataColumn("GroupID",typeof(int)));
			dt.Columns.Add(new DataColumn("Mono", typeof(int)));
			dt.Columns.Add(new DataColumn("Color", typeof(int)));

			DataView dv = dt.DefaultView;
			// Stops the grid from offering an empty new row at the bottom.
			dv.AllowNew = false;

			DataGridTableStyle dgTableStyle = new DataGridTableStyle();
			DataGridNoActiveCellColumn textCol = new DataGridNoActiveCellColumn();
			dgTableStyle.MappingName = dt.TableName;

			//編集禁止
			int dwCol = dt.Columns.Count;
			int dwWidth = grdUser.Width/9;
			// Only columns 0 to 11 get styles here. Widths come from the switch, and every other
			// visible column is 75 pixels.
			for(int col = 0; col < nVisiableColumn; col++)
			{
				textCol = new DataGridNoActiveCellColumn();
				textCol.HeaderText = dt.Columns[col].ColumnName;
				textCol.MappingName = dt.Columns[col].ColumnName;
				textCol.NullText = "";		//no display
				switch(col)
				{
					case nPrintLimitIndex:
						textCol.Width = 220;
						break;
					case nGroupPrintLimitIndex:
						textCol.Width = 370;
						break;
					case nPerPageLimitIndex:
						textCol.Width = 110;
						break;
					case nForbiddenIndex:
						textCol.Width = 110;
						break;
					case nSubmanagerIndex:
						textCol.Width = 110;
						break;
					case nHeadIndex:
						textCol.Width = 100;
						break;
					case nStampIndex:
						textCol.Width = 40;
						break;
					default:
						textCol.Width = 75;
						break;
				}

				dgTableStyle.GridColumnStyles.Add(textCol);
			}
			// Mono and Color are styled with width 0, so their values stay in each row and sort
			// without showing.
			textCol = new DataGridNoActiveCellColumn();
			textCol.HeaderText = dt.Columns[nMonoIndex].ColumnName;
			textCol.MappingName = dt.Columns[nMonoIndex].ColumnName;
			textCol.Width = 0;  // 非表示列
			dgTableStyle.GridColumnStyles.Add(textCol);
			textCol = new DataGridNoActiveCellColumn();
			textCol.HeaderText = dt.Columns[nColorIndex].ColumnName;
			textCol.MappingName = dt.Columns[nColorIndex].ColumnName;
			textCol.Width = 0;  // 非表示列
			dgTableStyle.GridColumnStyles.Add(textCol);

			dgTableStyle.RowHeadersVisible = false;
			dgTableStyle.ReadOnly = true;
			grdUser.TableStyles.Add(dgTableStyle);

			// ReportID and GroupID are marked Hidden and get no column style, so the grid does not
			// display them.
			dt.Columns["ReportID"].ColumnMapping = MappingType.Hidden;
			dt.Columns["GroupID"].ColumnMapping = MappingType.Hidden;

			// SQL設定
			OdbcCommand myCommand = new OdbcCommand();
			myCommand.Connection = CAccessDB.connection;

			// ツリーを作る
			cGroupTree.bIncludeDefaultGroup = true;
			cGroupTree.bSubManagerToolTip = true;
			try
			{
				// If building the tree throws, the status bar and cursor are restored, and the
				// grid is still bound to the empty table.
				cGroupTree.FillTreeView(ref myCommand);	//コントロールが収集できるかを判断
			}
			catch
			{
				frmMain.SetStatusBar(Common.GetResourceString("IDS_USRMNG_SETUSERINFO"));
				frmMain.Cursor = Cursors.Arrow;
			}

			grdUser.AllowSorting=false;
			dgTableStyle.AllowSorting=false;
			grdUser.DataSource = dt;
			//ツリーにフォーカスを置く
			this.ActiveControl = cGroupTree.tvwGroup;
			if(cGroupTree.tvwGroup.Nodes.Count > 0)
			{
				// Selecting the first root node raises AfterSelect, which fills the grid for the
				// first time.
				cGroupTree.tvwGroup.SelectedNode = (TreeNode)cGroupTree.tvwGroup.Nodes[0];
			}
			frmMain.Cursor = Cursors.Arrow;
		}

		// ツリーをクリックしたときのイベント
		// 表示するユーザー属性を求めて、報告IDが一致する場合はそのデータを書き込む
		public void cGroupTree_AfterSelectEventHandler(object sender, System.EventArgs e)
		{
			// Loads the grid for a tree node: first a row for each live child group whose Parent
			// is the node, then a row for each live account in it. Re-selecting the current node
			// with the left button only re-sends its totals.
			long iNodeID = 0;
			pageEventArgs e1 = new pageEventArgs();
			NodeTotalPages printedPageForNode;
			FrmMain frmMain = (FrmMain)this.FindForm();

			if(sender is TreeView)
			{
				TreeViewEventArgs ea = (TreeViewEventArgs)e;
				// Applies when the tree reports the node already held in nodSelect and the last
				// click was not a right click.
				if(nodSelect.ID == ((STRUCT_GROUP_TREE)ea.Node.Tag).ID
					&& bTreeLeftButton)
				{
					printedPageForNode = GetGroupPrintedPages(nodSelect.ID);
					e1.Tag = printedPageForNode;
					if(this.AfterNodeSelect != null)
					{
						this.AfterNodeSelect(this, e1);
					}
					if(!bInit)
					{
						bInit = true;
						frmMain.SetStatusBar(Common.GetResourceString("IDS_USRMNG_SETUSERINFO"));
					}
					frmMain.Cursor = Cursors.Arrow;
					return;
				}
				bTreeLeftButton = true;
				SelNode = ea.Node;
				nodSelect = (STRUCT_GROUP_TREE)ea.Node.Tag;	//--なにで使っているか確認する
				iNodeID = nodSelect.ID;			//--Tagに入っていない時はreturn
			}
			else
			{
				// Calls from menus or buttons reload the grid for the node kept in SelNode.
				iNodeID = ((STRUCT_GROUP_TREE)SelNode.Tag).ID;	//--なにで使っているか確認する
			}
			frmMain.Cursor = Cursors.WaitCursor;

			// The grid is detached while the rows are cleared and refilled, and reattached at the
			// end or when the query returns null.
			grdUser.DataSource = null;
			bFocusOnTree = true;

			dt.Rows.Clear();
			DataRow row1;

			//　ユーザーの最新印刷枚数をT_PageTraceからReport_ID管理でチェックし存在していれば
			//　ユーザーグリッドに送る　
			//　スーパーマネージャー部分（掲示板）
			string SelectGroup="SELECT A.ReportID, A.GroupName, B.Account_Pages_Clr, T.Group_Pages_Clr,B.Flag_Limit, T.Group_Flag_Limit, B.Account_Flag_Limit, A.SubManager,  A.AD, B.Account_Pages_Mono,T.Group_Pages_Mono, B.Pages_File, C.Flag_Head_ExistOrNot, D.GroupName GpName, C.Flag_Stamp_ExistOrNot, A.id  FROM T_Group A LEFT OUTER JOIN T_GroupLimit B ON A.id = B.id LEFT OUTER JOIN  T_PageGroupTrace C ON A.id = C.GroupID  LEFT OUTER JOIN T_GROUP D ON A.GroupID_Limit=D.id  LEFT OUTER JOIN T_GroupLimit T ON T.id=A.GroupID_Limit WHERE (A.Parent = " + iNodeID.ToString() + ") AND (A.Flag_Del <> 1) ORDER BY A.id, A.ReportID";
			DataSet result = CAccessDB.Fill(SelectGroup);

			//--データベースにアクセスできるかを判断
			if(result == null)
			{
				frmMain.Cursor = Cursors.Arrow;
				grdUser.DataSource = dt;
				return;
			}

			// グループ情報をグリッドに書き込む

			//--DB操作
			try
			{
				foreach(DataRow row in result.Tables[0].Rows)
				{
					row1 = dt.NewRow();
					row1[nAccountNameIndex] = "";
					row1[nUserNameIndex] = "";
					string reportID = row["ReportID"].ToString();
					int id = (int)row["id"];
					row1[nGroupNameIndex] = row["GroupName"].ToString();
					// Each child-group row runs its own total query, which sums over that group's
					// ReportID prefix.
					NodeTotalPages page =GetGroupPrintedPages(id);
					if(row["Flag_Head_ExistOrNot"].ToString() == "1")
						row1[nHeadIndex]=Common.GetResourceString("IDS_PBV3_COMMON_MARU");//"○";
					else
						row1[nHeadIndex] = " ";
					if(row["Flag_Stamp_ExistOrNot"].ToString() == "1")
						row1[nStampIndex] = Common.GetResourceString("IDS_PBV3_COMMON_MARU");//"○";
					else
						row1[nStampIndex]="　";
					try
					{
						row1[nPrintpagesIndex] = page.pageMono + page.pageColor;
						//--Monoは印刷ページ数からモノだけのトータル
					}
					catch
					{
						row1[nPrintpagesIndex] = "0";
					}
					byte flagLimit;
					try
					{
						// A DBNull Flag_Limit, or one that is not a byte, fails the cast and falls
						// to 2, which is treated like no limit.
						flagLimit=(byte)row["Flag_Limit"];
					}
					catch
					{
						flagLimit =2;
					}
					// Flag 1 shows the per-file limit and the group's keywords joined by commas.
					// Any other flag shows "0" and no keywords.
					if (flagLimit == 1)
					{
						row1[nPerPageLimitIndex] = row["Pages_File"];
						SelectGroup= "Select KeyWord from  T_GroupLimitOther where id=" + id.ToString();
						DataSet resultKeyWord=CAccessDB.Fill(SelectGroup);
						row1[nForbiddenIndex] = "";
						for(int i = 0; i < resultKeyWord.Tables[0].Rows.Count; i++)
						{
							DataRow rowKeyWord = resultKeyWord.Tables[0].Rows[i];
							if(!rowKeyWord[0].ToString().Equals(""))
							{
								row1[nForbiddenIndex] += rowKeyWord["KeyWord"].ToString();
								if(i != resultKeyWord.Tables[0].Rows.Count - 1)
								{
									row1[nForbiddenIndex] += ",";
								}
							}
						}
						resultKeyWord.Clear();
					}
					else
					{
						row1[nPerPageLimitIndex] = "0";
						row1[nForbiddenIndex] = "";
					}

					byte flagAccountLimit;
					try
					{
						flagAccountLimit=(byte)row["Account_Flag_Limit"];
					}
					catch
					{
						flagAccountLimit = 2;
					}
					if (flagAccountLimit == 1)
					{
						// The account limit is shown as "mono/color", for example "100/20", or as
						// "0/0" when its flag is not 1. Group rows do not fill the hidden Mono and
						// Color columns.
						row1[nPrintLimitIndex] =  row["Account_Pages_Mono"].ToString() + "/" + row["Account_Pages_Clr"].ToString();
					}
					else
					{
						row1[nPrintLimitIndex] = "0/0";
					}

					byte flagGpLimit;
					try
					{
						flagGpLimit=(byte)row["Group_Flag_Limit"];
					}
					catch
					{
						flagGpLimit = 2;
					}
					if (flagGpLimit == 1)
					{
						// The group limit shows the limiting group's name, then "mono/color", for
						// example "G 500/100".
						row1[nGroupPrintLimitIndex] =  row["GpName"].ToString() + " " +  row["Group_Pages_Mono"].ToString() + "/" + row["Group_Pages_Clr"].ToString();
					}
					else
					{
						row1[nGroupPrintLimitIndex] = "0/0";
					}
				
					row1[nDomainIndex] = row["AD"].ToString();
					row1[nSubmanagerIndex] = row["SubManager"].ToString();
					row1[nReportIDIndex] = reportID;
					row1[nGroupIDIndex] = id;
					dt.Rows.Add(row1);
				}
				result.Clear();
			}
			catch
			{
				//20020510修正なし
			}

			result.Clear();

			// Node 1 takes header and stamp flags from T_PageGroupTrace by GroupID. Other nodes
			// take them from T_PageTrace per account and domain.
			if(iNodeID != 1)//スーパーマネージャーでない
			{
				SelectGroup = "SELECT A.Name, A.Account, A.GroupID, B.Pages_Clr, B.Pages_Mono, B.Pages_File, "
					+ " B.Flag_Limit, A.[Domain], C.Flag_Head_ExistOrNot, "
					+ " C.Flag_Stamp_ExistOrNot "
					+ " FROM T_Account A LEFT OUTER JOIN "
					+ " T_Limit B ON A.Account = B.Account AND A.GroupID = B.GroupID AND "
					+ " A.[Domain] = B.[Domain] LEFT OUTER JOIN "
					+ " T_PageTrace C ON A.Account = C.Account AND A.[Domain] = C.[Domain] AND A.GroupID = C.GroupID "
					+ " WHERE (A.Flag_Del <> 1) AND (A.GroupID = " + iNodeID.ToString() + ") ORDER BY A.Account, A.GroupID, A.[Domain]";
			}
			else
			{
				SelectGroup = "SELECT A.Name, A.Account, A.GroupID, B.Pages_Clr, B.Pages_Mono, B.Pages_File, "
					+ " B.Flag_Limit, A.[Domain], C.Flag_Head_ExistOrNot, "
					+ " C.Flag_Stamp_ExistOrNot "
					+ " FROM T_Account A LEFT OUTER JOIN "
					+ " T_Limit B ON A.Account = B.Account AND A.GroupID = B.GroupID AND "
					+ " A.[Domain] = B.[Domain] LEFT OUTER JOIN "
					+ " T_PageGroupTrace C ON A.GroupID = C.GroupID "
					+ " WHERE (A.Flag_Del <> 1) AND (A.GroupID = " + iNodeID.ToString() + ") ORDER BY A.Account, A.GroupID, A.[Domain]";
			}
			
			//--グループ管理に所属していないユーザーが存在するかチェック

			try
			{
				DataSet pagesResult =CAccessDB.Fill(SelectGroup);
			
				// アカウント情報をグリッドに書き込む
				foreach(DataRow row in pagesResult.Tables[0].Rows)
				{
					row1 = dt.NewRow();

					row1[nAccountNameIndex] = row["Account"].ToString();
					row1[nUserNameIndex] = row["Name"].ToString();
					row1[nGroupNameIndex] ="";

					if(row["Flag_Head_ExistOrNot"].ToString()=="1")
						row1[nHeadIndex]=Common.GetResourceString("IDS_PBV3_COMMON_MARU");// "○";
					else
						row1[nHeadIndex]="　";

					if(row["Flag_Stamp_ExistOrNot"].ToString()=="1")
						row1[nStampIndex] = Common.GetResourceString("IDS_PBV3_COMMON_MARU");// "○";
					else
						row1[nStampIndex] = "　";

					string account = row["Account"].ToString();
					string domain = row["Domain"].ToString();
					int groupId = (int)row["GroupID"];
					// This escaped copy is used only inside the keyword query. The totals call
					// still receives the raw account.
					account = account.Replace("'","''");
					printedPageForNode = GetUserPrintedPages(row["Account"].ToString(), groupId, domain);
					try
					{
						row1[nPrintpagesIndex] = (printedPageForNode.pageMono + printedPageForNode.pageColor);
					}
					catch
					{
						row1[nPrintpagesIndex] = "0";
					}

					byte flagLimit;
					try
					{
						flagLimit=(byte)row["Flag_Limit"];
					}
					catch
					{
						flagLimit = 2;
					}

					if (flagLimit == 1)	//--アカウント印刷枚数上限
					{
						row1[nPrintLimitIndex]= row["Pages_Mono"].ToString()+"/"+row["Pages_Clr"].ToString();
						// The raw limit numbers are copied into the hidden columns so the limit
						// column can sort numerically.
						row1["Mono"] = row["Pages_Mono"];	// 最終印刷部数のソートのためのデータ格納
						row1["Color"] = row["Pages_Clr"];	// 最終印刷部数のソートのためのデータ格納
						//--一回印刷のページを記録
						row1[nPerPageLimitIndex]=row["Pages_File"];
						//--印刷制限キーワードを記録
						row1[nForbiddenIndex]="";
						SelectGroup="select KeyWord from T_LimitOther A where A.Account= '"+account+"' and A.GroupID="+row["GroupID"]+" and A.Domain='"+SqlText(domain)+"'";
						DataSet newresultKeyWord=CAccessDB.Fill(SelectGroup);
						if (newresultKeyWord !=null)
						{
							for(int i = 0; i < newresultKeyWord.Tables[0].Rows.Count; i++)
							{
								DataRow rowKeyWord = newresultKeyWord.Tables[0].Rows[i];
							
								row1[nForbiddenIndex] += rowKeyWord["KeyWord"].ToString();
								if(i != newresultKeyWord.Tables[0].Rows.Count - 1)
								{
									row1[nForbiddenIndex] += ",";
								}
							}
						}
						newresultKeyWord.Clear();
					}
					else
					{
						row1[nPrintLimitIndex] = "0/0";
						row1[nPerPageLimitIndex] = "0";
						row1[nForbiddenIndex] = "";
					}
	
					row1[nDomainIndex] = row["Domain"].ToString();
					// Every account row takes the tree node's SubManager. The grid reset later
					// sends to that submanager.
					row1[nSubmanagerIndex] = nodSelect.SubManager;
					row1[nGroupIDIndex] = (int)row["GroupID"];
					dt.Rows.Add(row1);
				}
				pagesResult.Clear();
			}
			catch
			{
				//20020510修正なし
			}

			grdUser.DataSource = dt;
	
			//--ユーザー一覧上部の「印刷ページ数」更新
			e1 = new pageEventArgs();
			// After the rebuild, the node's own total is raised to the host, whichever row is
			// current.
			printedPageForNode = GetGroupPrintedPages((int)iNodeID);
			e1.Tag = printedPageForNode;
			if(this.AfterNodeSelect != null)
			{
				this.AfterNodeSelect(this, e1);
			}

			if(!bInit)
			{
				bInit = true;
				frmMain.SetStatusBar(Common.GetResourceString("IDS_USRMNG_SETUSERINFO"));
			}
			frmMain.Cursor = Cursors.Arrow;
		}

		private NodeTotalPages GetGroupPrintedPages(int groupID)
		{
			// Finds the group's ReportID, then sums Pages_Mono and Pages_Clr over the accounts of
			// every live group whose ReportID starts with it. Group 1 sums only its own accounts.
			string str = "select  ReportID from  T_Group where ID= " + groupID.ToString();
			string str3;
			NodeTotalPages page= new NodeTotalPages();
			try
			{
				DataSet pagesResult = CAccessDB.Fill(str);
				//--ユーザー管理画面ユーのユーザー一覧の上部に表示される印刷ページ数の取得
				str3 = pagesResult.Tables[0].Rows[0]["ReportID"].ToString();
				pagesResult.Clear();
				if (groupID != 1)	//--スーパーマネージャー以外
				{
					str = "select SUM(Pages_Mono) as Pages_mono,"
						+ "SUM(Pages_Clr)  as  Pages_Clr from T_Account A,"
						+ " T_Group B where B.id =A.GroupID and  B.ReportID like '" + SqlText(str3)
						+ "%' and B.Flag_Del <> 1";
				}
				else	//--スーパーマネージャー
				{
					str = "select SUM(Pages_Mono) as Pages_mono,"
						+ "SUM(Pages_Clr)  as  Pages_Clr from T_Account A,"
						+ "T_Group B where A.GroupID=" + groupID.ToString()
						+ " and A.GroupID = B.id and  B.Flag_Del<>1";
				}
				DataSet result = CAccessDB.Fill(str);
				if(result != null) 
				{
					// SUM returns NULL when no account matches, and that is counted as 0. For
					// example, two accounts with 30 and 40 mono pages give pageMono 70.
					if (result.Tables[0].Rows[0].IsNull("Pages_mono"))
					{
						page.pageMono = 0;
					}
					else
					{
						page.pageMono = (int)result.Tables[0].Rows[0]["Pages_mono"];
					}
					if (result.Tables[0].Rows[0].IsNull("Pages_Clr"))
					{
						page.pageColor = 0;
					}
					else
					{
						page.pageColor = (int)result.Tables[0].Rows[0]["Pages_Clr"];
					}
				}
			}
			catch
			{
				page.pageMono = 0;
				page.pageColor = 0;
			}

			return page;
		}
		/// <summary>
		/// Reads one account's own counters, matched by GroupID, escaped domain and escaped
		/// account. No matching row makes Rows[0] throw, and the catch returns 0 and 0.
		/// </summary>
		private NodeTotalPages GetUserPrintedPages(string Account,int GroupID,string Domain)
		{
			//--ドメインの検索
			string account = Account.Replace("'","''");
			string sql = "select Pages_mono,Pages_Clr from T_Account " +
				" where GroupID= "+GroupID.ToString()  +
				" and Domain='" + SqlText(Domain) + "'" + 
				"and Account='"+account+"'";
			DataSet pagesResult = CAccessDB.Fill(sql);
			NodeTotalPages page = new NodeTotalPages();

			//--該当データが存在する場合
			if(pagesResult !=null)
			{
				try
				{
					//--ユーザー管理画面ユーのユーザー一覧の上部に表示される印刷ページ数の取得
					if (pagesResult.Tables[0].Rows[0].IsNull("Pages_mono"))
					{
						page.pageMono = 0;
					}
					else
					{
						page.pageMono = (int)pagesResult.Tables[0].Rows[0]["Pages_mono"];
					}
					if (pagesResult.Tables[0].Rows[0].IsNull("Pages_Clr"))
					{
						page.pageColor = 0;
					}
					else
					{
						page.pageColor = (int)pagesResult.Tables[0].Rows[0]["Pages_Clr"];
					}

				}
				catch
				{
					page.pageMono = 0;
					page.pageColor = 0;
				}
			}

			return page;
		}

		/// <summary>
		/// Matches only on account and domain, scanning grid cells in display order. GroupID is
		/// used only for the totals query. On a match it moves the binding position, raises
		/// AfterNodeSelect and returns the row index. Otherwise it returns -1.
		/// </summary>
		public int SearchUserInGrid(string sAccount,int GroupID,string Doamin)
		{
			int rowCount = dt.Rows.Count;
			for(int iRow=0;iRow<rowCount;iRow++)
			{
				string account = grdUser[iRow, nAccountNameIndex].ToString();
				string domain = grdUser[iRow, nDomainIndex].ToString();

				if(account.Equals(sAccount) && domain.Equals(Doamin))
				{
					BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
					myBindingManagerBase.Position = iRow;

					NodeTotalPages printedPageForNode = GetUserPrintedPages(sAccount,GroupID,Doamin);
					pageEventArgs e1 = new pageEventArgs();
					e1.Tag = printedPageForNode;
					if(this.AfterNodeSelect != null)
					{
						this.AfterNodeSelect(this, e1);
					}

					return iRow;
				}
			}
			return -1;
		}

		/// <summary>
		/// Clears the selection on every row, for callers outside this control.
		/// </summary>
		public void UnSeletAllRow()
		{
			// 選択されている全行を無選択にする。２行目以降無選択になるバグ対策
			for(int ii = 0; ii < dt.Rows.Count; ii ++)
			{
				if(grdUser.IsSelected(ii))
					grdUser.UnSelect(ii);
			}
		}

		private void grdUser_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Re-selects the current row after a click. Any exception from Select is ignored.
				grdUser.Select(grdUser.CurrentRowIndex);
			}
			catch {}
		}

		private void grdUser_DoubleClick(object sender, System.EventArgs e)
		{
			// Opens the property dialog for the double-clicked row, but only for a left
			// double-click on a row and not after a click on blank space.
			if(mouseClick == MouseButtons.Left && grdUser.CurrentRowIndex >= 0)
			{
				if(bClickBlank)	//ブランクをクリックしたら何もしない
				{
					return;
				}

				BindingManagerBase bm = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
				bm.Position = grdUser.CurrentRowIndex;
				grdUser.Select(bm.Position);
				DataRow dr=((DataRowView)bm.Current).Row;
				string Account = dr[0].ToString();
				int GroupID = (int)dr[nGroupIDIndex];
				string Domain = dr[nDomainIndex].ToString();

				// The group-1 check reads row nSelectRow, which MouseDown has just set to the same
				// row.
				int GroupIDSub=(int)dt.DefaultView[nSelectRow][nGroupIDIndex];
				if(GroupIDSub==1)
				{
					//--スーパーマネージャーはプロパティを見るチェックを通さない
					return;
				}

				if(Account.Equals(""))
				{
					FrmLimitSet frmSheet1 = new FrmLimitSet(GroupID, null, Domain, sReportID, false);
					frmSheet1.ShowDialog();
				}
				else
				{
					FrmLimitSet frmSheet1 = new FrmLimitSet(GroupID, Account, Domain, null, false);
					frmSheet1.ShowDialog();
				}
			}
		}

		private void grdUser_Resize(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Zeroes Pages_Clr and Pages_Mono for every account whose GroupID equals the given T_Group
		/// id. The id is compared as a quoted literal. Both branches run the same update, and only
		/// the single-reset branch also writes "0" into grid row nSelectRow.
		/// </summary>
		private void ClearZero(string reportID)
		{
			if(bClearZero==true)	//--一括リセットクリック処理
			{
				string sql;
				sql ="UPDATE T_Account SET Pages_Clr = 0,Pages_Mono = 0"
					+"  From T_Account ,T_Group "
					+" WHERE T_Account.GroupID = T_Group.ID"
					+" AND T_Group.id =  '"+SqlText(reportID)+"'" ;

				int nUpdated=CAccessDB.NonQuery(sql);
				// A NonQuery result of -1 ends the method before the grid is touched.
				if(nUpdated== -1)
				{
					return;
				}
			}
			else	//--単独リセットクリック処理
			{
				string sql;
				sql ="UPDATE T_Account SET Pages_Clr = 0,Pages_Mono = 0"
					+"  From T_Account ,T_Group "
					+" WHERE T_Account.GroupID = T_Group.ID"
					+" AND T_Group.id =  '"+SqlText(reportID)+"'" ;

				int nUpdated=CAccessDB.NonQuery(sql);
				if(nUpdated== -1)
				{
					return;
				}
				grdUser[nSelectRow,nPrintpagesIndex] = "0";
			}
		}

		private void cGroupTree_Leave(object sender, EventArgs e)	//ok
		{
			//--ユーザーグリッドのフォーカスを外す
			grdUser.Select();
			Application.DoEvents();
		}

		private void mnuGrid_Popup(object sender, EventArgs e)
		{
			// Every item starts hidden, so a popup with no valid row shows an empty menu.
			mnuPopGridSet.Visible = false;
			mnuPopGridReset.Visible = false;
			mnuPopGridProperty.Visible = false;
			if(nSelectRow < 0 || dt.Rows.Count < 1)
			{
				return;
			}
			// Clamps a stale index after the table shrinks. For example, with 5 rows an nSelectRow
			// of 7 becomes 4.
			if(nSelectRow >= dt.Rows.Count)
				nSelectRow = dt.Rows.Count - 1;

			BindingManagerBase myBindingManagerBase = grdUser.BindingContext[grdUser.DataSource,grdUser.DataMember];
			myBindingManagerBase.Position = nSelectRow;
			grdUser.Select(nSelectRow);
			DataRow dr=((DataRowView)myBindingManagerBase.Current).Row;
			// sReportID is refreshed so a reset or property chosen from this menu targets the row
			// being shown.
			sReportID = dr[12].ToString();		//--報告ID取得

			string Account = dr[0].ToString();
			if(Account.Equals(""))
			{
				mnuPopGridSet.Visible = true;
				mnuPopGridSet.Enabled = true;
				mnuPopGridReset.Visible = true;
				mnuPopGridReset.Enabled = true;
				mnuPopGridProperty.Visible = true;
				mnuPopGridProperty.Enabled = true;
			}
			else
			{
				mnuPopGridReset.Visible = true;
				mnuPopGridReset.Enabled = true;
				mnuPopGridProperty.Visible = true;
				mnuPopGridProperty.Enabled = true;
			}
			int GroupID=(int)dt.DefaultView[nSelectRow][nGroupIDIndex];
			// Group ID 1 hides set, reset and property, whatever the row type.
			if(GroupID==1)
			{
				mnuPopGridSet.Enabled=false;
				mnuPopGridReset.Enabled=false;
				mnuPopGridSet.Visible=false;
				mnuPopGridReset.Visible=false;
				mnuPopGridProperty.Visible=false;
			}
			else
			{
				mnuPopGridSet.Enabled=true;
				mnuPopGridReset.Enabled=true;
			}
		}

		private void mnuPop_Popup(object sender, EventArgs e)
		{
			// The tree reset is disabled for node ID 1, while set stays enabled for every node.
			if(nodSelect.ID == 1)
			{
				mnuPopTreeReset.Enabled = false;
			}
			else
			{
				mnuPopTreeReset.Enabled = true;
			}
			mnuPopTreeSet.Enabled = true;
		}

		private void grdUser_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				// The arrow is drawn only while the limit columns 4 or 5 are sorted. Drawing
				// exceptions are ignored.
				if(sortStyle.CanSort && (sortStyle.Column == nPrintLimitIndex || sortStyle.Column == nGroupPrintLimitIndex))
				{
					DrawSortPic(e.Graphics);
				}
			}
			catch {}
		}
		private void DrawSortPic(Graphics g)
		{
			// Positions the arrow from the bounds of row 0 in the sorted column, using
			// nDomainIndex (10) as the pixel offset. With a right edge of 300 and a top of 40, the
			// arrow's box starts at x=290 and y=30, inside the header.
			Rectangle rect = grdUser.GetCellBounds(0, sortStyle.Column);
			sortStyle.X = rect.X + rect.Width - nDomainIndex;
			sortStyle.Y = rect.Y - nDomainIndex;
			Point pt1 = new Point(0,0);
			Point pt2 = new Point(0,0);
			Point pt3 = new Point(0,0);
			// Ascending draws the apex at the top, (X+2,Y), with its base at Y+5. Descending draws
			// the base at the top and the apex at (X+2,Y+5). The 4 by 5 triangle is outlined in
			// the window colour.
			if(sortStyle.AscOrDesc)
			{
				pt1.X = sortStyle.X + 2;
				pt1.Y = sortStyle.Y;
				pt2.X = sortStyle.X + 4;
				pt2.Y = sortStyle.Y + 5;
				pt3.X = sortStyle.X;
				pt3.Y = sortStyle.Y + 5;
			}
			else
			{
				pt1.X = sortStyle.X;
				pt1.Y = sortStyle.Y;
				pt2.X = sortStyle.X + 4;
				pt2.Y = sortStyle.Y;
				pt3.X = sortStyle.X + 2;
				pt3.Y = sortStyle.Y + 5;
			}
			Point[] pts={pt1,pt2,pt3};
			Pen pen = new Pen(SystemColors.Window);
			pen.Width = 1;
			g.DrawPolygon(pen, pts);
			pen.Dispose();
		}

		/// <summary>
		/// Column 4 sorts on Mono and then Color in the chosen direction. Any other column from 0
		/// to 11 sorts on its own column by name, so column 5 sorts as text. Other indexes leave
		/// the current sort unchanged.
		/// </summary>
		private void DoGridSort()
		{
			string tStr = " DESC";
			if(sortStyle.AscOrDesc)
				tStr = " ASC";
			if(sortStyle.Column == nPrintLimitIndex)
			{
				dt.DefaultView.Sort = dt.Columns[nMonoIndex].ColumnName.ToString() + tStr + "," + dt.Columns[nColorIndex].ColumnName.ToString() + tStr;
			}
			else if(sortStyle.Column >= 0 && sortStyle.Column < 12 && sortStyle.Column != nPrintLimitIndex)
			{
				dt.DefaultView.Sort = dt.Columns[sortStyle.Column].ColumnName.ToString() + tStr;
			}
		}

		/// <summary>
		/// Returns the resource mark when the two strings are equal, and an empty string otherwise,
		/// or when either string is null.
		/// </summary>
		private string GetExistFlagStr(string strFlag, string strExistFlag)
		{
			string str;
			if(strFlag == null || strExistFlag == null)
				return "";
			if(strFlag.Equals(strExistFlag))
				str = Common.GetResourceString("IDS_PBV3_COMMON_MARU");
			else
				str = "";
			return str;
		}
	}
}
