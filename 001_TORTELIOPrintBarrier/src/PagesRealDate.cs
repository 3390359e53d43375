using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Typed wrapper over the embedded PagesRealDate.rpt layout.
	/// </summary>
	public class PagesRealDate : ReportClass
	{
		public PagesRealDate() : base()
		{
		}
		public override string ResourceName
		{
			get
			{
				return "PagesRealDate.rpt";
			}
			set
			{
				// do nothing
			}
		}
		public override bool NewGenerator
		{
			get
			{
				return true;
			}
			set
			{
				// do nothing
			}
		}
		public override string FullResourceName
		{
			get
			{
				return "TORTELIO.PrintBarrier.PagesRealDate.rpt";
			}
			set
			{
				// do nothing
			}
		}
	}
}
