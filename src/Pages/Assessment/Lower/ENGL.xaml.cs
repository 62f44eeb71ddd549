/*
 * Loads rows of the asststdL table into a grid, lets the user paste tab-separated blocks into it
 * with Ctrl+V, and writes the rows back through an Entity Framework context. The year, term, class
 * and optional stream chosen in four combo boxes select the rows, which are read with SqlClient
 * into one shared observable collection bound to the grid. Pasting and editing change the same
 * item objects in place. The save handler reads that collection back through the grid's
 * ItemsSource, so a load must come before a save.
 */
using System;
using System.Configuration;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using RalriTor.Models;
using RalriTor.Data;
using System.Windows.Input;
using System.Reflection;

namespace RalriTor.Pages.Assessment.Lower
{
    public partial class ENGL : Page
    {
        /// <summary>
        /// Holds the number of rows from the last load. Setting it raises PropertyChanged, and each
        /// load also writes the value straight to the count label.
        /// </summary>
        private int _rowCount;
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
        /// One collection serves every load. It is cleared and refilled rather than replaced, so
        /// the grid stays bound to the same object and the save handler finds it through
        /// ItemsSource.
        /// </summary>
        private ObservableCollection<AsststdL> AsstStdL = new ObservableCollection<AsststdL>();

        public ENGL()
        {
            InitializeComponent();
        }

        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            // A combo box with no selection gives null here, and so does a selection that is not a
            // ComboBoxItem, because of the as-cast.
            string year = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string term = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();
            string classs = (ComboBoxClass.SelectedItem as ComboBoxItem)?.Content.ToString();
            string stream = (ComboBoxStream.SelectedItem as ComboBoxItem)?.Content.ToString();

