using System.Drawing;
using System.Windows.Forms;

namespace Ber
{
    partial class JogviszonyTorzsForm
    {
        MaskedTextBox belepTextBox;
        MaskedTextBox kilepTextBox;
        Button okButton;
        Button megseButton;
        int mezoSorszam;

        private void InitializeComponent()
        {
            SuspendLayout();
            Mezo(belepTextBox = new MaskedTextBox(), new Label(), "Belépés dátuma");
            Mezo(kilepTextBox = new MaskedTextBox(), new Label(), "Kilépés dátuma");
            Mezo(foglModListaControl = Lista("1 - Főfoglalkozás", "2 - Mellékfoglalkozás"), new Label(), "Foglalkoztatás módja");
            Mezo(foglJellListaControl = Lista("1 - Őstermelő, egyéni vállalkozó", "2 - Alkalmazott", "6 - Egyszerűsített foglalkoztatás"), new Label(), "Foglalkoztatás jellege");
            Mezo(haviberTextBox = new CalcBox(), new Label(), "Havibér");
            Mezo(jogcimListaControl = Lista("20 - Munkaviszony", "25 - Megbízási jogviszony", "30 - Tagi jogviszony"), new Label(), "Jogviszony jogcíme");
            Mezo(jogcDatumTextBox = new MaskedTextBox(), jogcDatumLabel = new Label(), "Jogcím dátuma");
            Mezo(fEORListaControl = Lista("2511 - Munkaügyi szakértő", "4121 - Könyvelő", "5113 - Bolti eladó"), new Label(), "FEOR (2011-től)");
            Mezo(regiFEORListaControl = Lista("4121 - Könyvelő", "5123 - Bolti eladó"), new Label(), "FEOR (2010.12.31-ig)");
            Mezo(onTevKltsgTextBox = new CalcBox(), new Label(), "Önálló tev. költséghányad (%)");
            Mezo(masholTagTextBox = new ChooseBox(), new Label(), "Tag másik vállalkozásban (I/N)");
            Mezo(mas36TextBox = new ChooseBox(), new Label(), "Van 36 órás más jogviszonya (I/N)");
            Mezo(masikVallNevTextBox = new TextBox(), masikVallNevLabel = new Label(), "Másik vállalkozás neve");
            Mezo(masikVallAdoTextBox = new MaskedTextBox(), masikVallAdoLabel = new Label(), "Másik vállalkozás adószáma");
            Mezo(minJarAlapTagSzochoLista = Lista("I - Minimum adóalap alkalmazandó", "N - Nem alkalmazandó"), new Label(), "Tag szocho minimum alapja");
            Mezo(egyeniSZJAListaControl = Lista("1 - Tételes költségelszámolás", "2 - Átalányadó", "3 - EVA", "4 - KATA"), new Label(), "Egyéni SZJA fizetés módja");
            Mezo(evaEgyTBAlapTextBox = new CalcBox(), evaEgyTBAlapLabel = new Label(), "EVA egyéni TB alap");
            Mezo(KATAValasztasaChBox = new ChooseBox(), new Label(), "KATA választása (I/N)");
            Mezo(KATAMagasabbAdoChBox = new ChooseBox(), KATAMagasabbAdoLabel = new Label(), "KATA magasabb adó (I/N)");
            Mezo(szakmTanJarFizModListaControl = Lista("1 - Első félévtől", "2 - Második félévtől"), new Label(), "Szakm. tan. járulékfizetés");
            Mezo(szakmTanKepzesiIdoListaControl = Lista("1 - Mentes (13. § 1.)", "2 - Két éves képzés", "3 - Három éves képzés"), szakmTanKepzesiIdoLabel = new Label(), "Szakm. tan. képzési ideje");
            Mezo(fogyatKedvTextBox = new ChooseBox(), new Label(), "Fogyatékossági kedvezmény (I/N)");
            Mezo(fogyKedvKezdTextBox = new MaskedTextBox(), fogyKedvKezdLabel = new Label(), "Fogy. kedvezmény kezdete");
            Mezo(fogyKedvVegTextBox = new MaskedTextBox(), fogyKedvVegLabel = new Label(), "Fogy. kedvezmény vége");
            Mezo(hazasKedvTextBox = new ChooseBox(), new Label(), "Első házasok kedvezménye (I/N)");
            Mezo(hazasKedvKezdTextBox = new MaskedTextBox(), hazasKedvKezdLabel = new Label(), "Házas kedvezmény kezdete");
            Mezo(hazasKedvVegTextBox = new MaskedTextBox(), hazasKedvVegLabel = new Label(), "Házas kedvezmény vége");
            Mezo(hazasOsszegKedvTextBox = new CalcBox(), new Label(), "Házas kedvezmény összege");
            Mezo(EKHOValasztasaChBox = new ChooseBox(), new Label(), "EKHO választása (I/N)");
            Mezo(nemEKHOSzerintAdozoCalcBox = new CalcBox(), nemEKHOSzerintAdozoLabel = new Label(), "Nem EKHO szerint adózó rész");
            Mezo(EKHOsKozteherTeljTextBox = new ChooseBox(), EKHOsKozteherTeljTextBoxLabel = new Label(), "EKHO-s közteher teljesítése (I/N)");
            Mezo(EKHOSportoloChBox = new ChooseBox(), EKHOSportoloLabel = new Label(), "EKHO sportoló (I/N)");
            Mezo(GYEDMelletiMunkavegzesTextBox = new ChooseBox { Betuk = "X" }, new Label(), "GYED melletti munkavégzés (X)");
            Mezo(GYEDMelletiMunkavegzesDatumTolTextBox = new MaskedTextBox(), GYEDMelletiMunkavegzesDatumTolLabel = new Label(), "GYED melletti munka -tól");
            Mezo(GYEDMelletiMunkavegzesDatumIgTextBox = new MaskedTextBox(), GYEDMelletiMunkavegzesDatumIgLabel = new Label(), "GYED melletti munka -ig");
            Mezo(GYESMelletiMunkavegzesTextBox = new ChooseBox { Betuk = "X" }, new Label(), "GYES melletti munkavégzés (X)");
            Mezo(GYESMelletiMunkavegzesDatumTolTextBox = new MaskedTextBox(), GYESMelletiMunkavegzesDatumTolLabel = new Label(), "GYES melletti munka -tól");
            Mezo(GYESMelletiMunkavegzesDatumIgTextBox = new MaskedTextBox(), GYESMelletiMunkavegzesDatumIgLabel = new Label(), "GYES melletti munka -ig");

            jogcimListaControl.Validating += jogcimListaControl_Validating;
            jogcDatumTextBox.Validating += jogcDatumTextBox_Validating;
            jogcDatumTextBox.Enter += jogcDatumTextBox_Enter;
            GYEDMelletiMunkavegzesTextBox.Validating += GYEDMelletiMunkavegzesTextBox_Validating;
            GYESMelletiMunkavegzesTextBox.Validating += GYESMelletiMunkavegzesTextBox_Validating;
            GYEDMelletiMunkavegzesDatumTolTextBox.Validating += GYEDMelletiMunkavegzesDatumTolTextBox_Validating;
            GYEDMelletiMunkavegzesDatumIgTextBox.Validating += GYEDMelletiMunkavegzesDatumIgTextBox_Validating;
            GYESMelletiMunkavegzesDatumTolTextBox.Validating += GYESMelletiMunkavegzesDatumTolTextBox_Validating;
            GYESMelletiMunkavegzesDatumIgTextBox.Validating += GYESMelletiMunkavegzesDatumIgTextBox_Validating;
            fEORListaControl.Validated += fEORListaControl_Validated;
            fEORListaControl.Enter += fEORListaControl_Enter;
            regiFEORListaControl.Enter += regiFEORListaControl_Enter;
            onTevKltsgTextBox.Validating += onTevKltsgTextBox_Validating;
            onTevKltsgTextBox.Enter += onTevKltsgTextBox_Enter;
            masholTagTextBox.Validating += mashol_36oras_Validating;
            mas36TextBox.Validating += mashol_36oras_Validating;
            masikVallAdoTextBox.Validating += masikVallAdoTextBox_Validating;
            egyeniSZJAListaControl.Validated += egyeniSZJAListaControl_Validated;
            KATAValasztasaChBox.Validated += KATAValasztasaChBox_Validated;
            fogyatKedvTextBox.Validating += fogyatKedvTextBox_Validating;
            fogyKedvKezdTextBox.Validating += fogyKedvKezdTextBox_Validating;
            fogyKedvVegTextBox.Validating += fogyKedvVegTextBox_Validating;
            hazasKedvTextBox.Validating += hazasKedvTextBox_Validating;
            hazasKedvKezdTextBox.Validating += hazasKedvKezdTextBox_Validating;
            hazasKedvVegTextBox.Validating += hazasKedvVegTextBox_Validating;
            hazasOsszegKedvTextBox.Validating += hazasOsszegKedvTextBox_Validating;
            EKHOValasztasaChBox.Validating += EKHOValasztasaChBox_Validating;
            nemEKHOSzerintAdozoCalcBox.Validating += nemEKHOSzerintAdozoCalcBox_Validating;
            szakmTanJarFizModListaControl.Validating += szakmTanJarFizModListaControl_Validating;
            minJarAlapTagSzochoLista.Enter += minJarAlapTagSzochoLista_Enter;
            belepTextBox.Enter += belepKilepTextBox_Enter;
            kilepTextBox.Enter += belepKilepTextBox_Enter;

            LevGridView = new GridViewControl { Location = new Point(12, 400), Size = new Size(1016, 170), Name = "LevGridView", TabIndex = mezoSorszam + 1 };
            NEV = new DataGridViewComboBoxColumn { Name = "NEV", HeaderText = "Levonás", Width = 200, CellTemplate = new LevonComboCell() };
            LEVFT = Oszlop("LEVFT", "Összeg (Ft)");
            LEVSZAZ = Oszlop("LEVSZAZ", "Százalék");
            LEVSZMIN = Oszlop("LEVSZMIN", "Százalékos minimum");
            SZAZMAX = Oszlop("SZAZMAX", "Százalékos maximum");
            LEVMAX = Oszlop("LEVMAX", "Maximum");
            LEVTILTMER = Oszlop("LEVTILTMER", "Letiltás mértéke");
            LevGridView.Columns.AddRange(new DataGridViewColumn[] { new DataGridViewTextBoxColumn { Name = "FORD", Visible = false }, NEV, LEVFT, LEVSZAZ, LEVSZMIN, SZAZMAX, LEVMAX, LEVTILTMER });
            LevGridView.UserDeletedRow += LevGridView_UserDeletedRow;
            LevGridView.CellValidating += LevGridView_CellValidating;
            LevGridView.CellEndEdit += (s, e) => SorUjraszamolas(e.RowIndex);

            okButton = new Button { Text = "OK", Location = new Point(856, 582), Size = new Size(80, 26), TabIndex = mezoSorszam + 2 };
            megseButton = new Button { Text = "Mégse", Location = new Point(948, 582), Size = new Size(80, 26), TabIndex = mezoSorszam + 3, DialogResult = DialogResult.Cancel, CausesValidation = false };
            okButton.Click += okButton_Click;
            Controls.AddRange(new Control[] { LevGridView, okButton, megseButton });
            CancelButton = megseButton;

            ClientSize = new Size(1040, 620);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Shown += JogviszonyTorzsForm_Shown;
            ResumeLayout(false);
        }

        /// <summary>Places the field and its caption in the next slot, in three columns.</summary>
        private void Mezo(Control mezo, Label label, string felirat)
        {
            int x = 12 + mezoSorszam / 14 * 345;
            int y = 12 + mezoSorszam % 14 * 27;
            label.Text = felirat;
            label.Location = new Point(x, y + 3);
            label.Size = new Size(190, 20);
            mezo.Location = new Point(x + 192, y);
            mezo.Width = mezo is ChooseBox ? 24 : mezo is ListaUserControl ? 140 : 100;
            mezo.TabIndex = ++mezoSorszam;
            Controls.Add(label);
            Controls.Add(mezo);
        }

        private static ListaUserControl Lista(params string[] elemek)
        {
            ListaUserControl lista = new ListaUserControl { DropDownWidth = 240 };
            lista.Items.AddRange(elemek);
            return lista;
        }

        private static DataGridViewTextBoxColumn Oszlop(string nev, string fejlec)
        {
            return new DataGridViewTextBoxColumn { Name = nev, HeaderText = fejlec, Width = 110 };
        }
    }
}
