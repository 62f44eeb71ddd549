/*
 * Lets a user pick a year, term and class, reads the matching asststdA rows over a plain SQL
 * connection into one observable collection shown in the data grid, and writes grid edits back
 * through an Entity Framework context. The collection is the state every step shares: a load
 * clears and refills it, Ctrl+V writes tab-separated clipboard text into its items by reflection
 * on each column's binding path, and a save reads it back through the grid's ItemsSource. Paste
 * and save therefore act on whatever the last load returned. Loading, pasting and saving each
 * report their exceptions in a message box.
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
    public partial class GPA : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing value for RowCount; it is set only from the row count after a load.
        /// </summary>
        private int _rowCount;

        /// <summary>
        /// Raises PropertyChanged on every set, even to the same value, for anything bound to it;
        /// the count label is also assigned directly after each load.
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
        /// One instance for the page's lifetime. After the first load the grid stays bound to it,
        /// so later loads clear and refill it in place, pasted edits change its items, and saving
        /// reads those same items.
        /// </summary>
        private ObservableCollection<Models.AsststdA> AsstStdA = new ObservableCollection<Models.AsststdA>();
        public GPA()
        {
            InitializeComponent();
            PopulateYearComboBox();
        }
        /// <summary>
        /// Puts an empty item first so the year can be cleared, then one item per year from the
        /// fixed start year up to the clock's current year, in order. If the clock year is earlier
        /// than the start year, only the empty item exists.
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
            // Nothing selected gives null through the conditional access, and the empty item gives
            // an empty string; IsNullOrEmpty below treats both as unselected.
            string year = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string term = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string classs = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string stream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && !string.IsNullOrEmpty(stream))
                {
                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    // No stream selected, or the empty stream item, loads every stream of the class.
                    LoadDataYTC(year, term, classs);
                }
                else
                {
                    // Reached whenever year, term or class is missing, whatever the stream.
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
        /// Replaces the collection's contents with every asststdA row matching the three values,
        /// across all streams, then shows the count. Its exceptions go to the caller's catch.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            // If no connection string named MyDatabase is configured, the lookup gives null and
            // reading ConnectionString throws before the collection is cleared.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // The filters go in as parameters, so the selected text never becomes part of the
                // SQL. AddWithValue sends each one as a string, compared with the stored Year,
                // Term and Class columns.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class", connection);

                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // A NULL column becomes an empty string through DBNull's ToString, so every
                    // property read here is non-null and is written back on save. Id is cast
                    // directly and throws if it is NULL or not an int.
                    AsstStdA.Add(new RalriTor.Models.AsststdA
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

                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),

                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),

                        GPM = reader["GPM"].ToString(),
                        GPE = reader["GPE"].ToString()
                    });
                }
            }

            // Reassigning the same instance keeps the binding; only the first load actually
            // attaches the collection to the grid.
            dataGrid.ItemsSource = AsstStdA;
            RowCount = AsstStdA.Count;
            count.Content = RowCount;
        }

        private void DataGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Ctrl on its own counts: with Shift or Alt also held, Modifiers differs and the
            // paste is skipped.
            if (e.Key == System.Windows.Input.Key.V && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// Lines of the clipboard text are rows and tab-separated fields are columns, written right
        /// and down from the first selected cell. Example: an anchor at row 3, column 2 and two
        /// lines of three fields fill rows 3 and 4, columns 2 to 4.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                string clipboardText = System.Windows.Clipboard.GetText();

                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Only the trailing newline is dropped. An empty cell inside the block keeps
                // its grid row.
                string[] lines = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Get the index of selected CELL not Item 
                int rowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);

                // Column offsets follow the Columns collection order, not DisplayIndex, so after a
                // user drags columns the block lands by declared order. With no cell selected,
                // SelectedCells[0] throws and the catch reports it.
                int colIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < lines.Length; i++)
                {
                    string[] cells = lines[i].Split('\t');

                    for (int j = 0; j < cells.Length; j++)
                    {
                        int targetRowIndex = rowIndex + i;
                        int targetColIndex = colIndex + j;

                        // Fields past the last row or column are dropped; the rest of the block
                        // still pastes.
                        if (targetRowIndex < dataGrid.Items.Count && targetColIndex < dataGrid.Columns.Count)
                        {
                            DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[targetRowIndex], dataGrid.Columns[targetColIndex]);

                            // A column that is not a bound column, such as a template column,
                            // receives nothing.
                            DataGridBoundColumn column = cellInfo.Column as DataGridBoundColumn;
                            if (column != null)
                            {
                                System.Windows.Data.Binding binding = column.Binding as System.Windows.Data.Binding;
                                // GetProperty needs a plain property name, so a dotted path finds
                                // nothing and that field is skipped.
                                string columnName = binding?.Path.Path;

                                if (columnName != null)
                                {
                                    var item = dataGrid.Items[targetRowIndex];
                                    var property = item.GetType().GetProperty(columnName);
                                    if (property != null && property.CanWrite)
                                    {
                                        // A string property takes the text as it is. Any other
                                        // type is parsed by Convert.ChangeType, and text that does
                                        // not parse throws, which ends the paste at that field.
                                        // Text pasted into a bound Id column changes which stored
                                        // row the save matches.
                                        property.SetValue(item, Convert.ChangeType(cells[j], property.PropertyType));
                                    }
                                }
                            }
                        }
                    }
                }

                // The grid redraws values set by reflection when its view is rebuilt here.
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
        /// Opens a new context for each click and looks up each row by Id. Matching rows are copied
        /// onto the tracked entities and the rest are added, then one SaveChangesAsync call commits
        /// them. With a fresh context, each lookup can cost a database round trip per row.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ItemsSource is null before the first load, which leads to the message below.
                // After a load it is the page's collection, and an empty one still reaches the
                // success message with nothing written.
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
                                // SetValues copies same-named properties from the grid row onto
                                // the tracked entity and marks as modified those whose values
                                // differ.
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
                                // A row whose Id is not found in the table is added as a new
                                // entity.
                                context.AsststdA.Add(item);
                            }
                        }

                        // Updates and inserts are sent together. If this throws, the catch reports
                        // it and the grid keeps its edits for another attempt.
                        await context.SaveChangesAsync();

                        System.Windows.MessageBox.Show("Data saved successfully!");
                    }
                }

                else
                {
                    System.Windows.MessageBox.Show("No data to save.");
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }

        private void ComboBoxSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
