/*
 * Strongly typed Crystal report tied to the fixed layout resource "RptBeyond.rpt". Typed accessors
 * return its sections by position in the ReportDefinition. The property names do not follow
 * section order, so code that uses them relies on this mapping.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace PdfCreate
{
	public class RptBeyond : ReportClass
	{
		public override string ResourceName
		{
			get
			{
				// Fixed name of the layout resource; the empty setter ignores any assigned value.
				return "RptBeyond.rpt";
			}
			set
			{
			}
		}

		/// <summary>
		/// These attributes hide each section accessor from the property grid and from
		/// designer-generated serialization.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get
			{
				// Each accessor reads the live ReportDefinition by index, so these indexes must
				// match the section order in the layout file.
				return base.ReportDefinition.Sections[0];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Section Section2
		{
			get
			{
				return base.ReportDefinition.Sections[1];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Section Section12
		{
			get
			{
				// Names skip ahead here: Section12 is index 2 and Section13 is index 3, both
				// before Section3 at index 4.
				return base.ReportDefinition.Sections[2];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section13
		{
			get
			{
				return base.ReportDefinition.Sections[3];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3
		{
			get
			{
				return base.ReportDefinition.Sections[4];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public Section Section4
		{
			get
			{
				return base.ReportDefinition.Sections[5];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section14
		{
			get
			{
				// Section14 sits at index 6, between Section4 at 5 and Section5 at 7.
				return base.ReportDefinition.Sections[6];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5
		{
			get
			{
				return base.ReportDefinition.Sections[7];
			}
		}

		/// <summary>
		/// Adds no setup of its own; loading relies on ReportClass and the resource name above.
		/// </summary>
		public RptBeyond()
		{
		}
	}
}
