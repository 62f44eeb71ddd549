/*
 * Checks the typed credentials against the Username and Password entries in appSettings. On a
 * match it opens the Assessment window and closes both itself and the home window that opened it.
 * Cancel closes only this window, so the home window stays open.
 */
using System.Windows;
using System.Data.SqlClient;
using System.Configuration;

namespace RalriTor
{
    public partial class Login : Window
    {
        //
        //fields -  private, public(first letter capital), protected
        //
        private Window _homeWindow;
        //
        //constructors -  can be numerous e.g. default, secondary etc
        //
        public Login(Window homeWindow)
        {
            InitializeComponent();
            // Kept only so a successful login can close the home window as well.
            _homeWindow = homeWindow;
            
        }
        //
        //methods
        //
        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            
            // Check for valid login credentials
            var username = UsernameTextBox.Text;
            // Password is an empty string rather than null when nothing is typed; if a setting is
            // missing, AppSettings returns null, which never equals these strings, so no login
            // succeeds.
            var password = PasswordBox.Password;
            // Check them against the Username and Password set in App.config
            if (username == ConfigurationManager.AppSettings["Username"] && password == ConfigurationManager.AppSettings["Password"])
            {
                // The new window is opened before the two closes so that one window is still open;
                // under WPF's default shutdown mode, closing the last window ends the application.
                var assessment = new Pages.Assessment.Assessment();
                assessment.Show();

                _homeWindow.Close();
                this.Close();
            }
            else
                MessageBox.Show("Invalid username or password.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the login window closes; the caller's window is left as it was.
            this.Close();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs every time the window loads, before the user can type anything.
            MessageBox.Show("Enter your username and password.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
