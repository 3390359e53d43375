/*
 * Three panes: the managed group tree (cGroupTree), a sub-manager picker, and the tree of domain
 * groups from T_DM_Group. Selecting a managed group stores its STRUCT_GROUP_TREE in nodSelect and
 * enables the buttons. The add buttons copy the selected domain branch to the top level or under
 * nodSelect, and Remove deletes nodSelect's branch. Both run through UpdateInTransaction, which
 * then rebuilds the managed tree and so clears the selection. Set writes the chosen sub-manager to
 * every group whose ReportID starts with the selected one. Each change is refused while
 * CAccessReg.CReadRegADLock returns non-zero.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// サブマネージャー管理設定。ドメインから取得したグループ（T_DM_Group）を下位グループとアカウントごと
	/// 管理グループ（T_Group）に取り込み、管理から外す。ツリーで選んだグループとその下位グループ
	/// （ReportID の前方一致）を管理するサブマネージャー（T_Group.SubManager）を T_SubManager から選んで設定する。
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
		public System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Splitter splRight;
		private System.Windows.Forms.Panel pnlDomain;
		private System.Windows.Forms.Label lblDomain;
		public System.Windows.Forms.TreeView tvwDomain;
		private System.Windows.Forms.Panel pnlDomainButton;
		public System.Windows.Forms.Button btnAddTop;
		public System.Windows.Forms.Button btnAddChild;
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
			this.btnRemove = new System.Windows.Forms.Button();
			this.splRight = new System.Windows.Forms.Splitter();
			this.pnlDomain = new System.Windows.Forms.Panel();
			this.lblDomain = new System.Windows.Forms.Label();
			this.tvwDomain = new System.Windows.Forms.TreeView();
			this.pnlDomainButton = new System.Windows.Forms.Panel();
			this.btnAddTop = new System.Windows.Forms.Button();
			this.btnAddChild = new System.Windows.Forms.Button();
			this.pnlSet.SuspendLayout();
			this.pnlDomain.SuspendLayout();
			this.pnlDomainButton.SuspendLayout();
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
			this.pnlSet.Controls.Add(this.btnRemove);
			this.pnlSet.Controls.Add(this.btnSet);
			this.pnlSet.Controls.Add(this.lsbSubManager);
			this.pnlSet.Controls.Add(this.lblSubManager);
			this.pnlSet.Controls.Add(this.lblGroupName);
			this.pnlSet.Controls.Add(this.lblGroup);
			this.pnlSet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSet.Location = new System.Drawing.Point(204, 0);
			this.pnlSet.Name = "pnlSet";
			this.pnlSet.Size = new System.Drawing.Size(176, 352);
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
			this.lblGroupName.Location = new System.Drawing.Point(12, 32);
			this.lblGroupName.Name = "lblGroupName";
			this.lblGroupName.Size = new System.Drawing.Size(150, 16);
			this.lblGroupName.TabIndex = 1;
			// 
			// lblSubManager
			// 
			this.lblSubManager.Location = new System.Drawing.Point(12, 56);
			this.lblSubManager.Name = "lblSubManager";
			this.lblSubManager.Size = new System.Drawing.Size(150, 16);
			this.lblSubManager.TabIndex = 2;
			this.lblSubManager.Text = "管理サブマネージャー(&M)：";
			// 
			// lsbSubManager
			// 
			this.lsbSubManager.Location = new System.Drawing.Point(12, 76);
			this.lsbSubManager.Name = "lsbSubManager";
			this.lsbSubManager.Size = new System.Drawing.Size(150, 160);
			this.lsbSubManager.TabIndex = 3;
			// 
			// btnSet
			// 
			this.btnSet.Enabled = false;
			this.btnSet.Location = new System.Drawing.Point(12, 244);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(150, 24);
			this.btnSet.TabIndex = 4;
			this.btnSet.Text = "設定(&S)";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Enabled = false;
			this.btnRemove.Location = new System.Drawing.Point(12, 276);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(150, 24);
			this.btnRemove.TabIndex = 5;
			this.btnRemove.Text = "管理から外す(&R)";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// splRight
			// 
			this.splRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.splRight.Location = new System.Drawing.Point(336, 0);
			this.splRight.Name = "splRight";
			this.splRight.Size = new System.Drawing.Size(4, 352);
			this.splRight.TabIndex = 3;
			this.splRight.TabStop = false;
			// 
			// pnlDomain
			// 
			this.pnlDomain.Controls.Add(this.tvwDomain);
			this.pnlDomain.Controls.Add(this.pnlDomainButton);
			this.pnlDomain.Controls.Add(this.lblDomain);
			this.pnlDomain.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlDomain.Location = new System.Drawing.Point(340, 0);
			this.pnlDomain.Name = "pnlDomain";
			this.pnlDomain.Size = new System.Drawing.Size(180, 352);
			this.pnlDomain.TabIndex = 4;
			// 
			// lblDomain
			// 
			this.lblDomain.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDomain.Name = "lblDomain";
			this.lblDomain.Size = new System.Drawing.Size(180, 20);
			this.lblDomain.TabIndex = 0;
			this.lblDomain.Text = "ドメインのグループ(&D)：";
			// 
			// tvwDomain
			// 
			this.tvwDomain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvwDomain.HideSelection = false;
			this.tvwDomain.Name = "tvwDomain";
			this.tvwDomain.TabIndex = 1;
			// 
			// pnlDomainButton
			// 
			this.pnlDomainButton.Controls.Add(this.btnAddChild);
			this.pnlDomainButton.Controls.Add(this.btnAddTop);
			this.pnlDomainButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlDomainButton.Name = "pnlDomainButton";
			this.pnlDomainButton.Size = new System.Drawing.Size(180, 64);
			this.pnlDomainButton.TabIndex = 2;
			// 
			// btnAddTop
			// 
			this.btnAddTop.Location = new System.Drawing.Point(4, 4);
			this.btnAddTop.Name = "btnAddTop";
			this.btnAddTop.Size = new System.Drawing.Size(172, 24);
			this.btnAddTop.TabIndex = 0;
			this.btnAddTop.Text = "最上位グループに追加(&T)";
			this.btnAddTop.Click += new System.EventHandler(this.btnAddTop_Click);
			// 
			// btnAddChild
			// 
			this.btnAddChild.Enabled = false;
			this.btnAddChild.Location = new System.Drawing.Point(4, 34);
			this.btnAddChild.Name = "btnAddChild";
			this.btnAddChild.Size = new System.Drawing.Size(172, 24);
			this.btnAddChild.TabIndex = 1;
			this.btnAddChild.Text = "選択グループの下に追加(&A)";
			this.btnAddChild.Click += new System.EventHandler(this.btnAddChild_Click);
			// 
			// CtlSubManageBulid
			// 
			this.Controls.Add(this.pnlSet);
			this.Controls.Add(this.splRight);
			this.Controls.Add(this.pnlDomain);
			this.Controls.Add(this.splMid);
			this.Controls.Add(this.cGroupTree);
			this.Name = "CtlSubManageBulid";
			this.Size = new System.Drawing.Size(520, 352);
			this.Load += new System.EventHandler(this.CtlSubManageBulid_Load);
			this.pnlDomainButton.ResumeLayout(false);
			this.pnlDomain.ResumeLayout(false);
			this.pnlSet.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CtlSubManageBulid_Load(object sender, System.EventArgs e)
		{
			// Index 0 is the "none" entry; btnSet_Click maps it to an empty SubManager, and the
			// selection handler falls back to it.
			lsbSubManager.Items.Add(Common.GetResourceString("IDS_PBV3_COMMON_NONE"));
			DataSet ds = CAccessDB.Fill("SELECT Name FROM T_SubManager ORDER BY Name");
			if (ds != null)
			{
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					lsbSubManager.Items.Add(dr["Name"].ToString());
				}
			}

			FillGroupTree();
			FillDomainTree();
		}

		/// <summary>
		/// 管理グループのツリーを作り直す（選択は解除される）
		/// </summary>
		private void FillGroupTree()
		{
			// Reset here so that nodSelect never refers to a node the rebuilt tree no longer has.
			nodSelect = new STRUCT_GROUP_TREE();
			lblGroupName.Text = "";
			btnSet.Enabled = btnRemove.Enabled = btnAddChild.Enabled = false;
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

		/// <summary>
		/// ドメインから取得したグループのツリー（最上位はドメイン名、Tag は T_DM_Group.ID）
		/// </summary>
		private void FillDomainTree()
		{
			tvwDomain.BeginUpdate();
			tvwDomain.Nodes.Clear();
			// Ordered by AD and GroupName, so domains and siblings are added alphabetically.
			DataSet ds = CAccessDB.Fill("SELECT ID, GroupName, Parent, AD FROM T_DM_Group ORDER BY AD, GroupName");
			if (ds != null)
			{
				Hashtable htNode = new Hashtable();
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					// The first pass creates every node, keyed by its int ID; the second pass
					// links them, so a parent row may come after its child.
					TreeNode node = new TreeNode(dr["GroupName"].ToString());
					node.Tag = Convert.ToInt32(dr["ID"]);
					htNode[node.Tag] = node;
				}
				foreach (DataRow dr in ds.Tables[0].Rows)
				{
					// A Parent that is not among the IDs makes the group a top-level one.
					TreeNode parent = (TreeNode)htNode[Convert.ToInt32(dr["Parent"])];
					if (parent == null)
					{
						// 最上位のグループはドメイン名のノードの下（ドメイン名で引く）
						string strAD = dr["AD"].ToString();
						// Domain nodes share htNode with the group nodes but use string keys, so
						// they cannot collide with the int IDs.
						parent = (TreeNode)htNode[strAD];
						if (parent == null) htNode[strAD] = parent = tvwDomain.Nodes.Add(strAD);
					}
					parent.Nodes.Add((TreeNode)htNode[Convert.ToInt32(dr["ID"])]);
				}
			}
			tvwDomain.EndUpdate();
		}

		private void cGroupTree_AfterSelectEventHandler(object sender, System.EventArgs e)
		{
			// The cast expects TreeViewEventArgs whose node Tag holds a STRUCT_GROUP_TREE.
			nodSelect = (STRUCT_GROUP_TREE)((TreeViewEventArgs)e).Node.Tag;
			lblGroupName.Text = nodSelect.GroupName;
			// 現在のサブマネージャーを選択する（未設定は「なし」）
			int nIndex = lsbSubManager.Items.IndexOf(nodSelect.SubManager);
			// A sub-manager that is not in the list (IndexOf gives -1) selects "none" at index 0.
			lsbSubManager.SelectedIndex = (nIndex > 0) ? nIndex : 0;
			btnSet.Enabled = btnRemove.Enabled = btnAddChild.Enabled = true;
		}

		private void btnAddTop_Click(object sender, System.EventArgs e)
		{
			AddDomainGroup(0, "");
		}

		private void btnAddChild_Click(object sender, System.EventArgs e)
		{
			if (nodSelect.ReportID != null)
				AddDomainGroup(nodSelect.ID, nodSelect.ReportID);
		}

		/// <summary>
		/// 選択したドメインのグループを下位グループとアカウントごと nParentID の下（0 は最上位）に取り込む
		/// </summary>
		private void AddDomainGroup(int nParentID, string strParentReportID)
		{
			// Needs a selected domain node with a Tag set; domain-name nodes have no Tag and are
			// ignored.
			TreeNode node = tvwDomain.SelectedNode;
			if (node == null || node.Tag == null)
				return;
			if (IsADLoading())
				return;
			// The domain tree's root node is the domain name, which is passed down as strAD.
			TreeNode root = node;
			while (root.Parent != null) root = root.Parent;

			UpdateInTransaction(delegate
			{
				// 取得処理などで増えた T_Group の ID を読み直す
				CUserInfo.m_MaxGroupID = 0;
				AddGroupTree(node, nParentID, strParentReportID, root.Text);
			});
		}

		private void AddGroupTree(TreeNode node, int nParentID, string strParentReportID, string strAD)
		{
			int nDMGroupID = (int)node.Tag;
			OdbcCommand cmd;
			// 取り込み済みのグループはそのまま（下位グループだけを見る）
			int nGroupID = CUserInfo.FindInGroupRelation(nDMGroupID, strAD);
			// Zero or less means this domain group is not yet imported for this domain; only then
			// are a group and its accounts added.
			if (nGroupID <= 0)
			{
				// 兄弟グループの最大レポートＩＤの次（兄弟がない場合は親のレポートＩＤ + 000001）
				cmd = new OdbcCommand("SELECT MAX(ReportID) FROM T_Group WHERE Type = 2 AND Parent = ?", CAccessDB.connection, CAccessDB.myTransaction);
				// Only Type 2 groups under the same parent count as siblings; for a top-level add
				// the parent is 0.
				cmd.Parameters.Add("@Parent", OdbcType.Int).Value = nParentID;
				object objMax = cmd.ExecuteScalar();
				// The last MAXBIT digits of the largest sibling are incremented: with MAXBIT 6, a
				// largest sibling of 000001000002 gives 000001000003, and no siblings under 000001
				// gives 000001000000, so the new group gets 000001000001.
				string strMax = (objMax == null || objMax is DBNull) ? strParentReportID + "000000" : objMax.ToString().Trim();
				CUserInfo.AddGroup(nParentID, nDMGroupID, strAD, node.Text, strMax.Substring(0, strMax.Length - CGroupConfig.MAXBIT)
					+ (int.Parse(strMax.Substring(strMax.Length - CGroupConfig.MAXBIT)) + 1).ToString().PadLeft(CGroupConfig.MAXBIT, '0'));
				// Looked up again to get the new T_Group ID that the accounts and child groups
				// attach to.
				nGroupID = CUserInfo.FindInGroupRelation(nDMGroupID, strAD);

				cmd = new OdbcCommand("SELECT Account, Domain, Name FROM T_DM_Account WHERE GroupID = ?", CAccessDB.connection, CAccessDB.myTransaction);
				cmd.Parameters.Add("@GroupID", OdbcType.Int).Value = nDMGroupID;
				DataTable dtAccount = new DataTable();
				new OdbcDataAdapter(cmd).Fill(dtAccount);
				foreach (DataRow dr in dtAccount.Rows)
				{
					CUserInfo.AddAccount(nGroupID, dr["Account"].ToString(), dr["Domain"].ToString(), dr["Name"].ToString());
				}
			}
			// 同名グループを戻した場合、取り込み済みの場合はそのレポートＩＤのまま
			cmd = new OdbcCommand("SELECT ReportID FROM T_Group WHERE ID = ?", CAccessDB.connection, CAccessDB.myTransaction);
			cmd.Parameters.Add("@ID", OdbcType.Int).Value = nGroupID;
			// The group's stored ReportID, whether just created or already imported, becomes the
			// prefix for its children.
			string strReportID = cmd.ExecuteScalar().ToString().Trim();

			foreach (TreeNode child in node.Nodes)
			{
				// Children are added under the new or the existing group, so an already imported
				// branch can gain newly found subgroups.
				AddGroupTree(child, nGroupID, strReportID, strAD);
			}
		}

		/// <summary>
		/// 選択グループと下位グループを管理から外す（アカウントと設定も削除、印刷実績のあるグループは削除フラグ）
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if (nodSelect.ReportID == null)
				return;
			if (IsADLoading())
				return;
			if (MessageBox.Show(this, Common.GetResourceString("MES_SUBMNG_GROUP_REMOVE"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
				return;
			string strReportID = nodSelect.ReportID;
			UpdateInTransaction(delegate { CUserInfo.DeleteAllDBFromReportID(strReportID); });
		}

		/// <summary>
		/// ユーザー情報の取得中はそれを知らせて true を返す
		/// </summary>
		private bool IsADLoading()
		{
			// Any non-zero lock value in the registry counts as loading.
			if (CAccessReg.CReadRegADLock() == 0L)
				return false;
			MessageBox.Show(this, Common.GetResourceString("MES_WARN_AD_LODING"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			return true;
		}

		/// <summary>
		/// work を一つのトランザクションで行い（失敗はロールバックして知らせる）、管理グループのツリーを作り直す
		/// </summary>
		private void UpdateInTransaction(MethodInvoker work)
		{
			try
			{
				CAccessDB.BeginTransaction();
				work();
				CAccessDB.Commit();
			}
			catch (Exception ex)
			{
				CAccessDB.Rollback();
				CAccessDB.myTransaction = null;
				MessageBox.Show(this, ex.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"), Common.GetResourceString("ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The tree is rebuilt after a failure too, which also clears nodSelect and disables
			// the buttons.
			FillGroupTree();
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			if (nodSelect.ReportID == null || lsbSubManager.SelectedIndex < 0)
				return;
			if (IsADLoading())
				return;

			// 選択グループと下位グループのサブマネージャーを設定する（「なし」は空文字）
			OdbcCommand cmd = new OdbcCommand("UPDATE T_Group SET SubManager = ? WHERE ReportID LIKE ?", CAccessDB.connection);
			cmd.Parameters.Add("@SubManager", OdbcType.VarChar).Value = (lsbSubManager.SelectedIndex == 0) ? "" : lsbSubManager.SelectedItem.ToString();
			// LIKE with the selected ReportID plus % matches the group and every group below it:
			// 000001% matches 000001 and 000001000002 but not 000002. This update runs on the
			// shared connection without a transaction.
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
