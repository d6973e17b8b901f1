/*
 * Checks that the shared-data XML survives a save and a read-back, including a read-only file and
 * a damaged one. Also checks that licences are counted from the licence file's lines.
 */
using System;
using System.IO;
using Xunit;

namespace Ber.Tests
{
    public class InditasTesztek
    {
        public InditasTesztek()
        {
            // xUnit builds a new instance for each test, so each test gets its own empty folder.
            // Mappa is static, so this also redirects Tulajdonos.LicenszFileNev.
            KozosApplikaciosAdatok.Mappa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        }

        [Fact]
        public void KozosAdatok_LetrehozvaMentveVisszaolvashatok()
        {
            KozosApplikaciosAdatok adatok = new KozosApplikaciosAdatok();
            Assert.False(adatok.Letezik());
            Assert.True(adatok.FileesMappaLetrehozas());
            adatok.LokalisHasznalat = false;
            adatok.AdatbazisUtvonal = "/adat/Ber.db";
            adatok.AdatokMentese();
            // Set read-only so the next check has a flag to clear.
            File.SetAttributes(KozosApplikaciosAdatok.FileNev, FileAttributes.ReadOnly);

            KozosApplikaciosAdatok visszaolvasott = new KozosApplikaciosAdatok();
            visszaolvasott.KozosAdatTeruletFileokEllenorzese();
            Assert.False(File.GetAttributes(KozosApplikaciosAdatok.FileNev).HasFlag(FileAttributes.ReadOnly));
            Assert.True(visszaolvasott.Letezik());
            Assert.True(visszaolvasott.AdatokBetoltese());
            Assert.False(visszaolvasott.LokalisHasznalat);
            Assert.Equal("/adat/Ber.db", visszaolvasott.AdatbazisFileNev);

            // Unclosed XML makes the load fail, so the object keeps its defaults and the path
            // falls back to Ber.db in the folder.
            File.WriteAllText(KozosApplikaciosAdatok.FileNev, "<KozosAdatok><LokalisHasznalat>talan");
            KozosApplikaciosAdatok serult = new KozosApplikaciosAdatok();
            Assert.False(serult.AdatokBetoltese());
            Assert.Equal(Path.Combine(KozosApplikaciosAdatok.Mappa, "Ber.db"), serult.AdatbazisFileNev);
        }

        [Fact]
        public void Tulajdonos_LicenszekAFileSoraibol()
        {
            // The folder does not exist yet, so no licence file is found.
            Assert.Equal(0, new Tulajdonos().LicenszekSzama());

            Directory.CreateDirectory(KozosApplikaciosAdatok.Mappa);
            File.WriteAllText(Tulajdonos.LicenszFileNev, "Minta Kft.;12345676-2-41\n");
            Assert.Equal(1, new Tulajdonos().LicenszekSzama());

            File.AppendAllText(Tulajdonos.LicenszFileNev, "Másik Bt.;87654321-1-13\n");
            Tulajdonos tulajdonos = new Tulajdonos();
            Assert.Equal(2, tulajdonos.LicenszekSzama());
            Assert.Equal(1, tulajdonos.Licenszek(false)[1].Sorszam);
            Assert.Equal("Másik Bt.", tulajdonos.Licenszek(false)[1].Nev);
        }
    }
}
