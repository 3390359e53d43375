/*
 * Edits the path of the user-info CSV file and the schedule for reading it, all stored through
 * CAccessReg. Load fills the hour list, reads each registry value into the controls and shows the
 * fields that fit the frequency. Set writes the values back, with the schedule code last (0 none,
 * 1 daily, 2 weekly, 3 monthly).
 */
using System;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ユーザー情報スケジュール更新。ユーザー管理csvファイルのパスと、その読み込みのスケジュール
	/// (無し/毎日/毎週/毎月、日、曜日、時刻)をレジストリに設定する。
	/// 読み込み自体はレジストリを監視するユーザー管理機能本体が行う。
	/// </summary>
	public class CtlLoadUser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox grbSchedule;
		private System.Windows.Forms.GroupBox grpSequence;
		private System.Windows.Forms.RadioButton rdoNone;
		private System.Windows.Forms.RadioButton rdoDay;
		private System.Windows.Forms.RadioButton rdoWeek;
		private System.Windows.Forms.RadioButton rdoMonth;
		private System.Windows.Forms.GroupBox grpDayTime;
		private System.Windows.Forms.Label lblDay;
		private System.Windows.Forms.NumericUpDown nudDay;
		private System.Windows.Forms.Label lblWeek;
		private System.Windows.Forms.ComboBox cmbWeekDay;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.ComboBox cmbTime;
		private System.Windows.Forms.GroupBox grbPath;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnPath;
		private System.Windows.Forms.Button btnSet;
		private System.ComponentModel.Container components = null;

		public CtlLoadUser()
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.grbSchedule = new System.Windows.Forms.GroupBox();
			this.grpSequence = new System.Windows.Forms.GroupBox();
			this.rdoNone = new System.Windows.Forms.RadioButton();
			this.rdoDay = new System.Windows.Forms.RadioButton();
			this.rdoWeek = new System.Windows.Forms.RadioButton();
			this.rdoMonth = new System.Windows.Forms.RadioButton();
			this.grpDayTime = new System.Windows.Forms.GroupBox();
			this.lblDay = new System.Windows.Forms.Label();
			this.nudDay = new System.Windows.Forms.NumericUpDown();
			this.lblWeek = new System.Windows.Forms.Label();
			this.cmbWeekDay = new System.Windows.Forms.ComboBox();
			this.lblTime = new System.Windows.Forms.Label();
			this.cmbTime = new System.Windows.Forms.ComboBox();
			this.grbPath = new System.Windows.Forms.GroupBox();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.btnPath = new System.Windows.Forms.Button();
			this.btnSet = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).BeginInit();
			this.SuspendLayout();
			// 
			// grbSchedule
			// 
			this.grbSchedule.Controls.Add(this.grpSequence);
			this.grbSchedule.Controls.Add(this.grpDayTime);
			this.grbSchedule.Location = new System.Drawing.Point(8, 8);
			this.grbSchedule.Name = "grbSchedule";
			this.grbSchedule.Size = new System.Drawing.Size(284, 180);
			this.grbSchedule.TabIndex = 0;
			this.grbSchedule.TabStop = false;
			this.grbSchedule.Text = "スケジュール";
			// 
			// grpSequence
			// 
			this.grpSequence.Controls.Add(this.rdoNone);
			this.grpSequence.Controls.Add(this.rdoDay);
			this.grpSequence.Controls.Add(this.rdoWeek);
			this.grpSequence.Controls.Add(this.rdoMonth);
			this.grpSequence.Location = new System.Drawing.Point(8, 16);
			this.grpSequence.Name = "grpSequence";
			this.grpSequence.Size = new System.Drawing.Size(132, 156);
			this.grpSequence.TabIndex = 0;
			this.grpSequence.TabStop = false;
			this.grpSequence.Text = "頻度";
			// 
			// rdoNone
			// 
			this.rdoNone.Checked = true;
			this.rdoNone.Location = new System.Drawing.Point(4, 17);
			this.rdoNone.Name = "rdoNone";
			this.rdoNone.Size = new System.Drawing.Size(120, 24);
			this.rdoNone.TabIndex = 0;
			this.rdoNone.TabStop = true;
			this.rdoNone.Text = "更新しない(&N)";
			this.rdoNone.CheckedChanged += new System.EventHandler(this.rdoSchedule_CheckedChanged);
			// 
			// rdoDay
			// 
			this.rdoDay.Location = new System.Drawing.Point(4, 50);
			this.rdoDay.Name = "rdoDay";
			this.rdoDay.Size = new System.Drawing.Size(120, 24);
			this.rdoDay.TabIndex = 1;
			this.rdoDay.Text = "一日に一回(&D)";
			this.rdoDay.CheckedChanged += new System.EventHandler(this.rdoSchedule_CheckedChanged);
			// 
			// rdoWeek
			// 
			this.rdoWeek.Location = new System.Drawing.Point(4, 83);
			this.rdoWeek.Name = "rdoWeek";
			this.rdoWeek.Size = new System.Drawing.Size(120, 24);
			this.rdoWeek.TabIndex = 2;
			this.rdoWeek.Text = "一週に一回(&W)";
			this.rdoWeek.CheckedChanged += new System.EventHandler(this.rdoSchedule_CheckedChanged);
			// 
			// rdoMonth
			// 
			this.rdoMonth.Location = new System.Drawing.Point(4, 116);
			this.rdoMonth.Name = "rdoMonth";
			this.rdoMonth.Size = new System.Drawing.Size(120, 24);
			this.rdoMonth.TabIndex = 3;
			this.rdoMonth.Text = "一ヶ月に一回(&B)";
			this.rdoMonth.CheckedChanged += new System.EventHandler(this.rdoSchedule_CheckedChanged);
			// 
			// grpDayTime
			// 
			this.grpDayTime.Controls.Add(this.lblDay);
			this.grpDayTime.Controls.Add(this.nudDay);
			this.grpDayTime.Controls.Add(this.lblWeek);
			this.grpDayTime.Controls.Add(this.cmbWeekDay);
			this.grpDayTime.Controls.Add(this.lblTime);
			this.grpDayTime.Controls.Add(this.cmbTime);
			this.grpDayTime.Location = new System.Drawing.Point(144, 16);
			this.grpDayTime.Name = "grpDayTime";
			this.grpDayTime.Size = new System.Drawing.Size(132, 156);
			this.grpDayTime.TabIndex = 1;
			this.grpDayTime.TabStop = false;
			this.grpDayTime.Text = "タイミング";
			// 
			// lblDay
			// 
			this.lblDay.AutoSize = true;
			this.lblDay.Location = new System.Drawing.Point(20, 24);
			this.lblDay.Name = "lblDay";
			this.lblDay.Size = new System.Drawing.Size(39, 15);
			this.lblDay.TabIndex = 0;
			this.lblDay.Text = "日(&C)：";
			// 
			// nudDay
			// 
			this.nudDay.Location = new System.Drawing.Point(60, 20);
			this.nudDay.Maximum = new System.Decimal(new int[] {28, 0, 0, 0});
			this.nudDay.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.nudDay.Name = "nudDay";
			this.nudDay.Size = new System.Drawing.Size(64, 19);
			this.nudDay.TabIndex = 1;
			this.nudDay.Value = new System.Decimal(new int[] {1, 0, 0, 0});
			// 
			// lblWeek
			// 
			this.lblWeek.AutoSize = true;
			this.lblWeek.Location = new System.Drawing.Point(20, 24);
			this.lblWeek.Name = "lblWeek";
			this.lblWeek.Size = new System.Drawing.Size(38, 15);
			this.lblWeek.TabIndex = 2;
			this.lblWeek.Text = "毎(&R)：";
			// 
			// cmbWeekDay
			// 
			this.cmbWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWeekDay.Items.AddRange(new object[] {"日曜日", "月曜日", "火曜日", "水曜日", "木曜日", "金曜日", "土曜日"});
			this.cmbWeekDay.Location = new System.Drawing.Point(60, 20);
			this.cmbWeekDay.Name = "cmbWeekDay";
			this.cmbWeekDay.Size = new System.Drawing.Size(64, 20);
			this.cmbWeekDay.TabIndex = 3;
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.Location = new System.Drawing.Point(8, 55);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(50, 15);
			this.lblTime.TabIndex = 4;
			this.lblTime.Text = "時刻(&T)：";
			// 
			// cmbTime
			// 
			this.cmbTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTime.Location = new System.Drawing.Point(60, 52);
			this.cmbTime.Name = "cmbTime";
			this.cmbTime.Size = new System.Drawing.Size(64, 20);
			this.cmbTime.TabIndex = 5;
			// 
			// grbPath
			// 
			this.grbPath.Controls.Add(this.txtPath);
			this.grbPath.Controls.Add(this.btnPath);
			this.grbPath.Location = new System.Drawing.Point(8, 196);
			this.grbPath.Name = "grbPath";
			this.grbPath.Size = new System.Drawing.Size(384, 52);
			this.grbPath.TabIndex = 1;
			this.grbPath.TabStop = false;
			this.grbPath.Text = "ユーザー情報csvファイル";
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(8, 20);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(288, 19);
			this.txtPath.TabIndex = 0;
			this.txtPath.Text = "";
			// 
			// btnPath
			// 
			this.btnPath.Location = new System.Drawing.Point(300, 18);
			this.btnPath.Name = "btnPath";
			this.btnPath.Size = new System.Drawing.Size(76, 24);
			this.btnPath.TabIndex = 1;
			this.btnPath.Text = "参照(&F)...";
			this.btnPath.Click += new System.EventHandler(this.btnPath_Click);
			// 
			// btnSet
			// 
			this.btnSet.Location = new System.Drawing.Point(312, 256);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(80, 24);
			this.btnSet.TabIndex = 2;
			this.btnSet.Text = "設定(&S)";
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// CtlLoadUser
			// 
			this.Controls.Add(this.grbSchedule);
			this.Controls.Add(this.grbPath);
			this.Controls.Add(this.btnSet);
			this.Name = "CtlLoadUser";
			this.Size = new System.Drawing.Size(984, 408);
			this.Load += new System.EventHandler(this.CtlLoadUser_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudDay)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		//レジストリの設定を表示
		private void CtlLoadUser_Load(object sender, System.EventArgs e)
		{
			// The items are added before SelectedIndex is set, so indexes 0 to 23 map to 00:00 to
			// 23:00.
			for (int i = 0; i < 24; i++)
			{
				cmbTime.Items.Add(i.ToString().PadLeft(2, '0') + ":00");
			}

			int nDay = (int)CAccessReg.CReadRegUserDay();
			// Clamped to 1–28 because NumericUpDown throws on values outside its range; for
			// example, a stored 0 shows 1 and a stored 31 shows 28.
			nudDay.Value = nDay < 1 ? 1 : (nDay > 28 ? 28 : nDay);
			// The modulo keeps values of 7 or more in range (9 gives index 2, Tuesday); the stored
			// value is the item index, with Sunday as 0.
			cmbWeekDay.SelectedIndex = (int)CAccessReg.CReadRegUserWeek() % 7;
			cmbTime.SelectedIndex = (int)CAccessReg.CReadRegUserTime() % 24;
			string strPath = "";
			CAccessReg.CReadRegUserInfoPath(ref strPath);
			txtPath.Text = strPath;

			// Any code other than 1 to 3 falls back to no schedule.
			switch (CAccessReg.CReadRegUserSchedule())
			{
				case 1:
					rdoDay.Checked = true;
					break;
				case 2:
					rdoWeek.Checked = true;
					break;
				case 3:
					rdoMonth.Checked = true;
					break;
				default:
					rdoNone.Checked = true;
					break;
			}
			// Called directly because rdoNone is already checked at design time, so checking it
			// again raises no CheckedChanged.
			rdoSchedule_CheckedChanged(sender, e);
		}

		//頻度に応じて日・曜日・時刻の入力欄を切り替える
		private void rdoSchedule_CheckedChanged(object sender, System.EventArgs e)
		{
			grpDayTime.Enabled = !rdoNone.Checked;
			// lblDay/nudDay and lblWeek/cmbWeekDay share one position, so only the pair that
			// matches the frequency is shown; daily shows only the time.
			lblDay.Visible = nudDay.Visible = rdoMonth.Checked;
			lblWeek.Visible = cmbWeekDay.Visible = rdoWeek.Checked;
		}

		private void btnPath_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog op = new OpenFileDialog();
			op.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			op.FilterIndex = 1;
			op.RestoreDirectory = true;
			op.FileName = txtPath.Text;
			if (op.ShowDialog(this) == DialogResult.OK)
			{
				txtPath.Text = op.FileName;
			}
		}

		//スケジュール設定保存
		private void btnSet_Click(object sender, System.EventArgs e)
		{
			int nSchedule = 0;
			if (rdoDay.Checked)
				nSchedule = 1;
			else if (rdoWeek.Checked)
				nSchedule = 2;
			else if (rdoMonth.Checked)
				nSchedule = 3;

			CAccessReg.CSetRegUserDay((int)nudDay.Value);
			CAccessReg.CSetRegUserWeek(cmbWeekDay.SelectedIndex);
			CAccessReg.CSetRegUserTime(cmbTime.SelectedIndex);
			CAccessReg.CSetRegUserInfoPath(txtPath.Text.Trim());
			// スケジュールは最後に書く(本体はこの値の変更を監視して設定を読み直す)
			CAccessReg.CSetRegUserSchedule(nSchedule);
		}
	}
}
