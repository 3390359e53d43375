using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Typed wrapper over the embedded PagesDate.rpt layout.
	/// </summary>
	public class PagesDate : ReportClass
	{
		public PagesDate() : base()
		{
		}
		public override string ResourceName
		{
			get
			{
				return "PagesDate.rpt";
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
				return "TORTELIO.PrintBarrier.PagesDate.rpt";
			}
			set
			{
				// do nothing
			}
		}
	}
}
