/*
 * Shows and edits per-student marks from the asststdL table in a data grid. The Year, Term, Class
 * and Stream picks choose one of three parameterized SQL queries, and each query refills the one
 * shared collection bound to the grid and updates the row count label. The subject picker swaps
 * the grid's mark columns for the five columns of one subject. Ctrl+V writes tab-separated
 * clipboard text into the bound properties by reflection, starting at the first selected cell.
 * Saving walks the same collection through an Entity Framework Core context, updating rows found
 * by Id and adding the rest, then commits them in one SaveChangesAsync call.
 */
using RalriTor.Data;
using RalriTor.Models;
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using System.Collections.ObjectModel;
using Microsoft.EntityFrameworkCore;
using System.Windows.Data;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class AOIL : System.Windows.Controls.Page
    {
        /// <summary>
        /// Backing field for RowCount; holds the number of rows from the last load.
        /// </summary>
        private int _rowCount;

        /// <summary>
        /// Each loader sets this after it fills the collection. The setter raises PropertyChanged
        /// with the property's name, so a binding to RowCount can update.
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
        /// Raises PropertyChanged for the given name; the null-conditional call does nothing when
        /// no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The one collection that every loader clears and refills, and that the grid, the subject
        /// picker and Save all use. The same instance stays bound, so clearing it empties the grid
        /// at once, before the new query runs.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();

        public AOIL()
        {
            InitializeComponent();
            // Years are added in code after InitializeComponent, so the combo box already exists
            // here.
            PopulateYearComboBox();
        }

        private void PopulateYearComboBox()
        {
            // A blank first item lets the user deselect Year; LoadData_Click treats it like no
            // selection and shows the prompt.
            ComboBoxYear.Items.Add(new ComboBoxItem { Content = "" });
            // Lists 2024 up to the current year, so in 2026 the items are blank, 2024, 2025, 2026.
            // If the clock reads a year before 2024, only the blank item appears.
            for (int year = 2024; year <= DateTime.Now.Year; year++)
            {
                ComboBoxYear.Items.Add(new ComboBoxItem { Content = year.ToString() });
            }
        }

        /// <summary>
        /// Chooses a loader from which filters are filled. Example: Year 2025, a Term and a Class
        /// with Stream blank runs LoadDataYTC. Any other mix, such as Stream set without Class, or
        /// Year or Term blank, shows the prompt and loads nothing.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // The null-conditional gives null when nothing is selected or the selected item is not
            // a ComboBoxItem.
            string year = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string term = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string classs = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string stream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            // An unselected Class or Stream gives null, and like an empty item it widens the load
            // to the whole class or the whole term.
            try
            {
                if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && !string.IsNullOrEmpty(stream))
                {
                    // Load data based on Year, Term, Class, and Stream
                    LoadDataYTCS(year, term, classs, stream);
                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    // Load data based on Year, Term, and Class
                    LoadDataYTC(year, term, classs);
                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    // Load data based on Year and Term
                    LoadDataYT(year, term);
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
        /// Loads the rows that match all four filters. Every column except Id is read with
        /// ToString, so a NULL in the table arrives as an empty string. Id is cast to int and
        /// throws if it is NULL or another type; LoadData_Click catches that.
        /// </summary>
        private void LoadDataYTCS(string year, string term, string classs, string stream)
        {
            // A missing MyDatabase entry makes the indexer return null and this line throw, before
            // the collection is cleared, so the previous rows stay in the grid.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // Values go in as parameters, so the selected text is never spliced into the SQL.
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", conn);
                cmd.Parameters.AddWithValue("@Year", year);
                cmd.Parameters.AddWithValue("@Term", term);
                cmd.Parameters.AddWithValue("@Class", classs);
                cmd.Parameters.AddWithValue("@Stream", stream);

                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Rows are added to the bound collection one at a time as they are read.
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
                        ENG1 = reader["ENG1"].ToString(),
                        MAT1 = reader["MAT1"].ToString(),
                        PHY1 = reader["PHY1"].ToString(),
                        CHE1 = reader["CHE1"].ToString(),
                        BIO1 = reader["BIO1"].ToString(),
                        GEO1 = reader["GEO1"].ToString(),
                        HIS1 = reader["HIS1"].ToString(),
                        ENG2 = reader["ENG2"].ToString(),
                        MAT2 = reader["MAT2"].ToString(),
                        PHY2 = reader["PHY2"].ToString(),
                        CHE2 = reader["CHE2"].ToString(),
                        BIO2 = reader["BIO2"].ToString(),
                        GEO2 = reader["GEO2"].ToString(),
                        HIS2 = reader["HIS2"].ToString(),
                        ENG3 = reader["ENG3"].ToString(),
                        MAT3 = reader["MAT3"].ToString(),
                        PHY3 = reader["PHY3"].ToString(),
                        CHE3 = reader["CHE3"].ToString(),
                        BIO3 = reader["BIO3"].ToString(),
                        GEO3 = reader["GEO3"].ToString(),
                        HIS3 = reader["HIS3"].ToString(),
                        ENG4 = reader["ENG4"].ToString(),
                        MAT4 = reader["MAT4"].ToString(),
                        PHY4 = reader["PHY4"].ToString(),
                        CHE4 = reader["CHE4"].ToString(),
                        BIO4 = reader["BIO4"].ToString(),
                        GEO4 = reader["GEO4"].ToString(),
                        HIS4 = reader["HIS4"].ToString(),
                        ENG5 = reader["ENG5"].ToString(),
                        MAT5 = reader["MAT5"].ToString(),
                        PHY5 = reader["PHY5"].ToString(),
                        CHE5 = reader["CHE5"].ToString(),
                        BIO5 = reader["BIO5"].ToString(),
                        GEO5 = reader["GEO5"].ToString(),
                        HIS5 = reader["HIS5"].ToString(),
                    });
                }
            }

            // Points the grid at the shared collection in case nothing has bound it yet. The count
            // then goes both to RowCount and directly into the count label.
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Same mapping as LoadDataYTCS but without the Stream filter, so every stream of the class
        /// is loaded.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class", conn);
                cmd.Parameters.AddWithValue("@Year", year);
                cmd.Parameters.AddWithValue("@Term", term);
                cmd.Parameters.AddWithValue("@Class", classs);

                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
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
                        ENG1 = reader["ENG1"].ToString(),
                        MAT1 = reader["MAT1"].ToString(),
                        PHY1 = reader["PHY1"].ToString(),
                        CHE1 = reader["CHE1"].ToString(),
                        BIO1 = reader["BIO1"].ToString(),
                        GEO1 = reader["GEO1"].ToString(),
                        HIS1 = reader["HIS1"].ToString(),
                        ENG2 = reader["ENG2"].ToString(),
                        MAT2 = reader["MAT2"].ToString(),
                        PHY2 = reader["PHY2"].ToString(),
                        CHE2 = reader["CHE2"].ToString(),
                        BIO2 = reader["BIO2"].ToString(),
                        GEO2 = reader["GEO2"].ToString(),
                        HIS2 = reader["HIS2"].ToString(),
                        ENG3 = reader["ENG3"].ToString(),
                        MAT3 = reader["MAT3"].ToString(),
                        PHY3 = reader["PHY3"].ToString(),
                        CHE3 = reader["CHE3"].ToString(),
                        BIO3 = reader["BIO3"].ToString(),
                        GEO3 = reader["GEO3"].ToString(),
                        HIS3 = reader["HIS3"].ToString(),
                        ENG4 = reader["ENG4"].ToString(),
                        MAT4 = reader["MAT4"].ToString(),
                        PHY4 = reader["PHY4"].ToString(),
                        CHE4 = reader["CHE4"].ToString(),
                        BIO4 = reader["BIO4"].ToString(),
                        GEO4 = reader["GEO4"].ToString(),
                        HIS4 = reader["HIS4"].ToString(),
                        ENG5 = reader["ENG5"].ToString(),
                        MAT5 = reader["MAT5"].ToString(),
                        PHY5 = reader["PHY5"].ToString(),
                        CHE5 = reader["CHE5"].ToString(),
                        BIO5 = reader["BIO5"].ToString(),
                        GEO5 = reader["GEO5"].ToString(),
                        HIS5 = reader["HIS5"].ToString(),
                    });
                }
            }

            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Same mapping again with only Year and Term, loading every class and stream of that term.
        /// </summary>
        private void LoadDataYT(string year, string term)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term", conn);
                cmd.Parameters.AddWithValue("@Year", year);
                cmd.Parameters.AddWithValue("@Term", term);

                conn.Open();
                SqlDataReader reader = cmd.ExecuteReader();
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
                        ENG1 = reader["ENG1"].ToString(),
                        MAT1 = reader["MAT1"].ToString(),
                        PHY1 = reader["PHY1"].ToString(),
                        CHE1 = reader["CHE1"].ToString(),
                        BIO1 = reader["BIO1"].ToString(),
                        GEO1 = reader["GEO1"].ToString(),
                        HIS1 = reader["HIS1"].ToString(),
                        ENG2 = reader["ENG2"].ToString(),
                        MAT2 = reader["MAT2"].ToString(),
                        PHY2 = reader["PHY2"].ToString(),
                        CHE2 = reader["CHE2"].ToString(),
                        BIO2 = reader["BIO2"].ToString(),
                        GEO2 = reader["GEO2"].ToString(),
                        HIS2 = reader["HIS2"].ToString(),
                        ENG3 = reader["ENG3"].ToString(),
                        MAT3 = reader["MAT3"].ToString(),
                        PHY3 = reader["PHY3"].ToString(),
                        CHE3 = reader["CHE3"].ToString(),
                        BIO3 = reader["BIO3"].ToString(),
                        GEO3 = reader["GEO3"].ToString(),
                        HIS3 = reader["HIS3"].ToString(),
                        ENG4 = reader["ENG4"].ToString(),
                        MAT4 = reader["MAT4"].ToString(),
                        PHY4 = reader["PHY4"].ToString(),
                        CHE4 = reader["CHE4"].ToString(),
                        BIO4 = reader["BIO4"].ToString(),
                        GEO4 = reader["GEO4"].ToString(),
                        HIS4 = reader["HIS4"].ToString(),
                        ENG5 = reader["ENG5"].ToString(),
                        MAT5 = reader["MAT5"].ToString(),
                        PHY5 = reader["PHY5"].ToString(),
                        CHE5 = reader["CHE5"].ToString(),
                        BIO5 = reader["BIO5"].ToString(),
                        GEO5 = reader["GEO5"].ToString(),
                        HIS5 = reader["HIS5"].ToString(),
                    });
                }
            }

            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Only Ctrl with no other modifier starts the paste; Ctrl+Shift+V gives Control|Shift and
        /// is ignored. The event is not marked handled.
        /// </summary>
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Handle paste operation
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// Writes a tab-separated block over the grid, one clipboard line per row and one value per
        /// column. Example: with the cell at row 2, column 3 selected, "70\t65\r\n80\r\n" sets row
        /// 2, columns 3 and 4 to 70 and 65, and row 3, column 3 to 80.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                string clipboardText = Clipboard.GetText();
                // Blank or whitespace-only clipboard text leaves the grid untouched.
                if (string.IsNullOrWhiteSpace(clipboardText)) return;

                // Only a spreadsheet's trailing newline is dropped. An empty cell inside the block
                // stays a row, so the values after it keep their rows.
                string[] rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // The paste anchors at the first selected cell. With no cell selected, this
                // indexing throws and the catch below shows the error without changing anything.
                int startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                int startColIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < rows.Length; i++)
                {
                    // A line with no tab gives one cell. A trailing tab gives an extra empty cell,
                    // which writes an empty string.
                    string[] cells = rows[i].Split('\t');
                    for (int j = 0; j < cells.Length; j++)
                    {
                        // The target cell is the anchor offset by the line number i and the value
                        // number j.
                        int rowIndex = startRowIndex + i;
                        int colIndex = startColIndex + j;

                        // Values past the last row or column are dropped; no rows are added. The
                        // rest of the line is still walked.
                        if (rowIndex >= dataGrid.Items.Count || colIndex >= dataGrid.Columns.Count)
                            continue;

                        // The target property comes from the column's binding path, not its
                        // header. So the five subject columns, which all show the same header such
                        // as "ENG", still land on ENG1 to ENG5.
                        var cellInfo = new DataGridCellInfo(dataGrid.Items[rowIndex], dataGrid.Columns[colIndex]);
                        var boundColumn = cellInfo.Column as DataGridBoundColumn;
                        var binding = boundColumn?.Binding as Binding;
                        var propertyName = binding?.Path.Path;

                        // Columns without a binding path are skipped here. A path that is not a
                        // plain property name of the item finds no property below and is skipped
                        // as well.
                        if (propertyName != null)
                        {
                            var item = dataGrid.Items[rowIndex];
                            var property = item.GetType().GetProperty(propertyName);
                            // Read-only properties are skipped.
                            if (property != null && property.CanWrite)
                            {
                                // Text converts directly into string properties. A value that
                                // cannot convert, such as letters into Id, throws. Cells already
                                // written stay changed, the rest of the block is abandoned and
                                // the catch shows the error.
                                property.SetValue(item, Convert.ChangeType(cells[j], property.PropertyType), null);
                            }
                        }
                    }
                }

                // The properties are set on the objects directly, not through the cell editors, so
                // the grid is redrawn to show the new values.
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
        /// Declared async void so the click handler can await the database. Exceptions from the
        /// awaits land in the catch below and are shown.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A null ItemsSource, or one of another type, gives the "No data to save" message.
                // Once the shared collection is bound, even an empty one passes, saves nothing and
                // reports success.
                if (dataGrid.ItemsSource is ObservableCollection<AsststdL> items)
                {
                    // One context tracks every change for this click and is disposed after the
                    // save, so nothing tracked carries over to the next click.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // One lookup per row by primary key. FindAsync returns an entity the
                            // context already tracks without querying again.
                            var existingItem = await context.AsststdL.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // SetValues copies every property whose name matches an entity
                                // property, so every loaded mark for the row is written, not only
                                // the edited ones.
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
                                // A row whose Id has no match is added as a new entity with the
                                // values it holds.
                                context.AsststdL.Add(item);
                            }
                        }

                        // All updates and inserts are sent in this single call at the end, so an
                        // exception earlier in the loop leaves the table unchanged.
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
                System.Windows.MessageBox.Show($"An error occurred while saving data: {ex.Message}");
            }
        }
        /// <summary>
        /// Replaces the mark columns with the five columns of the chosen subject. Example: picking
        /// Physics removes any ENG to HIS columns and appends PHY1 to PHY5, all headed "PHY".
        /// </summary>
        private void ComboBoxSubject_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection can change while InitializeComponent is still building the page, before
            // dataGrid is assigned.
            if (dataGrid == null) return;

            // Update DataGrid columns based on selected subject
            string selectedSubject = (ComboBoxSubject.SelectedItem as System.Windows.Controls.ComboBoxItem)?.Content.ToString();

            // Every added subject column is headed by its three-letter code. Matching those
            // headers therefore finds all mark columns of whichever subject was shown before.
            var columnsToRemove = dataGrid.Columns
                .Where(c => c.Header.ToString() == "ENG" ||
                            c.Header.ToString() == "MAT" ||
                            c.Header.ToString() == "PHY" ||
                            c.Header.ToString() == "CHE" ||
                            c.Header.ToString() == "BIO" ||
                            c.Header.ToString() == "GEO" ||
                            c.Header.ToString() == "HIS")
                .ToList();

            foreach (var column in columnsToRemove)
            {
                dataGrid.Columns.Remove(column);
            }

            // Maps subject names to their five mark properties. A name must match the picked
            // item's text exactly to be found.
            var subjectColumns = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>
            {
                { "English", new System.Collections.Generic.List<string> { "ENG1", "ENG2", "ENG3", "ENG4", "ENG5" } },
                { "Mathematics", new System.Collections.Generic.List<string> { "MAT1", "MAT2", "MAT3", "MAT4", "MAT5" } },
                { "Physics", new System.Collections.Generic.List<string> { "PHY1", "PHY2", "PHY3", "PHY4", "PHY5" } },
                { "Chemistry", new System.Collections.Generic.List<string> { "CHE1", "CHE2", "CHE3", "CHE4", "CHE5" } },
                { "Biology", new System.Collections.Generic.List<string> { "BIO1", "BIO2", "BIO3", "BIO4", "BIO5" } },
                { "Geography", new System.Collections.Generic.List<string> { "GEO1", "GEO2", "GEO3", "GEO4", "GEO5" } },
                { "History", new System.Collections.Generic.List<string> { "HIS1", "HIS2", "HIS3", "HIS4", "HIS5" } }
            };

            // A blank pick, or a name not in the map, leaves the grid with no mark columns.
            if (!string.IsNullOrEmpty(selectedSubject) && subjectColumns.ContainsKey(selectedSubject))
            {
                var columnsToAdd = subjectColumns[selectedSubject];

                foreach (var column in columnsToAdd)
                {
                    // The header is the first three letters, so "BIO4" gives "BIO". The binding
                    // uses the full name, so each column shows its own property.
                    var textColumn = new System.Windows.Controls.DataGridTextColumn
                    {
                        Header = column.Substring(0, 3).ToUpper(), // Example: ENG
                        Binding = new System.Windows.Data.Binding(column)
                    };
                    // New columns go after the columns left in place, so a pasted line crosses
                    // them in order from 1 to 5.
                    dataGrid.Columns.Add(textColumn);
                }
            }

            // Refresh the DataGrid so the columns are shown with data
            dataGrid.ItemsSource = AsstStdL;
        }
    }
}
