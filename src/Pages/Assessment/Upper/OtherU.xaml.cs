/*
 * A WPF page that loads student assessment rows for a chosen year, term, class and stream into a
 * grid, lets the user paste spreadsheet text over those rows, and writes them back. Loading runs a
 * parameterised SQL query into the shared collection and binds it to the grid. Pasting writes
 * clipboard values straight into the bound objects through reflection. Saving reads the same
 * collection back from the grid and, through an Entity Framework context, updates rows that
 * already exist by Id and adds the rest.
 */
using Microsoft.EntityFrameworkCore;
using RalriTor.Data;
using RalriTor.Models;
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace RalriTor.Pages.Assessment.Upper
{
    /// <summary>
    /// Interaction logic for OtherU.xaml
    /// </summary>
    public partial class OtherU : System.Windows.Controls.Page
    {
        /// <summary>
        /// Reused across loads: it is cleared and refilled rather than replaced, and the save
        /// handler reads it back through the grid's ItemsSource.
        /// </summary>
        ObservableCollection<AsststdA> AsstStdA = new ObservableCollection<AsststdA>();

        public OtherU()
        {
            InitializeComponent();
            PopulateYearComboBox();
        }
        /// <summary>
        /// A blank first entry, then one entry per year from 2024 through the current year; if the
        /// clock is before 2024, only the blank exists.
        /// </summary>
        private void PopulateYearComboBox()
        {
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // Get the selected values from the ComboBox controls
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();
            // Check if the selected values are not empty
            try
            {
                // The blank year entry gives an empty string, so it counts as no selection here.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {
                    LoadData(selectedYear, selectedTerm, selectedClass, selectedStream);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Please select Year, Term, Class, Stream.");
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }
        /// <summary>
        /// Filters by exact string match on all four values, so a year of "2024" only matches rows
        /// whose Year column compares equal to that text.
        /// </summary>
        private void LoadData(string year, string term, string classs, string stream)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // The selections go in as parameters rather than into the SQL text, so their
                // content is never read as SQL.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // DBNull.ToString() returns an empty string, so a NULL text column arrives as
                    // "" and not as null; on save such a property is therefore written back as ""
                    // rather than skipped by the null check. Id is cast directly, so that column
                    // must hold a non-null int.
                    AsstStdA.Add(new AsststdA
                    {
                        Id = (int)reader["Id"],
                        Year = reader["Year"].ToString(),
                        Term = reader["Term"].ToString(),
                        Class = reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        NEXT_TERM = reader["NEXT_TERM"].ToString(),
                    });
                }
            }

            // Set the ItemsSource of the DataGrid after loading data
            dataGrid.ItemsSource = AsstStdA;
        }



        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if Ctrl + V (Paste) is pressed
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }
        /// <summary>
        /// Pastes a tab-separated block of text, with one line per row, onto the grid, starting at
        /// the first selected cell and moving right and down.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                string clipboardData = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardData)) return;

                // Parse clipboard data into an array
                var rows = clipboardData.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Get the first selected cell as a starting point
                int startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                int startColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                // Example: clipboard "A\tB\r\nC\tD\r\n" loses its trailing line break above,
                // giving rows "A\tB" and "C\tD". Starting at row 2, column 1, it writes A to
                // (2,1), B to (2,2), C to (3,1) and D to (3,2). Without the trim, a final empty
                // row would write "" into the next row's starting column.
                for (int i = 0; i < rows.Length; i++)
                {
                    var columns = rows[i].Split('\t');
                    for (int j = 0; j < columns.Length; j++)
                    {
                        int targetRowIndex = startRowIndex + i;
                        int targetColumnIndex = startColumnIndex + j;

                        // Values past the last row or column are dropped instead of growing the
                        // grid.
                        if (targetRowIndex >= dataGrid.Items.Count || targetColumnIndex >= dataGrid.Columns.Count)
                            continue;

                        var targetCell = new DataGridCellInfo(dataGrid.Items[targetRowIndex], dataGrid.Columns[targetColumnIndex]);
                        // Only bound columns can be written; template or other column types are
                        // skipped.
                        var cellContent = targetCell.Column as DataGridBoundColumn;

                        if (cellContent != null)
                        {
                            var binding = cellContent.Binding as System.Windows.Data.Binding;
                            var propertyName = binding?.Path.Path;
                            if (propertyName != null)
                            {
                                var item = dataGrid.Items[targetRowIndex];
                                // Looks up the property by the binding path as a single name, so a
                                // dotted path such as "A.B" finds no property and is skipped.
                                var propertyInfo = item.GetType().GetProperty(propertyName);
                                if (propertyInfo != null && propertyInfo.CanWrite)
                                {
                                    // Convert.ChangeType turns the text into the property's type;
                                    // text that does not parse, such as "x" for an int, throws and
                                    // stops the paste in the catch below.
                                    propertyInfo.SetValue(item, Convert.ChangeType(columns[j], propertyInfo.PropertyType));
                                }
                            }
                        }
                    }
                }

                // Refresh the DataGrid
                dataGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Cells written before the failure keep their new values, so they are redrawn.
                dataGrid.Items.Refresh();
                System.Windows.MessageBox.Show("An error occurred while pasting data: " + ex.Message);
            }
        }

        /// <summary>
        /// Each item gets its own FindAsync lookup, and one SaveChangesAsync then commits all
        /// updates and inserts together, so a failure there saves none of them.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the items currently displayed in the DataGrid
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdA>;

                // ItemsSource is null until a load has run, so saving before then does nothing and
                // shows no message.
                if (items != null)
                {
                    // Initialize the DbContext
                    using (var context = new AppDbContext())
                    {
                        // Iterate over the items in the DataGrid and update or insert them into the database
                        foreach (var item in items)
                        {
                            // Check if the item already exists in the database
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            // FindAsync returns a tracked entity, so copying values onto it marks
                            // the changed columns for UPDATE.
                            if (existingItem != null)
                            {
                                // Update the existing item
                                context.Entry(existingItem).CurrentValues.SetValues(item);
                                // A column this page does not load is null on the row, so it keeps
                                // its stored value.
                                foreach (var property in context.Entry(existingItem).Properties)
                                {
                                    // Only properties that are null on the loaded row are
                                    // excluded; loaded text properties are never null (see the
                                    // reader above), so they are always written, including as "".
                                    if (property.CurrentValue == null) property.IsModified = false;
                                }
                            }
                            else
                            {
                                // Add the new item
                                context.AsststdA.Add(item);
                            }
                        }
                        // Save changes to the database asynchronously
                        await context.SaveChangesAsync();
                        // Reached only after SaveChangesAsync finishes without throwing.
                        MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }


    }
}
