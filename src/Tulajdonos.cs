/*
 * Reads the licence list from a text file in the shared data folder and caches it in each
 * Tulajdonos, which reads the file once when constructed. Licenszek(true) reads the file again,
 * and Licenszek(false) returns the cached list. LicenszValasztoForm lists the shared instance's
 * licences by name so the user can pick one, and Index gives the chosen licence's Sorszam.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Ber
{
    public class Licensz
    {
        public int Sorszam { get; set; }
        public string Nev { get; set; }
        public string Adoszam { get; set; }
    }

    /// <summary>
    /// The installation's licences: licensz.txt in the shared data folder, one licence a line
    /// (name;tax number). No file means no licence.
    /// </summary>
    public class Tulajdonos
    {
        private List<Licensz> licenszek;

        public static string LicenszFileNev
        {
            get { return Path.Combine(KozosApplikaciosAdatok.Mappa, "licensz.txt"); }
        }

        public Tulajdonos()
        {
            Licenszek(true);
        }

        public List<Licensz> Licenszek(bool ujraOlvasas)
        {
            if (ujraOlvasas || licenszek == null)
            {
                licenszek = new List<Licensz>();
                if (File.Exists(LicenszFileNev))
                {
                    // Blank lines are skipped, so Sorszam counts only the lines kept and always
                    // equals the licence's position in the list.
                    foreach (string sor in File.ReadAllLines(LicenszFileNev).Where(s => s.Trim() != ""))
                    {
                        string[] mezok = sor.Split(';');
                        // Text after a second semicolon is ignored, and a line with no semicolon
                        // gives a licence with an empty tax number.
                        licenszek.Add(new Licensz { Sorszam = licenszek.Count, Nev = mezok[0].Trim(), Adoszam = mezok.Length > 1 ? mezok[1].Trim() : "" });
                    }
                }
            }
            return licenszek;
        }

        public int LicenszekSzama()
        {
            return Licenszek(false).Count;
        }
    }

    /// <summary>With several licences the user chooses here which one to work with.</summary>
    public class LicenszValasztoForm : Form
    {
        private readonly ListBox licenszListBox = new ListBox { Left = 12, Top = 12, Width = 360, Height = 160 };

        public int Index
        {
            get { return ((Licensz)licenszListBox.SelectedItem).Sorszam; }
        }

        public LicenszValasztoForm()
        {
            Text = "Licensz választása";
            ClientSize = new System.Drawing.Size(384, 220);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            licenszListBox.DisplayMember = "Nev";
            // Uses the cached list, so a file changed after the last read is not shown until it is
            // read again.
            licenszListBox.DataSource = Globalis.Tulajdonos.Licenszek(false);
            // Buttons with a DialogResult close the dialog with that result when pressed.
            Button okButton = new Button { Text = "OK", Left = 216, Top = 184, DialogResult = DialogResult.OK };
            Button megseButton = new Button { Text = "Mégse", Left = 297, Top = 184, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { licenszListBox, okButton, megseButton });
            AcceptButton = okButton;
            CancelButton = megseButton;
        }
    }
}
