/*
 * Fills an assessment dashboard page with student counts filtered by the year and term chosen in
 * two combo boxes. It shows per-class totals and percentages, per-stream counts, a bar chart of
 * streams by class, a pie chart of class sizes, a subject-by-class count table and a
 * subject-by-class percentage grid. The constructor and the load button both run the five Local
 * loaders in the same order; each reads the combo boxes, pulls lower and upper student lists from
 * StudentDataProvider, applies the same optional Year and Term filters and writes straight into
 * named XAML controls. A parallel set of loaders without the Local suffix builds the same views
 * from the AsststdL and AsststdA sets of an AppDbContext using title-case class and subject names,
 * while the Local set uses upper-case spellings. Small nested classes carry per-class and
 * per-class-stream counts from the loaders to the chart builders.
 */
using System;
using System.Windows.Controls;
using System.Linq;
using LiveCharts;
using LiveCharts.Wpf;
using System.Collections.Generic;
using RalriTor.Data;
using RalriTor.Models;
using System.IO;
using System.Text.Json;
using System.Windows;

namespace RalriTor.Pages.Assessment
{
    public partial class Dashboard : Page
    {
        /// <summary>
        /// Builds the XAML controls first, because every loader reads ComboBoxYear and ComboBoxTerm
        /// and writes to labels, grids and charts that only exist after InitializeComponent. If no
        /// item is selected at that point, both filters are skipped and the counts cover every
        /// record.
        /// </summary>
        public Dashboard()
        {
            InitializeComponent();

            // The five Local loaders each filter their own lists, so their order matters only for
            // countTotal, which the first and third both set from the same filters.
            LoadFilteredDataLocal();
            LoadFilteredDataBarLocal();
            LoadFilteredDataPieLocal();
            LoadFilteredDataTableLocal();
            LoadFilteredDataPercentLocal();
        }

        /// <summary>
        /// Reruns the same five Local loaders as the constructor so that a changed year or term
        /// selection takes effect. Every view is cleared or overwritten, so repeated clicks do not
        /// stack rows, slices or series.
        /// </summary>
        private void LoadData_Click(object sender, RoutedEventArgs e)
        {
            LoadFilteredDataLocal();
            LoadFilteredDataBarLocal();
            LoadFilteredDataPieLocal();
            LoadFilteredDataTableLocal();
            LoadFilteredDataPercentLocal();
        }

        /// <summary>
        /// Database variant of the class and stream summary. It filters the AsststdL and AsststdA
        /// sets by the selected year and term, then counts per class and per class-stream pair
        /// using the title-case class names that UpdateClassUI switches on. All counting happens
        /// inside the using block, before the context is disposed.
        /// </summary>
        private void LoadFilteredData()
        {
            // A missing selection yields null through the null-conditional, and the IsNullOrEmpty
            // checks below then skip that filter, so no selection means every year or every term.
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            using (var context = new AppDbContext())
            {
                // The lower set is queried for Senior One to Four and the upper set for Senior
                // Five and Six; the two queries are kept apart because each class name is counted
                // only against its own set.
                var lowerQuery = context.AsststdL.AsQueryable();
                var upperQuery = context.AsststdA.AsQueryable();

                // Each Where wraps the previous query, so with both a year and a term chosen a
                // record must match both. The queries are only composed here and are evaluated
                // again at each Count call below.
                if (!string.IsNullOrEmpty(selectedYear))
                {
                    lowerQuery = lowerQuery.Where(student => student.Year == selectedYear);
                    upperQuery = upperQuery.Where(student => student.Year == selectedYear);
                }

                if (!string.IsNullOrEmpty(selectedTerm))
                {
                    lowerQuery = lowerQuery.Where(student => student.Term == selectedTerm);
                    upperQuery = upperQuery.Where(student => student.Term == selectedTerm);
                }

                // The total spans both sets and is the denominator for every class percentage, so
                // a class's share is of the whole filtered result, not of its own level. Example:
                // 60 Senior One students out of 240 filtered gives 25.00%.
                int totalLower = lowerQuery.Count();
                int totalUpper = upperQuery.Count();
                int total = totalLower + totalUpper;

                countTotal.Content = "Total number of students filtered: " + total.ToString();

                // These names must equal the stored Class values and the case labels in
                // UpdateClassUI and UpdateStreamUI; otherwise the count is zero or the label is
                // never written.
                var lowerClasses = new[] { "Senior One", "Senior Two", "Senior Three", "Senior Four" };
                var upperClasses = new[] { "Senior Five", "Senior Six" };
                var streams = new[] { "EAST", "SOUTH", "WEST" };

                // Together with the two totals, this loop and the upper loop evaluate six class
                // counts and eighteen stream counts, each running its composed query again.
                foreach (var className in lowerClasses)
                {
                    int classCount = lowerQuery.Where(student => student.Class == className).Count();
                    // The guard keeps an empty filter result from dividing by zero; with no
                    // students every class shows 0 and 0.00%.
                    double percentage = total > 0 ? (double)classCount / total * 100 : 0;
                    UpdateClassUI(className, classCount, percentage);

                    // Each class is split into the three streams. A student whose Stream is none
                    // of these is counted in the class total but in no stream box, so the three
                    // stream counts can sum to less than the class count.
                    foreach (var stream in streams)
                    {
                        int streamCount = lowerQuery.Where(student => student.Class == className && student.Stream == stream).Count();
                        UpdateStreamUI(className, stream, streamCount);
                    }
                }

                // Upper classes use the upper query only. Their percentages share the same
                // combined total as the lower classes, so the six percentages add up to at most
                // 100.
                foreach (var className in upperClasses)
                {
                    int classCount = upperQuery.Where(student => student.Class == className).Count();
                    double percentage = total > 0 ? (double)classCount / total * 100 : 0;
                    UpdateClassUI(className, classCount, percentage);

                    foreach (var stream in streams)
                    {
                        int streamCount = upperQuery.Where(student => student.Class == className && student.Stream == stream).Count();
                        UpdateStreamUI(className, stream, streamCount);
                    }
                }
            }
        }

