/*
 * Hosts a Crystal Reports viewer in a user control. ShowReport takes a ReportFactory that has
 * already built its report, binds that report to the viewer and keeps the factory. Close, and
 * Dispose through it, can then close the report afterwards.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// CtlReportChart の概要の説明です。
	/// </summary>
	public partial class CtlReportChart : System.Windows.Forms.UserControl
	{
		#region コンポーネント デザイナ生成コード

        private ReportFactory m_rptFactory = null;

		public CtlReportChart()
		{
			InitializeComponent();
		}

		public void ShowReport(ref ReportFactory rptFactoty)
		{
            m_rptFactory = rptFactoty;
            rptFactoty.ShowReport(ref crystalReportViewer1);
            crystalReportViewer1.Zoom(1);
		}

        public void Close()
        {
            if (m_rptFactory != null)
            {
                m_rptFactory.CloseReport();
            }
        }

		/// <summary> 
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose(bool disposing )
		{
            // Runs on both the Dispose and the finalizer paths, before the disposing check, and
            // does nothing if ShowReport was never called.
            Close();
			if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		#endregion
        private void crystalReportViewer1_Load(object sender, System.EventArgs e)
        {
        }
    }
}