            try
            {
                // Year, term and class are required, and stream is optional. For example, picking
                // Year, Term and Class with Stream blank takes the second branch and loads every
                // stream of that class.
                if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && !string.IsNullOrEmpty(stream))
                {
                    LoadDataYTCS(year, term, classs, stream);
                }
                else if (!string.IsNullOrEmpty(year) && !string.IsNullOrEmpty(term) && !string.IsNullOrEmpty(classs) && string.IsNullOrEmpty(stream))
                {
                    LoadDataYTC(year, term, classs);
                }
                else
                {
                    // Reached when any of year, term or class is missing, whatever the stream.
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
            // Throws if the configuration has no MyDatabase entry, and the click handler's catch
            // reports it.
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            // Clearing first empties a grid already bound to this collection at once, through the
            // collection's change notifications.
            AsstStdL.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                // Parameters keep the selected text out of the SQL string, and all four values are
                // passed as strings.
                SqlCommand command = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class AND Stream = @Stream", conn);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);
                command.Parameters.AddWithValue("@Stream", stream);

                conn.Open();
                SqlDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // A NULL in any text column becomes an empty string through DBNull.ToString,
                    // while a NULL Id makes the int cast throw.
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
                        ENG2 = reader["ENG2"].ToString(),
                        ENG3 = reader["ENG3"].ToString(),
                        ENG4 = reader["ENG4"].ToString(),
                        ENG5 = reader["ENG5"].ToString()
                    });
                }
            }

            // These run only after the connection closes, so a failed query skips them and the
            // count label keeps its old value.
            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }

        /// <summary>
        /// Works like LoadDataYTCS without the Stream condition, so the rows of every stream in the
        /// class load together.
        /// </summary>
        private void LoadDataYTC(string year, string term, string classs)
        {
            string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
            AsstStdL.Clear();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                SqlCommand command = new SqlCommand("SELECT * FROM asststdL WHERE Year = @Year AND Term = @Term AND Class = @Class", conn);
                command.Parameters.AddWithValue("@Year", year);
                command.Parameters.AddWithValue("@Term", term);
                command.Parameters.AddWithValue("@Class", classs);

                conn.Open();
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
                        ENG1 = reader["ENG1"].ToString(),
                        ENG2 = reader["ENG2"].ToString(),
                        ENG3 = reader["ENG3"].ToString(),
                        ENG4 = reader["ENG4"].ToString(),
                        ENG5 = reader["ENG5"].ToString()
                    });
                }
            }

            dataGrid.ItemsSource = AsstStdL;
            RowCount = AsstStdL.Count;
            count.Content = RowCount;
        }
        // Handle key down events for paste operation
        private void DataGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Modifiers must equal Control exactly, so Ctrl+Shift+V does not paste.
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                PasteDataIntoSelectedCells();
            }
        }

        // Paste clipboard data into selected cells
        private void PasteDataIntoSelectedCells()
        {
            try
            {   
                string clipboardData = System.Windows.Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(clipboardData)) return;

                // Only the trailing newline is dropped. An empty cell inside the block stays a
                // row, so the rows after it land on their own grid rows.
                string[] rows = clipboardData.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                // The paste is anchored at the first selected cell. With nothing selected this
                // throws, and the catch below ends the paste with a message.
                int startRow = dataGrid.Items.IndexOf(dataGrid.SelectedCells[0].Item);
                // Column indexes follow the order of the Columns collection, and each pasted cell
                // moves right from the anchor in that order.
                int startColumn = dataGrid.Columns.IndexOf(dataGrid.SelectedCells[0].Column);

                for (int i = 0; i < rows.Length; i++)
                {
                    // Tabs separate columns. A clipboard row with fewer cells than the others
                    // leaves the rest of that grid row unchanged.
                    string[] cells = rows[i].Split('\t');
                    for (int j = 0; j < cells.Length; j++)
                    {
                        // For example, with the anchor at row 2, column 1, the text a tab b,
                        // newline, c tab d writes a to (2,1), b to (2,2), c to (3,1) and d to
                        // (3,2).
                        int currentRow = startRow + i;
                        int currentColumn = startColumn + j;

                        // Cells past the last row or column are skipped, not wrapped, so an
                        // oversized block is clipped at the grid's edges.
                        if (currentRow >= dataGrid.Items.Count || currentColumn >= dataGrid.Columns.Count) continue;

                        DataGridCellInfo cellInfo = new DataGridCellInfo(dataGrid.Items[currentRow], dataGrid.Columns[currentColumn]);

                        // Only bound columns take values. Cells in template and other kinds of
                        // column are left as they are.
                        if (cellInfo.Column is DataGridBoundColumn boundColumn)
                        {
                            var binding = boundColumn.Binding as System.Windows.Data.Binding;
                            string propertyName = binding?.Path.Path;

                            if (propertyName != null)
                            {
                                object item = dataGrid.Items[currentRow];
                                // The binding path is looked up as one property name on the item,
                                // so a dotted path finds nothing and its cell is skipped.
                                PropertyInfo prop = item.GetType().GetProperty(propertyName);

                                if (prop != null && prop.CanWrite)
                                {
                                    // The text is converted to the property's type. Text that does
                                    // not convert, such as letters for Id, throws and stops the
                                    // paste at that cell. A pasted Id changes which database row
                                    // the save matches, or makes it insert.
                                    prop.SetValue(item, Convert.ChangeType(cells[j], prop.PropertyType), null);
                                }
                            }
                        }
                    }
                }

                // Values were set directly on the items, outside cell editing, so the grid is
                // refreshed to show them.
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
        /// The awaits keep the UI thread free, and the try keeps any exception from escaping an
        /// async void handler.
        /// </summary>
        private async void SaveData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This is null until a load has bound the collection, so saving before any load
                // only shows the message below.
                var dataContext = dataGrid.ItemsSource as ObservableCollection<AsststdL>;
                if (dataContext != null)
                {
                    // Each save uses a fresh context, so only the rows looked up in this loop are
                    // tracked.
                    using (var context = new AppDbContext())
                    {
                        foreach (var item in dataContext)
                        {
                            // Rows are matched to the database by Id. A match gets every loaded
                            // value copied from the grid item, and a row with no match is
                            // inserted.
                            var existingItem = await context.AsststdL.FindAsync(item.Id);
                            if (existingItem != null)
                            {
                                // Copies properties by matching name from the grid item onto the
                                // tracked row, pasted edits included.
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
                                context.AsststdL.Add(item);
                            }
                        }

                        // Every update and insert from the loop goes out in this one call. The
                        // success message shows only after it returns, and a failure goes to the
                        // catch.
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
    }
}
