/*
 * Shows asststdA rows for a chosen year, term and class, optionally narrowed to one stream, with
 * the principal subject columns and their numbered parts, and lets the user paste into the grid
 * and save. A load fills one observable collection bound to the data grid. Ctrl+V writes
 * tab-separated clipboard text into that collection's items through each column's binding path.
 * Saving reads the items back from ItemsSource and updates or inserts them through an Entity
 * Framework context, so paste and save always work on the rows of the last load. Loading, pasting
 * and saving each report their exceptions in a message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.ObjectModel;
using RalriTor.Data;
using Microsoft.EntityFrameworkCore;
using RalriTor.Models;

namespace RalriTor.Pages.Assessment.Upper
{
    public partial class SubjectsU : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the last loaded row count behind RowCount.
        /// </summary>
        private int _rowCount;

        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged; the count label is
        /// also set directly after each load, so it does not depend on this notification.
        /// </summary>
        public int RowCount
        {
            get { return _rowCount; }
            set
            {
                _rowCount = value;
                OnPropertyChanged(nameof(RowCount));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Created once per page and never replaced. Both load methods clear and refill this same
        /// instance, which keeps the grid's binding after the first load and lets the save loop see
        /// pasted edits.
        /// </summary>
        private ObservableCollection<Models.AsststdA> AsstStdA = new ObservableCollection<Models.AsststdA>();
        public SubjectsU()
        {
            InitializeComponent();
            PopulateYearComboBox();
        }
        /// <summary>
        /// The empty first item lets the year be cleared. After it comes one item per year from the
        /// fixed start year to the clock's current year, ascending, with only the empty item if the
        /// clock year is earlier.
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
            // With no selection the whole conditional chain is null, and the empty item gives an
            // empty string; both fail the IsNullOrEmpty tests below.
            string year = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string term = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string classs = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string stream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && !string.IsNullOrEmpty(stream))
                {
                    // All four values present filters by stream as well.
                    LoadDataYTCS(year, term, classs, stream);
                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    // Reached when no stream is selected or the empty stream item is, meaning all
                    // streams of the class.
                    LoadDataYTC(year, term, classs);
                }
                else
                {
                    // Any missing year, term or class ends here, whether or not a stream is
                    // chosen.
                    System.Windows.Forms.MessageBox.Show("Please select Year, Term, Class, Stream.");
                    return;
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }
        /// <summary>
        /// Fills the collection with the rows matching all four values, then updates the count.
        /// Apart from the Stream filter, it reads the same columns as LoadDataYTC.
        /// </summary>
        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // A missing MyDatabase entry makes the lookup return null, and reading
            // ConnectionString then throws before anything is cleared.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Each filter value is sent as a string parameter through AddWithValue, so the
                // chosen text is compared with the stored columns and never becomes part of the
                // SQL.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", connection);

                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // ScIN, GPM and GPE are not read here. They stay at the model's initial value
                    // on each row, which the save loop's null check relies on to leave them
                    // untouched.
                    AsstStdA.Add(new RalriTor.Models.AsststdA
                    {
                      
                        Id = (int)reader["Id"],
                        Year = reader["Year"].ToString(),
                        Term = reader["Term"].ToString(),
                        Class = reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        sOtherName = reader["sOtherName"].ToString(),

                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),

                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        P11 = reader["P11"].ToString(),
                        P12 = reader["P12"].ToString(),
                        P13 = reader["P13"].ToString(),

                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        P21 = reader["P21"].ToString(),
                        P22 = reader["P22"].ToString(),
                        P23 = reader["P23"].ToString(),

                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),
                        P31 = reader["P31"].ToString(),
                        P32 = reader["P32"].ToString(),
                        P33 = reader["P33"].ToString(),
                        P34 = reader["P34"].ToString()
                    });
                }
            }

            // Only the first load attaches the collection; later assignments of the same instance
            // leave the binding as it is.
            dataGrid.ItemsSource = AsstStdA;
            RowCount = AsstStdA.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Same query and field mapping as LoadDataYTCS without the Stream condition, so rows from
        /// every stream of the class appear together.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // The three filters travel as parameters, so selected text is never joined into
                // the SQL.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class", connection);

                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    AsstStdA.Add(new RalriTor.Models.AsststdA
                    {


                        Id = (int)reader["Id"],
                        Year = reader["Year"].ToString(),
                        Term = reader["Term"].ToString(),
                        Class = reader["Class"].ToString(),
                        Stream = reader["Stream"].ToString(),
                        sFirstName = reader["sFirstName"].ToString(),
                        sLastName = reader["sLastName"].ToString(),
                        sOtherName = reader["sOtherName"].ToString(),

                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),

                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        P11 = reader["P11"].ToString(),
                        P12 = reader["P12"].ToString(),
                        P13 = reader["P13"].ToString(),

                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        P21 = reader["P21"].ToString(),
                        P22 = reader["P22"].ToString(),
                        P23 = reader["P23"].ToString(),

                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),
                        P31 = reader["P31"].ToString(),
                        P32 = reader["P32"].ToString(),
                        P33 = reader["P33"].ToString(),
                        P34 = reader["P34"].ToString()
                    });
                }
            }

            // Rebinding the same instance changes nothing after the first load; the count label
            // and RowCount are refreshed from the new contents.
            dataGrid.ItemsSource = AsstStdA;
            RowCount = AsstStdA.Count;
            count.Content = RowCount;
        }

        private void DataGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+V or Ctrl+Alt+V does not paste.
            if (e.Key == System.Windows.Input.Key.V && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// Each clipboard line fills one grid row and each tab-separated field fills one column,
        /// starting at the first selected cell. Example: anchor row 5, column 4 and a block of
        /// three lines with two fields each writes rows 5 to 7, columns 4 and 5.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                string clipboardText = System.Windows.Clipboard.GetText();

                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Only the trailing newline of a spreadsheet copy is removed, so it adds no extra
                // row, while an empty cell inside the block keeps its row.
                string[] lines = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Get the index of selected CELL not Item 
                int rowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);

                // Offsets use the Columns collection index, not DisplayIndex, so reordered columns
                // receive data in declared order. If no cell is selected, SelectedCells[0] throws
                // and the catch shows the error.
                int colIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Split('\t');

                    for (int j = 0; j < cells.Length; j++)
                    {
                        int targetRowIndex = rowIndex + i;
                        int targetColIndex = colIndex + j;

                        // Anything past the last row or last column is skipped; the other fields
                        // still paste.
                        if (targetRowIndex < dataGrid.Items.Count && targetColIndex < dataGrid.Columns.Count)
                        {
                            DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[targetRowIndex], dataGrid.Columns[targetColIndex]);

                            // Template and other unbound columns receive nothing.
                            DataGridBoundColumn column = cellInfo.Column as DataGridBoundColumn;
                            if (column != null)
                            {
                                System.Windows.Data.Binding binding = column.Binding as System.Windows.Data.Binding;
                                // Only a simple property name matches GetProperty below; a nested
                                // path such as one containing a dot finds no property and the
                                // field is skipped.
                                string columnName = binding?.Path.Path;

                                if (columnName != null)
                                {
                                    var item = dataGrid.Items[targetRowIndex];
                                    var property = item.GetType().GetProperty(columnName);
                                    if (property != null && property.CanWrite)
                                    {
                                        // String properties take the text unchanged. Other types
                                        // go through Convert.ChangeType, and unparsable text
                                        // throws there, leaving earlier fields written and later
                                        // ones not. Pasting into a bound Id column changes which
                                        // stored row the save updates.
                                        property.SetValue(item, Convert.ChangeType(cells[j], property.PropertyType));
                                    }
                                }
                            }
                        }
                    }
                }

                // Rebuilding the view makes the grid show values written by reflection.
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
        /// Uses a new context per click. Each row is looked up by Id; found rows receive the grid
        /// values and missing ones are added, then a single SaveChangesAsync commits all of them.
        /// As an async void handler, its only error path is the catch below.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Before the first load ItemsSource is null, and the click shows no message at
                // all. After a load it is the page's collection; an empty one still reports
                // success with nothing written.
                var items = dataGrid.ItemsSource as ObservableCollection<Models.AsststdA>;
                if (items != null)
                {
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // SetValues matches properties by name between the grid row and
                                // the tracked entity, marking only values that differ as modified.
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
                                // A row whose Id is absent from the table is added as a new
                                // entity.
                                context.AsststdA.Add(item);
                            }
                        }

                        // All updates and inserts go out in this one call. If it throws, the catch
                        // shows the message and the grid keeps the edits so the save can be
                        // retried.
                        await context.SaveChangesAsync();

                        System.Windows.MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }
    }
}
