/*
 * Checks that TagoltUtalas writes transfer orders as a comma-separated ISO-8859-2 file and reports
 * a failed write through a message box. The test sets the current company key and payroll date in
 * Globalis, which feed the file name and the default order date, then decodes the written bytes
 * and compares every line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ber.CustomControls;
using Xunit;

namespace Ber.Tests
{
    public class TagoltUtalasTeszt
    {
        [Fact]
        public void Elkeszit_TagoltAllomanytIr()
        {
            TesztSegito.UjAdatbazis();
            // The company key and this date appear in the file name, and the date also stands in
            // for an item without MegbizasKelte.
            Globalis.AktualisVAzon = 1;
            Globalis.AktualisSzamfejtesiDatum = new DateTime(2026, 11, 1);
            string mappa = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // A 70-character note, which the writer splits into 32, 32 and 6 characters across
            // Közlemény1 to Közlemény3.
            string kozlemeny = new string('a', 32) + new string('b', 32) + "cccccc";
            List<AtutalasiMegbizasControl.AtutalandoElem> elemek = new List<AtutalasiMegbizasControl.AtutalandoElem>
            {
                new AtutalasiMegbizasControl.AtutalandoElem { FizetoSzamlaszamFormazott = "11773003-12345678", KedvSzamlaszamFormazott = "10400005-12345678",
                    Kedvezmenyezett = "Kovács Ödön", Osszeg = 299250.75M, MegbizasKelte = new DateTime(2026, 12, 5), Kozlemeny = kozlemeny },
                new AtutalasiMegbizasControl.AtutalandoElem { FizetoSzamlaszamFormazott = "11773003-12345678", KedvSzamlaszamFormazott = "11773003-87654321",
                    Kedvezmenyezett = "Nagy Gáspár Győző", Osszeg = 1000M, Kozlemeny = "bér" }
            };

            TagoltUtalas tagoltUtalas = new TagoltUtalas(elemek);
            Assert.True(tagoltUtalas.Elkeszit(mappa));

            string fileNev = Path.Combine(mappa, "atutalas_1_Minta Kft._20261101.csv");
            byte[] tartalom = File.ReadAllBytes(fileNev);
            Assert.Contains((byte)0xF5, tartalom); // ő in ISO-8859-2
            string[] sorok = Encoding.GetEncoding("ISO-8859-2").GetString(tartalom).Split(new[] { "\r\n" }, StringSplitOptions.None);
            // The fraction of 299250.75 is dropped, text fields are quoted, and the final CRLF
            // leaves an empty last element after the split.
            Assert.Equal(new[]
            {
                "Atutalas ,,,,,,,",
                "Forrásszámla,Célszámla,Kedvezményezett neve,Összeg,Dátum,Közlemény1,Közlemény2,Közlemény3",
                $"11773003-12345678,10400005-12345678,\"Kovács Ödön\",299250,2026.12.05,\"{new string('a', 32)}\",\"{new string('b', 32)}\",\"cccccc\"",
                "11773003-12345678,11773003-87654321,\"Nagy Gáspár Győző\",1000,2026.11.01,\"bér\",\"\",\"\"",
                ""
            }, sorok);
            // Only the name is kept, without the folder.
            Assert.Equal("atutalas_1_Minta Kft._20261101.csv", tagoltUtalas.AtutalasFileNev);

            // A folder that cannot be made (its parent is a file) gives the error and false.
            using (Valaszolo valaszolo = new Valaszolo("OK"))
            {
                Assert.False(new TagoltUtalas(elemek).Elkeszit(Path.Combine(fileNev, "alatta")));
                // Exactly one box, with this text.
                Assert.Equal(new[] { "Hiba az elektronikus átutalási állomány előállítása közben!" }, valaszolo.Uzenetek);
            }
        }
    }
}
