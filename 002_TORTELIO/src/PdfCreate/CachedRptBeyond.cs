/*
 * Supplies an RptBeyond report to the Crystal Reports caching layer. Caching is always enabled,
 * logon info is never shared, and the library default timeout is used. All three setters discard
 * their values, and no customized cache key is supplied.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace PdfCreate
{
	[ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedRptBeyond : Component, ICachedReport
	{
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{
			}
		}

		public virtual ReportDocument CreateReport()
		{
			RptBeyond rptBeyond = new RptBeyond();
			// Copies this component's site onto the new report so both share one container.
			rptBeyond.Site = base.Site;
			return rptBeyond;
		}

		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Null means no key customized for the request.
			string result = null;
			return result;
		}
	}
}
