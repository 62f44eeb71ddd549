/*
 * Builds a remote-mode ReportViewer for the REOTA server report whenever the page loads, and shows
 * it through the page's windowsFormsHost.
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
    /// Interaction logic for RptREOTA.xaml
    /// </summary>
    public partial class RptREOTA : Page
    {
        public RptREOTA()
        {
            InitializeComponent();
            // Setup is deferred to Loaded, so the viewer is recreated each time the page loads.
            this.Loaded += RptREOTA_Loaded;
        }
        private void RptREOTA_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigns a fresh viewer to the reportViewer field; in Remote mode the report server
            // renders the report.
            reportViewer = new Microsoft.Reporting.WinForms.ReportViewer
            {
                ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Remote,
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            reportViewer.ServerReport.ReportServerUrl = new Uri("http://localhost/ReportServer");
            reportViewer.ServerReport.ReportPath = "/REOTA";

            // The host must hold the viewer before it can display anything; RefreshReport then
            // pulls the report from the server.
            windowsFormsHost.Child = reportViewer;
            reportViewer.RefreshReport();

        }
    }
}
