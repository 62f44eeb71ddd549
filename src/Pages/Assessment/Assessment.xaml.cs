/*
 * Hosts a collapsible sidebar and one content frame, MainContentFrame, which starts on the
 * dashboard page. Each sidebar click handler swaps the frame's content by navigating it to a
 * relative XAML URI. The targets are the dashboard and photos pages, assessment pages in the Lower
 * and Upper folders, and report pages in Pages/Printouts. The toggle handler animates the sidebar
 * width between 200 and 50 and records the target in a field, so consecutive clicks alternate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace RalriTor.Pages.Assessment
{
    /// <summary>
    /// Interaction logic for Assessment.xaml
    /// </summary>
    public partial class Assessment : Window
    {

        /// <summary>
        /// True means the last requested width was the expanded one; since it starts true, the
        /// first toggle collapses the sidebar. It flips on every click, even while an earlier
        /// animation is still running.
        /// </summary>
        private bool isSidebarExpanded = true;
        public Assessment()
        {
            InitializeComponent();

            // Navigating by URI builds a new page instance from its XAML, so each later click that
            // returns here, such as Dashboard_Click, gets a fresh dashboard rather than the
            // earlier one.
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Dashboard.xaml", UriKind.Relative));
        }

        private void ToggleSidebar_Click(object sender, RoutedEventArgs e)
        {
            // Widths are in WPF device-independent units and become the animation's target values.
            double expandedWidth = 200;
            double collapsedWidth = 50;

            // No From value is given, so each animation starts at the sidebar's current width; a
            // click mid-animation turns it around from wherever it is, and the ease speeds up then
            // slows down over 0.3 seconds.
            DoubleAnimation animation = new DoubleAnimation
            {
                Duration = TimeSpan.FromSeconds(0.3),
                EasingFunction = new CubicEase { EasingMode = EasingMode.EaseInOut } // Smooth acceleration & deceleration
            };

            // Example: with the flag true the target is 50 and the flag becomes false; the next
            // click targets 200 and sets it back to true.
            if (isSidebarExpanded)
            {
                animation.To = collapsedWidth;
                isSidebarExpanded = false;
            }
            else
            {
                animation.To = expandedWidth;
                isSidebarExpanded = true;
            }

            // The animation keeps holding its final value after it ends, so a plain assignment to
            // Sidebar.Width later would not show until this animation is removed or replaced.
            Sidebar.BeginAnimation(StackPanel.WidthProperty, animation);
        }

        /// <summary>
        /// Each handler with a body only swaps the frame's page; names starting with rpt open pages
        /// from Pages/Printouts, such as the ones that display server reports.
        /// </summary>
        private void rptBasic_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptBasicL.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Targets in Pages/Assessment/Lower are paired with Upper-folder counterparts further
        /// down, such as BasicL.xaml here and BasicU.xaml in BasicU_Click.
        /// </summary>
        private void Basic_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/BasicL.xaml", UriKind.Relative));
        }

        private void Dashboard_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Dashboard.xaml", UriKind.Relative));
        }

        private void Other_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/OtherL.xaml", UriKind.Relative));
        }

        private void AOI_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/AOIL.xaml", UriKind.Relative));
        }

        private void EOY_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/EOYL.xaml", UriKind.Relative));
        }

        private void ENG_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/ENGL.xaml", UriKind.Relative));
        }

        private void Subjects_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/SubjectsL.xaml", UriKind.Relative));
        }

        /// <summary>
        /// The photos page lives outside the Assessment folder, so its URI starts directly under
        /// Pages.
        /// </summary>
        private void photos_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Photos.xaml", UriKind.Relative));
        }

        /// <summary>
        /// From here the handlers target Pages/Assessment/Upper; the page files keep the U suffix
        /// or their own names, such as GPA.xaml, PRINCIPAL.xaml and SUBSIDIARY.xaml.
        /// </summary>
        private void BasicU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/BasicU.xaml", UriKind.Relative));
        }

        private void OtherU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/OtherU.xaml", UriKind.Relative));
        }

        private void MOTU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/MOTU.xaml", UriKind.Relative));
        }

        private void EOTU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/EOTU.xaml", UriKind.Relative));
        }

        private void SubjectsU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/SubjectsU.xaml", UriKind.Relative));
        }

        private void AOI_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void GP_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/GPA.xaml", UriKind.Relative));
        }

        private void PRINCIPAL_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/PRINCIPAL.xaml", UriKind.Relative));
        }

        private void SUBSIDIARY_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/SUBSIDIARY.xaml", UriKind.Relative));
        }

        private void AllL_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Lower/AllL.xaml", UriKind.Relative));
        }

        private void AllU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Assessment/Upper/AllU.xaml", UriKind.Relative));
        }

        /// <summary>
        /// RptLower, like RptUpper, RptAOIL, RptEOTL and RptAlevel opened below, creates its report
        /// viewer only once the page has loaded.
        /// </summary>
        private void rptReportL_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptLower.xaml", UriKind.Relative));
        }

        private void rptC1_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptC1.xaml", UriKind.Relative));
        }

        private void rptAOIL_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptAOIL.xaml", UriKind.Relative));
        }

        private void rptEOTL_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptEOTL.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Opens RptBasicU, the Upper counterpart of the RptBasicL page opened by rptBasic_Click.
        /// </summary>
        private void rptBasicA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptBasicU.xaml", UriKind.Relative));
        }

        private void rptOtherA_Click(object sender, RoutedEventArgs e)
        {

        }

        private void rptSubjectsA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptSubjectL.xaml", UriKind.Relative));
        }

        private void rptMMOTA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptMMOTA.xaml", UriKind.Relative));
        }

        private void rptMEOTA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptMEOTA.xaml", UriKind.Relative));
        }

        private void rptRMOTA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptRMOTA.xaml", UriKind.Relative));
        }

        private void rptREOTA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptREOTA.xaml", UriKind.Relative));
        }

        private void rptReportA_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptAlevel.xaml", UriKind.Relative));
        }

        private void rptReportU_Click(object sender, RoutedEventArgs e)
        {
            MainContentFrame.Navigate(new Uri("Pages/Printouts/RptUpper.xaml", UriKind.Relative));
        }
    }
}
