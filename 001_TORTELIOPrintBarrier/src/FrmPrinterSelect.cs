/*
 * Fills a list view from the printer information file next to the executable, reading a
 * comma-separated name list and then each printer's driver through WinAPI. On OK the chosen row is
 * copied into SelectPrinter. Double-clicking a row goes through the same OK handler.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Text;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// プリンタ情報ファイル（Printer.lst）のプリンタ一覧から 1 台を選ぶ。OK のとき SelectPrinter の
	/// [0] がプリンタ名、[1] がそのドライバ名。
	/// </summary>
	public class FrmPrinterSelect : System.Windows.Forms.Form
	{
		private const string GIniFilePath = "\\Printer.lst";

		/// <summary>
		/// Filled only on OK: index 0 holds the printer name and index 1 its driver. The array
		/// length comes from the constructor, so it must be at least 2.
		/// </summary>
		public string[] SelectPrinter;

		private System.Windows.Forms.ListView lvwPrinter;
		private System.Windows.Forms.ColumnHeader colPrinter;
		private System.Windows.Forms.ColumnHeader colDriver;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		/// <param name="nItem">SelectPrinter の要素数</param>
		public FrmPrinterSelect(int nItem)
		{
			InitializeComponent();
			SelectPrinter = new string[nItem];
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.lvwPrinter = new System.Windows.Forms.ListView();
			this.colPrinter = new System.Windows.Forms.ColumnHeader();
			this.colDriver = new System.Windows.Forms.ColumnHeader();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvwPrinter
			// 
			this.lvwPrinter.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						 this.colPrinter,
																						 this.colDriver});
			this.lvwPrinter.FullRowSelect = true;
			this.lvwPrinter.HideSelection = false;
			this.lvwPrinter.Location = new System.Drawing.Point(8, 8);
			this.lvwPrinter.MultiSelect = false;
			this.lvwPrinter.Name = "lvwPrinter";
			this.lvwPrinter.Size = new System.Drawing.Size(400, 200);
			this.lvwPrinter.TabIndex = 0;
			this.lvwPrinter.View = System.Windows.Forms.View.Details;
			this.lvwPrinter.DoubleClick += new System.EventHandler(this.btnOk_Click);
			// 
			// colPrinter
			// 
			this.colPrinter.Text = "プリンタ名";
			this.colPrinter.Width = 200;
			// 
			// colDriver
			// 
			this.colDriver.Text = "プリンタドライバ";
			this.colDriver.Width = 196;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(244, 216);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(328, 216);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "キャンセル";
			// 
			// FrmPrinterSelect
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 247);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lvwPrinter);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmPrinterSelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "プリンタの選択";
			this.Load += new System.EventHandler(this.FrmPrinterSelect_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void FrmPrinterSelect_Load(object sender, System.EventArgs e)
		{
			string inifile = Application.StartupPath + GIniFilePath;
			byte[] buf = new byte[8192];
			try
			{
				WinAPI.GetPrintList(inifile, buf);
			}
			catch
			{
			}
			// プリンタ名はカンマ区切り
			string[] names = Encoding.Default.GetString(buf).Trim(new char[]{'\0'}).Split(',');
			foreach (string name in names)
			{
				if (name.Length == 0)
					continue;
				byte[] drv = new byte[512];
				try
				{
					WinAPI.GetPrnDriver(inifile, name, drv);
				}
				catch
				{
				}
				ListViewItem item = new ListViewItem(name);
				item.SubItems.Add(Encoding.Default.GetString(drv).Trim(new char[]{'\0'}));
				lvwPrinter.Items.Add(item);
			}
			if (lvwPrinter.Items.Count > 0)
			{
				// Preselecting the first row lets OK or Enter work without a click.
				lvwPrinter.Items[0].Selected = true;
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if (lvwPrinter.SelectedItems.Count == 0)
				return;
			SelectPrinter[0] = lvwPrinter.SelectedItems[0].SubItems[0].Text;
			SelectPrinter[1] = lvwPrinter.SelectedItems[0].SubItems[1].Text;
			this.DialogResult = DialogResult.OK;
		}
	}
}
