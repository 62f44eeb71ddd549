/*
 * Shows the BasicU server report inside a WPF page by building a remote-mode ReportViewer when the
 * page loads and hosting it in windowsFormsHost.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Forms;
using System.Windows;

namespace RalriTor.Pages.Printouts
{
    /// <summary>
    /// Interaction logic for RptBasicU.xaml
    /// </summary>
    public partial class RptBasicU : Page
    {
        public RptBasicU()
        {
            InitializeComponent();
            // Setup runs in Loaded rather than here, so the viewer is rebuilt each time the page
            // loads.
            this.Loaded += RptBasicU_Loaded;
        }
        private void RptBasicU_Loaded(object sender, RoutedEventArgs e)
        {
            // Replaces the reportViewer field with a fresh instance; Remote mode has the report
            // server render the report.
            reportViewer = new Microsoft.Reporting.WinForms.ReportViewer
            {
                ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Remote,
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            reportViewer.ServerReport.ReportServerUrl = new Uri("http://localhost/ReportServer");
            reportViewer.ServerReport.ReportPath = "/BasicU";

            // The WinForms viewer must sit inside the host before it can be seen, and only then is
            // it refreshed to fetch the report.
            windowsFormsHost.Child = reportViewer;
            reportViewer.RefreshReport();

        }
    }
}
