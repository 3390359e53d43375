using System;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// サブマネージャー管理設定。ツリーで選んだグループとその下位グループ（ReportID の前方一致）を
	/// 管理するサブマネージャー（T_Group.SubManager）を T_SubManager から選んで設定する。
	/// </summary>
	public class CtlSubManageBulid : System.Windows.Forms.UserControl
	{
		public CGroupTree cGroupTree;
		private System.Windows.Forms.Splitter splMid;
		private System.Windows.Forms.Panel pnlSet;
		private System.Windows.Forms.Label lblGroup;
		private System.Windows.Forms.Label lblGroupName;
		private System.Windows.Forms.Label lblSubManager;
		public System.Windows.Forms.ListBox lsbSubManager;
		public System.Windows.Forms.Button btnSet;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// ツリーで最後に選択したグループ。ReportID が null の間は未選択。
		/// </summary>
		private STRUCT_GROUP_TREE nodSelect;

		public CtlSubManageBulid()
		{
			InitializeComponent();
		}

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

		#region コンポーネント デザイナで生成されたコード
		private void InitializeComponent()
		{
			this.cGroupTree = new CGroupTree();
			this.splMid = new System.Windows.Forms.Splitter();
			this.pnlSet = new System.Windows.Forms.Panel();
			this.lblGroup = new System.Windows.Forms.Label();
			this.lblGroupName = new System.Windows.Forms.Label();
			this.lblSubManager = new System.Windows.Forms.Label();
			this.lsbSubManager = new System.Windows.Forms.ListBox();
			this.btnSet = new System.Windows.Forms.Button();
			this.pnlSet.SuspendLayout();
			this.SuspendLayout();
			// 
			// cGroupTree
			// 
			this.cGroupTree.Dock = System.Windows.Forms.DockStyle.Left;
			this.cGroupTree.Location = new System.Drawing.Point(0, 0);
			this.cGroupTree.Name = "cGroupTree";
			this.cGroupTree.Size = new System.Drawing.Size(200, 352);
			this.cGroupTree.TabIndex = 0;
			this.cGroupTree.bSubManagerToolTip = true;
			this.cGroupTree.AfterSelectEventHandler += new System.EventHandler(this.cGroupTree_AfterSelectEventHandler);
			// 
			// splMid
			// 
			this.splMid.Location = new System.Drawing.Point(200, 0);
			this.splMid.Name = "splMid";
			this.splMid.Size = new System.Drawing.Size(4, 352);
			this.splMid.TabIndex = 1;
			this.splMid.TabStop = false;
			// 
			// pnlSet
			// 
			this.pnlSet.Controls.Add(this.btnSet);
			this.pnlSet.Controls.Add(this.lsbSubManager);
			this.pnlSet.Controls.Add(this.lblSubManager);
			this.pnlSet.Controls.Add(this.lblGroupName);
			this.pnlSet.Controls.Add(this.lblGroup);
			this.pnlSet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSet.Location = new System.Drawing.Point(204, 0);
			this.pnlSet.Name = "pnlSet";
			this.pnlSet.Size = new System.Drawing.Size(316, 352);
			this.pnlSet.TabIndex = 2;
			// 
			// lblGroup
			// 
			this.lblGroup.Location = new System.Drawing.Point(12, 12);
			this.lblGroup.Name = "lblGroup";
			this.lblGroup.Size = new System.Drawing.Size(84, 16);
			this.lblGroup.TabIndex = 0;
			this.lblGroup.Text = "グループ名：";
			// 
			// lblGroupName
			// 
			this.lblGroupName.Location = new System.Drawing.Point(100, 12);
			this.lblGroupName.Name = "lblGroupName";
			this.lblGroupName.Size = new System.Drawing.Size(200, 16);
			this.lblGroupName.TabIndex = 1;
			// 
			// lblSubManager
			// 
			this.lblSubManager.Location = new System.Drawing.Point(12, 40);
			this.lblSubManager.Name = "lblSubManager";
			this.lblSubManager.Size = new System.Drawing.Size(200, 16);
			this.lblSubManager.TabIndex = 2;
			this.lblSubManager.Text = "管理サブマネージャー(&M)：";
			// 
			// lsbSubManager
			// 
			this.lsbSubManager.Location = new System.Drawing.Point(12, 60);
			this.lsbSubManager.Name = "lsbSubManager";
			this.lsbSubManager.Size = new System.Drawing.Size(200, 196);
			this.lsbSubManager.TabIndex = 3;
			// 
			// btnSet
			// 
			this.btnSet.Enabled = false;
			this.btnSet.Location = new System.Drawing.Point(132, 264);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(80, 24);
			this.btnSet.TabIndex = 4;
			this.btnSet.Text = "設定(&S)";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// CtlSubManageBulid
			// 
			this.Controls.Add(this.pnlSet);
			this.Controls.Add(this.splMid);
			this.Controls.Add(this.cGroupTree);
			this.Name = "CtlSubManageBulid";
			this.Size = new System.Drawing.Size(520, 352);
			this.Load += new System.EventHandler(this.CtlSubManageBulid_Load);
			this.pnlSet.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CtlSubManageBulid_Load(object sender, System.EventArgs e)
		{
			lsbSubManager.Items.Add(Common.GetResourceString("IDS_PBV3_COMMON_NONE"));
			DataSet ds = CAccessDB.Fill("SELECT Name FROM T_SubManager ORDER BY Name");
			if (ds != null)
			{
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					lsbSubManager.Items.Add(dr["Name"].ToString());
				}
			}

			OdbcCommand cmd = new OdbcCommand();
			cmd.Connection = CAccessDB.connection;
			try
			{
				cGroupTree.FillTreeView(ref cmd);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cGroupTree_AfterSelectEventHandler(object sender, System.EventArgs e)
		{
			nodSelect = (STRUCT_GROUP_TREE)((TreeViewEventArgs)e).Node.Tag;
			lblGroupName.Text = nodSelect.GroupName;
			// 現在のサブマネージャーを選択する（未設定は「なし」）
			int nIndex = lsbSubManager.Items.IndexOf(nodSelect.SubManager);
			lsbSubManager.SelectedIndex = (nIndex > 0) ? nIndex : 0;
			btnSet.Enabled = true;
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			if (nodSelect.ReportID == null || lsbSubManager.SelectedIndex < 0)
				return;
			if (CAccessReg.CReadRegADLock() != 0L)
			{
				MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			// 選択グループと下位グループのサブマネージャーを設定する（「なし」は空文字）
			OdbcCommand cmd = new OdbcCommand("UPDATE T_Group SET SubManager = ? WHERE ReportID LIKE ?", CAccessDB.connection);
			cmd.Parameters.Add("@SubManager", OdbcType.VarChar).Value = (lsbSubManager.SelectedIndex == 0) ? "" : lsbSubManager.SelectedItem.ToString();
			cmd.Parameters.Add("@ReportID", OdbcType.VarChar).Value = nodSelect.ReportID + "%";
			try
			{
				cmd.ExecuteNonQuery();
				// アイコンとツールチップ（Tag の SubManager）を更新する
				cmd = new OdbcCommand();
				cmd.Connection = CAccessDB.connection;
				cGroupTree.UpdateNodeIcon(ref cmd, nodSelect.ID, true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
