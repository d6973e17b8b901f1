/*
 * Exercises the employment-record edit form and two static validators against a fresh sample
 * database. Each form test first builds the database with TesztSegito.UjAdatbazis, then opens
 * record 1 through Megnyitas, drives private controls found by reflection through Mezo, and lets
 * ValidateChildren run the form's validating handlers. The save test reads the database through
 * TesztSegito.Sql on its own connection, both while the form is open and after it is disposed. A
 * Valaszolo must exist before a click that may raise message boxes, so it can answer and record
 * them.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Ber.Tests
{
    public class JogviszonyTesztek
    {
        /// <summary>
        /// Reads a private instance field by name and casts it to T; a misspelled name makes
        /// GetField return null and the call throws, and a wrong T throws InvalidCastException.
        /// </summary>
        private static T Mezo<T>(JogviszonyTorzsForm form, string nev)
        {
            return (T)typeof(JogviszonyTorzsForm).GetField(nev, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>
        /// Finds the record in the current Adatbazis.DB, so UjAdatbazis must run first; Show
        /// creates the controls and DoEvents handles queued messages before assertions read control
        /// values.
        /// </summary>
        private static JogviszonyTorzsForm Megnyitas(int jogazon)
        {
            JogviszonyTorzsForm form = new JogviszonyTorzsForm(Adatbazis.DB.DbForintBer.JOGVISZONY.Find(jogazon));
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Jogviszony_MegnyitasaEsMentese()
        {
            string db = TesztSegito.UjAdatbazis();
            using (JogviszonyTorzsForm form = Megnyitas(1))
            {
                // Record 1's stored values appear formatted: the date with dots, the wage with a
                // space as thousands separator.
                Assert.Equal("2020.01.01", Mezo<MaskedTextBox>(form, "belepTextBox").Text);
                Assert.True(Mezo<MaskedTextBox>(form, "belepTextBox").ReadOnly);
                Assert.Equal("450 000", Mezo<CalcBox>(form, "haviberTextBox").Text);
                Assert.Equal("4121", Mezo<ListaUserControl>(form, "fEORListaControl").KivalasztottAzon);
                // Placeholder rows are skipped, and the rest are compared in grid order by their
                // displayed NEV text.
                Assert.Equal(new[] { "Szakszervezeti tagdíj", "Letiltás" },
                    form.LevGridView.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells["NEV"].FormattedValue));

                Mezo<CalcBox>(form, "haviberTextBox").Text = "500000";
                // The discount is switched on and validated before its dates are set, because
                // validating the switch resets the dependent fields.
                Mezo<ChooseBox>(form, "hazasKedvTextBox").Text = "I";
                form.ValidateChildren();
                Mezo<MaskedTextBox>(form, "hazasKedvKezdTextBox").Text = "2026.01.01";
                Mezo<MaskedTextBox>(form, "hazasKedvVegTextBox").Text = "2027.12.31";
                form.LevGridView.ClearSelection();
                form.LevGridView.Rows[0].Selected = true;
                // Sends Delete through the grid's protected key processing, so the selected first
                // row is removed as by a keypress.
                typeof(DataGridView).GetMethod("ProcessDataGridViewKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form.LevGridView, new object[] { new KeyEventArgs(Keys.Delete) });
                // Cell values in column order; the final JOGLEVON check expects this row as
                // deduction 2 with amount 15000.
                form.LevGridView.Rows.Add(null, 2, "15 000");

                // A shown field with an error keeps OK from saving.
                Mezo<ChooseBox>(form, "masholTagTextBox").Text = "I";
                form.ValidateChildren();
                // This number is expected to be rejected, so the click below raises exactly one
                // message box.
                Mezo<MaskedTextBox>(form, "masikVallAdoTextBox").Text = "12345678-1-12";
                using (Valaszolo valaszolo = new Valaszolo("OK"))
                {
                    Mezo<Button>(form, "okButton").PerformClick();
                    Assert.Single(valaszolo.Uzenetek);
                }
                // HAVIBER still holds the old 450000, showing the failed OK wrote nothing.
                Assert.Equal(450000L, TesztSegito.Sql(db, "SELECT HAVIBER FROM JOGVISZONY WHERE JOGAZON = 1"));

                // A number that AdoszamEllenorzes accepts (see the last test) lets OK save with no
                // message.
                Mezo<MaskedTextBox>(form, "masikVallAdoTextBox").Text = "12345676-2-41";
                using (Valaszolo valaszolo = new Valaszolo("OK"))
                {
                    Mezo<Button>(form, "okButton").PerformClick();
                    Assert.Empty(valaszolo.Uzenetek);
                }
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // The saved row holds the new wage, the discount flag and start date, the default
            // amount 16668 filled in by the form, and the new tax number.
            Assert.Equal("500000|I|2026-01-01 00:00:00|16668|12345676-2-41",
                TesztSegito.Sql(db, "SELECT HAVIBER || '|' || HazasKedv || '|' || HazasKedvKezdete || '|' || HazasKedvMaxOsszeg || '|' || MasikVallAdoszam FROM JOGVISZONY WHERE JOGAZON = 1"));
            // In SQLite || with NULL gives NULL, so ifnull keeps a deduction without amount from
            // dropping out; entries follow Sorrend.
            Assert.Equal("1:20000:1,2:15000:2", TesztSegito.Sql(db, "SELECT group_concat(LEVAZON || ':' || ifnull(LEVFT, '') || ':' || Sorrend) FROM (SELECT * FROM JOGLEVON ORDER BY Sorrend)"));
        }

        [Fact]
        public void HazasKedvezmeny_BekapcsolvaAlapertekkelKikapcsolvaNullazva()
        {
            TesztSegito.UjAdatbazis();
            using (JogviszonyTorzsForm form = Megnyitas(1))
            {
                CalcBox osszeg = Mezo<CalcBox>(form, "hazasOsszegKedvTextBox");
                Assert.False(osszeg.Visible);

                Mezo<ChooseBox>(form, "hazasKedvTextBox").Text = "I";
                form.ValidateChildren();
                Assert.True(osszeg.Visible);
                Assert.True(Mezo<MaskedTextBox>(form, "hazasKedvKezdTextBox").Visible);
                // Turning the discount on fills the amount with its default.
                Assert.Equal(16668M, osszeg.ValueDecimal);

                Mezo<MaskedTextBox>(form, "hazasKedvKezdTextBox").Text = "2026.01.01";
                // Turning it off must clear the start date even after one was typed, and zero the
                // amount.
                Mezo<ChooseBox>(form, "hazasKedvTextBox").Text = "N";
                form.ValidateChildren();
                Assert.False(osszeg.Visible);
                Assert.Equal(0M, osszeg.ValueDecimal);
                Assert.Equal("", Mezo<MaskedTextBox>(form, "hazasKedvKezdTextBox").Text);
            }
        }

        [Fact]
        public void MasholTag_KodjaiKodbolFrissithetok()
        {
            TesztSegito.UjAdatbazis();
            using (JogviszonyTorzsForm form = Megnyitas(1))
            {
                Mezo<ChooseBox>(form, "masholTagTextBox").Text = "I";
                // With no sender, as the handler allows for a refresh from code.
                typeof(JogviszonyTorzsForm).GetMethod("mashol_36oras_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, null });
                Assert.True(Mezo<MaskedTextBox>(form, "masikVallAdoTextBox").Visible);
                Assert.Equal("N", Mezo<ListaUserControl>(form, "minJarAlapTagSzochoLista").KivalasztottAzon);
            }
        }

        /// <summary>
        /// DatumValidalas returns DateTime.MinValue for empty or invalid text; its last argument
        /// allows an empty box without error.
        /// </summary>
        [Fact]
        public void DatumValidalasEsTolIgSorrend()
        {
            ErrorProvider hibak = new ErrorProvider();
            MaskedTextBox tol = new MaskedTextBox { Text = "2026.02.30" };
            MaskedTextBox ig = new MaskedTextBox { Text = "" };

            // February 30 is an error even when empty is allowed.
            Assert.Equal(DateTime.MinValue, OsForm.DatumValidalas(tol, hibak, true));
            Assert.NotEqual("", hibak.GetError(tol));
            Assert.Equal(DateTime.MinValue, OsForm.DatumValidalas(ig, hibak, true));
            Assert.Equal("", hibak.GetError(ig));
            OsForm.DatumValidalas(ig, hibak, false);
            Assert.NotEqual("", hibak.GetError(ig));

            tol.Text = "2026.05.01";
            Assert.Equal(new DateTime(2026, 5, 1), OsForm.DatumValidalas(tol, hibak, false));
            Assert.Equal("", hibak.GetError(tol));

            ig.Text = "2026.04.01";
            // With false the order error goes on the end box, with true on the start box.
            OsForm.TolIgDatumEllenorzes(tol, ig, false, hibak);
            Assert.NotEqual("", hibak.GetError(ig));
            OsForm.TolIgDatumEllenorzes(tol, ig, true, hibak);
            Assert.NotEqual("", hibak.GetError(tol));
            ig.Text = "2026.06.01";
            // A valid order clears the errors on both boxes.
            OsForm.TolIgDatumEllenorzes(tol, ig, true, hibak);
            Assert.Equal("", hibak.GetError(tol));
            Assert.Equal("", hibak.GetError(ig));
        }

        [Fact]
        public void AdoszamEllenorzes_EllenorzoSzamjegy()
        {
            Assert.True(Segedeszkoz.AdoszamEllenorzes("12345676-2-41", false));
            Assert.False(Segedeszkoz.AdoszamEllenorzes("12345678-2-41", false));
            // Same digits with the first dash moved one place fail, so the layout is checked too.
            Assert.False(Segedeszkoz.AdoszamEllenorzes("1234567-62-41", false));
            Assert.True(Segedeszkoz.AdoszamEllenorzes("", true));
            Assert.False(Segedeszkoz.AdoszamEllenorzes("", false));
        }
    }
}
