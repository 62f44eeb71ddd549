/*
 * Loads assessment rows for a chosen year, term, class and optional stream from SQL Server into a
 * shared observable collection shown in a DataGrid. It also lets the user paste tab-separated
 * clipboard text over the grid's cells, and writes the edited rows back through an Entity
 * Framework Core context. Both load paths clear and refill the same collection, then reset the
 * grid's source and the row count label, so a new load replaces the previous one. Pasting changes
 * the loaded objects in place by reflection, and nothing reaches the database until the save
 * handler matches each row to a stored record by Id.
 */
using Microsoft.EntityFrameworkCore;
using RalriTor.Data;
using RalriTor.Models;
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DataGridCell = System.Windows.Controls.DataGridCell;
using MessageBox = System.Windows.Forms.MessageBox;

namespace RalriTor.Pages.Assessment.Upper
{
    public partial class BasicU : Page
    {
        private int _rowCount;
        /// <summary>
        /// Number of rows from the last load. The setter raises a change notification for any
        /// binding, while the load methods also copy the value into the count label directly.
        /// </summary>
        public int RowCount
        {
            get => _rowCount;
            set
            {
                _rowCount = value;
                OnPropertyChanged(nameof(RowCount));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, so a page with no listeners does
        /// nothing here.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// One collection is reused by every load, paste and save. The grid, the paste code and the
        /// save handler all work on these same objects.
        /// </summary>
        private ObservableCollection<AsststdA> AsstStdA = new ObservableCollection<AsststdA>();
        public BasicU()
        {
            this.InitializeComponent();
            PopulateYearComboBox();
        }

        private void PopulateYearComboBox()
        {
            // The blank first entry has empty content, so choosing it counts as no year and
            // LoadData_Click shows its prompt.
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            // The list runs from a fixed first year up to the current year. It is built once, in
            // the constructor, so it grows only when the page is created again.
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }

        /// <summary>
        /// Only two selections load data: all four boxes set, or year, term and class with no
        /// stream. Any other combination, including a stream without a class, shows the prompt.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // Retrieve the selected year, term, class and stream
            string year = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string term = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string classs = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string stream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && !string.IsNullOrEmpty(stream))
                {
                    LoadDataYTCS(year, term, classs, stream);

                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    // An empty stream widens the query to every stream of the class rather than
                    // matching rows whose stream is empty.
                    LoadDataYTC(year, term, classs);

                }
                else
                {
                    // Show an error message or handle incomplete selection
                    MessageBox.Show("Please select Year, Term, Class, Stream.");
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the grid with rows matching all four filters. Exceptions are left to
        /// LoadData_Click, which shows them.
        /// </summary>
        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // If the "MyDatabase" entry is missing from the configuration, the indexer yields null
            // and this line throws, so no query runs.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            // Clear existing items in DataGrid.ItemsSource
            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {

                // The values travel as parameters, so selections such as a stream name with a
                // quote are matched as plain text.
                string sqlQuery = "SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream";

                SqlCommand command = new SqlCommand(sqlQuery, connection);

                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                connection.Open();

                // The reader is read to the end inside the using block; disposing the connection
                // closes it together with the reader.
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // Id is cast directly and throws if the column is not an int. Text columns
                    // that are NULL become empty strings, because DBNull.ToString() returns an
                    // empty string.
                    AsstStdA.Add(new AsststdA
                    {
                        Id = (int)reader["Id"],
                        ScIN = (string)reader["ScIN"].ToString(),
                        Year = (string)reader["Year"].ToString(),
                        Term = (string)reader["Term"].ToString(),
                        Class = (string)reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        sOtherName = reader["sOtherName"].ToString(),
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                    });
                }


            }

            // Reassigning the same collection keeps the grid bound to it, and the count is taken
            // after the reader is finished.
            dataGrid.ItemsSource = AsstStdA;
            RowCount = AsstStdA.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Same as LoadDataYTCS without the Stream filter, so rows from every stream of the class
        /// are loaded together.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            // Clear existing items in DataGrid.ItemsSource
            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {

                string sqlQuery = "SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class";


                SqlCommand command = new SqlCommand(sqlQuery, connection);

                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);

                connection.Open();

                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    AsstStdA.Add(new AsststdA
                    {

                        Id = (int)reader["Id"],
                        ScIN = (string)reader["ScIN"].ToString(),
                        Year = (string)reader["Year"].ToString(),
                        Term = (string)reader["Term"].ToString(),
                        Class = (string)reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        sOtherName = reader["sOtherName"].ToString(),
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                    });

                }
            }

