/*
 * Runs one-time database upgrade steps, plus two repair routines that the user must confirm first.
 * A stage number stored on the sample company's record is shared by every upgrade step. Each step
 * returns unless the stored stage is below its own number. It then writes its own number, runs its
 * SQL inside a transaction on the context's connection, saves and commits. On failure it rolls
 * back, reloads the company so the raised stage is discarded, and rethrows. The steps must
 * therefore run in the order CegfuggetlenUzenetek calls them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Ber.Entities;
using log4net;
using System.Reflection;
using System.Windows.Forms;

namespace Ber
{
    /// <summary>
    /// Static holder for the upgrade steps and the confirmed repair routines; it keeps no state of
    /// its own, as all progress is kept in the database.
    /// </summary>
    internal class SpecialisUzenetek
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Céges üzenetek
        /// </summary>
        public static void Uzenetek()
        {
            int utolsoUzenetSzama = Adatbazis.DB.vallalat.UtolsoLekezeltUzenetSzama;
        }

        /// <summary>
        /// Céget nem érintő üzenetek
        /// </summary>
        public static void CegfuggetlenUzenetek()
        {
            // Order matters because each step moves the stage up by exactly one. With a stored
            // stage of 3, the first three steps return at once, MobilLakhatasNyilatkozat runs and
            // sets 4, and the later steps then see 4, 5 and 6 and run too. A database that starts
            // at 0 runs all seven.
            GyakorlatiKepzesKonverzio();
            TobbesJogviszonyParamriportNyilatkozat();
            SzepkartyaNyilatkozat();
            MobilLakhatasNyilatkozat();
            UjUnnepnap();
            UjKIVAOsszesitoSorok();
            UjEKHOHatar();
        }

        public static void DBRep2()
        {
            // Set when at least one row was deleted, so the closing message appears only if data
            // actually changed.
            bool voltKorrekcio = false;
            // The second button is the default, so pressing Enter does not start the repair;
            // answering No leaves everything untouched.
            if (MsgBox.Kerdes($"DBRep2 mehet?", "Kérdés", MessageBoxDefaultButton.Button2) == MsgBoxDialogResult.No) return;
            using (new HourGlass())
            {
                List<string> uzenetek = new List<string>();
                // The rows are copied to a list first, so deleting objects inside the loop does
                // not alter the sequence being walked.
                foreach (JOGEltartott jogEltartott in Adatbazis.DB.DbForintBer.JOGEltartott.ToList())
                {
                    // A dependant whose person differs from the employment's person is treated as
                    // wrongly linked and is removed.
                    if(jogEltartott.ELTARTOTT.SZEMELYAZ != jogEltartott.JOGVISZONY.SZEMELYAZ)
                    {
                        uzenetek.Add($"Ellenőrizni: VAzon: {jogEltartott.JOGVISZONY.SZEMELY.VAzon}, Személy: {Segedeszkoz.TeljesNev(jogEltartott.JOGVISZONY.SZEMELY, Segedeszkoz.NevTipus.Mostani)}");
                        Adatbazis.DB.DbForintBer.DeleteObject(jogEltartott);
                        voltKorrekcio = true;
                    }
                }
                // The entity deletions are saved before the raw SQL below, so the deduplication
                // runs against rows that already exclude them.
                Adatbazis.DB.SaveDB(true, false, false);
                // Distinct logs a person once even when several of their rows were removed.
                foreach (string uzenet in uzenetek.Distinct())
                {
                    log.Error(uzenet);
                }
                // Keeps only the lowest ID for each JOGAZON, ELTARTAZ and Honap. With IDs 5, 9 and
                // 12 sharing one key, rows 9 and 12 are deleted.
                Adatbazis.DB.DbForintBer.ExecuteStoreCommand($"DELETE FROM JOGEltartott WHERE ID NOT IN(SELECT MIN(ID) FROM JOGEltartott GROUP BY JOGAZON, ELTARTAZ, Honap)");
            }
            if (voltKorrekcio) MsgBox.Informacio("Volt korrekció!", "Információ");
        }

        public static void DBRep3()
        {
            // Same confirmation guard as DBRep2, with No as the default.
            if (MsgBox.Kerdes($"DBRep3 mehet?", "Kérdés", MessageBoxDefaultButton.Button2) == MsgBoxDialogResult.No) return;
            using (new HourGlass())
            {
                foreach (VALLAL ceg in Adatbazis.DB.DbForintBer.VALLAL)
                {
                    // The company's cost centres are loaded once, so every name lookup below
                    // searches this in-memory list.
                    List<KTGHELY> cegKtgHelyek = ceg.KTGHELY.ToList();
                    // Companies that use no cost centres are skipped entirely.
                    if (ceg.KELLKTG != Allando.KoltseghelyTipusa.Nincs1)
                    {
                        foreach (JOGVISZONY jogviszony in ceg.SZEMELY.SelectMany(s => s.JOGVISZONY))
                        {
                            if (jogviszony.KTGHELY.HasValue)
                            {
                                // The cost centre is chosen by name: the first one whose name
                                // equals the person's current full name. The employment keeps its
                                // current link when no name matches.
                                KTGHELY aKtghely = cegKtgHelyek.FirstOrDefault(k => k.KTGNEV == Segedeszkoz.TeljesNev(jogviszony.SZEMELY, Segedeszkoz.NevTipus.Mostani));
                                if (aKtghely != null)
                                {
                                    jogviszony.KTGHELY1 = aKtghely;
                                }
                            }
                        }

                        // The same re-pointing is applied to every payroll record of every
                        // employment at the company. The name used here is derived from the
                        // payroll record itself.
                        foreach (SZAMFEJT szamfejt in ceg.SZEMELY.SelectMany(s => s.JOGVISZONY).SelectMany(jo => jo.SZAMFEJT))
                        {
                            if (szamfejt.KTGHELY != null)
                            {
                                KTGHELY aKtghely = cegKtgHelyek.FirstOrDefault(k => k.KTGNEV == Segedeszkoz.TeljesNev(szamfejt));
                                if (aKtghely != null)
                                {
                                    szamfejt.KTGHELY = aKtghely;
                                }
                            }
                        }
                    }
                }
                // Saved once after all companies are processed, so the changes for every company
                // go to the database in a single save.
                Adatbazis.DB.SaveDB(true, true, false);
            }
        }

        /// <summary>
        /// Gyakorlati képzésről szóló nyilatkozatok átalakítása (csak az üzenet 1x hajtódjon végre)
        /// </summary>
        private static void GyakorlatiKepzesKonverzio()
        {
            // The sample company's record holds the stage number for the whole database. Without
            // it, none of the steps can run.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            // Stage 1: runs only while no step has been recorded yet.
            if (vallalat.UtolsoLekezeltUzenetSzama > 0) return;
            vallalat.UtolsoLekezeltUzenetSzama = 1;
            foreach (VALLAL ceg in Adatbazis.DB.DbForintBer.VALLAL)
            {
                // Every company is converted: when the flag is true it gets type 2, and in any
                // other case it gets type 3.
                if (ceg.NemFotevGyakorlatiKepz == true)
                {
                    ceg.GyakorlatiKepzes = Allando.GyakorlatiKepzesTipusa.NemFotevekenysegkent2;
                }
                else
                {
                    ceg.GyakorlatiKepzes = Allando.GyakorlatiKepzesTipusa.NemFolytat3;
                }
            }
            Adatbazis.DB.SaveDB(true, true, false);
        }

        private static void TobbesJogviszonyParamriportNyilatkozat()
        {
            // Stage 2. It follows the same pattern as the other steps: look up the stage holder,
            // return if already past, then set the new stage before doing any work.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 1) return;
            vallalat.UtolsoLekezeltUzenetSzama = 2;

            // The user is warned before the work starts, since the inserts and the deduplication
            // below can take a while.
            MsgBox.Figyelmeztetes($"Adatbázis ellenőrzés, indexelés, kérem várjon!", "Figyelem");

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // Adds a statement template and four report fields with fixed IDs 250 to
                        // 253. Running it again would insert duplicates, which is why the stage
                        // gate matters.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO [Nyilatkozatok] ([Megnevezes],[FileNev],[Szerkesztheto]) VALUES (N'Nyilatkozat több jogviszonyban álló személytől',N'NYILAT_tobbes_jogviszony.rtf',0)");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[ParamRiportMezoTipus]([Azonosito],[LekerdzesAzonosito],[OszlopSQL],[ListabanLatszik],[MegjelenitettNev],[Tipus],[ASNev]) VALUES(250, N'JOGVISZONY', N'JOGVISZONY.KARRIERHID',1, N'Szoc. hj. kedv. - Karrier Híd', N'B', N'JOGVISZONY_KARRIER_HID');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[ParamRiportMezoTipus] ([Azonosito],[LekerdzesAzonosito],[OszlopSQL],[ListabanLatszik],[MegjelenitettNev],[Tipus],[ASNev]) VALUES(251, N'JOGVISZONY', N'JOGVISZONY.HazasKedvKezdete',1, N'Első házasok kedvezményének kezdete', N'D', N'JOGVISZONY_ElsoHazasokKezdet');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[ParamRiportMezoTipus] ([Azonosito],[LekerdzesAzonosito],[OszlopSQL],[ListabanLatszik],[MegjelenitettNev],[Tipus],[ASNev]) VALUES(252, N'JOGVISZONY', N'JOGVISZONY.HazasKedvVege',1, N'Első házasok kedvezményének vége', N'D', N'JOGVISZONY_ElsoHazasokVege');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[ParamRiportMezoTipus] ([Azonosito],[LekerdzesAzonosito],[OszlopSQL],[ListabanLatszik],[MegjelenitettNev],[Tipus],[ASNev]) VALUES(253, N'JOGVISZONY', N'JOGVISZONY.HazasKedvMaxOsszeg',1, N'Első házasok kedvezményének összege', N'N', N'JOGVISZONY_ElsoHazasokOsszeg');");
                        foreach (JOGEltartott jogEltartott in Adatbazis.DB.DbForintBer.JOGEltartott.ToList())
                        {
                            int eltartottSzemelyAz = jogEltartott.ELTARTOTT.SZEMELYAZ;
                            int jogviszonySzemelyAz = jogEltartott.JOGVISZONY.SZEMELYAZ;
                        }

                        // The same deduplication as in DBRep2, keeping the lowest ID per key.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand($"DELETE FROM JOGEltartott WHERE ID NOT IN(SELECT MIN(ID) FROM JOGEltartott GROUP BY JOGAZON, ELTARTAZ, Honap)");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    // The stage is read back, so a later save does not mark the rolled-back step done.
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
            // Runs only after a successful commit, because a failure above rethrows. An error here
            // is swallowed and does not stop the later steps.
            try
            {
                Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"DELETE FROM ParamRiportMezoTipus WHERE Azonosito = 104");
                Adatbazis.DB.SaveDB(true, true, false);
            }
            catch { }
        }

        private static void SzepkartyaNyilatkozat()
        {
            // Stage 3.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 2) return;
            vallalat.UtolsoLekezeltUzenetSzama = 3;

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // Adds the new statement template and, in the same transaction, removes an
                        // older template by file name.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO [Nyilatkozatok] ([Megnevezes],[FileNev],[Szerkesztheto]) VALUES (N'Nyilatkozat SZÉP-kártyáról',N'NYILATM_SZEP_kartya.rtf',0)");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"DELETE FROM [Nyilatkozatok] WHERE [FileNev] = N'NYILATM_beren_kivuli_juttatas.rtf'");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
        }

        private static void MobilLakhatasNyilatkozat()
        {
            // Stage 4.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 3) return;
            vallalat.UtolsoLekezeltUzenetSzama = 4;

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // Unlike the other template inserts, this one also sets Peldanyszam to 2.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO [Nyilatkozatok] ([Megnevezes],[FileNev],[Szerkesztheto],[Peldanyszam]) VALUES (N'Nyilatkozat mobilitási célú lakhatási támogatásról',N'nyilatkozat_mobilitási_célú_lakhatási_támogatásról.rtf',0,2)");
                        // Renames the absence type whose short name is GYES.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"UPDATE[TAVOK] SET[NEV] = N'Gyermekgondozást segítő ellátás'   WHERE[RNEV] = N'GYES'");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Új ünnepnap a naptárban (április 14.), minden évben munkaszünet
        /// </summary>
        private static void UjUnnepnap()
        {
            // Stage 5.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 4) return;
            vallalat.UtolsoLekezeltUzenetSzama = 5;

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // Sets day 14 of every April row in the calendar table to 'U', across all
                        // years held there.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand($"UPDATE [NAPTAR] SET [N14] = N'U' WHERE [HONAP] = 4");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// A KIVA alapú osszesítő sorok implementálódtak a kontír elemekhez
        /// </summary>
        private static void UjKIVAOsszesitoSorok()
        {
            // Stage 6.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 5) return;
            vallalat.UtolsoLekezeltUzenetSzama = 6;

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // The first two rows allow data entry. The four rows with a 'b' sort key
                        // have no Adatbevitel value, and their keys sort directly after their base
                        // keys as text, for example '093b' after '093'.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO [KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes],[Adatbevitel]) VALUES (N'jova_fiz_oszt_KIVA',N'103',N'Jóváhagyott fizetendő osztalék (KIVA)',1);");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO [KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes],[Adatbevitel]) VALUES (N'bev_elsza_oszt_KIVA',N'104',N'Bevételként elszámolt osztalék (KIVA)',1);");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes]) VALUES(N'jarulekalap_jov_K', N'093b', N'- kerekítve');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes]) VALUES(N'KIVA_kedv_K', N'094b', N'- kerekítve');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes]) VALUES(N'jova_fiz_oszt_KIVA_K', N'103b', N'- kerekítve');");
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand(@"INSERT INTO[KontirElem] ([Azonosito],[KepernyoSorrend],[Megnevezes]) VALUES(N'bev_elsza_oszt_KIVA_K', N'104b', N'- kerekítve');");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
        }

        private static void UjEKHOHatar()
        {
            // Stage 7.
            VALLAL vallalat = Adatbazis.DB.DbForintBer.VALLAL.FirstOrDefault(v => v.VAzon == Adatbazis.DB.PeldaCegVAzon);
            if (vallalat == null) return;
            if (vallalat.UtolsoLekezeltUzenetSzama > 6) return;
            vallalat.UtolsoLekezeltUzenetSzama = 7;

            using (var adatbazisTransaction = Adatbazis.DB.DbForintBer.Connection.BeginTransaction())
            {
                try
                {
                    using (new HourGlass())
                    {
                        // Only rows that still hold exactly 125000000 are raised to 250000000, so
                        // any other value someone entered stays as it is.
                        Adatbazis.DB.DbForintBer.ExecuteStoreCommand($"UPDATE [SZEMELY] SET [EKHOMaximum] = 250000000 WHERE [EKHOMaximum] = 125000000");
                        Adatbazis.DB.SaveDB(true, true, false);
                        adatbazisTransaction.Commit();
                    }
                }
                catch (Exception ex)
                {
                    adatbazisTransaction.Rollback();
                    Adatbazis.DB.DbForintBer.Entry(vallalat).Reload();
                    throw ex;
                }
            }
        }
    }
}
