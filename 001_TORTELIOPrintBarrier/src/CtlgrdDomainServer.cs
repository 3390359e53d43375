/*
 * Provides a grid editor for a list of domain servers (name, IP address, login name, password) and
 * keeps it in step with the T_DomainServerInfo table and the group, account and relation tables
 * tied to each server name. The grid is bound to a nine-column DataTable: columns 0-3 hold the
 * visible edited values, column 4 holds a status text, and hidden columns 5-8 hold the values last
 * read from or written to the database. When the current cell moves to another row,
 * grdDomainServer_CurrentCellChanged passes the row it left to ProcessChange, which validates it
 * and then inserts, updates, renames, re-creates or deletes the server in the database. Actions
 * that change the database first read the CAccessReg lock flag and refuse to run while it is
 * nonzero, then set it for the duration. A timer started in Load performs the first database read,
 * and context-menu items add or delete rows, import and export CSV files, and open FrmGetUserInfo
 * for one or all servers.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Odbc;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.GridStyle;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// Summary description for CtlgrdDomainServer.
	/// </summary>
	public class CtlgrdDomainServer : System.Windows.Forms.UserControl
	{
	 
		#region Member variables
		/// <summary>
		/// Row that the context menu, deletion and the timer's reselection act on; SelectRow,
		/// MouseDown and the menu Popup handler keep it current.
		/// </summary>
		private int rowSelect = 0;
		/// <summary>
		/// Row index that was current before the latest cell change;
		/// grdDomainServer_CurrentCellChanged compares it with the new row to decide whether the
		/// row just left must be saved through ProcessChange.
		/// </summary>
		private int rowLastSelect = 0;
		/// <summary>
		/// Row cap enforced by add-line, CSV read and CSV import; FillUserInfo only disables view
		/// appends when the database already holds more.
		/// </summary>
		private const int MAX_LINE = 800;
		/// <summary>
		/// Byte limit for server names and, through the same constant, for login names;
		/// GetByteLength measures it in Encoding.Default bytes rather than characters.
		/// </summary>
		private const int MAX_DOMAIN_LENGTH = 128;
		private const int MAX_IP_LENGTH = 15;
		private const int MAX_USER_LENGTH = 128;
		private const int MAX_PWD_LENGTH = 32;
		private const int MAX_COLUM_LENTH = 4;
		private string ERROR_MESSAGE_TITLE;
		/// <summary>
		/// Set when a cell failed validation and the handler moved the current cell back; the move
		/// re-enters grdDomainServer_CurrentCellChanged, and this flag makes RequireCheck return
		/// false there so the same cell is not validated twice, and keeps the column editable.
		/// </summary>
		private bool isChecked = false;
		/// <summary>
		/// Result of the most recent ProcessChange run from the cell-change handler; IsClosable
		/// resets it to true, moves the current cell to trigger a save, and then reads it.
		/// </summary>
		private bool isThisRowSaved = true;
		/// <summary>
		/// Backing table for the grid; the designer replaces this instance in InitializeComponent
		/// and FillUserInfo adds the nine columns on the first timer tick.
		/// </summary>
		private DataTable dt=new DataTable("");
		private DataRow dr;
		/// <summary>
		/// Cell that was current before the latest change; its column number chooses which column
		/// check runs in grdDomainServer_CurrentCellChanged.
		/// </summary>
		private DataGridCell cellLastSelect;
		/// <summary>
		/// Sentinel returned by GetUserInputType when the query fails or finds no row, kept
		/// distinct from real input-type values such as "2".
		/// </summary>
		private const string DB_ERROR = "DB_ERROR";

		/// <summary>
		/// Column and direction of the last header-click sort; CanSort turns on at the first sort
		/// and makes the Paint handler draw the arrow.
		/// </summary>
		private GridStyle.SortStyle sortStyle;
		/// <summary>
		/// True when the last mouse-down landed on a data row; the double-click handler refuses to
		/// start editing otherwise.
		/// </summary>
		private bool bValid;
		/// <summary>
		/// Set in Load so that the first timer tick loads the data; every later tick only restores
		/// the row selection.
		/// </summary>
		private bool isFirstRun;

		private DataView dv;
		private DataGrid.HitTestInfo hit;
		private System.Windows.Forms.DataGrid grdDomainServer;
		private System.Windows.Forms.MenuItem mnuCSVRead;
		private System.Windows.Forms.MenuItem mnuCSVSave;
		private System.Windows.Forms.MenuItem mnuAddLine;
		private System.Windows.Forms.MenuItem mnuDelLine;
		private System.Windows.Forms.MenuItem mnuGetUserInfo;
		private System.Windows.Forms.MenuItem mnuGetAllUserInfo;
		private System.Windows.Forms.ContextMenu mnuPopDomainServer;
		private System.Windows.Forms.Timer timFillGrid;
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		private GridStyle.TextColumnStyle columnStyleServer;
		private GridStyle.TextColumnStyle columnStyleIP;
		private GridStyle.TextColumnStyle columnStyleAccount;
		private GridStyle.TextColumnStyle columnStylePWD;
		private GridStyle.TextColumnStyle columnStyleStatus;
		private System.Windows.Forms.DataGridTextBoxColumn columnStyleServer1;
		private System.Windows.Forms.DataGridTextBoxColumn columnStyleIP1;
		private System.Windows.Forms.DataGridTextBoxColumn columnStyleAccount1;
		private System.Windows.Forms.DataGridTextBoxColumn columnStylePWD1;
	 
		private System.Windows.Forms.ImageList imlUpDown;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor and Destructor
		/// <summary>
		/// Builds the designer controls and then attaches the table and column styles; SetGirdStyle
		/// needs the objects InitializeComponent creates, so the order cannot be swapped.
		/// </summary>
		public CtlgrdDomainServer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			SetGirdStyle();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CtlgrdDomainServer));
			this.grdDomainServer = new System.Windows.Forms.DataGrid();
			this.mnuPopDomainServer = new System.Windows.Forms.ContextMenu();
			this.mnuCSVRead = new System.Windows.Forms.MenuItem();
			this.mnuCSVSave = new System.Windows.Forms.MenuItem();
			this.mnuAddLine = new System.Windows.Forms.MenuItem();
			this.mnuDelLine = new System.Windows.Forms.MenuItem();
			this.mnuGetUserInfo = new System.Windows.Forms.MenuItem();
			this.mnuGetAllUserInfo = new System.Windows.Forms.MenuItem();
			this.tableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.columnStyleServer = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.columnStyleIP = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.columnStyleAccount = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.columnStylePWD = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.columnStyleStatus = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.columnStyleServer1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnStyleIP1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnStyleAccount1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.columnStylePWD1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dt = new System.Data.DataTable();
			this.timFillGrid = new System.Windows.Forms.Timer(this.components);
			this.imlUpDown = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdDomainServer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dt)).BeginInit();
			this.SuspendLayout();
			// 
			// grdDomainServer
			// 
			this.grdDomainServer.AllowNavigation = false;
			this.grdDomainServer.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdDomainServer.CaptionVisible = false;
			this.grdDomainServer.ContextMenu = this.mnuPopDomainServer;
			this.grdDomainServer.DataMember = "";
			this.grdDomainServer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdDomainServer.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdDomainServer.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.grdDomainServer.Location = new System.Drawing.Point(0, 0);
			this.grdDomainServer.Name = "grdDomainServer";
			this.grdDomainServer.PreferredColumnWidth = 167;
			this.grdDomainServer.PreferredRowHeight = 10;
			this.grdDomainServer.Size = new System.Drawing.Size(984, 408);
			this.grdDomainServer.TabIndex = 0;
			this.grdDomainServer.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdDomainServer_KeyDown);
			this.grdDomainServer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdDomainServer_MouseDown);
			this.grdDomainServer.KeyUp += new System.Windows.Forms.KeyEventHandler(this.grdDomainServer_KeyUp);
			this.grdDomainServer.Click += new System.EventHandler(this.grdDomainServer_Click);
			this.grdDomainServer.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdDomainServer_KeyPress);
			this.grdDomainServer.DoubleClick += new System.EventHandler(this.grdDomainServer_DoubleClick);
			this.grdDomainServer.CurrentCellChanged += new System.EventHandler(this.grdDomainServer_CurrentCellChanged);
			this.grdDomainServer.Paint += new System.Windows.Forms.PaintEventHandler(this.grdDomainServer_Paint);
			// 
			// mnuPopDomainServer
			// 
			this.mnuPopDomainServer.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.mnuCSVRead,
																								this.mnuCSVSave,
																								this.mnuAddLine,
																								this.mnuDelLine,
																								this.mnuGetUserInfo,
																								this.mnuGetAllUserInfo});
			this.mnuPopDomainServer.Popup += new System.EventHandler(this.mnuPopDomainServer_Popup);
			// 
			// mnuCSVRead
			// 
			this.mnuCSVRead.Index = 0;
			this.mnuCSVRead.Text = "CSVﾌｧｲﾙ取り込み（&R）";
			this.mnuCSVRead.Click += new System.EventHandler(this.mnuCSVRead_Click);
			// 
			// mnuCSVSave
			// 
			this.mnuCSVSave.Index = 1;
			this.mnuCSVSave.Text = "CSVﾌｧｲﾙ保存(&W)";
			this.mnuCSVSave.Click += new System.EventHandler(this.mnuCSVSave_Click);
			// 
			// mnuAddLine
			// 
			this.mnuAddLine.Index = 2;
			this.mnuAddLine.Text = "行追加(&A)";
			this.mnuAddLine.Click += new System.EventHandler(this.mnuAddLine_Click);
			// 
			// mnuDelLine
			// 
			this.mnuDelLine.Index = 3;
			this.mnuDelLine.Text = "行削除(&D)";
			this.mnuDelLine.Click += new System.EventHandler(this.mnuDelLine_Click);
			// 
			// mnuGetUserInfo
			// 
			this.mnuGetUserInfo.Index = 4;
			this.mnuGetUserInfo.Text = "ﾕｰｻﾞｰ情報取得（&G）";
			this.mnuGetUserInfo.Click += new System.EventHandler(this.mnuGetUserInfo_Click);
			// 
			// mnuGetAllUserInfo
			// 
			this.mnuGetAllUserInfo.Index = 5;
			this.mnuGetAllUserInfo.Text = "ﾕｰｻﾞｰ情報一括取得(&T)";
			this.mnuGetAllUserInfo.Click += new System.EventHandler(this.mnuGetAllUserInfo_Click);
			// 
			// tableStyle
			// 
			this.tableStyle.DataGrid = null;
			this.tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyle.MappingName = "";
			this.columnStyleServer.Format = "";
			this.columnStyleServer.FormatInfo = null;
			this.columnStyleServer.IsIPAddress = false;
			this.columnStyleServer.MappingName = "";
			this.columnStyleServer.PassWordChar = '\0';
			this.columnStyleServer.Text = "";
			this.columnStyleServer.Width = -1;
			this.columnStyleIP.Format = "";
			this.columnStyleIP.FormatInfo = null;
			this.columnStyleIP.IsIPAddress = false;
			this.columnStyleIP.MappingName = "";
			this.columnStyleIP.PassWordChar = '\0';
			this.columnStyleIP.Text = "";
			this.columnStyleIP.Width = -1;
			this.columnStyleAccount.Format = "";
			this.columnStyleAccount.FormatInfo = null;
			this.columnStyleAccount.IsIPAddress = false;
			this.columnStyleAccount.MappingName = "";
			this.columnStyleAccount.PassWordChar = '\0';
			this.columnStyleAccount.Text = "";
			this.columnStyleAccount.Width = -1;
			this.columnStylePWD.Format = "";
			this.columnStylePWD.FormatInfo = null;
			this.columnStylePWD.IsIPAddress = false;
			this.columnStylePWD.MappingName = "";
			this.columnStylePWD.PassWordChar = '\0';
			this.columnStylePWD.Text = "";
			this.columnStylePWD.Width = -1;
			this.columnStyleStatus.Format = "";
			this.columnStyleStatus.FormatInfo = null;
			this.columnStyleStatus.IsIPAddress = false;
			this.columnStyleStatus.MappingName = "";
			this.columnStyleStatus.PassWordChar = '\0';
			this.columnStyleStatus.Text = "";
			this.columnStyleStatus.Width = -1;
			this.columnStyleServer1.Format = "";
			this.columnStyleServer1.FormatInfo = null;
			this.columnStyleServer1.MappingName = "";
			this.columnStyleServer1.Width = -1;
			this.columnStyleIP1.Format = "";
			this.columnStyleIP1.FormatInfo = null;
			this.columnStyleIP1.MappingName = "";
			this.columnStyleIP1.Width = -1;
			this.columnStyleAccount1.Format = "";
			this.columnStyleAccount1.FormatInfo = null;
			this.columnStyleAccount1.MappingName = "";
			this.columnStyleAccount1.Width = -1;
			this.columnStylePWD1.Format = "";
			this.columnStylePWD1.FormatInfo = null;
			this.columnStylePWD1.MappingName = "";
			this.columnStylePWD1.Width = -1;
			// 
			// timFillGrid
			// 
			this.timFillGrid.Tick += new System.EventHandler(this.timFillGrid_Tick);
			// 
			// imlUpDown
			// 
			this.imlUpDown.ImageSize = new System.Drawing.Size(8, 8);
			this.imlUpDown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlUpDown.ImageStream")));
			this.imlUpDown.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CtlgrdDomainServer
			// 
			this.Controls.Add(this.grdDomainServer);
			this.Name = "CtlgrdDomainServer";
			this.Size = new System.Drawing.Size(984, 408);
			this.Resize += new System.EventHandler(this.CtlgrdDomainServer_Resize);
			this.Load += new System.EventHandler(this.CtlgrdDomainServer_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdDomainServer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dt)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Attaches the single table style to the grid and binds the nine column styles by
		/// MappingName to the DataTable column names that FillUserInfo later creates.
		/// </summary>
		private void SetGirdStyle()
		{
			columnStylePWD=new GridStyle.TextColumnStyle();

			this.grdDomainServer.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {this.tableStyle});
			tableStyle.DataGrid = this.grdDomainServer;
			tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			tableStyle.MappingName = "";
			// Row headers are hidden, so the whole-row selection made by SelectRow is the only row
			// marker the user sees.
			tableStyle.RowHeadersVisible = false;
			tableStyle.RowHeaderWidth = 0;
			// Built-in sorting stays off because header clicks re-query the database in
			// FillSortDB; sorting the view would break the row-index pairing with the hidden
			// columns.
			tableStyle.AllowSorting = false;
			// Marks the IP column for the TextColumnStyle IP-address handling, the only column
			// style with this flag set.
			this.columnStyleIP.IsIPAddress = true;
			tableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																									 this.columnStyleServer,
																									 this.columnStyleIP,
																									 this.columnStyleAccount,
																									 this.columnStylePWD,
																									 this.columnStyleStatus,
																									 this.columnStyleServer1,
																									 this.columnStyleIP1,
																									 this.columnStyleAccount1,
																									 this.columnStylePWD1
																								 });

			this.columnStyleServer.Format = "";
			this.columnStyleServer.FormatInfo = null;
			this.columnStyleServer.HeaderText = "ドメインサーバ名";
			this.columnStyleServer.MappingName = "ServerName";
			this.columnStyleServer.Width = 75;			
			// All columns start read-only; DoEdit sets CanEdit on one column when editing starts
			// and the cell-change handler clears it again.
			this.columnStyleServer.CanEdit=false;
			this.columnStyleServer.DataCheck += new TORTELIO.PrintBarrier.GridStyle.CheckEventHandler(this.columnStyleServer_DataCheck);

			this.columnStyleIP.Format = null;
			this.columnStyleIP.FormatInfo = null;
			this.columnStyleIP.HeaderText = "IPアドレス";
			this.columnStyleIP.MappingName = "IP";
			this.columnStyleIP.Width = 75;
			this.columnStyleIP.CanEdit=false;

			this.columnStyleAccount.Format = "";
			this.columnStyleAccount.FormatInfo = null;
			this.columnStyleAccount.HeaderText = "ログイン名";
			this.columnStyleAccount.MappingName = "Account";
			this.columnStyleAccount.Width = 75;			
			this.columnStyleAccount.CanEdit=false;

			this.columnStylePWD.Format = null;
			this.columnStylePWD.FormatInfo = null;
			this.columnStylePWD.HeaderText = "パスワード";
			this.columnStylePWD.MappingName = "Password";
			// Password text is drawn masked with '*' while the cell value stays the real password.
			this.columnStylePWD.PassWordChar = '*';
			this.columnStylePWD.Width = 75;
			this.columnStylePWD.CanEdit=false;

			this.columnStyleStatus.Format = "";
			this.columnStyleStatus.FormatInfo = null;
			this.columnStyleStatus.HeaderText = "データ取得状況";
			this.columnStyleStatus.MappingName = "Status";
			this.columnStyleStatus.CanEdit=false;
			this.columnStyleStatus.Width = 75;

			// Columns 5-8 hold the last saved copies of columns 0-3; width 0 hides them, and the
			// cell-change handler redirects the cursor whenever navigation reaches column 5 or
			// beyond.
			this.columnStyleServer1.Format = "";
			this.columnStyleServer1.FormatInfo = null;
			this.columnStyleServer1.MappingName = "ServerName1";
			this.columnStyleServer1.Width = 0;
			this.columnStyleIP1.Format = "";
			this.columnStyleIP1.FormatInfo = null;
			this.columnStyleIP1.MappingName = "IP1";
			this.columnStyleIP1.Width = 0;
			this.columnStyleAccount1.Format = "";
			this.columnStyleAccount1.FormatInfo = null;
			this.columnStyleAccount1.MappingName = "Account1";
			this.columnStyleAccount1.Width = 0;
			this.columnStylePWD1.Format = "";
			this.columnStylePWD1.FormatInfo = null;
			this.columnStylePWD1.MappingName = "Password1";
			this.columnStylePWD1.Width = 0;
		}

		///<summary>
		/// IsStringRecord フィールドが文字列を含むかどうかチェック
		/// </summary>
		/// <param name="strRecord">インポート・エクスポートファイルのレコード</param>
		/// <param name="colNum">チェックのフィールド開始番号</param>
		/// <return>true：存在する　false:存在しない</return>
		private bool IsStringRecord(string strRecord,int colNum)
		{
			int nFirst = 0;
			int nNext  = strRecord.IndexOf(',', nFirst);
			if (nNext == -1)
			{
				return false;
			}
			string str = strRecord.Substring(nFirst, nNext - nFirst - 1);
			nFirst = nNext + 1;
			nNext = strRecord.IndexOf(',', nFirst);
			if (nNext == -1)
			{
				return false;
			}
			string str1 = strRecord.Substring(nFirst, nNext - nFirst - 1);
			return true;
		}

		#region event handling procedures
		/// <summary>
		/// 追加行イベントハンドリング
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuAddLine_Click(object sender, System.EventArgs e)
		{
			// A nonzero lock flag means another database operation holds the lock, so the row is
			// not added and a warning is shown.
			if( 0 != CAccessReg.CReadRegADLock() )
			{
                MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
									, Common.GetResourceString("ERROR_MESSAGE_TITLE")
									, MessageBoxButtons.OK
									, MessageBoxIcon.Warning);
				return ;
			}
			// The lock is held only around the row append and released at the end whether the row
			// was added or the cap was reached.
			CAccessReg.CSetRegADLock(1);

				int nRowLen = dt.Rows.Count;
				// Example: with 800 rows, 800 < 800 is false and the warning appears; with 799 a
				// blank row is appended, making 800.
				if ( nRowLen < MAX_LINE )
				{
					// A new row has every cell, including hidden column 5, empty, which makes
					// IsAddRow treat it as never saved and ProcessChange insert it later.
					dr = dt.NewRow();
					dr[0]="";
					dr[1]="";
					dr[2]="";
					dr[3]="";
					dr[4]="";
					dr[5]="";
					dr[6]="";
					dr[7]="";
					dr[8]="";
					dt.Rows.Add(dr);
					dv=dt.DefaultView;
					// Moving the current cell to the new row fires the cell-change handler, which
					// saves the row previously being edited.
					grdDomainServer.CurrentCell=new DataGridCell(dt.Rows.Count - 1, 0);
				}
				else
				{
					string str = Common.GetResourceString("MES_USERGET_DC_800");
					MessageBox.Show(str, ERROR_MESSAGE_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				};

			CAccessReg.CSetRegADLock(0);
		}

		/// <summary>
		/// 行削除イベントハンドリング
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuDelLine_Click(object sender, System.EventArgs e)
		{
			// The deletion path is chosen by IsRowNull and RequireDelete; the confirmation dialog
			// and the DeleteDB call come only when the row has content or has a saved name in
			// hidden column 5.
			if( 0 != CAccessReg.CReadRegADLock() )
			{
                MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
									, Common.GetResourceString("ERROR_MESSAGE_TITLE")
									, MessageBoxButtons.OK
									, MessageBoxIcon.Warning);
				return ;
			}
			CAccessReg.CSetRegADLock(1);

			// A row that has visible content, or was saved earlier and has since been cleared,
			// needs confirmation and database deletion; a never-saved blank row is removed locally
			// in the else branch.
			if ( (false == IsRowNull(rowSelect)) || RequireDelete(rowSelect) )
			{
				
				string str = Common.GetResourceString("MES_USERGET_DC_DEL", "\n");

				DialogResult dr = MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

				if ( DialogResult.OK == dr )
				{
					((FrmMain)base.FindForm()).Cursor=Cursors.WaitCursor;
					// DeleteDB removes the server by its saved name in hidden column 5 together
					// with its groups, accounts and relations in one transaction; on failure it
					// shows the error and nothing is removed from the grid.
					bool bDeleted = DeleteDB(rowSelect);
					((FrmMain)base.FindForm()).Cursor=Cursors.Default;
					if( bDeleted )
					{						
						dv = dt.DefaultView;
						// FillUserInfo turned AllowDelete off on the default view, so it is
						// switched on only for this one removal and switched off again.
						dv.AllowDelete=true;
						dv.Delete(rowSelect);
						dv.AllowDelete=false;
						
						dt.AcceptChanges();
						grdDomainServer.Update();
						dv = dt.DefaultView;
						if ( dt.Rows.Count > 0 )
						{
							// Example: with 5 rows left and rowSelect 2, the cursor stays on row
							// 2; if rowSelect was 5 (the old last row), it is clamped to 4.
							if (rowSelect < dt.Rows.Count - 1 && rowSelect > -1)
							{
								grdDomainServer.CurrentCell = new DataGridCell(rowSelect, 0);
							}
							else
							{
								rowSelect = dt.Rows.Count - 1;
								rowLastSelect = rowSelect;
								grdDomainServer.CurrentCell = new DataGridCell(rowSelect, 0);
							}
						}
					}
				}
				else
				{
					// Cancelling the deletion puts the saved values back into columns 0-3 and
					// releases the lock; this path returns before AddNullRow.
					RestoreOriginalColumn(rowSelect);	
					CAccessReg.CSetRegADLock(0);
					return;
				}
			}
			else
			{
				// A blank row with no saved name has no database record, so it is dropped from the
				// view only.
				dv = dt.DefaultView;
				dv.AllowDelete=true;
				dv.Delete(rowSelect);
				dv.AllowDelete=false;

				dt.AcceptChanges();
				dv = dt.DefaultView;
				grdDomainServer.Update();
				if ( dt.Rows.Count > 0 )
				{
					if (rowSelect < dt.Rows.Count - 1 && rowSelect > -1)
					{
						grdDomainServer.Select(rowSelect);
						rowLastSelect = rowSelect;
					}
					else
					{
						grdDomainServer.Select(dt.Rows.Count - 1);
						rowSelect = dt.Rows.Count - 1;
						rowLastSelect = rowSelect;
					}
				}
			}
			// Deleting may leave fewer than ten rows, and AddNullRow pads the table back up to ten
			// blank rows.
			AddNullRow();
			CAccessReg.CSetRegADLock(0);
		}
		/// <summary>
		/// current celll changed handling procedure
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// First validates the single cell just left, then saves the row just left when the row
			// changed, then redirects the cursor off hidden columns, and finally records the new
			// position for the next call.
			if( RequireCheck() )
			{
				// Only columns 0-2 are checked per cell; the password column has no check, and
				// column 4 is never editable.
				switch( cellLastSelect.ColumnNumber )
				{
					case 0:
						if( !CheckDomainColumn(rowLastSelect) )
						{
							isThisRowSaved = false;
							// On failure the bad column is restored from its hidden copy and the
							// cursor is moved back; that move re-enters this handler, where
							// isChecked stops RequireCheck from firing again.
							isChecked = true;
							RestoreOriginalColumn(rowLastSelect, 0);
							grdDomainServer.CurrentCell=cellLastSelect;
						}
						break;
					case 1:
						if( !CheckIPColumn(rowLastSelect) )
						{
							isThisRowSaved = false;
							isChecked = true;
							RestoreOriginalColumn(rowLastSelect, 1);
							grdDomainServer.CurrentCell=cellLastSelect;
						}
						break;
					case 2:
						if( !CheckUserColumn(rowLastSelect) )
						{
							isThisRowSaved = false;
							isChecked = true;
							RestoreOriginalColumn(rowLastSelect, 2);
							grdDomainServer.CurrentCell=cellLastSelect;
						}
						break;
				}
			}

			// After a successful move, edit mode on the newly current column is switched off, so
			// editing needs a new F2, double-click or key press; after a failed check the column
			// stays editable for correction.
			if( !isChecked )
			{
				switch(grdDomainServer.CurrentCell.ColumnNumber)
				{
					case 0:
						columnStyleServer.CanEdit=false;
						break;
					case 1:
						columnStyleIP.CanEdit=false;
						break;
					case 2:
						columnStyleAccount.CanEdit=false;
						break;
					case 3:
						columnStylePWD.CanEdit=false;
						break;
				}
			}
			isChecked = false;
			
			int nRowIndex = grdDomainServer.CurrentCell.RowNumber;

			if( -1 != grdDomainServer.CurrentRowIndex )
			{
				// The row just left is saved only when the row index really changed and still
				// exists; for example after deleting the last row, rowLastSelect can equal the new
				// row count and is skipped.
				if( grdDomainServer.CurrentRowIndex != rowLastSelect && rowLastSelect > -1 && rowLastSelect < dt.Rows.Count )
				{
					((FrmMain)base.FindForm()).Cursor=Cursors.WaitCursor;
					try
					{
						// An exception from ProcessChange counts as saved so that closing or
						// sorting is not blocked by it.
						isThisRowSaved = ProcessChange(rowLastSelect);
					}
					catch
					{
						isThisRowSaved = true;
					}
					((FrmMain)base.FindForm()).Cursor=Cursors.Default;
					
				}
				
				// Column 5 is the first hidden column, reached by moving right from the status
				// column; the cursor wraps to column 0 of the next row, or back to row 0 from the
				// last row.
				if( 5 == grdDomainServer.CurrentCell.ColumnNumber )
				{
					if ( grdDomainServer.CurrentRowIndex == dt.Rows.Count - 1 )
					{
						grdDomainServer.CurrentCell = new DataGridCell(0, 0);
					}
					else
					{
						grdDomainServer.CurrentCell = new DataGridCell(grdDomainServer.CurrentRowIndex + 1, 0);
					};
				}
				else if( grdDomainServer.CurrentCell.ColumnNumber > 5 )
				{
					// Any column past 5 sends the cursor back to the status column (4) on the same
					// row, or to row 0 column 0 when already on row 0.
					if ( grdDomainServer.CurrentRowIndex > 0 )
					{
						grdDomainServer.CurrentCell = new DataGridCell(grdDomainServer.CurrentRowIndex, 4);
					}
					else
					{
						grdDomainServer.CurrentCell = new DataGridCell(0, 0);
					};
				};
			}

			try
			{
				// Keeps exactly one row highlighted; SelectRow also updates rowSelect.
				if( !grdDomainServer.IsSelected(grdDomainServer.CurrentRowIndex) )
				{
					SelectRow(grdDomainServer.CurrentRowIndex);
				}
			}

			catch{}

			// Stored for the next cell change, where cellLastSelect chooses the column check and
			// rowLastSelect the row to save.
			cellLastSelect = grdDomainServer.CurrentCell;
			rowLastSelect = grdDomainServer.CurrentRowIndex;

			// The timer's reselection only runs while the first or last row is selected; on other
			// rows it is switched off.
			if( rowSelect == dt.Rows.Count - 1 || rowSelect == 0 )
			{
				timFillGrid.Enabled = true;
			}
			else
			{
				timFillGrid.Enabled = false;
			}

			grdDomainServer.Focus();
		}

		/// <summary>
		/// マウス押下時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Menu availability is decided here from the hit test, before the context menu's Popup
			// handler refines it.
			hit = grdDomainServer.HitTest(e.X, e.Y);

			// bValid is shared with the double-click handler: a click outside any row disables
			// editing by double-click as well as deleting and fetching.
			mnuDelLine.Enabled = bValid = ( -1 != hit.Row );
			mnuGetUserInfo.Enabled = (bValid);
			mnuCSVSave.Enabled = dt.Rows.Count > 0;

			//列ヘッダの左クリック
			if( DataGrid.HitTestType.ColumnHeader == hit.Type )
			{
				// Only the server name, IP and login name headers (columns 0-2) sort; FillSortDB
				// has an ORDER BY clause for exactly these three.
				if ( hit.Column < 3 )
				{
					if( MouseButtons.Left == e.Button )
					{
						// Reading IsClosable moves the current cell to force the pending row to be
						// saved; sorting reloads from the database and would otherwise discard
						// unsaved edits.
						if( IsClosable )
						{
							sortStyle.CanSort = true;
							sortStyle.AscOrDesc = !sortStyle.AscOrDesc;
							sortStyle.Column = hit.Column;
							FillSortDB();
							grdDomainServer.Invalidate();
						}
					}
				}
			}
			else if( DataGrid.HitTestType.Cell == hit.Type )
			{
				if( MouseButtons.Right == e.Button )
				{
					// A right click moves the cursor to the clicked cell first, which also saves
					// the row being left, so the menu acts on the clicked row.
					grdDomainServer.CurrentCell = new DataGridCell(hit.Row, hit.Column);
					rowSelect = hit.Row;
					SelectRow(hit.Row);
					string sDomain=grdDomainServer[hit.Row,0].ToString();
					string sIp=grdDomainServer[hit.Row,1].ToString();
					string sAccount=grdDomainServer[hit.Row,2].ToString();
					string sPwd=grdDomainServer[hit.Row,3].ToString();
					// Fetching user information is pointless for a row whose four visible cells
					// are all empty.
					if ( sDomain.Equals("") && sIp.Equals("")  && sAccount.Equals("") && sPwd.Equals("") )
					{
						mnuGetUserInfo.Enabled = false;
					}
					else
					{
						mnuGetUserInfo.Enabled = true;
					}
				}
			}

		}

		/// <summary>
		/// check if the domain string is legel string
		/// </summary>
		/// <param name="strDomain"></param>
		/// <returns></returns>
		private bool CheckDomain(string strDomain)
		{
			// The character class rejects space through comma, '.', '/', ':' through '@', '['
			// through '^', '`' and '{' through 0x80, leaving letters, digits, '-' and '_' among
			// ASCII; the second pattern rejects all-digit names. Example: "SRV-01" passes, "12345"
			// and "corp.local" fail.
			string type = @"^([^\x20-\x2C\x2E\x2F\x3A-\x40\x5B-\x5E\x60\x7B-\x80])+$";
			string number = "^([0-9])+$";

			System.Text.RegularExpressions.Regex Typereg = new System.Text.RegularExpressions.Regex(type);
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(number);

			if (Typereg.IsMatch(strDomain) == true && reg.IsMatch(strDomain) == false)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// check if the user name is legel
		/// </summary>
		/// <param name="strUserName"></param>
		/// <returns></returns>
		private bool CheckUserName(string strUserName)
		{
			// Blank or all-space names fail before the pattern runs.
			if (strUserName.Trim().Length < 1)
			{
				return false;
			}

			// Every run of the pattern must start with a character other than '.' and none of | *
			// + = < > ? : ; , / \ " [ ] may appear anywhere. Example: "j.smith" passes, ".smith"
			// and "a/b" fail.
			string str = @"^([^\|*+=<>?:;,/\\.\x22\x5B\x5D]+[^\|*+=<>?:;,/\\\x22\x5B\x5D]*)+$";

			System.Text.RegularExpressions.Regex reg =
				new System.Text.RegularExpressions.Regex(@str);
			if(reg.IsMatch(strUserName))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// check if the IP string is a legel IP
		/// </summary>
		/// <param name="strAddr"></param>
		/// <returns></returns>
		private bool CheckIPAddr(string strAddr)
		{
			string str = @"^(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])$";
			System.Text.RegularExpressions.Regex reg =
				new System.Text.RegularExpressions.Regex(@str);

			if(reg.IsMatch(strAddr))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// fill the table from database at first time
		/// </summary>
		private void FillUserInfo()
		{
			// Runs once, from the first timer tick: it defines the table schema, loads every
			// server row, pads with blank rows, binds the grid, sizes the columns and puts the
			// cursor at the top left.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

			// define 9 columns in the table 
			dt.Columns.Add(new DataColumn("ServerName",typeof(string)));
			dt.Columns.Add(new DataColumn("IP",typeof(string)));
			dt.Columns.Add(new DataColumn("Account",typeof(string)));
			dt.Columns.Add(new DataColumn("Password",typeof(string)));
			dt.Columns.Add(new DataColumn("Status",typeof(string)));
			dt.Columns.Add(new DataColumn("ServerName1",typeof(string)));
			dt.Columns.Add(new DataColumn("IP1",typeof(string)));
			dt.Columns.Add(new DataColumn("Account1",typeof(string)));
			dt.Columns.Add(new DataColumn("Password1",typeof(string)));

			// initialize it is ""
			for ( int i = 0; i < 9; i ++)
			{
				// An empty-string default lets later code call ToString and Trim on any cell
				// without null or DBNull checks.
				dt.Columns[i].DefaultValue="";
			}

			// define the max lenth
			dt.Columns[0].MaxLength = MAX_DOMAIN_LENGTH;
			// These limits cap values stored in the table; the editor text boxes receive matching
			// limits further down once the grid is bound.
			dt.Columns[1].MaxLength = MAX_IP_LENGTH;
			dt.Columns[2].MaxLength = MAX_DOMAIN_LENGTH;
			dt.Columns[3].MaxLength = MAX_PWD_LENGTH;
			dt.Columns[4].MaxLength = 100;

			// get the columns sequence since there maybe have two columns update the viewer ,or viewer will crash
			DataView dataView=dt.DefaultView;
			// With AllowNew off the grid shows no append row, so rows are only added through code
			// such as the add-line menu, and AllowDelete is switched on only briefly for
			// deletions.
			dataView.AllowNew=false;
			dataView.AllowDelete=false;

			// get table data and fill the table
			string strSql = "SELECT Name,IP,ISNULL(Account,''),ISNULL(Password,''),UserInputType";
            // ISNULL turns missing account and password values into empty strings, so GetString
            // does not fail on them.
            strSql += " FROM T_DomainServerInfo";

			try
			{
				//create Odbc reader
                OdbcDataReader dbReader = CAccessDB.QueryTable(strSql);

				//ストアドファンクションcall 及びクエリーを発行
				//取得したドメイン情報からDataSet＿DS　作成
				while (dbReader.Read())
				{
					//new a datarow
					dr = dt.NewRow();
					dr[0] = dbReader.GetString(0);
					dr[1] = dbReader.GetString(1);
					dr[2] = dbReader.GetString(2);
					dr[3] = dbReader.GetString(3);
					// An input type of "2" marks a server whose users came from CSV; the status
					// column gets a resource text that the key and double-click handlers compare
					// against to block editing of such rows.
					switch(dbReader.GetString(4))
					{
						case "2":
							dr[4] = Common.GetResourceString("MES_PB3LUP_USERGET_CSVSTATE");
							break;
						default:
							dr[4] = "";
							break;
					}
					// Each hidden column gets the same database value as its visible column, so a
					// freshly loaded row compares as unchanged in IsRowChanged.
					dr[5] = dbReader.GetString(0);
					dr[6] = dbReader.GetString(1);
					dr[7] = dbReader.GetString(2);
					dr[8] = dbReader.GetString(3);
					dt.Rows.Add(dr);
				}
				int nCount = dt.Rows.Count;
				if (dt.Rows.Count > MAX_LINE)
				{
					DataView dv = dt.DefaultView;
					dv.AllowNew = false;
				}

				// Accepting changes makes the loaded rows Unchanged in the DataTable.
				dt.AcceptChanges();
				dbReader.Close();
			}
			catch(Exception Error ) 
			{
				System.Windows.Forms.MessageBox.Show(Error.Message, ERROR_MESSAGE_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			// Padding with blank rows happens even after a load error, so the grid always shows at
			// least ten rows.
			AddNullRow();
			grdDomainServer.DataSource=dt;

			System.Windows.Forms.Cursor.Current = Cursors.Default;

			// Example: a grid 984 pixels wide gives 196, so the name column is 216, the IP, login
			// and password columns 196 each and the status column 171, 975 in total.
			int nWidth = grdDomainServer.Width / 5;
			grdDomainServer.TableStyles[0].GridColumnStyles[0].Width = nWidth + 20;

			for (int i = 1; i < 4; i++)
			{
				grdDomainServer.TableStyles[0].GridColumnStyles[i].Width = nWidth;
			}
			grdDomainServer.TableStyles[0].GridColumnStyles[4].Width = nWidth - 25;

			// With rows present, the selection starts on row 0 and the previous-row tracking
			// starts there too, so the first cell change compares against row 0.
			if (dt.Rows.Count > 0)
			{
				rowSelect = 0;
				rowLastSelect = 0;
				grdDomainServer.Select(rowSelect);
			}
			// Editor text boxes get the same caps as the table columns; the login column uses the
			// server-name limit here as well.
			columnStyleServer.TextBox.MaxLength = MAX_DOMAIN_LENGTH;
			columnStyleIP.TextBox.MaxLength = MAX_IP_LENGTH;
			columnStyleAccount.TextBox.MaxLength = MAX_DOMAIN_LENGTH;
			columnStylePWD.TextBox.MaxLength = MAX_PWD_LENGTH;
			tableStyle.AllowSorting = false;
			columnStyleIP.CanEdit=false;
			
			this.grdDomainServer.Focus();
			// Setting the current cell fires the cell-change handler once with the initial row and
			// cell.
			grdDomainServer.CurrentCell = new DataGridCell(0,0);
			FrmMain frm = (FrmMain)this.FindForm();
			frm.SetStatusBar(Common.GetResourceString("IDS_USERGET_GETUSER"));
		}

		/// <summary>
		/// check if the row chanaged
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool IsRowChanged(int nRowIndex)
		{
            // Returns true when the row differs from its saved copy in a way that needs
            // ProcessChange to write it; a difference only in letter case of the server name or
            // login name is written straight to the database here and reported as no change. It
            // also trims the stored name, IP and login values as a side effect.
            int nRowCount = dt.Rows.Count;
			if (nRowIndex > nRowCount - 1 || nRowIndex < 0)
			{
				return false;
			}
			else
			{
				// Server names compare case-insensitively, so "Corp" edited to "CORP" falls
				// through to the branch below rather than reporting a change.
				dt.Rows[nRowIndex][0] = dt.Rows[nRowIndex][0].ToString().Trim();

				//当前编错值是否与隐藏值相同
				if (grdDomainServer[nRowIndex, 0].ToString().Trim().ToUpper() != grdDomainServer[nRowIndex, 5].ToString().Trim().ToUpper())
				{
					return true;
				}
				else
				{
					//隐藏值更新为当前编辑值
					if (grdDomainServer[nRowIndex, 0].ToString().Trim() != grdDomainServer[nRowIndex, 5].ToString().Trim())
					{
						// A case-only rename is applied at once through UpdateDomainName across
						// the group tables and the server table.
						UpdateDomainName(nRowIndex);
					}

					// IP addresses compare exactly after trimming, so any edit there reports a
					// change.
					dt.Rows[nRowIndex][1] = dt.Rows[nRowIndex][1].ToString().Trim();

					//当前编错值是否与隐藏值相同
					if (grdDomainServer[nRowIndex, 1].ToString().Trim() != grdDomainServer[nRowIndex, 6].ToString().Trim())
					{
						return true;
					}

					dt.Rows[nRowIndex][2] = dt.Rows[nRowIndex][2].ToString().Trim();

						//当前编辑值是否与隐藏值相同
					if (grdDomainServer[nRowIndex, 2].ToString().Trim().ToUpper() != grdDomainServer[nRowIndex, 7].ToString().Trim().ToUpper())
					{
						return true;
					}
						//当前编辑值的用户名保存
					else if (grdDomainServer[nRowIndex, 2].ToString().Trim() != grdDomainServer[nRowIndex, 7].ToString().Trim())
					{
						// A case-only login change is written directly as an account update; a
						// failure here is ignored and the row still reports no change.
						string strSql = "UPDATE T_DomainServerInfo SET Account = '" 
							+ grdDomainServer[nRowIndex, 2].ToString().Replace("'", "''").Trim()
							+ "' WHERE Name = '" + grdDomainServer[nRowIndex, 0].ToString().Replace("'", "''").Trim() +"' ";
						
						try
						{
							CAccessDB.NonQuery(strSql);
						}
						catch{}						
					}

					// Passwords compare without trimming or case folding, so a changed trailing
					// space counts as a change.
					if (grdDomainServer[nRowIndex, 3].ToString() != grdDomainServer[nRowIndex, 8].ToString())
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// get the user number
		/// </summary>
		/// <param name="strInput"></param>
		/// <returns></returns>
		private int GetByteLength(string strInput)
		{
			// Byte count in the default encoding; a character outside ASCII may count as more than
			// one byte, so the 128-byte limit can allow fewer than 128 characters. Example: "abc"
			// counts 3.
			try
			{
				byte[] bytes = System.Text.Encoding.Default.GetBytes(@strInput);
				return bytes.Length;
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// check domain column
		/// </summary>
		/// <param name="nRow"></param>
		/// <returns></returns>
		private bool CheckDomainColumn(int nRow)
		{

			// Checks run in order (required, byte length, allowed characters, duplicate name) and
			// stop at the first failure with a warning; the stored value is trimmed first so later
			// checks and comparisons see the trimmed text.
			dt.Rows[nRow][0] = dt.Rows[nRow][0].ToString().Trim();
			if( ""==dt.Rows[nRow][0].ToString().Trim())
			{
				string str = Common.GetResourceString("MES_COMMON_MUSTINPUT",columnStyleServer.HeaderText);
				MessageBox.Show(str, ERROR_MESSAGE_TITLE, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check domain max length
			if (GetByteLength(dt.Rows[nRow][0].ToString()) > MAX_DOMAIN_LENGTH)
			{
				// The limit shown in the message is the byte limit, not a character count.
				string str = Common.GetResourceString("MES_COM_MAXLENTH",MAX_DOMAIN_LENGTH.ToString());
				MessageBox.Show(str, ERROR_MESSAGE_TITLE, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check domain illegel
			if (!CheckDomain(grdDomainServer[nRow, 0].ToString().Trim()))
			{
				string str = Common.GetResourceString("MES_USERGET_INPUT_SIGNAL");
				MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check domain repeat
			if (IsRepeat(nRow, 0))
			{
				// IsRepeat with column 0 compares names case-insensitively against every other
				// row, so "Corp" and "CORP" are duplicates.
				string str = Common.GetResourceString("MES_USERGET_LINE_REPEAT");
				MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// check IP column
		/// </summary>
		/// <param name="nRow"></param>
		/// <returns></returns>
		private bool CheckIPColumn(int nRow)
		{

			dt.Rows[nRow][1] = dt.Rows[nRow][1].ToString().Trim();
			if( ""==dt.Rows[nRow][1].ToString().Trim())
			{
				string str = Common.GetResourceString("MES_COMMON_MUSTINPUT",columnStyleIP.HeaderText);
				MessageBox.Show(str, ERROR_MESSAGE_TITLE, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check IP illegel
			if (!CheckIPAddr(grdDomainServer[nRow, 1].ToString().Trim()))
			{
				string str = Common.GetResourceString("MES_USERGET_INPUT_IP");
				MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check domain repeat
			if (IsRepeat(nRow, 1))
			{
				string str = Common.GetResourceString("MES_USERGET_LINE_REPEAT");
				MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// check User column
		/// </summary>
		/// <param name="nRow"></param>
		/// <returns></returns>
		private bool CheckUserColumn(int nRow)
		{
			// Same flow as the server-name check but without a duplicate test, so several servers
			// may use the same login name.
			dt.Rows[nRow][2] = dt.Rows[nRow][2].ToString().Trim();
			if( ""==dt.Rows[nRow][2].ToString().Trim())
			{
				string str = Common.GetResourceString("MES_COMMON_MUSTINPUT",columnStyleAccount.HeaderText);
				MessageBox.Show(str, ERROR_MESSAGE_TITLE, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check account max length
			if (GetByteLength(dt.Rows[nRow][2].ToString()) > MAX_DOMAIN_LENGTH)
			{
				// The login name shares MAX_DOMAIN_LENGTH (128), which equals MAX_USER_LENGTH.
				string str = Common.GetResourceString("MES_COM_MAXLENTH",MAX_DOMAIN_LENGTH.ToString());
				MessageBox.Show(str, ERROR_MESSAGE_TITLE, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			//check account illegel
			if (!CheckUserName(grdDomainServer[nRow, 2].ToString().Trim()))
			{
				string str = Common.GetResourceString("MES_USERGET_INPUT_USERNAME");
				MessageBox.Show(str, ERROR_MESSAGE_TITLE,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// check if the row is null
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool IsRowNull(int nRowIndex)
		{
			// Only the four visible editable columns count; the status column and the hidden saved
			// copies are ignored, so a saved row whose cells were all cleared still counts as
			// empty.
			for (int i = 0; i < 4; i++)
			{
				if (grdDomainServer[nRowIndex, i].ToString().Trim().Length > 0)
				{
					return false;

				}
			}
			return true;
		}

		/// <summary>
		/// check if the row is repeat
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool IsRepeat(int nRowIndex)
		{
			// Used for CSV import: an out-of-range index counts as a duplicate, and a row matches
			// another when the names are equal ignoring case or when IP objects built from column
			// 1 compare equal.
			if (nRowIndex < dt.Rows.Count)
			{
				// The IP column is compared through IP instances built from the cell text rather
				// than as raw strings.
				IP ipIndex = new IP(grdDomainServer[nRowIndex, 1].ToString());
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					if (i != nRowIndex)
					{
						if (grdDomainServer[i, 0].ToString().ToUpper() == grdDomainServer[nRowIndex, 0].ToString().ToUpper())
						{
							return true;
						}
						else
						{
							IP ip = new IP(grdDomainServer[i, 1].ToString());
							if (ip == ipIndex)
							{
								return true;
							}
						}
					}
				}
				return false;
			}
			else 
			{
				// An index past the last row returns true, so the caller treats the row as
				// unusable.
				return true;
			}
		}

		/// <summary>
		/// check if the row is repeat
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <param name="nColumn"></param>
		/// <returns></returns>
		private bool IsRepeat(int nRowIndex, int nColumn)
		{
			// Column 1 compares through IP instances; any other column compares upper-cased text,
			// so name checks ignore case.
			if (nColumn == 1)
			{
				IP ipIndex = new IP(grdDomainServer[nRowIndex, 1].ToString());
				for (int i = 0; i < dt.Rows.Count; i ++)
				{
					IP ip = new IP(grdDomainServer[i, 1].ToString());
					if (ip == ipIndex )
					{
						if ( i != nRowIndex )
						{
							return true;
						}
					}
				}
			}
			else
			{
				// A row never matches itself; blank rows match each other, but callers validate
				// non-empty values before asking.
				for (int i = 0; i < dt.Rows.Count; i ++)
				{
					if (grdDomainServer[i, nColumn].ToString().ToUpper() == grdDomainServer[nRowIndex, nColumn].ToString().ToUpper())
					{
						if ( i != nRowIndex )
						{
							return true;
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// insert new row to database 
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool InsertDB(int nRowIndex)
		{
			// UserInputType 1 marks a row entered in this grid, as opposed to "2" for CSV-sourced
			// servers; the password is stored untrimmed while the other values are trimmed.
			string strSql = " INSERT INTO  T_DomainServerInfo(Name,IP,Account,Password,UserInputType"

					+ ") VALUES( '" + grdDomainServer[nRowIndex, 0].ToString().Replace("'", "''").Trim()
					// IP?
					+ "', '" + grdDomainServer[nRowIndex, 1].ToString().Replace("'", "''").Trim()

					// userName
					+ "','" + grdDomainServer[nRowIndex, 2].ToString().Replace("'", "''").Trim()

					+ "','" + grdDomainServer[nRowIndex, 3].ToString().Replace("'", "''")

					+ "',1)";					
			
			try
			{
				// The insert runs in its own transaction; any exception rolls it back and the
				// caller restores the row from its hidden copy.
				CAccessDB.BeginTransaction();
				CAccessDB.NonQuery(strSql);
				CAccessDB.Commit();
				// The trimmed login name is written back to the table so the visible value matches
				// what was stored.
				dt.Rows[nRowIndex][2] = grdDomainServer[nRowIndex, 2].ToString().Trim();
			}
			catch
			{
				CAccessDB.Rollback();
				return false;
			}
			return true;
		}

		/// <summary>
		/// update database
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool UpdateDB(int nRowIndex)
		{
			
			// Only the account and password are updated, keyed by the visible name; renames and IP
			// changes go through DeleteAndInsertDB instead.
			string strSql = "UPDATE T_DomainServerInfo SET Account = '" 
				+ grdDomainServer[nRowIndex, 2].ToString().Replace("'", "''").Trim()

				+ "',Password = '" + grdDomainServer[nRowIndex, 3].ToString().Replace("'", "''")

				+ "' WHERE Name = '" + grdDomainServer[nRowIndex, 0].ToString().Replace("'", "''").Trim() +"' ";
						
			try
			{
				// A return of -1 from NonQuery is treated as a failed update.
				if ( -1 == CAccessDB.NonQuery(strSql))
				{
					return false;
				}
				dt.Rows[nRowIndex][2] = grdDomainServer[nRowIndex, 2].ToString().Trim();
			}
			catch
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// delete group default data
		/// </summary>
		/// <param name="ServerName">the name of server need to delete</param>
		private void DeleteSql(string ServerName)
		{
			// Removes, through the prdDeleteGroup stored procedure, each group linked to the
			// server whose parent is not itself listed in T_Group_Relation; it runs inside the
			// transaction the caller opened and is called before the table rows it queries are
			// deleted.
			ServerName = ServerName.Replace("'","''");
			// get the group id
			string strSql = "SELECT T_Group_Relation.new_id FROM " +
				"T_DM_Group, T_Group_Relation WHERE " +
				"T_DM_Group.id = T_Group_Relation.id AND " +
				"T_DM_Group.parent NOT IN (SELECT id FROM " +
				"T_Group_Relation) AND " +
				" T_Group_Relation.AD= '" + ServerName + "'";

			// A null DataSet means there is nothing to delete, and the method returns quietly.
			DataSet ds = CAccessDB.Fill(strSql);
			if(ds == null) return;

            // One stored-procedure call per selected group id; an exception is shown and the loop
            // moves on to the next id.
            for (int i = 0; i < ds.Tables[0].Rows.Count; i ++) 
            {
            	string sRet = "";
                try 
                {
             		OdbcCommand cmd = CAccessDB.connection.CreateCommand();
            		cmd.CommandType = CommandType.StoredProcedure;
                                
					// add input param
					cmd.Parameters.Add("@nGroupid",OdbcType.Int).Value = (int)(ds.Tables[0].Rows[i]["new_id"]);
                            
					// add output param
					OdbcParameter param = new OdbcParameter("@strReturn",OdbcType.VarChar,100);
                	param.Value = "";
                    cmd.Parameters.Add(param);
					
					cmd.CommandText = "{ call prdDeleteGroup(?,?) }";
					CAccessReg.CLogOut("CtlgrdDomainServer::DeleteSql call prdDeleteGroup(" + ds.Tables[0].Rows[i]["new_id"] + ")");
					// The call joins the caller's open transaction, so a later failure in the
					// caller rolls it back together with the other deletes.
					cmd.Transaction = CAccessDB.myTransaction;
					// Each call may run up to 600 seconds, which covers groups with many members.
					cmd.CommandTimeout = 600;
                    cmd.ExecuteNonQuery();
                	sRet = param.Value.ToString(); 
               } 
               catch(Exception e) 
               {
               		MessageBox.Show(e.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),
	                    		MessageBoxButtons.OK, MessageBoxIcon.Error);
               }
               // A non-empty output string from the procedure stops the loop, and the remaining
               // groups are not processed.
               if (!sRet.Equals("")) 
               {
                    break;
               }
            }		
		}

		/// <summary>
		/// delete row from database   
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool DeleteDB(int nRowIndex)
		{
			// The saved name in hidden column 5 is used because the visible name may have been
			// edited or cleared, as in ProcessChange's empty-row path.
			string serverName = grdDomainServer[nRowIndex, 5].ToString().Trim();
			try
			{
                // All deletions for the server run in one transaction, so a failure at any step
                // leaves the database as it was and returns false after showing the error.
                CAccessDB.BeginTransaction();

				DeleteServerRows(serverName);

            	CAccessDB.Commit();
			}
			catch( Exception e )
			{
                CAccessDB.Rollback();
				System.Windows.Forms.MessageBox.Show(e.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					    		MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// delete the server's groups, users, relations and info rows inside the open transaction
		/// </summary>
		private void DeleteServerRows(string serverName)
		{
			string strSql;
			string sqlServerName = serverName.Replace("'", "''");

			// The order matters: group deletion reads T_DM_Group and T_Group_Relation, and the
			// account delete below reads T_DM_GROUP through a subquery, so both must run before
			// those tables are cleared.
			DeleteSql(serverName);

			// delete any user information matched from the server name
			strSql = "DELETE FROM T_DM_Account WHERE GroupID in (select  id from T_DM_GROUP where AD = '" + 
					sqlServerName +"')";
			// Accounts are found through their groups' AD value, so they must go before the groups
			// themselves.
			CAccessDB.NonQuery(strSql);
                    
			// delete any group information matched from the server name
			strSql = "DELETE FROM T_DM_Group WHERE " + 
					"T_DM_Group.AD = '" + sqlServerName +"'";
			CAccessDB.NonQuery(strSql);

			// delete any relation information matched from the server name
			strSql = "DELETE FROM T_Group_Relation WHERE " + 
					"T_Group_Relation.AD = '" + sqlServerName +"'";
			CAccessDB.NonQuery(strSql);

			// delete any domain info matched from the server name

			strSql = "DELETE FROM T_DomainServerInfo WHERE " + 
					"T_DomainServerInfo.Name = '" + sqlServerName +"'";
			// The server row goes last, after everything keyed by its name.
			CAccessDB.NonQuery(strSql);
		}

		/// <summary>
		/// if have the same domain , return to Originparam three ,
		/// delete the table by domain then insert new content.
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool DeleteAndInsertDB(int nRowIndex)
		{
			string strSql;
			// Handles a changed name or IP on a saved row: everything stored under the old saved
			// name is removed and the row is inserted again as a new manually entered server, all
			// in one transaction.
			string serverName = grdDomainServer[nRowIndex, 5].ToString().Trim();

			try
			{
				// If the insert fails, the rollback also undoes the deletions, so the old server
				// and its data remain.
				CAccessDB.BeginTransaction();
				DeleteServerRows(serverName);

				strSql = " INSERT INTO  T_DomainServerInfo(Name,IP,Account,Password,UserInputType"
					+ ") VALUES( '" + grdDomainServer[nRowIndex, 0].ToString().Replace("'", "''").Trim()
					// IP?
					+ "', '" + grdDomainServer[nRowIndex, 1].ToString().Replace("'", "''").Trim()
					// userName
					+ "','" + grdDomainServer[nRowIndex, 2].ToString().Replace("'", "''").Trim()

					+ "','" + grdDomainServer[nRowIndex, 3].ToString().Replace("'", "''")

					+ "',1)";
				CAccessDB.NonQuery(strSql);
				dt.Rows[nRowIndex][2] = grdDomainServer[nRowIndex, 2].ToString().Trim();
				CAccessDB.Commit();
			}
			catch(Exception e)
			{
				CAccessDB.Rollback();
				System.Windows.Forms.MessageBox.Show(e.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// update domain (account_domain + account_group + account_accoount )
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool UpdateDomainName(int nRowIndex)
		{
			// Renames a server by changing the AD value in T_Group, T_DM_Group and
			// T_Group_Relation and the name in T_DomainServerInfo from the saved name to the
			// visible one, committing all four updates together.
			string serverName1 = grdDomainServer[nRowIndex, 5].ToString().Trim().Replace("'", "''");
			string serverName = grdDomainServer[nRowIndex, 0].ToString().Trim().Replace("'", "''");

			try
			{
				// Opening the transaction first means a failure in any of the four updates rolls
				// back the earlier ones as well.
				CAccessDB.BeginTransaction();

				string sqlUpdate = "UPDATE T_Group SET AD = '" + serverName +"' " +
					"WHERE T_Group.AD = '" + serverName1 + "'";
				CAccessDB.NonQuery(sqlUpdate);

				sqlUpdate = "UPDATE T_DM_Group SET AD = '" + serverName +"' " +
					" WHERE T_DM_Group.AD = '" + serverName1 + "'";
				CAccessDB.NonQuery(sqlUpdate);
				
				sqlUpdate = "UPDATE T_Group_Relation SET AD = '" + serverName +"' " +
					"WHERE T_Group_Relation.AD = '" + serverName1 + "'";
				CAccessDB.NonQuery(sqlUpdate);
				
				sqlUpdate = "UPDATE T_DomainServerInfo SET Name = '" + serverName +"' " +
					"WHERE T_DomainServerInfo.Name = '" + serverName1 + "'";
				CAccessDB.NonQuery(sqlUpdate);
                CAccessDB.Commit();
			}
			catch(Exception e)
			{
                CAccessDB.Rollback();
				System.Windows.Forms.MessageBox.Show(e.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// add row or update DB
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool IsAddRow(int nRowIndex)
		{
			// An empty saved name in hidden column 5 means the row has never been written to the
			// database, so ProcessChange inserts rather than updates it.
			return (grdDomainServer[nRowIndex, 5].ToString() == "" || grdDomainServer[nRowIndex, 5] == null);
		}

		/// <summary>
		/// write back
		/// </summary>
		/// <param name="nRowIndex"></param>
		private void RestoreOriginalColumn(int nRowIndex)
		{
			// Copies the saved values in columns 5-8 back over columns 0-3, undoing all edits in
			// the row; the Invalidate call repaints the grid even when the index is out of range.
			if (nRowIndex < dt.Rows.Count)
			{
				for (int i =0; i < 4; ++i)
				{
					dt.Rows[nRowIndex][i] = dt.Rows[nRowIndex][i + 5].ToString();
				}
			}
			grdDomainServer.Invalidate();
		}

		/// <summary>
		/// write back by row and column
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <param name="nColumn"></param>
		private void RestoreOriginalColumn(int nRowIndex, int nColumn)
		{
			// Undoes one column only; columns 4 and above have no saved copy and are left alone.
			if (nRowIndex < dt.Rows.Count)
			{

				if (nColumn < 4)
				{
					dt.Rows[nRowIndex][nColumn] = dt.Rows[nRowIndex][nColumn + 5].ToString();
				}
			}
			grdDomainServer.Invalidate();
		}

		/// <summary>
		/// update the hide column
		/// </summary>
		/// <param name="nRowIndex"></param>
		private void UpdateHideColumn(int nRowIndex)
		{
			// Called after a successful save or delete so the hidden copies match what the
			// database now holds; after deleting a cleared row they become empty and the row turns
			// into an unsaved blank row.
			if (nRowIndex < dt.Rows.Count)
			{
				for (int i = 0; i < 4; i++)
				{
					dt.Rows[nRowIndex][i + 5] = dt.Rows[nRowIndex][i].ToString();
				}
			}
		}

		/// <summary>
		/// set mouse position
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <param name="nColIndex"></param>
		private void SetCursorPosition(int nRowIndex, int nColIndex)
		{
			// Clears every highlight, then highlights the given row and moves the cursor to the
			// given column; setting the current cell fires the cell-change handler, and any
			// exception is ignored.
			try
			{
				for (int i = 0; i < dt.Rows.Count; i ++)
				{
					grdDomainServer.UnSelect(i);
				}

				if (nRowIndex < dt.Rows.Count)
				{
					grdDomainServer.Select(nRowIndex);
					// Used after a failed check or save to bring the cursor back to the first bad
					// column of that row.
					grdDomainServer.CurrentCell = new DataGridCell(nRowIndex, nColIndex);
				}
			}
			catch
			{
				
			};
		}

		/// <summary>
		/// select one row
		/// </summary>
		/// <param name="nRowIndex"></param>
		private void SelectRow(int nRowIndex)
		{
			// Only one row is ever highlighted: all rows are unselected before the target is
			// selected.
			for (int i = 0; i < dt.Rows.Count; i ++)
			{
				grdDomainServer.UnSelect(i);
			}
			if (nRowIndex < dt.Rows.Count)
			{
				grdDomainServer.Select(nRowIndex);
			}
			// rowSelect is updated even for an index past the last row, where no row gets
			// highlighted.
			rowSelect = nRowIndex;
		}

		/// <summary>
		/// processing current row change
		/// </summary>
		/// <param name="nRowIndex"></param>
		/// <returns></returns>
		private bool ProcessChange(int nRowIndex)
		{
			// Returns false only when a column check or a database write fails; an empty row, an
			// unchanged row, a held lock or a cancelled dialog all return true, letting the caller
			// continue.
			bool IsChange = false;
			// proccess the row change
			if (IsRowNull(nRowIndex))
			{
				// A row whose visible cells were all cleared but whose saved name remains means
				// the user emptied an existing server, and that is treated as a request to delete
				// it.
				if (RequireDelete(nRowIndex))
				{
					// With the lock held elsewhere the deletion is skipped and the cleared cells
					// stay as they are.
					if( 0 != CAccessReg.CReadRegADLock() )
					{
						MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
							, Common.GetResourceString("ERROR_MESSAGE_TITLE")
							, MessageBoxButtons.OK
							, MessageBoxIcon.Warning);
						return true;
					}
					string str = Common.GetResourceString("MES_USERGET_DC_DEL", "\n");
					if (MessageBox.Show(str, ERROR_MESSAGE_TITLE,MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
					{
						CAccessReg.CSetRegADLock(1);
						if (DeleteDB(nRowIndex))
						{
							// After a successful delete the hidden copies are cleared too, so the
							// row becomes an ordinary unsaved blank row.
							UpdateHideColumn(nRowIndex);
							CAccessReg.CSetRegADLock(0);
							return true;
						}
						else
						{
							RestoreOriginalColumn(nRowIndex);
							CAccessReg.CSetRegADLock(0);
							return true;
						}
					}
					//按下“取消”键时
					else
					{
						// Cancelling restores the saved values, so the server reappears in the
						// grid.
						RestoreOriginalColumn(nRowIndex);
						return true;
					}
				}
				else
				{
					return true;
				}
			}

				// 入力された行が空行ではない
			else
			{
				// domain column check
				if (!CheckDomainColumn(nRowIndex))
				{
					// Each failed column check moves the cursor back to that row and column and
					// undoes only that column.
					SetCursorPosition(nRowIndex, 0);
					RestoreOriginalColumn(nRowIndex, 0);
					return IsChange;
				}

				// IP column check
				if (!CheckIPColumn(nRowIndex))
				{
					SetCursorPosition(nRowIndex, 1);
					RestoreOriginalColumn(nRowIndex, 1);
					return IsChange;
				}

				// Account column check
				if (!CheckUserColumn(nRowIndex))
				{
					SetCursorPosition(nRowIndex, 2);
					RestoreOriginalColumn(nRowIndex, 2);
					return IsChange;
				}

				// 行が変更されているか
				if (!IsRowChanged(nRowIndex))
				{
					// An unchanged row needs no write, and this returns true without touching the
					// lock.
					return IsChange = true;
				}

				// The lock is read only after validation and only when there is something to
				// write.
				if( 0 != CAccessReg.CReadRegADLock() )
				{
					MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
						, Common.GetResourceString("ERROR_MESSAGE_TITLE")
						, MessageBoxButtons.OK
						, MessageBoxIcon.Warning);
					return true;
				}
				// 新しく入力された行
				CAccessReg.CSetRegADLock(1);

				// A row never saved before is inserted; a saved row is either re-created or
				// updated.
				if (IsAddRow(nRowIndex))
				{
					if (InsertDB(nRowIndex))
					{
						IsChange = true;
					}
					else
					{
						SetCursorPosition(nRowIndex, 0);
						RestoreOriginalColumn(nRowIndex);
					}
				}
				else
				{
					// These comparisons are exact, so even a name change only in letter case takes
					// the delete-and-insert path when IsRowChanged also reports a change in IP,
					// login or password.
					if ((grdDomainServer[nRowIndex, 0].ToString() != grdDomainServer[nRowIndex, 5].ToString()
						|| grdDomainServer[nRowIndex, 1].ToString() != grdDomainServer[nRowIndex, 6].ToString()))
					{
						string str = Common.GetResourceString("MES_USERGET_DC_UPDEL", "\n");

						DialogResult dr = MessageBox.Show(str, ERROR_MESSAGE_TITLE,
							MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

						// update
						if (dr == DialogResult.OK)
						{
							// Re-creating the server deletes all of its groups, accounts and
							// relations, which is why the user is asked to confirm first.
							if (DeleteAndInsertDB(nRowIndex))
							{
								IsChange = true;
							}
							else
							{
								SetCursorPosition(nRowIndex, 0);
								RestoreOriginalColumn(nRowIndex);
							}
						}
							// cancel
						else
						{
							RestoreOriginalColumn(nRowIndex);
						}
					}
					else 
					{
						// Only the login name or password changed, so a plain update keeps the
						// server's related data.
						if (UpdateDB(nRowIndex))
						{
							IsChange = true;
						}
						else
						{
							SetCursorPosition(nRowIndex, 0);
							RestoreOriginalColumn(nRowIndex);
						}
					}
				}
				// The hidden copies are refreshed only after a successful write; after a failure
				// they still hold the database values that RestoreOriginalColumn copied back.
				if (IsChange)
				{
					UpdateHideColumn(nRowIndex);
				}

				CAccessReg.CSetRegADLock(0);
				// The lock is released on every path that set it; the early returns above leave
				// before it was ever set.
				return IsChange;
			}
		}

		private void ToggleAllowSorting()
		{
			grdDomainServer.AllowSorting = !grdDomainServer.AllowSorting;
		}

		/// <summary>
		/// relocate the columns when resizing the domain serve ctrl
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CtlgrdDomainServer_Resize(object sender, System.EventArgs e)
		{
			try
			{
				// Same width split as in FillUserInfo; any failure to reach the column styles is
				// ignored and the widths stay as they were.
				int nWidth = grdDomainServer.Width / 5;
				grdDomainServer.TableStyles[0].GridColumnStyles[0].Width = nWidth + 20;

				for (int i = 1; i < 4; i++)
				{
					grdDomainServer.TableStyles[0].GridColumnStyles[i].Width = nWidth;
				}
				grdDomainServer.TableStyles[0].GridColumnStyles[4].Width = nWidth - 25;
			}
			catch{}
		}

		/// <summary>
		/// fill the grid if necessary
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timFillGrid_Tick(object sender, System.EventArgs e)
		{
			// The first tick, armed in Load, turns the timer off and performs the one-time
			// database load, so the control is shown before the query runs; errors from the load
			// are ignored.
			if (isFirstRun)
			{
				isFirstRun = false;
				timFillGrid.Enabled = false;
				try
				{
					FillUserInfo();
				}
				catch{};

			}

			else
			{
				try
				{
					// Later ticks restore the highlight on rowSelect when a click or key handler
					// has left it unselected.
					if (!grdDomainServer.IsSelected(rowSelect))
					{
						grdDomainServer.Select(rowSelect);
					}
				}
				catch{}
			}
		}

		/////<summary>
		/// 接続情報取得イベントハンドリング
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuGetUserInfo_Click(object sender, System.EventArgs e)
		{
			// The current row is saved before its values are handed to the user-information
			// dialog, so the dialog works with validated, stored data.
			if( 0 != CAccessReg.CReadRegADLock() )
			{
				MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Warning);
				return ;
			}
			// The dialog opens only when the save succeeded or needed nothing; the lock is
			// released in every case once this point is passed.
			if (ProcessChange(grdDomainServer.CurrentRowIndex))
			{
				CAccessReg.CSetRegADLock(1);
				ArrayList alUser = new ArrayList();//用户名
				CDomainInfo di = new CDomainInfo();
				di.AD = grdDomainServer[grdDomainServer.CurrentRowIndex, 0].ToString();
				di.IP = grdDomainServer[grdDomainServer.CurrentRowIndex, 1].ToString();
				di.Account = grdDomainServer[grdDomainServer.CurrentRowIndex, 2].ToString();
				di.Password = grdDomainServer[grdDomainServer.CurrentRowIndex, 3].ToString();
				alUser.Add(di);
				// SetGetUserInfoResult is passed as the callback through which the dialog writes a
				// status text back to each server's row.
				FrmGetUserInfo frm = new FrmGetUserInfo(ref alUser, new VoidStringStringDelegate(SetGetUserInfoResult) );
				frm.ShowDialog();
			}
			CAccessReg.CSetRegADLock(0);
		}

		private void mnuGetAllUserInfo_Click(object sender, System.EventArgs e)
		{
			// Every row is saved in turn, stopping at the first failure; the servers kept for
			// fetching are those with a name, IP and login whose stored input type is not CSV
			// ("2").
			if( 0 != CAccessReg.CReadRegADLock() )
			{
				MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Warning);
				return ;
			}
			ArrayList alUser = new ArrayList();//用户名
			for(int i=0;i<dt.Rows.Count;i++)
			{
				CDomainInfo di = new CDomainInfo();
				di.AD=dt.Rows[i][0].ToString();
				di.IP=dt.Rows[i][1].ToString();
				di.Account=dt.Rows[i][2].ToString();
				di.Password=dt.Rows[i][3].ToString();
				di.UserInputType=dt.Rows[i][4].ToString();
				// The input type is read from the database by name, so a row not yet inserted gets
				// DB_ERROR, which also counts as not CSV.
				bool bNotByCSV = GetUserInputType(di.AD) != "2";//不是csv方式

				// The values in di were read before ProcessChange ran, so a row restored by a
				// failed or cancelled save still contributes its pre-save values.
				if (ProcessChange(i))
				{
					// Blank rows and CSV-sourced servers are skipped.
					if( di.AD != "" && di.IP != "" && di.Account != "" && bNotByCSV)
					{
						alUser.Add(di);
					}
				}
				else
				{
                    CAccessReg.CSetRegADLock(0);
                    return;
				}

			}
			// The lock is held only while the dialog is open.
			CAccessReg.CSetRegADLock(1);
			if( alUser.Count > 0 )
			{			
				FrmGetUserInfo frm = new FrmGetUserInfo(ref alUser, new VoidStringStringDelegate(SetGetUserInfoResult) );
				frm.ShowDialog();
			}					
			CAccessReg.CSetRegADLock(0);
		}

		#region import and export
		private int ImportCSV(string strFullFileName)
		{
			// Returns the number of lines inserted, or 0 when the file is missing.
			if (!File.Exists(strFullFileName))
			{
				return 0;
			}
			int m_nCount = dt.Rows.Count;

			// delete any null rows
			int nDelPos = 0;
			// Blank rows are removed from the end backwards so that removing a row does not shift
			// the indices still to be visited.
			for( nDelPos = m_nCount - 1 ; nDelPos >= 0 ; nDelPos -- )
			{
				// delete any null rows
				if (IsRowNull(nDelPos))
				{
					dt.Rows.RemoveAt(nDelPos);
				}
			}
			
			m_nCount = dt.Rows.Count;

			int nImportCount = 0;
			int nIllegalLines = 0;
			bool bDupErr = false;
			using (FileStream fileStream = File.OpenRead(strFullFileName))
			{
				StreamReader streamReader = new StreamReader(fileStream, Encoding.Default);
				string strRecord;
				// ファイルの要素が０の場合にエラーを１回出すためのフラグ
				bool runOneFlag = true;
				// Each line is one server: name, IP, login name and password separated by commas,
				// each trimmed; extra fields are ignored.
				while ((strRecord = streamReader.ReadLine()) != null)
				{
					runOneFlag = false;
					try
					{
						string []arrFields = strRecord.Split(',');
						for (int i=0; i<arrFields.Length; i++)
						{
							arrFields[i] = arrFields[i].Trim();
						}
						// Only name, IP and login name are validated; failing lines are counted
						// and reported together after the loop.
						if( CheckDomain( arrFields[0] ) && CheckIPAddr( arrFields[1] ) && CheckUserName( arrFields[2] ))
						{
							// insert db
							DataRow drNew = dt.NewRow();
							drNew[0] = arrFields[0];
							drNew[1] = arrFields[1];
							drNew[2] = arrFields[2];
							// A line with fewer than four fields throws here; the catch below
							// skips it without counting it as illegal.
							drNew[3] = arrFields[3];
							drNew[4] = "";
							drNew[5] = arrFields[0];
							drNew[6] = arrFields[1];
							drNew[7] = arrFields[2];
							drNew[8] = arrFields[3];
							dt.Rows.Add(drNew);
							// The row is appended first so IsRepeat can compare it against every
							// existing row, then removed again if its name or IP is already
							// present.
							if (IsRepeat(dt.Rows.Count - 1))
							{
								bDupErr = true;
								dt.Rows.RemoveAt(dt.Rows.Count - 1);
							}
							else
							{
								InsertDB(dt.Rows.Count - 1);
								nImportCount ++;
								m_nCount ++;
							}
							// The check runs after the insert. Example: starting from 799 rows,
							// the first imported line makes 800 and the second makes 801, which
							// shows the warning and stops reading.
							if ( m_nCount > MAX_LINE )
							{
								MessageBox.Show(this, Common.GetResourceString("MES_USERGET_DC_800"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
								break;
							}
						}
							// line string is illegal
						else
						{
							nIllegalLines ++;
						}
					}
					catch{}
				}

				// ファイルの要素が０の場合にエラーを１回出す
				if(runOneFlag)
				{
					// runOneFlag is still true only when the file has no lines, so this warning
					// appears at most once.
					MessageBox.Show(this, Common.GetResourceString("IDS_DOMAINSERVER_CSV"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// One summary warning covers both invalid lines and duplicates.
				if( 0 != nIllegalLines || bDupErr == true)
				{
					MessageBox.Show(this, Common.GetResourceString("MES_USERGET_CSV_ERR") , Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				streamReader.Close();
				fileStream.Close();
			}
			AddNullRow();
			return nImportCount;
		}

		private int ExportCSV(string strFullFileName)
		{
			// Writes each non-blank row as four comma-joined values with no quoting, the same
			// layout ImportCSV reads, and returns the number of rows written.
			int nCount = 0;
			using (FileStream fileStream = File.Create(strFullFileName))
			{
				StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.Default);


				for (int i = 0; i < dt.Rows.Count; i ++)
				{
					try
					{
						if (IsRowNull(i))
						{
							continue;
						}
						streamWriter.WriteLine("{0},{1},{2},{3}",
							dt.Rows[i][0].ToString(),
							dt.Rows[i][1].ToString(),
							dt.Rows[i][2].ToString(),
							dt.Rows[i][3].ToString()
							);
						nCount ++;
					}
					catch{}
				}
				streamWriter.Flush();
				streamWriter.Close();
				fileStream.Close();
			}
			return nCount;

		}

		private void mnuCSVRead_Click(object sender, System.EventArgs e)
		{
			int m_nCount = dt.Rows.Count;
			if( 0 != CAccessReg.CReadRegADLock() )
			{
				MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
									, Common.GetResourceString("ERROR_MESSAGE_TITLE")
									, MessageBoxButtons.OK
									, MessageBoxIcon.Warning);
				return ;
			}
			else if ( m_nCount > MAX_LINE )
			{
				// This check uses "more than 800", so an import may still start at exactly 800
				// rows and stop after its first inserted line.
				MessageBox.Show(this, Common.GetResourceString("MES_USERGET_DC_800"), Common.GetResourceString("ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else 
			{
				OpenFileDialog op = new OpenFileDialog();
				
				op.InitialDirectory = Application.StartupPath;
				op.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
				op.FilterIndex = 1;
				op.RestoreDirectory = true;
				op.Multiselect = false;
				if (op.ShowDialog()==DialogResult.OK)
				{
					// The lock is held for the whole import, which inserts rows directly through
					// InsertDB.
					CAccessReg.CSetRegADLock(1);
					int n;
					try
					{
                        Application.DoEvents();
                        this.Cursor = Cursors.WaitCursor;
						n = ImportCSV(op.FileName);
					}
					catch
					{
						string str = Common.GetResourceString("MES_USERGET_CSV_ERR");
						MessageBox.Show(this, str
							, ERROR_MESSAGE_TITLE
							, MessageBoxButtons.OK
							, MessageBoxIcon.Warning
							);
					}
					CAccessReg.CSetRegADLock(0);
				}
                this.Cursor = Cursors.Default;
			}
		}

		private void mnuCSVSave_Click(object sender, System.EventArgs e)
		{			
			// Export changes no database data, yet it still waits for and holds the lock while the
			// file is written.
			if( 0 != CAccessReg.CReadRegADLock() )
			{
				MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING")
					, Common.GetResourceString("ERROR_MESSAGE_TITLE")
					, MessageBoxButtons.OK
					, MessageBoxIcon.Warning);
				return ;
			}
			SaveFileDialog sf = new SaveFileDialog();
			
			sf.InitialDirectory = Application.StartupPath;
			sf.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			sf.FilterIndex = 1;
			sf.RestoreDirectory = true;
			if (sf.ShowDialog(this) == DialogResult.OK)
			{
				CAccessReg.CSetRegADLock(1);
				int n;
				try
				{
                    this.Cursor = Cursors.WaitCursor;
                    n = ExportCSV(sf.FileName);
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, ex.Message , ERROR_MESSAGE_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				CAccessReg.CSetRegADLock(0);
			}
            this.Cursor = Cursors.Default;
        }
		#endregion import and export 		

		private void AddNullRow()
		{
			// Keeps the table at no fewer than ten rows by appending blank rows. Example: with 3
			// rows, 7 blank rows are added; with 10 or more nothing is added.
			if (dt.Rows.Count < 10)
			{
				for (int i = dt.Rows.Count; i < 10; i++)
				{
					dr = dt.NewRow();
					dr[0] = "";
					dr[1] = "";
					dr[2] = "";
					dr[3] = "";
					dr[4] = "";
					dr[5] = "";
					dr[6] = "";
					dr[7] = "";
					dr[8] = "";
					dt.Rows.Add(dr);
				}
			}
		}

		/// <summary>
		/// export if the ctrl is closable
		/// </summary>
		public bool AllowClose
		{
			get
			{
				// Reading this property saves the current row, so a true result means nothing
				// unsaved or invalid remains on it.
				return ProcessChange(grdDomainServer.CurrentRowIndex);			
			}
		}			

		private void CtlgrdDomainServer_Load(object sender, System.EventArgs e)
		{						
			// The message title must be set before any handler shows a message that uses it.
			ERROR_MESSAGE_TITLE = Common.GetResourceString(
				"ERROR_MESSAGE_TITLE");

			// The data load is deferred to the first timer tick rather than done here.
			isFirstRun = true;
			timFillGrid.Enabled = true;
		}

		/// <summary>
		/// double click event handling , run the edit mode
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_DoubleClick(object sender, System.EventArgs e)
		{
			// Editing starts only when the last mouse-down hit a row and the row's status is not
			// the CSV marker text; CSV-sourced servers stay read-only.
			if( grdDomainServer.CurrentCell.RowNumber > dt.Rows.Count - 1 
				|| grdDomainServer.CurrentCell.RowNumber < 0 )
			{
				return ;
			}
			string sw4=grdDomainServer[grdDomainServer.CurrentCell.RowNumber,4].ToString().Trim();
			bool bNotByCSV = !sw4.Equals(Common.GetResourceString("MES_PB3LUP_USERGET_CSVSTATE"));
			if( (false == bValid) || (false == bNotByCSV) ) return;

			DoEdit();
		}
		
		private void DrawRect(Graphics g)
		{
			// Paints a 2-pixel rectangle in the window colour, inset by one pixel, over the edge
			// of the current cell.
			Pen p = new Pen(SystemColors.Window);
			p.Width = 2;
			Rectangle rc = grdDomainServer.GetCurrentCellBounds();
			rc.X += 1;
			rc.Y += 1;
			rc.Width -= 2;
			rc.Height -= 2;
			g.DrawRectangle(p, rc);
			p.Dispose();
		}

		/// <summary>
		/// when keyup , select the row
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{

			// After Return or F2 the current row may have changed, so its highlight is restored.
			if( Keys.Return == e.KeyCode
				|| Keys.F2 == e.KeyCode 
				)
			{
				try
				{
					if (!grdDomainServer.IsSelected(grdDomainServer.CurrentRowIndex))
					{
						SelectRow(grdDomainServer.CurrentRowIndex);
					}
				}
				catch{}
			}
		}

		/// <summary>
		/// run edit mode
		/// </summary>
		private void DoEdit()
		{
			// Only columns 0-3 are editable; the status and hidden columns never enter edit mode.
			if ( grdDomainServer.CurrentCell.ColumnNumber < 4 )
			{
				// The timer's reselection is stopped so it does not disturb the cell being edited.
				timFillGrid.Enabled = false;
				switch(grdDomainServer.CurrentCell.ColumnNumber)
				{
					case 0:
						columnStyleServer.CanEdit=true;
						break;
					case 1:
						columnStyleIP.CanEdit=true;
						break;
					case 2:
						columnStyleAccount.CanEdit=true;
						break;
					case 3:
						columnStylePWD.CanEdit=true;
						break;
				}

				Rectangle rect=grdDomainServer.GetCellBounds(grdDomainServer.CurrentCell);
				int x = rect.X + 1;
				int y = rect.Y + 1;
				// Simulates a left-button press just inside the cell's top-left corner; lParam
				// packs y in the high word and x in the low word. Example: x 101, y 21 gives (21
				// << 16) + 101 = 1376357.
				WinAPI.SendMessage(grdDomainServer.Handle.ToInt32(), WinAPI.WM_LBUTTONDOWN, 
					1, (y << 16) + x);
				// Mono's DataGrid doesn't edit the current cell again on this mouse-down: start it.
				grdDomainServer.BeginEdit(grdDomainServer.TableStyles[0].GridColumnStyles[grdDomainServer.CurrentCell.ColumnNumber], grdDomainServer.CurrentCell.RowNumber);
			}
		}

		/// <summary>
		/// paint when refresh
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				DrawRect(e.Graphics);
				// The sort arrow is drawn only after the first header-click sort has set CanSort.
				if (sortStyle.CanSort)
				{
					DrawSortPic(e.Graphics);
				}
			}
			catch{}
		}

		/// <summary>
		/// when key press
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter moves one column right; the cell-change handler turns a move into hidden
			// column 5 into a wrap to the next row.
			if (e.KeyChar == '\r' )
			{
				grdDomainServer.CurrentCell = new DataGridCell(grdDomainServer.CurrentRowIndex, grdDomainServer.CurrentCell.ColumnNumber + 1);
			}
			if( grdDomainServer.CurrentCell.RowNumber > dt.Rows.Count - 1 
				|| grdDomainServer.CurrentCell.RowNumber < 0 )
			{
				return ;
			}
			string sw4=grdDomainServer[grdDomainServer.CurrentCell.RowNumber,4].ToString().Trim();
			bool bNotByCSV = !sw4.Equals(Common.GetResourceString("MES_PB3LUP_USERGET_CSVSTATE"));
			if( bNotByCSV )
			{
				if( 1 == grdDomainServer.CurrentCell.ColumnNumber )
				{
					// The IP column accepts only digits, '.' and backspace; any other key is
					// swallowed.
					string str = "0123456789.\b";
					if( -1 == str.IndexOf(e.KeyChar))
					{
						e.Handled = true;
						return;
					}
					else
					{
						DoEdit();
						columnStyleIP.Text=e.KeyChar.ToString();
						// The typed character replaces the cell text and the caret goes after it,
						// so typing starts a fresh value instead of appending.
						columnStyleIP.TextBox.Select(1,0);
					}
				}
				else if ( e.KeyChar >= 0x20 && e.KeyChar < 0x7e
						&& grdDomainServer.CurrentCell.ColumnNumber < 4 )
				{
					// Printable ASCII from space up to '}' starts editing in columns 0, 2 and 3
					// with the typed character as the new text.
					DoEdit();
					TextColumnStyle tcs = (TextColumnStyle)(grdDomainServer.TableStyles[0].GridColumnStyles[grdDomainServer.CurrentCell.ColumnNumber]);
					tcs.TextBox.Text = e.KeyChar.ToString();
					tcs.TextBox.Select(1, 0);
				}
			}
		}

		/// <summary>
		/// click event handling , select the row
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_Click(object sender, System.EventArgs e)
		{
			// A click may change the current row without re-highlighting it, so the selection is
			// restored here.
			try
			{
				if (!grdDomainServer.IsSelected(grdDomainServer.CurrentRowIndex))
				{
					SelectRow(grdDomainServer.CurrentRowIndex);
				}
			}
			catch{}
		}

		/// <summary>
		/// KeyDown event handling
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void grdDomainServer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete or Backspace clears a cell directly without entering edit mode; the cleared
			// value is checked when the cursor moves on. CSV-sourced rows ignore both keys and F2.
			if( grdDomainServer.CurrentCell.RowNumber > dt.Rows.Count - 1 
				|| grdDomainServer.CurrentCell.RowNumber < 0 )
			{
				return ;
			}
			string sw4 = grdDomainServer[grdDomainServer.CurrentCell.RowNumber,4].ToString().Trim();
			bool bNotByCSV = !sw4.Equals(Common.GetResourceString("MES_PB3LUP_USERGET_CSVSTATE"));
			if( bNotByCSV )
			{
				if(grdDomainServer.CurrentCell.ColumnNumber < 4 && ( Keys.Delete == e.KeyCode
						|| Keys.Back == e.KeyCode
						))
				{
					grdDomainServer[grdDomainServer.CurrentCell] = "";
				}
				else if( Keys.F2 == e.KeyCode )
				{
					DoEdit();
				}
			}
		}

		public bool IsClosable
		{
			get
			{
				// isThisRowSaved is reset first; moving the current cell below fires the
				// cell-change handler, which saves the row being left and sets it to the outcome.
				isThisRowSaved = true;
				// From any row other than 0, a single move to row 0 triggers the save.
				if( grdDomainServer.CurrentCell.RowNumber != 0 )
				{
					grdDomainServer.CurrentCell = new DataGridCell(0, 0);
				}
				else
				{
					// From row 0, moving to row 1 triggers the save of row 0, and the cursor
					// returns to row 0 only when that save succeeded.
					grdDomainServer.CurrentCell = new DataGridCell(1, 0);
					if( isThisRowSaved )
					{
						grdDomainServer.CurrentCell = new DataGridCell(0, 0);
					}
				}
				return (isThisRowSaved);
			}
		}

		private void DrawSortPic(Graphics g)
		{
			// Row 0's cell bounds give the column's x position; 10 pixels above row 0 puts the
			// arrow in the header near the right edge.
			Rectangle rc = grdDomainServer.GetCellBounds(0, sortStyle.Column);

			sortStyle.X = rc.X + rc.Width - 10 ;
			sortStyle.Y = rc.Y - 10;

			Point aaa = new Point(0, 0);
			Point bbb = new Point(0, 0);
			Point ccc = new Point(0, 0);

			// Ascending draws an upward-pointing triangle 4 pixels wide and 5 tall, apex (X+2, Y);
			// descending draws it pointing down with apex (X+2, Y+5).
			if (sortStyle.AscOrDesc)
			{
				aaa.X = sortStyle.X + 2;
				aaa.Y = sortStyle.Y;
				bbb.X = sortStyle.X + 4;
				bbb.Y = sortStyle.Y + 5;
				ccc.X = sortStyle.X;
				ccc.Y = sortStyle.Y + 5;
			}
			else
			{
				aaa.X = sortStyle.X;
				aaa.Y = sortStyle.Y;
				bbb.X = sortStyle.X + 4;
				bbb.Y = sortStyle.Y;
				ccc.X = sortStyle.X + 2;
				ccc.Y = sortStyle.Y + 5;
			}

			Point[] pts = {aaa, bbb, ccc};

			Pen p = new Pen(SystemColors.Window);
			p.Width = 1;
			g.DrawPolygon(p, pts);
			p.Dispose();
		}

		/// <summary>
		/// sort by sql
		/// </summary>
		private void FillSortDB()
		{
			string strSql;

			// Reloads every row from the database in the chosen order, discarding unsaved grid
			// edits, which is why the header click first goes through IsClosable.
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			int nLine = dt.Rows.Count;
			// The previous row count is kept so the table can be padded back to the same number of
			// rows.
			dt.Rows.Clear();

			strSql = "SELECT Name,IP,ISNULL(Account,''),ISNULL(Password,''),UserInputType";
            strSql += " FROM T_DomainServerInfo";
					
			// sortStyle.Column is 0-2 from the header click, matching the name, IP and account
			// ORDER BY clauses.
			switch(sortStyle.Column)
			{
				case 0:
					strSql += " ORDER BY Name";
					break;
				case 1:
					strSql += " ORDER BY IP";
					break;
				case 2:
					strSql += " ORDER BY Account";
					break;
			}

			if (sortStyle.AscOrDesc)
			{
				strSql += " ASC";
			}
			else
			{
				strSql += " DESC";
			};
			
			try
			{
				//create Odbc reader
                OdbcDataReader dbReader = CAccessDB.QueryTable(strSql);
				while (dbReader.Read())
				{
					dr = dt.NewRow();
					dr[0] = dbReader.GetString(0);
					dr[1] = dbReader.GetString(1);
					dr[2] = dbReader.GetString(2);
					dr[3] = dbReader.GetString(3);
					dr[4] = "";
					switch(dbReader.GetString(4))
					{
						case "2":
							dr[4] = Common.GetResourceString("MES_PB3LUP_USERGET_CSVSTATE");
							break;
						default:
							dr[4] = "";
							break;
					}
					dr[5] = dbReader.GetString(0);
					dr[6] = dbReader.GetString(1);
					dr[7] = dbReader.GetString(2);
					dr[8] = dbReader.GetString(3);
					dt.Rows.Add(dr);
				}
				dbReader.Close();
			}
			catch{}

			// Pads with blank rows up to the row count before the reload; these rows set only
			// columns 0-5 and leave 6-8 at the "" default.
			for (int i = dt.Rows.Count; i < nLine; i ++)
			{
				dr = dt.NewRow();
				dr[0] = "";
				dr[1] = "";
				dr[2] = "";
				dr[3] = "";
				dr[4] = "";
				dr[5] = "";
				dt.Rows.Add(dr);
			}
			System.Windows.Forms.Cursor.Current = Cursors.Default;

		}
		
		/// <summary>
		/// check if the text is legel IP
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void columnStyleServer_DataCheck(object sender, TORTELIO.PrintBarrier.GridStyle.CheckEventArgs e)
		{
			if (!CheckDomain(e.Text))
			{

			}
		}

		/// <summary>
		/// 接続情報設定イベントモジュール
		/// </summary>
		/// <param name="strDomain">ドメインサーバー名称</param>
		/// <param name="strResult">取得状況</param>
		private void SetGetUserInfoResult( string strDomain, string strResult )
		{
			// Callback from FrmGetUserInfo: writes the status text into the first row whose name
			// equals the given name exactly, including case, then repaints.
			for( int nIdx = 0 ; nIdx < dt.Rows.Count ; nIdx ++ )
			{
				if( dt.Rows[nIdx][0].ToString() == strDomain )
				{
					dt.Rows[nIdx][4] = strResult;
					break;
				}
			}
			grdDomainServer.Invalidate();
		}

		/// <summary>
		/// 載せられるメニューアイテムの可視化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mnuPopDomainServer_Popup(object sender, System.EventArgs e)
		{
			// Availability is recalculated from the current row and its stored input type every
			// time the menu opens.
			rowSelect = grdDomainServer.CurrentRowIndex;
			//一行が選択されているか
			bool rowState = rowSelect > -1;
			//入力方式取得
			string sw = GetUserInputType(grdDomainServer[rowSelect,0].ToString());
			//入力方式がCSVではない&&取得できる（エラーではない）
			bool bCanByCSV = !sw.Equals("2") && !sw.Equals(DB_ERROR);
			//「行削除」
			mnuDelLine.Enabled = rowState;
			//選択行が空行でなくて、
			//かつＣＳＶではない
			if( rowState && bCanByCSV )
			{
				// Fetching needs a non-empty row whose stored input type was read successfully and
				// is not CSV; a row not yet in the database yields DB_ERROR and stays disabled.
				mnuGetUserInfo.Enabled = !IsRowNull(rowSelect);
			}
			else
			{
				mnuGetUserInfo.Enabled = false;
			}
			//「ＣＳＶ生成」
			mnuCSVSave.Enabled = dt.Rows.Count > 0;
		}

		/// <summary>
		/// グリッドの内容チェック必要か否か判定
		/// </summary>
		/// <returns></returns>
		private bool RequireCheck()
		{
			// A check is needed only when the previous row has some content, the cell just left is
			// not blank and no failed check is pending; a blank cell is left for ProcessChange,
			// and an index error after deletions yields false.
			try
			{
				//未入力&&セルの内容が変更された 以外
				if( !IsRowNull(rowLastSelect) 
					&& "" != dt.Rows[rowLastSelect][cellLastSelect.ColumnNumber].ToString().Trim()
					&& false == isChecked )
				{
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// DBからの削除が必要か否か判定
		/// </summary>
		/// <returns></returns>
		private bool RequireDelete(int nRowIndex)
		{
			//一行を検査する
			if( 0 < dt.Rows[nRowIndex][5].ToString().Trim().Length )
			{
				// A non-empty saved name in hidden column 5 means the row exists in the database,
				// so clearing it requires a database delete.
				return true;
			}
			return false;
		}

		/// <summary>
		/// 取得方法情報取得
		/// </summary>
		/// <param name="AD">ドメイン名</param>
		/// <returns>取得方法（取得できないならDB_ERROR）</returns>
		private string GetUserInputType(string AD)
		{
			// Returns the stored input type of the first server row matching the name, or DB_ERROR
			// when the query fails or finds no row.
			string strSQL = "SELECT UserInputType From T_DomainServerInfo WHERE Name= '" + AD.Replace("'", "''") + " '";
			try
			{
				DataSet ds = CAccessDB.Fill(strSQL);
				if ( null != ds )
				{
					if( 0 < ds.Tables[0].Rows.Count )
					{
						return ds.Tables[0].Rows[0][0].ToString();
					}
				}
			}
			catch
			{
				return DB_ERROR;
			};
			// A missing DataSet or an empty result also yields DB_ERROR, so callers cannot tell
			// "not saved" from "query failed".
			return DB_ERROR;
		}
		#endregion
		#endregion

	}
}
