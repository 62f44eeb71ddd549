/*
 * Entity Framework Core context for users and the AsststdL and AsststdA sets, which falls back to
 * SQL Server via the "MyDatabase" configuration connection string.
 */
using Microsoft.EntityFrameworkCore;
using RalriTor.Models;
using System.Configuration;

namespace RalriTor.Data
{
    public class AppDbContext : DbContext
    {
        public DbSet<User> Users { get; set; }
        public DbSet<AsststdL> AsststdL { get; set; }
        public DbSet<AsststdA> AsststdA { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Options a caller already supplied take precedence over the configuration file.
            if (!optionsBuilder.IsConfigured)
            {
                string connectionString = ConfigurationManager.ConnectionStrings["MyDatabase"].ConnectionString;
                optionsBuilder.UseSqlServer(connectionString);
            }
        }
    }
}
