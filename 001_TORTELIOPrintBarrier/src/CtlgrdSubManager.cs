/*
 * Hosts a DataGrid for editing sub-manager entries (name, machine name, IP address) stored in
 * table T_SubManager. Each row keeps its last saved values in three zero-width hidden columns, so
 * edits can be compared, rolled back, or matched to the database by their old name. A timer loads
 * the table after Load. From then on, every move of the current cell goes through
 * grdSubManager_CurrentCellChanged, which validates the cell just left and, when the row changes,
 * hands that row to ProcessChange to insert, rename, replace or delete it through CAccessDB
 * transactions. Editing is off by default: key presses, F2 and double-clicks open one cell through
 * DoEdit, and a context menu adds and deletes rows and imports or exports CSV. IsClosable and
 * CanDoSort force the pending row to be processed by moving the current cell and reading back
 * isThisRowSaved. IsClosable then sends the deleted or replaced entries collected in dtChanged to
 * the service through DoNotify.
 */
using System;
using System.IO;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices; //DLL
using System.Windows.Forms;
using System.Text;

using System.ServiceProcess;//ServiceController需要

using System.Text.RegularExpressions;

using TORTELIO.PrintBarrier.comm;
using TORTELIO.PrintBarrier.GridStyle;





namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// CtlgrdSubManager 的摘要说明。
	/// </summary>
	public class CtlgrdSubManager : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Byte limits are checked through GetByteLength with the system code page, so a character
        /// that takes two bytes there counts twice: 64 such characters fill the 128 allowed. The
        /// same numbers also set MaxLength on the dt columns and on the edit boxes, which count
        /// characters instead.
        /// </summary>
        private const int MAX_DOMAIN_LENGTH = 128;
        private const int MAX_IP_LENGTH = 15;
        private const int MAX_SUBMANGER_LENGTH = 128;
        /// <summary>
        /// Name of the temp file that DoNotify writes under %SystemRoot%\TEMP before sending its
        /// pipe message.
        /// </summary>
        private const string PBC_UITOSRV_FILE = "pbcUI2Sv.tmp";
        /// <summary>
        /// DoNotify uses this both as the ServiceController service name and as the window title
        /// passed to WinAPI.FindWindow.
        /// </summary>
        private const string WINDOWNAME_FOR_MAINSRV = "PrintBarrier Corporate Edition MainManager Server";
        private const int WM_PBC_LOGCOL = 1226;
		private System.Windows.Forms.DataGrid grdSubManager;
		/// <summary>
		/// Row cap. Adding rows stops at 800, CSV import is refused when more than 800 rows exist,
		/// and an import stops once its count passes 800.
		/// </summary>
		private const int MAX_LINE=800;
		/// <summary>
		/// Its first tick after Load runs the one-time database load. Later, while
		/// CurrentCellChanged keeps it enabled at the first or last row, it re-applies the row
		/// highlight. Its Interval is not set here, so the Timer default applies.
		/// </summary>
		internal System.Windows.Forms.Timer timeFillGrid;
		private System.Windows.Forms.MenuItem mnuCSVRead;
		private System.Windows.Forms.MenuItem mnuCSVSave;
		private System.Windows.Forms.MenuItem mnuRowAdd;
		private System.Windows.Forms.MenuItem mnuRowDel;
		/// <summary>
		/// Cell that was current before the latest CurrentCellChanged. Its column decides which
		/// column check runs on the row being left.
		/// </summary>
		private System.Windows.Forms.DataGridCell cellLastSelect;
		/// <summary>
		/// True when the last mouse-down hit a grid row. It gates double-click editing and the
		/// delete menu item.
		/// </summary>
		private bool bValid;
		/// <summary>
		/// Set when a column check failed and the handler moved the current cell back. The
		/// re-entrant CurrentCellChanged call then gets false from RequireCheck and skips the
		/// check, and the handler clears the flag again.
		/// </summary>
		private bool isChecked=false;
		/// <summary>
		/// Set in Load so that the next timer tick performs the initial load.
		/// </summary>
		private bool isFirstRun;
		/// <summary>
		/// Carries results between methods. CurrentCellChanged stores ProcessChange's result here
		/// (or false when a column check fails). IsClosable and CanDoSort preset it to true, move
		/// the current cell, then read it. DoNotify sets it to false on error.
		/// </summary>
		private bool isThisRowSaved=false;
		/// <summary>
		/// Backing table. Columns 0-2 are the visible name, machine and address; columns 3-5 hold
		/// the values last loaded or saved. An empty column 3 marks a row with no database entry.
		/// </summary>
		private System.Data.DataTable dt=new System.Data.DataTable();
		/// <summary>
		/// Shared scratch row reused by the methods that build dt rows. ProcessChange and mnuRowDel
		/// declare their own local dr for dtChanged rows.
		/// </summary>
		private System.Data.DataRow dr;
		private System.Data.DataView dv;
		/// <summary>
		/// Result of the latest HitTest in MouseDown.
		/// </summary>
		private System.Windows.Forms.DataGrid.HitTestInfo hit;
		/// <summary>
		/// rowSelect is the row highlighted by SelectRow and acted on by the delete menu.
		/// rowLastSelect is the row that was current before the latest cell change and is processed
		/// when the user leaves it.
		/// </summary>
		private int rowSelect=0;
		private int rowLastSelect=0;
		/// <summary>
		/// Sort column and direction, flipped by header clicks. FillSortDB reads them for the ORDER
		/// BY, and Paint reads them for the arrow.
		/// </summary>
		private GridStyle.SortStyle sortStyle;
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		/// <summary>
		/// Styles for the three visible columns. The styles ending in 1 map the hidden copies at
		/// width 0, so grid column indexes 3-5 line up with dt columns 3-5.
		/// </summary>
		private GridStyle.TextColumnStyle textColumnSubManager;
		private GridStyle.TextColumnStyle textColumnMachine;
		private GridStyle.TextColumnStyle textColumnAddress;
		private System.Windows.Forms.DataGridTextBoxColumn textColumnSubManager1;
		private System.Windows.Forms.DataGridTextBoxColumn textColumnMachine1;
		private System.Windows.Forms.DataGridTextBoxColumn textColumnAddress1;
		private System.Windows.Forms.ContextMenu popMenu;
		private System.Windows.Forms.ImageList imlUpDown;
		/// <summary>
		/// Divisor used by grdSubManager_Resize. FillGridFromDB and the control's own Resize
		/// handler divide by 3.
		/// </summary>
		private const int ColumnWidth=5;
		/// <summary>
		/// Old name and old IP of entries deleted or replaced in the database, kept until DoNotify
		/// sends them and clears the table.
		/// </summary>
		private System.Data.DataTable dtChanged;
		/// <summary>
		/// Filled from resources in Load; the message boxes of the column checks use it as their
		/// title.
		/// </summary>
		private string ERROR_MESSAGE_TITLE;
		private System.ComponentModel.IContainer components;

		public CtlgrdSubManager()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
            // The styles set here use objects InitializeComponent creates, so this call must come
            // after it.
            SetGirdStyle();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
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
		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CtlgrdSubManager));
			this.grdSubManager = new System.Windows.Forms.DataGrid();
			this.popMenu = new System.Windows.Forms.ContextMenu();
			this.mnuCSVRead = new System.Windows.Forms.MenuItem();
			this.mnuCSVSave = new System.Windows.Forms.MenuItem();
			this.mnuRowAdd = new System.Windows.Forms.MenuItem();
			this.mnuRowDel = new System.Windows.Forms.MenuItem();
			this.tableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.textColumnSubManager = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.textColumnMachine = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.textColumnAddress = new TORTELIO.PrintBarrier.GridStyle.TextColumnStyle();
			this.textColumnSubManager1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.textColumnMachine1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.textColumnAddress1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.timeFillGrid = new System.Windows.Forms.Timer(this.components);
			this.imlUpDown = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdSubManager)).BeginInit();
			this.SuspendLayout();
			// 
			// grdSubManager
			// 
			this.grdSubManager.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdSubManager.CaptionVisible = false;
			this.grdSubManager.ContextMenu = this.popMenu;
			this.grdSubManager.DataMember = "";
			this.grdSubManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdSubManager.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdSubManager.ImeMode = System.Windows.Forms.ImeMode.Off;
			this.grdSubManager.Location = new System.Drawing.Point(0, 0);
			this.grdSubManager.Name = "grdSubManager";
			this.grdSubManager.PreferredColumnWidth = 280;
			this.grdSubManager.RowHeadersVisible = false;
			this.grdSubManager.RowHeaderWidth = 0;
			this.grdSubManager.Size = new System.Drawing.Size(496, 392);
			this.grdSubManager.TabIndex = 0;
			this.grdSubManager.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdSubManager_KeyDown);
			this.grdSubManager.Resize += new System.EventHandler(this.grdSubManager_Resize);
			this.grdSubManager.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdSubManager_MouseDown);
			this.grdSubManager.KeyUp += new System.Windows.Forms.KeyEventHandler(this.grdSubManager_KeyUp);
			this.grdSubManager.Click += new System.EventHandler(this.grdSubManager_Click);
			this.grdSubManager.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdSubManager_KeyPress);
			this.grdSubManager.DoubleClick += new System.EventHandler(this.grdSubManager_DoubleClick);
			this.grdSubManager.Navigate += new System.Windows.Forms.NavigateEventHandler(this.grdSubManager_Navigate);
			this.grdSubManager.CurrentCellChanged += new System.EventHandler(this.grdSubManager_CurrentCellChanged);
			this.grdSubManager.Paint += new System.Windows.Forms.PaintEventHandler(this.grdSubManager_Paint);
			// 
			// popMenu
			// 
			this.popMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuCSVRead,
																					this.mnuCSVSave,
																					this.mnuRowAdd,
																					this.mnuRowDel});
			this.popMenu.Popup += new System.EventHandler(this.popMenu_Popup);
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
			// mnuRowAdd
			// 
			this.mnuRowAdd.Index = 2;
			this.mnuRowAdd.Text = "行追加(&A)";
			this.mnuRowAdd.Click += new System.EventHandler(this.mnuRowAdd_Click);
			// 
			// mnuRowDel
			// 
			this.mnuRowDel.Index = 3;
			this.mnuRowDel.Text = "行削除(&D)";
			this.mnuRowDel.Click += new System.EventHandler(this.mnuRowDel_Click);
			// 
			// tableStyle
			// 
			this.tableStyle.DataGrid = null;
			this.tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyle.MappingName = "";
			// 
			// textColumnSubManager
			// 
			this.textColumnSubManager.Format = "";
			this.textColumnSubManager.FormatInfo = null;
			this.textColumnSubManager.IsIPAddress = false;
			this.textColumnSubManager.MappingName = "";
			this.textColumnSubManager.PassWordChar = '\0';
			this.textColumnSubManager.Text = "";
			this.textColumnSubManager.Width = -1;
			// 
			// textColumnMachine
			// 
			this.textColumnMachine.Format = "";
			this.textColumnMachine.FormatInfo = null;
			this.textColumnMachine.IsIPAddress = false;
			this.textColumnMachine.MappingName = "";
			this.textColumnMachine.PassWordChar = '\0';
			this.textColumnMachine.Text = "";
			this.textColumnMachine.Width = -1;
			// 
			// textColumnAddress
			// 
			this.textColumnAddress.Format = "";
			this.textColumnAddress.FormatInfo = null;
			this.textColumnAddress.IsIPAddress = false;
			this.textColumnAddress.MappingName = "";
			this.textColumnAddress.PassWordChar = '\0';
			this.textColumnAddress.Text = "";
			this.textColumnAddress.Width = -1;
			// 
			// textColumnSubManager1
			// 
			this.textColumnSubManager1.Format = "";
			this.textColumnSubManager1.FormatInfo = null;
			this.textColumnSubManager1.MappingName = "";
			this.textColumnSubManager1.Width = -1;
			// 
			// textColumnMachine1
			// 
			this.textColumnMachine1.Format = "";
			this.textColumnMachine1.FormatInfo = null;
			this.textColumnMachine1.MappingName = "";
			this.textColumnMachine1.Width = -1;
			// 
			// textColumnAddress1
			// 
			this.textColumnAddress1.Format = "";
			this.textColumnAddress1.FormatInfo = null;
			this.textColumnAddress1.MappingName = "";
			this.textColumnAddress1.Width = -1;
			// 
			// timeFillGrid
			// 
			this.timeFillGrid.Tick += new System.EventHandler(this.timeFillGrid_Tick);
			// 
			// imlUpDown
			// 
			this.imlUpDown.ImageSize = new System.Drawing.Size(8, 8);
			this.imlUpDown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlUpDown.ImageStream")));
			this.imlUpDown.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CtlgrdSubManager
			// 
			this.Controls.Add(this.grdSubManager);
			this.Name = "CtlgrdSubManager";
			this.Size = new System.Drawing.Size(496, 392);
			this.Resize += new System.EventHandler(this.CtlgrdSubManager_Resize);
			this.Load += new System.EventHandler(this.CtlgrdSubManager_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdSubManager)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Attaches the table style to the grid and maps six column styles to dt's columns. The
		/// empty MappingName matches dt, which is created without a table name. AllowSorting false
		/// turns off the grid's own header sort, so MouseDown can sort by reloading from the
		/// database.
		/// </summary>
		private void SetGirdStyle()
		{
			// 表样式
			this.grdSubManager.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									   this.tableStyle});
			this.tableStyle.DataGrid = this.grdSubManager;
			this.tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.tableStyle.MappingName = "";
			this.tableStyle.RowHeadersVisible = false;
			this.tableStyle.RowHeaderWidth = 0;
			this.tableStyle.AllowSorting=false;
			this.textColumnAddress.IsIPAddress=true;
			// 列样式
			this.tableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																										  this.textColumnSubManager,
																										  this.textColumnMachine,
																										  this.textColumnAddress,
																										  this.textColumnSubManager1,
																										  this.textColumnMachine1,
																										  this.textColumnAddress1
																									  	}); 
			this.textColumnSubManager.Format = "";
			this.textColumnSubManager.FormatInfo = null;
			this.textColumnSubManager.HeaderText = "サブマネージャー名";
			this.textColumnSubManager.MappingName = "SubManager";
			// CanEdit starts false on every visible column. DoEdit switches it on for one cell,
			// and CurrentCellChanged switches it off when the cell moves.
			this.textColumnSubManager.CanEdit=false;
			this.textColumnSubManager.Width = 75;
			
			this.textColumnMachine.Format = "";
			this.textColumnMachine.FormatInfo = null;
			this.textColumnMachine.HeaderText = "マシン名";
			this.textColumnMachine.MappingName = "Machine";
			this.textColumnMachine.CanEdit=false;
			this.textColumnMachine.Width = 75;
			this.textColumnAddress.Format = "";
			this.textColumnAddress.FormatInfo = null;
			this.textColumnAddress.HeaderText = "IPアドレス";
			this.textColumnAddress.MappingName = "address";
			this.textColumnAddress.CanEdit=false;
			this.textColumnAddress.Width = 75;
			this.textColumnSubManager1.Format = "";
			this.textColumnSubManager1.FormatInfo = null;
			this.textColumnSubManager1.MappingName = "SubManager1";
			// Width 0 hides the copy columns while keeping them readable through the grid indexer.
			this.textColumnSubManager1.Width = 0;
			this.textColumnMachine1.Format = "";
			this.textColumnMachine1.FormatInfo = null;
			this.textColumnMachine1.MappingName = "Machine1";
			this.textColumnMachine1.Width = 0;
			this.textColumnAddress1.Format = "";
			this.textColumnAddress1.FormatInfo = null;
			this.textColumnAddress1.MappingName = "address1";
			this.textColumnAddress1.Width = 0;
           
		}
        /// 从DB中读取数据
		private void FillGridFromDB()
		{
			// Builds dt's schema, loads every T_SubManager row, pads to ten rows and binds the
			// grid. Because it adds columns to dt it can run only once; the first timer tick calls
			// it.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			dt.Columns.Add(new DataColumn("SubManager",typeof(string)));
			dt.Columns.Add(new DataColumn("Machine",typeof(string)));
			dt.Columns.Add(new DataColumn("address",typeof(string)));
			dt.Columns.Add(new DataColumn("SubManager1",typeof(string)));
			dt.Columns.Add(new DataColumn("machine1",typeof(string)));
			dt.Columns.Add(new DataColumn("address1",typeof(string)));
			int i=0;
			for(i=0;i<6;i++)
			{
				// An empty default keeps DBNull out of new rows, so the many ToString().Trim()
				// checks always see strings.
				dt.Columns[i].DefaultValue="";
			}
			dt.Columns[0].MaxLength=MAX_SUBMANGER_LENGTH;
			dt.Columns[1].MaxLength=MAX_DOMAIN_LENGTH; 
			dt.Columns[2].MaxLength=MAX_IP_LENGTH;
			// TextBox.MaxLength counts characters, while the column checks later count bytes with
			// GetByteLength.
			textColumnSubManager.TextBox.MaxLength=MAX_SUBMANGER_LENGTH;
			textColumnMachine.TextBox.MaxLength=MAX_DOMAIN_LENGTH;
			textColumnAddress.TextBox.MaxLength=MAX_IP_LENGTH;
		    DataView dv=dt.DefaultView; 
			// The grid cannot add or delete rows on its own. Rows change only through the menu
			// handlers, ImportCSV and the padding code.
			dv.AllowNew=false;
			dv.AllowDelete=false;
			
				
			string  strSQL="SELECT * FROM T_SubManager";
			try
			{
				OdbcDataReader dr=null;
				// Each record goes into the visible columns and, identically, into hidden columns
				// 3-5, so a freshly loaded row counts as existing and unchanged. A failing read
				// jumps to the catch below, and the rows read so far stay.
				dr=CAccessDB.QueryTable(strSQL);
				while(dr.Read())
				{
					this.dr=dt.NewRow();
					this.dr[0]=dr.GetString(dr.GetOrdinal("Name"));
					this.dr[1]=dr.GetString(dr.GetOrdinal("ComputerName"));
					this.dr[2]=dr.GetString(dr.GetOrdinal("IP"));
					this.dr[3]=dr.GetString(dr.GetOrdinal("Name"));
					this.dr[4]=dr.GetString(dr.GetOrdinal("ComputerName"));
					this.dr[5]=dr.GetString(dr.GetOrdinal("IP"));
					dt.Rows.Add(this.dr);
				}
				if(dt.Rows.Count>MAX_LINE)
				{
					DataView dvView=dt.DefaultView;
					dvView.AllowNew=false;
				}
				dr.Close();
			}
			catch(System.Exception se)
			{
				// After a load error the grid is still padded, bound and sized below.
				MessageBox.Show(se.Message,ERROR_MESSAGE_TITLE,MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
			
			// Padding example: with 3 loaded rows, i runs 4..10 and adds 7 blank rows, 10 in all.
			// With 0 rows it adds 10; with 10 or more it adds none.
			int OriginalCount=dt.Rows.Count;

			// 当记录数小于 10 时用空格填满。
			if(dt.Rows.Count<11)
			{
				for(i=OriginalCount+1;i<11;i++)
				{
					this.dr=dt.NewRow();
					this.dr[0]="";
					this.dr[1]="";
					this.dr[2]="";
					this.dr[3]="";
					this.dr[4]="";
					this.dr[5]="";
					dt.Rows.Add(this.dr);
				}
			}
			grdSubManager.DataSource=dt;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Arrow;
			// Splits the width three ways, with the address column 5 px narrower: a 496 px grid
			// gives 165, 165 and 160.
			int width=this.grdSubManager.Width/3;			
			for (i=0;i<3;i++)
			{
				grdSubManager.TableStyles[0].GridColumnStyles[i].Width=width;
			}
			grdSubManager.TableStyles[0].GridColumnStyles[2].Width=width-5;
			// 当信息存在时设置信息联动。
			if(dt.Rows.Count>0)
			{
				rowSelect=0;
				rowLastSelect=0;
				grdSubManager.Select(rowSelect);
			}
			grdSubManager.Focus();
			// Setting CurrentCell raises CurrentCellChanged, which records (0,0) as the last cell
			// and highlights row 0.
			grdSubManager.CurrentCell=new DataGridCell(0,0);
			FrmMain frmParent =(FrmMain)this.FindForm(); 
			// The cast requires the hosting form to be FrmMain and throws otherwise.
			frmParent.SetStatusBar(Common.GetResourceString("IDS_SUBCOM_SETSUB"));
			
		}
		/// <summary>
		/// 将 CSV 文件的信息导入到 DataGrid 中。
		/// </summary>
		private void mnuCSVRead_Click(object sender, System.EventArgs e)
		{
			// Import is refused only when more than MAX_LINE rows exist, padding rows included. At
			// exactly 800 rows it proceeds, and ImportCSV itself stops once its count passes 800.
			int rowCount=dt.Rows.Count;
			if(rowCount>MAX_LINE)
			{
				MessageBox.Show(this,Common.GetResourceString("MES_SUBSET_800"),Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return;
			}
			// 导入
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = Application.StartupPath ;
			dlg.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*" ;
			dlg.FilterIndex = 1 ;
			dlg.RestoreDirectory = true ;
			dlg.Multiselect=false;
			if(dlg.ShowDialog()==DialogResult.OK)
			{
				try
				{
					// DoEvents lets the closed dialog repaint before the import blocks the UI
					// thread.
					Application.DoEvents();
					this.Cursor = Cursors.WaitCursor; 
					// Any exception escaping ImportCSV, such as a file that cannot be opened,
					// shows the generic CSV error message.
					ImportCSV(dlg.FileName);
				}
				catch
				{
					MessageBox.Show(this,Common.GetResourceString("MES_USERGET_CSV_ERR"),Common.GetResourceString("ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				}
					
			}
			this.Cursor=Cursors.Default;
		}
		/// <summary>
		/// 主要用来管理开机时的读取数据库工作，并保持选中行的高亮。
		/// </summary>
		private void timeFillGrid_Tick(object sender, System.EventArgs e)
		{
			// On the first tick the timer is disabled before loading, so the load runs once.
			// Errors leaving FillGridFromDB are swallowed here.
			if(isFirstRun)
			{
				isFirstRun=false;
				timeFillGrid.Enabled=false;
				FrmMain frmParent =(FrmMain)this.FindForm(); 
				frmParent.SetStatusBar(Common.GetResourceString("IDS_USRMNG_LOADDATA"));
				frmParent.Cursor=Cursors.WaitCursor;
				Application.DoEvents();
				try
				{
					FillGridFromDB();
				}
				catch
				{
				}

				frmParent.Cursor=Cursors.Default;
			}
			else
			{
				try
				{
					// Later ticks re-select rowSelect whenever the grid no longer reports it
					// selected. An out-of-range index throws and is ignored.
					if(! grdSubManager.IsSelected(rowSelect))
					{
						grdSubManager.Select(rowSelect);
					}
				}
				catch
				{}
			}
			
		}
		/// <summary>
		/// 增加行，默认新增行在最下面。
		/// </summary>
		private void mnuRowAdd_Click(object sender, System.EventArgs e)
		{
			int rowCount=dt.Rows.Count;
			// Adds only below 800 rows, so this path can reach exactly 800.
			if(rowCount<MAX_LINE)
			{
				dr=dt.NewRow();
				dr[0]="";dr[1]="";dr[2]="";
				dr[3]="";dr[4]="";dr[5]="";
				dt.Rows.Add(dr);
				dv=dt.DefaultView;
				// Moving to the new last row raises CurrentCellChanged, which processes the row
				// being left before the blank row is reached.
				grdSubManager.CurrentCell=new DataGridCell(dt.Rows.Count-1,0);
			}
			else
			{
				string strMsg=Common.GetResourceString("MES_SUBSET_800");
				MessageBox.Show(strMsg,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
			}
		}
		/// <summary>
		/// 选择行存的操作，如果是新行和修改后的行点击右键，不响应。
		/// </summary>
		private void grdSubManager_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// HitTest gives Row -1 off the rows, for example over a column header or the empty
			// area below the rows.
			hit=grdSubManager.HitTest(e.X,e.Y);
			bValid =(hit.Row != -1);
			mnuRowDel.Enabled=bValid;
			// Export is offered whenever dt has rows, including blank padding rows.
			mnuCSVSave.Enabled=dt.Rows.Count>0;
			if((DataGrid.HitTestType.ColumnHeader==hit.Type) && (MouseButtons.Left==e.Button))
			{
				// CanDoSort first commits the pending row by moving the current cell, and the sort
				// is skipped if that row does not save. Each allowed click flips the direction and
				// reloads the table from the database in the new order.
				if(CanDoSort())
				{
					sortStyle.CanSort=true;
					sortStyle.AscOrDesc=!sortStyle.AscOrDesc;
					sortStyle.Column=hit.Column;
					DoSort();
					grdSubManager.Invalidate();
				}
			}
			if(hit.Type==DataGrid.HitTestType.Cell)
			{
				if(e.Button==MouseButtons.Right )
				{
					// A right click moves the current cell and highlight to the clicked row, so
					// the context menu's delete acts on it. Moving the cell also processes the
					// previous row.
					grdSubManager.CurrentCell=new DataGridCell(hit.Row,hit.Column);
					SelectRow(hit.Row);
					string NameAdmin=grdSubManager[hit.Row,0].ToString();
					string Host=grdSubManager[hit.Row,1].ToString();
					string Address=grdSubManager[hit.Row,2].ToString();
				}
			}
			else
			{
			}
		}
		/// <summary>
		/// 对IP地址的格式进行检查，如下：
		/// 0.0.0.0~255.255.255.255
		/// </summary>
		private bool CheckIPAddr(string strAddr)
		{
			string pattern = @"^(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])$";
			Regex regExp = new Regex(pattern);
			if(regExp.IsMatch(strAddr))
				return true;
			else
				return false;
		}
		/// <summary>
		/// 对机器名的格式进行检查。
		/// </summary>
		private bool CheckDomain(string strDomain)
		{
			// The first pattern excludes space and the listed punctuation ranges, so letters,
			// digits, '-' and '_' pass, as do characters above 0x80. The second pattern rejects
			// all-digit names. "PC-01" passes; "12345" and "my.host" fail.
			string pattern	 = @"^([^\x20-\x2C\x2E\x2F\x3A-\x40\x5B-\x5E\x60\x7B-\x80])+$";
			string pattern1  = @"^([0-9])+$";
			Regex regExp = new Regex(pattern);
			Regex regExp1 = new Regex(pattern1);
			if(regExp.IsMatch(strDomain) && (!regExp1.IsMatch(strDomain)))
				return true;
			else
				return false;
		}
		/// <summary>
		/// 检查用户名，用户名已经不用了。
		/// </summary>
		private bool CheckSubManager(string strSub)
		{
			// Rejects any single quote and blank or whitespace-only text; nothing else is checked.
			if(strSub.IndexOf("'")>=0  || strSub.Trim().Length<=0)
				return false;
			else
				return true;
		}
		/// <summary>
		/// 检查用户名格式，用户名已经不用了。
		/// </summary>
		private bool CheckUserName(string strUserName)
		{
			// The first character may not be '.', and no character may be | * + = < > ? : ; , / \
			// " [ or ]. "a.b" passes; ".ab" fails.
			string pattern	 = @"^([^\|*+=<>?:;,/\\.\""\[\]]+[^\|*+=<>?:;,/\\\""\[\]]*)+$";
			Regex regExp = new Regex(pattern);
			if(regExp.IsMatch(strUserName))
				return true;
			else
				return false;
		}		
		/// <summary>
		/// 获取字符串的字节长度
		/// </summary>
		private int GetByteLength(string strInput)
		{
			try
			{
				// Encoding.Default is the system code page, so the count depends on it; "abc"
				// gives 3. Returns 0 if encoding throws.
				Byte[] MyByte=System.Text.Encoding.Default.GetBytes(strInput); 
				return MyByte.Length;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// 将字符串中的单引号转义，用于拼接 SQL 文字列。
		/// </summary>
		private static string EscapeSql(string strValue)
		{
			// Doubles single quotes for SQL string literals, so "O'Hara" becomes "O''Hara". Null
			// becomes an empty string.
			if(strValue==null)
				return "";
			return strValue.Replace("'","''");
		}
		/// <summary>
		/// 对特定行的名称这一列进行检查，要求不能为空，不能超长，格式正确且不能重复。
		/// </summary>
		/// <param name="nRow">检查的行</param>
		private bool CheckSubMangerColumn(int nRow)
		{
			// 做预处理，去掉当前列前后的空格。
			dt.Rows[nRow][0]=dt.Rows[nRow][0].ToString().Trim();

			string strMsg;
			// Checks run in order: blank, byte length over 128, a quote via CheckSubManager, then
			// a case-insensitive duplicate against every other row via IsRepeat(nRow,0). The first
			// failure shows its message and returns false.
			if(dt.Rows[nRow][0].ToString().Trim()=="")
			{
				strMsg =TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_COMMON_MUSTINPUT",textColumnSubManager.HeaderText); 
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(GetByteLength(dt.Rows[nRow][0].ToString()) > MAX_SUBMANGER_LENGTH)
			{
				
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_COM_MAXLENTH",MAX_SUBMANGER_LENGTH.ToString()); 
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(!CheckSubManager(grdSubManager[nRow,0].ToString().Trim()))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_SUBCOM_DEFAULT_INPUTERR");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(IsRepeat(nRow,0))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USERGET_LINE_REPEAT");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		
		}
		/// <summary>
		/// 检查机器名列，要求必须填，并且格式只能为检查一个机器名的格式。
		/// </summary>
		/// <param name="nRow">检查的行</param>
		private bool CheckMachineColumn(int nRow)
		{
			// The trimmed machine name is written back first. Checks then run in order: blank,
			// bytes over 128, CheckDomain format, then a case-insensitive duplicate.
			dt.Rows[nRow][1]=dt.Rows[nRow][1].ToString().Trim();
			string strMsg;
			if(dt.Rows[nRow][1].ToString().Trim()=="")
			{
				strMsg =TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_COMMON_MUSTINPUT",textColumnMachine.HeaderText); 
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(GetByteLength(dt.Rows[nRow][1].ToString()) > MAX_DOMAIN_LENGTH)
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_COM_MAXLENTH",MAX_DOMAIN_LENGTH.ToString()); 
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(!CheckDomain(grdSubManager[nRow,1].ToString().Trim()))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USERGET_INPUT_SIGNALMACHINE");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(IsRepeat(nRow,1))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USERGET_LINE_REPEAT");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 检查IP格式，必须是能够直接转化为IP的格式。
		/// </summary>
		/// <param name="nRow">检查的行</param>
		private bool CheckIPColumn(int nRow)
		{
			// Address checks run in order: blank, CheckIPAddr format, then a duplicate found by
			// comparing IP objects. No byte check is made, because the pattern already limits the
			// text to 15 characters.
			dt.Rows[nRow][2]=dt.Rows[nRow][2].ToString().Trim();
			string strMsg;
			if(dt.Rows[nRow][2].ToString().Trim()=="")
			{
				strMsg =TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_COMMON_MUSTINPUT",textColumnAddress.HeaderText); 
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(!CheckIPAddr(grdSubManager[nRow,2].ToString().Trim()))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USERGET_INPUT_IP");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			else
				if(IsRepeat(nRow,2))
			{
				strMsg = TORTELIO.PrintBarrier.comm.Common.GetResourceString("MES_USERGET_LINE_REPEAT");
				MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
		/// <summary>
		/// 当选行发生改变，需要做如下工作:
		/// 1.检查以前选择行内容正确性并对行做相应动作
		/// 2.改变选择行为当前行
		/// 3.让上一选择行显示高亮
		/// 4.判断是否是新行，并选择相应的光标到当前行
		/// </summary>
		private void grdSubManager_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// Step one: if the cell just left held a value, validate its column. On failure,
			// restore that column from its saved copy and jump back to the left cell. The jump
			// re-enters this handler, and isChecked, set first, makes the nested RequireCheck
			// return false, so the check does not repeat.
			if(RequireCheck())
			{
				switch(cellLastSelect.ColumnNumber)
				{
					case 0:
						if(!CheckSubMangerColumn(rowLastSelect))
						{
							isThisRowSaved=false;
							isChecked=true;
							RestoreOriginalColumn(rowLastSelect,0);
							grdSubManager.CurrentCell=cellLastSelect;
						}
						break;
					case 1:
						if(!CheckMachineColumn(rowLastSelect))
						{
							isThisRowSaved=false;
							isChecked=true;
							RestoreOriginalColumn(rowLastSelect,1);
							grdSubManager.CurrentCell=cellLastSelect;
						}
						break;
					case 2:
						if(!CheckIPColumn(rowLastSelect))
						{
							isThisRowSaved=false;
							isChecked=true;
							RestoreOriginalColumn(rowLastSelect,2);
							grdSubManager.CurrentCell=cellLastSelect;
						}
						break;
				}
			}
			// 当前列先设为不可编辑
			if(! isChecked)
			switch(grdSubManager.CurrentCell.ColumnNumber)
			{
				case 0:
					textColumnSubManager.CanEdit=false;
					break;
				case 1:
					textColumnMachine.CanEdit=false;
					break;
				case 2:
					textColumnAddress.CanEdit=false;
					break;
			}
			isChecked=false;
			int nRowIndex=grdSubManager.CurrentCell.RowNumber;
			// 当进入数据环境的时候会出现-1;当需要排序或查找，也会出现-1。
			if(grdSubManager.CurrentRowIndex!=-1)
			{
				// When leaving a row, that row goes through ProcessChange, and the result becomes
				// isThisRowSaved for IsClosable and CanDoSort. The range checks guard
				// rowLastSelect after rows were removed.
				if(grdSubManager.CurrentRowIndex!=rowLastSelect && rowLastSelect>-1 && rowLastSelect<dt.Rows.Count)
				{
					((FrmMain)this.FindForm()).Cursor=Cursors.WaitCursor;
					isThisRowSaved=ProcessChange(rowLastSelect);
					((FrmMain)this.FindForm()).Cursor=Cursors.Default;
				}
				// 根据列的位置做相关的移动
				if(grdSubManager.CurrentCell.ColumnNumber==3)
				{
					if(grdSubManager.CurrentRowIndex==dt.Rows.Count-1)
					{
						grdSubManager.CurrentCell=new DataGridCell(0,0);
					}
					else
					{
						grdSubManager.CurrentCell=new DataGridCell(grdSubManager.CurrentRowIndex+1,0);
					}
				}
				else if(grdSubManager.CurrentCell.ColumnNumber>3)
				{
					if(grdSubManager.CurrentRowIndex>0)
					{
						grdSubManager.CurrentCell=new DataGridCell(grdSubManager.CurrentRowIndex,2);
					}
					else
						grdSubManager.CurrentCell=new DataGridCell(0,0);
				}
			}
			// Read after the redirects above, so these hold the cell the grid finally shows, which
			// the next call will validate and process.
			cellLastSelect=grdSubManager.CurrentCell;
			rowLastSelect=grdSubManager.CurrentRowIndex;
			try
			{
				if(! grdSubManager.IsSelected(grdSubManager.CurrentRowIndex))
				{
					SelectRow(grdSubManager.CurrentRowIndex);

				}
			}
			catch
			{}
			
			// The highlight timer runs only while the first or last row is selected.
			if(rowSelect==dt.Rows.Count-1 || rowSelect==0)
			{
				timeFillGrid.Enabled=true;
			}
			else
				timeFillGrid.Enabled=false;
			
			grdSubManager.Focus();
		}
		/// <summary>
		/// 将 nRowIndex 指定的行插入到数据库中。
		/// 返回值 true 正常 false 异常
		/// </summary>
		/// <param name="nRowIndex">指定的行号</param>
		private bool InsertDB(int nRowIndex)
		{
			// Inserts the trimmed, quote-escaped visible values in their own transaction. On any
			// failure it rolls back and returns false without a message, and the caller restores
			// the row. On success the trimmed name is written back to dt.
			string sqlcmd;
			sqlcmd=" INSERT INTO  T_SubManager(Name,ComputerName,IP)"+
				" VALUES( '"+
				EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim())+"', '"+
				EscapeSql(grdSubManager[nRowIndex,1].ToString().Trim())+"','"+
				EscapeSql(grdSubManager[nRowIndex,2].ToString().Trim())+"')";
			
			try
			{
				CAccessDB.BeginTransaction();
				CAccessDB.NonQuery(sqlcmd);
				CAccessDB.Commit();
				dt.Rows[nRowIndex][0]=grdSubManager[nRowIndex,0].ToString().Trim();
			}
			catch
			{
				/// 不管前面修改了多少条数据，都要进行回滚。
				CAccessDB.Rollback();
				return false;
			}

			return true;
		}
		/// <summary>
		/// 将 nRowIndex 指定的行更新到数据库中。
		/// 返回值 true 正常 false 异常
		/// </summary>
		/// <param name="nRowIndex">指定的行号</param>
		private bool UpdateDB(int nRowIndex)
		{
			// Sets the IP for the given name and clears T_Group.SubManager references to that
			// name, both in one transaction.
			string sqlcmd,sqlcmdLog;
			sqlcmd="UPDATE T_SubManager Set IP = '"+EscapeSql(grdSubManager[nRowIndex,2].ToString().Trim())+
				"'  WHERE Name = '"+EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim())+"'";
			sqlcmdLog=" UPDATE T_Group Set SubManager = NULL WHERE SubManager = '"+EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim())+"'"; 
			try
			{
				CAccessDB.BeginTransaction();
				CAccessDB.NonQuery(sqlcmd);
				CAccessDB.NonQuery(sqlcmdLog);
				CAccessDB.Commit();
			}
			catch
			{
				/// 不管前面修改了多少条数据，都要进行回滚。
				CAccessDB.Rollback();
				return false;
			}

			return true;
		}
		/// <summary>
		/// 删除选择行对应的数据库表中的用户
		/// </summary>
		/// <param name="nRowIndex">选中的行</param>
		/// <returns>是否成功</returns>
		private bool DeleteDB(int nRowIndex)
		{
			
			// Everything is keyed on the saved name in hidden column 3, so this removes what the
			// database holds even if the visible name was edited or cleared.
			string strOldSubManager=EscapeSql(grdSubManager[nRowIndex,3].ToString().Trim());
			try
			{
				CAccessDB.BeginTransaction();
				// Five statements in one transaction. Delete the schedule rows naming this
				// sub-manager, then the T_LogSchedule rows with Flag_All = 2 left without any
				// T_LogScheduleOther row of the same Name, then the T_SubManager row. Finally set
				// its T_Group SubManager and SubManagerBak references to NULL.
				string  strSQL=" DELETE FROM T_LogScheduleOther  WHERE LogSubManager = '"+strOldSubManager+"'";
				CAccessDB.NonQuery(strSQL);
				
				// Must run after the T_LogScheduleOther delete, so schedules whose last entry was
				// just removed are caught.
				strSQL=" DELETE FROM T_LogSchedule WHERE T_LogSchedule.Flag_All = 2  AND NOT EXISTS (SELECT * FROM T_LogScheduleOther WHERE T_LogScheduleOther.Name = T_LogSchedule.Name)";
				CAccessDB.NonQuery(strSQL);
				
				strSQL="DELETE FROM T_SubManager WHERE T_SubManager.Name = '"+strOldSubManager+"'";
				CAccessDB.NonQuery(strSQL);

				strSQL=String.Format("UPDATE T_Group Set SubManager = NULL WHERE SubManager = '{0}'",strOldSubManager);
				CAccessDB.NonQuery(strSQL);

				strSQL=String.Format("UPDATE T_Group Set SubManagerBak = NULL WHERE SubManagerBak = '{0}'",strOldSubManager);
				CAccessDB.NonQuery(strSQL);

				CAccessDB.Commit();
			}
			catch (System.Exception err)
			{
				// Rollback undoes every statement of the batch; then the error is shown and false
				// is returned.
				CAccessDB.Rollback();
				MessageBox.Show(err.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"),
					Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				
				return false;
			}
			return true;
		}
		/// <summary>
		/// 删除->插入
		/// </summary>
		/// <param name="nRowIndex">所选行</param>
		/// <returns></returns>
		private bool DeleteAndInsertDB(int nRowIndex)
		{
			// Replaces the entry under its old name: the same cleanup as DeleteDB, then an insert
			// of the new values, all in one transaction, so a failed insert also undoes the
			// delete. Schedule and group links of the old name are dropped, not carried over.
			string strOldSubManager=EscapeSql(grdSubManager[nRowIndex,3].ToString().Trim());
			try
			{
				CAccessDB.BeginTransaction();

				// 删除
				string  strSQL=" DELETE FROM T_LogScheduleOther  WHERE LogSubManager = '"+strOldSubManager+"'";
				CAccessDB.NonQuery(strSQL);
				strSQL=" DELETE FROM T_LogSchedule WHERE T_LogSchedule.Flag_All = 2  AND NOT EXISTS (SELECT * FROM T_LogScheduleOther WHERE T_LogScheduleOther.Name = T_LogSchedule.Name)";
				CAccessDB.NonQuery(strSQL);
				strSQL="DELETE FROM T_SubManager WHERE T_SubManager.Name = '"+strOldSubManager+"'";
				CAccessDB.NonQuery(strSQL);
				strSQL=String.Format("UPDATE T_Group Set SubManager = NULL WHERE SubManager = '{0}'",strOldSubManager);
				CAccessDB.NonQuery(strSQL);
				strSQL=String.Format("UPDATE T_Group Set SubManagerBak = NULL WHERE SubManagerBak = '{0}'",strOldSubManager);
				CAccessDB.NonQuery(strSQL);


				// 插入新的数据
				string sqlcmd;
				sqlcmd=" INSERT INTO  T_SubManager(Name,ComputerName,IP)"+
					" VALUES( '"+
					EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim())+"', '"+
					EscapeSql(grdSubManager[nRowIndex,1].ToString().Trim())+"','"+
					EscapeSql(grdSubManager[nRowIndex,2].ToString().Trim())+"')";
				CAccessDB.NonQuery(sqlcmd);
				// dt receives the trimmed name before Commit. If Commit throws, the caller
				// restores the row from its hidden copy.
				dt.Rows[nRowIndex][0]=grdSubManager[nRowIndex,0].ToString().Trim();

				CAccessDB.Commit();
			}
			catch (System.Exception err)
			{
				CAccessDB.Rollback();
				MessageBox.Show(err.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"),
					Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				
				return false;
			}
			return true;
		}
		/// <summary>
		/// 单独更新数据库里有变更的SubManange名称，返回（是否更新成功）
		/// </summary>
		private bool UpdateSubMangeName(int nRowIndex)
		{
			// Renames in place: the old name comes from hidden column 3 and the new one from
			// column 0. Both T_Group columns are updated in the same transaction, so group and
			// schedule links follow the new name.
			string strOldSubManager=EscapeSql(grdSubManager[nRowIndex,3].ToString().Trim());
			string strNewSubManage=EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim());
			try
			{
				CAccessDB.BeginTransaction();
				string  strSQL;
				

				strSQL=" UPDATE T_LogScheduleOther SET LogSubManager = '" + strNewSubManage + "' WHERE LogSubManager = '" + strOldSubManager + "'";
				CAccessDB.NonQuery(strSQL);
				
				strSQL="UPDATE T_SubManager SET T_SubManager.Name ='" + strNewSubManage + "' WHERE T_SubManager.Name = '" + strOldSubManager + "'";
				CAccessDB.NonQuery(strSQL);

				strSQL="UPDATE T_Group Set SubManager ='" + strNewSubManage + "' WHERE SubManager = '" + strOldSubManager+ "'";
				CAccessDB.NonQuery(strSQL);

				strSQL="UPDATE T_Group Set SubManagerBak ='" + strNewSubManage + "' WHERE SubManagerBak = '" + strOldSubManager+ "'";
				CAccessDB.NonQuery(strSQL);

				CAccessDB.Commit();
			}
			catch (System.Exception err)
			{
				CAccessDB.Rollback();
				MessageBox.Show(err.Message+Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"),
					Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				
				return false;
			}
			return true;
		}
		/// <summary>
		/// 对导入csv文件的信息进行检查，和原有内容重复的行不导入，
		/// 格式不对的行被跳过，最后给出提示。
		/// </summary>
		/// <param name="strFullFileName">csv文件的全路径名称</param>
		/// <returns>返回成功写入的行数</returns>
		private int ImportCSV(string strFullFileName)
		{
			// A missing file returns 0 without any message.
			if(!File.Exists(strFullFileName))
				return 0;
			

			int OriginalCount=dt.Rows.Count;
			int ErrCount=0;
			// 先移去空行
			int i;
			// Runs backwards so RemoveAt does not shift rows not yet visited. Removing blank
			// padding makes imported rows follow the last real row; AddNullRow pads again at the
			// end.
			for(i=  dt.Rows.Count-1; i>=0;i--)
			{
				if(IsRowNull(i))
				{
					dt.Rows.RemoveAt(i);
				}
			}
			OriginalCount=dt.Rows.Count;

			int WrittenRowCount=0;
			FileStream fs=File.OpenRead(strFullFileName);
			// Read with the system code page, the same encoding ExportCSV writes.
			StreamReader sr=new StreamReader(fs,System.Text.Encoding.Default);
			try
			{
				string sLine;
				// isDomainServer starts true and is cleared by the first line read, so its message
				// appears only for an empty file.
				bool isDomainServer=true;
				bool isReduplicat=false;
				while((sLine=sr.ReadLine())!=null)
				{
					isDomainServer=false;
					try
					{
						string[] strArr;
						// Fields are split on bare commas with no quoting, and only the first
						// three are used. A line with fewer than three fields makes strArr[2]
						// throw; the empty catch below skips that line without counting it as an
						// error.
						strArr = sLine.Split(',');
						// 去掉前后空格
						for(i=0;i<strArr.Length;i++)
						{
							strArr[i]=strArr[i].Trim();
						}
						// Uses the same format helpers as manual entry, but no byte-length checks.
						if(CheckIPAddr(strArr[2]) && CheckDomain(strArr[1]) && CheckSubManager(strArr[0]))
						{
							dr=dt.NewRow();
							dr[0]=strArr[0];
							dr[1]=strArr[1];
							dr[2]=strArr[2];
							
							dr[3]=strArr[0];
							dr[4]=strArr[1];
							dr[5]=strArr[2];
						
							dt.Rows.Add(dr);
							// The row is added first, then compared by IsRepeat against all others
							// on name, machine and IP. A duplicate in any field is dropped and
							// reported in the final summary.
							if(IsRepeat(dt.Rows.Count-1))
							{
								isReduplicat=true;
								dt.Rows.RemoveAt(dt.Rows.Count-1);
							}
							else
							{
								// Each accepted line is inserted at once in its own transaction. A
								// failed insert removes the row and counts as an error.
								if(InsertDB(dt.Rows.Count-1))
								{
									WrittenRowCount++;
									OriginalCount++;
								}
								else
								{
									ErrCount++;
									dt.Rows.RemoveAt(dt.Rows.Count-1);
								}
							}
							// OriginalCount is the rows left after blank removal plus rows
							// inserted. Once it passes 800, the limit message is shown and reading
							// stops. For example, with 795 rows the sixth inserted line makes 801,
							// is kept, and ends the loop.
							if(OriginalCount>MAX_LINE)
							{
								MessageBox.Show(this,Common.GetResourceString("MES_SUBSET_800"),Common.GetResourceString("ERROR_MESSAGE_TITLE"),
									MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation);
								break;
							}
						}
						else
						{
							ErrCount++;
						}
					}
					catch
					{
					}
				}

				if(isDomainServer)
				{
					MessageBox.Show(this,Common.GetResourceString("IDS_DOMAINSERVER_CSV"),
						Common.GetResourceString("ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				}
				// One summary message covers both rejected lines and duplicates.
				if(ErrCount!=0 ||isReduplicat)
				{
					MessageBox.Show(this,Common.GetResourceString("MES_USERGET_CSV_ERR"),Common.GetResourceString("ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				}
				sr.Close();
				fs.Close();
			}
			finally
			{
				if(fs!=null)
					fs.Dispose();
			}
			// Restores the ten-row padding removed at the start.
			AddNullRow();

			return WrittenRowCount;
		}
		/// <summary>
		/// 行数不足 10 行时用空行补足。
		/// </summary>
		private void AddNullRow()
		{
			// With 4 rows, 6 blank rows are added; 10 or more rows are left alone. FillSortDB pads
			// to the previous count instead.
			if(dt.Rows.Count<10)
			{
				for(int i=dt.Rows.Count;i<10;i++)
				{
					dr=dt.NewRow();
					dr[0]="";dr[1]="";dr[2]="";
					dr[3]="";dr[4]="";dr[5]="";
					dt.Rows.Add(dr);
				}
			}
		}

		/// <summary>
		/// 将当前内容导出到 csv 文件中。
		/// 忽略空行。
		/// </summary>
		/// <param name="strFullFileName">csv 文件的全路经名称</param>
		/// <returns>返回成功导出的行数</returns>
		private int ExportCSV(string strFullFileName)
		{
			int WrittenRowCount=0;
			// File.Create replaces an existing file. Each line is "name,machine,ip" in the system
			// code page, with no header or quoting: the form ImportCSV reads.
			using(FileStream fs=File.Create(strFullFileName))
			{
				StreamWriter sw=new StreamWriter(fs,System.Text.Encoding.Default);

				for(int i=0;i<dt.Rows.Count;i++)
				{
					try
					{
						// Blank padding rows are skipped. A row whose write throws is skipped
						// silently and not counted.
						if(! IsRowNull(i))
						{
							sw.WriteLine("{0},{1},{2}",dt.Rows[i][0].ToString(),
								dt.Rows[i][1].ToString(),
								dt.Rows[i][2].ToString());
							WrittenRowCount++;
						}
					}
					catch
					{}
				}
				sw.Flush();
				sw.Close();
				fs.Close();
			}
			return WrittenRowCount;
		}
		/// <summary>
		/// 列宽的自适应分布
		/// </summary>
		private void grdSubManager_Resize(object sender, System.EventArgs e)
		{
			try
			{
				// Divides by ColumnWidth (5): a 496 px grid gives 99, 99 and 94. The control's own
				// Resize handler divides by 3, and whichever handler runs last sets the widths.
				int width=this.grdSubManager.Width/ColumnWidth;
				for(int i=0;i<3;i++)
				{
					grdSubManager.TableStyles[0].GridColumnStyles[i].Width=width;
				}
				grdSubManager.TableStyles[0].GridColumnStyles[2].Width=width-5;
			}
			catch
			{
			}
		}
		/// <summary>
		/// 当数据行有改变时在这里处理
		/// </summary>
		/// <param name="nRowIndex">所选行</param>
		/// <returns>返回本次操作是否成功，如果修改数据中存在错误数据或者数据库中存在相同数据包括相同用户、相同用户和待打印域名、相同IP等返回false，成功时返回true</returns>
		private bool ProcessChange(int nRowIndex)
		{
			// Stays false unless a database write succeeds or the row needs none.
			bool bProcessOk=false;
			
			// A blank row never saved needs no work. A blank row with a saved name means the user
			// cleared an existing entry, which is offered for deletion. Every blank outcome
			// returns true, so clearing a row never blocks moving on.
			if(IsRowNull(nRowIndex))//如果是空行
			{
				if(RequireDelete(nRowIndex))//当前用户原本就存在
				{
					string strMsg=Common.GetResourceString("MES_SUBCOM_DEL","\n"+dt.Rows[rowSelect][3].ToString());
					DialogResult result=MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning);
					if(result==DialogResult.OK)
					{
						// On success the old name and old IP are queued in dtChanged for DoNotify.
						// UpdateHideColumn then copies the blank visible values into the hidden
						// ones, so the row reads as new and blank.
						if(DeleteDB(nRowIndex))//数据库中将这条数据删除
						{
							//如同名主机记录到List
							if(dt.Rows[rowSelect][3].ToString().Trim().Length>0 && dt.Rows[rowSelect][5].ToString().Trim().Length>0)
							{
								DataRow dr=dtChanged.NewRow();
								dr[0]=dt.Rows[rowSelect][3].ToString();
								dr[1]=dt.Rows[rowSelect][5].ToString();
								dtChanged.Rows.Add(dr);
							}
							UpdateHideColumn(nRowIndex);//更新备份数据用于下次撤销时恢复
							// 删除成功
							return true;
						}
						else //数据库中删除这条数据失败
						{
							// After a failed delete or a Cancel, the visible columns are refilled
							// from the saved copy, so the entry reappears.
							RestoreOriginalColumn(nRowIndex);
							return true;
						}
					}
					else
					{
						// 取消了修改不成功
						RestoreOriginalColumn(nRowIndex);
						return true;
					}
				}
				return true;	
			}

			// For a non-blank row, columns are validated in order. The first failing one gets the
			// cursor and its saved value back, and false is returned. SetCursorPosition moves the
			// current cell, which re-enters CurrentCellChanged.
			if(!CheckSubMangerColumn(nRowIndex))
			{
				SetCursorPosition(nRowIndex,0);
				RestoreOriginalColumn(nRowIndex,0);
				return bProcessOk;
			}
			else if(!CheckMachineColumn(nRowIndex))
			{
				SetCursorPosition(nRowIndex,1);
				RestoreOriginalColumn(nRowIndex,1);
				return bProcessOk;
			}
			else if(!CheckIPColumn(nRowIndex))
			{
				SetCursorPosition(nRowIndex,2);
				RestoreOriginalColumn(nRowIndex,2);
				return bProcessOk;
			}
			else if(!IsRowChanged(nRowIndex))
			{
				// 如果该行没有被改变，就不做处理直接返回成功
				return true;
			}

			// A row whose hidden name is empty is inserted whole.
			if(IsAddRow(nRowIndex))	// 新行
			{
				if(InsertDB(nRowIndex))
					bProcessOk=true;
				else
				{
					RestoreOriginalColumn(nRowIndex);
					SetCursorPosition(nRowIndex,0);
				}
			}
			else					//原有行的修改
			{
				//机器名或IP变更
				if(grdSubManager[nRowIndex,1].ToString().Trim() != grdSubManager[nRowIndex,4].ToString().Trim() ||
					grdSubManager[nRowIndex,2].ToString().Trim() != grdSubManager[nRowIndex,5].ToString().Trim())
				{
					// An existing row whose machine or IP changed (compared case-sensitively here)
					// is, after confirmation, deleted with its schedule and group links and
					// reinserted. The old name and old IP are queued in dtChanged. Cancel restores
					// all three visible columns.
					string strMsg=Common.GetResourceString("MES_SUBCOM_UPDATE","\n"+dt.Rows[rowSelect][3].ToString());
					DialogResult result=MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning);
					if(result==DialogResult.OK)
					{
						if(DeleteAndInsertDB(nRowIndex))
						{
						
							// 记录变更的记录
							DataRow dr=dtChanged.NewRow();
							dr[0]=dt.Rows[nRowIndex][3].ToString();
							dr[1]=dt.Rows[nRowIndex][5].ToString();
							dtChanged.Rows.Add(dr);
							bProcessOk=true;
						}
							
						else
						{
							RestoreOriginalColumn(nRowIndex);
							SetCursorPosition(nRowIndex,0);
						}
					}
					else
					{
						RestoreOriginalColumn(nRowIndex);
					}
						
				}
				else if(grdSubManager[nRowIndex,0].ToString() != grdSubManager[nRowIndex,3].ToString())
				{
					// Only the name changed, so it is renamed in place and its links are kept.
					// Both sides are already trimmed: the name check wrote the trimmed value back,
					// and the hidden copy came from the database or a saved value.
					if(UpdateSubMangeName(nRowIndex))
						bProcessOk=true;
					else
					{
						RestoreOriginalColumn(nRowIndex);
						SetCursorPosition(nRowIndex,0);
					}
				}
					
				
			}
			// 都弄好后再更新低层数据
			if(bProcessOk)
			{
				// The saved copy is refreshed only after a successful write, so a later failure
				// restores what the database holds.
				UpdateHideColumn(nRowIndex);
			}

			return bProcessOk;
		}
		/// <summary>
		/// 当确定该行有改动时，检查数据库里是否有变更并进行更新
		/// </summary>
		/// <param name="nRowIndex">所选行</param>
		private bool IsRowChanged(int nRowIndex)
		{
			// 检查合法性
			if(nRowIndex>dt.Rows.Count-1 || nRowIndex <0)
				return false;
			// 检查SubMange是否发生改变
			if(grdSubManager[nRowIndex,0].ToString().Trim() != grdSubManager[nRowIndex,3].ToString().Trim())
			{
				// text发生改变
				return true;
			}
			else if(grdSubManager[nRowIndex,1].ToString().Trim().ToUpper() != grdSubManager[nRowIndex,4].ToString().Trim().ToUpper())
			// 检查机器名
			{
				// 说明发生了改变
				return true;
			}
			else
			{
				// 只是机器名大小写的改变
				if(grdSubManager[nRowIndex,1].ToString().Trim() != grdSubManager[nRowIndex,4].ToString().Trim())
				{
					// The machine name differs only in letter case, such as "pc01" against a saved
					// "PC01". The new spelling is written straight to ComputerName without the
					// BeginTransaction/Commit pair, and errors are ignored. On its own this does
					// not count as a change.
					string sqlcmd;
					sqlcmd="UPDATE T_SubManager Set ComputerName = '"+EscapeSql(grdSubManager[nRowIndex,1].ToString().Trim())+
						"' WHERE Name = '"+EscapeSql(grdSubManager[nRowIndex,0].ToString().Trim())+"'";
					
					try
					{
						CAccessDB.NonQuery(sqlcmd);
					}
					catch
					{}
				}
				// 检查IP是否发生改变
				if(grdSubManager[nRowIndex,2].ToString().Trim() != grdSubManager[nRowIndex,5].ToString().Trim())
				{
					return true;
				}
			}
			// Returns true for a changed name, a machine name changed beyond letter case, or a
			// changed IP string.
			return false;
		}
		/// <summary>
		/// 判断该分享用户信息是否为空
		/// </summary>
		/// <param name="nRowIndex">所选行</param>
		/// <returns>如果三个输入框均为空返回true,否则为false</returns>
		private bool IsRowNull(int nRowIndex)
		{
			// Only the three visible columns count, so a cleared row that still has saved copies
			// counts as blank here.
			for(int i=0;i<3;i++)
			{
				if(grdSubManager[nRowIndex,i].ToString().Trim().Length > 0)
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 检查这行是否是增加的新行。
		/// </summary>
		/// <param name="nRowIndex">被检查的行</param>
		/// <returns></returns>
		private  bool IsAddRow(int nRowIndex)
		{
			// An empty hidden name means the row has no database entry. Loaded, imported and saved
			// rows all have it filled.
			return grdSubManager[nRowIndex,3].ToString().Trim().Length<1;
		}
		/// <summary>
		/// 取出nRowIndex行nColumn列对应的隐藏列内容，恢复到nColumn列中
		/// </summary>
		/// <param name="nRowIndex">当前行</param>
		private void RestoreOriginalColumn(int nRowIndex,int nColumn)
		{
			// Rows past the end and hidden columns (3 and up) are ignored.
			if(nRowIndex < dt.Rows.Count)
			{
				if(nColumn<3)
				{
					dt.Rows[nRowIndex][nColumn]=dt.Rows[nRowIndex][nColumn+3].ToString();
					grdSubManager.Invalidate();
				}

			}
		}
		/// <summary>
		/// 依次取出nRowIndex行的三个隐藏列内容存到对应的可见列中
		/// </summary>
		/// <param name="nRowIndex">当前行</param>
		private void RestoreOriginalColumn(int nRowIndex)
		{
			// Undoes the whole row: all three visible values return to their saved copies.
			if(nRowIndex < dt.Rows.Count)
			{
				
				for(int i=0;i<3;i++)
				{
					dt.Rows[nRowIndex][i]=dt.Rows[nRowIndex][i+3].ToString();
					grdSubManager.Invalidate();
				}
			}
		}
		/// <summary>
		/// 将nRowIndex行的后三个隐藏列的内容更新为对应可见列中的内容
		/// </summary>
		/// <param name="nRowIndex">当前行</param>
		private void UpdateHideColumn(int nRowIndex)
		{
			// Called after a successful save or delete so the copies match the database. After a
			// delete the copies become empty, which turns the row into a new blank row.
			if(nRowIndex < dt.Rows.Count)
			{
				for(int i=0;i<3;i++)
				{
					dt.Rows[nRowIndex][i+3]=dt.Rows[nRowIndex][i].ToString();
				}
			}
		}
		/// <summary>
		/// 因为你没有办法使cell / row 在失去焦点下仍然能够高亮，所以从新写了一种显示方式。
		/// </summary>
		/// <param name="nRowIndex">选定的行</param>
		private void SelectRow(int nRowIndex)
		{
			// 避免多余行仍有显示高亮。
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// Clears every row first, because the grid can hold several selected rows and
				// earlier highlights would remain. rowSelect is recorded even when the index is
				// out of range.
				grdSubManager.UnSelect(i);
			}
			if(nRowIndex<dt.Rows.Count)
			{
				grdSubManager.Select(nRowIndex);
			}
			
			// 记录用于其他判断。
			rowSelect=nRowIndex;
		}
		/// <summary>
		/// 共用工具，设置最新的输入光标位置。
		/// </summary>
		/// <param name="nRowIndex">选定的行</param>
		/// <param name="nColIndex">选定的列</param>
		private void SetCursorPosition(int nRowIndex,int nColIndex)
		{
			// Resets the highlight like SelectRow but leaves rowSelect unchanged. Setting
			// CurrentCell re-enters CurrentCellChanged.
			for (int i=0;i<dt.Rows.Count;i++)
				grdSubManager.UnSelect(i);
			if(nRowIndex < dt.Rows.Count)
			{
				grdSubManager.Select(nRowIndex);
				grdSubManager.CurrentCell=new DataGridCell(nRowIndex,nColIndex);
			}
		}
		/// <summary>
		/// 检查名称、机器名、IP等与其他行的数据是否重复，如重复则返回true；
		/// </summary>
		/// <param name="nRowIndex">待更改的行</param>
		/// <returns>重复时返回true,否则返回false</returns>
		private bool IsRepeat(int nRowIndex)
		{
			// Used by ImportCSV. Returns true if any other row matches on name or machine
			// (case-insensitive, untrimmed) or its IP compares equal with ==. An index past the
			// end returns false.
			if(nRowIndex<dt.Rows.Count)
			{
				for(int i=0;i<dt.Rows.Count;i++)
				{
					if(i==nRowIndex)
					{
						continue;
					}

					// 首先检查用户名是否重复
					if(grdSubManager[i,0].ToString().ToUpper()==grdSubManager[nRowIndex,0].ToString().ToUpper())
					{
						return true;
					}
					// 检查机器名是否重复
					if(grdSubManager[i,1].ToString().ToUpper()==grdSubManager[nRowIndex,1].ToString().ToUpper())
					{
						return true;
					}
					
					// 检查IP是否重复
					IP ipCurrent = new IP(grdSubManager[nRowIndex,2].ToString());
					IP ipCompare = new IP(grdSubManager[i,2].ToString());
					if(ipCurrent == ipCompare)
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// 检查指定列的值是否与其他行重复
		/// </summary>
		/// <param name="nRowIndex">行</param>
		/// <param name="nColumn">列</param>
		/// <returns></returns>
		private bool IsRepeat(int nRowIndex,int nColumn)
		{
			// The address column compares IP objects with ==. Other columns compare upper-cased
			// strings, so "PC01" and "pc01" clash. The row's own index is skipped after the match
			// test, since the row always matches itself.
			if(nColumn==2)
			{
				IP ipCurrent = new IP(grdSubManager[nRowIndex,2].ToString());

				for(int i=0;i<dt.Rows.Count;i++)
				{
					// 检查IP是否重复
					IP ipCompare = new IP(grdSubManager[i,2].ToString());
					if(ipCurrent == ipCompare)
					{
						if(i==nRowIndex)
						{
							continue;
						}
						return true;
					}
				}
			}
			else
			{
				for(int i=0;i<dt.Rows.Count;i++)
				{
					if(grdSubManager[i,nColumn].ToString().ToUpper()==grdSubManager[nRowIndex,nColumn].ToString().ToUpper())
					{
						if(i==nRowIndex)
						{
							continue;
						}
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// 执行删除指定行的行为。
		/// </summary>
		private void mnuRowDel_Click(object sender, System.EventArgs e)
		{
			// A row with a database entry is confirmed, deleted from the database, queued in
			// dtChanged, then removed from the grid. A row never saved is removed from the grid
			// without asking.
			if(RequireDelete(rowSelect))
			{
				//弹出是否确实删除的对话框
				string strOldSubManager=dt.Rows[rowSelect][3].ToString();
				string strMsg=Common.GetResourceString("MES_SUBCOM_DEL","\n"+strOldSubManager);
				DialogResult result=MessageBox.Show(strMsg ,ERROR_MESSAGE_TITLE ,
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning);
				if(result==DialogResult.OK)
				{
					((FrmMain)this.FindForm()).Cursor=Cursors.WaitCursor;
					bool result1=DeleteDB(rowSelect);
					((FrmMain)this.FindForm()).Cursor=Cursors.Default;
					if(result1)
					{
						// 删除其中控件中的内容
						//如同名主机记录到List
						if(dt.Rows[rowSelect][3].ToString().Trim().Length>0 && dt.Rows[rowSelect][5].ToString().Trim().Length>0)
						{
							DataRow dr=dtChanged.NewRow();
							dr[0]=dt.Rows[rowSelect][3].ToString();
							dr[1]=dt.Rows[rowSelect][5].ToString();
							dtChanged.Rows.Add(dr);
						}

						// 删除表格中的对应行
						dv=dt.DefaultView;
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
						// AllowDelete is switched on only around this call, so the grid's own
						// deletes stay off. AcceptChanges then drops the deleted row from dt.Rows,
						// so counts and indexes match the grid again.
						dv.AllowDelete=true;
						
						dv.Delete(rowSelect);
						dv.AllowDelete=false;
						dt.AcceptChanges();
						dv=dt.DefaultView;
						grdSubManager.Update();
						System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

						// Repositioning example: with 5 rows, deleting row 4 leaves 4 rows. Row 4
						// is not below 3, so the last row, 3, becomes current.
						if(dt.Rows.Count>0)
						{
							if(rowSelect<dt.Rows.Count-1 && rowSelect>-1)
							{
								grdSubManager.CurrentCell=new DataGridCell(rowSelect,0);
							}
							else
							{
								rowSelect=dt.Rows.Count-1;
								rowLastSelect=rowSelect;
								grdSubManager.CurrentCell=new DataGridCell(rowSelect,0);
							}
						}
					}
				}
				else if(result==DialogResult.Cancel)
				{
					// Cancel restores the visible values from the saved copy and returns before
					// AddNullRow.
					RestoreOriginalColumn(rowSelect);
					return;
				}
			}
			else
			{
				// 删除表格中的对应行
				dv=dt.DefaultView;
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				dv.AllowDelete=true;
						
				dv.Delete(rowSelect);
				dv.AllowDelete=false;
				dt.AcceptChanges();
				dv=dt.DefaultView;
				grdSubManager.Update();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				if(dt.Rows.Count>0)
				{
					if(rowSelect<dt.Rows.Count-1 && rowSelect>-1)
					{
						grdSubManager.Select(rowSelect);
						rowLastSelect=rowSelect;
					}
					else
					{
						grdSubManager.Select(dt.Rows.Count-1);
						rowSelect=dt.Rows.Count-1;
						rowLastSelect=rowSelect;
					}
				}
			}
			// Keeps at least ten rows after any delete.
			AddNullRow();
		}
		/// <summary>
		/// 将 DataGrid的内容导出到 csv 文件中
		/// </summary>
		private void mnuCSVSave_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.InitialDirectory = Application.StartupPath ;
			dlg.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*" ;
			dlg.FilterIndex = 1 ;
			dlg.RestoreDirectory = true ;
			if(dlg.ShowDialog(this)==DialogResult.OK)
			{
				try
				{
					this.Cursor=Cursors.WaitCursor;
					// Errors while writing, such as an unwritable path, reach the catch below and
					// show their message.
					ExportCSV(dlg.FileName);
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(this,ex.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
				}

			}
			this.Cursor=Cursors.Default;
		}
        /// <summary>
		/// 用于从外部判断该控件是否可以被关闭，在 close 事件中调用。
		/// </summary>
		public bool AllowClose
		{
			get
			{
				// Processes the current row as if it were being left. Returns true when the row
				// was saved, unchanged or blank.
				return ProcessChange(grdSubManager.CurrentRowIndex);
			}
		}
		/// <summary>
		/// 执行对象初始化
		/// </summary>
		private void CtlgrdSubManager_Load(object sender, System.EventArgs e)
		{
			ERROR_MESSAGE_TITLE=Common.GetResourceString("ERROR_MESSAGE_TITLE");
			// dtChanged is created here, so ProcessChange and mnuRowDel depend on Load having run.
			dtChanged=new DataTable();
			dtChanged.Columns.Add(new DataColumn("SubManager",typeof(string)));
			dtChanged.Columns.Add(new DataColumn("IP",typeof(string)));
			dtChanged.Rows.Clear();


			// The database load waits for the first timer tick after Load.
			isFirstRun = true;
			timeFillGrid.Enabled = true;
		}
		/// <summary>
		/// 当可视区域的大小发生变化会激发本函数
		/// </summary>
		private void CtlgrdSubManager_Resize(object sender, System.EventArgs e)
		{
			try
			{
				// Same three-way split as FillGridFromDB, with the address column 5 px narrower.
				int width=this.grdSubManager.Width/3;			
				for (int i=0;i<3;i++)
				{
					grdSubManager.TableStyles[0].GridColumnStyles[i].Width=width;
				}
				grdSubManager.TableStyles[0].GridColumnStyles[2].Width=width-5;
			}
			catch
			{
			}
		}
		/// <summary>
		/// 导向函数
		/// </summary>
		private void grdSubManager_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		}
		/// <summary>
		///如果单元格可以编辑，进入编辑状态。
		/// </summary>
		private void grdSubManager_DoubleClick(object sender, System.EventArgs e)
		{
			// bValid comes from the preceding MouseDown, so a double-click outside any row does
			// nothing.
			if(bValid)
			{
				DoEdit();
			}
		}
		/// <summary>
		/// 画当前选择的格子
		/// </summary>
		private void DrawRect(Graphics g)
		{
			// Draws a 2 px frame in the window colour, inset 1 px inside the current cell. Bounds
			// at (10,10), size 100x20, give a rectangle at (11,11), size 98x18.
			Pen clsPen=new Pen(SystemColors.Window);
			clsPen.Width=2;
			Rectangle rc =grdSubManager.GetCurrentCellBounds();
			rc.X =rc.X+1;
			rc.Y =rc.Y+1;
			rc.Width =rc.Width-2;
			rc.Height =rc.Height-2;
			g.DrawRectangle(clsPen,rc);
			clsPen.Dispose();

		}
		/// <summary>
		/// 画三角，和背景同色，造成一个可以排序的感觉
		/// </summary>
		private void DrawSortPic(Graphics g)
		{
			// Places a 5x5 triangle 10 px left of the sort column's right edge and 10 px above row
			// 0, in the header. Ascending puts the apex at the top (points 2,0 / 4,5 / 0,5);
			// descending puts it at the bottom. It is drawn in the window colour.
			Rectangle rc =grdSubManager.GetCellBounds(0,sortStyle.Column);
			sortStyle.X=rc.X+rc.Width-10;
			sortStyle.Y=rc.Y-10;
			Point A=new Point(0,0);
			Point B=new Point(0,0);
			Point C=new Point(0,0);
			if(sortStyle.AscOrDesc)
			{
				A.X =sortStyle.X+2;
				A.Y =sortStyle.Y+0;

				B.X =sortStyle.X+4;
				B.Y =sortStyle.Y+5;

				C.X =sortStyle.X+0;
				C.Y =sortStyle.Y+5;
			}
			else
			{
				A.X =sortStyle.X+0;
				A.Y =sortStyle.Y+0;

				B.X =sortStyle.X+4;
				B.Y =sortStyle.Y+0;

				C.X =sortStyle.X+2;
				C.Y =sortStyle.Y+5;
			}

			Point [] TirAngle ={A,B,C};

			Pen clsPen=new Pen(SystemColors.Window);
			clsPen.Width=1;
			g.DrawPolygon(clsPen,TirAngle);


			clsPen.Dispose();

		}
		/// <summary>
		/// 主要用于单元格编辑状态的显示
		/// </summary>
		private void DoEdit()
		{
			TORTELIO.PrintBarrier.GridStyle.TextColumnStyle te;
			Rectangle rc;
			int ptX,ptY;
			// 隐藏列不能被编辑
			if(grdSubManager.CurrentCell.ColumnNumber<3)
			{
				// The timer is stopped so its re-selection does not disturb the open edit box.
				timeFillGrid.Enabled=false;
				te=(TORTELIO.PrintBarrier.GridStyle.TextColumnStyle )grdSubManager.TableStyles[0].GridColumnStyles[grdSubManager.CurrentCell.ColumnNumber];
				// CanEdit stays on until CurrentCellChanged clears it when the cell moves.
				te.CanEdit =true;
				rc =grdSubManager.GetCurrentCellBounds();
				ptX =rc.X+1;
				// lParam packs y into the high word and x into the low word: point (11,21) sends
				// (21<<16)+11 = 1376267. wParam 1 marks the left button as down.
				ptY =rc.Y+1;
				// WM_LBUTTONDOWN=513
				WinAPI.SendMessage(grdSubManager.Handle.ToInt32() , (uint)WinAPI.WM_LBUTTONDOWN, 1,(ptY<<16)+ptX);
				// Mono's DataGrid doesn't edit the current cell again on this mouse-down: start it.
				grdSubManager.BeginEdit(te, grdSubManager.CurrentCell.RowNumber);
			}
		}
		/// <summary>
		/// 主要用于绘制光标，使得DataGrid的某一格显示高亮的感觉
		/// </summary>
		private void grdSubManager_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				DrawRect(e.Graphics);
				if(sortStyle.CanSort)
				{
					DrawSortPic(e.Graphics);
				}
			}
			catch{}
		}
		/// <summary>
		/// KeyDown和KeyPress事件都在干编辑状态下键盘键入的事情
		/// </summary>
		private void grdSubManager_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter moves one column right. From the address column this lands on hidden column 3,
			// which CurrentCellChanged wraps to the next row.
			if( Convert.ToChar(13)==e.KeyChar)
			{
				grdSubManager.CurrentCell=new DataGridCell(grdSubManager.CurrentRowIndex,grdSubManager.CurrentCell.ColumnNumber+1);
			}
			//数字键，小数点键，退格键		
			string s="0123456789.\b";
			// 如果是 ip 地址列
			TORTELIO.PrintBarrier.GridStyle.TextColumnStyle te;
			if(grdSubManager.CurrentCell.ColumnNumber==2)
			{
				// In the address column only digits, '.' and backspace pass; any other key is
				// marked handled and dropped. An accepted key opens the editor and replaces the
				// cell text with that single character, with the caret after it.
				if(s.IndexOf(e.KeyChar)<0)
				{
					e.Handled =true;
				}
				else
				{
					DoEdit();
					te=(TORTELIO.PrintBarrier.GridStyle.TextColumnStyle )grdSubManager.TableStyles[0].GridColumnStyles[grdSubManager.CurrentCell.ColumnNumber];
					te.TextBox.Text=e.KeyChar.ToString();
					te.TextBox.Select(1,0);

				}
			}
			else if(e.KeyChar>=32 && e.KeyChar < 126 && grdSubManager.CurrentCell.ColumnNumber<2)
			{
				// 32 空格 ，  126 '~',127 是 delete 键（对应删除操作）
				// 如果是输入字符，那么会先进入可编辑状态，然后使第一个字符替换原来的内容。
				DoEdit();
				// The strict < 126 means '~' does not start editing in the name and machine
				// columns.
				te=(TORTELIO.PrintBarrier.GridStyle.TextColumnStyle )grdSubManager.TableStyles[0].GridColumnStyles[grdSubManager.CurrentCell.ColumnNumber];
				te.TextBox.Text=e.KeyChar.ToString();
				te.TextBox.Select(1,0);
			}
		}
		/// <summary>
		/// 判断是否是回车键，判断联动
		/// </summary>
		private void grdSubManager_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				// After Enter has moved the cell, the row highlight is re-applied. Errors from a
				// -1 row index are ignored.
				if(Keys.Return==e.KeyCode )
				{
					if(! grdSubManager.IsSelected(grdSubManager.CurrentRowIndex))
					{
						SelectRow(grdSubManager.CurrentRowIndex);
					}
				}
			}
			catch
			{}
		}
		/// <summary>
		/// 做联动，选中单机控件中的某一格隐式的选中一行
		/// </summary>
		private void grdSubManager_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A click re-applies the highlight to the current row in the same way.
				if(! grdSubManager.IsSelected(grdSubManager.CurrentRowIndex))
				{
					SelectRow(grdSubManager.CurrentRowIndex);
				}
			}
			catch
			{}
		}
		/// <summary>
		/// 处理删除键和F2键这一类不可见键。
		/// </summary>
		private void grdSubManager_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete or Backspace on a visible cell clears its value without opening the editor;
			// the change is processed when the row is left. F2 opens the editor.
			if(grdSubManager.CurrentCell.ColumnNumber<3 &&  (Keys.Delete==e.KeyCode||Keys.Back==e.KeyCode))
			{
				grdSubManager[grdSubManager.CurrentCell]="";
			}
			else if(Keys.F2==e.KeyCode)
			{
				DoEdit();
			}
		}
		/// <summary>
		/// 排序
		/// </summary>
		private void DoSort()
		{
			// Sorting is a reload from the database, not an in-memory sort.
			FillSortDB();
		}
		/// <summary>
		/// 用于排序数据后的回填
		/// </summary>
		private void FillSortDB()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			int nRowCount=dt.Rows.Count;
			// Rows are cleared and refilled, so any row content not yet saved is replaced.
			// CanDoSort has already processed the current row before this runs.
			dt.Rows.Clear();
			
			string strSQL="SELECT * FROM T_SubManager";
			// Maps the visible column index to its database column. AscOrDesc true sorts
			// ascending.
			switch(sortStyle.Column)
			{
				case 0:
					strSQL+=" ORDER BY Name";
					break;
				case 1:
					strSQL+=" ORDER BY ComputerName";
					break;
				case 2:
					strSQL+=" ORDER BY IP";
					break;
				default:
					break;
			}
			if(sortStyle.AscOrDesc)
			{
				strSQL+=" ASC";
			}
			else
			{
				strSQL+=" DESC";
			}
			try
			{
				OdbcDataReader dr;
				// Load errors are swallowed, and dt keeps whatever rows were read.
				dr=CAccessDB.QueryTable(strSQL);
				while(dr.Read())
				{
					this.dr=dt.NewRow();
					this.dr[0]=dr.GetString(dr.GetOrdinal("Name"));
					this.dr[1]=dr.GetString(dr.GetOrdinal("ComputerName"));
					this.dr[2]=dr.GetString(dr.GetOrdinal("IP"));
					this.dr[3]=dr.GetString(dr.GetOrdinal("Name"));
					this.dr[4]=dr.GetString(dr.GetOrdinal("ComputerName"));
					this.dr[5]=dr.GetString(dr.GetOrdinal("IP"));
					dt.Rows.Add(this.dr);
				}
				dr.Close();
			}
			catch
			{
			}
			// 用空行补足原来的行数。
			for(int i=dt.Rows.Count;i<nRowCount;i++)
			{
				// Pads back to the row count before the reload: with 12 rows before and 8 loaded,
				// 4 blank rows are added.
				dr=dt.NewRow();
				dr[0]="";dr[1]="";dr[2]="";
				dr[3]="";dr[4]="";dr[5]="";
				dt.Rows.Add(dr);
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
		/// <summary>
		/// 对dtChanged进行循环取值，写入临时文件后通过管道发送消息给服务程序。
		/// </summary>
		private void DoNotify()
		{
			// Nothing is sent when no deletion or replacement was queued.
			if(dtChanged.Rows.Count>0)
			{
				//询问是否更新分享
				string strMsg;
				strMsg =Common.GetResourceString("MES_SUBCOM_DELSUB_COLL");
				DialogResult result=MessageBox.Show(strMsg ,Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Information);
				if(result==DialogResult.OK)
				{
						// 服务停止时先启动服务并稍作等待
						try
						{
							ServiceController sc = new ServiceController();
							sc.ServiceName=WINDOWNAME_FOR_MAINSRV;
							// A stopped service is started and given 2 seconds before the file is
							// written. Any failure here returns at once, leaving dtChanged queued
							// for the next call.
							if(sc.Status.Equals(ServiceControllerStatus.Stopped))
							{
								sc.Start();
								System.Threading.Thread.Sleep(2000);
							}
						}
						catch
						{
							return;
						}
						Cursor=Cursors.WaitCursor;
						try
						{
							int hWnd=WinAPI.FindWindow(WINDOWNAME_FOR_MAINSRV);
							int hWndMe=this.Handle.ToInt32();
							int fileLength=0;
							//取得用于保存  信息
							string filePath=System.Environment.GetEnvironmentVariable("SystemRoot") + "\\TEMP\\";
							// Written to %SystemRoot%\TEMP with FileShare.None, replacing any
							// earlier file.
							FileStream fs=new FileStream(filePath+PBC_UITOSRV_FILE,FileMode.Create,FileAccess.Write,FileShare.None);
							StreamWriter sw=new StreamWriter(fs,System.Text.Encoding.Default);
						
							for(int i=0;i<dtChanged.Rows.Count;i++)
							{
								//分隔标志
								char flag=(char)0xff;
								// 存储名称、IP

								// A record is the name, a 0xFF separator, the IP, then "\n". The
								// text goes in sw's encoding (the system code page; neither
								// Shift_JIS nor UTF-8 uses the byte 0xFF), and the separator is
								// written as that one byte. The writes go straight to fs; sw wraps
								// the same stream, and closing sw closes fs as well.
								byte[] byteArr=System.Text.Encoding.Default.GetBytes(dtChanged.Rows[i][0].ToString());
								fs.Write(byteArr,0,byteArr.Length);
								fs.WriteByte((byte)flag);
								byteArr=System.Text.Encoding.Default.GetBytes(dtChanged.Rows[i][1].ToString()+"\n");
								fs.Write(byteArr,0,byteArr.Length);
							}
							sw.Flush();		// 将缓存区清空
							sw.Close();
							// Once the file is closed, PipeComm sends DELSUBMANAGER to the
							// service.
							fs.Close();
							//向服务器发送消息
							Common.PipeComm("DELSUBMANAGER");
						}	
						catch(System.Runtime.InteropServices.ExternalException err)
						{
							MessageBox.Show(this,err.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							// An error marks the page as not closable through isThisRowSaved,
							// which IsClosable returns after this call.
							isThisRowSaved = false;
						}
						catch(System.Exception err)
						{
							MessageBox.Show(this,err.Message,Common.GetResourceString("ERROR_MESSAGE_TITLE"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							isThisRowSaved = false;
						}
					// The queue is cleared after every attempt, successful or not, and also on
					// Cancel.
					dtChanged.Rows.Clear();
					Cursor=Cursors.Default;
				}
				else
				{
					dtChanged.Rows.Clear();
				}
			}
		}
		/// <summary>
		/// 查看一下该页面是否可以被关闭了。
		/// </summary>
		public bool IsClosable
		{
			get
			{
				// Preset to true. Moving the current cell runs CurrentCellChanged, which
				// overwrites it with the outcome for the row being left. From row 0 it steps to
				// row 1 and back, processing row 0 and then row 1.
				isThisRowSaved=true;
				// 查看当前行的信息是否可以保存。
				if(grdSubManager.CurrentCell.RowNumber != 0)
				{
					grdSubManager.CurrentCell=new DataGridCell(0,0);
				}
				else
				{
					grdSubManager.CurrentCell=new DataGridCell(1,0);	
					if(isThisRowSaved)
						grdSubManager.CurrentCell=new DataGridCell(0,0);
				}
				if(isThisRowSaved)
				{
					// Queued deletions are sent only when the current row saved.
					DoNotify();
				}
				return isThisRowSaved;
			}
		}
		/// <summary>
		/// 当排序时调用，看一下能否排序 
		/// </summary>
		public bool CanDoSort()
		{
			// Same forced commit as IsClosable, without DoNotify. MouseDown sorts only when this
			// returns true.
			isThisRowSaved=true;
			// 查看当前行的信息是否可以保存。
			if(grdSubManager.CurrentCell.RowNumber != 0)
			{
				grdSubManager.CurrentCell=new DataGridCell(0,0);
			}
			else
			{
				grdSubManager.CurrentCell=new DataGridCell(1,0);	
				if(isThisRowSaved)
					grdSubManager.CurrentCell=new DataGridCell(0,0);
			}
			return isThisRowSaved;
		}
		/// <summary>
		/// 控制右菜单的删除行的内容。
		/// </summary>
		private void popMenu_Popup(object sender, System.EventArgs e)
		{
			// The delete target is whichever row is current when the menu opens.
			rowSelect=grdSubManager.CurrentRowIndex;
			
			bool bEnabled=(rowSelect>-1);
			mnuRowDel.Enabled=bEnabled;
			mnuCSVSave.Enabled=dt.Rows.Count>0;
		}
		/// <summary>
		/// 判断是否需要检查
		/// 列值不为空的同时
		/// 该元素原本编辑框是关闭的
		/// </summary>
		/// <returns></returns>
		private bool RequireCheck()
		{
			try
			{
				// A check is needed only when the left row is not blank, the left cell holds a
				// value, and no failed check is pending. An out-of-range row such as -1 throws and
				// gives false.
				if(!IsRowNull(rowLastSelect) && dt.Rows[rowLastSelect][cellLastSelect.ColumnNumber].ToString().Trim()!=""&& !isChecked)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// 判断选中行在数据库中是否已经存在
		/// 注意第四列隐藏列还有内容
		/// </summary>
		/// <param name="nRowIndex">选中行</param>
		/// <returns>不为空存在，为空则不存在</returns>
		private bool RequireDelete(int nRowIndex)
		{
			// A non-empty hidden name means a database entry exists, so deletion must go through
			// DeleteDB.
			if(dt.Rows[nRowIndex][3].ToString().Trim().Length>0)//选中行不是空行
			{
				return true;
			}
			else
				return false;
		}
	}
}
