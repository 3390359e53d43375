// Stand-in for the Crystal Reports engine (CrystalDecisions.CrystalReports.Engine, .Shared,
// .ReportSource): a plain renderer. No .rpt layout is read; sections and report objects are
// created when asked for, Export() writes the text objects and the data rows as plain text lines.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
	public class ReportDocument : Component
	{
		// The report classes fill these text objects by name (the layouts that held them are not here).
		static readonly string[] TextNames = { "txtHeader", "txtHeaderDate", "txtFoot", "txtCompany", "txtType", "txtDateRange",
			"txtPHCompany", "txtPHType", "txtPHDateRange", "txtAxisX", "txtAxisY", "txtAxisZ" };
		readonly ReportDefinition definition = new ReportDefinition();
		readonly CrystalDecisions.Shared.ExportOptions exportOptions = new CrystalDecisions.Shared.ExportOptions();
		public DataSet DataSource { get; private set; }

		public ReportDocument()
		{
			foreach (string name in TextNames)
				definition.Sections[0].ReportObjects.Add(definition.ReportObjects[name]);
		}
		public ReportDefinition ReportDefinition { get { return definition; } }
		public CrystalDecisions.Shared.ExportOptions ExportOptions { get { return exportOptions; } }
		public void SetDataSource(DataSet dataSet) { DataSource = dataSet; }
		public void Close() { DataSource = null; }

		/// <summary>The non-empty texts of the sections not suppressed.</summary>
		public List<string> Texts()
		{
			List<string> lines = new List<string>();
			foreach (Section s in definition.Sections)
				if (!s.SectionFormat.EnableSuppress)
					foreach (ReportObject o in s.ReportObjects)
						if (o is TextObject && !string.IsNullOrEmpty(((TextObject)o).Text))
							lines.Add(((TextObject)o).Text);
			return lines;
		}

		/// <summary>The report as lines: the texts, then per table a header and the rows.</summary>
		string[] ToLines()
		{
			List<string> lines = Texts();
			if (DataSource != null)
				foreach (DataTable t in DataSource.Tables)
				{
					List<string> cells = new List<string>();
					foreach (DataColumn c in t.Columns) cells.Add(c.ColumnName);
					lines.Add(string.Join("\t", cells));
					foreach (DataRow r in t.Rows) lines.Add(string.Join("\t", r.ItemArray));
				}
			return lines.ToArray();
		}

		public void Export()
		{
			// Only disk files work in this stub, and any other destination throws
			// NotSupportedException. Crystal Reports also exports to destinations such as
			// Microsoft Mail.
			if (exportOptions.ExportDestinationType != CrystalDecisions.Shared.ExportDestinationType.DiskFile)
				throw new NotSupportedException(exportOptions.ExportDestinationType.ToString());
			string file = ((CrystalDecisions.Shared.DiskFileDestinationOptions)exportOptions.DestinationOptions).DiskFileName;
			// ExportFormatType is ignored here, and the file always gets UTF-8 text lines. Crystal
			// Reports writes the chosen format, such as PDF.
			File.WriteAllLines(file, ToLines(), Encoding.UTF8);
		}
	}

	public class ReportClass : ReportDocument
	{
		public virtual string ResourceName { get; set; }
		public virtual bool NewGenerator { get; set; }
		public virtual string FullResourceName { get; set; }
	}

	public class ReportDefinition
	{
		public SectionCollection Sections { get; } = new SectionCollection();
		public ReportObjectCollection ReportObjects { get; } = new ReportObjectCollection();
	}

	public class SectionCollection : IEnumerable<Section>
	{
		readonly List<Section> list = new List<Section>();
		public int Count { get { return list.Count; } }
		public Section this[int index]
		{
			get
			{
				while (list.Count <= index) list.Add(new Section());
				return list[index];
			}
		}
		public IEnumerator<Section> GetEnumerator() { return list.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	public class Section
	{
		public ReportObjectCollection ReportObjects { get; } = new ReportObjectCollection();
		public SectionFormat SectionFormat { get; } = new SectionFormat();
	}

	public class SectionFormat
	{
		public bool EnableSuppress { get; set; }
	}

	public class ReportObjectCollection : IEnumerable<ReportObject>
	{
		readonly List<ReportObject> list = new List<ReportObject>();
		public int Count { get { return list.Count; } }
		public ReportObject this[int index] { get { return list[index]; } }
		/// <summary>The object of that name; a text object is created if there is none.</summary>
		public ReportObject this[string name]
		{
			get
			{
				ReportObject o = list.Find(x => x.Name == name);
				if (o == null) Add(o = new TextObject(name));
				return o;
			}
		}
		internal void Add(ReportObject o) { list.Add(o); }
		public IEnumerator<ReportObject> GetEnumerator() { return list.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	public abstract class ReportObject
	{
		protected ReportObject(string name) { Name = name; }
		public string Name { get; private set; }
		public abstract CrystalDecisions.Shared.ReportObjectKind Kind { get; }
	}

	public class TextObject : ReportObject
	{
		public TextObject(string name) : base(name) { }
		public string Text { get; set; }
		public override CrystalDecisions.Shared.ReportObjectKind Kind { get { return CrystalDecisions.Shared.ReportObjectKind.TextObject; } }
	}

	public class ChartObject : ReportObject
	{
		public ChartObject(string name) : base(name) { }
		public override CrystalDecisions.Shared.ReportObjectKind Kind { get { return CrystalDecisions.Shared.ReportObjectKind.ChartObject; } }
	}
}

namespace CrystalDecisions.Shared
{
	public enum ReportObjectKind { TextObject, ChartObject }
	public enum ExportFormatType { NoFormat, PortableDocFormat }
	public enum ExportDestinationType { NoDestination, DiskFile, MicrosoftMail, ExchangeFolder }

	public class ExportOptions
	{
		public ExportFormatType ExportFormatType { get; set; }
		public ExportDestinationType ExportDestinationType { get; set; }
		public object DestinationOptions { get; set; }
	}

	public class DiskFileDestinationOptions
	{
		public string DiskFileName { get; set; }
	}

	public class MicrosoftMailDestinationOptions
	{
		public string MailToList { get; set; }
		public string MailSubject { get; set; }
		public string MailMessage { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
	}

	public class RequestContext { }
}

namespace CrystalDecisions.ReportSource
{
	public interface ICachedReport
	{
		bool IsCacheable { get; set; }
		bool ShareDBLogonInfo { get; set; }
		TimeSpan CacheTimeOut { get; set; }
		CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport();
		string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request);
	}

	public static class CachedReportConstants
	{
		public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(48);
	}
}

namespace CrystalDecisions.CrystalReports.ViewerObjectModel
{
	// Named in a using line only.
	internal static class Unused { }
}
