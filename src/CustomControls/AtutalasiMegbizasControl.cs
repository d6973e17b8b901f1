/*
 * Collects, once at construction, the net-pay transfers of the selected company for the payroll
 * month held in Globalis. It shows them in a list view and, on request, passes them to
 * TagoltUtalas, which writes the import file into the folder in the text box. The control reads
 * Adatbazis.DB.vallalat, so a company must be selected before it is created. FoForm creates a new
 * control each time the dialog opens, which rebuilds the list from the current company and month.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Ber.CustomControls
{
    /// <summary>
    /// The transfer of the current company's net pay for the current month: lists the items and
    /// writes the bank import file (TagoltUtalas) into the chosen folder.
    /// </summary>
    public class AtutalasiMegbizasControl : UserControl
    {
        /// <summary>
        /// One transfer, built from one payroll record; TagoltUtalas takes a list of these to write
        /// the file.
        /// </summary>
        public class AtutalandoElem
        {
            public string FizetoSzamlaszamFormazott { get; set; }
            public string KedvSzamlaszamFormazott { get; set; }
            public string Kedvezmenyezett { get; set; }
            public decimal Osszeg { get; set; }
            public DateTime? MegbizasKelte { get; set; }
            public string Kozlemeny { get; set; }
        }

        private readonly List<AtutalandoElem> atutalandok;
        private readonly ListView tetelekListView = new ListView { View = View.Details, FullRowSelect = true, Location = new Point(8, 8), Size = new Size(664, 300) };
        private readonly TextBox mappaTextBox = new TextBox { Location = new Point(8, 320), Width = 420, Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) };

        public AtutalasiMegbizasControl()
        {
            Size = new Size(680, 360);
            DateTime honap = Globalis.AktualisSzamfejtesiDatum;
            // A record is included when its DATUM falls in the same year and month as the payroll
            // month, whatever the day. A record dated the last day of that month is included, and
            // one from the next month is not. People with an empty BANKSZLA are left out. Each
            // navigation step loads lazily, so every person and employment visited can cost a
            // query. The payer account comes from the company's BANKSZLA and is the same in every
            // item.
            atutalandok = Adatbazis.DB.vallalat.SZEMELY.SelectMany(sz => sz.JOGVISZONY).SelectMany(j => j.SZAMFEJT)
                .Where(sz => sz.DATUM.Year == honap.Year && sz.DATUM.Month == honap.Month && !sz.JOGVISZONY.SZEMELY.BANKSZLA.NullOrEmpty())
                .Select(sz => new AtutalandoElem
                {
                    FizetoSzamlaszamFormazott = Segedeszkoz.BankszamlaszamFormazas(Adatbazis.DB.vallalat.BANKSZLA, false),
                    KedvSzamlaszamFormazott = Segedeszkoz.BankszamlaszamFormazas(sz.JOGVISZONY.SZEMELY.BANKSZLA, false),
                    Kedvezmenyezett = Segedeszkoz.TeljesNev(sz),
                    Osszeg = sz.NETTO,
                    MegbizasKelte = sz.KIFIZDAT,
                    Kozlemeny = $"{sz.DATUM:yyyy.MM} havi munkabér"
                }).ToList();

            tetelekListView.Columns.Add("Kedvezményezett", 170);
            tetelekListView.Columns.Add("Számlaszám", 230);
            tetelekListView.Columns.Add("Összeg", 90, HorizontalAlignment.Right);
            tetelekListView.Columns.Add("Közlemény", 150);
            foreach (AtutalandoElem elem in atutalandok)
            {
                // Rows are added once, in the same order as the list, and the amount is shown
                // without decimals.
                tetelekListView.Items.Add(new ListViewItem(new[] { elem.Kedvezmenyezett, elem.KedvSzamlaszamFormazott, elem.Osszeg.toStringHu(0, 0), elem.Kozlemeny }));
            }
            Button tallozasButton = new Button { Text = "Tallózás...", Location = new Point(436, 318), Width = 90 };
            tallozasButton.Click += tallozasButton_Click;
            Button elkeszitButton = new Button { Text = "Elkészít", Location = new Point(582, 318), Width = 90 };
            elkeszitButton.Click += elkeszitButton_Click;
            Controls.AddRange(new Control[] { tetelekListView, mappaTextBox, tallozasButton, elkeszitButton });
        }

        private void tallozasButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog mappaValaszto = new FolderBrowserDialog { SelectedPath = mappaTextBox.Text })
            {
                // The folder text changes only when the dialog is confirmed; Cancel keeps the
                // earlier path.
                if (mappaValaszto.ShowDialog() == DialogResult.OK) mappaTextBox.Text = mappaValaszto.SelectedPath;
            }
        }

        private void elkeszitButton_Click(object sender, EventArgs e)
        {
            // With no items, the user gets a message and no file is written.
            if (atutalandok.Count == 0)
            {
                MsgBox.Informacio("A hónapban nincs átutalandó tétel, állomány nem készült.", "Információ");
                return;
            }
            TagoltUtalas tagoltUtalas = new TagoltUtalas(atutalandok);
            // The success message appears only when Elkeszit returns true. The path shown joins
            // the folder text with the file name that TagoltUtalas reports.
            if (tagoltUtalas.Elkeszit(mappaTextBox.Text))
            {
                MsgBox.Informacio("Az átutalási állomány elkészült: " + Path.Combine(mappaTextBox.Text, tagoltUtalas.AtutalasFileNev), "Információ");
            }
        }
    }
}
