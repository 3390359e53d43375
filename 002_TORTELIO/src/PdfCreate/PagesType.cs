/*
 * A Crystal Reports report class tied to the embedded report "PagesType.rpt", exposing that
 * layout's fifteen sections as typed properties. Each property reads ReportDefinition.Sections at
 * a fixed index from 0 to 14, so the property-to-section mapping depends entirely on the section
 * order in the .rpt file. All section properties are hidden from designers and property grids.
 */
using System.ComponentModel;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using CrystalDecisions.CrystalReports.ViewerObjectModel;
using CrystalDecisions.CrystalReports.Engine;

namespace PdfCreate
{
	public class PagesType : ReportClass
	{
		/// <summary>
		/// Does nothing itself; the base ReportClass locates the report layout through
		/// ResourceName.
		/// </summary>
		public PagesType() {}

		/// <summary>
		/// The getter always returns "PagesType.rpt", and the empty setter discards any assigned
		/// value, so the resource can't be changed through this property.
		/// </summary>
		public override string ResourceName 
		{
			get
			{
				return "PagesType.rpt";
			}
			set
			{
			}

		}

		/// <summary>
		/// These attributes keep the property out of the property browser and out of
		/// designer-generated serialization code.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section ReportHeaderSection7
		{
			get
			{
				// Lookup is by position, not name: if sections in the .rpt are reordered, this
				// returns a different section. A missing index throws, and `as` gives null for an
				// item that isn't a Section.
				return this.ReportDefinition.Sections[ 0 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section ReportHeaderSection5
		{
			get
			{
				return this.ReportDefinition.Sections[ 1 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section ReportHeaderSection6
		{
			get
			{
				return this.ReportDefinition.Sections[ 2 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section ReportHeaderSection4
		{
			get
			{
				return this.ReportDefinition.Sections[ 3 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section ReportHeaderSection3
		{
			get
			{
				return this.ReportDefinition.Sections[ 4 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section ReportHeaderSection2
		{
			get
			{
				return this.ReportDefinition.Sections[ 5 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section ReportHeaderSection1
		{
			get
			{
				return this.ReportDefinition.Sections[ 6 ] as Section;
			}
		}

		/// <summary>
		/// Names don't follow index order: Section1 is index 7, between ReportHeaderSection1 (6)
		/// and ReportHeaderSection9 (8).
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section Section1
		{
			get
			{
				return this.ReportDefinition.Sections[ 7 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section ReportHeaderSection9
		{
			get
			{
				return this.ReportDefinition.Sections[ 8 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section Section2
		{
			get
			{
				return this.ReportDefinition.Sections[ 9 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section GroupHeaderSection1
		{
			get
			{
				return this.ReportDefinition.Sections[ 10 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section Section3
		{
			get
			{
				return this.ReportDefinition.Sections[ 11 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section GroupFooterSection1
		{
			get
			{
				return this.ReportDefinition.Sections[ 12 ] as Section;
			}
		}

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ] [ Browsable( false ) ]
		public Section Section4
		{
			get
			{
				return this.ReportDefinition.Sections[ 13 ] as Section;
			}
		}

		[ Browsable( false ) ] [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Section Section5
		{
			get
			{
				// Index 14 is the last one mapped, so the report needs at least fifteen sections.
				return this.ReportDefinition.Sections[ 14 ] as Section;
			}
		}

	}

}
