/*
 * Loads assessment rows from the asststdL table into a grid, lets the user edit cells from the
 * keyboard, and writes the rows back. LoadData_Click reads the Year, Term, Class and Stream combo
 * boxes and calls LoadDataYTCS or LoadDataYTC, which query with ADO.NET and refill the one shared
 * AsstStdL collection. DataGrid_KeyDown sends Ctrl+V, Ctrl+X and Delete to helpers that change
 * item properties by reflection. SaveData_Click takes whatever collection the grid is bound to and
 * saves it through an Entity Framework Core context. ComboBoxSubject_SelectionChanged shows one
 * subject column at a time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = System.Windows.MessageBox;
using RalriTor.Data;
using System.Data.SqlClient;
using RalriTor.Models;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Clipboard = System.Windows.Clipboard;
using Microsoft.EntityFrameworkCore;
using System.Data;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class EOYL : Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for RowCount, which both load methods set to the number of rows read.
        /// </summary>
        private int _rowCount;
        public int RowCount
        {
            get { return _rowCount; }
            set
            {
                _rowCount = value;
                OnPropertyChanged(nameof(RowCount));
            }
        }

        /// <summary>
        /// Raised by the RowCount setter so that bindings on RowCount update after each load.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// One instance is kept for the life of the page: loads clear and refill it rather than
        /// replacing it, and SaveData_Click only finds rows while the grid's ItemsSource is this
        /// ObservableCollection&lt;AsststdL&gt;.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();

        public EOYL()
        {
            // InitializeComponent must run first, because it creates ComboBoxYear, which the next
            // call fills.
            InitializeComponent();
            PopulateYearComboBox();
        }

        private void PopulateYearComboBox()
        {
            // The blank first entry gives a "no year" choice, which LoadData_Click reads as a
            // missing year through its IsNullOrEmpty checks.
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            // The range runs from 2024 to the current year inclusive, so in 2026 the list is
            // blank, 2024, 2025, 2026; before 2024 only the blank entry would exist.
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }

        //-----------------------------------Load-----------------------------------//

        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // Get the selected values from the combo boxes
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            // With no selection the ?. yields null, and with the blank item it yields an empty
            // string, and the checks below treat both as missing.
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            // Determine if all criteria are selected or a fallback is needed

            try
            {
                // All four values give a stream-filtered load, and year, term and class without a
                // stream give every stream of that class. Any other mix shows the message, for
                // example a stream chosen with the class left blank.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {
                    // All criteria are selected
                    LoadDataYTCS(selectedYear, selectedTerm, selectedClass, selectedStream);
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && string.IsNullOrEmpty(selectedStream))
                {
                    // Fallback if Stream is not selected
                    LoadDataYTC(selectedYear, selectedTerm, selectedClass);
                }
                else
                {
                    // Show a message if no valid combination is selected
                    System.Windows.Forms.MessageBox.Show("Please select Year, Term, Class, Stream.");
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }

        //-------------------------------FOR_LOAD_DATA--------------------------------//

        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // A missing "MyDatabase" entry makes the indexer return null, so reading
            // ConnectionString throws, and LoadData_Click's catch reports it.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            // The collection is cleared before the connection opens, so an open or query failure
            // leaves it empty.
            AsstStdL.Clear(); // Clear the existing data

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Every column is selected, but only the ones mapped below are read into each
                // item.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", connection);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                connection.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // DBNull.ToString() gives an empty string, so loaded text columns are never
                    // null, which SaveData_Click's null check depends on. A null Id would make the
                    // int cast throw.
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
                        ENGE = reader["ENGE"].ToString(),
                        MATE = reader["MATE"].ToString(),
                        PHYE = reader["PHYE"].ToString(),
                        CHEE = reader["CHEE"].ToString(),
                        BIOE = reader["BIOE"].ToString(),
                        GEOE = reader["GEOE"].ToString(),
                        HISE = reader["HISE"].ToString(),
                    });
                }
            }
            // The count label is set directly as well as through RowCount.
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        //---------------------------------------------------------------------//

        private void LoadDataYTC(string year, string term, string classs)
        {
            // Same steps as LoadDataYTCS without the stream filter, and the column mapping below
            // must be kept the same as in that method.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Without a Stream condition, rows from every stream of the class are returned.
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
                        ENGE = reader["ENGE"].ToString(),
                        MATE = reader["MATE"].ToString(),
                        PHYE = reader["PHYE"].ToString(),
                        CHEE = reader["CHEE"].ToString(),
                        BIOE = reader["BIOE"].ToString(),
                        GEOE = reader["GEOE"].ToString(),
                        HISE = reader["HISE"].ToString(),
                    });
                }
            }
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        //---------------------------------------------------------------------//

        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The modifiers must be exactly Control, so Ctrl+Shift+V does nothing here. Delete
            // falls into the else branch, so it is ignored while Control is held.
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

        //---------------------------------------------------------------------//

        private void PasteDataIntoSelectedCells()
        {
            try
            {
                // Empty or whitespace-only clipboard text returns without touching the grid.
                string clipboardText = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardText))
                    return;

                // Split the clipboard text into lines and then into columns
                string[] lines = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

                // Get the starting cell
                int startRow = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                // The start position is taken from the first entry in SelectedCells. With no
                // selected cell, indexing [0] throws, and the catch below shows it. The TrimEnd
                // above drops a trailing line break, so a block copied with a final newline adds
                // no empty last row.
                int startCol = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                // Iterate through the lines and columns to paste the data
                for (int i = 0; i < lines.Length; i++)
                {
                    // Tabs separate columns and each line is one row. With the start at row 2,
                    // column 1, the line "A\tB" writes A to (2,1) and B to (2,2).
                    string[] cells = lines[i].Split('\t');
                    for (int j = 0; j < cells.Length; j++)
                    {
                        int currentRow = startRow + i;
                        int currentCol = startCol + j;

                        // Values that fall past the last row or column are dropped; the paste
                        // never adds rows or columns.
                        if (currentRow >= dataGrid.Items.Count || currentCol >= dataGrid.Columns.Count)
                            continue;

                        DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[currentRow], dataGrid.Columns[currentCol]);
                        // Only columns with a plain Binding are written; other column types are
                        // skipped.
                        if (cellInfo.Column is DataGridBoundColumn column && column.Binding is System.Windows.Data.Binding binding)
                        {
                            string propertyName = binding.Path.Path;
                            if (propertyName == null)
                                continue;

                            object item = dataGrid.Items[currentRow];

                            // The binding path is looked up as a single property name on the
                            // item's runtime type, so a dotted path finds nothing and that cell is
                            // skipped.
                            var property = item.GetType().GetProperty(propertyName);
                            if (property != null && property.CanWrite)
                            {
                                // Convert.ChangeType passes text through unchanged for string
                                // properties. For other property types, text that does not convert
                                // throws and ends the rest of the paste.
                                property.SetValue(item, Convert.ChangeType(cells[j], property.PropertyType));
                            }
                        }
                    }
                }

                // The values were set by reflection, outside the grid's own edit path, so the rows
                // are redrawn to show them.
                dataGrid.Items.Refresh();
            }
            catch (Exception ex)
            {
                // Cells written before the failure keep their new values, so they are redrawn.
                dataGrid.Items.Refresh();
                System.Windows.MessageBox.Show("An error occurred while pasting data: " + ex.Message);
            }
        }

        //---------------------------------------------------------------------//

        private void CutDataFromSelectedCells()
        {
            // Cut copies the text of the selected cells to the clipboard and then clears those
            // cells.
            if (dataGrid.SelectedCells.Count > 0)
            {
                var clipboardText = new System.Text.StringBuilder();

                foreach (DataGridCellInfo cellInfo in dataGrid.SelectedCells)
                {
                    // GetCellContent gives an element only for rows that are currently realized,
                    // and only a TextBlock is read. Cells that yield neither are neither copied
                    // nor cleared.
                    var cellContent = cellInfo.Column.GetCellContent(cellInfo.Item) as TextBlock;
                    if (cellContent != null)
                    {
                        // Each cell goes on its own line, in SelectedCells order, so a 2x2
                        // selection pastes back as a single column of four values.
                        clipboardText.AppendLine(cellContent.Text);

                        // Clear the cell content
                        if (cellInfo.Column is DataGridBoundColumn column && column.Binding is System.Windows.Data.Binding binding
                            && cellInfo.Item is IEditableObject editableItem)
                        {
                            // Clearing happens only for items that implement IEditableObject; for
                            // other items the text is copied but the cell keeps its value.
                            editableItem.BeginEdit();
                            cellInfo.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cellInfo.Item, null);
                            editableItem.EndEdit();
                        }
                    }
                }

                // Trim removes the final line break that AppendLine left.
                Clipboard.SetText(clipboardText.ToString().Trim());
            }
        }

        //---------------------------------------------------------------------//

        private void DeleteDataFromSelectedCells()
        {
            // Unlike cut, delete clears cells whether or not their rows are realized, but it
            // applies the same IEditableObject rule and does not refresh the grid.
            foreach (DataGridCellInfo cellInfo in dataGrid.SelectedCells)
            {
                if (cellInfo.Column is DataGridBoundColumn column && column.Binding is System.Windows.Data.Binding binding
                    && cellInfo.Item is IEditableObject editableItem)
                {
                    editableItem.BeginEdit();
                    cellInfo.Item.GetType().GetProperty(binding.Path.Path)?.SetValue(cellInfo.Item, null);
                    editableItem.EndEdit();
                }
            }
        }

        //---------------------------------------------------------------------//


        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Get the data from the DataGrid
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdL>;
                // This is null when the grid has never been bound to an
                // ObservableCollection<AsststdL>, for example before any load or subject change.
                if (items != null)
                {
                    // One context holds every row, so the single SaveChangesAsync below writes all
                    // changes together.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // FindAsync goes to the database for each row that the context is not
                            // yet tracking, so 40 rows can mean up to 40 lookups.
                            var existingItem = await context.AsststdL.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // Matching property values are copied onto the tracked entity, and
                                // only changed loaded columns are written on save.
                                context.Entry(existingItem).CurrentValues.SetValues(item);
                                // A column this page does not load is null on the row, so it keeps
                                // its stored value.
                                foreach (var property in context.Entry(existingItem).Properties)
                                {
                                    // Loaded text is never null, but cut and delete set cleared
                                    // cells to null. Those cleared cells are therefore skipped
                                    // too, and the stored value survives the save.
                                    if (property.CurrentValue == null) property.IsModified = false;
                                }
                            }
                            else
                            {
                                // A row whose Id is not found in the table is added to the context
                                // as a new entity.
                                context.AsststdL.Add(item);
                            }
                        }

                        // Relational EF Core providers run the save in one transaction by default,
                        // so if it throws, no row is written and the edits remain only in the
                        // collection.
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
            // The handler can run before dataGrid exists, as when the combo box gets its selection
            // during InitializeComponent, so it returns early.
            if (dataGrid == null)
                return;

            var selectedSubject = (ComboBoxSubject.SelectedItem as ComboBoxItem)?.Content.ToString();

            // Find and remove any previously added columns related to subjects
            var columnsToRemove = dataGrid.Columns.Where(c => c.Header.ToString() == "ENG" || c.Header.ToString() == "MAT" || c.Header.ToString() == "PHY" || c.Header.ToString() == "CHE" || c.Header.ToString() == "BIO" || c.Header.ToString() == "GEO" || c.Header.ToString() == "HIS").ToList();
            // ToList above takes a copy first, because removing columns while enumerating
            // dataGrid.Columns would throw. Columns are matched by header text, so any column with
            // one of those headers is removed.
            foreach (var column in columnsToRemove)
            {
                dataGrid.Columns.Remove(column);
            }

            // Add a column for the selected subject
            var subjectToColumn = new Dictionary<string, string>
                {
                    { "English", "ENGE" },
                    { "Mathematics", "MATE" },
                    { "Physics", "PHYE" },
                    { "Chemistry", "CHEE" },
                    { "Biology", "BIOE" },
                    { "Geography", "GEOE" },
                    { "History", "HISE" }
                };

            // An empty or unknown subject leaves no subject column at all, since every earlier one
            // has just been removed.
            if (!string.IsNullOrEmpty(selectedSubject) && subjectToColumn.ContainsKey(selectedSubject))
            {
                var newColumnName = subjectToColumn[selectedSubject];
                // The header is the first three letters in upper case, so "Mathematics" gives
                // "MAT" bound to MATE. That header matches the removal list, so the next change
                // removes it.
                dataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = selectedSubject.Substring(0, 3).ToUpper(),
                    Binding = new System.Windows.Data.Binding(newColumnName)
                });
            }

            // Rebinding also sets the shared collection as the grid's source when no load has run
            // yet, which is enough for SaveData_Click to find it.
            dataGrid.ItemsSource = AsstStdL;
        }
    }
}
