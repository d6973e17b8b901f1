/*
 * Builds a comma-separated bank transfer file from a list of transfer items and writes it to a
 * chosen folder. Elkeszit formats a title line, a column header and one row per item, using the
 * first item's payer account for every row. It then hands the lines to Ment, which writes them in
 * ISO-8859-2 with CRLF line ends. Ment reports a write error to the user and returns false.
 */
using Ber.CustomControls;
using Ber.Entities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ClassExtensions;
using System.Linq;

namespace Ber
{
    internal class TagoltUtalas
    {
        /// <summary>
        /// Holds the caller's list as given; it is read only when Elkeszit runs.
        /// </summary>
        private List<AtutalasiMegbizasControl.AtutalandoElem> Atutalandok;

        public TagoltUtalas(List<AtutalasiMegbizasControl.AtutalandoElem> atutalandok)
        {
            this.Atutalandok = atutalandok;
        }

        /// <summary>The name of the file written by the last Elkeszit, null when none was written.</summary>
        public string AtutalasFileNev { get; private set; }

        /// <summary>
        /// Returns true without writing anything when the list is empty, and in that case
        /// AtutalasFileNev is not changed.
        /// </summary>
        public bool Elkeszit(string MentesiUtvonal)
        {
            var elsoAtutalando = Atutalandok.FirstOrDefault();
            if (elsoAtutalando == null) return true;
            // The source account comes from the first item only and is used for all rows.
            var forrasSzamlaszam = elsoAtutalando.FizetoSzamlaszamFormazott.Replace("-", "");
            var sorok = new List<string>();
            sorok.Add("Atutalas ,,,,,,,");
            sorok.Add("Forrásszámla,Célszámla,Kedvezményezett neve,Összeg,Dátum,Közlemény1,Közlemény2,Közlemény3");
            foreach (var atutalando in Atutalandok)
            {
                string sor = "";
                sor += Segedeszkoz.BankszamlaszamFormazas(forrasSzamlaszam, false) + ",";
                sor += atutalando.KedvSzamlaszamFormazott.Replace(" ", "") + ",";
                sor += $"\"{atutalando.Kedvezmenyezett.Left(32)}\",";
                // The cast drops the fractional part, for example 1234.99 becomes 1234.
                sor += (int)atutalando.Osszeg + ",";
                // When an item has no order date, the current payroll date is used instead.
                sor += (atutalando.MegbizasKelte ?? Globalis.AktualisSzamfejtesiDatum).ToString("yyyy.MM.dd") + ",";
                // The note is split into three quoted 32-character fields. A 70-character note
                // gives characters 0–31, 32–63 and 64–69, and anything past character 96 is
                // dropped.
                sor += $"\"{atutalando.Kozlemeny.Left(32)}\",";
                if (atutalando.Kozlemeny.Length > 32)
                {
                    sor += $"\"{atutalando.Kozlemeny.Substring(32).Left(32)}\",";
                }
                else
                {
                    sor += "\"\",";
                }
                if (atutalando.Kozlemeny.Length > 64)
                {
                    sor += $"\"{atutalando.Kozlemeny.Substring(64).Left(32)}\"";
                }
                else
                {
                    sor += $"\"\"";
                }
                sorok.Add(sor);
            }
            // The name is built from the company ID, the cleaned company name and the payroll
            // date, so a second run for the same date overwrites the earlier file.
            AtutalasFileNev = $"atutalas_{Globalis.AktualisVAzon}_{Segedeszkoz.CleanFileName(Adatbazis.DB.vallalat.VNEV)}_{Globalis.AktualisSzamfejtesiDatum:yyyyMMdd}.csv";
            return Ment(Path.Combine(MentesiUtvonal, AtutalasFileNev), sorok);
        }

        private bool Ment(string TeljesFileNev, List<string> sorok)
        {
            try
            {
                if (!File.Exists(TeljesFileNev.GetDirectoryNameEx()))
                {
                    Directory.CreateDirectory(TeljesFileNev.GetDirectoryNameEx());
                }
                // FileMode.Create replaces any existing file with the same name.
                using (FileStream fileStream = new FileStream(TeljesFileNev, FileMode.Create))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.GetEncoding("ISO-8859-2")))
                    {
                        foreach (var sor in sorok)
                        {
                            // Line ends are written explicitly as CR and LF, so they do not depend
                            // on the platform's default newline.
                            streamWriter.Write(sor);
                            streamWriter.Write('\r');
                            streamWriter.Write('\n');
                        }
                    }
                }
            }
            catch
            {
                // The error is shown to the user and false is returned, so the caller reports no success.
                MsgBox.Hiba("Hiba az elektronikus átutalási állomány előállítása közben!", "Hiba!");
                return false;
            }
            return true;
        }
    }
}
