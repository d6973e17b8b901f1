/*
 * Holds code-table values as string constants, with one nested static class for each code table.
 * Each value is the code at the end of the constant's name. The same codes begin the list items in
 * JogviszonyTorzsForm, such as "2 - Alkalmazott" or "4 - KATA". Only some codes of each table have
 * a constant.
 */
namespace Ber
{
    /// <summary>Code table values: each value is the code at the end of its name.</summary>
    public static class Allando
    {
        public static class KoltseghelyTipusa
        {
            public const string Nincs1 = "1";
        }

        public static class GyakorlatiKepzesTipusa
        {
            public const string NemFotevekenysegkent2 = "2";
            public const string NemFolytat3 = "3";
        }

        public static class FoglalkoztatasJellege
        {
            /// <summary>
            /// Matches the list item "1 - Őstermelő, egyéni vállalkozó".
            /// </summary>
            public const string Ostermelo_Vallakozo1 = "1";
            public const string Alkalmazott2 = "2";
            public const string EgyszerusitettFoglalkoztatas6 = "6";
        }

        public static class FoglalkoztatasModja
        {
            public const string FoFoglalkozas1 = "1";
            public const string MellekFoglalkozas2 = "2";
        }

        public static class EgyeniSZJAFizetesModja
        {
            /// <summary>
            /// Codes 1 and 2 of this table are in the form's list but have no constant here.
            /// </summary>
            public const string EVA3 = "3";
            public const string KATA4 = "4";
        }

        public static class VallalkozasTipusa
        {
            public const string Egyeni2 = "2";
            public const string Ostermelo3 = "3";
        }

        public static class SzakmunkasTanJarulekFiz
        {
            public const string ElsoFelevtol1 = "1";
        }

        public static class SzakmunkasTanKikepIdeje
        {
            /// <summary>
            /// The value is only the final 1; the 13 before it is part of the name, matching the
            /// list item "1 - Mentes (13. § 1.)".
            /// </summary>
            public const string Mentes_13_1 = "1";
        }
    }
}
