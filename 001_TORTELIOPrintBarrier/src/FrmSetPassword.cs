/*
 * Shows the name and password rows of table T_Authority in a two-column grid, lets the user add,
 * edit, delete and sort them, and writes each change to the database inside one transaction that
 * stays open while the dialog is shown. The Load handler fills a four-column DataTable: the
 * visible name and password, plus hidden copies of the values last written for that row. When the
 * current row changes, or OK or the name header is clicked, DataCheck validates the row through
 * CheckAdmin. If the shared canSort flag stays true, ChangeDB compares the visible values with the
 * hidden copies and issues an insert, update or delete. OK commits the transaction; Cancel or
 * closing the window rolls it back, unless changes were flagged and the user chooses to keep them.
 * Cells stay read-only until DoEdit enables the current column, and the current-cell handler locks
 * a column again when it is entered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using TORTELIO.PrintBarrier.comm;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.GridStyle;


namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// FrmSetPassword の概要の説明です。
	/// </summary>
	public class FrmSetPassword : System.Windows.Forms.Form
	{
		#region フィールド定義

		// グリッド列の定義
		#region 列定義

		/// <summary>
		/// 印字責任者名列
		/// </summary>
		private const int nAdmin = 0;			// 印字責任者名列
		
		/// <summary>
		/// パスワード列
		/// </summary>
		private const int nPassword = 1;		// パスワード列

		/// <summary>
		/// 隠し列(名称比較用)
		/// </summary>
		private const int cAdmin = 2;			// 隠し列(名称比較用)

		/// <summary>
		/// 隠し列(パスワード比較用)
		/// </summary>
		private const int cPassword = 3;		// 隠し列(パスワード比較用)

		#endregion
		/// <summary>
		/// Sort state shared by the header click, FillSortDB and the Paint handler: whether an
		/// arrow is drawn, its direction, the sorted column, and the arrow's drawing position.
		/// </summary>
		private GridStyle.SortStyle sortStyle;	// ソートの状態

		/// <summary>
		/// OKボタン
		/// </summary>
		internal System.Windows.Forms.Button btnOK;		// OKボタン

		/// <summary>
		/// キャンセルボタン
		/// </summary>
		internal System.Windows.Forms.Button btnCancel;	// キャンセルボタン

		/// <summary>
		/// グリッド用コンテキストメニュー
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenu;

		/// <summary>
		/// メニュー項目（行追加）
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemAdd;	// メニュー項目（行追加）

		/// <summary>
		/// メニュー項目（行削除）
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemDel;	// メニュー項目（行削除）

		/// <summary>
		/// グリッド表示用データテーブル
		/// </summary>
		private DataTable dataTable;						// グリッド表示用データテーブル
		/// <summary>
		/// Default view of dataTable; the row indexes kept in rowSelect and rowLastSelect and
		/// passed to ChangeDB index into this view.
		/// </summary>
		private DataView dataView;							// グリッド操作用データビュー

		/// <summary>
		/// コンテキストメニュー処理用ヒットテストオブジェクト
		/// </summary>
		private DataGrid.HitTestInfo hit;					// コンテキストメニュー処理用ヒットテストオブジェクト

		/// <summary>
		/// 管理者名グリッド
		/// </summary>
		internal System.Windows.Forms.DataGrid grdAdmin;	// 管理者名グリッド
		/// <summary>
		/// Table and column styles are created in the Load handler, not here in the designer code;
		/// TableStyles[0] is the style that DoEdit and KeyPress index into.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		private GridStyle.TextColumnStyle columnStyleAdmin;
		private GridStyle.TextColumnStyle columnStylePassword;
		private System.Windows.Forms.ImageList imlUpDown;
		/// <summary>
		/// Enabled by ChangeDB when the current row is the first or last row; on each tick it
		/// highlights the current row again if the highlight was lost.
		/// </summary>
		private System.Windows.Forms.Timer timSelect;


		/// <summary>
		/// Owns the image list and the timer, so disposing it in Dispose releases both.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// 行追加のチェック：入力があるか
		/// </summary>
		private bool canSort = true;					// 行追加のチェック：入力があるか

		/// <summary>
		/// 画面クローズ可能か
		/// </summary>
		private bool canClose = false;					// 画面クローズ可能か
		
		/// <summary>
		/// 選択行インデックス
		/// </summary>
		private int rowSelect = 0;						// 選択行インデックス

		/// <summary>
		/// 前前回選択行インデックス
		/// </summary>
		private int rowLastSelect = 0;					// 前前回選択行インデックス

		/// <summary>
		/// データの更新があったか
		/// </summary>
		private bool hasChanged = false;				// データの更新があったか


		#endregion

		#region プロトタイプ宣言
		
		#endregion

		/// <summary>
		/// Only builds the controls; data loading, grid styling and starting the transaction happen
		/// in the Load handler.
		/// </summary>
		public FrmSetPassword()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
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

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmSetPassword));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemAdd = new System.Windows.Forms.MenuItem();
			this.menuItemDel = new System.Windows.Forms.MenuItem();
			this.grdAdmin = new System.Windows.Forms.DataGrid();
			this.imlUpDown = new System.Windows.Forms.ImageList(this.components);
			this.timSelect = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.grdAdmin)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(192, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 224);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemAdd,
																						this.menuItemDel});
			// 
			// menuItemAdd
			// 
			this.menuItemAdd.Index = 0;
			this.menuItemAdd.Text = "行追加(&A)";
			this.menuItemAdd.Click += new System.EventHandler(this.menuItemAdd_Click);
			// 
			// menuItemDel
			// 
			this.menuItemDel.Index = 1;
			this.menuItemDel.Text = "行削除(&D)";
			this.menuItemDel.Click += new System.EventHandler(this.menuItemDel_Click);
			// 
			// grdAdmin
			// 
			this.grdAdmin.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grdAdmin.CaptionFont = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.grdAdmin.CaptionVisible = false;
			this.grdAdmin.ContextMenu = this.contextMenu;
			this.grdAdmin.DataMember = "";
			this.grdAdmin.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.grdAdmin.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.grdAdmin.Location = new System.Drawing.Point(8, 8);
			this.grdAdmin.Name = "grdAdmin";
			this.grdAdmin.PreferredColumnWidth = 154;
			this.grdAdmin.PreferredRowHeight = 16;
			this.grdAdmin.RowHeadersVisible = false;
			this.grdAdmin.RowHeaderWidth = 0;
			this.grdAdmin.Size = new System.Drawing.Size(352, 208);
			this.grdAdmin.TabIndex = 0;
			this.grdAdmin.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdAdmin_KeyDown);
			this.grdAdmin.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grdAdmin_MouseDown);
			this.grdAdmin.KeyUp += new System.Windows.Forms.KeyEventHandler(this.grdAdmin_KeyUp);
			this.grdAdmin.Click += new System.EventHandler(this.grdAdmin_Click);
			this.grdAdmin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.grdAdmin_KeyPress);
			this.grdAdmin.DoubleClick += new System.EventHandler(this.grdAdmin_DoubleClick);
			this.grdAdmin.Navigate += new System.Windows.Forms.NavigateEventHandler(this.grdAdmin_Navigate);
			this.grdAdmin.CurrentCellChanged += new System.EventHandler(this.grdAdmin_CurrentCellChanged);
			this.grdAdmin.Paint += new System.Windows.Forms.PaintEventHandler(this.grdAdmin_Paint);
			// 
			// imlUpDown
			// 
			this.imlUpDown.ImageSize = new System.Drawing.Size(8, 8);
			this.imlUpDown.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlUpDown.ImageStream")));
			this.imlUpDown.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// timSelect
			// 
			this.timSelect.Tick += new System.EventHandler(this.timSelect_Tick);
			// 
			// FrmSetPassword
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(370, 255);
			this.Controls.Add(this.grdAdmin);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmSetPassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "管理者設定";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmSetPassword_Closing);
			this.Load += new System.EventHandler(this.FrmSetPassword_Load);
			((System.ComponentModel.ISupportInitialize)(this.grdAdmin)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion


		#region 独自メソッド

		/// <summary>
		/// 各列のプロパティを設定する
		/// </summary>
		private void SetColumnStyle ()
		{
		}

		#endregion

		#region イベント

		/// <summary>
		/// 初期ロード時の処理
		/// </summary>
		private void FrmSetPassword_Load(object sender, System.EventArgs e)
		{
			// カーソル変更
			Cursor.Current = Cursors.WaitCursor;
			// 各変数初期化
			canClose = false;
			// OkとCancelのDialogResultを初期化する
			btnOK.DialogResult = DialogResult.None;
			// Both DialogResults are cleared so the buttons no longer close the dialog by
			// themselves; closing goes through the click handlers, which set canClose first.
			btnCancel.DialogResult = DialogResult.None;

			// コントロールの初期化
			// データテーブル作成
			dataTable = new DataTable("SetPassword");
			// Columns 0 and 1 are shown in the grid; columns 2 and 3 hold the name and password as
			// last read or written, which is how ChangeDB decides between insert, update and
			// delete.
			dataTable.Columns.Add("Admin", typeof(string));
			dataTable.Columns.Add("Password", typeof(string));
			dataTable.Columns.Add("Admin1", typeof(string));
			dataTable.Columns.Add("Password1", typeof(string));
			// Empty defaults mean a blank row compares as empty strings in ChangeDB and
			// CheckAdmin.
			dataTable.Columns[0].DefaultValue = "";
			dataTable.Columns[1].DefaultValue = "";
			dataTable.Columns[2].DefaultValue = "";
			dataTable.Columns[3].DefaultValue = "";
			// グリッドにテーブルスタイルを追加
			tableStyle = new DataGridTableStyle();
			// TextColumnStyle adds the CanEdit and PassWordChar members that this form uses to
			// lock cells and mask passwords.
			columnStyleAdmin = new TextColumnStyle();
			columnStylePassword = new TextColumnStyle();
			// グリッドにテーブルスタイル設定
			grdAdmin.TableStyles.AddRange(new DataGridTableStyle[]{tableStyle});
			// The MappingName "SetPassword" must match the DataTable name, or the grid ignores
			// this style and shows all four columns.
			tableStyle.DataGrid = grdAdmin;
			tableStyle.AllowSorting = false;
			tableStyle.GridColumnStyles.AddRange(new DataGridColumnStyle[]{this.columnStyleAdmin
																		   ,this.columnStylePassword});
			tableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			tableStyle.MappingName = "SetPassword";
			tableStyle.RowHeadersVisible = false;
			tableStyle.RowHeaderWidth = 0;

			// グリッドの列プロパティ設定
			this.columnStyleAdmin.Format = "";
			// Names are limited to 30 characters and passwords to 8 through the editing TextBox;
			// values loaded from the database are not limited.
			this.columnStyleAdmin.FormatInfo = null;
			this.columnStyleAdmin.HeaderText = "管理者名";
			this.columnStyleAdmin.MappingName = "Admin";
			this.columnStyleAdmin.Width = 75;
			this.columnStyleAdmin.TextBox.MaxLength = 30;
			// Both columns start read-only; only DoEdit turns CanEdit on, for the column of the
			// current cell.
			this.columnStyleAdmin.CanEdit = false;
			this.columnStylePassword.HeaderText = "パスワード";
			this.columnStylePassword.MappingName = "Password";
			this.columnStylePassword.PassWordChar = '*';
			this.columnStylePassword.Width = 75;
			this.columnStylePassword.TextBox.MaxLength = 8;
			this.columnStylePassword.CanEdit = false;

			OdbcDataReader dataReader;
			string sqlExec;
			DataRow dataRow;
			int l;
			// 蓄積処理
			try
			{
				// 遷移先対象一覧取得SQL文作成
				sqlExec = 
					"select Name, Password "	// 印字責任者名・パスワード
					+ "from T_Authority;";
				// Reads every stored name and password in no set order; each value is copied into
				// both its visible column and its hidden column.
				dataReader = CAccessDB.QueryTable(sqlExec);

				// 印字責任者名・パスワードを取得
				while(dataReader.Read())
				{
					// 行追加（※0カラム用）
					dataRow = dataTable.NewRow();
					// 0カラムにセットデータ
					dataRow[0] = dataReader.GetString(0);
					// 2カラムにセットデータ
					dataRow[2] = dataReader.GetString(0);
					// 1カラムにセットデータ
					dataRow[1] = dataReader.GetString(1);
					// 3カラムにセットデータ
					dataRow[3] = dataReader.GetString(1);

					dataTable.Rows.Add(dataRow);
				}
				dataReader.Close();
				// SQLException
			}
			catch(System.Exception ex)
			{
				// A load failure shows the error and sets canClose before Close, so the Closing
				// handler does not run the cancel logic.
				MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message),Common.GetResourceString( "ERROR_MESSAGE_TITLE")
								,MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.None;
				canClose = true;
				this.Close();
				return;
			}
			// Pads the table to at least three rows. A blank row has an empty hidden name, so
			// ChangeDB inserts it once a name is typed.
			while (dataTable.Rows.Count < 3)
			{
				dataRow = dataTable.NewRow();
				dataRow[0] = "";
				dataRow[1] = "";
				dataRow[2] = "";				
				dataRow[3] = "";
				dataTable.Rows.Add(dataRow);
			}
			grdAdmin.DataSource = dataTable;
			dataView = dataTable.DefaultView;
			// The view forbids adding or deleting rows through the grid, so rows change only
			// through the context-menu handlers.
			dataView.AllowNew = false;
			dataView.AllowDelete = false;
			// ADDEND 2005.09.19
			l = grdAdmin.ClientSize.Width - 4;
			// Each column gets half the client width less 4 pixels. For example, a client width of
			// 352 gives l = 348 and 174 per column.
			columnStyleAdmin.Width = (l >> 1);
			columnStylePassword.Width = (l >> 1);
			// With more than ten rows the columns are narrowed. The block below then recomputes
			// them from the outer width less 20, so 352 gives 166 per column.
			if (dataTable.Rows.Count > 10)
			{
				columnStyleAdmin.Width -= 2;
				columnStylePassword.Width -= 2;
			}
			// ADDEND 2005.09.19
			if (dataTable.Rows.Count > 10)
			{
				l = grdAdmin.Width - 20;
				columnStyleAdmin.Width = (l >> 1);
				columnStylePassword.Width = (l >> 1);
			}

			// 初期選択値
			grdAdmin.CurrentCell = new DataGridCell(0, 0);
			// Starts with row 0 current and highlighted. Setting rowSelect and rowLastSelect to 0
			// keeps the first cell move from checking a different row.
			SelectRow(0);
			rowSelect = 0;
			rowLastSelect = 0;
			
			// 印字責任者名グリッドにフォーカス
			grdAdmin.Focus();
			// OKボタンにフォーカス
			btnOK.Focus();

			// トランザクション開始
			try
			{
				// The transaction begins only after the rows are loaded. Every later insert,
				// update and delete runs inside it until Commit in OK or Rollback in Cancel.
				CAccessDB.BeginTransaction();
			}
				// SQL例外
			catch(System.Exception ex)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", ex.Message),Common.GetResourceString( "ERROR_MESSAGE_TITLE")
								,MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.None;
				canClose = true;
				this.Close();
				return;
			}
			// カーソル表示を元に戻す
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// 閉じるボタンクリック時の処理
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Moving the current cell to the other column in the same row ends any cell edit in
			// progress, so typed text reaches the DataTable before the change flag is read.
			if (grdAdmin.CurrentCell.ColumnNumber != nAdmin)
			{
				grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nAdmin);
			}
			else
			{
				grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nPassword);
			}
			// hasChanged is set by typing, by Delete or Backspace, by a confirmed deletion, and by
			// any statement ChangeDB runs.
			if (hasChanged)
			{
				// Answering Cancel discards everything and closes; answering OK saves through
				// btnOK_Click instead.
				if (MessageBox.Show(this, Common.GetResourceString("MES_MNGER_TABLE_CHANGE")
								, Common.GetResourceString( "ERROR_MESSAGE_TITLE")
								, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning).Equals(DialogResult.Cancel))
				{
					try
					{
						// Rollback errors are ignored so the dialog still closes.
						CAccessDB.Rollback();
					}
					catch
					{
					}
					canClose = true;
					this.Close();
				}
				else
				{
					// rowSelect can be -1 after a click outside the cells; restoring the last
					// tracked row makes btnOK_Click check and write that row.
					rowSelect = rowLastSelect;
					btnOK_Click(null, null);
				}
			}
			else
			{
				try
				{
					CAccessDB.Rollback();
				}
				catch
				{
				}
				canClose = true;
				this.Close();			
			}
		}

		/// <summary>
		/// OKボタンクリック時の処理
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// カーソル表示を変更する
			Cursor.Current = Cursors.WaitCursor;
			//ソート列末尾記号更新
			if (grdAdmin.CurrentCell.ColumnNumber != nAdmin)
			{
				grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nAdmin);
			}
			else
			{
				grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nPassword);
			}
			// done stays false only when the selected row fails DataCheck; the dialog then stays
			// open with the transaction still open.
			bool done = false;
			// With no valid selected row (rowSelect is -1 after a click outside the cells),
			// nothing is checked or written and the transaction is committed directly.
			if (rowSelect >= 0 && rowSelect < dataTable.Rows.Count) 
			{
				DataCheck(rowSelect);
				// ADDEND 2005.09.09
				if (canSort)
				{
					ChangeDB(rowSelect);
					done = true;
				}
			}
			else
			{
				done = true;
			}

			if (done)
			{
				// トランザクションコミット
				try
				{
					// Commits every statement run since the Load handler began the transaction.
					CAccessDB.Commit();
					// 例外処理
				}
				catch (System.Exception ex)
				{
					// After a failed commit the rollback is attempted and the error shown;
					// execution then continues to the same close below.
					try
					{
						CAccessDB.Rollback();
					}
					catch
					{
						Console.WriteLine("roll back failed");
					}
					MessageBox.Show(this
						, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
						,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
						,MessageBoxButtons.OK, MessageBoxIcon.Error);
					DialogResult = DialogResult.None;
					canClose = true;
					Close();
				}
				// 正常に更新処理が終了したら画面を閉じる
				canClose = true;
				this.Close();
			}
			// カーソル表示を元に戻す
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// メニュー項目（行追加）押下時処理
		/// </summary>
		private void menuItemAdd_Click(object sender, System.EventArgs e)
		{
			// カーソル表示を変更する
			Cursor.Current = Cursors.WaitCursor;

			// The new row has an empty hidden name, so ChangeDB inserts it once a name is typed
			// and the row is left.
			DataRow newRow = dataTable.NewRow();
			newRow[0] = "";
			newRow[1] = "";
			newRow[2] = "";
			newRow[3] = "";
			dataTable.Rows.Add(newRow);
			grdAdmin.Update();
			// ADDEND 2005.09.19
			if (dataTable.Rows.Count > 10)
			{
				// Same width formula as the Load handler once the row count passes ten.
				int l = grdAdmin.Width - 20;
				columnStyleAdmin.Width = (l >> 1);
				columnStylePassword.Width = (l >> 1);
			}
			// ADDEND 2005.09.19
			grdAdmin.CurrentCell = new DataGridCell(dataTable.Rows.Count-1, 0);
			// カーソル表示を元に戻す
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// メニュー項目（行削除）押下時処理
		/// </summary>
		private void menuItemDel_Click(object sender, System.EventArgs e)
		{
			// カーソル表示を変更する
			Cursor.Current = Cursors.WaitCursor;

			// canDelnow becomes true for a blank row, or after the user confirms deleting a filled
			// row.
			bool canDelnow = false;
			
			// Clamps the row into the table's range and the column to 0 or 1; for example,
			// CurrentRowIndex 5 with 4 rows gives l = 3.
			int l = grdAdmin.CurrentRowIndex;

			int clm = grdAdmin.CurrentCell.ColumnNumber;
			if (l >= dataTable.Rows.Count) l = dataTable.Rows.Count-1;
			if (l < 0) l = 0;
			if (clm > 1) clm = 1;
			if (clm < 0) clm = 0;

			// 情報登録がなければ確認メッセージを表示せずに削除。
			if (dataView[l][0].ToString().Length <= 0 
				&& dataView[l][1].ToString().Length <= 0)
			{
				// A row with both visible fields empty is removed without asking and without
				// setting hasChanged.
				canDelnow = true;
			}
			// 情報登録がされている場合は確認メッセージを表示
			else
			{
				if (MessageBox.Show(this, Common.GetResourceString("MES_ADMIN_DEL")
					,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
					,MessageBoxButtons.OKCancel, MessageBoxIcon.Warning).Equals(DialogResult.OK))
				{
					hasChanged = true;
					canDelnow = true;
				}
			}
			if (canDelnow)
			{
				// DB上のデータも削除
				string sOldPass = dataView[l][cAdmin].ToString().Trim();
				// The database row is deleted by the hidden name, the name as last written, so an
				// edited but unsaved name still deletes its stored record. An empty hidden name
				// means the row was never stored, so only the grid row is removed.
				if (sOldPass.Length > 0)
				{
					try
					{
						string sqlExec3;
						sqlExec3 = "delete from T_Authority where Name = '"
							+ sOldPass.Replace("'", "''") + "';";
						// Runs inside the open transaction, so Cancel can still undo the deletion.
						CAccessDB.NonQuery(sqlExec3);
						// SQLException
					}
					catch(System.Exception ex)
					{
						// On failure the transaction is rolled back and the dialog is closed;
						// execution still continues to remove the grid row.
						try
						{
							CAccessDB.Rollback();
						}
						catch
						{
						}
						MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
							,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
							,MessageBoxButtons.OK, MessageBoxIcon.Error);
						DialogResult = DialogResult.None;
						canClose = true;
						this.Close();
						this.Cursor = Cursors.Default;
					}
				}
				// グリッド上からデータを削除
				dataView.AllowDelete = true;
				// AllowDelete is switched on only around this call, because the view otherwise
				// forbids deletion.
				dataView.Delete(l);
				dataView.AllowDelete = false;
				// 3行あるように見せるための処理
				// ※今は2行になるとみせかけているが、DBにはデフォルト値が保持されているので、
				//　次回起動時には3行になっています
				while (dataTable.Rows.Count < 3)
				{
					// A padded blank row gets empty strings in all four columns, so it counts as
					// unsaved.
					DataRow newRow = dataTable.NewRow();
					for (int i=0; i<4; i++)
					{
						newRow[i] = "";
					}
					dataTable.Rows.Add(newRow);
				}
				// ADDEND 2005.09.19
				if (!(dataTable.Rows.Count > 10))
				{
					// With ten rows or fewer, the columns are widened back to half the grid width
					// less 4, for example 352 giving 174 each. SelectRow ignores l if it is now
					// past the last row.
					int w = grdAdmin.Width - 4;
					columnStyleAdmin.Width = (w >> 1);
					columnStylePassword.Width = (w >> 1);
				}
				// ADDEND 2005.09.19
				grdAdmin.CurrentCell = new DataGridCell(l, clm);
				// ADDEND 2005.09.19 選択反転
				SelectRow(l);
			}
			// カーソル表示を元に戻す
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// 管理者名グリッド MouseDown時の処理
		/// </summary>
		private void grdAdmin_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The hit result is stored in a field because the DoubleClick handler reads its Row to
			// decide whether to start editing.
			hit = grdAdmin.HitTest(e.X, e.Y);

			// A left click on the header of the name column, column 0, is the only way to sort.
			if (DataGrid.HitTestType.ColumnHeader == hit.Type && hit.Column == 0
				&& MouseButtons.Left == e.Button)
			{
				//ソート列末尾記号更新（グリッドのハッシュテーブルに入っているものを更新）
				//行追加で記入されたデータはDataTableに更新が行われていないので、対策
				if (grdAdmin.CurrentCell.ColumnNumber != nAdmin)
				{
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nAdmin);
				}
				else
				{
					//一度size-1の番号をクリックしてから、nPasswordをクリックしないと
					//うまく編集状態が切れないので、暫定対応
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nPassword);
					// Moving to the password column and back to the name column ends the edit
					// while leaving the name column current.
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber, nAdmin);
				}

				//ソートするためにはDataTalbe上に存在する必要があるので、列追加を行う(BeginningとEndの+片方消すの)
				if (rowSelect >= 0 && rowSelect < dataTable.Rows.Count) 
				{
					// ソート前に選択状態の行のデータチェックを行う
					DataCheck(rowSelect);
					// ADDEND 2005.09.09
					if (canSort)
					{
						// The current row is written before sorting because FillSortDB rebuilds
						// the table from the database and would drop unsaved grid edits.
						ChangeDB(rowSelect);
					}
				}

				// ADDEND 2005.09.09
				if (canSort)
				{
					// ソート処理
					sortStyle.CanSort = true;
					// Each header click reverses the direction; the Paint handler draws the
					// matching arrow.
					sortStyle.AscOrDesc = !sortStyle.AscOrDesc;
					sortStyle.Column = hit.Column;

					FillSortDB();
					grdAdmin.Invalidate();
				}
			}
			else if (hit.Type == DataGrid.HitTestType.Cell)
			{
				Console.WriteLine(
					dataTable.Rows.Count.ToString() + ":" + rowSelect.ToString()
					);
				// コンテキストメニュー連結
				if (e.Button == MouseButtons.Right)
				{
					int i;
					// Every row is unselected first, because Select adds to the selection, leaving
					// only the right-clicked row highlighted for the Delete item.
					for (i=0; i<dataTable.Rows.Count; i++)
					{
						grdAdmin.UnSelect( i );
					}
					// 右クリックした行を選択状態にする
					grdAdmin.Select(hit.Row);
					grdAdmin.CurrentCell = new DataGridCell(hit.Row, hit.Column);
					// A right-click on a cell enables row deletion; clicks elsewhere disable it.
					menuItemDel.Enabled = true;
				}
			}
			else 
			{
				// ソートに関係ある列以外をクリックした時、取り消し線が消えないための処理
				if (grdAdmin.CurrentCell.ColumnNumber == 0)
				{
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentRowIndex, 1);
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentRowIndex, 0);
				}
				else
				{
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentRowIndex, 0);
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentRowIndex, 1);
				}
				// 背景が白いのでテキスト・取り消し線が見えなくなっている
				// 一旦他のフィールドを選択後選択フィールドを選択すると修正されるので同じ処理をする
				// ADDEND 2005.09.09
				if (canSort)
				{
					// -1 marks that no row is selected, so btnOK_Click commits without checking or
					// writing a row. The next cell change sets rowSelect again.
					rowSelect = -1;
				}
				// A context menu opened outside a cell cannot delete a row.
				menuItemDel.Enabled = false;
			}
		}

		/// <summary>
		/// フィールドの少し小さい長方形を描く
		/// </summary>
		private void DrawRect(Graphics g)
		{
			// Draws a 2-pixel window-coloured frame 1 pixel inside the current cell's bounds; for
			// example, bounds (10,20,100,16) become (11,21,98,14).
			Pen p = new Pen(System.Drawing.SystemColors.Window);
			p.Width = 2;
			Rectangle re = grdAdmin.GetCurrentCellBounds();
			re.X += 1;
			re.Y += 1;
			re.Width -= 2;
			re.Height -= 2;
			g.DrawRectangle(p, re);
			p.Dispose();
		}

		/// <summary>
		/// 編集状態にする
		/// </summary>
		private void DoEdit()
		{
			// Only columns 0 and 1 (values below nPassword+1) can be edited.
			if (grdAdmin.CurrentCell.ColumnNumber < nPassword+1)
			{
				// The timer is stopped so its row re-selection does not run during editing.
				timSelect.Enabled = false;
				switch (grdAdmin.CurrentCell.ColumnNumber)
				{
					case nAdmin:
						columnStyleAdmin.CanEdit = true;
						break;
					case nPassword:
						columnStylePassword.CanEdit = true;
						break;
				}
				// The mouse position is packed as y in the high 16 bits and x in the low 16 bits;
				// for x = 11 and y = 21, (21 << 16) + 11 = 1376267.
				Rectangle re = grdAdmin.GetCurrentCellBounds();
				int x = re.X + 1;
				int lp = (re.Y + 1);
				// Sends a left-button press just inside the cell's top-left corner so the grid
				// places its editor on the now-editable cell.
				WinAPI.SendMessage(grdAdmin.Handle.ToInt32(), Constants.WM_LBUTTONDOWN, Constants.MK_LBUTTON, (lp << 16) + x);
				// Mono's DataGrid doesn't edit the current cell again on this mouse-down: start it.
				grdAdmin.BeginEdit(grdAdmin.TableStyles[0].GridColumnStyles[grdAdmin.CurrentCell.ColumnNumber], grdAdmin.CurrentCell.RowNumber);
			}
		}

		/// <summary>
		/// ソート記号を描く
		/// </summary>
		private void DrawSortPic(Graphics g)
		{
			// ソート記号の配置
			Rectangle recSortColumn = grdAdmin.GetCellBounds(0, sortStyle.Column);
			// The arrow is placed 10 pixels left of the right edge of column's row-0 cell and 10
			// pixels above its top, which is inside the header; a cell top of 18 puts the arrow at
			// Y 8.
			sortStyle.X = recSortColumn.X + recSortColumn.Width - 10;
			sortStyle.Y = recSortColumn.Y - 10;

			// ソート矢印の描画
			Point p1 = new Point(0, 0);
			Point p2 = new Point(0, 0);
			Point p3 = new Point(0, 0);
			// Ascending draws a 5-pixel-tall triangle with its apex at top centre (X+2);
			// descending draws its flat side on top and its apex at the bottom.
			if (sortStyle.AscOrDesc)
			{
				p1.X = sortStyle.X + 2;
				p1.Y = sortStyle.Y;

				p2.X = sortStyle.X + 4;
				p2.Y = sortStyle.Y + 5;

				p3.X = sortStyle.X;
				p3.Y = sortStyle.Y + 5;
			}
			else
			{
				p1.X = sortStyle.X;
				p1.Y = sortStyle.Y;

				p2.X = sortStyle.X + 4;
				p2.Y = sortStyle.Y;

				p3.X = sortStyle.X + 2;
				p3.Y = sortStyle.Y + 5;
			}
			Point[] pS = {p1, p2, p3};

			Pen p = new Pen(System.Drawing.SystemColors.Window);
			p.Width = 1;
			g.DrawPolygon(p, pS);
			p.Dispose();
		}

		/// <summary>
		/// データの並び替えのため、DataTableを全部更新する
		/// </summary>
		private void FillSortDB()
		{
			// Sets the form's own cursor, not Cursor.Current, and resets it at the end.
			this.Cursor = Cursors.WaitCursor;

			//更新以前の行数保持
			int nRows = dataTable.Rows.Count;
			// The previous row count is kept so the table can be padded back to at least that many
			// rows, keeping blank rows the user added. Clear drops any unsaved grid edits, which
			// is why callers write the current row first.
			dataTable.Rows.Clear();

			string sqlExec = 
				"select Name, Password "	// 印字責任者名・パスワード
				+ "from T_Authority ";		// 印字責任者テーブル

			DataRow dataRow;

			OdbcDataReader dataReader;
			int l;

			//取得データをグリッドに表示
			// ソート順によりStringArrayTableを再更新
			switch (sortStyle.Column)
			{
					// 名称
				case nAdmin:
					// Only the name column adds an ORDER BY; the direction suffix is added next,
					// giving for example "... ORDER BY Name DESC".
					sqlExec += " ORDER BY Name";
					break;

					// 以下ソートは行わない
				case nPassword:
					break;
			}

			if(sortStyle.AscOrDesc)
			{
				sqlExec += " ASC";
			}
			else
			{
				sqlExec += " DESC";
			}

			{
				// データベースからデータ取得
				try
				{
					// Reloads every stored row in the requested order, copying each value into its
					// visible and hidden columns.
					dataReader = CAccessDB.QueryTable(sqlExec);

					while(dataReader.Read())
					{
						// 行追加（※0カラム用）
						dataRow = dataTable.NewRow();
						// 0カラムにセットデータ
						dataRow[0] = dataReader.GetString(0);
						// 2カラムにセットデータ
						dataRow[2] = dataReader.GetString(0);
						// 1カラムにセットデータ
						dataRow[1] = dataReader.GetString(1);
						// 3カラムにセットデータ
						dataRow[3] = dataReader.GetString(1);

						dataTable.Rows.Add(dataRow);
					}
					dataReader.Close();
					// SQLException
				}
				catch(System.Exception ex)
				{
					// On failure the transaction is rolled back and the dialog is closed, but
					// padding below still runs.
					try
					{
						CAccessDB.Rollback();
					}
					catch
					{
					}
					MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
						,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
						,MessageBoxButtons.OK, MessageBoxIcon.Error);
					DialogResult = DialogResult.None;
					canClose = true;
					this.Close();
				}
				// Pads back to the earlier row count; for example, 5 rows before and 3 returned
				// adds 2 blank rows.
				l = dataTable.Rows.Count;
				for (; l < nRows; l++)
				{
					dataRow = dataTable.NewRow();
					dataRow[0] = "";
					dataRow[1] = "";
					dataRow[2] = "";
					dataRow[3] = "";
					dataTable.Rows.Add(dataRow);
				}

				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// データグリッドをダブルクリックしたときの処理
		/// </summary>
		private void grdAdmin_DoubleClick(object sender, System.EventArgs e)
		{
			// Row is -1 when the last mouse press was not on a row, for example on a header, so
			// only double-clicks on rows start editing.
			if (hit.Row > -1)
			{
				DoEdit();
			}

		}

		/// <summary>
		/// グリッド Paint時の処理
		/// </summary>
		private void grdAdmin_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				//グリッド外をクリックすると編集行が解除されないための対策
				DrawRect(e.Graphics);

				//印字責任者名ならば、ソート順記号をほどこす
				if (sortStyle.CanSort)
				{
					DrawSortPic(e.Graphics);
				}
			}
				//コントロール上にグリッドを乗せて、他画面を隠した際に、
				//一旦描いた四角がそのまま残ってしまうため、try～catchしておく。
			catch
			{
			}
		}

		//おまじない
		private void grdAdmin_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{

		}

		/// <summary>
		/// 行選択時の処理
		/// 直接選択した時に行を選択状態にする
		/// 選択状態でクリック時に再度選択し直す
		/// </summary>
		private void grdAdmin_Click(object sender, System.EventArgs e)
		{
			// Highlights the current row only if it is not already highlighted, keeping a single
			// highlighted row.
			if(!grdAdmin.IsSelected(grdAdmin.CurrentRowIndex))
			{
				SelectRow(grdAdmin.CurrentRowIndex);
			}
		}

		// ADDEND 2005.09.19

		/// <summary>
		/// 行反転処理
		/// </summary>
		private void SelectRow(int nRowIndex)
		{
			// 上限値チェック
			if (nRowIndex < dataTable.Rows.Count && nRowIndex >= 0)
			{
				// グリッドが食い付いていると、つながってしまうので選択状態を解除してから
				for (int i=0; i<dataTable.Rows.Count; i++)
				{
					// Every highlighted row is cleared first, so exactly one row ends up selected.
					if (grdAdmin.IsSelected(i)) grdAdmin.UnSelect(i);
				}
				if (nRowIndex < dataTable.Rows.Count)
				{
					// 改めて選択状態にする
					grdAdmin.Select(nRowIndex);
				}
				// 現在の選択行を保持する
				rowSelect = nRowIndex;
			}
		}

		// ADDEND 2005.09.19
		/// <summary>
		/// 管理者名KeyDown時の処理1
		/// ファンクションキー押下時の処理
		/// </summary>
		private void grdAdmin_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete or Backspace in a data column clears the whole cell without entering edit
			// mode. The hidden copy is untouched, so ChangeDB later sees the difference and
			// deletes or updates.
			if (grdAdmin.CurrentCell.ColumnNumber < nPassword+1 && (Keys.Delete == e.KeyCode || Keys.Back == e.KeyCode))
			{
				grdAdmin[grdAdmin.CurrentCell] = "";
				hasChanged = true;
			}
			// F2キーを押されたら編集状態にする
			else if (Keys.F2 == e.KeyCode)
			{
				DoEdit();
			}
			// エンターキー押下時
			else if (Keys.Return == e.KeyCode)
			{
				//管理者名でEnterしたら、パスワード列へ、そうでなければ隣りのセルへカレント移動する
				if (grdAdmin.CurrentCell.ColumnNumber == nPassword && grdAdmin.CurrentCell.RowNumber < dataTable.Rows.Count-1)
				{
					// Enter in the password column of any row but the last moves to the next row's
					// name cell. For example, with 4 rows, (2,1) goes to (3,0) and (2,0) goes to
					// (2,1).
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentCell.RowNumber+1, 0);
				}
				else
				{
					grdAdmin.CurrentCell = new DataGridCell(grdAdmin.CurrentRowIndex, grdAdmin.CurrentCell.ColumnNumber+1);
				}
			}
			// アプリケーションキー押下時
			else if (Keys.Apps == e.KeyCode)
			{
				// The Apps key enables the Delete item only when the current row exists in the
				// table.
				int i = grdAdmin.CurrentRowIndex;
				if (i >= 0 && i < dataTable.Rows.Count) menuItemDel.Enabled = true;
			}
		}

		// ADDEND 2005.09.19
		/// <summary>
		/// 管理者名KeyPress時の処理（文字入力処理）
		/// </summary>
		private void grdAdmin_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextColumnStyle c;
			// Characters from space up to but not including '~' start editing in a data column.
			// The typed character replaces the cell text, and the caret is placed after it.
			if (e.KeyChar >= ' ' && e.KeyChar < '~' && grdAdmin.CurrentCell.ColumnNumber < nPassword+1)
			{
				DoEdit();
				c = (TextColumnStyle)
					grdAdmin.TableStyles[0].GridColumnStyles[grdAdmin.CurrentCell.ColumnNumber];
				c.TextBox.Text = e.KeyChar.ToString();
				c.TextBox.Select(1, 0);
				hasChanged = true;
			}
		}

		/// <summary>
		/// 管理者名KeyUp時の処理
		/// </summary>
		private void grdAdmin_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Releasing Enter highlights the row that Enter moved to; focus is returned to the
			// grid after any key.
			if (e.KeyCode == Keys.Return)
			{
				if (!grdAdmin.IsSelected(grdAdmin.CurrentRowIndex))
				{
					SelectRow(grdAdmin.CurrentRowIndex);
				}
			}
			grdAdmin.Focus();
		}

		/// <summary>
		/// 印字責任者名チェック
		/// </summary>
		private bool CheckAdmin(int nRow)
		{
			// Returns false and clears canSort if a password has no name, if the name contains an
			// apostrophe, or if another row has the same name. Names are compared after trimming
			// and ignoring case, so "Admin " and "admin" match.
			string admin = dataView[nRow][nAdmin].ToString().Trim();
			if (admin.Length <= 0
				&& dataView[nRow][1].ToString().Length > 0)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_REGIST_INPUT_ADMIN")
					,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
					,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				canSort = false;
				return false;
			}
			int quotePos = admin.IndexOf("'");
			if (quotePos >= 0) 
			{
				MessageBox.Show (this,Common.GetResourceString("MES_OPTION_ERROR_CHAR")
					,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
					,MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				canSort = false;
				return false;
			}
			// 重複チェック
			for (int line = 0; line < dataTable.Rows.Count; line++)
			{
				// Empty names are never counted as duplicates; the message shows the one-based row
				// number nRow + 1.
				if (line != nRow && dataView[line][0].ToString().Trim().ToLower().Equals(admin.ToLower())
					&& !admin.Equals(""))
				{
					int nDispRow = nRow + 1;
					MessageBox.Show(this, Common.GetResourceString("MES_MNGER_AD_REPEAT", nDispRow.ToString())
						,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
						,MessageBoxButtons.OK, MessageBoxIcon.Warning);
					DialogResult = DialogResult.None;
					canSort = false;
					return false;
				}
			}
			// Callers read canSort rather than this return value to decide whether to call
			// ChangeDB or sort.
			canSort = true;
			return true;
		}

		/// <summary>
		/// 変更フィールドチェック
		/// </summary>
		private void grdAdmin_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// The column just entered becomes read-only, so a cell can be edited only after
			// DoEdit. When the row differs from rowLastSelect, the row just left is checked and
			// written before the new one is highlighted.
			switch (grdAdmin.CurrentCell.ColumnNumber)
			{
				case nAdmin:
					columnStyleAdmin.CanEdit = false;
					break;
				case nPassword:
					columnStylePassword.CanEdit = false;
					break;
			}
			
			//新しい行を登録するのに終わりでEnterが使えないので、
			//現在の行を退避して欲しい。
			rowSelect = grdAdmin.CurrentCell.RowNumber;

			//現在と選択行が違う、つまりフォーカスが他へ飛んでいったら
			//編集終了とみなして、変更取消し。行変更時は、前の行を退避しておく必要がある。
			if (rowLastSelect != rowSelect
				&& rowLastSelect < dataTable.Rows.Count)
			{
				// 前回選択行のデータチェックを行う
				DataCheck(rowLastSelect);
				// ADDEND 2005.09.09
				if (canSort)
					if (rowLastSelect >= 0 && rowLastSelect < dataTable.Rows.Count)
						ChangeDB(rowLastSelect);
			}
			// ADDEND 2005.09.19
			if (!grdAdmin.IsSelected(rowSelect))
			{
				SelectRow(rowSelect);	
			}
			// ADDEND 2005.09.19
			rowLastSelect = rowSelect;
			// rowLastSelect now equals the row just entered, so the next cell change checks this
			// row.
			grdAdmin.Focus();
		}

		/// <summary>
		/// ChangeDB データベースを変更する
		/// </summary>
		private void ChangeDB(int row)
		{
			// The new name is trimmed but the passwords are not. An empty stored name with a
			// non-empty new name inserts; a stored name with an empty new name deletes; if the
			// name or password differs, the row is updated by its stored name; two empty names do
			// nothing.
			string nn = dataView[row][0].ToString().Trim();
			string on = dataView[row][2].ToString().Trim();
			string np = dataView[row][1].ToString();
			string op = dataView[row][3].ToString();
			string sqlExec;
			if (on.Equals(""))
			{
				if (!nn.Equals(""))
				{
					// Quotes are doubled inside the literals; GetDate() stamps Dtime_Update on the
					// server.
					sqlExec = "insert into T_Authority (Name, Password, Dtime_Update) values ('"
						+ nn.Replace("'", "''") + "', '" + np.Replace("'", "''") + "', GetDate());";
					try
					{
						CAccessDB.NonQuery(sqlExec);
					}
					catch(System.Exception ex)
					{
						try
						{
							CAccessDB.Rollback();
						}
							// SQLExceptionで蓄積処理中でなくなるので、catch節は空にする
						catch
						{
						}
						MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
							,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
							,MessageBoxButtons.OK, MessageBoxIcon.Error);
						DialogResult = DialogResult.None;
						canClose = true;
						Cursor.Current = Cursors.Default;
						this.Close();
					}
					
					// The hidden columns take the written values, so a second call on the
					// unchanged row finds no difference.
					dataView[row][2] = nn;
					dataView[row][3] = np;
					hasChanged = true;
				}
			}
			else
			{
				if (nn.Equals(""))
				{
					sqlExec = "delete from T_Authority where Name = '" + on.Replace("'", "''") + "';";
					try
					{
						CAccessDB.NonQuery(sqlExec);
					}
					catch(System.Exception ex)
					{
						try
						{
							CAccessDB.Rollback();
						}
						catch
						{
						}
						MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
							,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
							,MessageBoxButtons.OK, MessageBoxIcon.Error);
						DialogResult = DialogResult.None;
						canClose = true;
						Cursor.Current = Cursors.Default;
						this.Close();
					}
					
					// After a delete both hidden columns become empty, so the row counts as new
					// and a later name inserts it again.
					dataView[row][2] = nn;
					dataView[row][3] = np;
					hasChanged = true;
				}
				// 新印字責任者名が入っていて各値が変更されていたらDBを更新
				else if (!nn.Equals(on) || !np.Equals(op))
				{
					// Keyed by the stored name, so renaming "A" to "B" updates the record that was
					// stored as "A".
					sqlExec = "update T_Authority set Name = '"
						+ nn.Replace("'", "''") + "', Password = '" + np.Replace("'", "''") + "', Dtime_Update = GetDate() where Name = '"
						+ on.Replace("'", "''") + "';";
					try
					{
						CAccessDB.NonQuery(sqlExec);
					}
					catch(System.Exception ex)
					{
						try
						{
							CAccessDB.Rollback();
						}
						catch
						{
						}
						MessageBox.Show(this, Common.GetResourceString("MES_MNGER_SETPW_EXCEP", "\n\n" + ex.Message)
							,Common.GetResourceString( "ERROR_MESSAGE_TITLE")
							,MessageBoxButtons.OK, MessageBoxIcon.Error);
						DialogResult = DialogResult.None;
						canClose = true;
						Cursor.Current = Cursors.Default;
						this.Close();
					}
					
					dataView[row][2] = nn;
					dataView[row][3] = np;
					hasChanged = true;
				}
			}
			//行が上限下限に達している時は該当行の記号表示を更新(renew)
			if (dataTable.Rows.Count > 0)
			{
				// The highlight timer runs only while the current row is the first or last row of
				// the table.
				if (grdAdmin.CurrentRowIndex == dataTable.Rows.Count-1 || grdAdmin.CurrentRowIndex == 0)
				{
					timSelect.Enabled = true;
				}
				else 
				{
					timSelect.Enabled = false;
				}
			}
			else
			{
				timSelect.Enabled = false;
			}
		}

		/// <summary>
		/// 閉じるボタンの処理
		/// </summary>
		private void FrmSetPassword_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A close that did not come from the handlers, for example the title-bar button, runs
			// the cancel logic. If that leaves canClose false (save chosen but the row failed its
			// check), the close is cancelled.
			if (!canClose)
			{
				btnCancel_Click (null, null);
				if (!canClose)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// データの内容をチェックする
		/// </summary>
		/// <param name="nRow">現在選択行</param>
		private void DataCheck (int nRow)
		{
			//印字責任者名が未入力でパスワードが入力されていたらエラー
			if (!CheckAdmin(nRow))
			{
				// 現在選択行を変更前の最新データに戻す
				dataView[nRow][0] = dataView[nRow][2].ToString();
				// After a failed check the name reverts to its stored value, the typed password is
				// kept, editing is locked, and the current cell returns to the row's name column.
				columnStyleAdmin.CanEdit = false;
				columnStylePassword.CanEdit = false;
				if (grdAdmin.IsSelected(nRow)) SelectRow(nRow);
				rowLastSelect = rowSelect;
				grdAdmin.CurrentCell = new DataGridCell(nRow, 0);
			}
		}

		/// <summary>
		/// Re-highlights the current row when the grid has lost its selection; any exception from
		/// the grid is ignored.
		/// </summary>
		private void timSelect_Tick(object sender, System.EventArgs e)
		{
			try
			{
				if(!grdAdmin.IsSelected(grdAdmin.CurrentRowIndex))
				{
					grdAdmin.Select(grdAdmin.CurrentRowIndex);
				}
			}
				// SystemException対策
			catch
			{
			}
		}

		#endregion

	}
}
