/*
 * Lets a user pick a year, term, class and subject, loads the matching student assessment rows
 * from table asststdA into an editable grid, accepts pasted spreadsheet blocks and writes the rows
 * back. Loading uses a parameterized ADO.NET query that refills one shared ObservableCollection,
 * which then becomes the grid's ItemsSource. Saving reads that same collection back from the grid
 * and writes it through an Entity Framework context, updating records found by Id and inserting
 * the rest. Pasting maps each clipboard cell to a grid cell by its offset from the first selected
 * cell and sets the column's bound property by reflection. Paste and save act only on rows a load
 * has already put in the grid.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using Forms = System.Windows.Forms;
using System.Configuration;
using RalriTor.Models;
using RalriTor.Data;

namespace RalriTor.Pages.Assessment.Upper
{
    public partial class PRINCIPAL : Page
    {
        private int _rowCount;
        /// <summary>
        /// Setting RowCount stores the value and then raises PropertyChanged with the name
        /// "RowCount" so a binding to it can re-read it; the load code writes its row count
        /// straight to the count label.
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
        /// The null-conditional call makes raising the event a no-op when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// This one collection lives as long as the page: each load clears and refills it, the grid
        /// shows it, and the save reads it back.
        /// </summary>
        private ObservableCollection<AsststdA> AsstStdA = new ObservableCollection<AsststdA>();
        public PRINCIPAL()
        {
            InitializeComponent();
            PopulateYearComboBox();
        }

        /// <summary>
        /// The list starts with a blank item, which LoadData_Click treats as no year chosen,
        /// followed by one item per year from 2024 up to the clock's current year, so each new year
        /// appears without a code change.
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
        /// Each selection is read as the text of the chosen ComboBoxItem: no selection gives null
        /// and the blank item gives an empty string, and IsNullOrEmpty treats both as unset.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedClass = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedStream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedSubject = (ComboBoxSubject.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                // The branches are tried in order, so when stream is set along with year, term and
                // class the first branch is taken and no load runs; the subject load needs stream
                // left blank.
                if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedStream))
                {
                }
                else if (!string.IsNullOrEmpty(selectedYear) && !string.IsNullOrEmpty(selectedTerm) && !string.IsNullOrEmpty(selectedClass) && !string.IsNullOrEmpty(selectedSubject) && string.IsNullOrEmpty(selectedStream))
                {
                    LoadDataYTC(selectedYear, selectedTerm, selectedClass, selectedSubject);
                }
                else
                {
                    Forms.MessageBox.Show("Please select Year, Term, Class, Stream.");
                }
            }
            catch (Exception ex)
            {
                // A connection or query failure leaves the grid empty and is shown here.
                System.Windows.MessageBox.Show("An error occurred while loading data: " + ex.Message);
            }
        }
        private void LoadDataYTC(string year, string term, string classs, string subject)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            // Clearing the shared collection first makes each load replace the earlier results
            // rather than add to them.
            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // A row matches when the subject appears in any of the three PRINCIPAL columns, so
                // a student who takes it as a second or third choice is still listed; the filter
                // values are bound as parameters, not joined into the SQL text.
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class AND (PRINCIPAL1 = @Subject OR PRINCIPAL2 = @Subject OR PRINCIPAL3 = @Subject)", connection);
                cmd.Parameters.AddWithValue("@Year", year);
                cmd.Parameters.AddWithValue("@Term", term);
                cmd.Parameters.AddWithValue("@Class", classs);
                cmd.Parameters.AddWithValue("@Subject", subject);

                connection.Open();
                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // Id is cast directly, so the column must come back as a non-null int. Every
                    // other column goes through ToString, so a database NULL becomes an empty
                    // string on the row.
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
                        PRINCIPAL1 = reader["PRINCIPAL1"].ToString(),
                        PRINCIPAL2 = reader["PRINCIPAL2"].ToString(),
                        PRINCIPAL3 = reader["PRINCIPAL3"].ToString(),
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
                        P11E = reader["P11E"].ToString(),
                        P12E = reader["P12E"].ToString(),
                        P13E = reader["P13E"].ToString(),
                        P21E = reader["P21E"].ToString(),
                        P22E = reader["P22E"].ToString(),
                        P23E = reader["P23E"].ToString(),
                        P31E = reader["P31E"].ToString(),
                        P32E = reader["P32E"].ToString(),
                        P33E = reader["P33E"].ToString(),
                        P34E = reader["P34E"].ToString()
                    });
                }
            }

            // The grid source and count are set after the connection closes; the count is the
            // number of rows just read, so it is 0 when nothing matched.
            this.dataGrid.ItemsSource = AsstStdA;
            count.Content = AsstStdA.Count;
        }
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+V does not paste.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// The paste is anchored at the first selected cell. For example, two lines "a, tab, b" and
        /// "c, tab, d" with the anchor at row 3, column 2 write a to (3,2), b to (3,3), c to (4,2)
        /// and d to (4,3). With no cell selected, SelectedCells[0] throws and the catch reports it.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                var clipboardText = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardText)) return;

                // Only the trailing newline a spreadsheet adds to a copied range is dropped. An
                // empty cell inside the range keeps its grid row.
                var rows = clipboardText.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                var startRowIndex = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                var startColumnIndex = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < rows.Length; i++)
                {
                    var cells = rows[i].Split('\t');
                    for (int j = 0; j < cells.Length; j++)
                    {
                        var currentRowIndex = startRowIndex + i;
                        var currentColumnIndex = startColumnIndex + j;

                        // A cell that falls past the last row or column is skipped rather than
                        // added as a new row, and the rest of the block is still written.
                        if (currentRowIndex >= dataGrid.Items.Count || currentColumnIndex >= dataGrid.Columns.Count)
                            continue;

                        var cellInfo = new DataGridCellInfo(dataGrid.Items[currentRowIndex], dataGrid.Columns[currentColumnIndex]);
                        // Only a bound column whose path names a writable property on the row type
                        // gets a value; other columns, and paths with no matching property, leave
                        // the cell unchanged.
                        var binding = (cellInfo.Column as DataGridBoundColumn)?.Binding as Binding;
                        var propertyName = binding?.Path.Path;
                        if (propertyName != null)
                        {
                            var rowObject = dataGrid.Items[currentRowIndex];
                            var propertyInfo = rowObject.GetType().GetProperty(propertyName);
                            if (propertyInfo != null && propertyInfo.CanWrite)
                            {
                                // Convert.ChangeType turns the pasted text into the property's
                                // type, so text that cannot convert, such as letters into a
                                // numeric property, throws and stops the paste at that cell.
                                propertyInfo.SetValue(rowObject, Convert.ChangeType(cells[j], propertyInfo.PropertyType), null);
                            }
                        }
                    }
                }
                // Refresh makes the grid re-read every row, so values written by reflection become
                // visible.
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
        /// If ItemsSource is unset or is not an ObservableCollection&lt;AsststdA&gt;, the as-cast
        /// gives null and the user is told there is nothing to save.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdA>;
                if (items != null)
                {
                    // Each save uses a fresh context, so no entity is tracked from an earlier
                    // save; the loop issues one FindAsync per grid row.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // SetValues copies the grid row's property values onto the tracked
                                // entity and marks as modified those that differ.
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
                                // A row whose Id matches no stored record is inserted as a new
                                // entity.
                                context.AsststdA.Add(item);
                            }
                        }

                        // All updates and inserts go out in a single SaveChangesAsync after the
                        // loop. An empty collection still reaches this call and reports success.
                        await context.SaveChangesAsync();
                        MessageBox.Show("Data saved successfully!");
                    }
                }
                else
                {
                    MessageBox.Show("No data to save.");
                }
            }
            catch (Exception ex)
            {
                // Lookup and save failures are caught here so they do not escape the async void
                // handler, where an unhandled exception would reach the dispatcher.
                MessageBox.Show($"An error occurred while saving data: {ex.Message}");
            }
        }

        private void ComboBoxSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
