/*
 * Lets the user pick the extraction scope of a report in one wizard step, showing either a group
 * tree or a list box depending on ReportRule.untObjectType. On load, InitPlace chooses the control
 * and fills it from the database through CAccessDB, and selection events turn the Next button on.
 * btnNext_Click copies the selection into the shared ReportRule.strBelongObject and strDatas
 * lists, pushes this form onto FrmWzdReportSel.WzdStack and opens either FrmWzdDataSel or
 * FrmReportNameIn as the next modal step. Back pops the previous form and sets bCloseSrcCheck so
 * the Closed handler does not close the whole wizard, while FrmWzdReportSel.frmPosition carries
 * the window position between steps.
 */
using System;
using System.Data.Odbc;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Form	FrmWzdDataExtentSel
	/// </summary>
	public class FrmWzdDataExtentSel : System.Windows.Forms.Form
	{
		internal System.Windows.Forms.PictureBox ptbImg;
		internal System.Windows.Forms.Label lblTitle;
		internal System.Windows.Forms.Button btnCancel;
		internal System.Windows.Forms.Button btnNext;
		internal System.Windows.Forms.Button btnReturn;
		internal System.Windows.Forms.GroupBox grbBox;
		private CGroupTree	tvwPlace;
		private System.Windows.Forms.ListBox lsbPlace;
		/// <summary>
		/// Set from the Tag of the last selected tree node and read by Next for object types 1 and
		/// 4; Next stays disabled until a node is selected, so the default value is not used there.
		/// </summary>
		private STRUCT_GROUP_TREE curTreeNodeInfo = new STRUCT_GROUP_TREE();	//ツリーの現在のノード情報
		/// <summary>
		/// Only Back sets this; when it is still false on close, the Closed handler closes every
		/// wizard form.
		/// </summary>
		public bool bCloseSrcCheck = false;
		/// <summary>
		/// Set each time the form becomes visible; the first Move afterwards, or Next, calls
		/// hidePrevFrm, and only Move clears it again.
		/// </summary>
		private bool bMoveCHK = false;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmWzdDataExtentSel()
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdDataExtentSel));
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.tvwPlace = new CGroupTree();
			this.lsbPlace = new System.Windows.Forms.ListBox();
			this.ptbImg = new System.Windows.Forms.PictureBox();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(176, 14);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(264, 16);
			this.lblTitle.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.SystemColors.Control;
			this.btnNext.Location = new System.Drawing.Point(288, 270);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 24);
			this.btnNext.TabIndex = 5;
			this.btnNext.Text = "次へ（&N）>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnReturn.Location = new System.Drawing.Point(200, 270);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(80, 24);
			this.btnReturn.TabIndex = 4;
			this.btnReturn.Text = "<戻る（&B）";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// grbBox
			// 
			this.grbBox.Controls.Add(this.tvwPlace);
			this.grbBox.Controls.Add(this.lsbPlace);
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 200);
			this.grbBox.TabIndex = 2;
			this.grbBox.TabStop = false;
			// 
			// tvwPlace
			// 
			this.tvwPlace.Location = new System.Drawing.Point(16, 16);
			this.tvwPlace.Name = "tvwPlace";
			this.tvwPlace.Size = new System.Drawing.Size(256, 176);
			this.tvwPlace.TabIndex = 8;
			this.tvwPlace.AfterSelectEventHandler += new System.EventHandler(this.tvwPlace_AfterSelectEventHandler);
			// 
			// lsbPlace
			// 
			this.lsbPlace.ItemHeight = 12;
			this.lsbPlace.Location = new System.Drawing.Point(16, 16);
			this.lsbPlace.Name = "lsbPlace";
			this.lsbPlace.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lsbPlace.Size = new System.Drawing.Size(256, 172);
			this.lsbPlace.TabIndex = 40;
			this.lsbPlace.SelectedIndexChanged += new System.EventHandler(this.lsbPlace_SelectedIndexChanged);
			// 
			// ptbImg
			// 
			this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
			this.ptbImg.Location = new System.Drawing.Point(0, 0);
			this.ptbImg.Name = "ptbImg";
			this.ptbImg.Size = new System.Drawing.Size(168, 304);
			this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ptbImg.TabIndex = 38;
			this.ptbImg.TabStop = false;
			// 
			// FrmWzdDataExtentSel
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.Add(this.grbBox);
			this.Controls.Add(this.ptbImg);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnReturn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdDataExtentSel";
			this.ShowInTaskbar = false;
			this.Text = "レポート作成ウィザード";
			this.Load += new System.EventHandler(this.FrmWzdDataExtentSel_Load);
			this.Move += new System.EventHandler(this.FrmWzdDataExtentSel_Move);
			this.Closed += new System.EventHandler(this.FrmWzdDataExtentSel_Closed);
			this.VisibleChanged += new System.EventHandler(this.FrmWzdDataExtentSel_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// ﾎﾞﾀﾝをｸﾘｯｸしたとき
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			string strNodeID;
			bool bHasSonNode=false;

			//フォームの位置を格納
			FrmWzdReportSel.frmPosition = this.Location;
			//前回のスウィッチを削除
			ReportRule.strBelongObject.Clear();
			//move時に前の反映を消す
			if (this.bMoveCHK == true)
			{
				// Next calls hidePrevFrm here without clearing bMoveCHK, unlike the Move handler.
				FrmWzdReportSel.hidePrevFrm();
			}
			// Per the case comments, 1 is root, 2 is submanager, 3 is print data and 4 is group;
			// any other value adds nothing and opens no next step.
			switch(ReportRule.untObjectType)
			{
				case 1://ﾙｰﾄ
					//strBelongObjectにﾃﾞﾌｫﾙﾄｸﾞﾙｰﾌﾟIDが格納される
					strNodeID = this.curTreeNodeInfo.ID.ToString(); 
					//特殊ﾊﾟﾀｰﾝの場合は固定する
					//ﾗﾍﾞﾙ検索で手入力でﾃﾞｰﾀを入れる場合にﾜﾆ印が出ている場合は下の条件に追加する
					if((ReportRule.untRuleType == 6) || (ReportRule.untRuleType == 7))
					{ 
						// Rule types 6 and 7 skip the child-group lookup and go straight to
						// report-name entry, storing the node ID in both strBelongObject and
						// strDatas.
						ReportRule.strBelongObject.Add(strNodeID); //DefaultｸﾞﾙｰﾌﾟのID登録
						//固定ﾌｫﾙﾀﾞ名格納
						ReportRule.strDatas.Add(strNodeID);
						//ﾚﾎﾟｰﾄ名入力ｳｨﾝﾄﾞｳ表示
						FrmWzdReportSel.WzdStack.Push(this);
						// This form is pushed before the next dialog opens so that dialog can pop
						// back to it, and it is hidden because the name dialog is shown modally on
						// the Owner.
						FrmReportNameIn reportName = new FrmReportNameIn(false,false);
						Owner.TopMost = true; 
						this.Visible=false;
						reportName.ShowDialog(this.Owner);
					}
					else
					{ 
						//ﾃﾞｰﾀ抽出範囲ｲ-ﾘﾝｸﾞ選択ｳｨﾝﾄﾞｳ表示
						if(this.HasSonNode(strNodeID,ref bHasSonNode))
						{
							// HasSonNode returns false only when the query fails; in that case
							// nothing is added and no next step opens. Otherwise bHasSonNode
							// chooses the route: with children the flow goes to FrmWzdDataSel, and
							// without them it goes straight to name entry with the node ID as
							// fixed data.
							ReportRule.strBelongObject.Add(strNodeID); //DefaultｸﾞﾙｰﾌﾟのID登録
							if(bHasSonNode==true)
							{
								FrmWzdReportSel.WzdStack.Push(this);
								FrmWzdDataSel wzdDataSel = new FrmWzdDataSel();
								wzdDataSel.ShowDialog(this.Owner);
							}
							else
							{
								//固定ﾌｫﾙﾀﾞ名格納
								ReportRule.strDatas.Add(strNodeID);
								//ﾚﾎﾟｰﾄ名入力ｳｨﾝﾄﾞｳ表示
								FrmWzdReportSel.WzdStack.Push(this);
								FrmReportNameIn reportName = new FrmReportNameIn(false,false);
								Owner.TopMost = true; 
								this.Visible=false;
								reportName.ShowDialog(this.Owner);
							}
						}
					}
					break;
				case 3://印刷ﾃﾞｰﾀ
					//strBelongObjectﾘｽﾄに抽出範囲(prt)情報格納
					for(int i=0;i<this.lsbPlace.SelectedItems.Count;i++)
					{
						// Each selected entry is the "driver(port)" string built in InitListBox.
						ReportRule.strBelongObject.Add(this.lsbPlace.SelectedItems[i]);
					}
					FrmWzdReportSel.WzdStack.Push(this);
					FrmWzdDataSel prtWzdDataSel = new FrmWzdDataSel();
					prtWzdDataSel.ShowDialog(this.Owner);
					break;
				case 2://ｻﾌﾞﾏﾈｰｼﾞｬ
					// For a submanager the fixed marker "SubManager" goes into strBelongObject,
					// and the selected names go into strDatas.
					ReportRule.strBelongObject.Add("SubManager");
					//prtに関係なく抽出ﾃﾞｰﾀが格納されている
					for(int j=0;j<this.lsbPlace.SelectedItems.Count;j++)
					{
						//固定ﾌｫﾙﾀﾞ名格納
						ReportRule.strDatas.Add(this.lsbPlace.SelectedItems[j]);
					}
					//ﾚﾎﾟｰﾄ名入力ｳｨﾝﾄﾞｳ表示
					FrmWzdReportSel.WzdStack.Push(this);
					FrmReportNameIn subReportName = new FrmReportNameIn(false,false);
					Owner.TopMost = true; 
					this.Visible=false;
					subReportName.ShowDialog(this.Owner);
					break;
				case 4://ｸﾞﾙｰﾌﾟ
					//strBelongObjectにｸﾞﾙｰﾌﾟIDが格納される
					strNodeID = this.curTreeNodeInfo.ID.ToString(); 
					//ﾃﾞｰﾀ抽出範囲ｲ-ﾘﾝｸﾞ選択ｳｨﾝﾄﾞｳ表示
					ReportRule.strBelongObject.Add(strNodeID);
					FrmWzdReportSel.WzdStack.Push(this);
					FrmWzdDataSel pFrmWzdDataSel = new FrmWzdDataSel();
					pFrmWzdDataSel.ShowDialog(this.Owner);
					break;
			}
		} 
		/// <summary>
		/// 子ｸﾞﾙｰﾌﾟ存在ﾁｪｯｸ
		/// </summary>
		private bool HasSonNode( string strID,ref bool bHasson)
		{

			// 子先のｸﾞﾙｰﾌﾟが存在するかどうかﾁｪｯｸ
			string strSQL;
			// Selects groups whose Parent equals strID, with null treated as an empty string and
			// single quotes doubled, so an ID of a'b becomes 'a''b' in the SQL.
			strSQL = "SELECT id FROM T_Group WHERE Parent = '" + (strID ?? "").Replace("'", "''") + "'";

			OdbcDataReader objReader = null;
			try
			{
				objReader = CAccessDB.QueryTable(strSQL);
				// bHasson becomes true when at least one child row exists.
				bHasson = objReader.HasRows;
			}	
			catch(Exception ex)
			{
				string strMessage = ex.Message;
				string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + strMessage;
				System.Windows.Forms.MessageBox.Show
					(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK,MessageBoxIcon.Error);
				// On failure the message is shown, bHasson keeps its incoming value, and false
				// tells Next not to continue.
				return false;
			}
			finally
			{
				if (objReader != null)
				{
					// The reader is closed on both the success and the failure path.
					objReader.Close();
				}
			}
			return true;
		}
		/// <summary>
		/// ｷｬﾝｾﾙﾎﾞﾀﾝをｸﾘｯｸしたとき
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// bCloseSrcCheck stays false here, so the Closed handler closes all wizard forms.
			this.Close();
		}
		/// <summary>
		/// ﾌｫｰﾑをﾛｰﾄﾞしたとき
		/// </summary>
		private void FrmWzdDataExtentSel_Load(object sender, System.EventArgs e)
		{
			//初期状態では進むﾎﾞﾀﾝはenabled=false
			btnNext.Enabled = false;

			//抽出範囲覧の初期化
			this.InitPlace();
		}
		/// <summary>
		/// 戻るﾎﾞﾀﾝをｸﾘｯｸしたとき
		/// </summary>
		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			//フォームの位置を格納
			FrmWzdReportSel.frmPosition = this.Location;
			//前回のスウィッチを削除
			ReportRule.strBelongObject.Clear();
			// This must be set before Close so the Closed handler skips closeAllForm.
			this.bCloseSrcCheck = true;
			// Pops the form that the previous step pushed before opening this one; the cast throws
			// if the top of the stack is not a Form.
			Form prevWindow=(Form)FrmWzdReportSel.WzdStack.Pop();
			this.Close();
			// The previous form is shown only after this one has closed.
			prevWindow.Visible=true;
		}
 /// <summary>
 /// ﾌｫｰﾑが閉じたとき
 /// </summary>
		private void FrmWzdDataExtentSel_Closed(object sender, System.EventArgs e)
		{
			if(!this.bCloseSrcCheck)
			{
				// The Owner is made TopMost only while closeAllForm runs and is reset afterwards.
				this.Owner.TopMost = true; 
				FrmWzdReportSel.closeAllForm();
				this.Owner.TopMost = false; 
			}
		}
		/// <summary>
		/// ﾂﾘ-の中身に変更があったとき
		/// </summary>
		private void tvwPlace_AfterSelectEventHandler(object sender, System.EventArgs e)
		{
			// The casts assume CGroupTree passes TreeViewEventArgs and that every node's Tag is a
			// STRUCT_GROUP_TREE; otherwise an InvalidCastException is thrown.
			TreeViewEventArgs	teArg	=	(TreeViewEventArgs)e;
			TreeNode 			tn	= teArg.Node;
			this.curTreeNodeInfo	= (STRUCT_GROUP_TREE)tn.Tag;
			
			//次ﾍﾎﾞﾀﾝを有効にする
			this.btnNext.Enabled = true;
		}
		/// <summary>
		/// 抽出範囲覧の初期化
		/// </summary>
		private void InitPlace()
		{
			// Types 1 and 4 use the tree, while 2 and 3 use the list box; for any other type
			// neither control is set up and Next stays disabled.
			switch(ReportRule.untObjectType)
			{
				case 1:
				case 4:
					this.ShowTree();	
					this.InitGroupTree();			
					break;
				case 3:
					this.ShowListBox(ReportRule.untObjectType);
					this.InitListBox();
					if(this.lsbPlace.Items.Count > 0)
					{
						// Preselecting the first printer fires SelectedIndexChanged and so enables
						// Next; the submanager list starts with nothing selected.
						this.lsbPlace.SelectedIndex = 0;
					}
					break;
				case 2:
					this.ShowListBox(ReportRule.untObjectType);
					this.InitListBox();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// ﾘｽﾄﾎﾞｯｸｽの中身の初期化
		/// </summary>
		private void ShowListBox(int intCheck)
		{
			// The title is set only for types 3 and 2.
			if(intCheck == 3)
			{
				this.lblTitle.Text = Common.GetResourceString("IDS_RPTWZD_WZD_PRINT"); 
			}
			else if(intCheck == 2)
			{
				this.lblTitle.Text = Common.GetResourceString("IDS_RPTWZD_SUBMNG"); 
			}
			//抽出対象覧を表示状態に
			this.lsbPlace.Show();
			//choptestでは複数可能
			if((ReportRule.untRuleType != 6)&& (ReportRule.untRuleType != 7))
			{
				// Rule types 6 and 7 allow a single selection; every other rule type allows
				// extended multi-select.
				this.lsbPlace.SelectionMode = SelectionMode.MultiExtended;
			}
			else
			{
				//prter마다 2번씩 file이 생성되는 문제 방지.
				this.lsbPlace.SelectionMode = SelectionMode.One;
			}
			//ﾂﾘ-の中身は非表示状態に
			this.tvwPlace.Hide();
		}
		/// <summary>
		/// ﾂﾘ-の中身の初期化
		/// </summary>
		private void ShowTree()
		{
			// 抽出対象を表示状態に
			this.lblTitle.Text = Common.GetResourceString("IDS_RPTWZD_GROUP");
			// ﾂﾘ-の中身は非表示状態に
			this.tvwPlace.Show();
			// ﾘｽﾄﾎﾞｯｸｽの中身は非表示状態に
			this.lsbPlace.Hide();	
		}
		/// <summary>
		/// ﾘｽﾄﾎﾞｯｸｽの中身の初期化
		/// </summary>
		private bool InitListBox()
		{
			string strSQL ="";
			// Only types 3 and 2 reach this method, so strSQL is never left empty here.
			switch ((int)ReportRule.untObjectType)
			{
				case 3:
					// ﾌﾟﾘﾝﾀの一覧を取得するSQLｽﾃｰﾄﾒﾝﾄ
					strSQL = "SELECT DISTINCT PrinterDriver,PrinterPort FROM T_PrintedData";
					break;
				case 2:
					// 部器の一覧を取得するSQLｽﾃｰﾄﾒﾝﾄ
					strSQL = "SELECT Name FROM T_SubManager";
					break;
				default:
					break;
			}

			OdbcDataReader objReader = null;
			try
			{
				objReader = CAccessDB.QueryTable(strSQL);
				while (objReader.Read())
				{
					string strPlace = "";
					if (ReportRule.untObjectType == 3)
					{
						// A driver X on port P becomes the entry X(P); a NULL column makes
						// GetString throw, and the catch below handles it.
						strPlace = objReader.GetString(0);
						strPlace = strPlace + "(";
						strPlace = strPlace + objReader.GetString(1);
						strPlace = strPlace + ")";
					}
					else if (ReportRule.untObjectType == 2)
					{
						strPlace = objReader.GetString(0);
					}

					// 取得したﾌﾟﾘﾝﾀ名を抽出対象覧に追加する
					this.lsbPlace.Items.Add(strPlace);
				}	
			}	
			catch(Exception ex)
			{
				string strMessage = ex.Message;
				string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + strMessage;
				System.Windows.Forms.MessageBox.Show
					(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK,MessageBoxIcon.Error);
				// The list is disabled, but any entries added before the failure stay in it.
				this.lsbPlace.Enabled = false;
				return false;
			}	
			finally
			{
				if (objReader != null)
				{
					objReader.Close();
				}
			}
			return true;
		}
		/// <summary>
		/// ﾂﾘ-の中身の初期化
		/// </summary>
		private void InitGroupTree()
		{
			OdbcCommand cmd = new OdbcCommand();
			try
			{
				cmd.Connection = CAccessDB.connection;
				// These flags must be set before FillTreeView reads them.
				this.tvwPlace.bIncludeDefaultGroup = true;		//Default Group表示する
				this.tvwPlace.bIncludeDeletedGroup = true;		//Deletedﾌｫﾙﾀﾞ表示する
				this.tvwPlace.bSubManagerToolTip = false;		//ToolTipを表示しない
				this.tvwPlace.FillTreeView(ref cmd);
			}
			catch(Exception ex)
			{
				string strMessage = ex.Message;
				string strMsg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + strMessage;
				System.Windows.Forms.MessageBox.Show
					(strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK,MessageBoxIcon.Error);
				// With the tree disabled no node can be selected, so Next stays disabled.
				this.tvwPlace.Enabled = false;
				return;
			}
			finally
			{
				// Only the command is disposed; the shared CAccessDB.connection is left as it is.
				cmd.Dispose();
			}
		}

		private void FrmWzdDataExtentSel_VisibleChanged(object sender, System.EventArgs e)
		{
			//表示される場合
			if (this.Visible == true)
			{
				// Each time the form is shown, including a return via Back from a later step, it
				// moves to the shared wizard position and arms bMoveCHK.
				this.Location = FrmWzdReportSel.frmPosition;
				this.bMoveCHK = true;
			}
		}
		/// <summary>
		/// ﾘｽﾄﾎﾞｯｸｽ-選択ｲﾍﾞﾝﾄ
		/// </summary>
		private void lsbPlace_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//何も選んでいないと次ﾍﾞﾀﾝをdisableにする
			if(this.lsbPlace.SelectedItems.Count == 0)
				this.btnNext.Enabled = false;
			else
				this.btnNext.Enabled = true;
		}

		private void FrmWzdDataExtentSel_Move(object sender, System.EventArgs e)
		{
			if (this.bMoveCHK == true)
			{
				// Runs only on the first move after the form becomes visible.
				FrmWzdReportSel.hidePrevFrm();
				this.bMoveCHK = false;
			}
		}

	}//class
}//namespace
