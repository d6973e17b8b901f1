/*
 * Runs the company-independent database update and two repair routines against fresh test
 * databases, then checks the resulting rows with plain SQL. Each test starts from
 * TesztSegito.UjAdatbazis. The messages raised are checked through the Uzenetek of a Valaszolo
 * given reply texts such as "Igen" or "OK".
 */
using System;
using Xunit;

namespace Ber.Tests
{
    public class AdatbazisTesztek
    {
        [Fact]
        public void CegfuggetlenUzenetek_UjAdatbazistEgyszerFrissit()
        {
            string db = TesztSegito.UjAdatbazis();
            using (Valaszolo valaszolo = new Valaszolo("OK"))
            {
                SpecialisUzenetek.CegfuggetlenUzenetek();
                Assert.Equal(new[] { "Adatbázis ellenőrzés, indexelés, kérem várjon!" }, valaszolo.Uzenetek);
            }

            // After the first run the stage counter is 7, and the data changes checked below are
            // expected in place.
            Assert.Equal(7L, TesztSegito.Sql(db, "SELECT UtolsoLekezeltUzenetSzama FROM VALLAL WHERE VAzon = 1"));
            Assert.Equal("2", TesztSegito.Sql(db, "SELECT GyakorlatiKepzes FROM VALLAL WHERE VAzon = 1"));
            Assert.Equal("NYILAT_tobbes_jogviszony.rtf|NYILATM_SZEP_kartya.rtf|nyilatkozat_mobilitási_célú_lakhatási_támogatásról.rtf",
                TesztSegito.Sql(db, "SELECT group_concat(FileNev, '|') FROM (SELECT FileNev FROM Nyilatkozatok ORDER BY ID)"));
            Assert.Equal("250,251,252,253", TesztSegito.Sql(db, "SELECT group_concat(Azonosito) FROM (SELECT Azonosito FROM ParamRiportMezoTipus ORDER BY 1)"));
            Assert.Equal("Gyermekgondozást segítő ellátás", TesztSegito.Sql(db, "SELECT NEV FROM TAVOK WHERE RNEV = 'GYES'"));
            Assert.Equal("U", TesztSegito.Sql(db, "SELECT N14 FROM NAPTAR WHERE HONAP = 4"));
            Assert.Equal(6L, TesztSegito.Sql(db, "SELECT count(*) FROM KontirElem"));
            Assert.Equal("250000000,250000000,300000000", TesztSegito.Sql(db, "SELECT group_concat(EKHOMaximum) FROM (SELECT EKHOMaximum FROM SZEMELY ORDER BY SZEMELYAZ)"));

            // A second start finds stage 7 and changes nothing.
            Adatbazis.DB = new Adatbazis(db);
            using (Valaszolo valaszolo = new Valaszolo("OK"))
            {
                SpecialisUzenetek.CegfuggetlenUzenetek();
                Assert.Empty(valaszolo.Uzenetek);
            }
            // Counts equal to the first run's show that no step added its rows twice.
            Assert.Equal(3L, TesztSegito.Sql(db, "SELECT count(*) FROM Nyilatkozatok"));
            Assert.Equal(6L, TesztSegito.Sql(db, "SELECT count(*) FROM KontirElem"));
        }

        [Fact]
        public void CegfuggetlenUzenetek_VisszavontLepesFuggobenMarad()
        {
            string db = TesztSegito.UjAdatbazis();
            // 250 is one of the four values the first test expects the update to add, so inserting
            // it beforehand makes the update throw.
            TesztSegito.Sql(db, "INSERT INTO ParamRiportMezoTipus (Azonosito) VALUES (250)");
            using (new Valaszolo("OK"))
            {
                Assert.ThrowsAny<Exception>(() => SpecialisUzenetek.CegfuggetlenUzenetek());
            }

            // A later save leaves the rolled-back step pending.
            Adatbazis.DB.SaveDB(false, true, true);
            // The stage stays at 1 and Nyilatkozatok keeps one row, against 7 and three rows after
            // a full run.
            Assert.Equal(1L, TesztSegito.Sql(db, "SELECT UtolsoLekezeltUzenetSzama FROM VALLAL WHERE VAzon = 1"));
            Assert.Equal(1L, TesztSegito.Sql(db, "SELECT count(*) FROM Nyilatkozatok"));
        }

