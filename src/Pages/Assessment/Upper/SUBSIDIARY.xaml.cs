/*
 * Lets a user pick a year, term, class and subsidiary subject, loads the matching asststdA rows
 * into an editable grid, accepts pasted spreadsheet blocks and saves the rows back. The query
 * matches only on the SUBSIDIARY2 column and fills just the identity, name and SUBSIDIARY2 fields
 * plus SUB2M and SUB2E, leaving every other field of each row unset. The shared collection built
 * by the load is the grid's ItemsSource, and both paste and save read it. When saving, unset
 * fields are null, so only the loaded columns overwrite stored values while the principal marks in
 * the same records stay untouched.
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
    public partial class SUBSIDIARY : Page
    {
        private int _rowCount;
        /// <summary>
        /// The setter raises PropertyChanged with "RowCount" after storing the value; the load
        /// updates the count label directly.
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
        /// The same collection is cleared and refilled on every load and stays bound to the grid
        /// between loads.
        /// </summary>
        private ObservableCollection<AsststdA> AsstStdA = new ObservableCollection<AsststdA>();
        public SUBSIDIARY()
        {
            InitializeComponent();
            PopulateYearComboBox();
        }

        /// <summary>
        /// A blank first item stands for no year chosen, and the loop then adds one item per year
        /// from 2024 through the current year.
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
        /// An unselected combo gives null and a blank item gives an empty string; both fail the
        /// IsNullOrEmpty checks alike.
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
                // When stream is chosen along with year, term and class, this first branch matches
                // and nothing loads, so the subsidiary load needs stream left blank.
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
        private void LoadDataYTC(string year, string term, string classs, string Subject)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            // Clearing first means rows from a previous selection never mix with the new results.
            AsstStdA.Clear();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Unlike the principal page, only SUBSIDIARY2 is compared with the chosen subject,
                // and it is passed as a parameter.
                SqlCommand cmd = new SqlCommand("SELECT * FROM asststdA WHERE Year = @Year AND Term = @Term AND Class = @Class AND SUBSIDIARY2 = @SUBSIDIARY2", connection);
                cmd.Parameters.AddWithValue("@Year", year);
                cmd.Parameters.AddWithValue("@Term", term);
                cmd.Parameters.AddWithValue("@Class", classs);
                cmd.Parameters.AddWithValue("@SUBSIDIARY2", Subject);

                connection.Open();
                SqlDataReader reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // A database NULL in any text column becomes an empty string through ToString,
                    // whereas Id must hold a non-null int for the cast to succeed.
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
                        SUBSIDIARY2 = reader["SUBSIDIARY2"].ToString(),
                        SUB2M = reader["SUB2M"].ToString(),
                        SUB2E = reader["SUB2E"].ToString(),
                    });
                }
            }
            // The count label shows how many rows this query returned.
            this.dataGrid.ItemsSource = AsstStdA;
            count.Content = AsstStdA.Count;

        }
        private void DataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+V with no other modifier starts a paste.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        /// <summary>
        /// Clipboard rows map to grid rows and tab-separated cells map to columns, counted from the
        /// first selected cell. For example, a block of 2 rows by 2 cells pasted at row 0, column 5
        /// fills rows 0 and 1 in columns 5 and 6. With no selection, SelectedCells[0] throws and
        /// the error is shown.
        /// </summary>
        private void PasteDataIntoSelectedCells()
        {
            try
            {
                var clipboardText = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardText)) return;

                // Only a spreadsheet's trailing newline is dropped. An empty cell inside the block
                // keeps its grid row.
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

                        // Cells beyond the grid's last row or column are dropped, and pasting
                        // never adds rows.
                        if (currentRowIndex >= dataGrid.Items.Count || currentColumnIndex >= dataGrid.Columns.Count)
                            continue;

                        var cellInfo = new DataGridCellInfo(dataGrid.Items[currentRowIndex], dataGrid.Columns[currentColumnIndex]);
                        // The target property comes from the bound column's path; unbound columns
                        // and paths that match no writable property are passed over.
                        var binding = (cellInfo.Column as DataGridBoundColumn)?.Binding as Binding;
                        var propertyName = binding?.Path.Path;
                        if (propertyName != null)
                        {
                            var rowObject = dataGrid.Items[currentRowIndex];
                            var propertyInfo = rowObject.GetType().GetProperty(propertyName);
                            if (propertyInfo != null && propertyInfo.CanWrite)
                            {
                                // The text is converted to the property's type before it is set,
                                // and a value that will not convert ends the paste with the cells
                                // before it already changed.
                                propertyInfo.SetValue(rowObject, Convert.ChangeType(cells[j], propertyInfo.PropertyType), null);
                            }
                        }
                    }
                }
                // The grid re-reads its rows here, so the reflected writes appear.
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
        /// A null as-cast result, meaning no loaded collection in ItemsSource, leads to the "No
        /// data to save." message.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var items = dataGrid.ItemsSource as ObservableCollection<AsststdA>;
                if (items != null)
                {
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in items)
                        {
                            // Each row is looked up by Id in a context created for this save
                            // alone.
                            var existingItem = await context.AsststdA.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // Matching property values from the grid row overwrite the tracked
                                // entity's current values.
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
                                // Rows with no stored match by Id are added as new records.
                                context.AsststdA.Add(item);
                            }
                        }

                        // One SaveChangesAsync call commits every update and insert; with no rows
                        // it has nothing to write but the success message still shows.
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
                // Exceptions from the lookups or the save stop here instead of leaving the async
                // void handler.
                MessageBox.Show($"An error occurred while saving data: {ex.Message}");
            }
        }

        private void ComboBoxSubject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