        /// <summary>
        /// Routes one class's count and percentage to its pair of labels by full title-case name. A
        /// name outside the six cases matches nothing and changes no label. The F2 format always
        /// shows two decimals, so 12.5 becomes 12.50%.
        /// </summary>
        private void UpdateClassUI(string className, int count, double percentage)
        {
            switch (className)
            {
                case "Senior One":
                    countS1.Content = count.ToString();
                    percentS1.Content = $"{percentage:F2}%";
                    break;
                case "Senior Two":
                    countS2.Content = count.ToString();
                    percentS2.Content = $"{percentage:F2}%";
                    break;
                case "Senior Three":
                    countS3.Content = count.ToString();
                    percentS3.Content = $"{percentage:F2}%";
                    break;
                case "Senior Four":
                    countS4.Content = count.ToString();
                    percentS4.Content = $"{percentage:F2}%";
                    break;
                case "Senior Five":
                    countS5.Content = count.ToString();
                    percentS5.Content = $"{percentage:F2}%";
                    break;
                case "Senior Six":
                    countS6.Content = count.ToString();
                    percentS6.Content = $"{percentage:F2}%";
                    break;
            }
        }

        /// <summary>
        /// Picks the class's three TextBlocks by class name and the stream's box by string test.
        /// Only EAST, SOUTH and WEST write anything; an unknown class or stream leaves every box as
        /// it was.
        /// </summary>
        private void UpdateStreamUI(string className, string stream, int count)
        {
            switch (className)
            {
                case "Senior One":
                    if (stream == "EAST") countEastS1.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS1.Text = count.ToString();
                    if (stream == "WEST") countWestS1.Text = count.ToString();
                    break;
                case "Senior Two":
                    if (stream == "EAST") countEastS2.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS2.Text = count.ToString();
                    if (stream == "WEST") countWestS2.Text = count.ToString();
                    break;
                case "Senior Three":
                    if (stream == "EAST") countEastS3.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS3.Text = count.ToString();
                    if (stream == "WEST") countWestS3.Text = count.ToString();
                    break;
                case "Senior Four":
                    if (stream == "EAST") countEastS4.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS4.Text = count.ToString();
                    if (stream == "WEST") countWestS4.Text = count.ToString();
                    break;
                case "Senior Five":
                    if (stream == "EAST") countEastS5.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS5.Text = count.ToString();
                    if (stream == "WEST") countWestS5.Text = count.ToString();
                    break;
                case "Senior Six":
                    if (stream == "EAST") countEastS6.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS6.Text = count.ToString();
                    if (stream == "WEST") countWestS6.Text = count.ToString();
                    break;
            }
        }

        /// <summary>
        /// Same class and stream summary as LoadFilteredData, but taken from
        /// StudentDataProvider.lower() and upper() and matched on upper-case class names, so it
        /// pairs with UpdateClassUILocal and UpdateStreamUILocal instead of the title-case
        /// updaters.
        /// </summary>
        private void LoadFilteredDataLocal()
        {
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            // The provider is called again on every load. AsQueryable lets the same Where
            // composition be written as in the database variant.
            var lowerStudents = StudentDataProvider.lower();
            var upperStudents = StudentDataProvider.upper();

            var lowerQuery = lowerStudents.AsQueryable();
            var upperQuery = upperStudents.AsQueryable();

            // Filters compose as in LoadFilteredData: an empty or missing selection skips that
            // filter, and with both set a student must match both the Year and the Term strings.
            if (!string.IsNullOrEmpty(selectedYear))
            {
                lowerQuery = lowerQuery.Where(student => student.Year == selectedYear);
                upperQuery = upperQuery.Where(student => student.Year == selectedYear);
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                lowerQuery = lowerQuery.Where(student => student.Term == selectedTerm);
                upperQuery = upperQuery.Where(student => student.Term == selectedTerm);
            }

            // The combined count feeds both the total label and the denominator of every class
            // percentage below.
            int totalLower = lowerQuery.Count();
            int totalUpper = upperQuery.Count();
            int total = totalLower + totalUpper;

            countTotal.Content = "Total number of students filtered: " + total.ToString();

            // These upper-case spellings must equal the Class values in the provider's records and
            // the case labels in UpdateClassUILocal and UpdateStreamUILocal. A record holding
            // Senior One would be counted in no class.
            var lowerClasses = new[] { "SENIOR ONE", "SENIOR TWO", "SENIOR THREE", "SENIOR FOUR" };
            var upperClasses = new[] { "SENIOR FIVE", "SENIOR SIX" };
            var streams = new[] { "EAST", "SOUTH", "WEST" };

            foreach (var className in lowerClasses)
            {
                int classCount = lowerQuery.Where(student => student.Class == className).Count();
                // A zero total gives 0 rather than a division by zero. Example: 30 SENIOR FIVE
                // students out of 150 filtered gives 30 / 150 * 100 = 20, shown as 20.00%.
                double percentage = total > 0 ? (double)classCount / total * 100 : 0;
                UpdateClassUILocal(className, classCount, percentage);

                foreach (var stream in streams)
                {
                    // Class and stream are tested together, so a stream count never includes
                    // students from another class with the same stream name.
                    int streamCount = lowerQuery.Where(student => student.Class == className && student.Stream == stream).Count();
                    UpdateStreamUILocal(className, stream, streamCount);
                }
            }

            foreach (var className in upperClasses)
            {
                // Upper classes are counted only against the upper list, so a SENIOR FIVE record
                // placed in the lower list would not be counted here.
                int classCount = upperQuery.Where(student => student.Class == className).Count();
                double percentage = total > 0 ? (double)classCount / total * 100 : 0;
                UpdateClassUILocal(className, classCount, percentage);

                foreach (var stream in streams)
                {
                    int streamCount = upperQuery.Where(student => student.Class == className && student.Stream == stream).Count();
                    UpdateStreamUILocal(className, stream, streamCount);
                }
            }
        }

        /// <summary>
        /// Upper-case twin of UpdateClassUI. It writes to the same countS and percentS labels, so
        /// whichever variant runs last sets what is shown.
        /// </summary>
        private void UpdateClassUILocal(string className, int count, double percentage)
        {
            switch (className)
            {
                case "SENIOR ONE":
                    countS1.Content = count.ToString();
                    percentS1.Content = $"{percentage:F2}%";
                    break;
                case "SENIOR TWO":
                    countS2.Content = count.ToString();
                    percentS2.Content = $"{percentage:F2}%";
                    break;
                case "SENIOR THREE":
                    countS3.Content = count.ToString();
                    percentS3.Content = $"{percentage:F2}%";
                    break;
                case "SENIOR FOUR":
                    countS4.Content = count.ToString();
                    percentS4.Content = $"{percentage:F2}%";
                    break;
                case "SENIOR FIVE":
                    countS5.Content = count.ToString();
                    percentS5.Content = $"{percentage:F2}%";
                    break;
                case "SENIOR SIX":
                    countS6.Content = count.ToString();
                    percentS6.Content = $"{percentage:F2}%";
                    break;
            }
        }

