/*
 * Wraps the embedded Crystal Reports file RptBeyond.rpt as a typed report class and adds a
 * component that creates it for report caching. RptBeyond fixes the resource names and exposes the
 * report's sections by position. CachedRptBeyond implements ICachedReport with fixed cache
 * settings and builds a new RptBeyond on each CreateReport call.
 */
using System;
using System.Drawing;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using System.ComponentModel;

namespace TORTELIO.PrintBarrier
{
	public class RptBeyond : ReportClass
	{
		public RptBeyond() : base()
		{
		}
		/// <summary>
		/// The setters ignore their values, so the resource names cannot be changed.
		/// </summary>
		public override string ResourceName
		{
			get
			{
				return "RptBeyond.rpt";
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
				// This must equal the manifest name of the embedded .rpt, which is the namespace
				// followed by the file name.
				string resName = "TORTELIO.PrintBarrier.RptBeyond.rpt";
				return resName;
			}
			set
			{
				// do nothing
			}
		}

		/// <summary>
		/// The property names do not follow index order: Section12 is index 2, Section3 is index 4
		/// and Section5 is index 7. Each getter throws if the report has fewer sections than its
		/// index.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1
		{
			get
			{
				return ReportDefinition.Sections[0];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section Section2
		{
			get
			{
				return ReportDefinition.Sections[1];
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section12
		{
			get
			{
				return ReportDefinition.Sections[2];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section Section13
		{
			get
			{
				return ReportDefinition.Sections[3];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section Section3
		{
			get
			{
				return ReportDefinition.Sections[4];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		public Section Section4
		{
			get
			{
				return ReportDefinition.Sections[5];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section Section14
		{
			get
			{
				return ReportDefinition.Sections[6];
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Section Section5
		{
			get
			{
				return ReportDefinition.Sections[7];
			}
		}
	}
  [ToolboxBitmapAttribute(typeof(ExportOptions),"report.bmp")]
	public class CachedRptBeyond : Component, ICachedReport
	{
		public CachedRptBeyond()
		{
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get
			{
				// These cache settings are fixed, and setting them has no effect: caching is on,
				// logon info is not shared, and the timeout is the library default.
				return true;
			}
			set
			{
				// do nothing.
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{
				// do nothing.
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
				// do nothing.
			}
		}

		public virtual ReportDocument CreateReport()
		{
			RptBeyond rpt = new RptBeyond();
			// The new report shares this component's Site.
			rpt.Site = this.Site;
			return rpt;
		}

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
			// The Default Keygenerator will be used
			string key = null;
			return key;
		}
	}
}
