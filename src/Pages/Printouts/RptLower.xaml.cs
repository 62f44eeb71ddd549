/*
 * Presents the /AsstLower server report within this WPF page. The Loaded handler creates a
 * WinForms ReportViewer in remote mode, points it at the local report server, docks it inside the
 * WindowsFormsHost and triggers rendering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Reporting.WinForms;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace RalriTor.Pages.Printouts
{
    /// <summary>
    /// Interaction logic for RptLower.xaml
    /// </summary>
    public partial class RptLower : Page
    {
        public RptLower()
        {
            InitializeComponent();
            Loaded += RptLower_Loaded;        
        }

        private void RptLower_Loaded(object sender, RoutedEventArgs e)
        {
            reportViewer = new ReportViewer
            {
                ProcessingMode = ProcessingMode.Remote,
                Dock = System.Windows.Forms.DockStyle.Fill
            };

            reportViewer.ServerReport.ReportServerUrl = new Uri("http://localhost/ReportServer");
            reportViewer.ServerReport.ReportPath = "/AsstLower";

            // The viewer is attached to the host before RefreshReport, so the rendered report
            // appears inside the page, filling the host through the Fill dock.
            windowsFormsHost.Child = reportViewer;
            reportViewer.RefreshReport();
        }
    }
}
