/*
 * Loads rows of the asststdL table for a chosen year, term, class and optional stream into an
 * editable DataGrid, lets the user paste tab-separated blocks from the clipboard into it, and
 * writes the edited rows back. Loading runs plain parameterised SQL through SqlConnection and
 * refills one shared ObservableCollection that becomes the grid's ItemsSource. Pasting writes
 * straight into the properties of those row objects through each column's binding path. Saving
 * reads the rows back out of ItemsSource and merges them through an Entity Framework Core context,
 * so a load has to come before a save does anything.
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
using System.Windows.Threading;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class SubjectsL : Page
    {
        /// <summary>
        /// The one collection reused by every load. It is cleared and refilled in place rather than
        /// replaced, so the grid keeps pointing at the same instance across loads.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();

        public SubjectsL()
        {
            InitializeComponent();
        }

        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // A combo with no selection, or with an item that is not a ComboBoxItem, yields null
            // here, which the checks below treat as not chosen.
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                // Year, term and class are required, and stream only narrows the result. For
                // example, all four chosen filters by stream, three chosen with no stream loads
                // every stream, and a missing class shows the prompt.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYTCS(selectedYear, selectedTerm, selectedClass, selectedStream);
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYTC(selectedYear, selectedTerm, selectedClass);
                }
                else
                {
                    // The grid keeps whatever rows it showed before.
                    System.Windows.Forms.MessageBox.Show("Please select Year, Term, Class, Stream.");
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }

        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // Reads the connection string entry named MyDatabase from the application
            // configuration. If that entry is absent the lookup gives null and the property access
            // throws, which LoadData_Click reports.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // The selections are passed as parameters and compared with the columns as the
                // combo texts.
                string query = "SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream";
                SqlCommand command = new SqlCommand(query, connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // Each result row maps to one object. Id is cast to int, so a non-integer
                    // value throws and stops the load. Every other column goes through ToString,
                    // so a database NULL becomes an empty string. Properties not assigned here
                    // keep their defaults on the object, which the save step depends on.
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
                        NEXT_TERM = reader["NEXT_TERM"].ToString(),
                        SUB8 = reader["SUB8"].ToString(),
                        SUB9 = reader["SUB9"].ToString(),
                        SUB10 = reader["SUB10"].ToString(),
                        SUB11 = reader["SUB11"].ToString(),
                        SUB12 = reader["SUB12"].ToString(),
                        SUB13 = reader["SUB13"].ToString(),
                        SUB14 = reader["SUB14"].ToString(),
                        SUB15 = reader["SUB15"].ToString(),
                    });
                }
            }
            // Rebinding to the same instance points the grid at the collection even on the first
            // load, when nothing was bound yet.
            dataGrid.ItemsSource = AsstStdL;
        }

        /// <summary>
        /// Same as LoadDataYTCS but across all streams of the class.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Without the stream condition, rows from every stream of the class come back, and
                // each row still carries its own Stream value.
                string query = "SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class";
                SqlCommand command = new SqlCommand(query, connection);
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
                        NEXT_TERM = reader["NEXT_TERM"].ToString(),
                        SUB8 = reader["SUB8"].ToString(),
                        SUB9 = reader["SUB9"].ToString(),
                        SUB10 = reader["SUB10"].ToString(),
                        SUB11 = reader["SUB11"].ToString(),
                        SUB12 = reader["SUB12"].ToString(),
                        SUB13 = reader["SUB13"].ToString(),
                        SUB14 = reader["SUB14"].ToString(),
                        SUB15 = reader["SUB15"].ToString(),
                        
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL;
        }

        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Control on its own matches, so Ctrl+Shift+V does not trigger the paste.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        private void PasteDataIntoSelectedCells()
        {
            // Any failure ends the paste with a message. Cells already written before the failure
            // keep their new values.
            try
            {
                string clipboardText = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Only a spreadsheet's trailing newline is removed. An empty cell inside the block
                // still uses up its grid row.
                string[] rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // The paste is anchored at the first selected cell. With nothing selected,
                // SelectedCells[0] throws and the paste is dropped with a message.
                int startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                int startColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int rowIndex = 0; rowIndex < rows.Length; rowIndex++)
                {
                    // Tab-separated cells map to consecutive columns. For example, the clipboard
                    // text "a\tb\nc" pasted at row 2, column 1 sets (2,1)=a, (2,2)=b and (3,1)=c.
                    string[] cells = rows[rowIndex].Split('\t');
                    for (int colIndex = 0; colIndex < cells.Length; colIndex++)
                    {
                        int currentRowIndex = startRowIndex + rowIndex;
                        int currentColIndex = startColumnIndex + colIndex;

                        // Cells past the last row or column are skipped, and no rows are added. A
                        // three-row block pasted on the last row writes only its first line.
                        if (currentRowIndex >= dataGrid.Items.Count || currentColIndex >= dataGrid.Columns.Count)
                            continue;

                        var cellInfo = new DataGridCellInfo(dataGrid.Items[currentRowIndex], dataGrid.Columns[currentColIndex]);

                        // Only bound columns with a plain binding path can be written, so template
                        // columns are left untouched.
                        if (cellInfo.Column is DataGridBoundColumn boundColumn)
                        {
                            var binding = boundColumn.Binding as System.Windows.Data.Binding;
                            var propertyPath = binding?.Path.Path;
                            if (propertyPath != null)
                            {
                                var dataItem = dataGrid.Items[currentRowIndex];
                                // The path is looked up as a single property name on the row
                                // object. A dotted path finds no property and the cell is skipped.
                                var propertyInfo = dataItem.GetType().GetProperty(propertyPath);
                                if (propertyInfo != null && propertyInfo.CanWrite)
                                {
                                    // The clipboard text is converted to the property's type. Text
                                    // stays as it is for string properties, while text that cannot
                                    // convert, such as "abc" into an int, throws and ends the
                                    // paste.
                                    propertyInfo.SetValue(dataItem, Convert.ChangeType(cells[colIndex], propertyInfo.PropertyType), null);
                                }
                            }
                        }
                    }
                }

                // Redraws the grid from the changed row objects.
                dataGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Cells written before the failure keep their new values, so they are redrawn.
                dataGrid.Items.Refresh();
                System.Windows.MessageBox.Show("An error occurred while pasting data: " + ex.Message);
            }
        }

        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rows are taken from the grid's current ItemsSource, so pasted and typed edits on
                // those objects are what gets saved.
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdL>;
                if (items != null)
                {
                    // One context serves the whole save. Changes are only tracked until the single
                    // SaveChangesAsync below, so a failure during the lookups writes nothing to
                    // the database.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // Find the existing record in the database
                            var existingItem = await context.AsststdL.FindAsync(item.Id);

                            if (existingItem != null)
                            {
                                // Update the existing record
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
                                // Add new record if it doesn't exist
                                context.AsststdL.Add(item);
                            }
                        }

                        // Every update and insert gathered above is sent here in one call.
                        await context.SaveChangesAsync();
                        // The message appears only once the save has completed.
                        MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Because the handler is async void, this catch is what reports failures from the
                // awaited lookups and from the save itself.
                MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }
    }
}
