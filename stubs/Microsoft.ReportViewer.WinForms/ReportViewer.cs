// Stand-in for the Microsoft.ReportViewer.WinForms report viewer, which the registry does not
// serve. The report server is not rebuilt: RefreshReport only shows which report it would ask for.
using System;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    public enum ProcessingMode { Remote }

    public class ServerReport
    {
        public Uri ReportServerUrl { get; set; }
        public string ReportPath { get; set; }
    }

    public class ReportViewer : Label
    {
        public ProcessingMode ProcessingMode { get; set; }
        public ServerReport ServerReport { get; } = new ServerReport();

        public void RefreshReport()
        {
            Text = $"{ServerReport.ReportPath} on {ServerReport.ReportServerUrl}";
        }
    }
}
