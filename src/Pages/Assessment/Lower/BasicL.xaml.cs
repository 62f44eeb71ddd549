/*
 * Lists rows of the asststdL table in a data grid, filtered by year, term, class and stream combo
 * boxes, and lets the user edit cells with paste, cut and delete keys before saving the rows back.
 * LoadData_Click picks one of four loaders based on which filters are filled in. Each loader
 * clears the shared AsstStdL collection, reads the matching rows with SqlClient, binds the grid to
 * that collection and updates the row count label. Keyboard edits write straight to the row
 * objects' bound properties by reflection. SaveData_Click then walks the same collection through
 * an AppDbContext, updating rows it finds by Id and adding the rest, so a reload before saving
 * discards edits.
 */
using System;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.ComponentModel;
using RalriTor.Data;
using RalriTor.Models;
using System.Configuration;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class BasicL : System.Windows.Controls.Page
    {
        /// <summary>
        /// Backing field for RowCount, set after each load to the number of rows read.
        /// </summary>
        private int _rowCount;

        /// <summary>
        /// Setting it raises PropertyChanged; the loaders also copy the value into the count label
        /// themselves.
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

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The single collection that every loader refills and binds to the grid. Because grid
        /// edits land on these same objects, SaveData_Click can read the user's changes from it.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();


        public BasicL()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates ComboBoxYear.
            PopulateYearComboBox();
        }

        /// <summary>
        /// The empty first item lets the user leave the year filter out. Then comes one item per
        /// year from a fixed start year through the current year inclusive, so each new year shows
        /// up without a code change.
        /// </summary>
        private void PopulateYearComboBox()
        {
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }

        /// <summary>
        /// An unselected combo box gives null, which the branches below treat like the empty item:
        /// that filter is left out.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // The empty first item yields "", which IsNullOrEmpty treats the same as having no
            // selection.
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                // Only four filter patterns are accepted: all four, year with term and class, year
                // with term, or none, each dropping filters from the right. For example, year,
                // term and stream set with class empty falls through to the message below.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYTCS(selectedYear, selectedTerm, selectedClass, selectedStream);
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYTC(selectedYear, selectedTerm, selectedClass);
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYT(selectedYear, selectedTerm);
                }
                else if (string.IsNullOrEmpty(selectedYear) && string.IsNullOrEmpty(selectedTerm) && string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {
                    // With no filters set, the whole table is loaded.
                    LoadData();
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
        /// Loader for the case where all four filters are set. The selected texts go in as SQL
        /// parameters, not as part of the query text.
        /// </summary>
        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // If "MyDatabase" is absent from the app configuration, the indexer returns null and
            // this line throws; LoadData_Click catches the exception and shows it.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            // Clearing before reading keeps rows from the previous filter out of the new result.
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
                    // Each column is copied by name, so a renamed or missing column throws. A NULL
                    // string column becomes "" because DBNull converts to an empty string. A NULL
                    // Id makes the int cast throw.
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
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                        Gender = reader["Gender"].ToString(),
                    });
                }
            }
            // Rebinding happens after the connection is disposed. The label shows the same count
            // as RowCount, so 37 rows read shows 37.
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Same as LoadDataYTCS without the stream filter, so every stream of the chosen class is
        /// returned.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(@"SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class", connection);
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
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                        Gender = reader["Gender"].ToString(),
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Filters by year and term only, which returns every class and stream for that term.
        /// </summary>
        private void LoadDataYT(string year, string term)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(@"SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term", connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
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
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                        Gender = reader["Gender"].ToString(),
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// With no WHERE clause, every row in the table is read.
        /// </summary>
        private void LoadData()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(@"SELECT * FROM asststdL", connection);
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
                        sPhotoPath = reader["sPhotoPath"].ToString(),
                        House = reader["House"].ToString(),
                        PaymentCode = reader["PaymentCode"].ToString(),
                        Gender = reader["Gender"].ToString(),
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        #region datagrid

        /// <summary>
        /// Modifiers must equal Control exactly, so Ctrl+Shift+V does nothing. Because of the
        /// else-if, Delete is handled only when Ctrl is not held.
        /// </summary>
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.V)
                {
                    PasteDataIntoSelectedCells();
                }
                else if (e.Key == Key.X)
                {
                    CutDataFromSelectedCells();
                }
            }
            else if (e.Key == Key.Delete)
            {
                DeleteDataFromSelectedCells();
            }
        }

        /// <summary>
        /// Copies the shown text of each selected cell, one per line in SelectedCells order, then
        /// clears the bound property. Only cells rendered as a TextBlock are used. A cell is
        /// cleared only when its row object implements IEditableObject, though its text is copied
        /// either way.
        /// </summary>
        private void CutDataFromSelectedCells()
        {
            if (dataGrid.SelectedCells.Count > 0)
            {
                StringBuilder clipboardText = new StringBuilder();

                foreach (var cell in dataGrid.SelectedCells)
                {
                    var cellContent = cell.Column.GetCellContent(cell.Item) as TextBlock;
                    if (cellContent != null)
                    {
                        clipboardText.AppendLine(cellContent.Text);
                        var binding = (cell.Column as System.Windows.Controls.DataGridBoundColumn)?.Binding as Binding;
                        if (binding != null && cell.Item is IEditableObject editableItem)
                        {
                            editableItem.BeginEdit();
                            // The property is found by the binding's path name. A nested path such
                            // as "A.B" matches no property, so the ?. leaves the cell unchanged.
                            cell.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cell.Item, null);
                            editableItem.EndEdit();
                        }
                    }
                }

                // Trim drops the final newline that AppendLine added after the last value.
                System.Windows.Clipboard.SetText(clipboardText.ToString().Trim());
            }
        }

        /// <summary>
        /// Clears the same cells that a cut would, but copies nothing to the clipboard. Rows whose
        /// object is not an IEditableObject are left as they are.
        /// </summary>
        private void DeleteDataFromSelectedCells()
        {
            foreach (var cell in dataGrid.SelectedCells)
            {
                var binding = (cell.Column as System.Windows.Controls.DataGridBoundColumn)?.Binding as Binding;
                if (binding != null && cell.Item is IEditableObject editableItem)
                {
                    editableItem.BeginEdit();
                    cell.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cell.Item, null);
                    editableItem.EndEdit();
                }
            }
        }

        private void PasteDataIntoSelectedCells()
        {
            try
            {
                string clipboardText = System.Windows.Clipboard.GetText();
                // An empty or whitespace-only clipboard leaves the grid untouched.
                if (string.IsNullOrWhiteSpace(clipboardText)) return;

                // Only the trailing newline is dropped. An empty cell inside the block stays a
                // row, so later values keep their rows.
                string[] clipboardRows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // The first selected cell is the top-left anchor. With nothing selected,
                // SelectedCells[0] throws and the catch below reports it.
                int selectedRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                int selectedColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < clipboardRows.Length; i++)
                {
                    // Values are tab-separated, as a spreadsheet copies them. For example, "a\tb"
                    // over "c\td" anchored at row 2, column 1 writes a to (2,1), b to (2,2), c to
                    // (3,1) and d to (3,2).
                    string[] clipboardColumns = clipboardRows[i].Split('\t');
                    for (int j = 0; j < clipboardColumns.Length; j++)
                    {
                        int currentRowIndex = selectedRowIndex + i;
                        int currentColumnIndex = selectedColumnIndex + j;

                        // The break only ends the current clipboard row. Values past the right
                        // edge are dropped, and every row past the last grid row breaks at once,
                        // so nothing new is added.
                        if (currentRowIndex >= dataGrid.Items.Count || currentColumnIndex >= dataGrid.Columns.Count)
                        {
                            // Prevent index out of range exception
                            break;
                        }

                        // Row and column indices follow the Items and Columns collection order.
                        DataGridCellInfo cell = new DataGridCellInfo(dataGrid.Items[currentRowIndex], dataGrid.Columns[currentColumnIndex]);
                        if (cell.Column is System.Windows.Controls.DataGridBoundColumn column)
                        {
                            Binding binding = column.Binding as Binding;
                            string path = binding?.Path.Path;
                            if (path != null)
                            {
                                object item = dataGrid.Items[currentRowIndex];
                                PropertyInfo property = item.GetType().GetProperty(path);
                                // Read-only properties and columns without a bound path are
                                // skipped silently.
                                if (property != null && property.CanWrite)
                                {
                                    // Convert string to the appropriate type
                                    property.SetValue(item, Convert.ChangeType(clipboardColumns[j], property.PropertyType));
                                }
                            }
                        }
                    }
                }

                // Refresh the data grid
                dataGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Cells written before the failure keep their new values, so they are redrawn.
                dataGrid.Items.Refresh();
                // Cells pasted before the failure are not rolled back.
                System.Windows.MessageBox.Show("An error occurred while pasting data: " + ex.Message);
            }
        }

        /// <summary>
        /// An async void event handler: the awaits keep the window responsive, and the try around
        /// them catches any exception thrown while the database is awaited.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the edited data from the DataGrid
                
                    if (dataGrid.ItemsSource is ObservableCollection<AsststdL> items)
                {
                    // A new context for each save, disposed when it finishes, so nothing tracked
                    // carries over between saves.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // Find the corresponding item in the context
                            var existingItem = await context.AsststdL.FindAsync(item.Id);

                            if (existingItem != null)
                            {
                                // Update the existing item with the edited values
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
                                // Add the new item to the context
                                context.AsststdL.Add(item);
                            }
                        }
                        // Save changes to the database
                        await context.SaveChangesAsync();

                        // Show a success message
                        System.Windows.MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Handle any exceptions here
                System.Windows.MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }

        #endregion
    }

}
