/*
 * Checks that the Assessment sidebar and the compiled pages agree: every button's target must be a
 * compiled page, and every page under pages/ except assessment.baml must have a button.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using RalriTor.Data;
using Xunit;

namespace RalriTor.Tests
{
    public class SidebarTests
    {
        [Fact]
        public void EverySidebarButtonOpensACompiledPageAndEveryPageHasItsButton()
        {
            var code = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assessment.xaml.cs"));
            var handlers = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Assessment.xaml")).Descendants()
                .Select(element => (string)element.Attribute("Click")).Where(click => click != null && click != "ToggleSidebar_Click");
            // Takes the first new Uri in the handler body before any closing brace. For example,
            // Pages/Dashboard.xaml becomes pages/dashboard.baml, and handlers without a Uri are
            // dropped.
            var targets = handlers.Select(handler => Regex.Match(code, $@"void {handler}\(object sender, RoutedEventArgs e\)\s*\{{[^}}]*new Uri\(""([^""]+)""").Groups[1].Value)
                .Where(uri => uri != "").Select(uri => Path.ChangeExtension(uri, ".baml").ToLowerInvariant()).ToList();

            // WPF compiles XAML pages into BAML entries in this stream, keyed by lowercase paths.
            using var resources = typeof(AppDbContext).Assembly.GetManifestResourceStream("RalriTor.g.resources");
            var pages = new ResourceReader(resources).Cast<DictionaryEntry>().Select(entry => (string)entry.Key)
                .Where(name => name.StartsWith("pages/") && name != "pages/assessment/assessment.baml").ToList();

            Assert.All(targets, target => Assert.Contains(target, pages));
            Assert.All(pages, page => Assert.Contains(page, targets));
        }
    }
}
