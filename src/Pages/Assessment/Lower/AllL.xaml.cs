/*
 * Shows lower-level student assessment rows in an editable grid, filtered by year, term, class,
 * stream and subject, with spreadsheet-style cut, paste and delete on cells. The load click
 * handler reads the five combo box selections and passes them to LoadDataLocal, which filters the
 * in-memory rows from StudentDataProvider.lower(). LoadData applies the same filters as a SQL
 * query, and LoadDataFromJson applies them to Data/lower.json. An empty or missing selection means
 * no filter on that field. The save routines act only when the grid's ItemsSource is an
 * ObservableCollection<AsststdL>, which LoadData and LoadDataLocal set by binding AsstStdL.
 */
using RalriTor.Data;
using RalriTor.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class AllL : Page
    {

        private int _rowCount;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value does not
        /// change.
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
        /// One collection lives for the whole page. Each load clears and refills it rather than
        /// replacing it, so the grid's ItemsSource keeps pointing at the same instance between
        /// loads.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();

        List<AsststdL> asstStdList = new List<AsststdL>();

        public AllL()
        {
            InitializeComponent();
            PopulateYearComboBox();

        }



        /// <summary>
        /// Builds the year choices as a blank entry, then every year from 2024 up to and including
        /// the current year. When the current year is 2024, the list holds just the blank entry and
        /// "2024".
        /// </summary>
        private void PopulateYearComboBox()
        {
            // The blank entry yields an empty string, which every loader treats as "no year
            // filter", so choosing it shows all years.
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }
        /// <summary>
        /// A combo box with nothing selected gives null through the ?. operator. The loaders treat
        /// null the same as the blank entry, so that field goes unfiltered.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedSubject = (ComboBoxSubject.SelectedItem as ComboBoxItem)?.Content.ToString();
           
            LoadDataLocal(selectedYear, selectedTerm, selectedClass, selectedStream, selectedSubject);
        }

        /// <summary>
        /// Builds a parameterised SELECT that adds one AND clause per non-empty filter, then reads
        /// every matching row into AsstStdL. It binds that collection to the grid and shows the row
        /// count.
        /// </summary>
        private void LoadData(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdL.Clear();
            // Starting from "WHERE 1=1" lets each filter below append " AND ..." the same way,
            // whether or not an earlier filter was added. With no filters, the query returns the
            // whole table.
            string query = "SELECT * FROM asststdL WHERE 1=1";
            if (!string.IsNullOrEmpty(selectedYear))
            {
                query += " AND Year = @Year";
            }
            if (!string.IsNullOrEmpty(selectedTerm))
            {
                query += " AND Term = @Term";
            }
            if (!string.IsNullOrEmpty(selectedClass))
            {
                query += " AND Class = @Class";
            }
            if (!string.IsNullOrEmpty(selectedStream))
            {
                query += " AND Stream = @Stream";
            }
            if (!string.IsNullOrEmpty(selectedSubject))
            {
                // The single @Subject parameter is compared against all eight optional subject
                // columns, so a student matches if the subject appears in any one of them.
                query += " AND (SUB8 = @Subject OR SUB9 = @Subject OR SUB10 = @Subject OR SUB11 = @Subject OR SUB12 = @Subject OR SUB13 = @Subject OR SUB14 = @Subject OR SUB15 = @Subject)";
            }
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand(query, connection);
                // Parameters are added under exactly the same conditions as the clauses above.
                // This keeps every placeholder in the query paired with a value and adds no unused
                // ones.
                if (!string.IsNullOrEmpty(selectedYear))
                    command.Parameters.AddWithValue("@Year", selectedYear);
                if (!string.IsNullOrEmpty(selectedTerm))
                    command.Parameters.AddWithValue("@Term", selectedTerm);
                if (!string.IsNullOrEmpty(selectedClass))
                    command.Parameters.AddWithValue("@Class", selectedClass);
                if (!string.IsNullOrEmpty(selectedStream))
                    command.Parameters.AddWithValue("@Stream", selectedStream);
                if (!string.IsNullOrEmpty(selectedSubject))
                    command.Parameters.AddWithValue("@Subject", selectedSubject);
                connection.Open();

                // Columns are read by name, so the query's result set must contain every column
                // named in the initializer below. Id must come back as an int for the cast to
                // succeed.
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
                        SUB8 = reader["SUB8"].ToString(),
                        SUB9 = reader["SUB9"].ToString(),
                        SUB10 = reader["SUB10"].ToString(),
                        SUB11 = reader["SUB11"].ToString(),
                        SUB12 = reader["SUB12"].ToString(),
                        SUB13 = reader["SUB13"].ToString(),
                        SUB14 = reader["SUB14"].ToString(),
                        SUB15 = reader["SUB15"].ToString(),
                        ENG1 = reader["ENG1"].ToString(),
                        MAT1 = reader["MAT1"].ToString(),
                        PHY1 = reader["PHY1"].ToString(),
                        CHE1 = reader["CHE1"].ToString(),
                        BIO1 = reader["BIO1"].ToString(),
                        GEO1 = reader["GEO1"].ToString(),
                        HIS1 = reader["HIS1"].ToString(),
                        SUB81 = reader["SUB81"].ToString(),
                        SUB91 = reader["SUB91"].ToString(),
                        SUB101 = reader["SUB101"].ToString(),
                        SUB111 = reader["SUB111"].ToString(),
                        SUB121 = reader["SUB121"].ToString(),
                        SUB131 = reader["SUB131"].ToString(),
                        SUB141 = reader["SUB141"].ToString(),
                        SUB151 = reader["SUB151"].ToString(),
                        ENGE = reader["ENGE"].ToString(),
                        MATE = reader["MATE"].ToString(),
                        PHYE = reader["PHYE"].ToString(),
                        CHEE = reader["CHEE"].ToString(),
                        BIOE = reader["BIOE"].ToString(),
                        GEOE = reader["GEOE"].ToString(),
                        HISE = reader["HISE"].ToString(),
                        SUB8E = reader["SUB8E"].ToString(),
                        SUB9E = reader["SUB9E"].ToString(),
                        SUB10E = reader["SUB10E"].ToString(),
                        SUB11E = reader["SUB11E"].ToString(),
                        SUB12E = reader["SUB12E"].ToString(),
                        SUB13E = reader["SUB13E"].ToString(),
                        SUB14E = reader["SUB14E"].ToString(),
                        SUB15E = reader["SUB15E"].ToString(),
                        ENGI = reader["ENGI"].ToString(),
                        MATI = reader["MATI"].ToString(),
                        PHYI = reader["PHYI"].ToString(),
                        CHEI = reader["CHEI"].ToString(),
                        BIOI = reader["BIOI"].ToString(),
                        GEOI = reader["GEOI"].ToString(),
                        HISI = reader["HISI"].ToString(),
                        SUB8I = reader["SUB8I"].ToString(),
                        SUB9I = reader["SUB9I"].ToString(),
                        SUB10I = reader["SUB10I"].ToString(),
                        SUB11I = reader["SUB11I"].ToString(),
                        SUB12I = reader["SUB12I"].ToString(),
                        SUB13I = reader["SUB13I"].ToString(),
                        SUB14I = reader["SUB14I"].ToString(),
                        SUB15I = reader["SUB15I"].ToString(),
                        sLIN = reader["sLIN"].ToString(), 
                        NEXT_TERM = reader["NEXT_TERM"].ToString()

                    });
                }
            }
            // Rebinding to the refilled collection makes the grid show the new rows. The count
            // label is set from the same collection so both stay in step.
            dataGrid.ItemsSource = AsstStdL;
            count.Content = AsstStdL.Count;
        }

        /// <summary>
        /// Filters the in-memory rows with the same rules as LoadData. An empty or null filter
        /// matches everything, and a non-empty one must equal the field exactly under
        /// case-sensitive string comparison. For example, a year of "2024" with every other filter
        /// blank keeps only rows whose Year is exactly "2024".
        /// </summary>
        private void LoadDataLocal(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            AsstStdL.Clear();
            // Access the provider to get student data
            var filteredData = StudentDataProvider.lower()
                      .Where(student => (string.IsNullOrEmpty(selectedYear) || student.Year == selectedYear) &&
                                        (string.IsNullOrEmpty(selectedTerm) || student.Term == selectedTerm) &&
                                        (string.IsNullOrEmpty(selectedClass) || student.Class == selectedClass) &&
                                        (string.IsNullOrEmpty(selectedStream) || student.Stream == selectedStream) &&
                                        (string.IsNullOrEmpty(selectedSubject) || (new[] { student.SUB8, student.SUB9, student.SUB10, student.SUB11, student.SUB12, student.SUB13, student.SUB14, student.SUB15 }).Contains(selectedSubject)))
                      .ToList();
            // Matches are copied into the existing AsstStdL instead of binding filteredData, so
            // the grid stays bound to the ObservableCollection that the save routines look for.
            foreach (var student in filteredData)
            {
                AsstStdL.Add(student);
            }
            dataGrid.ItemsSource = AsstStdL;
            count.Content = AsstStdL.Count;
        }

           /// <summary>
           /// Reads the whole JSON file, then narrows the list one filter at a time, each Where
           /// keeping only rows that also pass the next check. Unlike the other loaders, it binds a
           /// List, so after this load the ObservableCollection check in SaveData and SaveDataLocal
           /// fails and they write nothing.
           /// </summary>
           private void LoadDataFromJson(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            // The relative path is resolved against the process's current working directory.
            string filePath = @"Data/lower.json";

            if (!File.Exists(filePath))
            {
                MessageBox.Show("data.json file not found.");
                return;
            }

            string jsonContent = File.ReadAllText(filePath);
            List<AsststdL> data = JsonSerializer.Deserialize<List<AsststdL>>(jsonContent);

   

            // Deserialize returns null when the file's JSON is the literal null, so that case is
            // caught here rather than failing later in Where.
            if (data == null)
            {
                MessageBox.Show("Failed to deserialize the data.");
                return;
            }

            if (!string.IsNullOrEmpty(selectedYear))
            {
                data = data.Where(x => x.Year == selectedYear).ToList();
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                data = data.Where(x => x.Term == selectedTerm).ToList();
            }

            if (!string.IsNullOrEmpty(selectedClass))
            {
                data = data.Where(x => x.Class == selectedClass).ToList();
            }

            if (!string.IsNullOrEmpty(selectedStream))
            {
                data = data.Where(x => x.Stream == selectedStream).ToList();
            }

            if (!string.IsNullOrEmpty(selectedSubject))
            {    
                data = data.Where(x => x.SUB8 == selectedSubject || 
                                      x.SUB9 == selectedSubject ||
                                      x.SUB10 == selectedSubject ||
                                      x.SUB11 == selectedSubject ||
                                      x.SUB12 == selectedSubject ||
                                      x.SUB13 == selectedSubject ||
                                      x.SUB14 == selectedSubject ||
                                      x.SUB15 == selectedSubject
                                 ).ToList();
            }

            dataGrid.ItemsSource = data;
            count.Content = data.Count;
        }
        /// <summary>
        /// Ctrl+V and Ctrl+X fire only when Control is the sole modifier, so Ctrl+Shift+V does
        /// nothing. Delete runs whenever the modifiers are not exactly Control, for example alone
        /// or with Shift.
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
        /// Copies the text of each selected cell that renders as a TextBlock, one cell per line, in
        /// SelectedCells order, then clears those cells. Because each value lands on its own line,
        /// cutting two cells from one row and pasting them fills two rows of a single column.
        /// </summary>
        private void CutDataFromSelectedCells()
        {
            if (dataGrid.SelectedCells.Count > 0)
            {
                var sb = new StringBuilder();
                foreach (var cellInfo in dataGrid.SelectedCells)
                {
                    var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item) as TextBlock;
                    if (cellContent != null)
                    {
                        sb.AppendLine(cellContent.Text);
                        // Clear the cell content
                        var binding = (cellInfo.Column as DataGridBoundColumn)?.Binding as Binding;
                        // A cell is cleared only when its column has a Binding and its row object
                        // implements IEditableObject. Other cells are copied but keep their value.
                        if (binding != null && cellInfo.Item is IEditableObject editableItem)
                        {
                            editableItem.BeginEdit();
                            // GetProperty takes the binding path as one property name, so a nested
                            // path such as "A.B" finds nothing and the ?. skips the write.
                            cellInfo.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cellInfo.Item, null);
                            editableItem.EndEdit();
                        }
                    }
                }
                // Trim drops the line break AppendLine left after the last cell, so the clipboard
                // does not end in an empty line.
                Clipboard.SetText(sb.ToString().Trim());
            }
        }

        /// <summary>
        /// Sets the bound property of each selected cell to null, following the same rules as the
        /// clearing step in CutDataFromSelectedCells, but leaves the clipboard untouched.
        /// </summary>
        private void DeleteDataFromSelectedCells()
        {
            foreach (var cellInfo in dataGrid.SelectedCells)
            {
                var binding = (cellInfo.Column as DataGridBoundColumn)?.Binding as Binding;
                if (binding != null && cellInfo.Item is IEditableObject editableItem)
                {
                    editableItem.BeginEdit();
                    cellInfo.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cellInfo.Item, null);
                    editableItem.EndEdit();
                }
            }
        }

        private void PasteDataIntoSelectedCells()
        {
            // Any failure during paste ends it with a message.
            try
            {
                string clipboardContent = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardContent)) return;

                // Split clipboard content by lines
                string[] lines = clipboardContent.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // The paste anchors on the first entry of SelectedCells; with no selection this
                // indexing throws and the catch below shows the error with nothing changed.
                int startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                // Both indices follow the Items and Columns collection order, which is the order
                // the paste offsets below are added to.
                int startColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                // Iterate over the lines and paste data into corresponding cells
                for (int i = 0; i < lines.Length; i++)
                {
                    // Tabs separate the columns within a row. For example, pasting "a\tb" then
                    // "c\td" with the anchor at row 3, column 2 writes a to (3,2), b to (3,3), c
                    // to (4,2) and d to (4,3).
                    string[] values = lines[i].Split('\t');

                    for (int j = 0; j < values.Length; j++)
                    {
                        int rowIndex = startRowIndex + i;
                        int colIndex = startColumnIndex + j;

                        // Values that fall past the last row or column are dropped. The paste
                        // never adds rows or columns.
                        if (rowIndex >= dataGrid.Items.Count || colIndex >= dataGrid.Columns.Count) continue;

                        var cellInfo = new DataGridCellInfo(dataGrid.Items[rowIndex], dataGrid.Columns[colIndex]);

                        var column = cellInfo.Column as DataGridBoundColumn;
                        if (column != null)
                        {
                            var binding = column.Binding as Binding;
                            var propertyName = binding?.Path.Path;

                            if (propertyName != null)
                            {
                                var item = dataGrid.Items[rowIndex];
                                var property = item.GetType().GetProperty(propertyName);
                                if (property != null && property.CanWrite)
                                {
                                    // Convert.ChangeType turns the text into the property's type,
                                    // for example "12" into an int. Text that cannot be converted
                                    // throws and ends the paste in the catch block. Unlike cut and
                                    // delete, this writes without BeginEdit and EndEdit.
                                    property.SetValue(item, Convert.ChangeType(values[j], property.PropertyType), null);
                                }
                            }
                        }
                    }
                }

                // The values were set by reflection on the row objects, so the grid is refreshed
                // to redraw the cells with them.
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
        /// Calls no save routine; it only tells the user that saving is turned off.
        /// </summary>
        private void SaveData_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("The data in this application is for demonstration purposes only. Therefore, updating records is not enabled since there is no database connection. Thank you!","Information",MessageBoxButton.OK,MessageBoxImage.Information);
        }

        /// <summary>
        /// Updates each grid row that has a matching Id in the database and adds rows whose Id is
        /// not found, committing them all in one SaveChangesAsync. Because the method is async
        /// void, callers cannot await it, so errors surface only through the message in the catch
        /// block.
        /// </summary>
        private async void SaveData()
        {
            try
            {
                if (dataGrid.ItemsSource is ObservableCollection<AsststdL> items)
                {
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            var existingItem = await context.AsststdL.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // SetValues copies every matching property of the grid row onto
                                // the tracked entity, marking the changed ones as modified.
                                context.Entry(existingItem).CurrentValues.SetValues(item);
                                // A column this page does not load is null on the row, so it keeps
                                // its stored value.
                                foreach (var property in context.Entry(existingItem).Properties)
                                {
                                    // A cell emptied with Delete or Ctrl+X also holds null by this
                                    // point, so its stored value is left as it was.
                                    if (property.CurrentValue == null) property.IsModified = false;
                                }
                            }
                            else
                            {
                                // A row whose Id has no match is added as a new entity, and its Id
                                // is sent with it when the changes are saved.
                                context.AsststdL.Add(item);
                            }
                        }

                        await context.SaveChangesAsync();
                        MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }
        /// <summary>
        /// Overwrites Data/lower.json with the whole bound collection as compact JSON.
        /// LoadDataFromJson can read this file back.
        /// </summary>
        private void SaveDataLocal()
        {
            try
            {
                if (dataGrid.ItemsSource is ObservableCollection<AsststdL> items)
                {
                    // Serialize the data to JSON
                    string jsonContent = JsonSerializer.Serialize(items);
                    string filePath = @"Data/lower.json";

                    // Write the JSON content to the file
                    File.WriteAllText(filePath, jsonContent);
                    MessageBox.Show("Data saved successfully to data.json!");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the given list to Data/lower.json, indented for readability, replacing whatever
        /// the file held. Serialization runs before the try block, so only file-write errors are
        /// reported by the message below.
        /// </summary>
        private void SaveChangesToJson(List<AsststdL> updatedData)
        {
            string jsonFilePath = @"Data/lower.json";

            // Serialize the updated data to JSON
            string json = JsonSerializer.Serialize(updatedData, new JsonSerializerOptions { WriteIndented = true });

            try
            {
                // Write the updated JSON to the file
                File.WriteAllText(jsonFilePath, json);
                MessageBox.Show("Changes have been saved to data.json");
            }
            catch (Exception e)
            {
                MessageBox.Show("Error saving data to JSON file: " + e.Message);
            }
        }
    }
}