        /// <summary>
        /// Upper-case twin of UpdateStreamUI. It sets the same stream TextBlocks, and both twins
        /// match stream names in upper case.
        /// </summary>
        private void UpdateStreamUILocal(string className, string stream, int count)
        {
            switch (className)
            {
                case "SENIOR ONE":
                    if (stream == "EAST") countEastS1.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS1.Text = count.ToString();
                    if (stream == "WEST") countWestS1.Text = count.ToString();
                    break;
                case "SENIOR TWO":
                    if (stream == "EAST") countEastS2.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS2.Text = count.ToString();
                    if (stream == "WEST") countWestS2.Text = count.ToString();
                    break;
                case "SENIOR THREE":
                    if (stream == "EAST") countEastS3.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS3.Text = count.ToString();
                    if (stream == "WEST") countWestS3.Text = count.ToString();
                    break;
                case "SENIOR FOUR":
                    if (stream == "EAST") countEastS4.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS4.Text = count.ToString();
                    if (stream == "WEST") countWestS4.Text = count.ToString();
                    break;
                case "SENIOR FIVE":
                    if (stream == "EAST") countEastS5.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS5.Text = count.ToString();
                    if (stream == "WEST") countWestS5.Text = count.ToString();
                    break;
                case "SENIOR SIX":
                    if (stream == "EAST") countEastS6.Text = count.ToString();
                    if (stream == "SOUTH") countSouthS6.Text = count.ToString();
                    if (stream == "WEST") countWestS6.Text = count.ToString();
                    break;
            }
        }


        /// <summary>
        /// Database variant of the bar chart data. It builds one ClassStreamData per class and
        /// stream, eighteen in all, in class order Senior One to Senior Six with EAST, SOUTH and
        /// WEST inside each, and hands them to UpdateChart.
        /// </summary>
        private void LoadFilteredDataBar()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            using (var context = new AppDbContext())
            {
                var lowerStudentQuery = context.AsststdL.AsQueryable();
                var upperStudentQuery = context.AsststdA.AsQueryable();

                if (!string.IsNullOrEmpty(selectedYear))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
                }

                if (!string.IsNullOrEmpty(selectedTerm))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
                }

                var lowerClasses = new[] { "Senior One", "Senior Two", "Senior Three", "Senior Four" };
                var upperClasses = new[] { "Senior Five", "Senior Six" };
                var streams = new[] { "EAST", "SOUTH", "WEST" };

                var chartData = new List<ClassStreamData>();

                // Concatenating the two class lists gives one pass in display order; the Contains
                // test then sends each class to the query for its own set.
                foreach (var className in lowerClasses.Concat(upperClasses))
                {
                    foreach (var stream in streams)
                    {
                        // Starting at zero gives every pair a value, so a class with no students
                        // still gets a zero column rather than a gap in the series.
                        int count = 0;

                        if (lowerClasses.Contains(className))
                        {
                            count = lowerStudentQuery
                                .Where(student => student.Class == className && student.Stream == stream)
                                .Count();
                        }
                        else
                        {
                            count = upperStudentQuery
                                .Where(student => student.Class == className && student.Stream == stream)
                                .Count();
                        }

                        // Each pair gets a record even when its count is zero, which keeps every
                        // class present in UpdateChart's label list.
                        chartData.Add(new ClassStreamData
                        {
                            ClassName = className,
                            Stream = stream,
                            Count = count
                        });
                    }
                }

