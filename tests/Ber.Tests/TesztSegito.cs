using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ber.Tests
{
    static class TesztSegito
    {
        /// <summary>A new database file with schema.sql's sample data, made Adatbazis.DB.</summary>
        public static string UjAdatbazis()
        {
            string fileNev = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            Adatbazis.DB = new Adatbazis(fileNev);
            Adatbazis.DB.vallalat = Adatbazis.DB.DbForintBer.VALLAL.Find(1);
            return fileNev;
        }

        /// <summary>Runs SQL on a connection of its own; returns the first column of the first row.</summary>
        public static object Sql(string fileNev, string sql)
        {
            using (SqliteConnection kapcsolat = new SqliteConnection("Data Source=" + fileNev))
            {
                kapcsolat.Open();
                SqliteCommand parancs = kapcsolat.CreateCommand();
                parancs.CommandText = sql;
                return parancs.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Clicks the button with one of the given texts in each message box that opens, and records
    /// the boxes' texts.
    /// </summary>
    sealed class Valaszolo : IDisposable
    {
        public readonly List<string> Uzenetek = new List<string>();
        private readonly Timer idozito = new Timer { Interval = 50 };

        public Valaszolo(params string[] gombok)
        {
            idozito.Tick += (s, e) =>
            {
                foreach (MsgBox ablak in Application.OpenForms.OfType<MsgBox>().Where(a => a.Visible).ToList())
                {
                    Button gomb = ablak.Controls.OfType<Button>().FirstOrDefault(b => gombok.Contains(b.Text));
                    if (gomb == null) continue;
                    Uzenetek.Add(ablak.Controls.OfType<Label>().First().Text);
                    gomb.PerformClick();
                }
            };
            idozito.Start();
        }

        public void Dispose()
        {
            idozito.Dispose();
        }
    }
}
