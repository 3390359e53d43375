using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Typed wrapper over the embedded PagesReal.rpt layout.
	/// </summary>
	public class PagesReal : ReportClass
	{
		public PagesReal() : base()
		{
		}
		public override string ResourceName
		{
			get
			{
				return "PagesReal.rpt";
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
				return "TORTELIO.PrintBarrier.PagesReal.rpt";
			}
			set
			{
				// do nothing
			}
		}
	}
}
