using CrystalDecisions.CrystalReports.Engine;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// Typed wrapper over the embedded Cost_Type.rpt layout.
	/// </summary>
	public class Cost_Type : ReportClass
	{
		public Cost_Type() : base()
		{
		}
		public override string ResourceName
		{
			get
			{
				return "Cost_Type.rpt";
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
				return "TORTELIO.PrintBarrier.Cost_Type.rpt";
			}
			set
			{
				// do nothing
			}
		}
	}
}
