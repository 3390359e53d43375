/*
 * Lists candidate data items for a report wizard step and records the user's choice into
 * ReportRule.strDatas. On load it builds a query from ReportRule.untObjectType and strBelongObject
 * and fills the list from the first column of each row. For object type 3 it turns selection off,
 * so every listed item is taken. Next pushes this form onto FrmWzdReportSel.WzdStack and shows
 * FrmReportNameIn modally, while Back pops the previous form and shows it again;
 * FrmWzdReportSel.frmPosition carries the window position between steps.
 */
#define TRACE
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.Odbc;
using System.Data;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	public class FrmWzdDataSel : Form
	{
		internal Button btnCancel;
		internal Button btnNext;
		internal Button btnReturn;
		internal Label lblTitle;
		internal PictureBox ptbImg;
		internal GroupBox grbBox;
		internal Button btnAll;
		internal Button btnRelease;
		internal ListBox lsbData;

		/// <summary>
		/// Back sets this so the Closed handler does not tear down the whole wizard; any other
		/// close leaves it false, and closeAllForm runs.
		/// </summary>
		public bool bCloseSrcCheck = false;
		/// <summary>
		/// True from the time the form is shown until hidePrevFrm has run once, either on the
		/// user's first later move or on Next.
		/// </summary>
		private bool bMoveCHK = false;

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmWzdDataSel()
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

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdDataSel));
			this.lblTitle = new System.Windows.Forms.Label();
			this.ptbImg = new System.Windows.Forms.PictureBox();
			this.grbBox = new System.Windows.Forms.GroupBox();
			this.btnAll = new System.Windows.Forms.Button();
			this.btnRelease = new System.Windows.Forms.Button();
			this.lsbData = new System.Windows.Forms.ListBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnReturn = new System.Windows.Forms.Button();
			this.grbBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblTitle.Location = new System.Drawing.Point(176, 14);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(232, 16);
			this.lblTitle.TabIndex = 1;
			this.lblTitle.Text = "レポート作成データを選択します。";
			// 
			// ptbImg
			// 
			this.ptbImg.Image = ((System.Drawing.Image)(resources.GetObject("ptbImg.Image")));
			this.ptbImg.Location = new System.Drawing.Point(0, 0);
			this.ptbImg.Name = "ptbImg";
			this.ptbImg.Size = new System.Drawing.Size(168, 304);
			this.ptbImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.ptbImg.TabIndex = 23;
			this.ptbImg.TabStop = false;
			// 
			// grbBox
			// 
			this.grbBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnAll,
																				 this.btnRelease,
																				 this.lsbData});
			this.grbBox.Location = new System.Drawing.Point(176, 46);
			this.grbBox.Name = "grbBox";
			this.grbBox.Size = new System.Drawing.Size(288, 202);
			this.grbBox.TabIndex = 2;
			this.grbBox.TabStop = false;
			// 
			// btnAll
			// 
			this.btnAll.Location = new System.Drawing.Point(32, 168);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(96, 24);
			this.btnAll.TabIndex = 4;
			this.btnAll.Text = "すべて選択（&E）";
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnRelease
			// 
			this.btnRelease.Location = new System.Drawing.Point(160, 168);
			this.btnRelease.Name = "btnRelease";
			this.btnRelease.Size = new System.Drawing.Size(96, 24);
			this.btnRelease.TabIndex = 5;
			this.btnRelease.Text = "すべて解除（&R）";
			this.btnRelease.Click += new System.EventHandler(this.btnRelease_Click);
			// 
			// lsbData
			// 
			this.lsbData.ItemHeight = 12;
			this.lsbData.Location = new System.Drawing.Point(16, 16);
			this.lsbData.Name = "lsbData";
			this.lsbData.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lsbData.Size = new System.Drawing.Size(256, 148);
			this.lsbData.TabIndex = 1;
			this.lsbData.SelectedIndexChanged += new System.EventHandler(this.lsbData_SelectedIndexChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(376, 270);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnNext
			// 
			this.btnNext.BackColor = System.Drawing.SystemColors.Control;
			this.btnNext.Enabled = false;
			this.btnNext.Location = new System.Drawing.Point(288, 270);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(80, 24);
			this.btnNext.TabIndex = 7;
			this.btnNext.Text = "次へ（&N）>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnReturn
			// 
			this.btnReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnReturn.Location = new System.Drawing.Point(200, 270);
			this.btnReturn.Name = "btnReturn";
			this.btnReturn.Size = new System.Drawing.Size(80, 24);
			this.btnReturn.TabIndex = 6;
			this.btnReturn.Text = "<戻る（&B）";
			this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
			// 
			// FrmWzdDataSel
			// 
			this.AcceptButton = this.btnNext;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 301);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnNext,
																		  this.btnReturn,
																		  this.lblTitle,
																		  this.ptbImg,
																		  this.grbBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmWzdDataSel";
			this.ShowInTaskbar = false;
			this.Text = "レポート作成ウィザード";
			this.Load += new System.EventHandler(this.FrmWzdDataSel_Load);
			this.Move += new System.EventHandler(this.FrmWzdDataSel_Move);
			this.Closed += new System.EventHandler(this.FrmWzdDataSel_Closed);
			this.VisibleChanged += new System.EventHandler(this.FrmWzdDataSel_VisibleChanged);
			this.grbBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void FrmWzdDataSel_Load(object sender, System.EventArgs e)
		{
			//個人あるいは管理単位によるレポートを作成する もし印刷装置によるレポートを作成する場合
			if (ReportRule.untObjectType == 3)
			{
				btnAll.Enabled = false;
				btnRelease.Enabled = false;
				// With SelectionMode.None nothing can be picked and SelectedIndexChanged does not
				// enable Next, so for type 3 only this initial check sets the button.
				lsbData.SelectionMode = SelectionMode.None;
				if (lsbData.Items.Count == 0)
				{
					btnNext.Enabled = true;
				}
				else
				{
					btnNext.Enabled = false;
				}
			}
			else
			{
				btnNext.Enabled = false;
			}

			//対象データSQL文字
			string strSQLDT = "";
			switch (ReportRule.untObjectType)
			{
				case 1:
					strSQLDT = "SELECT DISTINCT GroupName FROM T_Group WHERE Parent =" + ReportRule.strBelongObject[0];
					break;
				case 3:
					strSQLDT = " SELECT DISTINCT Printer FROM T_PrintedData ";
					strSQLDT += " WHERE ";
					// Joins one equality test per entry with OR; for entries A and B the filter
					// reads PrinterDriver + '(' + PrinterPort + ')' = 'A' OR the same test = 'B',
					// with single quotes in each entry doubled to stay inside the SQL literal.
					for (int i = 0; i < ReportRule.strBelongObject.Count; i++)
					{
						strSQLDT += " PrinterDriver + '(' + PrinterPort + ')' = '";
						strSQLDT += Convert.ToString(ReportRule.strBelongObject[i]).Replace("'", "''");
						strSQLDT += "'";
						if (i < ReportRule.strBelongObject.Count - 1)
						{
							strSQLDT += " OR ";
						}
					}
					break;
				case 4:
					strSQLDT = "SELECT DISTINCT Account FROM T_Account WHERE GroupID =" + ReportRule.strBelongObject[0];
					break;
			}

			//データの取得と表示
			OdbcDataReader rdoData = default(OdbcDataReader);
			try
			{
				rdoData = CAccessDB.QueryTable(strSQLDT);
				while (rdoData.Read())
				{
					lsbData.Items.Add(rdoData.GetString(0));
				}
			}
			catch (Exception ex)
			{
				string s = ex.Message;
				string msg = Common.GetResourceString("MES_RPTCRT_DATA_GET_FAIL") + "\n" + s;
				MessageBox.Show(msg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				// On failure the list is disabled and keeps any rows read before the error.
				lsbData.Enabled = false;
				return;
			}
			finally
			{
				// The reader is closed in finally, whether the read succeeded, failed or returned
				// early.
				if (rdoData != null)
				{
					rdoData.Close();
				}
			}

		}

		private void lsbData_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lsbData.Items.Count != 0)
			{
				btnNext.Enabled = true;
			}
			else
			{
				btnNext.Enabled = false;
			}
		}

		private void btnAll_Click(object sender, System.EventArgs e)
		{
			for (int i = 0; i < lsbData.Items.Count; i++)
			{
				lsbData.SetSelected(i, true);
			}
		}

		private void btnReturn_Click(object sender, System.EventArgs e)
		{
			bCloseSrcCheck = true;
			FrmWzdReportSel.frmPosition = this.Location;
			Form frm = (Form)FrmWzdReportSel.WzdStack.Pop();
			Close();
			frm.Visible = true;
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			FrmWzdReportSel.frmPosition = this.Location;

			//対象データを保存する
			//印刷装置の場合
			if (ReportRule.untObjectType == 3)
			{
				// In type 3 every listed item is stored, not only selected ones, because selection
				// is off in that mode.
				for (int i = 0; i < lsbData.Items.Count; i++)
				{
					ReportRule.strDatas.Add(lsbData.Items[i]);
				}
			}
				//個人あるいは管理単位による
			else
			{
				// SelectedIndices maps each selection back to its item, and the item's text is
				// appended to ReportRule.strDatas.
				for (int i = 0; i < lsbData.SelectedIndices.Count; i++)
				{
					int nIndex = lsbData.SelectedIndices[i];
					ReportRule.strDatas.Add(lsbData.Items[nIndex].ToString());
				}
			}
			if (bMoveCHK == true)
			{
				FrmWzdReportSel.hidePrevFrm();
			}

			// The form is pushed before the next dialog opens, so that step's Back can pop this
			// hidden form and show it again.
			FrmWzdReportSel.WzdStack.Push(this);
			FrmReportNameIn wfrmNameIn = new FrmReportNameIn(false, false);
			Owner.TopMost = true;
			this.Visible = false;
			// ShowDialog blocks here until the next step closes.
			wfrmNameIn.ShowDialog(this.Owner);
		}

		private void btnRelease_Click(object sender, System.EventArgs e)
		{
			lsbData.ClearSelected();
			btnNext.Enabled = false;
		}

		private void FrmWzdDataSel_Closed(object sender, System.EventArgs e)
		{
			if (bCloseSrcCheck == false)
			{
				FrmWzdReportSel.closeAllForm();
			}
		}

		private void FrmWzdDataSel_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				Location = FrmWzdReportSel.frmPosition;
				bMoveCHK = true;
			}
		}

		private void FrmWzdDataSel_Move(object sender, System.EventArgs e)
		{
			if (bMoveCHK == true)
			{
				FrmWzdReportSel.hidePrevFrm();
				bMoveCHK = false;
			}
		}
	}
}
