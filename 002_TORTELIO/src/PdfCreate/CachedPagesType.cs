/*
 * Supplies a PagesType report to the Crystal Reports caching layer. Caching is always enabled,
 * database logon info is never shared, and the timeout is the library default. The property
 * setters discard assigned values, and no customized cache key is given.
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
	public class CachedPagesType : Component, ICachedReport
	{
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			// The empty setter ignores any assignment, so this stays true even if a designer or
			// caller sets it.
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
			PagesType pagesType = new PagesType();
			// Gives the new report this component's site, so it joins the same container.
			pagesType.Site = base.Site;
			return pagesType;
		}

		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Null means this class supplies no customized key.
			string result = null;
			return result;
		}
	}
}
