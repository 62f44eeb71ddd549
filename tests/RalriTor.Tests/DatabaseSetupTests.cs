/*
 * Checks the built configuration and schema script: the config file beside the assembly holding
 * AppDbContext must carry the MyDatabase connection string and non-empty Username and Password,
 * and Schema.sql must give each model table one column per property.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using RalriTor.Data;
using RalriTor.Models;
using Xunit;

namespace RalriTor.Tests
{
    public class DatabaseSetupTests
    {
        [Fact]
        public void MyDatabaseStandsBesideTheProgramForBothSqlClients()
        {
            var config = ConfigurationManager.OpenExeConfiguration(typeof(AppDbContext).Assembly.Location);
            var connectionString = config.ConnectionStrings.ConnectionStrings["MyDatabase"].ConnectionString;

            // Both builders must parse the string, so a keyword that either client rejects makes
            // the test throw.
            Assert.Equal("localhost", new System.Data.SqlClient.SqlConnectionStringBuilder(connectionString).DataSource);
            Assert.True(new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(connectionString).TrustServerCertificate);
        }

        [Fact]
        public void LoginUsernameAndPasswordStandBesideTheProgram()
        {
            var settings = ConfigurationManager.OpenExeConfiguration(typeof(AppDbContext).Assembly.Location).AppSettings.Settings;

            Assert.False(string.IsNullOrEmpty(settings["Username"]?.Value));
            Assert.False(string.IsNullOrEmpty(settings["Password"]?.Value));
        }

        [Theory]
        [InlineData("asststdL", typeof(AsststdL))]
        [InlineData("asststdA", typeof(AsststdA))]
        public void SchemaHoldsAColumnForEveryProperty(string table, Type model)
        {
            var script = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql"));
            // The lazy group stops at the first ");" after the table header, and an absent table
            // gives an empty body.
            var body = Regex.Match(script, $@"CREATE TABLE {table} \((.*?)\);", RegexOptions.Singleline).Groups[1].Value;
            // Each column is the first word of an indented line, so "  Term NVARCHAR(50)," yields
            // Term.
            var columns = Regex.Matches(body, @"^\s+(\w+) ", RegexOptions.Multiline).Select(match => match.Groups[1].Value);

            Assert.Equal(model.GetProperties().Select(property => property.Name).OrderBy(name => name), columns.OrderBy(name => name));
        }
    }
}
