/*
 * Pins down StudentDataProvider's sample data: lower() and upper() return fixed-size lists split
 * by class, every lower elective is spelled as the Dashboard counts it, and each call returns
 * fresh records.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalriTor.Data;
using Xunit;

namespace RalriTor.Tests
{
    public class StudentDataProviderTests
    {
        [Fact]
        public void LowerHoldsTheFortySevenRecordsOfSeniorOneToFour()
        {
            var lower = StudentDataProvider.lower();

            Assert.Equal(47, lower.Count);
            Assert.All(lower, student => Assert.Contains(student.Class, new[] { "SENIOR ONE", "SENIOR TWO", "SENIOR THREE", "SENIOR FOUR" }));
        }

        [Fact]
        public void UpperHoldsTheFiftySevenRecordsOfSeniorFiveAndSix()
        {
            var upper = StudentDataProvider.upper();

            Assert.Equal(57, upper.Count);
            Assert.All(upper, student => Assert.Contains(student.Class, new[] { "SENIOR FIVE", "SENIOR SIX" }));
        }

        [Fact]
        public void EveryLowerElectiveIsSpelledAsTheDashboardCountsIt()
        {
            var code = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Dashboard.xaml.cs"));
            // Collects the string literals of the first "var electives = new[] { ... }" after
            // LoadFilteredDataTableLocal. If that pattern is not found, the list is empty and any
            // recorded elective fails the test.
            var electives = Regex.Matches(Regex.Match(code, @"void LoadFilteredDataTableLocal\(\)[\s\S]*?var electives = new\[\] \{([^}]*)\}").Groups[1].Value, "\"([^\"]+)\"")
                .Select(match => match.Groups[1].Value).ToList();

            // Empty elective slots are skipped, so a record with fewer electives still passes.
            Assert.All(StudentDataProvider.lower().SelectMany(student => new[] { student.SUB8, student.SUB9, student.SUB10, student.SUB11, student.SUB12, student.SUB13, student.SUB14, student.SUB15 })
                .Where(subject => !string.IsNullOrEmpty(subject)), subject => Assert.Contains(subject, electives));
        }

        [Fact]
        public void EachCallBuildsNewRecords()
        {
            var lower = StudentDataProvider.lower();
            var upper = StudentDataProvider.upper();
            // Editing one list and clearing the other must leave later calls unchanged, which
            // holds only if every call builds new lists and records.
            lower[0].Class = "EDITED";
            upper.Clear();

            Assert.Equal("SENIOR ONE", StudentDataProvider.lower()[0].Class);
            Assert.Equal(57, StudentDataProvider.upper().Count);
        }
    }
}
