using System;

namespace Ber
{
    /// <summary>State shared by the whole program.</summary>
    static class Globalis
    {
        public static Tulajdonos Tulajdonos;
        public static int LicenszSorszam;
        public static KozosApplikaciosAdatok kozosApplikaciosAdatok;
        // Set after an unhandled UI error, so closing the main window does not ask first.
        public static bool HibaMiattKozvetlenulKiLehetLepni = false;
        public static int AktualisVAzon;
        public static DateTime AktualisSzamfejtesiDatum = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
    }
}
