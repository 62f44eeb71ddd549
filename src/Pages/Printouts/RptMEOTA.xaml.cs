/*
 * Loads the MEOTA server report into a remote-mode ReportViewer, created on the page's Loaded
 * event and hosted in windowsFormsHost.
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
    /// Interaction logic for RptMEOTA.xaml
    /// </summary>
    public partial class RptMEOTA : Page
    {
        public RptMEOTA()
        {
            InitializeComponent();
            // Setup happens in Loaded, so every load of the page builds a new viewer rather than
            // reusing one.
            this.Loaded += RptMEOTA_Loaded;
        }
        private void RptMEOTA_Loaded(object sender, RoutedEventArgs e)
        {
            // Overwrites the reportViewer field with a new instance; Remote mode leaves rendering
            // to the report server.
            reportViewer = new Microsoft.Reporting.WinForms.ReportViewer
            {
                ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Remote,
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            reportViewer.ServerReport.ReportServerUrl = new Uri("http://localhost/ReportServer");
            reportViewer.ServerReport.ReportPath = "/MEOTA";

            // Putting the viewer into the WPF host comes first; RefreshReport then fetches the
            // report from the server.
            windowsFormsHost.Child = reportViewer;
            reportViewer.RefreshReport();

        }
    }
}
