/*
 * Keeps two settings shared by every user of the machine: whether the database is local, and the
 * database path when it is not. They are stored as XML in a file under the static Mappa folder,
 * which can be changed before use because FileNev and AdatbazisFileNev are rebuilt from it on each
 * read. Every file operation catches and logs its own exceptions, and reports failure with a false
 * result or not at all.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using log4net;

namespace Ber
{
    /// <summary>
    /// The application data shared by every user of the machine, an XML file in the shared data
    /// folder (CommonApplicationData\Ber).
    /// </summary>
    public class KozosApplikaciosAdatok
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Settable so another folder can be used; later FileNev reads follow the change.
        /// </summary>
        public static string Mappa { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Ber");

        public bool LokalisHasznalat = true;
        public string AdatbazisUtvonal = "";

        public static string FileNev
        {
            get { return Path.Combine(Mappa, "KozosAdatok.xml"); }
        }

        /// <summary>With local use, Ber.db in the shared data folder.</summary>
        public string AdatbazisFileNev
        {
            get { return LokalisHasznalat ? Path.Combine(Mappa, "Ber.db") : AdatbazisUtvonal; }
        }

        public void KozosAdatTeruletFileokEllenorzese()
        {
            try
            {
                if (Letezik() && File.GetAttributes(FileNev).HasFlag(FileAttributes.ReadOnly))
                {
                    // Clears only the read-only flag and keeps the file's other attributes, so a
                    // later AdatokMentese can overwrite the file.
                    File.SetAttributes(FileNev, File.GetAttributes(FileNev) & ~FileAttributes.ReadOnly);
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }

        public bool Letezik()
        {
            return File.Exists(FileNev);
        }

        public bool AdatokBetoltese()
        {
            try
            {
                XElement adatok = XElement.Load(FileNev);
                // Read into a local first: a missing or non-boolean element throws here, before
                // either field changes, and the catch returns false with the defaults kept.
                bool lokalis = (bool)adatok.Element("LokalisHasznalat");
                AdatbazisUtvonal = (string)adatok.Element("AdatbazisUtvonal") ?? "";
                LokalisHasznalat = lokalis;
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return false;
            }
        }

        public bool FileesMappaLetrehozas()
        {
            try
            {
                Directory.CreateDirectory(Mappa);
                // Creates an empty file, or truncates an existing one, and disposes the stream at
                // once so the file is not left open.
                File.Create(FileNev).Dispose();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                return false;
            }
        }

        public void AdatokMentese()
        {
            try
            {
                new XElement("KozosAdatok",
                    new XElement("LokalisHasznalat", LokalisHasznalat),
                    new XElement("AdatbazisUtvonal", AdatbazisUtvonal)).Save(FileNev);
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
        }
    }
}
