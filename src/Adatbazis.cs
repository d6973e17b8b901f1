/*
 * Opens a SQLite database file through an Entity Framework Core context and keeps it, together
 * with the selected company, in one static instance that the rest of the program reads. The static
 * constructor prepares the native SQLite provider before any connection exists. The instance
 * constructor opens the connection, runs schema.sql when the file is new, and passes the open
 * connection to ForintBerEntities. SaveDB wraps SaveChanges, and its flags choose whether a
 * failure is logged, shown or rethrown.
 */
using System;
using System.IO;
using System.Reflection;
using Ber.Entities;
using log4net;
using Microsoft.Data.Sqlite;

namespace Ber
{
    /// <summary>The open database and the current company.</summary>
    public class Adatbazis
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// FoForm assigns this when the main window loads, so it is null before that; other classes
        /// reach the database only through it.
        /// </summary>
        public static Adatbazis DB;

        public ForintBerEntities DbForintBer;
        /// <summary>
        /// FoForm sets this when a company is selected in its combo box; it stays null until then.
        /// </summary>
        public VALLAL vallalat;

        /// <summary>The sample company; its UtolsoLekezeltUzenetSzama holds the database's update stage.</summary>
        public int PeldaCegVAzon
        {
            get { return 1; }
        }

        static Adatbazis()
        {
            // Running this in the static constructor means the provider is set up once, before the
            // first SqliteConnection is created.
            SQLitePCL.Batteries_V2.Init();
        }

        /// <summary>Opens the database file, creating it from schema.sql when it is missing.</summary>
        public Adatbazis(string fileNev)
        {
            // The check must come before Open, because opening a missing file creates it and a new
            // file could then no longer be told from an old one.
            bool uj = !File.Exists(fileNev);
            SqliteConnection kapcsolat = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fileNev }.ToString());
            kapcsolat.Open();
            if (uj)
            {
                using (SqliteCommand parancs = kapcsolat.CreateCommand())
                {
                    // The whole script runs as one command; an error in it throws out of the
                    // constructor.
                    parancs.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
                    parancs.ExecuteNonQuery();
                }
            }
            DbForintBer = new ForintBerEntities(kapcsolat);
        }

        /// <summary>
        /// For example, SaveDB(true, false, false) logs the error and shows it, then returns
        /// normally with the changes unsaved.
        /// </summary>
        public void SaveDB(bool hibaUzenet, bool tovabbDob, bool naplozasNelkul)
        {
            try
            {
                DbForintBer.SaveChanges();
            }
            catch (Exception ex)
            {
                if (!naplozasNelkul) log.Error("Hiba az adatok mentése közben.", ex);
                // The inner exception's message is shown when there is one, because the outer
                // exception from SaveChanges usually only wraps the database error.
                if (hibaUzenet) MsgBox.Hiba("Hiba az adatok mentése közben: " + (ex.InnerException ?? ex).Message, "Hiba!");
                if (tovabbDob) throw;
            }
        }
    }
}
