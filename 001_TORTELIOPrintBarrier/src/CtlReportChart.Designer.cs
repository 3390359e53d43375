namespace TORTELIO.PrintBarrier
{
    partial class CtlReportChart
    {
        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grbLarge = new System.Windows.Forms.GroupBox();
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.grbLarge.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbLarge
            // 
            this.grbLarge.Controls.Add(this.crystalReportViewer1);
            this.grbLarge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbLarge.Location = new System.Drawing.Point(0, 0);
            this.grbLarge.Name = "grbLarge";
            this.grbLarge.Size = new System.Drawing.Size(400, 350);
            this.grbLarge.TabIndex = 0;
            this.grbLarge.TabStop = false;
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.AutoScroll = true;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(3, 15);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.ReportSource = null;
            this.crystalReportViewer1.Size = new System.Drawing.Size(394, 332);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.Load += new System.EventHandler(this.crystalReportViewer1_Load);
            // 
            // timer
            // 
            this.timer.Interval = 300;
            // 
            // CtlReportChart
            // 
            this.Controls.Add(this.grbLarge);
            this.Name = "CtlReportChart";
            this.Size = new System.Drawing.Size(400, 350);
            this.grbLarge.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grbLarge;
        public CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer;
    }
}
