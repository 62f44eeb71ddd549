/*
 * A WPF page that reads rows from the asststdL table into a grid, filtered by the chosen year,
 * term, class and optionally stream. It uses parameterised ADO.NET queries to fill one shared
 * ObservableCollection. Ctrl+V writes tab-separated clipboard text into the grid's bound cells by
 * reflection on the binding path. Save walks that same collection and, through an Entity Framework
 * context, updates rows that already exist by Id and adds the others. Edits survive to the save
 * only because the grid's ItemsSource stays that one collection instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using RalriTor.Data;
using RalriTor.Models;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;
namespace RalriTor.Pages.Assessment.Lower
{
    public partial class OtherL : Page
    {
        /// <summary>
        /// One instance for the page's whole life. Each load clears and refills it, and the save
        /// reads it back through dataGrid.ItemsSource.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();
        public OtherL()
        {
            InitializeComponent();
            PopulateYearComboBox();

        }
        private void PopulateYearComboBox()
        {
            // The blank first entry makes selectedYear empty, which sends LoadData_Click to its
            // message branch. The loop runs from 2024 up to the current year inclusive, so in 2026
            // it adds 2024, 2025 and 2026. On a clock set before 2024 it adds only the blank
            // entry.
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // The ?. operator gives null when nothing is selected, and IsNullOrEmpty below treats
            // null the same as the blank entry.
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                // If all four values are set, the load filters by stream. If only the stream is
                // missing, it loads every stream of the class. Any missing year, term or class
                // shows the message instead.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {

                    LoadDataYTCS(selectedYear, selectedTerm, selectedClass, selectedStream);
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {

                    // This class-only load runs when the stream is left unselected or empty.
                    LoadDataYTC(selectedYear, selectedTerm, selectedClass);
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
        /// The values are passed as parameters, not spliced into the SQL text. Only ten columns are
        /// copied onto each AsststdL. Any other property stays at its default, and SaveData_Click's
        /// null check depends on that.
        /// </summary>
        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
      
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            // The clear runs before the query, so the grid never mixes old rows with new ones.
            AsstStdL.Clear();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);
                connection.Open();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                // ToString on a DBNull column gives an empty string. The (int) cast on Id throws
                // if Id is not an int, and LoadData_Click reports that.
                AsstStdL.Add(new AsststdL
                {
                    Id = (int)reader["Id"],
                    ScIN = reader["ScIN"].ToString(),
                    Year= reader["Year"].ToString(),
                    Term= reader["Term"].ToString(),
                    Class= reader["Class"].ToString(),
                    Stream= reader["Stream"].ToString(),
                    sFirstName = reader["sFirstName"].ToString(),
                    sLastName = reader["sLastName"].ToString(),
                    sOtherName=reader["sOtherName"].ToString(),
                    NEXT_TERM=reader["NEXT_TERM"].ToString()
                });
                }
            }
            // Assigning the same instance again is harmless. After the first load, Clear and Add
            // already update the grid through collection notifications.
            dataGrid.ItemsSource = AsstStdL; // Set the ItemsSource to the ObservableCollection
        }
        /// <summary>
        /// Same as LoadDataYTCS without the Stream condition, so the rows can hold several streams.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {

            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdL.Clear();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class", connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                connection.Open();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    AsstStdL.Add(new AsststdL
                    {
                        Id = (int)reader["Id"],
                        ScIN = reader["ScIN"].ToString(),
                        Year = reader["Year"].ToString(),
                        Term = reader["Term"].ToString(),
                        Class = reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        sOtherName = reader["sOtherName"].ToString(),
                        NEXT_TERM = reader["NEXT_TERM"].ToString()
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL; // Set the ItemsSource to the ObservableCollection
        }

        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Check for Ctrl+V
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        private void PasteDataIntoSelectedCells()
        {
            // Any exception ends the paste with a message. Cells written before the failure keep
            // their new values.
            try
            {
                // Get clipboard data
                string clipboardText = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardText)) return;

                // Split clipboard text by newline and then by tab
                string[] rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // The first selected cell is the anchor. With no selection, SelectedCells[0]
                // throws and the catch shows the message.
                int startRow = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                int startCol = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < rows.Length; i++)
                {
                    string[] columns = rows[i].Split('\t');

                    for (int j = 0; j < columns.Length; j++)
                    {
                        // Calculate the target row and column
                        int targetRow = startRow + i;
                        // Example: an anchor at row 2, column 1 sends the value at i=1, j=2 to row
                        // 3, column 3. Values past the last row or column are dropped, and no rows
                        // are added.
                        int targetCol = startCol + j;

                        // Ensure the target row and column are within the bounds of the DataGrid
                        if (targetRow >= dataGrid.Items.Count || targetCol >= dataGrid.Columns.Count)
                            continue;

                        DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[targetRow], dataGrid.Columns[targetCol]);

                        // Only bound columns with a Binding path receive data. Template or unbound
                        // columns are skipped silently.
                        if (cellInfo.Column is DataGridBoundColumn boundColumn)
                        {
                            var binding = boundColumn.Binding as System.Windows.Data.Binding;
                            string propertyName = binding?.Path.Path;

                            if (propertyName != null)
                            {
                                var item = dataGrid.Items[targetRow];
                                // The property is looked up on the row object by the exact binding
                                // path. A dotted path finds no property and is skipped.
                                PropertyInfo property = item.GetType().GetProperty(propertyName);
                                if (property != null && property.CanWrite)
                                {
                                    // For string properties the text is stored unchanged. For Id,
                                    // "12" becomes 12, but "abc" throws, which ends the paste.
                                    property.SetValue(item, Convert.ChangeType(columns[j], property.PropertyType));
                                }
                            }
                        }
                    }
                }

                // Refresh the DataGrid to show the pasted data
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
        /// The method is async void, so every exception must be caught here or it would escape the
        /// event handler.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The result is null before any load, and then Save does nothing and shows no
                // message.
                var items = dataGrid.ItemsSource as System.Collections.ObjectModel.ObservableCollection<AsststdL>;

                if (items != null)
                {
                    // One context tracks the whole batch, and a single SaveChangesAsync at the end
                    // sends every change together.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // Rows are looked up one at a time by Id. A row that is found gets its
                            // loaded values copied over, and any other row is added as new.
                            var existingItem = await context.AsststdL.FindAsync(item.Id);

                            if (existingItem != null)
                            {
                                // SetValues must run first, so the loop below sees the values
                                // copied from the grid row, nulls included.
                                context.Entry(existingItem).CurrentValues.SetValues(item);
                                // A column this page does not load is null on the row, so it keeps
                                // its stored value.
                                foreach (var property in context.Entry(existingItem).Properties)
                                {
                                    if (property.CurrentValue == null) property.IsModified = false;
                                }
                            }
                            else
                            {
                                // A row whose Id is not found is added with the Id it already
                                // carries.
                                context.AsststdL.Add(item);
                            }
                        }

                        await context.SaveChangesAsync();
                        // This message is shown only after SaveChangesAsync completes. If it
                        // throws, the catch shows the error instead.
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
