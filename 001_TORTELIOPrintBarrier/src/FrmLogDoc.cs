/*
 * Loads the document names for one job number into a list when the dialog opens. It reads
 * strJobTitle_No at Load, so the caller sets it before showing the form.
 */
namespace TORTELIO.PrintBarrier
{
	using System;
	using System.Data.Odbc;
	using System.Drawing;
	using System.Windows.Forms;
	using TORTELIO.PrintBarrier.comm;

	/// <summary>
	/// 複数ドキュメントの印刷ジョブについて、ドキュメント名（T_JobTitle）の一覧を表示します。
	/// </summary>
	public class FrmLogDoc : System.Windows.Forms.Form
	{
		/// <summary>表示するジョブのドキュメントNo</summary>
		public string strJobTitle_No;

		private ListBox lstJobTitle;
		private Button btnClose;
		private System.ComponentModel.Container components = null;

		public FrmLogDoc()
		{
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
			this.lstJobTitle = new System.Windows.Forms.ListBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstJobTitle
			// 
			this.lstJobTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lstJobTitle.HorizontalScrollbar = true;
			this.lstJobTitle.ItemHeight = 12;
			this.lstJobTitle.Location = new System.Drawing.Point(8, 8);
			this.lstJobTitle.Name = "lstJobTitle";
			this.lstJobTitle.Size = new System.Drawing.Size(376, 220);
			this.lstJobTitle.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(308, 236);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "閉じる(&C)";
			// 
			// FrmLogDoc
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(392, 268);
			this.Controls.Add(this.lstJobTitle);
			this.Controls.Add(this.btnClose);
			this.MinimizeBox = false;
			this.Name = "FrmLogDoc";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ドキュメント名一覧";
			this.Load += new System.EventHandler(this.FrmLogDoc_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void FrmLogDoc_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Uses the shared ODBC connection and its current transaction, with the job number
				// bound as a positional ? parameter.
				OdbcCommand cmd = new OdbcCommand("SELECT JobTitle FROM T_JobTitle WHERE JobTitle_No = ?", CAccessDB.connection);
				cmd.Transaction = CAccessDB.myTransaction;
				cmd.Parameters.Add(new OdbcParameter("", strJobTitle_No));
				using (OdbcDataReader dr = cmd.ExecuteReader())
				{
					while (dr.Read())
					{
						// Each matching row adds one item in the order the reader returns them,
						// since the query has no ORDER BY.
						lstJobTitle.Items.Add(dr.GetValue(0).ToString());
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown in a message box, and the dialog stays open with whatever
				// items were already added.
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
