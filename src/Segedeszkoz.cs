/*
 * Static helpers and extension methods that work on their arguments alone: names, bank account and
 * tax number formats, file names and Hungarian number text. HourGlass and MessageFilter act on the
 * Windows Forms cursor and message loop.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Ber
{
    /// <summary>General helpers.</summary>
    public static class Segedeszkoz
    {
        public enum NevTipus { Mostani }

        public static string TeljesNev(SZEMELY szemely, NevTipus nevTipus)
        {
            return $"{szemely.VEZNEV} {szemely.KERNEV}";
        }

        /// <summary>The name as on the payroll row.</summary>
        public static string TeljesNev(SZAMFEJT szamfejt)
        {
            return $"{szamfejt.VEZNEV} {szamfejt.KERNEV}";
        }

        /// <summary>The digits in groups of eight, joined by hyphens (spaces with szokozzel).</summary>
        public static string BankszamlaszamFormazas(string szamlaszam, bool szokozzel)
        {
            string szamjegyek = new string((szamlaszam ?? "").Where(char.IsDigit).ToArray());
            // The digits form (length + 7) / 8 groups, the last possibly shorter: 20 digits give
            // groups of 8, 8 and 4, and no digits give an empty string.
            var csoportok = Enumerable.Range(0, (szamjegyek.Length + 7) / 8).Select(i => szamjegyek.Substring(i * 8, Math.Min(8, szamjegyek.Length - i * 8)));
            return string.Join(szokozzel ? " " : "-", csoportok);
        }

        public static string CleanFileName(string fileNev)
        {
            // The explicit list removes these characters even where the platform's own
            // invalid-character list does not contain them.
            return new string(fileNev.Where(c => !Path.GetInvalidFileNameChars().Contains(c) && "<>:\"/\\|?*".IndexOf(c) < 0).ToArray());
        }

        /// <summary>
        /// Checks a tax number (12345678-1-12): the eighth digit is the check digit of the first seven
        /// weighted 9, 7, 3, 1, 9, 7, 3.
        /// </summary>
        public static bool AdoszamEllenorzes(string adoszam, bool uresLehet)
        {
            if ((adoszam ?? "").Trim() == "") return uresLehet;
            if (!Regex.IsMatch(adoszam.Trim(), @"^\d{8}-\d-\d{2}$")) return false;
            int[] sulyok = { 9, 7, 3, 1, 9, 7, 3 };
            int osszeg = sulyok.Select((suly, i) => suly * (adoszam.Trim()[i] - '0')).Sum();
            // For 12345676-2-41 the weighted sum is 9+14+9+4+45+42+21 = 144, so the check digit is
            // (10 - 4) % 10 = 6, matching the eighth digit. The outer % 10 turns a sum ending in 0
            // into check digit 0.
            return (10 - osszeg % 10) % 10 == adoszam.Trim()[7] - '0';
        }
    }

    /// <summary>Wait cursor until disposed.</summary>
    public class HourGlass : IDisposable
    {
        public HourGlass()
        {
            // Meant for a using block: the wait cursor lasts until Dispose sets the default cursor
            // back.
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>Enter in a single-line text field moves on to the next field, as Tab does.</summary>
    public class MessageFilter : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x100;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && (Keys)(int)m.WParam == Keys.Enter && Control.FromHandle(m.HWnd) is TextBoxBase mezo && !mezo.Multiline)
            {
                mezo.FindForm()?.SelectNextControl(mezo, true, true, true, true);
                // Returning true consumes the key, so the text box never receives Enter and a
                // form's AcceptButton does not fire from such a field. Multiline boxes are left
                // alone so they can take line breaks.
                return true;
            }
            return false;
        }
    }

    public static class Kiterjesztesek
    {
        private static readonly NumberFormatInfo huFormatum = new NumberFormatInfo { NumberGroupSeparator = " ", NumberDecimalSeparator = "," };

        public static bool NullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>Rounds to whole forints, half away from zero.</summary>
        public static decimal Kerekit(this decimal d)
        {
            // Half away from zero: 2.5 becomes 3 and -2.5 becomes -3, where the default rounding
            // would give 2 and -2.
            return Math.Round(d, 0, MidpointRounding.AwayFromZero);
        }

        public static string toStringHu(this decimal d, int minTizedes, int maxTizedes)
        {
            // Decimals up to minTizedes are always shown, and the rest only when not zero: with 0
            // and 2, 1234.5 gives "1 234,5"; with 2 and 2 it gives "1 234,50".
            return d.ToString("#,##0." + new string('0', minTizedes) + new string('#', maxTizedes - minTizedes), huFormatum);
        }

        public static string toStringHu(this decimal? d, int minTizedes, int maxTizedes)
        {
            return d.HasValue ? d.Value.toStringHu(minTizedes, maxTizedes) : "";
        }

        /// <summary>Empty text for a zero or missing amount.</summary>
        public static string toStringOsszegUres(this decimal d, int tizedes, bool tagolt)
        {
            // Without grouping the amount is fixed-point with a comma: 1234.5 with two decimals
            // gives "1234,50".
            return d == 0 ? "" : tagolt ? d.toStringHu(tizedes, tizedes) : d.ToString("F" + tizedes, huFormatum);
        }

        public static string toStringOsszegUres(this decimal? d, int tizedes, bool tagolt)
        {
            return d.HasValue ? d.Value.toStringOsszegUres(tizedes, tagolt) : "";
        }
    }
}

namespace ClassExtensions
{
    public static class StringExtensions
    {
        public static string Left(this string s, int hossz)
        {
            return s.Length > hossz ? s.Substring(0, hossz) : s;
        }

        public static string GetDirectoryNameEx(this string utvonal)
        {
            return System.IO.Path.GetDirectoryName(utvonal);
        }
    }
}