            dataGrid.ItemsSource = AsstStdA;
            RowCount = AsstStdA.Count;
            count.Content = RowCount;

        }

        /// <summary>
        /// The modifier test is an exact match, so Ctrl+Shift+V or Ctrl+Alt+V does not paste.
        /// </summary>
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Check if Ctrl+V was pressed
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Paste the clipboard data into selected cells
                PasteDataIntoSelectedCells();
            }
        }
        /// <summary>
        /// Writes a block of clipboard text into the grid, starting at the first selected cell.
        /// Each line becomes a grid row and each tab-separated value a column.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                // Get the text from the clipboard
                string clipboardText = Clipboard.GetText();
                // Trailing line breaks are trimmed before splitting, so spreadsheet text ending in
                // a newline gives no extra empty row. For example, "a\tb\r\nc\td\r\n" becomes two
                // rows.
                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Split the clipboard text into rows and columns
                string[] rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Get the selected cells
                int startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                // The paste is anchored at the first selected cell. With no selection, this index
                // throws and the catch ends the paste with a message.
                int startColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                // Iterate through each row and assign values to cells
                for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
                {
                    // Rows may have different numbers of values; each one fills only as many
                    // columns as it holds.
                    string[] columns = rows[rowIndex].Split('\t');

                    for (int colIndex = 0; colIndex < columns.Length; colIndex++)
                    {
                        // With the anchor at row 3, column 1, the value in clipboard row 1, column
                        // 1 lands at row 4, column 2.
                        int currentRowIndex = startRowIndex + rowIndex;
                        int currentColumnIndex = startColumnIndex + colIndex;

                        // Values falling past the last row or column are skipped one by one
                        // instead of ending the paste, so the part that fits is still written.
                        if (currentRowIndex >= dataGrid.Items.Count || currentColumnIndex >= dataGrid.Columns.Count)
                            continue;

                        var cell = new DataGridCellInfo(dataGrid.Items[currentRowIndex], dataGrid.Columns[currentColumnIndex]);

                        // Ensure we are working with a DataGridBoundColumn
                        if (cell.Column is DataGridBoundColumn boundColumn)
                        {
                            // Only bound columns whose binding path names a property directly can
                            // take a value. Template columns and dotted paths such as "A.B" find
                            // no property and are skipped.
                            var binding = boundColumn.Binding as Binding;
                            string columnName = binding?.Path.Path;
                            if (columnName != null)
                            {
                                var item = dataGrid.Items[currentRowIndex];
                                PropertyInfo property = item.GetType().GetProperty(columnName);

                                // The text is converted to the property's type, so "12" fits an
                                // int property but "abc" throws. That exception stops the paste at
                                // that cell.
                                if (property != null && property.CanWrite)
                                {
                                    // Set the property of the item in the DataGrid
                                    property.SetValue(item, Convert.ChangeType(columns[colIndex], property.PropertyType));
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
        /// Saves every row in the grid's collection, whether or not it was edited. If nothing has
        /// been loaded, the cast gives null and the handler does nothing.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The awaits resume on the UI thread, so the grid and message boxes can be used
                // after them.
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdA>;

                if (items != null)
                {
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // Each row costs one lookup by Id. A row with no stored match is
                            // inserted as a new record, keeping the Id it carries.
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // Update the existing item with new values
                                context.Entry(existingItem).CurrentValues.SetValues(item);
                                // A column this page does not load is null on the row, so it keeps
                                // its stored value.
                                foreach (var property in context.Entry(existingItem).Properties)
                                {
                                    // A property left unmarked is not written by the update, so
                                    // its stored value stays as it was.
                                    if (property.CurrentValue == null) property.IsModified = false;
                                }
                            }
                            else
                            {
                                // Add new item if it doesn't exist
                                context.AsststdA.Add(item);
                            }
                        }

                        // Save changes to the database
                        await context.SaveChangesAsync();
                        // SaveChangesAsync sends every update and insert in one call. If it
                        // throws, the catch shows the message and this success message is skipped.
                        System.Windows.MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Show an error message
                System.Windows.MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }


    }
}