        [Fact]
        public void DBRep2_IdegenEsIsmetlodoEltartottKapcsolatotTorol()
        {
            string db = TesztSegito.UjAdatbazis();
            // Employment 2 belongs to person 2, dependant 1 to person 1; ID 3 repeats ID 1.
            TesztSegito.Sql(db, "INSERT INTO JOGEltartott (ID, JOGAZON, ELTARTAZ, Honap) VALUES (2, 2, 1, 11), (3, 1, 1, 11)");

            // Answered with "Nem", the routine is expected to ask once and change nothing.
            using (Valaszolo valaszolo = new Valaszolo("Nem"))
            {
                SpecialisUzenetek.DBRep2();
                Assert.Equal(new[] { "DBRep2 mehet?" }, valaszolo.Uzenetek);
            }
            Assert.Equal("1,2,3", TesztSegito.Sql(db, "SELECT group_concat(ID) FROM (SELECT ID FROM JOGEltartott ORDER BY ID)"));

            // With "Igen" both the foreign link and the repeat are removed, and "Volt korrekció!"
            // is expected after the question.
            using (Valaszolo valaszolo = new Valaszolo("Igen", "OK"))
            {
                SpecialisUzenetek.DBRep2();
                Assert.Equal(new[] { "DBRep2 mehet?", "Volt korrekció!" }, valaszolo.Uzenetek);
            }
            Assert.Equal("1", TesztSegito.Sql(db, "SELECT group_concat(ID) FROM JOGEltartott"));

            // Only duplicates left: they are removed, but no link was deleted, so no message.
            TesztSegito.Sql(db, "INSERT INTO JOGEltartott (ID, JOGAZON, ELTARTAZ, Honap) VALUES (4, 1, 1, 11)");
            using (Valaszolo valaszolo = new Valaszolo("Igen", "OK"))
            {
                SpecialisUzenetek.DBRep2();
                Assert.Equal(new[] { "DBRep2 mehet?" }, valaszolo.Uzenetek);
            }
            Assert.Equal("1", TesztSegito.Sql(db, "SELECT group_concat(ID) FROM JOGEltartott"));
        }

        [Fact]
        public void DBRep3_SzemelyNevuKoltseghelyreAllit()
        {
            string db = TesztSegito.UjAdatbazis();
            // Company 2 has KELLKTG set and cost centres named 'Kiss Béla' and 'Raktár'. Its
            // person Kiss Béla works at centre 5, and centre 2 is renamed to a person's name.
            TesztSegito.Sql(db, "UPDATE KTGHELY SET KTGNEV = 'Nagy Péter' WHERE KTGAZON = 2;" +
                "INSERT INTO VALLAL (VAzon, VNEV, KELLKTG) VALUES (2, 'Nincs Bt.', '1');" +
                "INSERT INTO KTGHELY VALUES (4, 2, 'Kiss Béla'), (5, 2, 'Raktár');" +
                "INSERT INTO SZEMELY (SZEMELYAZ, VAzon, VEZNEV, KERNEV) VALUES (4, 2, 'Kiss', 'Béla');" +
                "INSERT INTO JOGVISZONY (JOGAZON, SZEMELYAZ, KTGHELY) VALUES (4, 4, 5);");

            using (new Valaszolo("Igen"))
            {
                SpecialisUzenetek.DBRep3();
            }
            // Employment 4 is expected to keep centre 5 although a centre named after its person
            // exists in company 2. The first three employments and the payroll rows end on centres
            // 1, 2 and 2.
            Assert.Equal("1,2,2,5", TesztSegito.Sql(db, "SELECT group_concat(KTGHELY) FROM (SELECT KTGHELY FROM JOGVISZONY ORDER BY JOGAZON)"));
            Assert.Equal("1,2,2", TesztSegito.Sql(db, "SELECT group_concat(KTGAZON) FROM (SELECT KTGAZON FROM SZAMFEJT ORDER BY ID)"));
        }
    }
}
