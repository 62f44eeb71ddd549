/*
 * Builds a remote-mode ReportViewer for the C1L server report when the page loads, and places it
 * in the page's windowsFormsHost.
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
    /// Interaction logic for RptC1.xaml
    /// </summary>
    public partial class RptC1 : Page
    {
        public RptC1()
        {
            InitializeComponent();
            // Deferring setup to Loaded means each load of the page creates a new viewer.
            this.Loaded += RptC1_Loaded;
        }
        private void RptC1_Loaded(object sender, RoutedEventArgs e)
        {
            // Assigns a new viewer to the reportViewer field; in Remote mode the server renders
            // the report instead of a local definition.
            reportViewer = new Microsoft.Reporting.WinForms.ReportViewer
            {
                ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Remote,
                Dock = System.Windows.Forms.DockStyle.Fill
            };
            reportViewer.ServerReport.ReportServerUrl = new Uri("http://localhost/ReportServer");
            reportViewer.ServerReport.ReportPath = "/C1L";

            // The viewer is attached to the host first, then RefreshReport asks the server to
            // render the report.
            windowsFormsHost.Child = reportViewer;
            reportViewer.RefreshReport();

        }
    }
}
