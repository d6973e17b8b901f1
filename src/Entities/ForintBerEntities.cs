/*
 * Binds the entity classes to the SQLite connection that Adatbazis opens. OnConfiguring reuses
 * that connection instead of a connection string. OnModelCreating declares every relationship,
 * including those that have no inverse navigation or a foreign key named against convention. Raw
 * SQL passes through SqlServerAtalakito.SqliteSql before it runs. The wrapper members keep the
 * older call style while using the EF Core equivalents underneath.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Ber.Entities
{
    /// <summary>The database context, with the EF4-style members the program calls.</summary>
    public class ForintBerEntities : DbContext
    {
        /// <summary>
        /// Owned by Adatbazis, which opens it before it creates the context.
        /// </summary>
        private readonly DbConnection kapcsolat;

        public ForintBerEntities(DbConnection kapcsolat)
        {
            this.kapcsolat = kapcsolat;
        }

        public DbSet<VALLAL> VALLAL { get; set; }
        public DbSet<SZEMELY> SZEMELY { get; set; }
        public DbSet<JOGVISZONY> JOGVISZONY { get; set; }
        public DbSet<ELTARTOTT> ELTARTOTT { get; set; }
        public DbSet<JOGEltartott> JOGEltartott { get; set; }
        public DbSet<KTGHELY> KTGHELY { get; set; }
        public DbSet<SZAMFEJT> SZAMFEJT { get; set; }
        public DbSet<JOGLEVON> JOGLEVON { get; set; }
        public DbSet<LEVON> LEVON { get; set; }

        /// <summary>The database; ExecuteStoreCommand and SaveChanges join the transaction its BeginTransaction starts.</summary>
        public DatabaseFacade Connection
        {
            get { return Database; }
        }

        public void DeleteObject(object entitas)
        {
            // Only marks the entity as deleted; the row disappears at the next SaveChanges.
            Remove(entitas);
        }

        public int ExecuteStoreCommand(string sql)
        {
            // Runs at once, without waiting for SaveChanges, and returns the number of affected
            // rows that the provider reports.
            return Database.ExecuteSqlRaw(SqlServerAtalakito.SqliteSql(sql));
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Passing a DbConnection makes the context use that existing connection instead of
            // creating its own.
            optionsBuilder.UseSqlite(kapcsolat);
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // WithOne() has no argument because KTGHELY and SZEMELY have the VAzon key but no
            // navigation back to the company.
            modelBuilder.Entity<VALLAL>().HasMany(v => v.KTGHELY).WithOne().HasForeignKey(k => k.VAzon);
            modelBuilder.Entity<VALLAL>().HasMany(v => v.SZEMELY).WithOne().HasForeignKey(s => s.VAzon);
            modelBuilder.Entity<SZEMELY>().HasMany(s => s.JOGVISZONY).WithOne(j => j.SZEMELY).HasForeignKey(j => j.SZEMELYAZ);
            // Because the key property is int?, the relationship is optional and an employment may
            // have no KTGHELY.
            modelBuilder.Entity<JOGVISZONY>().HasOne(j => j.KTGHELY1).WithMany().HasForeignKey(j => j.KTGHELY);
            modelBuilder.Entity<JOGVISZONY>().HasMany(j => j.SZAMFEJT).WithOne(s => s.JOGVISZONY).HasForeignKey(s => s.JOGAZON);
            modelBuilder.Entity<JOGVISZONY>().HasMany(j => j.JOGLEVON).WithOne().HasForeignKey(l => l.JOGAZON);
            modelBuilder.Entity<JOGEltartott>().HasOne(e => e.JOGVISZONY).WithMany().HasForeignKey(e => e.JOGAZON);
            // Both JOGEltartott relationships use WithMany() with no collection, so the related
            // rows have no list of these.
            modelBuilder.Entity<JOGEltartott>().HasOne(e => e.ELTARTOTT).WithMany().HasForeignKey(e => e.ELTARTAZ);
            modelBuilder.Entity<SZAMFEJT>().HasOne(s => s.KTGHELY).WithMany().HasForeignKey(s => s.KTGAZON);
        }
    }
}
