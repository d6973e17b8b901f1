/*
 * The main window, which wires together the database, the selected company and the payroll month.
 * Load creates Adatbazis.DB from the file name in Globalis, runs the company-independent messages
 * and fills the company combo box sorted by name. Selecting a company sets Adatbazis.DB.vallalat
 * and Globalis.AktualisVAzon, runs the company messages and lists its employments. The month
 * picker stores the first day of the chosen month in Globalis, and the transfer control reads it
 * from there. Closing asks for confirmation unless the error flag in Globalis is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ber.CustomControls;

namespace Ber
{
    /// <summary>The main window: company and payroll month, the company's employments, transfer order, service menu.</summary>
    public class FoForm : Form
    {
        private readonly ComboBox cegComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(140, 36), Width = 260 };
        /// <summary>
        /// The custom format shows only the year and month, because only those are used.
        /// </summary>
        private readonly DateTimePicker honapPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy. MM.", Location = new Point(140, 66), Width = 120 };
        private readonly ListBox jogviszonyListBox = new ListBox { Location = new Point(12, 100), Size = new Size(388, 300) };

        public FoForm()
        {
            Text = "Bér" + (Program.TestMod ? " - TESZT" : "");
            ClientSize = new Size(560, 420);
            StartPosition = FormStartPosition.CenterScreen;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem szervizMenu = new ToolStripMenuItem("Szerviz");
            // Service menu entries that call SpecialisUzenetek directly.
            szervizMenu.DropDownItems.Add("DBRep2", null, (s, e) => SpecialisUzenetek.DBRep2());
            szervizMenu.DropDownItems.Add("DBRep3", null, (s, e) => SpecialisUzenetek.DBRep3());
            menu.Items.Add(szervizMenu);
            MainMenuStrip = menu;

            Button jogviszonyButton = new Button { Text = "Jogviszony adatai...", Location = new Point(412, 100), Size = new Size(136, 28) };
            Button atutalasButton = new Button { Text = "Átutalási megbízás...", Location = new Point(412, 136), Size = new Size(136, 28) };
            jogviszonyButton.Click += (s, e) => JogviszonyMegnyitasa();
            jogviszonyListBox.DoubleClick += (s, e) => JogviszonyMegnyitasa();
            atutalasButton.Click += atutalasButton_Click;
            honapPicker.Value = Globalis.AktualisSzamfejtesiDatum;
            // The stored value is always the first day of the month, whatever day the picker
            // holds.
            honapPicker.ValueChanged += (s, e) => Globalis.AktualisSzamfejtesiDatum = new DateTime(honapPicker.Value.Year, honapPicker.Value.Month, 1);
            cegComboBox.SelectedIndexChanged += cegComboBox_SelectedIndexChanged;
            Controls.AddRange(new Control[] { menu, new Label { Text = "Cég:", Location = new Point(12, 39), AutoSize = true }, cegComboBox,
                new Label { Text = "Számfejtési hónap:", Location = new Point(12, 69), AutoSize = true }, honapPicker, jogviszonyListBox, jogviszonyButton, atutalasButton });
            Load += FoForm_Load;
            FormClosing += FoForm_FormClosing;
        }

        private void FoForm_Load(object sender, EventArgs e)
        {
            // The database is opened in Load rather than in the constructor, so it exists before
            // binding the combo box raises SelectedIndexChanged.
            Adatbazis.DB = new Adatbazis(Globalis.kozosApplikaciosAdatok.AdatbazisFileNev);
            SpecialisUzenetek.CegfuggetlenUzenetek();
            cegComboBox.DisplayMember = "VNEV";
            // Binding a non-empty list selects its first item and raises SelectedIndexChanged, so
            // the company that comes first by name becomes current at once. With no companies,
            // vallalat stays null.
            cegComboBox.DataSource = Adatbazis.DB.DbForintBer.VALLAL.OrderBy(v => v.VNEV).ToList();
        }

        private void cegComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting the same company again does nothing, so the messages and the list are not
            // run twice. The comparison is by reference, which matches because the context returns
            // the same tracked instance.
            if (!(cegComboBox.SelectedItem is VALLAL ceg) || ceg == Adatbazis.DB.vallalat)
                return;
            Adatbazis.DB.vallalat = ceg;
            Globalis.AktualisVAzon = ceg.VAzon;
            // Runs only after both the database and the global company key point to the new
            // company.
            SpecialisUzenetek.Uzenetek();
            JogviszonyokListazasa();
        }

        private void JogviszonyokListazasa()
        {
            jogviszonyListBox.DisplayMember = "Key";
            // One entry for each employment of each of the company's people. The key is the
            // person's name followed by the entry date in parentheses, and the parentheses are
            // empty when BELEP is null. Entries are sorted by the key text, so they are listed by
            // name.
            jogviszonyListBox.DataSource = Adatbazis.DB.vallalat.SZEMELY.SelectMany(sz => sz.JOGVISZONY)
                .Select(j => new KeyValuePair<string, JOGVISZONY>(Segedeszkoz.TeljesNev(j.SZEMELY, Segedeszkoz.NevTipus.Mostani) + $" ({j.BELEP:yyyy.MM.dd})", j))
                .OrderBy(p => p.Key).ToList();
        }

        private void JogviszonyMegnyitasa()
        {
            // Returns when nothing is selected.
            if (!(jogviszonyListBox.SelectedItem is KeyValuePair<string, JOGVISZONY> elem))
                return;
            using (JogviszonyTorzsForm jogviszonyTorzsForm = new JogviszonyTorzsForm(elem.Value))
            {
                // The list is rebuilt only when the dialog ends with OK, so names and dates shown
                // stay in step with edits.
                if (jogviszonyTorzsForm.ShowDialog(this) == DialogResult.OK) JogviszonyokListazasa();
            }
        }

        private void atutalasButton_Click(object sender, EventArgs e)
        {
            // A new dialog and control are built on every click, so the list reflects the current
            // company and month. The control needs a selected company.
            using (Form atutalasForm = new Form { Text = "Átutalási megbízás", ClientSize = new Size(680, 360), StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                atutalasForm.Controls.Add(new AtutalasiMegbizasControl());
                atutalasForm.ShowDialog(this);
            }
        }

        private void FoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With the error flag set, the window closes without asking. Otherwise the question's
            // default button is the second one, and answering No cancels the close.
            if (!Globalis.HibaMiattKozvetlenulKiLehetLepni && MsgBox.Kerdes("Biztosan kilép a programból?", "Kilépés", MessageBoxDefaultButton.Button2) == MsgBoxDialogResult.No)
            {
                e.Cancel = true;
            }
        }
    }
}
