/*
 * Shows a hierarchy of groups read from the T_Group table in a WinForms tree view, and lets the
 * host find, select and refresh groups by id. FillTreeView queries the rows sorted by ReportID and
 * rebuilds the nodes in that order, using ReportID length to work out nesting. It stores each row
 * as a STRUCT_GROUP_TREE in the node's Tag and picks the node's icon from it. The lookup,
 * icon-refresh and tooltip code all cast that Tag, so FillTreeView has to run before them. Mouse
 * handlers pass selection and right clicks to the host through two public events, and a timer
 * delays the sub-manager tooltip while the pointer moves.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.Odbc;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
    /// <summary>
    /// CTreeView 的摘要描述。
    /// </summary>
    public class CGroupTree : System.Windows.Forms.UserControl
    {
        #region Icon Index

        /// <summary>
        /// Indexes into the imgOfNode strip. Index 0 is used directly for a group whose
        /// GroupID_Limit equals its own ID. The colour variants mark groups that have a
        /// sub-manager, and the black-and-white variants mark groups that have none.
        /// </summary>
        private const int ICON_COMPOSE_GROUP_FROM_AD_COLOR = 3;
        private const int ICON_COMPOSE_GROUP_FROM_AD_BLACKWHITE = 4;
        private const int ICON_COMPOSE_GROUP_BY_USER_COLOR = 5;
        private const int ICON_COMPOSE_GROUP_BY_USER_BLACKWHITE = 6;
        #endregion

        private System.Windows.Forms.ImageList imgOfNode;
        public System.Windows.Forms.TreeView tvwGroup;
        private System.Windows.Forms.ToolTip toolTipOfNode;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerToolTip;


        #region 事件 AfterSelect + RightMouseDown
        /// <summary>
        /// Raised when the tree's selection changes, and again when the left button is pressed on
        /// the node that is already selected. This lets the host react to a click that does not
        /// change the selection.
        /// </summary>
        public event System.EventHandler AfterSelectEventHandler;
        public event System.EventHandler AfterRightMouseDownEventHandler;
        #endregion

        #region treeview 設定
        /// <summary>
        /// These switches are read when FillTreeView builds its query and by the mouse and
        /// selection handlers. Changing them affects only later calls, not the tree already shown.
        /// </summary>
        public bool bIncludeDeletedGroup = false;
        public bool bIncludeDefaultGroup = false;
        public bool bSubManagerToolTip = false;     // 若有子管理員則顯示
        public bool bAutoCollapse = false;          // AutoCollapse
        #endregion

        /// <summary>
        /// Holds the node last reported by AfterSelect. MouseDown compares against it to detect a
        /// click on the already selected node.
        /// </summary>
        private System.Windows.Forms.TreeNode prevSelectedNode = null;  // 前一個 node
        /// <summary>
        /// Text waiting to be shown as the tooltip. The mouse handlers set it, and the timer tick
        /// applies it.
        /// </summary>
        private string strToolTip = String.Empty;
        public CGroupTree()
        {
            InitializeComponent();
        }

        #region 建構元
        /// <summary>
        /// The flags are stored before InitializeComponent runs. Nothing in InitializeComponent
        /// reads them; they matter only to later fills and mouse events.
        /// </summary>
        public CGroupTree(bool _IncludeDeletedGroup, bool _IncludeDefaultGroup, bool _SubManagerToolTip, bool _AutoCollapse)
        {
            bIncludeDeletedGroup = _IncludeDeletedGroup;
            bIncludeDefaultGroup = _IncludeDefaultGroup;
            bSubManagerToolTip = _SubManagerToolTip;
            bAutoCollapse = _AutoCollapse;
            InitializeComponent();
        }
        #endregion

        #region Destructor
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
		#endregion

        #region 元件設計工具產生的程式碼
        /// <summary>
        /// Creates the tree view, image list, tooltip and 300 ms timer, and wires the mouse,
        /// selection, timer and resize handlers. The node images come from the
        /// "imgOfNode.ImageStream" resource, so the icon constants depend on that strip's order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources =
                new System.Resources.ResourceManager(typeof(CGroupTree));
            this.tvwGroup     = new System.Windows.Forms.TreeView();
            this.imgOfNode    = new System.Windows.Forms.ImageList(this.components);
            this.toolTipOfNode = new System.Windows.Forms.ToolTip(this.components);
            this.timerToolTip  = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tvwGroup
            // 
            this.tvwGroup.HideSelection = false;
            this.tvwGroup.ImageIndex    = -1;
            this.tvwGroup.Location      = new System.Drawing.Point(8, 8);
            this.tvwGroup.Name          = "tvwGroup";
            this.tvwGroup.SelectedImageIndex = -1;
            this.tvwGroup.Size          = new System.Drawing.Size(112, 120);
            this.tvwGroup.TabIndex      = 0;
            this.tvwGroup.MouseDown     += new System.Windows.Forms.MouseEventHandler(tvwGroup_MouseDown);
            this.tvwGroup.AfterSelect   += new TreeViewEventHandler(tvwGroup_AfterSelect);
            this.tvwGroup.MouseMove     += new System.Windows.Forms.MouseEventHandler(tvwGroup_MouseMove);
            // 
            // imgOfNode
            // 
            this.imgOfNode.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imgOfNode.ImageSize  = new System.Drawing.Size(16, 16);
            this.imgOfNode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgOfNode.ImageStream")));
            this.imgOfNode.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // timerToolTip
            // 
            this.timerToolTip.Interval = 300;
            this.timerToolTip.Tick += new System.EventHandler(timerToolTip_Tick);
            // 
            // CGroupTree
            // 
            this.Controls.Add(this.tvwGroup);
            this.Name = "CGroupTree";
            this.Size = new System.Drawing.Size(160, 168);
            this.Resize += new System.EventHandler(CGroupTree_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        #region 依據 Database 內的資料初始化 treeview
        /// <summary>
        /// Clears and rebuilds the whole tree in two passes. First it reads every row into a list
        /// and closes the reader, then it creates the nodes. BeginUpdate and EndUpdate bracket the
        /// work so the control repaints once.
        /// </summary>
        public void FillTreeView(ref OdbcCommand odbcCommmand)
        {
            this.tvwGroup.BeginUpdate();
            
            System.String strOdbcDataReader = "SELECT T_Group.ID, T_Group.Parent, T_Group.ReportID, T_Group.GroupName, T_Group.SubManager, T_Group.AD, T_Group.GroupID_Limit ";
            strOdbcDataReader += "FROM T_Group ";
            // "1=1" lets each optional filter begin with AND, whichever filters are added.
            strOdbcDataReader += "WHERE 1=1 ";
            if(!bIncludeDeletedGroup)
                strOdbcDataReader += "AND T_Group.Flag_Del <> 1 ";
            if(!bIncludeDefaultGroup)
                strOdbcDataReader += "AND T_Group.Type <> 1 ";
            // Sorting by ReportID puts a parent's ID before the longer IDs that extend it, and
            // FindParentNode relies on that to place each row under the right node. Rows with a
            // higher Type sort ahead of the rest.
            strOdbcDataReader += "ORDER BY T_Group.Type DESC, T_Group.ReportID ";

            odbcCommmand.CommandText = strOdbcDataReader;

            OdbcDataReader odbcDataReader = null;
            STRUCT_GROUP_TREE pData;
            ArrayList arListItem = new ArrayList();

            try
            {
                odbcDataReader = odbcCommmand.ExecuteReader();
                while(odbcDataReader.Read())
                {
                    // The struct is reused for every row, so its fields are reset here. A NULL
                    // column then leaves zero or an empty string instead of the previous row's
                    // value.
                    pData.ID = 0;
                    pData.Parent = 0;
                    pData.GroupID_Limit = 0;
                    pData.ReportID = "";
                    pData.GroupName = "";
                    pData.SubManager = "";
                    pData.AD = "";

                    if(!odbcDataReader.IsDBNull(0)) pData.ID = odbcDataReader.GetInt32(0);
                    if(!odbcDataReader.IsDBNull(1)) pData.Parent = odbcDataReader.GetInt32(1);
                    if(!odbcDataReader.IsDBNull(2)) pData.ReportID = odbcDataReader.GetString(2);
                    if(!odbcDataReader.IsDBNull(3)) pData.GroupName = odbcDataReader.GetString(3);
                    if(!odbcDataReader.IsDBNull(4)) pData.SubManager = odbcDataReader.GetString(4);
                    if(!odbcDataReader.IsDBNull(5)) pData.AD = odbcDataReader.GetString(5);
                    if(!odbcDataReader.IsDBNull(6)) pData.GroupID_Limit = odbcDataReader.GetInt32(6);
                    
                    // The struct is boxed into the list as a copy, so later edits to pData do not
                    // affect rows already added.
                    arListItem.Add(pData);
                }
                
                odbcDataReader.Close();

            }

            catch(System.Exception ex)
            {
                throw ex;
            }

            this.tvwGroup.ImageList = this.imgOfNode;
            this.tvwGroup.Nodes.Clear();

            int nReportNoLen = 0;
            TreeNode newNode;
            TreeNode prevNode = null;
            String prevReportID = null;

            foreach(STRUCT_GROUP_TREE p in arListItem)
            {
                nReportNoLen = p.ReportID.Length;
                // The first row always becomes a root. A row with Parent 0 is a root too. Any
                // other row is placed by comparing its ReportID with the previous row's, and
                // becomes a root if no parent is found.
                if(prevNode == null)
                    newNode = this.tvwGroup.Nodes.Add(p.GroupName);
                else
                {
                    if (p.Parent == 0)
                        newNode = this.tvwGroup.Nodes.Add(p.GroupName);
                    else
                    {
                        TreeNode parentNode = FindParentNode(p.ReportID, prevReportID, prevNode);
                        newNode = (parentNode != null) ? parentNode.Nodes.Add(p.GroupName) : this.tvwGroup.Nodes.Add(p.GroupName);
                    }
                }
                
                prevNode = newNode;
                prevReportID = p.ReportID;
                newNode.Tag = p;

                // Icon choice. GroupID_Limit equal to ID gives image 0. Otherwise the sub-manager
                // decides colour versus black and white, and AD decides the AD icon versus the
                // user icon. For example, a row with SubManager "x" and AD "" gets
                // ICON_COMPOSE_GROUP_BY_USER_COLOR (5).
                if (p.GroupID_Limit == p.ID)
                {
                    newNode.ImageIndex = 0;         // 系統管理群組
                    newNode.SelectedImageIndex = 0;
                }
                else if (p.SubManager == "")
                {
                    if (p.AD == "")
                    {
                        newNode.ImageIndex = ICON_COMPOSE_GROUP_BY_USER_BLACKWHITE;
                        newNode.SelectedImageIndex = ICON_COMPOSE_GROUP_BY_USER_BLACKWHITE;
                    }
                    else
                    {
                        newNode.ImageIndex = ICON_COMPOSE_GROUP_FROM_AD_BLACKWHITE;
                        newNode.SelectedImageIndex = ICON_COMPOSE_GROUP_FROM_AD_BLACKWHITE;
                    }
                }
                else
                {
                    if (p.AD == "")
                    {
                        newNode.ImageIndex = ICON_COMPOSE_GROUP_BY_USER_COLOR;
                        newNode.SelectedImageIndex = ICON_COMPOSE_GROUP_BY_USER_COLOR;
                    }
                    else
                    {
                        newNode.ImageIndex = ICON_COMPOSE_GROUP_FROM_AD_COLOR;
                        newNode.SelectedImageIndex = ICON_COMPOSE_GROUP_FROM_AD_COLOR;
                    }
                }

            }
            
            this.tvwGroup.EndUpdate();

            // The rows now live in the node Tags, so the temporary list is emptied and shrunk.
            arListItem.Clear();
            arListItem.TrimToSize();

            // 禁止顯示 tooltip 的 balloon
            this.ForbidToolTip();
        }
        #endregion

        #region 更新 node icon
        /// <summary>
        /// 依據nGroupID find 到對應的 node 更新 icon
        /// </summary>
        /// <param name="odbcCommmand"></param>
        /// <param name="nGroupID"></param>
        /// <param name="bChild">updateNode 與其子群組</param>
        public void UpdateNodeIcon(ref OdbcCommand odbcCommmand, int nGroupID, bool bChild)
        {
            // Depth-first search over the whole tree. If the id is not shown, nothing is queried
            // or changed.
            TreeNode node = this.FindNodeByGroupID(nGroupID);
            if (node != null)
                UpdateNodeIcon(ref odbcCommmand, node, bChild);
        }

        /// <summary>
        /// 更新 node 與 child node 的圖示  
        /// </summary>
        /// <param name="odbcCommmand"></param>
        /// <param name="bChild">node 與其 child 皆更新</param>
        /// <param name="node"></param>
        public void UpdateNodeIcon(ref OdbcCommand odbcCommmand, TreeNode node, bool bChild)
        {
            // Unboxing gives a copy of the struct, so the edits below reach the node only through
            // the write-back to Tag. node must not be null; the group-id overload skips a group
            // that is not in the tree.
            STRUCT_GROUP_TREE pData = (STRUCT_GROUP_TREE)node.Tag;

            // Re-reads only this group's row by the ID held in the node's Tag. Columns that come
            // back NULL keep the values already in the Tag.
            String strOdbcDataReader = "SELECT T_Group.ID, T_Group.Parent, T_Group.ReportID, T_Group.GroupName, T_Group.SubManager, T_Group.AD, T_Group.GroupID_Limit ";
            strOdbcDataReader += "FROM T_Group WHERE id=" + pData.ID;

            odbcCommmand.CommandText = strOdbcDataReader;

            OdbcDataReader  odbcDataReader = null;

            try
            {
                odbcDataReader = odbcCommmand.ExecuteReader();
                // If the group no longer exists, the node keeps its old data and icon, and its
                // children are not visited.
                if (!odbcDataReader.Read())
                {
                    odbcDataReader.Close();
                    return;
                }

                if(!odbcDataReader.IsDBNull(0)) pData.ID = odbcDataReader.GetInt32(0);
                if(!odbcDataReader.IsDBNull(1)) pData.Parent = odbcDataReader.GetInt32(1);
                if(!odbcDataReader.IsDBNull(2)) pData.ReportID = odbcDataReader.GetString(2);
                if(!odbcDataReader.IsDBNull(3)) pData.GroupName = odbcDataReader.GetString(3);
                if(!odbcDataReader.IsDBNull(4)) pData.SubManager = odbcDataReader.GetString(4);
                if(!odbcDataReader.IsDBNull(5)) pData.AD = odbcDataReader.GetString(5);
                if(!odbcDataReader.IsDBNull(6)) pData.GroupID_Limit = odbcDataReader.GetInt32(6);
                odbcDataReader.Close();

                node.Tag = pData;

                if (pData.GroupID_Limit == pData.ID)
                {
                    node.ImageIndex = 0;         // 系統管理群組
                    node.SelectedImageIndex = 0;
                }
                else if (pData.SubManager == "")
                {
                    if (pData.AD == "")
                    {
                        node.ImageIndex = ICON_COMPOSE_GROUP_BY_USER_BLACKWHITE;
                        node.SelectedImageIndex = ICON_COMPOSE_GROUP_BY_USER_BLACKWHITE;
                    }
                    else
                    {
                        node.ImageIndex = ICON_COMPOSE_GROUP_FROM_AD_BLACKWHITE;
                        node.SelectedImageIndex = ICON_COMPOSE_GROUP_FROM_AD_BLACKWHITE;
                    }
                }
                else
                {
                    if (pData.AD == "")
                    {
                        node.ImageIndex = ICON_COMPOSE_GROUP_BY_USER_COLOR;
                        node.SelectedImageIndex = ICON_COMPOSE_GROUP_BY_USER_COLOR;
                    }
                    else
                    {
                        node.ImageIndex = ICON_COMPOSE_GROUP_FROM_AD_COLOR;
                        node.SelectedImageIndex = ICON_COMPOSE_GROUP_FROM_AD_COLOR;
                    }
                }

                // Each child issues its own query through the same command. The reader is closed
                // before recursing so the command can be reused. A subtree of n nodes costs n
                // queries.
                if (bChild && node.Nodes.Count > 0)
                {
                    // Update all the child nodes recursively.

                    for (TreeNode cNode = node.FirstNode; cNode != null; cNode = cNode.NextNode)
                    {
                        UpdateNodeIcon(ref odbcCommmand, cNode, true);
                    }
                }
            }
            catch(System.Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region 依 reportna 找出 parent node
        /// <summary>
        /// Finds where a row goes using ReportID lengths, which grow by CGROUPTREECONFIG.WIDTH per
        /// level. If this ID is longer than the previous one, the previous node is returned as the
        /// parent.
        /// </summary>
        private TreeNode FindParentNode(String sThisReportID, String sPrevReportID, TreeNode prevNode)
        {
            TreeNode node = prevNode;

            int nReportIDLen = sThisReportID.Length;
            int nPrevReportIDLen = sPrevReportID.Length;


            // If this ID is not longer, the loop climbs one parent per width until the lengths
            // match. One more step up then gives the parent of that same-depth sibling. For
            // example, an ID one width shorter than the previous one climbs once in the loop and
            // once more after it.
            if (nReportIDLen <= nPrevReportIDLen)
            {
                // 先將上一個 node 往上找, 若找不到parent node
                // 再往 parent node 的 parent node 找
                while (nReportIDLen < nPrevReportIDLen && node != null)
                {
                    nPrevReportIDLen -= CGROUPTREECONFIG.WIDTH;
                    node = node.Parent;
                }
                // Stepping past a root yields null, and the caller then adds the row as a root.
                if (node != null)
                    node = node.Parent;
            }

            return node;
        }
        #endregion


        #region 改變目前 node 的顏色
        /// <summary>
        /// Paints the given node in caption colours and returns the last selected node to window
        /// colours. It returns early for null and for the node already recorded. It reads
        /// prevSelectedNode but does not update it.
        /// </summary>
        private void ChangeNodeColor(TreeNode treeNode)
        {
            if (treeNode == null) return;       // 當 treeview 找不到任何 item 時, treeNode = null

            // 如果是點選前次選擇的 node, 無須改變其顏色
            if (prevSelectedNode == treeNode) return;

            // 將先前選擇的 node 回復原來的顏色
            if (prevSelectedNode != null)
            {
                prevSelectedNode.BackColor = SystemColors.Window;
                prevSelectedNode.ForeColor = SystemColors.WindowText;
            }

            // 改變目前的 node 顏色
            treeNode.BackColor = SystemColors.ActiveCaption;
            treeNode.ForeColor = SystemColors.ActiveCaptionText;

        }
        #endregion

        #region CGroupTree Resize
        /// <summary>
        /// Keeps the tree view filling the whole control whenever the control is resized.
        /// </summary>
        private void CGroupTree_Resize(object sender, System.EventArgs e)
        {
            this.tvwGroup.Top = 0;
            this.tvwGroup.Left = 0;
            this.tvwGroup.Size = this.Size;
        }
        #endregion

        #region  tvwGroup MouseMove
        /// <summary>
        /// Does nothing unless sub-manager tooltips are on. Every move stops and restarts the
        /// timer, so the text is applied only after the pointer stays still for 300 ms.
        /// </summary>
        private void tvwGroup_MouseMove(object sender, MouseEventArgs e)
        {
            if (bSubManagerToolTip)
            {
                TreeNode newNode = tvwGroup.GetNodeAt(e.X, e.Y);
                this.timerToolTip.Enabled = false;
                this.strToolTip = String.Empty;

                if (newNode != null)
                {
                    if (((STRUCT_GROUP_TREE)newNode.Tag).SubManager != null)
                    {
                        this.strToolTip = ((STRUCT_GROUP_TREE)newNode.Tag).SubManager;
                    }
                }
                else
                    toolTipOfNode.SetToolTip(tvwGroup, this.strToolTip);

                this.timerToolTip.Enabled = true;
            }
        }
        #endregion

        #region Expand Node
        /// <summary>
        /// select group
        /// </summary>
        /// <param name="nGroupID"></param>
        public void ExpandNode(int nGroupID)
        {
            TreeNode treeNode = this.FindNodeByGroupID(nGroupID);

            if (treeNode != null)
            {
                if (bAutoCollapse)
                    tvwGroup.CollapseAll();

                tvwGroup.SelectedNode = treeNode;
                treeNode.Expand();
            }
        }
        #endregion

        #region Select Node
        /// <summary>
        /// select group
        /// </summary>
        /// <param name="nGroupID"></param>
        /// <returns>true:find group success, false: group has not exit in TreeView</returns>
        public bool SelectNode(int nGroupID)
        {
            TreeNode treeNode = this.FindNodeByGroupID(nGroupID);

           
            if (treeNode != null)
            {
                if (bAutoCollapse)
                    tvwGroup.CollapseAll();

                // Setting SelectedNode can raise AfterSelect, which passes the event to the host
                // and records prevSelectedNode.
                tvwGroup.SelectedNode = treeNode;

                if (treeNode.Parent != null)
                    treeNode.Parent.Expand();

                return true;
            }
            else
            {
                tvwGroup.SelectedNode = null;
                return false;
            }
        }
        #endregion

        #region Find node by group id
        /// <summary>
        /// 依 group id 在 treeview 中搜尋
        /// </summary>
        /// <param name="nGroupID"></param>
        /// <returns></returns>
        private TreeNode FindNodeByGroupID(int nGroupID)
        {
            TreeNode foundNode = null;

            foreach (TreeNode rootNode in tvwGroup.Nodes)
            {
                foundNode = FindNodeTree(rootNode, nGroupID);
                if (foundNode != null)
                    break;
            }

            return foundNode;
        }

        /// <summary>
        /// Recursive depth-first search. A node is checked before its children, and children are
        /// searched in order, first to last.
        /// </summary>
        private TreeNode FindNodeTree(TreeNode rootNode, int nGroupID)
        {
            TreeNode foundNode = null;

            if (((STRUCT_GROUP_TREE)rootNode.Tag).ID == nGroupID)
            {
                foundNode = rootNode;
            }
            else
            {
                for (TreeNode cNode = rootNode.FirstNode; cNode != null; cNode = cNode.NextNode)
                {
                    foundNode = FindNodeTree(cNode, nGroupID);
                    if (foundNode != null)
                        return foundNode;
                }
            }

            return foundNode;
        }
        #endregion


        #region TreeView AfterSelect
        /// <summary>
        /// The host handler runs before prevSelectedNode is updated, so during the handler it still
        /// holds the previously selected node.
        /// </summary>
        private void tvwGroup_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.AfterSelectEventHandler != null)
                AfterSelectEventHandler(sender, e);

            prevSelectedNode = e.Node;
        }
        #endregion

        #region TreeView mouse down
        /// <summary>
        /// Shows the sub-manager tooltip at once on a left click. It then raises the host events
        /// for the node under the pointer, or for the current selection when the click lands on
        /// empty space.
        /// </summary>
        private void tvwGroup_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode treeNode = tvwGroup.GetNodeAt(e.X, e.Y);

            // 人員編制按滑鼠左鍵才可顯示子管理員tooltip, 按右鍵不用顯示子管理員tooltip
            if (bSubManagerToolTip && treeNode != null && e.Button == MouseButtons.Left)
            {
                this.strToolTip = String.Empty;

                if (((STRUCT_GROUP_TREE)treeNode.Tag).SubManager != null)
                {
                    this.strToolTip = ((STRUCT_GROUP_TREE)treeNode.Tag).SubManager;
                }
                toolTipOfNode.SetToolTip(tvwGroup, this.strToolTip);
            }

            if (AfterRightMouseDownEventHandler != null || AfterSelectEventHandler != null)
            {
                // With no node under the pointer and nothing selected, no event is raised.
                if (treeNode == null)
                {
                    if (tvwGroup.SelectedNode == null)
                        return;
                    else
                        treeNode = tvwGroup.SelectedNode;
                }

                TreeViewEventArgs eventArgs = new TreeViewEventArgs(treeNode);

                // Right Mouse down 事件
                if (AfterRightMouseDownEventHandler != null && e.Button == MouseButtons.Right)
                    AfterRightMouseDownEventHandler(sender, eventArgs);


                // 連續點兩下，表示直接進入查看

                // 原本是用 AfterSelect 事件的, 但是當選到一個還沒有權限的群組時, 會無法通知 GroupTab 及
                // Item 沒有真的移動過去, 所以改用此方式 2008/4/9
                // 例如: 若之前選單在「一般」群組 -> 使用者到「人員編制」中選「系統管理」群組
                // treeview item selecte 是在「系統管理」群組, GroupTab 則切換到「系統管理」,
                // 而畫面上仍舊是「一般」群組中的 CheckItem

                if (AfterSelectEventHandler != null && 
                    e.Button == MouseButtons.Left && prevSelectedNode == treeNode )
                    AfterSelectEventHandler(sender, eventArgs);
            }
        }
        #endregion

        #region Timer on ToolTip use Timer
        /// <summary>
        /// Applies the pending tooltip text once, then stops, so each pause in mouse movement sets
        /// the tooltip a single time.
        /// </summary>
        private void timerToolTip_Tick(object sender, System.EventArgs e)
        {
            toolTipOfNode.SetToolTip(tvwGroup, this.strToolTip);
            this.timerToolTip.Enabled = false;
        }
        #endregion

        #region 禁止顯示 tooltip balloon
        /// <summary>
        /// Adds TVS_NOTOOLTIPS to the native tree view's window style, which turns off its built-in
        /// tooltip for labels that do not fit. Reading Handle creates the native window if it does
        /// not exist yet.
        /// </summary>
        private void ForbidToolTip()
        {
            int hWnd = this.tvwGroup.Handle.ToInt32();     

            int dwNewLong = WinAPI.GetWindowLong(hWnd, WinAPI.GWL_STYLE);

            dwNewLong |= WinAPI.TVS_NOTOOLTIPS;

            WinAPI.SetWindowLong(hWnd, WinAPI.GWL_STYLE, dwNewLong);
        }
        #endregion

    }
}
