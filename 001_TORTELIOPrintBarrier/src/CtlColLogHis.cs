/*
 * Shows the T_History rows whose Type is '1' as a one-column, read-only DataGrid, and lets the
 * user delete all of them from a context menu. Load only starts timLoad. Its first tick stops the
 * timer, builds the DataTable and column style, fills the table through ShowTable and rebinds the
 * grid. When nothing can be listed, a single empty-string row stands in for the list, and the
 * mouse and popup handlers disable the delete item when that row is the only one. The mouse and
 * cell handlers keep just the current row highlighted.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// LogColHis の概要の説明です。
	/// </summary>
	public class CtlColLogHis : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid grdLogColHis;
		private System.Windows.Forms.Timer timLoad;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu contextMenu;
		/// <summary>
		/// Stays null until the first timer tick creates it, and the cell, mouse and popup handlers
		/// all read dt.Rows, so they depend on that tick having run.
		/// </summary>
		private DataTable			dt;
		private System.Windows.Forms.MenuItem menuItemDel;
		/// <summary>
		/// ShowTable replaces this with dt.DefaultView, and the handlers read dv[0][0] to spot the
		/// placeholder row.
		/// </summary>
		private DataView			dv;
		private DataGridTableStyle		tableStyle		= null;
		private DataGridNoActiveCellColumn	contentStyle	= null;
		/// <summary>
		/// Holds the hit test of the last mouse-down, and right-clicks use its Row to move the
		/// current row.
		/// </summary>
		private	DataGrid.HitTestInfo		hit;

		public CtlColLogHis()
		{
			// この呼び出しはデザイナで必要です。
			InitializeComponent();
		}


		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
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

		#region コンポーネント デザイナで生成されたコード 
		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grdLogColHis = new System.Windows.Forms.DataGrid();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemDel = new System.Windows.Forms.MenuItem();
			this.timLoad = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdLogColHis)).BeginInit();
			this.SuspendLayout();
			// 
			// grdLogColHis
			// 
			this.grdLogColHis.AllowSorting = false;
			this.grdLogColHis.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdLogColHis.CaptionVisible = false;
			this.grdLogColHis.ContextMenu = this.contextMenu;
			this.grdLogColHis.DataMember = "";
			this.grdLogColHis.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdLogColHis.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdLogColHis.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.grdLogColHis.Location = new System.Drawing.Point(0, 0);
			this.grdLogColHis.Name = "grdLogColHis";
			this.grdLogColHis.PreferredColumnWidth = 900;
			this.grdLogColHis.PreferredRowHeight = 16;
			this.grdLogColHis.RowHeaderWidth = 5;
			this.grdLogColHis.Size = new System.Drawing.Size(540, 320);
			this.grdLogColHis.TabIndex = 0;
            this.grdLogColHis.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdLogColHis_MouseDown);
            this.grdLogColHis.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdLogColHis_MouseUp);
			this.grdLogColHis.CurrentCellChanged += new System.EventHandler(this.grdLogColHis_CurrentCellChanged);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemDel});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuItemDel
			// 
			this.menuItemDel.Index = 0;
			this.menuItemDel.Text = "すべての履歴を消去(&C)";
			this.menuItemDel.Click += new System.EventHandler(this.menuItemDel_Click);
			// 
			// timLoad
			// 
			this.timLoad.Tick += new System.EventHandler(this.timLoad_Tick);
			// 
			// CtlColLogHis
			// 
			this.Controls.Add(this.grdLogColHis);
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.Name = "CtlColLogHis";
			this.Size = new System.Drawing.Size(540, 320);
			this.Load += new System.EventHandler(this.CtlColLogHis_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdLogColHis)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Building and filling the grid is left to timLoad_Tick, which runs once the timer first
		/// fires.
		/// </summary>
		private void CtlColLogHis_Load(object sender, System.EventArgs e)
		{
			//表示されているデータを読み込む
			this.timLoad.Enabled = true;
		}

		/// <summary>
		/// Expects dt to already have its single string column, because rows are filled by index 0.
		/// An empty result or any exception leaves one "" row, so the grid is never bound to an
		/// empty table.
		/// </summary>
		private void ShowTable()   //収集履歴を取得
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			// データベースから取得した値を利用して、DataGridにセットする
			this.dt.Clear();
			DataRow dr;

			try
			{
				string			strSQL = "SELECT Content FROM T_History WHERE Type = '1' ORDER BY Content";
				OdbcDataReader	dr2 = CAccessDB.QueryTable(strSQL);

				// This placeholder is what contextMenu_Popup and grdLogColHis_MouseDown treat as
				// "no history".
				if (dr2.HasRows != true)
				{
					dr2.Close();

					dr = this.dt.NewRow();
					dr[0] = "";
					this.dt.Rows.Add(dr);
				}
				else
				{
					while(dr2.Read())
					{
						dr = dt.NewRow();
						dr[0] = dr2.GetString(0);
						dt.Rows.Add(dr);
					}
					dr2.Close();
				}
			}
			catch(Exception e)
			{
				// Rows read before the failure stay in dt, and the placeholder is added after
				// them.
				MessageBox.Show(this, Common.GetResourceString("MES_LOGDEL_COLLOG_EXCEP",e.Message), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				dr = this.dt.NewRow();
				dr[0] = "";
				dt.Rows.Add(dr);

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}

			// DataViewを生成し、画面表示用にこれをセットする
			this.dv = this.dt.DefaultView;
			// Stops the grid from adding or removing rows through the view.
			this.dv.AllowNew = false;
			this.dv.AllowDelete = false;

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;			
		}

		private void timLoad_Tick(object sender, System.EventArgs e)
		{
			// The timer is disabled straight away, so this setup runs only once.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;			
			//時間を止める
			this.timLoad.Enabled = false;
			//メインフォームへのポインタを取得
			FrmMain frmMain = (FrmMain)this.FindForm();
			//ステータスバーを変える
			frmMain.SetStatusBar(Common.GetResourceString("IDS_RPTDATA_LOADDATA"));
			//カーソルを変える
			frmMain.Cursor = Cursors.WaitCursor;

			//初期化
			this.dt = new DataTable("ColLogHis");
			// The column name comes from resources, and the column style's MappingName is set to
			// the same name so the style binds to it.
			this.dt.Columns.Add(new DataColumn(Common.GetResourceString("IDS_LOGSCHHIS_CONTENT_STR"), typeof(string))); 
			this.grdLogColHis.DataSource = dt;
			this.dv = new DataView();

			// DataGridTableStyleの作成
			this.tableStyle = new DataGridTableStyle();
			this.tableStyle.AllowSorting = false;
			this.grdLogColHis.TableStyles.Add(this.tableStyle);

			// マッピングネームを設定
			this.tableStyle.MappingName = dt.TableName;

			// 行ヘッダーを非表示にする
			this.tableStyle.RowHeaderWidth = 5;
			this.tableStyle.RowHeadersVisible = false;

			// The one column style shown; because the table style's columns are cleared first,
			// only this column appears.
			this.contentStyle = new DataGridNoActiveCellColumn();

			// 表示する列のみColumnStyleCollectionに加える
			this.tableStyle.GridColumnStyles.Clear();
			this.tableStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{this.contentStyle});

			// ヘッダーの設定
			this.contentStyle.HeaderText = this.dt.Columns[0].ColumnName;

			// マッピングネームをDataViewの列に合わせる
			this.contentStyle.MappingName = this.dt.Columns[0].ColumnName;

			// 編集可否の設定
			this.contentStyle.TextBox.Enabled = true;
			this.contentStyle.ReadOnly = true;

			// 列幅の指定
			this.contentStyle.Width = this.grdLogColHis.Width - 4;

			// データテーブル表示
			this.ShowTable();
			//Monoのグリッドは結んだ後のスタイルと行を表示しないため、行を入れてから結び直す
			this.grdLogColHis.DataSource = null; this.grdLogColHis.DataSource = dt;

			//ステータスバーを反す
			frmMain.SetStatusBar(Common.GetResourceString("IDS_LOGSCHHIS_LOG_COLHIS"));
			//カーソルを反す
			frmMain.Cursor = Cursors.Default;

			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// After OK is confirmed, all Type '1' rows are deleted and dt is reset to the single
		/// placeholder row, so the menu item becomes disabled on the next right-click.
		/// </summary>
		private void menuItemDel_Click(object sender, System.EventArgs e)
		{
			if(MessageBox.Show(this, Common.GetResourceString("MES_LOGCOL_DELHIS"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OKCancel,MessageBoxIcon.Warning).Equals(DialogResult.OK))
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// 収集履歴をすべてT_Historyから削除する
				try
				{
					String strSql = "delete from T_History where Type = '1';";
					int iFlag = CAccessDB.NonQuery(strSql);

					this.dt.Clear();
					DataRow dataRaw = this.dt.NewRow();
					dataRaw[0] = "";
					this.dt.Rows.Add(dataRaw);
					//Monoのグリッドは消去後の行を持たないため、結び直す
					this.grdLogColHis.DataSource = null; this.grdLogColHis.DataSource = dt;
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, Common.GetResourceString("MES_LOGDEL_COLLOG_EXCEP",ex.Message), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Clears every selected row and then selects CurrentRowIndex, so at most that one row
		/// stays highlighted.
		/// </summary>
		private void grdLogColHis_CurrentCellChanged(object sender, System.EventArgs e)
		{
			for(int i = 0; i < this.dt.Rows.Count; i++)
			{			
				if ( this.grdLogColHis.IsSelected(i) )
					this.grdLogColHis.UnSelect(i);
			}
			this.grdLogColHis.Select(this.grdLogColHis.CurrentRowIndex);

			Console.WriteLine("Current" + this.grdLogColHis.CurrentRowIndex);
		}

		private void grdLogColHis_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.hit = this.grdLogColHis.HitTest(e.X, e.Y);

			for(int i = 0; i < this.dt.Rows.Count; i++)
			{			
				if ( this.grdLogColHis.IsSelected(i) )
					this.grdLogColHis.UnSelect(i);
			}

			// Only a right-click over a cell moves the current row. Clicks elsewhere still clear
			// the selection.
			if ( e.Button == MouseButtons.Right )
			{
				if ( this.hit.Type == DataGrid.HitTestType.Cell )
				{
					this.grdLogColHis.CurrentRowIndex = this.hit.Row;
					this.grdLogColHis.Select(this.hit.Row);

					Console.WriteLine("down" + this.hit.Row);
				}

				this.menuItemDel.Enabled = true;
				// One row whose value is "" is the placeholder, so there is nothing to delete.
				if ( this.dt.Rows.Count == 1 )
				{
					if ( this.dv[0][0].ToString().Equals("") )
						this.menuItemDel.Enabled = false;
				}
			}
        }

		private void grdLogColHis_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// 最終行クリック時にselect が外れてしまう問題のへの対応（MouseDown and MouseUp）
			this.grdLogColHis_CurrentCellChanged(null, null);
		}

		/// <summary>
		/// Uses the same rules as MouseDown: no rows or only the "" placeholder disables the item,
		/// and any real entry enables it.
		/// </summary>
		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			// データグリッドの項目が０件の場合
			if( this.dt.Rows.Count <= 0 )
			{
				// 「すべて消去」は表示しない
				this.menuItemDel.Enabled = false;
			}
			else if ( this.dt.Rows.Count == 1 )
			{
				// データグリッドが空の場合
				if ( this.dv[0][0].ToString().Equals("") )
				{
					// 「すべて消去」は表示しない
					this.menuItemDel.Enabled = false;
				}
				else
				{
					// 「すべて消去」を表示する
					this.menuItemDel.Enabled = true;
				}
			}
			else
			{
				// 「すべて消去」を表示する
				this.menuItemDel.Enabled = true;
			}
		}
	}
}
