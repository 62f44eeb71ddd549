/*
 * Checks that every filter ComboBox on the AllL and AllU pages offers only values found in the
 * StudentDataProvider records, and that each subject box lists every recorded subject exactly
 * once. Items reads the copied .xaml file as plain XML, finds the box by its x:Name and returns
 * the Content of every child after the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RalriTor.Data;
using Xunit;

namespace RalriTor.Tests
{
    public class FilterItemsTests
    {
        private static IEnumerable<string> Items(string page, string comboBox)
        {
            // x:Name lives in the XAML language namespace, so a lookup of a plain "Name" attribute
            // would find nothing.
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            // Single throws if no element, or more than one, carries the name.
            var box = XDocument.Load(Path.Combine(AppContext.BaseDirectory, page)).Descendants()
                .Single(element => (string)element.Attribute(x + "Name") == comboBox);
            var items = box.Elements().Select(item => (string)item.Attribute("Content")).ToList();
            // The first item must have empty Content; it is skipped so only real filter values are
            // compared with the records.
            Assert.Equal("", items[0]);
            return items.Skip(1);
        }

        [Fact]
        public void EveryAllLItemMatchesTheLowerRecords()
        {
            var lower = StudentDataProvider.lower();

            Assert.All(Items("AllL.xaml", "ComboBoxTerm"), term => Assert.Contains(lower, student => student.Term == term));
            Assert.All(Items("AllL.xaml", "ComboBoxClass"), classs => Assert.Contains(lower, student => student.Class == classs));
            Assert.All(Items("AllL.xaml", "ComboBoxStream"), stream => Assert.Contains(lower, student => student.Stream == stream));
            // Lower records keep electives in SUB8 to SUB15, and empty slots are dropped. Repeats
            // remain in the list, but the Single check below holds for each of them because every
            // subject must match exactly one box item.
            var subjects = lower.SelectMany(student => new[] { student.SUB8, student.SUB9, student.SUB10, student.SUB11, student.SUB12, student.SUB13, student.SUB14, student.SUB15 }).Where(subject => !string.IsNullOrEmpty(subject)).ToList();
            var items = Items("AllL.xaml", "ComboBoxSubject").ToList();
            Assert.All(items, subject => Assert.Contains(subject, subjects));
            // Each subject of the records stands once in the box, under the records' spelling.
            Assert.All(subjects, subject => Assert.Single(items, item => item == subject));
        }

        [Fact]
        public void EveryAllUItemMatchesTheUpperRecords()
        {
            var upper = StudentDataProvider.upper();

            Assert.All(Items("AllU.xaml", "ComboBoxTerm"), term => Assert.Contains(upper, student => student.Term == term));
            Assert.All(Items("AllU.xaml", "ComboBoxClass"), classs => Assert.Contains(upper, student => student.Class == classs));
            // Upper records take their subjects only from SUBSIDIARY2 and the three PRINCIPAL
            // columns.
            var subjects = upper.SelectMany(student => new[] { student.SUBSIDIARY2, student.PRINCIPAL1, student.PRINCIPAL2, student.PRINCIPAL3 }).Where(subject => !string.IsNullOrEmpty(subject)).ToList();
            var items = Items("AllU.xaml", "ComboBoxSubject").ToList();
            Assert.All(items, subject => Assert.Contains(subject, subjects));
            Assert.All(subjects, subject => Assert.Single(items, item => item == subject));
        }
    }
}
