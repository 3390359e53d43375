// Stand-in for the Crystal Reports Windows Forms viewer (CrystalDecisions.Windows.Forms):
// shows the report's text lines in a text box and its data rows in a grid.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
	public class CrystalReportViewer : UserControl
	{
		readonly TextBox text = new TextBox();
		readonly DataGrid grid = new DataGrid();
		object source;

		public CrystalReportViewer()
		{
			text.Multiline = true;
			text.ReadOnly = true;
			text.Height = 120;
			text.Dock = DockStyle.Top;
			grid.ReadOnly = true;
			grid.Dock = DockStyle.Fill;
			Controls.Add(grid);
			Controls.Add(text);
		}

		public int ActiveViewIndex { get; set; }

		public object ReportSource
		{
			get { return source; }
			set
			{
				source = value;
				ReportDocument doc = value as ReportDocument;
				text.Lines = new string[0];
				grid.DataSource = null;
				if (doc == null) return;
				text.Lines = doc.Texts().ToArray();
				if (doc.DataSource != null && doc.DataSource.Tables.Count > 0)
					grid.DataSource = doc.DataSource.Tables[0];
			}
		}

		public void Zoom(int level) { }
	}
}