                // The counts are plain ints by now, so UpdateChart needs nothing from the open
                // context.
                UpdateChart(chartData);
            }
        }

        /// <summary>
        /// Bar chart data from the provider lists with upper-case class names. The x-axis labels
        /// therefore read SENIOR ONE to SENIOR SIX, taken directly from these names.
        /// </summary>
        private void LoadFilteredDataBarLocal()
        {
            string selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            string selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            var lowerStudents = StudentDataProvider.lower();
            var upperStudents = StudentDataProvider.upper();

            var lowerQuery = lowerStudents.AsQueryable();
            var upperQuery = upperStudents.AsQueryable();

            if (!string.IsNullOrEmpty(selectedYear))
            {
                lowerQuery = lowerQuery.Where(student => student.Year == selectedYear);
                upperQuery = upperQuery.Where(student => student.Year == selectedYear);
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                lowerQuery = lowerQuery.Where(student => student.Term == selectedTerm);
                upperQuery = upperQuery.Where(student => student.Term == selectedTerm);
            }

            var lowerClasses = new[] { "SENIOR ONE", "SENIOR TWO", "SENIOR THREE", "SENIOR FOUR" };
            var upperClasses = new[] { "SENIOR FIVE", "SENIOR SIX" };
            var streams = new[] { "EAST", "SOUTH", "WEST" };

            var chartData = new List<ClassStreamData>();

            // Class order here becomes the column order on the chart: four lower classes, then two
            // upper ones, each with three stream columns.
            foreach (var className in lowerClasses.Concat(upperClasses))
            {
                foreach (var stream in streams)
                {
                    int count = 0;

                    // Contains over the four-item array decides the list; SENIOR FIVE and SENIOR
                    // SIX fall to the upper query.
                    if (lowerClasses.Contains(className))
                    {
                        count = lowerQuery
                            .Where(student => student.Class == className && student.Stream == stream)
                            .Count();
                    }
                    else
                    {
                        count = upperQuery
                            .Where(student => student.Class == className && student.Stream == stream)
                            .Count();
                    }

                    chartData.Add(new ClassStreamData
                    {
                        ClassName = className,
                        Stream = stream,
                        Count = count
                    });
                }
            }

            // Hands eighteen records, three per class, to the shared chart builder.
            UpdateChart(chartData);
        }

        /// <summary>
        /// Turns the flat class-stream records into three parallel int lists, one per stream, whose
        /// indexes line up with the distinct class names used as x-axis labels. A class missing a
        /// stream record gets 0 through FirstOrDefault and the null-coalescing fallback.
        /// </summary>
        private void UpdateChart(List<ClassStreamData> chartData)
        {
            // Distinct collapses the three records per class into one label each; eighteen records
            // yield six classes.
            var classNames = chartData.Select(data => data.ClassName).Distinct().ToList();

            var eastData = new List<int>();
            var southData = new List<int>();
            var westData = new List<int>();

            // Each iteration adds exactly one value to each stream list, so all three series and
            // the label list have the same length. Example: if SENIOR TWO has EAST 20, SOUTH 18
            // and WEST 0, the second entries become 20, 18 and 0.
            foreach (var className in classNames)
            {
                var dataForClass = chartData.Where(data => data.ClassName == className).ToList();
                eastData.Add(dataForClass.FirstOrDefault(data => data.Stream == "EAST")?.Count ?? 0);
                southData.Add(dataForClass.FirstOrDefault(data => data.Stream == "SOUTH")?.Count ?? 0);
                westData.Add(dataForClass.FirstOrDefault(data => data.Stream == "WEST")?.Count ?? 0);
            }

            // Update the Bar Chart
            BarChart.Series = new SeriesCollection
    {
        new ColumnSeries
        {
            // Assigning a new SeriesCollection replaces the previous series wholesale, so a reload
            // does not add columns on top of old ones. The three series share x positions by class
            // index, so each class gets one blue, one green and one red column. The label
            // assignment below relies on AxisX having an axis at index 0.
            Title = "EAST",
            Values = new ChartValues<int>(eastData),
            Fill = System.Windows.Media.Brushes.Blue
        },
        new ColumnSeries
        {
            Title = "SOUTH",
            Values = new ChartValues<int>(southData),
            Fill = System.Windows.Media.Brushes.Green
        },
        new ColumnSeries
        {
            Title = "WEST",
            Values = new ChartValues<int>(westData),
            Fill = System.Windows.Media.Brushes.Red
        }
    };

            // Update the x-axis with class names
            BarChart.AxisX[0].Labels = classNames;
        }



        /// <summary>
        /// Database variant of the pie data. It produces one ClassCountData per class, six in all,
        /// each counted against the set that holds that class, and also writes the combined total
        /// to countTotal.
        /// </summary>
        private void LoadFilteredDataPie()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            using (var context = new AppDbContext())
            {
                var lowerStudentQuery = context.AsststdL.AsQueryable();
                var upperStudentQuery = context.AsststdA.AsQueryable();

                if (!string.IsNullOrEmpty(selectedYear))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
                }

                if (!string.IsNullOrEmpty(selectedTerm))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
                }

                // Each side's count runs its own query. The total here is only for the label,
                // since the pie works from raw counts.
                int total = lowerStudentQuery.Count() + upperStudentQuery.Count();
                countTotal.Content = "Total number of students filtered: " + total.ToString();

                var lowerClasses = new[] { "Senior One", "Senior Two", "Senior Three", "Senior Four" };
                var upperClasses = new[] { "Senior Five", "Senior Six" };

                var classCounts = new List<ClassCountData>();

                foreach (var className in lowerClasses.Concat(upperClasses))
                {
                    int count = 0;

                    if (lowerClasses.Contains(className))
                    {
                        count = lowerStudentQuery
                            .Where(student => student.Class == className)
                            .Count();
                    }
                    else
                    {
                        count = upperStudentQuery
                            .Where(student => student.Class == className)
                            .Count();
                    }

                    // Zero-count classes are kept, so the pie always receives six entries; a zero
                    // slice takes no area, but its series is still added.
                    classCounts.Add(new ClassCountData { ClassName = className, Count = count });
                }

                UpdatePieChart(classCounts);
            }
        }

        /// <summary>
        /// Rebuilds the pie from scratch. It makes sure a series collection exists, empties it,
        /// then adds one single-value PieSeries per class so each class gets its own legend entry
        /// and color.
        /// </summary>
        private void UpdatePieChart(List<ClassCountData> classCounts)
        {
            // Clear needs a collection to act on; creating one when Series is null lets the first
            // load work the same as later ones.
            if (PieChart.Series == null)
            {
                PieChart.Series = new SeriesCollection();
            }

            // Shortens the title-case names for slice titles and labels; a class name outside this
            // map is shown as given, through the fallback below.
            var classShortMapping = new Dictionary<string, string>
            {
                { "Senior One", "S.1" },
                { "Senior Two", "S.2" },
                { "Senior Three", "S.3" },
                { "Senior Four", "S.4" },
                { "Senior Five", "S.5" },
                { "Senior Six", "S.6" }
            };

            // Clearing first stops each reload from appending another six slices to the old ones.
            PieChart.Series.Clear();

            foreach (var classData in classCounts)
            {
                // Example: Senior Three becomes S.3, while a name such as SENIOR THREE is not a
                // key here and passes through unchanged.
                var shortenedClassName = classShortMapping.ContainsKey(classData.ClassName)
                    ? classShortMapping[classData.ClassName]
                    : classData.ClassName;

                // The label lambda ignores its chart point and formats the captured name and
                // count, so a slice for 42 Senior One students reads S.1: 42. The foreach variable
                // and the local name are fresh on each pass, so each slice keeps its own values.
                PieChart.Series.Add(
                    new PieSeries
                    {
                        Title = shortenedClassName,
                        Values = new ChartValues<int> { classData.Count },
                        DataLabels = true,
                        LabelPoint = chartPoint => string.Format("{0}: {1} ", shortenedClassName, classData.Count)
                    }
                );
            }

            PieChart.LegendLocation = LegendLocation.Right;
        }

        /// <summary>
        /// Pie data from the provider lists with upper-case class names, paired with
        /// UpdatePieChartLocal, whose map uses the same spellings.
        /// </summary>
        private void LoadFilteredDataPieLocal()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            var lowerStudents = StudentDataProvider.lower();
            var upperStudents = StudentDataProvider.upper();

            var lowerQuery = lowerStudents.AsQueryable();
            var upperQuery = upperStudents.AsQueryable();

            if (!string.IsNullOrEmpty(selectedYear))
            {
                lowerQuery = lowerQuery.Where(student => student.Year == selectedYear);
                upperQuery = upperQuery.Where(student => student.Year == selectedYear);
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                lowerQuery = lowerQuery.Where(student => student.Term == selectedTerm);
                upperQuery = upperQuery.Where(student => student.Term == selectedTerm);
            }

            // The total label is written here too; given the same provider data and selections, it
            // matches the value set by LoadFilteredDataLocal.
            int totalLower = lowerQuery.Count();
            int totalUpper = upperQuery.Count();
            int total = totalLower + totalUpper;

            countTotal.Content = "Total number of students filtered: " + total.ToString();

            var lowerClasses = new[] { "SENIOR ONE", "SENIOR TWO", "SENIOR THREE", "SENIOR FOUR" };
            var upperClasses = new[] { "SENIOR FIVE", "SENIOR SIX" };

            var classCounts = new List<ClassCountData>();

            // Each class goes to the list it belongs to. Counts are taken before the chart is
            // touched, so UpdatePieChartLocal only draws.
            foreach (var className in lowerClasses.Concat(upperClasses))
            {
                int count = 0;

                if (lowerClasses.Contains(className))
                {
                    count = lowerQuery
                        .Where(student => student.Class == className)
                        .Count();
                }
                else
                {
                    count = upperQuery
                        .Where(student => student.Class == className)
                        .Count();
                }

                classCounts.Add(new ClassCountData { ClassName = className, Count = count });
            }

            UpdatePieChartLocal(classCounts);
        }

        /// <summary>
        /// Upper-case twin of UpdatePieChart. It does the same clear-and-rebuild of
        /// PieChart.Series, with a map keyed on SENIOR ONE to SENIOR SIX so the titles come out as
        /// S.1 to S.6.
        /// </summary>
        private void UpdatePieChartLocal(List<ClassCountData> classCounts)
        {
            if (PieChart.Series == null)
            {
                PieChart.Series = new SeriesCollection();
            }

            var classShortMapping = new Dictionary<string, string>
            {
                { "SENIOR ONE", "S.1" },
                { "SENIOR TWO", "S.2" },
                { "SENIOR THREE", "S.3" },
                { "SENIOR FOUR", "S.4" },
                { "SENIOR FIVE", "S.5" },
                { "SENIOR SIX", "S.6" }
            };

            PieChart.Series.Clear();

            foreach (var classData in classCounts)
            {
                // Names found in the map are shortened; anything else keeps its full text as the
                // slice title.
                var shortenedClassName = classShortMapping.ContainsKey(classData.ClassName)
                    ? classShortMapping[classData.ClassName]
                    : classData.ClassName;

                // Each class becomes its own single-value series, and its label shows the captured
                // short name and count, for example S.5: 30.
                PieChart.Series.Add(
                    new PieSeries
                    {
                        Title = shortenedClassName,
                        Values = new ChartValues<int> { classData.Count },
                        DataLabels = true,
                        LabelPoint = chartPoint => string.Format("{0}: {1} ", shortenedClassName, classData.Count)
                    }
                );
            }

            PieChart.LegendLocation = LegendLocation.Right;
        }

        /// <summary>
        /// Database variant of the subject table. It rebuilds SubjectsTable as a header row plus
        /// one row per subject, with a subject-name column and one column per class. Each cell
        /// holds how many filtered students in that class the subject applies to, or a dash for
        /// zero.
        /// </summary>
        private void LoadFilteredDataTable()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            using (var context = new AppDbContext())
            {
                var lowerStudentQuery = context.AsststdL.AsQueryable();
                var upperStudentQuery = context.AsststdA.AsQueryable();

                if (!string.IsNullOrEmpty(selectedYear))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
                }

                if (!string.IsNullOrEmpty(selectedTerm))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
                }

                // Subject spellings must equal the values stored in the subject fields for the
                // upper-class and elective counts to find anything. The three groups are tested in
                // order: core, elective, General Paper.
                var coreSubjects = new[] { "English", "Mathematics", "Physics", "Chemistry", "Biology", "Geography", "History" };
                var electives = new[] { "Entrepreneurship", "Physical Education", "Kiswahili", "CRE", "IRE", "ICT", "Luganda", "Art and Design", "Agriculture", "Literature", "Subsidiary Math", "Subsidiary ICT" };

                // Keys and Values of one dictionary enumerate in matching order, so the header S.n
                // sits over the counts computed for its full class name.
                var classShortMapping = new Dictionary<string, string>
                {
                    { "Senior One", "S.1" },
                    { "Senior Two", "S.2" },
                    { "Senior Three", "S.3" },
                    { "Senior Four", "S.4" },
                    { "Senior Five", "S.5" },
                    { "Senior Six", "S.6" }
                };
                var generalPaper = "General Paper";
                // Children, rows and columns are all cleared, so a reload rebuilds the grid rather
                // than stacking new cells over old ones.
                SubjectsTable.Children.Clear();
                SubjectsTable.RowDefinitions.Clear();
                SubjectsTable.ColumnDefinitions.Clear();
                SubjectsTable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); // First column for subject names

                // Six class columns follow the name column, giving seven in all.
                foreach (var shortClassName in classShortMapping.Values)
                {
                    SubjectsTable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                }

                // Row 0 is the header with Auto height; subject rows use the default RowDefinition
                // height.
                int row = 0;
                SubjectsTable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                AddTextBlockToGrid("Subject", row, 0, isHeader: true);

                int col = 1;
                foreach (var shortClassName in classShortMapping.Values)
                {
                    AddTextBlockToGrid(shortClassName, row, col++, isHeader: true);
                }

                row++;
                // Seven core subjects, twelve electives and General Paper give twenty body rows,
                // rows 1 to 20.
                foreach (var subject in coreSubjects.Concat(electives).Concat(new[] { generalPaper }))
                {
                    SubjectsTable.RowDefinitions.Add(new RowDefinition());
                    AddTextBlockToGrid(subject, row, 0);

                    col = 1;
                    foreach (var fullClassName in classShortMapping.Keys)
                    {
                        int count = 0;
                        // For lower classes a core subject counts every student in the class, so
                        // each core row shows the class size. For upper classes only students with
                        // the subject in PRINCIPAL1 to PRINCIPAL3 or SUBSIDIARY2 are counted.
                        if (coreSubjects.Contains(subject))
                        {
                            if (fullClassName == "Senior One" || fullClassName == "Senior Two" || fullClassName == "Senior Three" || fullClassName == "Senior Four")
                            {
                                count = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                            }
                            else if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                            }
                        }
                        else if (electives.Contains(subject))
                        {
                            // Lower-class electives are looked up in the eleven fields SUB8
                            // through SUB18, while upper classes use the same four fields as the
                            // core subjects. A student is counted once even if the subject appears
                            // in two fields, because the test is a single OR per student.
                            if (fullClassName == "Senior One" || fullClassName == "Senior Two" || fullClassName == "Senior Three" || fullClassName == "Senior Four")
                            {
                                count = lowerStudentQuery.Where(student => student.Class == fullClassName && (student.SUB8 == subject || student.SUB9 == subject || student.SUB10 == subject || student.SUB11 == subject || student.SUB12 == subject || student.SUB13 == subject || student.SUB14 == subject || student.SUB15 == subject || student.SUB16 == subject || student.SUB17 == subject || student.SUB18 == subject)).Count();
                            }
                            else if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                            }
                        }
                        else if (subject == generalPaper)
                        {
                            // General Paper counts every upper-class student and stays at zero for
                            // the lower classes.
                            if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                            }
                            else
                            {
                                count = 0;
                            }
                        }

                        // Zero is shown as a dash, so a subject nobody takes and a class with no
                        // students look the same.
                        var display = count > 0 ? count.ToString() : "-";
                        AddTextBlockToGrid(display, row, col++);
                    }
                    row++;
                }
            }
        }

        /// <summary>
        /// Creates one left-aligned TextBlock with a 5-unit margin, bold for headers, and places it
        /// in SubjectsTable through the attached Grid.Row and Grid.Column properties. Callers add
        /// the matching row and column definitions first so each block lands in its own cell.
        /// </summary>
        private void AddTextBlockToGrid(string text, int row, int column, bool isHeader = false)
        {
            var textBlock = new TextBlock
            {
                Text = text,
                Margin = new System.Windows.Thickness(5),
                FontWeight = isHeader ? FontWeights.Bold : FontWeights.Normal,
                TextAlignment = System.Windows.TextAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };

            Grid.SetRow(textBlock, row);
            Grid.SetColumn(textBlock, column);

            SubjectsTable.Children.Add(textBlock);
        }

        /// <summary>
        /// Provider-based twin of LoadFilteredDataTable with upper-case class and subject names.
        /// General Paper stays in title case, which affects only its row label, because that row's
        /// counts ignore the subject fields.
        /// </summary>
        private void LoadFilteredDataTableLocal()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            var lowerStudents = StudentDataProvider.lower();
            var upperStudents = StudentDataProvider.upper();

            var lowerStudentQuery = lowerStudents.AsQueryable();
            var upperStudentQuery = upperStudents.AsQueryable();

            if (!string.IsNullOrEmpty(selectedYear))
            {
                lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
            }

            // These spellings must equal the stored subject values exactly; for example, a record
            // holding Kiswahili rather than KISWAHILI is not counted in the KISWAHILI row.
            var coreSubjects = new[] { "ENGLISH", "MATHEMATICS", "PHYSICS", "CHEMISTRY", "BIOLOGY", "GEOGRAPHY", "HISTORY" };
            var electives = new[] { "ENTREPRENEURSHIP", "PHYSICAL EDUCATION", "KISWAHILI", "CRE", "IRE", "ICT", "LUGANDA", "ART AND DESIGN", "AGRICULTURE", "LITERATURE", "SUBSIDIARY MATH", "SUBSIDIARY ICT" };

            // Keys drive the count queries and Values the header text; both enumerate in the same
            // order, so column n heads the counts for the nth class.
            var classShortMapping = new Dictionary<string, string>
            {
                { "SENIOR ONE", "S.1" },
                { "SENIOR TWO", "S.2" },
                { "SENIOR THREE", "S.3" },
                { "SENIOR FOUR", "S.4" },
                { "SENIOR FIVE", "S.5" },
                { "SENIOR SIX", "S.6" }
            };
            var generalPaper = "General Paper";
            // Clearing all three collections lets a reload start from an empty grid. The Local and
            // database table loaders both write to SubjectsTable, so the last one run is what
            // shows.
            SubjectsTable.Children.Clear();
            SubjectsTable.RowDefinitions.Clear();
            SubjectsTable.ColumnDefinitions.Clear();
            SubjectsTable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto }); // First column for subject names

            foreach (var shortClassName in classShortMapping.Values)
            {
                SubjectsTable.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            int row = 0;
            SubjectsTable.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddTextBlockToGrid("Subject", row, 0, isHeader: true);

            int col = 1;
            foreach (var shortClassName in classShortMapping.Values)
            {
                AddTextBlockToGrid(shortClassName, row, col++, isHeader: true);
            }

            row++;
            // Twenty rows follow the header: seven core subjects, twelve electives and General
            // Paper, in that order.
            foreach (var subject in coreSubjects.Concat(electives).Concat(new[] { generalPaper }))
            {
                SubjectsTable.RowDefinitions.Add(new RowDefinition());
                AddTextBlockToGrid(subject, row, 0);

                col = 1;
                foreach (var fullClassName in classShortMapping.Keys)
                {
                    int count = 0;
                    // Lower-class core rows count the whole class without looking at any subject
                    // field, so for 45 SENIOR ONE students every core row shows 45.
                    if (coreSubjects.Contains(subject))
                    {
                        if (fullClassName == "SENIOR ONE" || fullClassName == "SENIOR TWO" || fullClassName == "SENIOR THREE" || fullClassName == "SENIOR FOUR")
                        {
                            count = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }
                        else if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                        }
                    }
                    else if (electives.Contains(subject))
                    {
                        // Lower classes match on any of the eleven fields SUB8 to SUB18; upper
                        // classes match on PRINCIPAL1 to PRINCIPAL3 and SUBSIDIARY2.
                        if (fullClassName == "SENIOR ONE" || fullClassName == "SENIOR TWO" || fullClassName == "SENIOR THREE" || fullClassName == "SENIOR FOUR")
                        {
                            count = lowerStudentQuery.Where(student => student.Class == fullClassName && (student.SUB8 == subject || student.SUB9 == subject || student.SUB10 == subject || student.SUB11 == subject || student.SUB12 == subject || student.SUB13 == subject || student.SUB14 == subject || student.SUB15 == subject || student.SUB16 == subject || student.SUB17 == subject || student.SUB18 == subject)).Count();
                        }
                        else if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                        }
                    }
                    else if (subject == generalPaper)
                    {
                        // Only SENIOR FIVE and SENIOR SIX get a General Paper count, equal to the
                        // class size; lower classes keep the initial zero and show a dash.
                        if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }
                    }

                    // A positive count is printed as is; zero becomes a dash.
                    var display = count > 0 ? count.ToString() : "-";
                    AddTextBlockToGrid(display, row, col++);
                }
                row++;
            }
        }

        /// <summary>
        /// Reads a JSON array of Student objects from disk and turns every failure into an empty
        /// list after showing a message. A missing file, unreadable text or malformed JSON each
        /// give an empty result, and a JSON null gives an empty list through the null-coalescing
        /// fallback.
        /// </summary>
        private List<Student> LoadStudentsFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                MessageBox.Show($"{filePath} not found.");
                return new List<Student>();
            }

            try
            {
                var jsonData = File.ReadAllText(filePath);
                // System.Text.Json matches property names case-sensitively by default, so the JSON
                // keys need the same spelling as Year, Term, Class and Stream.
                return JsonSerializer.Deserialize<List<Student>>(jsonData) ?? new List<Student>();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error loading or parsing {filePath}: {ex.Message}");
                return new List<Student>();
            }
        }

        /// <summary>
        /// Database variant of the percentage grid. For each subject and class it divides the
        /// subject's count by the number of filtered students in that class and shows a
        /// whole-number percentage in SubjectsPercent.
        /// </summary>
        private void LoadFilteredDataPercent()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            using (var context = new AppDbContext())
            {
                var lowerStudentQuery = context.AsststdL.AsQueryable();
                var upperStudentQuery = context.AsststdA.AsQueryable();

                if (!string.IsNullOrEmpty(selectedYear))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
                }

                if (!string.IsNullOrEmpty(selectedTerm))
                {
                    lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                    upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
                }

                var coreSubjects = new[] { "English", "Mathematics", "Physics", "Chemistry", "Biology", "Geography", "History" };
                var electives = new[] { "Entrepreneurship", "Physical Education", "Kiswahili", "CRE", "IRE", "ICT", "Luganda", "Art and Design", "Agriculture", "Literature", "Subsidiary Math", "Subsidiary ICT" };
                var generalPaper = "General Paper";
                // These short names have no dot, unlike the S.1 style used by the table and pie.
                // Keys drive the queries and values the headers, in matching order.
                var classShortMapping = new Dictionary<string, string>
                {
                    { "Senior One", "S1" },
                    { "Senior Two", "S2" },
                    { "Senior Three", "S3" },
                    { "Senior Four", "S4" },
                    { "Senior Five", "S5" },
                    { "Senior Six", "S6" }
                };
                // The percentage grid is cleared and rebuilt on each load, like the subject table.
                SubjectsPercent.Children.Clear();
                SubjectsPercent.RowDefinitions.Clear();
                SubjectsPercent.ColumnDefinitions.Clear();
                // Array of twenty subjects: seven core, twelve electives, then General Paper.
                var allSubjects = coreSubjects.Concat(electives).Concat(new[] { generalPaper }).ToArray();
                SubjectsPercent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                foreach (var shortClassName in classShortMapping.Values)
                {
                    SubjectsPercent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                }

                int row = 0;
                SubjectsPercent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                AddTextBlockPercent("Subject", row, 0, isHeader: true);
                int col = 1;
                foreach (var shortClassName in classShortMapping.Values)
                {
                    AddTextBlockPercent(shortClassName, row, col++, isHeader: true);
                }

                row++;
                foreach (var subject in allSubjects)
                {
                    SubjectsPercent.RowDefinitions.Add(new RowDefinition());
                    AddTextBlockPercent(subject, row, 0);
                    col = 1;
                    foreach (var fullClassName in classShortMapping.Keys)
                    {
                        double percentage = 0;
                        // The class size is the denominator. It is computed inside the subject
                        // loop, so each class's size is recounted for all twenty rows.
                        int totalStudentsInClass = 0;
                        int count = 0;

                        // The class size uses the same filtered query as the subject count, so a
                        // percentage always stays within the selected year and term.
                        if (fullClassName == "Senior One" || fullClassName == "Senior Two" || fullClassName == "Senior Three" || fullClassName == "Senior Four")
                        {
                            totalStudentsInClass = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }
                        else if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                        {
                            totalStudentsInClass = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }

                        // Count selection mirrors the table loader: lower core subjects count the
                        // whole class, which makes those cells 100% whenever the class has
                        // students.
                        if (coreSubjects.Contains(subject))
                        {
                            if (fullClassName == "Senior One" || fullClassName == "Senior Two" || fullClassName == "Senior Three" || fullClassName == "Senior Four")
                            {
                                count = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                            }
                            else if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                            }
                        }
                        else if (electives.Contains(subject))
                        {
                            // A student with the subject in several fields still counts once, so
                            // the numerator never exceeds the class size and the percentage stays
                            // at or below 100.
                            if (fullClassName == "Senior One" || fullClassName == "Senior Two" || fullClassName == "Senior Three" || fullClassName == "Senior Four")
                            {
                                count = lowerStudentQuery.Where(student => student.Class == fullClassName && (student.SUB8 == subject || student.SUB9 == subject || student.SUB10 == subject || student.SUB11 == subject || student.SUB12 == subject || student.SUB13 == subject || student.SUB14 == subject || student.SUB15 == subject || student.SUB16 == subject || student.SUB17 == subject || student.SUB18 == subject)).Count();
                            }
                            else if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();

                            }
                        }
                        else if (subject == generalPaper)
                        {
                            // General Paper equals the class size for upper classes, so those
                            // cells read 100% when the class has students.
                            if (fullClassName == "Senior Five" || fullClassName == "Senior Six")
                            {
                                count = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                            }
                            else
                            {
                                count = 0;
                            }
                        }

                        // With no students in the class, the percentage stays 0; count is then 0
                        // as well, so the cell shows a dash.
                        if (totalStudentsInClass > 0)
                        {
                            percentage = (double)count / totalStudentsInClass * 100;
                        }

                        // F0 rounds to a whole number: 7 of 30 students is 23.33, shown as 23%.
                        // The dash test uses the count, so 1 of 300 shows as 0% rather than a
                        // dash.
                        string percentageText = count > 0 ? $"{percentage:F0}%" : "-";
                        AddTextBlockPercent(percentageText, row, col++);
                    }

                    row++;
                }
            }
        }

        /// <summary>
        /// Cell builder for SubjectsPercent. Body cells get 10 units of padding and centered text,
        /// while headers are bold with no padding; placement uses the attached Grid.Row and
        /// Grid.Column properties.
        /// </summary>
        private void AddTextBlockPercent(string text, int row, int column, bool isHeader = false)
        {
            var textBlock = new TextBlock
            {
                Text = text,
                Padding = new System.Windows.Thickness(10),
                TextAlignment = System.Windows.TextAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left
            };

            // Header cells drop the padding set in the initializer, so the bold titles sit tighter
            // than the body values.
            if (isHeader)
            {
                textBlock.FontWeight = FontWeights.Bold;
                textBlock.Padding = new System.Windows.Thickness(0);
            }

            Grid.SetRow(textBlock, row);
            Grid.SetColumn(textBlock, column);

            SubjectsPercent.Children.Add(textBlock);
        }

        /// <summary>
        /// Provider-based twin of LoadFilteredDataPercent with upper-case names, and the last
        /// loader run by the constructor and the load button. It fills SubjectsPercent with
        /// whole-number percentages of each filtered class taking each subject.
        /// </summary>
        private void LoadFilteredDataPercentLocal()
        {
            var selectedYear = (ComboBoxYear.SelectedItem as ComboBoxItem)?.Content.ToString();
            var selectedTerm = (ComboBoxTerm.SelectedItem as ComboBoxItem)?.Content.ToString();

            var lowerStudents = StudentDataProvider.lower();
            var upperStudents = StudentDataProvider.upper();

            var lowerStudentQuery = lowerStudents.AsQueryable();
            var upperStudentQuery = upperStudents.AsQueryable();

            if (!string.IsNullOrEmpty(selectedYear))
            {
                lowerStudentQuery = lowerStudentQuery.Where(student => student.Year == selectedYear);
                upperStudentQuery = upperStudentQuery.Where(student => student.Year == selectedYear);
            }

            if (!string.IsNullOrEmpty(selectedTerm))
            {
                lowerStudentQuery = lowerStudentQuery.Where(student => student.Term == selectedTerm);
                upperStudentQuery = upperStudentQuery.Where(student => student.Term == selectedTerm);
            }

            var coreSubjects = new[] { "ENGLISH", "MATHEMATICS", "PHYSICS", "CHEMISTRY", "BIOLOGY", "GEOGRAPHY", "HISTORY" };
            var electives = new[] { "ENTREPRENEURSHIP", "PHYSICAL EDUCATION", "KISWAHILI", "CRE", "IRE", "ICT", "LUGANDA", "ART AND DESIGN", "AGRICULTURE", "LITERATURE", "SUBSIDIARY MATH", "SUBSIDIARY ICT" };
            var generalPaper = "General Paper";
            // S1 to S6 headers, in the same order as the keys used for the class queries.
            var classShortMapping = new Dictionary<string, string>
            {
                { "SENIOR ONE", "S1" },
                { "SENIOR TWO", "S2" },
                { "SENIOR THREE", "S3" },
                { "SENIOR FOUR", "S4" },
                { "SENIOR FIVE", "S5" },
                { "SENIOR SIX", "S6" }
            };
            SubjectsPercent.Children.Clear();
            SubjectsPercent.RowDefinitions.Clear();
            SubjectsPercent.ColumnDefinitions.Clear();
            var allSubjects = coreSubjects.Concat(electives).Concat(new[] { generalPaper }).ToArray();
            SubjectsPercent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            foreach (var shortClassName in classShortMapping.Values)
            {
                SubjectsPercent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            int row = 0;
            SubjectsPercent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddTextBlockPercent("Subject", row, 0, isHeader: true);
            int col = 1;
            foreach (var shortClassName in classShortMapping.Values)
            {
                AddTextBlockPercent(shortClassName, row, col++, isHeader: true);
            }

            row++;
            // Body rows 1 to 20, one per subject. Each cell performs two counts, class size and
            // subject count, against the filtered provider lists.
            foreach (var subject in allSubjects)
            {
                SubjectsPercent.RowDefinitions.Add(new RowDefinition());
                AddTextBlockPercent(subject, row, 0);
                col = 1;
                foreach (var fullClassName in classShortMapping.Keys)
                {
                    double percentage = 0;
                    int totalStudentsInClass = 0;
                    int count = 0;

                    // Class size comes from the list holding that class; a class name outside the
                    // two groups would leave it at zero.
                    if (fullClassName == "SENIOR ONE" || fullClassName == "SENIOR TWO" || fullClassName == "SENIOR THREE" || fullClassName == "SENIOR FOUR")
                    {
                        totalStudentsInClass = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                    }
                    else if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                    {
                        totalStudentsInClass = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                    }

                    if (coreSubjects.Contains(subject))
                    {
                        if (fullClassName == "SENIOR ONE" || fullClassName == "SENIOR TWO" || fullClassName == "SENIOR THREE" || fullClassName == "SENIOR FOUR")
                        {
                            // Counts the whole class, so lower core cells read 100% whenever the
                            // class has students; for example, 40 of 40 gives 100%.
                            count = lowerStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }
                        else if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                        }
                    }
                    else if (electives.Contains(subject))
                    {
                        if (fullClassName == "SENIOR ONE" || fullClassName == "SENIOR TWO" || fullClassName == "SENIOR THREE" || fullClassName == "SENIOR FOUR")
                        {
                            // The eleven fields SUB8 to SUB18 are checked for lower classes; one
                            // match is enough and counts the student once.
                            count = lowerStudentQuery.Where(student => student.Class == fullClassName && (student.SUB8 == subject || student.SUB9 == subject || student.SUB10 == subject || student.SUB11 == subject || student.SUB12 == subject || student.SUB13 == subject || student.SUB14 == subject || student.SUB15 == subject || student.SUB16 == subject || student.SUB17 == subject || student.SUB18 == subject)).Count();
                        }
                        else if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName && (student.PRINCIPAL1 == subject || student.PRINCIPAL2 == subject || student.PRINCIPAL3 == subject || student.SUBSIDIARY2 == subject)).Count();
                        }
                    }
                    else if (subject == generalPaper)
                    {
                        // General Paper for upper classes equals the class size; lower classes
                        // stay at zero and show a dash.
                        if (fullClassName == "SENIOR FIVE" || fullClassName == "SENIOR SIX")
                        {
                            count = upperStudentQuery.Where(student => student.Class == fullClassName).Count();
                        }
                        else
                        {
                            count = 0;
                        }
                    }

                    if (totalStudentsInClass > 0)
                    {
                        // Example: 18 SENIOR SIX students taking HISTORY out of 24 in the class
                        // gives 18 / 24 * 100 = 75, printed as 75%.
                        percentage = (double)count / totalStudentsInClass * 100;
                    }

                    // A dash appears only when the count is zero; otherwise the cell shows the
                    // rounded percentage, which can be 0% for a very small share.
                    string percentageText = count > 0 ? $"{percentage:F0}%" : "-";
                    AddTextBlockPercent(percentageText, row, col++);
                }

                row++;
            }
        }

        /// <summary>
        /// Shape read by LoadStudentsFromFile, holding only the four fields that the year and term
        /// filters and the class and stream counts use.
        /// </summary>
        public class Student
        {
            public string Year { get; set; }
            public string Term { get; set; }
            public string Class { get; set; }
            public string Stream { get; set; }
        }

        /// <summary>
        /// One count for a single class and stream pair, built by the bar loaders and regrouped by
        /// UpdateChart into one series per stream.
        /// </summary>
        public class ClassStreamData
        {
            public string ClassName { get; set; }
            public string Stream { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// One class's filtered student count, built by the pie loaders; each becomes one pie
        /// slice.
        /// </summary>
        public class ClassCountData
        {
            public string ClassName { get; set; }
            public int Count { get; set; }
        }
    }
}
