/*
 * Shows a home window with a carousel of five text panels that change every 10 seconds, and opens
 * the login window from the Academics handler. PopulateCarouselItems fills the list and resets the
 * index. ShowCurrentItem fades carouselContent out, rebuilds it from the item at _currentIndex
 * once the fade-out completes, then fades it back in. The timer and the next and previous handlers
 * all change the shared index and then call ShowCurrentItem. The handlers restart the timer, so a
 * full interval follows each click.
 */
using RalriTor.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Controls;

namespace RalriTor
{
    public partial class Home : Window
    {
        //fields
        private List<CarouselItem> _carouselItems;
        /// <summary>
        /// Every update wraps this by _carouselItems.Count, which keeps it between 0 and 4.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Created after PopulateCarouselItems has run, so it is still null during the first
        /// ShowCurrentItem call; that method never touches it.
        /// </summary>
        private DispatcherTimer _carouselTimer;
        //constructors
        public Home()
        {
            // Must run first: ShowCurrentItem needs carouselContent and the two storyboard
            // resources declared in the XAML.
            InitializeComponent();
            //populate carousel with items
            PopulateCarouselItems();
            //create a carousel timer tick
            _carouselTimer = new DispatcherTimer
            {
                //set this to 10 seconds
                Interval = TimeSpan.FromSeconds(10)
            };
            //add tick event handler
            _carouselTimer.Tick += (s, e) =>
            {
                // With five items, index 4 becomes (4 + 1) % 5 = 0, so the carousel loops back to
                // the first panel.
                _currentIndex = (_currentIndex + 1) % _carouselItems.Count;
                ShowCurrentItem();
            };
            // start the carousel timer tick
            _carouselTimer.Start();
            // stop the carousel timer tick when the window closes
            Closed += (s, e) => _carouselTimer.Stop();
        }
        //
        //methods
        //
        private void Academics_Click(object sender, RoutedEventArgs e)
        {
            // Passes this window so Login can close it after a successful sign-in; Show is
            // non-modal, so the carousel keeps running behind the login window.
            var login = new Login(this);
            login.Show();
        }
        /// <summary>
        /// Builds the fixed list of panels and shows the first one; it must run before the timer
        /// starts because the tick handler divides by the list count.
        /// </summary>
        private void PopulateCarouselItems()
        {
            // Initialize carousel items
            _carouselItems = new List<CarouselItem>
            {
                new CarouselItem
                {
                    Title = "Enrollment",
                    Description = "You can have access to all information about your child/ children (" +
                      "our Students) as well as the general and specific information about the parents/" +
                      " guardian and other generic skills.",
                    Footer = "Simple to use, maintained and always up-to-date."
                },
                 new CarouselItem
                 {
                     Title = "Information",
                     Description = "You can have access to all information about your child/ children (" +
                       "our Students) as well as the general and specific programs that run the institution (school).",
                     Footer = "Simple to use, maintained and always up-to-date."
                 },
                new CarouselItem {
                     Title = "Academics",
                     Description = "This is a platform where you receive (strictly) your child's (" +
                         "our student's) academic progressive and assessment records.",
                    Footer = "Simple to use, maintained and always up-to-date."
                },
                new CarouselItem {
                    Title = "Attendance",
                    Description = "This is a platform where you receive (strictly) your child's (our student's) " +
                        "attendance records on a daily basis using our Biometric Identity Card (School Identity Card).",
                    Footer = "Simple to use, maintained and always up-to-date."
                },
                new CarouselItem {
                    Title = "Finance",
                    Description = " You can access all information concerning tuition fees and other fees payments of your " +
                    "child/ children (our Students) as well as the recognized and recommended modes of payments by the " +
                    "school. Financial statements can be generated and accessed any time to keep truck of the fees payment " +
                    "status of the respective students using parent's phone number.",
                    Footer = "Simple to use, maintained and always up-to-date."
                }

            };
            // Show the first item
            _currentIndex = 0;
            // Even the first panel goes through the fade-out path, so the initial content appears
            // only after FadeOutStoryboard completes.
            ShowCurrentItem();
        }
        // 
        // Task for carousel items
        //
        private void ShowCurrentItem()
        {
            // Guards the index lookup inside the completion handler against a missing or empty
            // list.
            if (_carouselItems == null || !_carouselItems.Any())
                return;

            // FindResource throws if either key is not found, so both storyboards must exist in
            // the window's resources.
            var fadeOutStoryboard = (Storyboard)FindResource("FadeOutStoryboard");
            var fadeInStoryboard = (Storyboard)FindResource("FadeInStoryboard");

            // stop fade out animation
            fadeOutStoryboard.Stop();
            // Declared as null first so the lambda can refer to itself and unsubscribe.
            EventHandler onFadeOutCompleted = null;
            onFadeOutCompleted = (s, e) =>
            {
                // The storyboard is the same shared resource on every call, so without this
                // removal each earlier call's handler would also run and rebuild the content
                // again.
                fadeOutStoryboard.Completed -= onFadeOutCompleted;

                // The index is read when the fade-out finishes, not when the call began, so the
                // item shown is whichever index is current at that moment.
                var item = _carouselItems[_currentIndex];
                // A new Border tree is built on every change rather than reusing controls;
                // replacing Content drops the previous tree.
                carouselContent.Content = new Border {
                    CornerRadius = new CornerRadius(10),
                    Padding = new Thickness(10),
                    Child = new StackPanel
                    {
                        VerticalAlignment = VerticalAlignment.Center,
                        HorizontalAlignment = HorizontalAlignment.Center,
                        Children = 
                        {
                            new Label
                            {
                                Content = item.Title,
                                FontSize = 30,
                                HorizontalAlignment = HorizontalAlignment.Center,
                                FontWeight = System.Windows.FontWeights.Bold
                            },
                            new TextBlock
                            {
                                Text = item.Description,
                                FontSize = 20,
                                TextWrapping = TextWrapping.Wrap,
                                Margin = new Thickness(10),
                                HorizontalAlignment = HorizontalAlignment.Center
                            },
                            new TextBlock
                            {
                                Text = item.Footer,
                                FontSize = 15,
                                FontStyle = System.Windows.FontStyles.Italic,
                                HorizontalAlignment = HorizontalAlignment.Center
                            }
                        }
                    }
                };
                // start fadein animation
                fadeInStoryboard.Begin(carouselContent);
            };
            fadeOutStoryboard.Completed += onFadeOutCompleted;

            // Passing carouselContent as the containing object lets the storyboard resolve its
            // targets against that control.
            fadeOutStoryboard.Begin(carouselContent);
        }
        //button events
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // Stopping and restarting resets the interval, so the next automatic change comes a
            // full 10 seconds after the click.
            _carouselTimer.Stop();
            _currentIndex = (_currentIndex + 1) % _carouselItems.Count;
            ShowCurrentItem();
            _carouselTimer.Start();
        }
        //button events
        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            _carouselTimer.Stop();
            // Adding Count keeps the left operand non-negative, because C# % keeps the sign of the
            // dividend: with five items, index 0 becomes (0 - 1 + 5) % 5 = 4.
            _currentIndex = (_currentIndex - 1 + _carouselItems.Count) % _carouselItems.Count;
            ShowCurrentItem();
            _carouselTimer.Start();
        }
    }
}
