/*
 * Loads assessment rows into a data grid, filtered by year, term, class, stream and subject, and
 * shows how many rows matched. LoadData_Click reads the five combo boxes and passes them to
 * LoadDataLocal, which filters the in-memory rows from StudentDataProvider.upper(); the two
 * LoadData methods and LoadDataFromJson apply the same filter rules to SQL Server and to a JSON
 * file. All loaders except the JSON one clear and refill the shared AsstStdA collection and bind
 * it to dataGrid. Ctrl+V pastes tab-separated clipboard text into cells through reflection on each
 * column's binding path. SaveData writes the bound rows through AppDbContext, but the save button
 * only shows a notice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.EntityFrameworkCore;
using RalriTor.Data;
using RalriTor.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalriTor.Pages.Assessment.Upper
{
    public partial class AllU : Page
    {
        /// <summary>
        /// Backing field for RowCount; only the RowCount setter writes it.
        /// </summary>
        private int _rowCount;
        public int RowCount
        {
            get { return _rowCount; }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one.
            set
            {
                _rowCount = value;
                OnPropertyChanged(nameof(RowCount));
            }
        }

        /// <summary>
        /// Raised only by OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call skips raising the event when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Shared row buffer that LoadData, its filtered overload and LoadDataLocal clear, refill
        /// and bind to dataGrid. The grid sees each Add as it happens because it is bound to this
        /// same instance. SaveData reads it back through dataGrid.ItemsSource.
        /// </summary>
        private ObservableCollection<AsststdA> AsstStdA = new ObservableCollection<AsststdA>();
        
        public AllU()
        {
            InitializeComponent();
            // Fills the year list during construction, so the list is fixed for the page's
            // lifetime and is not refreshed if the year changes while it is open.
            PopulateYearComboBox();
        }

        /// <summary>
        /// Year items run from 2024 up to the current year inclusive, after one blank item. For
        /// example, in 2026 the list is "", "2024", "2025", "2026". Before 2024 the loop adds
        /// nothing and only the blank item remains.
        /// </summary>
        private void PopulateYearComboBox()
        {
            // The blank item yields an empty string, which every loader treats as "no year
            // filter".
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }



        /// <summary>
        /// A combo box with no selection gives null and the blank year item gives "". The loaders
        /// treat both as "no filter" for that field.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedSubject = (ComboBoxSubject.SelectedItem as ComboBoxItem)?.Content.ToString();

            // Loading goes to the in-memory provider, not to the database or the JSON file.
            LoadDataLocal(selectedYear, selectedTerm, selectedClass, selectedStream, selectedSubject);
        }


        /// <summary>
        /// Loads every row of asststdA with no filter and binds the result to dataGrid.
        /// </summary>
        private void LoadData()
        {
            // The connection string named MyDatabase must exist in the application configuration,
            // or the indexer returns null and the .ConnectionString access throws.
            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            // The buffer is cleared before the query runs, so if opening or reading fails the grid
            // is left empty.
            AsstStdA.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdA", conn);
                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Text columns go through ToString, so a database NULL (DBNull) becomes an
                    // empty string, not null. Id is cast directly and throws if the column is not
                    // an int.
                    AsstStdA.Add(new AsststdA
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

                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),
                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        P11 = reader["P11"].ToString(),
                        P12 = reader["P12"].ToString(),
                        P13 = reader["P13"].ToString(),
                        P21 = reader["P21"].ToString(),
                        P22 = reader["P22"].ToString(),
                        P23 = reader["P23"].ToString(),
                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        P31 = reader["P31"].ToString(),
                        P32 = reader["P32"].ToString(),
                        P33 = reader["P33"].ToString(),
                        P34 = reader["P34"].ToString(),
                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),
                        GPM = reader["GPM"].ToString(),
                        S2M = reader["S2M"].ToString(),
                        P11M = reader["P11M"].ToString(),
                        P12M = reader["P12M"].ToString(),
                        P13M = reader["P13M"].ToString(),
                        P21M = reader["P21M"].ToString(),
                        P22M = reader["P22M"].ToString(),
                        P23M = reader["P23M"].ToString(),
                        P31M = reader["P31M"].ToString(),
                        P32M = reader["P32M"].ToString(),
                        P33M = reader["P33M"].ToString(),
                        P34M = reader["P34M"].ToString(),
                        GPE = reader["GPE"].ToString(),
                        S2E = reader["S2E"].ToString(),
                        P11E = reader["P11E"].ToString(),
                        P12E = reader["P12E"].ToString(),
                        P13E = reader["P13E"].ToString(),
                        P21E = reader["P21E"].ToString(),
                        P22E = reader["P22E"].ToString(),
                        P23E = reader["P23E"].ToString(),
                        P31E = reader["P31E"].ToString(),
                        P32E = reader["P32E"].ToString(),
                        P33E = reader["P33E"].ToString(),
                        P34E = reader["P34E"].ToString(),
                        GPI = reader["GPI"].ToString(),
                        S2I = reader["S2I"].ToString(),
                        P11I = reader["P11I"].ToString(),
                        P12I = reader["P12I"].ToString(),
                        P13I = reader["P13I"].ToString(),
                        P21I = reader["P21I"].ToString(),
                        P22I = reader["P22I"].ToString(),
                        P23I = reader["P23I"].ToString(),
                        P31I = reader["P31I"].ToString(),
                        P32I = reader["P32I"].ToString(),
                        P33I = reader["P33I"].ToString(),
                        P34I = reader["P34I"].ToString(),
                        SUB2I = reader["SUB2I"].ToString(),
                        SUB2M = reader["SUB2M"].ToString(),
                        SUB2E = reader["SUB2E"].ToString(),
                        NEXT_TERM = reader["NEXT_TERM"].ToString()
                    });
                }
            }

            // The count label shows the number of rows loaded, not the number visible after any
            // grid-side sorting or filtering.
            dataGrid.ItemsSource = AsstStdA;
            count.Content = AsstStdA.Count;

        }

        /// <summary>
        /// Same read as the parameterless LoadData, but narrowed by whichever filters are
        /// non-empty.
        /// </summary>
        private void LoadData(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;

            AsstStdA.Clear();

            // Starting from "WHERE 1=1" lets each filter be appended as " AND ..." without
            // tracking whether it is the first condition. For example, year "2024" plus a subject
            // gives "... WHERE 1=1 AND Year = @Year AND (SUBSIDIARY2 = @Subject OR ...)".
            string query = "SELECT * FROM asststdA WHERE 1=1";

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
                // A subject matches if it appears in any of the four subject columns. One @Subject
                // parameter serves all four placeholders.
                query += " AND (SUBSIDIARY2 = @Subject OR PRINCIPAL1 = @Subject OR PRINCIPAL2 = @Subject OR PRINCIPAL3 = @Subject )";
            }

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(query, conn);

                // Each parameter is added under exactly the same condition as its clause above.
                // The SQL placeholders and the parameters must stay in step, or the command fails
                // on an undeclared variable. Values are passed as parameters, not concatenated
                // into the text.
                if (!string.IsNullOrEmpty(selectedYear)) cmd.Parameters.AddWithValue("@Year", selectedYear);
                if (!string.IsNullOrEmpty(selectedTerm)) cmd.Parameters.AddWithValue("@Term", selectedTerm);
                if (!string.IsNullOrEmpty(selectedClass)) cmd.Parameters.AddWithValue("@Class", selectedClass);
                if (!string.IsNullOrEmpty(selectedStream)) cmd.Parameters.AddWithValue("@Stream", selectedStream);
                if (!string.IsNullOrEmpty(selectedSubject)) cmd.Parameters.AddWithValue("@Subject", selectedSubject);


                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    AsstStdA.Add(new AsststdA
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

                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),
                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        P11 = reader["P11"].ToString(),
                        P12 = reader["P12"].ToString(),
                        P13 = reader["P13"].ToString(),
                        P21 = reader["P21"].ToString(),
                        P22 = reader["P22"].ToString(),
                        P23 = reader["P23"].ToString(),
                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        P31 = reader["P31"].ToString(),
                        P32 = reader["P32"].ToString(),
                        P33 = reader["P33"].ToString(),
                        P34 = reader["P34"].ToString(),
                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),
                        GPM = reader["GPM"].ToString(),
                        S2M = reader["S2M"].ToString(),
                        P11M = reader["P11M"].ToString(),
                        P12M = reader["P12M"].ToString(),
                        P13M = reader["P13M"].ToString(),
                        P21M = reader["P21M"].ToString(),
                        P22M = reader["P22M"].ToString(),
                        P23M = reader["P23M"].ToString(),
                        P31M = reader["P31M"].ToString(),
                        P32M = reader["P32M"].ToString(),
                        P33M = reader["P33M"].ToString(),
                        P34M = reader["P34M"].ToString(),
                        GPE = reader["GPE"].ToString(),
                        S2E = reader["S2E"].ToString(),
                        P11E = reader["P11E"].ToString(),
                        P12E = reader["P12E"].ToString(),
                        P13E = reader["P13E"].ToString(),
                        P21E = reader["P21E"].ToString(),
                        P22E = reader["P22E"].ToString(),
                        P23E = reader["P23E"].ToString(),
                        P31E = reader["P31E"].ToString(),
                        P32E = reader["P32E"].ToString(),
                        P33E = reader["P33E"].ToString(),
                        P34E = reader["P34E"].ToString(),
                        GPI = reader["GPI"].ToString(),
                        S2I = reader["S2I"].ToString(),
                        P11I = reader["P11I"].ToString(),
                        P12I = reader["P12I"].ToString(),
                        P13I = reader["P13I"].ToString(),
                        P21I = reader["P21I"].ToString(),
                        P22I = reader["P22I"].ToString(),
                        P23I = reader["P23I"].ToString(),
                        P31I = reader["P31I"].ToString(),
                        P32I = reader["P32I"].ToString(),
                        P33I = reader["P33I"].ToString(),
                        P34I = reader["P34I"].ToString(),
                        SUB2I = reader["SUB2I"].ToString(),
                        SUB2M = reader["SUB2M"].ToString(),
                        SUB2E = reader["SUB2E"].ToString(),
                        NEXT_TERM = reader["NEXT_TERM"].ToString()
                    });
                }
            }

            // The ItemsSource is reassigned to the same collection, so SaveData's cast to
            // ObservableCollection still succeeds after this load.
            dataGrid.ItemsSource = AsstStdA;
            count.Content = AsstStdA.Count;


        }



        /// <summary>
        /// In-memory counterpart of the filtered SQL load. A field filter applies only when its
        /// value is non-empty, and comparisons are exact, case-sensitive string equality.
        /// </summary>
        private void LoadDataLocal(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            // Clearing happens before the provider is queried, so the grid shows no rows from the
            // previous load while the new list is built.
            AsstStdA.Clear();

            // Retrieve the data from the StudentDataProvider class
            var students = StudentDataProvider.upper()
                .Where(student =>
                    (string.IsNullOrEmpty(selectedYear) || student.Year == selectedYear) &&
                    (string.IsNullOrEmpty(selectedTerm) || student.Term == selectedTerm) &&
                    (string.IsNullOrEmpty(selectedClass) || student.Class == selectedClass) &&
                    (string.IsNullOrEmpty(selectedStream) || student.Stream == selectedStream) &&
                    (string.IsNullOrEmpty(selectedSubject) ||
                        new[] { student.SUBSIDIARY2, student.PRINCIPAL1, student.PRINCIPAL2, student.PRINCIPAL3 }.Contains(selectedSubject)))
                .ToList();

            // Rows are added one at a time into the shared collection, which raises a change
            // notification for each row.
            foreach (var student in students)
            {
                AsstStdA.Add(student);
            }

            dataGrid.ItemsSource = AsstStdA;
            count.Content = AsstStdA.Count;
        }




        /// <summary>
        /// Reads Data/upper.json and applies the same filters, but binds a new List instead of
        /// AsstStdA. Because of that, SaveData's cast to ObservableCollection yields null after
        /// this load and nothing is saved.
        /// </summary>
        private void LoadDataFromJson(string selectedYear, string selectedTerm, string selectedClass, string selectedStream, string selectedSubject)
        {
            // Constructing the path to the upper.json file
            string filePath = @"Data/upper.json";

            // The relative path resolves against the process's current directory, not necessarily
            // the executable's folder.
            if (!File.Exists(filePath))
            {
                MessageBox.Show("data.json file not found.");
                return;
            }

            // Reading the content of the JSON file
            string jsonContent = File.ReadAllText(filePath);

            // Deserializing the JSON content to a list of AsststdA
            var allData = JsonSerializer.Deserialize<List<AsststdA>>(jsonContent);

            // Deserialize returns null when the file contains the JSON literal null. Malformed
            // JSON throws instead and is not caught here.
            if (allData == null)
            {
                MessageBox.Show("Failed to deserialize the data.");
                return;
            }

            // Filtering the data based on the provided filters 


            #region Filters

            if (!string.IsNullOrEmpty(selectedYear))
            {
                // Each filter narrows the previous result and copies it into a new list, so the
                // filters combine as AND.
                allData = allData.Where(x => x.Year == selectedYear).ToList();
            }
            if (!string.IsNullOrEmpty(selectedTerm))
            {
                allData = allData.Where(x => x.Term == selectedTerm).ToList();
            }
            if (!string.IsNullOrEmpty(selectedClass))
            {
                allData = allData.Where(x => x.Class == selectedClass).ToList();
            }
            if (!string.IsNullOrEmpty(selectedStream))
            {
                allData = allData.Where(x => x.Stream == selectedStream).ToList();
            }
            if (!string.IsNullOrEmpty(selectedSubject))
            {
                // As in the other loaders, a row matches when any one of its four subject columns
                // equals the selected subject.
                allData = allData.Where(x => x.SUBSIDIARY2 == selectedSubject || x.PRINCIPAL1 == selectedSubject || x.PRINCIPAL2 == selectedSubject || x.PRINCIPAL3 == selectedSubject).ToList();
            }



            #endregion Filters

            // Setting the DataGrid's source to the filtered data
            dataGrid.ItemsSource = allData;
            // AsstStdA is not cleared on this path, so it still holds whatever an earlier load put
            // there.
            count.Content = allData.Count;
        }


        /// <summary>
        /// Only Ctrl+V with no other modifier triggers a paste; Ctrl+Shift+V does not.
        /// </summary>
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// Writes a block of tab-separated clipboard text into the grid, starting at the selected
        /// cell and going right and down. For example, "A\tB\nC\tD" pasted with the anchor at row
        /// 2, column 5 writes rows 2–3 and columns 5–6. Cells that fall past the last row or column
        /// are skipped.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            // Any failure, such as no selected cell or a value that fails conversion, ends the
            // paste with a message. Cells written before the failure keep their new values.
            try
            {
                // Get the clipboard text (values copied from the other spreadsheet)
                string clipboardText = Clipboard.GetText();

                // Clipboard.GetText returns an empty string when the clipboard holds no text, so a
                // non-text clipboard ends the paste here.
                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Split clipboard text into rows and columns
                string[] rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Determine the starting cell (the currently selected cell in the DataGrid)
                var selectedCellInfo = dataGrid.SelectedCells[0];
                // The first entry of SelectedCells is the anchor. With no selection, the [0]
                // access throws and the catch block reports it.
                int startRowIndex = dataGrid.Items.IndexOf(selectedCellInfo.Item);
                // This is the position in the Columns collection, not the on-screen DisplayIndex.
                // If columns have been reordered, pasted values follow collection order.
                int startColumnIndex = dataGrid.Columns.IndexOf(selectedCellInfo.Column);

                // Paste the data
                for (int rowIdx = 0; rowIdx < rows.Length; rowIdx++)
                {
                    // An empty line in the middle of the text splits into one empty string, which
                    // is written into the anchor column of that row.
                    string[] cols = rows[rowIdx].Split('\t');

                    for (int colIdx = 0; colIdx < cols.Length; colIdx++)
                    {
                        int targetRowIndex = startRowIndex + rowIdx;
                        int targetColumnIndex = startColumnIndex + colIdx;

                        // Clips the block at the grid's edges instead of failing, so a paste wider
                        // or taller than the remaining grid writes only the part that fits.
                        if (targetRowIndex >= dataGrid.Items.Count || targetColumnIndex >= dataGrid.Columns.Count)
                            continue;

                        DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[targetRowIndex], dataGrid.Columns[targetColumnIndex]);
                        // Only bound columns with a Binding are written. Template columns and
                        // other column kinds are skipped silently.
                        if (cellInfo.Column is DataGridBoundColumn boundColumn &&
                            (boundColumn.Binding as System.Windows.Data.Binding)?.Path.Path is string propertyName)
                        {
                            object dataItem = dataGrid.Items[targetRowIndex];
                            // GetProperty takes the binding path as a single property name. A
                            // nested path such as "A.B" finds no property and the cell is skipped.
                            PropertyInfo propInfo = dataItem.GetType().GetProperty(propertyName);
                            if (propInfo != null && propInfo.CanWrite)
                            {
                                // Convert.ChangeType turns the text into the property's type. A
                                // string property takes it as-is. A numeric property throws on
                                // text like "abc" or an empty cell, and Convert.ChangeType cannot
                                // target a Nullable type. Either throw stops the remaining paste.
                                propInfo.SetValue(dataItem, Convert.ChangeType(cols[colIdx], propInfo.PropertyType), null);
                            }
                        }
                    }
                }

                // Values were set through reflection, not through the grid, so the rows are
                // redrawn to show them.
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
        /// The button only shows a notice and does not call SaveData.
        /// </summary>
        private void SaveData_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("The data in this application is for demonstration purposes only. Therefore, updating records is not enabled since there is no database connection. Thank you!", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Saves the grid's rows with Entity Framework: rows whose Id already exists are updated,
        /// and other rows are inserted. Being async void, it returns to the caller at the first
        /// await. Errors are reported only through the catch block below.
        /// </summary>
        private async void SaveData()
        {
            try
            {
                // This works only when the grid is bound to an ObservableCollection<AsststdA>.
                // After LoadDataFromJson the cast yields null and the method does nothing, with no
                // message.
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdA>;

                if (items != null)
                {
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // FindAsync checks entities already tracked by this context first and
                            // queries the database otherwise, so each row may cost one round trip.
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // SetValues copies every matching property from the grid row onto
                                // the tracked entity and marks changed ones as modified.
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
                                // A row whose Id is not found, including an Id of 0, is added as a
                                // new entity.
                                context.AsststdA.Add(item);
                            }
                        }
                        // All updates and inserts go in one SaveChangesAsync call. If it fails,
                        // none of the changes are applied, and the success message is not shown.
                        await context.SaveChangesAsync();
                        MessageBox.Show("Data saved successfully!");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the lookups, the save, or opening the context, and shows
                // only the exception's message.
                MessageBox.Show("An error occurred while saving data: " + ex.Message);
            }
        }





    }
}
