/*
 * Edits one employment record (JOGVISZONY) in a Windows Forms dialog. AdatokBetoltese copies the
 * record's fields into the controls, and LevGridBetoltese fills the deductions grid with its
 * JOGLEVON rows, each row carrying its entity in Tag. As the user moves between controls,
 * Validating and Validated handlers show, hide, clear and check dependent fields and record
 * problems in errorProviderAll; Shown runs them all once so the layout matches the loaded values.
 * On OK the form validates again and refuses to close while a control accepted by KellEMutatni
 * still has an error text. Otherwise it writes the controls back with AdatokVisszairasa, hands
 * over the JOGLEVON entities queued in torlendoLevonasok for deletion, and saves through
 * Adatbazis.DB. Until then, edits stay in the controls and the grid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using log4net;

namespace Ber
{
    public partial class JogviszonyTorzsForm : OsForm
    {
        /// <summary>
        /// The employment entity being edited. AdatokBetoltese reads it and AdatokVisszairasa
        /// writes it. The constructor and belepKilepTextBox_Enter also consult its payroll records
        /// and its stored job type.
        /// </summary>
        JOGVISZONY jogviszony;
        /// <summary>
        /// Its selected code (KivalasztottAzon) feeds the secondary-job check in
        /// mashol_36oras_Validating and the KATA visibility rules, which test for
        /// MellekFoglalkozas2 and FoFoglalkozas1.
        /// </summary>
        ListaUserControl foglModListaControl;
        /// <summary>
        /// Its selected code decides whether FEOR is mandatory (Alkalmazott2) and whether the
        /// personal tax method is mandatory (Ostermelo_Vallakozo1).
        /// </summary>
        ListaUserControl foglJellListaControl;

        /// <summary>
        /// Monthly wage. nemEKHOSzerintAdozoCalcBox_Validating uses it as the upper limit for the
        /// non-EKHO part.
        /// </summary>
        CalcBox haviberTextBox;

        /// <summary>
        /// Disability allowance switch. Its start and end boxes and their labels are shown while it
        /// holds "I" and are emptied when it doesn't.
        /// </summary>
        ChooseBox fogyatKedvTextBox;
        Label fogyKedvKezdLabel;
        Label fogyKedvVegLabel;
        MaskedTextBox fogyKedvVegTextBox;
        MaskedTextBox fogyKedvKezdTextBox;

        /// <summary>
        /// Cost share percentage, which onTevKltsgTextBox_Validating rejects above 50.
        /// </summary>
        CalcBox onTevKltsgTextBox;
        /// <summary>
        /// This switch and mas36TextBox together drive the other-company fields, the secondary-job
        /// check and the automatic minimum-base code in minJarAlapTagSzochoLista.
        /// </summary>
        ChooseBox masholTagTextBox;
        ChooseBox mas36TextBox;
        Label masikVallAdoLabel;
        Label masikVallNevLabel;
        TextBox masikVallNevTextBox;
        MaskedTextBox masikVallAdoTextBox;

        /// <summary>
        /// Base shown only when the personal tax method is EVA3. The KATA fields that follow are
        /// shown or hidden by two handlers that share them.
        /// </summary>
        CalcBox evaEgyTBAlapTextBox;
        ListaUserControl szakmTanJarFizModListaControl;
        ListaUserControl szakmTanKepzesiIdoListaControl;        
        ListaUserControl egyeniSZJAListaControl;
        Label szakmTanKepzesiIdoLabel;
        Label evaEgyTBAlapLabel;
        ChooseBox KATAMagasabbAdoChBox;
        Label KATAMagasabbAdoLabel;

        /// <summary>
        /// Marriage allowance group: a switch, start and end dates, and a maximum amount that is
        /// set to zero whenever the switch is not "I".
        /// </summary>
        CalcBox hazasOsszegKedvTextBox;
        ChooseBox hazasKedvTextBox;
        Label hazasKedvKezdLabel;
        Label hazasKedvVegLabel;
        MaskedTextBox hazasKedvVegTextBox;
        MaskedTextBox hazasKedvKezdTextBox;
        /// <summary>
        /// EKHO choice. The non-EKHO amount, the public-burden switch and the athlete switch that
        /// follow are shown only while it holds "I".
        /// </summary>
        ChooseBox EKHOValasztasaChBox;
        CalcBox nemEKHOSzerintAdozoCalcBox;
        Label nemEKHOSzerintAdozoLabel;
        ChooseBox EKHOsKozteherTeljTextBox;
        Label EKHOsKozteherTeljTextBoxLabel;
        /// <summary>
        /// The old and the new FEOR codes. The new one is mandatory when the job type is
        /// Alkalmazott2.
        /// </summary>
        ListaUserControl regiFEORListaControl;
        ListaUserControl fEORListaControl;
        /// <summary>
        /// Legal-title list. Its date box appears only while a title code is chosen.
        /// </summary>
        ListaUserControl jogcimListaControl;
        MaskedTextBox jogcDatumTextBox;
        Label jogcDatumLabel;
        /// <summary>
        /// The GYED and GYES switches show their from/until date boxes on "X", not on "I" as the
        /// other switches do.
        /// </summary>
        ChooseBox GYEDMelletiMunkavegzesTextBox;
        Label GYESMelletiMunkavegzesDatumIgLabel;
        MaskedTextBox GYESMelletiMunkavegzesDatumIgTextBox;
        MaskedTextBox GYESMelletiMunkavegzesDatumTolTextBox;
        Label GYESMelletiMunkavegzesDatumTolLabel;
        ChooseBox GYESMelletiMunkavegzesTextBox;
        Label GYEDMelletiMunkavegzesDatumIgLabel;
        MaskedTextBox GYEDMelletiMunkavegzesDatumIgTextBox;
        MaskedTextBox GYEDMelletiMunkavegzesDatumTolTextBox;
        Label GYEDMelletiMunkavegzesDatumTolLabel;
        /// <summary>
        /// This list is overwritten by AlapertAlkMinKodokBeallitasa each time the two "elsewhere"
        /// switches are validated.
        /// </summary>
        ListaUserControl minJarAlapTagSzochoLista;

        /// <summary>
        /// Deductions grid. Each data row's Tag holds its stored JOGLEVON; rows added in this
        /// session have none.
        /// </summary>
        public GridViewControl LevGridView;
        /// <summary>
        /// Combo column whose items are LEVON entities. AdatokVisszairasa reads its cell value as
        /// the integer LEVAZON, and choosing a different entry clears the rest of the row.
        /// </summary>
        private DataGridViewComboBoxColumn NEV;
        /// <summary>
        /// The amount and percentage columns are read back through Szam, where both blank and zero
        /// become null.
        /// </summary>
        private DataGridViewTextBoxColumn LEVFT;
        private DataGridViewTextBoxColumn LEVSZAZ;
        private DataGridViewTextBoxColumn LEVSZMIN;
        private DataGridViewTextBoxColumn SZAZMAX;
        private DataGridViewTextBoxColumn LEVMAX;
        private DataGridViewTextBoxColumn LEVTILTMER;

        private ChooseBox KATAValasztasaChBox;
        private ChooseBox EKHOSportoloChBox;
        private Label EKHOSportoloLabel;

        /// <summary>
        /// Logger used when LevGridBetoltese fails.
        /// </summary>
        static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Deductions whose rows were deleted; they are removed from the database with OK.
        readonly List<JOGLEVON> torlendoLevonasok = new List<JOGLEVON>();

        public JogviszonyTorzsForm(JOGVISZONY jogviszony)
        {
            // The entity must be stored before the loaders run because both read it.
            // InitializeComponent must come before them because they fill the controls it creates.
            this.jogviszony = jogviszony;
            InitializeComponent();
            // The title shows the person's current full name, taken from the entity's SZEMELY.
            Text = "Jogviszony - " + Segedeszkoz.TeljesNev(jogviszony.SZEMELY, Segedeszkoz.NevTipus.Mostani);
            // Values only; the show/hide state of dependent fields is left to the Shown handler.
            AdatokBetoltese();
            LevGridBetoltese();
            // Entry and exit dates are fixed once the employment has been paid.
            belepTextBox.ReadOnly = kilepTextBox.ReadOnly = jogviszony.SZAMFEJT.Any();
        }

        private void JogviszonyTorzsForm_Shown(object sender, EventArgs e)
        {
            // The show/hide rules run once, so the dependent fields match the stored values.
            ValidateChildren();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited, firing CellValidating, so its text is in the
            // cell value that AdatokVisszairasa reads.
            LevGridView.EndEdit();
            // Reruns every handler so the error texts reflect the final values, including fields
            // the user never left.
            ValidateChildren();
            // The entry and exit dates are checked here directly, with false as the third argument
            // for entry and true for exit.
            OsForm.DatumValidalas(belepTextBox, errorProviderAll, false);
            OsForm.DatumValidalas(kilepTextBox, errorProviderAll, true);
            // This inspects the form's own Controls collection, and within it only the controls
            // KellEMutatni accepts. Any non-empty error text blocks saving.
            if (Controls.Cast<Control>().Any(c => KellEMutatni(c) && errorProviderAll.GetError(c) != ""))
            {
                MsgBox.Hiba("Hibás adat! A hibás mezőket a mellettük levő jel mutatja.", "Hiba!");
                // Returning here leaves the dialog open and the entity unchanged, so the user can
                // correct the marked fields.
                return;
            }
            // The write-back has to come before SaveDB so the save sees the edited fields, the new
            // deductions and the queued deletions.
            AdatokVisszairasa();
            Adatbazis.DB.SaveDB(true, false, false);
            // Setting DialogResult on a modal dialog closes it and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private static string Datum(DateTime? datum)
        {
            // Produces the text for the masked date boxes: four-digit year, then two-digit month
            // and day, separated by dots. A null date gives an empty string, so the mask stays
            // blank.
            return datum.HasValue ? datum.Value.ToString("yyyy.MM.dd") : "";
        }

        private static DateTime? Datum(MaskedTextBox textBox)
        {
            // Reads a date without touching any error mark, because null is passed as the
            // provider. DateTime.MinValue from DatumValidalas is mapped to null, so the entity
            // gets no date rather than year one.
            DateTime datum = OsForm.DatumValidalas(textBox, null, true);
            return datum == DateTime.MinValue ? (DateTime?)null : datum;
        }

        private static decimal? Szam(DataGridViewCell cell)
        {
            decimal ertek;
            // Convert.ToString turns a null cell value into "". Spaces are then removed and commas
            // turned into dots before an invariant-culture parse.
            string szoveg = Convert.ToString(cell.Value).Replace(" ", "").Replace(",", ".");
            // Example: "1 234,5" becomes "1234.5" and yields 1234.5. "0" and "" yield null, and so
            // does "1.234,5", because it becomes "1.234.5". A null result therefore means blank,
            // zero or unreadable alike.
            return decimal.TryParse(szoveg, NumberStyles.Number, CultureInfo.InvariantCulture, out ertek) && ertek != 0 ? ertek : (decimal?)null;
        }

        private void AdatokBetoltese()
        {
            // Null decimals are shown as 0 and null dates as empty text. Visibility of the
            // dependent fields is not set here.
            belepTextBox.Text = Datum(jogviszony.BELEP);
            kilepTextBox.Text = Datum(jogviszony.KILEP);
            foglModListaControl.KivalasztottAzon = jogviszony.FoglalkozasModja;
            foglJellListaControl.KivalasztottAzon = jogviszony.FoglalkozasJellege;
            haviberTextBox.ValueDecimal = jogviszony.HAVIBER ?? 0;
            jogcimListaControl.KivalasztottAzon = jogviszony.Jogcim;
            jogcDatumTextBox.Text = Datum(jogviszony.JogcimDatum);
            fEORListaControl.KivalasztottAzon = jogviszony.FEOR;
            regiFEORListaControl.KivalasztottAzon = jogviszony.RegiFEOR;
            onTevKltsgTextBox.ValueDecimal = jogviszony.OnTevKoltseghanyad ?? 0;
            masholTagTextBox.Text = jogviszony.MasholTag;
            mas36TextBox.Text = jogviszony.Mas36Oras;
            masikVallNevTextBox.Text = jogviszony.MasikVallNev;
            masikVallAdoTextBox.Text = jogviszony.MasikVallAdoszam;
            minJarAlapTagSzochoLista.KivalasztottAzon = jogviszony.MinJarAlapTagSzocho;
            egyeniSZJAListaControl.KivalasztottAzon = jogviszony.EgyeniSZJA;
            evaEgyTBAlapTextBox.ValueDecimal = jogviszony.EVAEgyeniTBAlap ?? 0;
            KATAValasztasaChBox.Text = jogviszony.KATA;
            KATAMagasabbAdoChBox.Text = jogviszony.KATAMagasabbAdo;
            szakmTanJarFizModListaControl.KivalasztottAzon = jogviszony.SzakmTanJarFizMod;
            szakmTanKepzesiIdoListaControl.KivalasztottAzon = jogviszony.SzakmTanKepzesiIdo;
            fogyatKedvTextBox.Text = jogviszony.FogyatKedv;
            fogyKedvKezdTextBox.Text = Datum(jogviszony.FogyKedvKezdete);
            fogyKedvVegTextBox.Text = Datum(jogviszony.FogyKedvVege);
            hazasKedvTextBox.Text = jogviszony.HazasKedv;
            hazasKedvKezdTextBox.Text = Datum(jogviszony.HazasKedvKezdete);
            hazasKedvVegTextBox.Text = Datum(jogviszony.HazasKedvVege);
            hazasOsszegKedvTextBox.ValueDecimal = jogviszony.HazasKedvMaxOsszeg ?? 0;
            EKHOValasztasaChBox.Text = jogviszony.EKHO;
            nemEKHOSzerintAdozoCalcBox.ValueDecimal = jogviszony.NemEKHOSzerintAdozo ?? 0;
            EKHOsKozteherTeljTextBox.Text = jogviszony.EKHOsKozteherTelj;
            EKHOSportoloChBox.Text = jogviszony.EKHOSportolo;
            GYEDMelletiMunkavegzesTextBox.Text = jogviszony.GYEDMelletiMunkavegzes;
            GYEDMelletiMunkavegzesDatumTolTextBox.Text = Datum(jogviszony.GYEDMelletiMunkavegzesTol);
            GYEDMelletiMunkavegzesDatumIgTextBox.Text = Datum(jogviszony.GYEDMelletiMunkavegzesIg);
            GYESMelletiMunkavegzesTextBox.Text = jogviszony.GYESMelletiMunkavegzes;
            GYESMelletiMunkavegzesDatumTolTextBox.Text = Datum(jogviszony.GYESMelletiMunkavegzesTol);
            GYESMelletiMunkavegzesDatumIgTextBox.Text = Datum(jogviszony.GYESMelletiMunkavegzesIg);
        }

        private void AdatokVisszairasa()
        {
            // This mirrors AdatokBetoltese field for field. Dates go through Datum(MaskedTextBox),
            // so a box emptied by a hide handler is stored as null.
            jogviszony.BELEP = Datum(belepTextBox);
            jogviszony.KILEP = Datum(kilepTextBox);
            jogviszony.FoglalkozasModja = foglModListaControl.KivalasztottAzon;
            jogviszony.FoglalkozasJellege = foglJellListaControl.KivalasztottAzon;
            jogviszony.HAVIBER = haviberTextBox.ValueDecimal;
            jogviszony.Jogcim = jogcimListaControl.KivalasztottAzon;
            jogviszony.JogcimDatum = Datum(jogcDatumTextBox);
            jogviszony.FEOR = fEORListaControl.KivalasztottAzon;
            jogviszony.RegiFEOR = regiFEORListaControl.KivalasztottAzon;
            jogviszony.OnTevKoltseghanyad = onTevKltsgTextBox.ValueDecimal;
            jogviszony.MasholTag = masholTagTextBox.Text;
            jogviszony.Mas36Oras = mas36TextBox.Text;
            jogviszony.MasikVallNev = masikVallNevTextBox.Text;
            jogviszony.MasikVallAdoszam = masikVallAdoTextBox.Text;
            jogviszony.MinJarAlapTagSzocho = minJarAlapTagSzochoLista.KivalasztottAzon;
            jogviszony.EgyeniSZJA = egyeniSZJAListaControl.KivalasztottAzon;
            jogviszony.EVAEgyeniTBAlap = evaEgyTBAlapTextBox.ValueDecimal;
            jogviszony.KATA = KATAValasztasaChBox.Text;
            jogviszony.KATAMagasabbAdo = KATAMagasabbAdoChBox.Text;
            jogviszony.SzakmTanJarFizMod = szakmTanJarFizModListaControl.KivalasztottAzon;
            jogviszony.SzakmTanKepzesiIdo = szakmTanKepzesiIdoListaControl.KivalasztottAzon;
            jogviszony.FogyatKedv = fogyatKedvTextBox.Text;
            jogviszony.FogyKedvKezdete = Datum(fogyKedvKezdTextBox);
            jogviszony.FogyKedvVege = Datum(fogyKedvVegTextBox);
            jogviszony.HazasKedv = hazasKedvTextBox.Text;
            jogviszony.HazasKedvKezdete = Datum(hazasKedvKezdTextBox);
            jogviszony.HazasKedvVege = Datum(hazasKedvVegTextBox);
            jogviszony.HazasKedvMaxOsszeg = hazasOsszegKedvTextBox.ValueDecimal;
            jogviszony.EKHO = EKHOValasztasaChBox.Text;
            jogviszony.NemEKHOSzerintAdozo = nemEKHOSzerintAdozoCalcBox.ValueDecimal;
            jogviszony.EKHOsKozteherTelj = EKHOsKozteherTeljTextBox.Text;
            jogviszony.EKHOSportolo = EKHOSportoloChBox.Text;
            jogviszony.GYEDMelletiMunkavegzes = GYEDMelletiMunkavegzesTextBox.Text;
            jogviszony.GYEDMelletiMunkavegzesTol = Datum(GYEDMelletiMunkavegzesDatumTolTextBox);
            jogviszony.GYEDMelletiMunkavegzesIg = Datum(GYEDMelletiMunkavegzesDatumIgTextBox);
            jogviszony.GYESMelletiMunkavegzes = GYESMelletiMunkavegzesTextBox.Text;
            jogviszony.GYESMelletiMunkavegzesTol = Datum(GYESMelletiMunkavegzesDatumTolTextBox);
            jogviszony.GYESMelletiMunkavegzesIg = Datum(GYESMelletiMunkavegzesDatumIgTextBox);

            // Queued deletions go to the context before the rows are written back. The queue holds
            // only entities that were loaded from this jogviszony.
            foreach (JOGLEVON levonas in torlendoLevonasok)
            {
                Adatbazis.DB.DbForintBer.DeleteObject(levonas);
            }
            // Sorrend is renumbered from 1 in grid order on every save, and skipped rows take no
            // number. Example: rows A, one with no deduction chosen, and B get 1 and 2.
            int sorrend = 0;
            foreach (DataGridViewRow sor in LevGridView.Rows)
            {
                // The new-row placeholder and rows with no deduction chosen are not saved. A
                // stored entity behind such a row is neither updated nor deleted.
                if (sor.IsNewRow || sor.Cells["NEV"].Value == null)
                    continue;
                // Tag links the row to its stored entity. Rows the user added get a new JOGLEVON,
                // attached to the jogviszony's collection so the save inserts it.
                JOGLEVON levonas = sor.Tag as JOGLEVON;
                if (levonas == null)
                {
                    levonas = new JOGLEVON();
                    jogviszony.JOGLEVON.Add(levonas);
                }
                // The NEV cell value holds the deduction id, converted to int for LEVAZON.
                levonas.LEVAZON = Convert.ToInt32(sor.Cells["NEV"].Value);
                // Each amount goes through Szam, so blank or zero is stored as null, never as 0.
                levonas.LEVFT = Szam(sor.Cells["LEVFT"]);
                levonas.LEVSZAZ = Szam(sor.Cells["LEVSZAZ"]);
                levonas.LEVSZMIN = Szam(sor.Cells["LEVSZMIN"]);
                levonas.SZAZMAX = Szam(sor.Cells["SZAZMAX"]);
                levonas.LEVMAX = Szam(sor.Cells["LEVMAX"]);
                levonas.LEVTILTMER = Szam(sor.Cells["LEVTILTMER"]);
                levonas.Sorrend = ++sorrend;
            }
        }

        /// <summary>
        /// The member's minimum tax base applies when the member has neither another membership nor
        /// another employment of 36 hours.
        /// </summary>
        private void AlapertAlkMinKodokBeallitasa()
        {
            // Example: "N" and "N" gives "I", and an "I" in either switch gives "N". The value is
            // recomputed over any manual choice whenever mashol_36oras_Validating runs.
            minJarAlapTagSzochoLista.KivalasztottAzon = masholTagTextBox.Text != "I" && mas36TextBox.Text != "I" ? "I" : "N";
        }

        /// <summary>A fixed amount locks the row's percent cells; a percent locks its amount.</summary>
        private void SorUjraszamolas(int i)
        {
            // i must be a valid row index; LevGridBetoltese passes the index returned by Rows.Add.
            DataGridViewRow sor = LevGridView.Rows[i];
            // Example: LEVFT "5 000" with LEVSZAZ blank locks the percentage, percent-minimum and
            // percent-maximum cells, and LEVFT stays editable. LEVFT blank with LEVSZAZ "10" locks
            // LEVFT. Stored data with both non-zero locks all four. Zero counts as empty because
            // Szam returns null for it.
            bool osszeges = Szam(sor.Cells["LEVFT"]) != null;
            sor.Cells["LEVSZAZ"].ReadOnly = sor.Cells["LEVSZMIN"].ReadOnly = sor.Cells["SZAZMAX"].ReadOnly = osszeges;
            sor.Cells["LEVFT"].ReadOnly = Szam(sor.Cells["LEVSZAZ"]) != null;
        }

        private void LevonGridComboBetoltese()
        {
            // Clearing first keeps items from doubling on a reload. Filling before rows are added
            // lets the rows' NEV values find matching items.
            NEV.Items.Clear();
            // Every LEVON in the context is offered, sorted by name.
            NEV.Items.AddRange(Adatbazis.DB.DbForintBer.LEVON.OrderBy(l => l.NEV).ToArray());
        }

        /// <summary>The row's deduction is deleted with OK; with sorTorlese the row also leaves the grid.</summary>
        private void LevonasTorlese(DataGridViewRow sor, bool sorTorlese)
        {
            // Only rows carrying a stored JOGLEVON are queued, because a row added in this session
            // has nothing in the database to remove. The queue is applied only in
            // AdatokVisszairasa, so closing without OK drops it.
            if (sor.Tag is JOGLEVON levonas)
            {
                torlendoLevonasok.Add(levonas);
            }
            // false is passed when the grid has already removed the row itself, as in
            // LevGridView_UserDeletedRow.
            if (sorTorlese)
            {
                LevGridView.Rows.Remove(sor);
            }
        }

        #region Kontrollok események

        private void jogcimListaControl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A chosen title shows the date box. Otherwise the date and its error are cleared, so
            // AdatokVisszairasa stores no date and no mark stays on a field the user cannot reach.
            if (jogcimListaControl.KivalasztottAzon != "")
            {
                this.jogcDatumTextBox.Enabled = true;
                this.jogcDatumTextBox.Visible = true;
                this.jogcDatumLabel.Enabled = true;
                this.jogcDatumLabel.Visible = true;
            }
            else
            {
                this.jogcDatumTextBox.Text = "";
                errorProviderAll.SetError(jogcDatumTextBox, "");
                this.jogcDatumTextBox.Enabled = false;
                this.jogcDatumTextBox.Visible = false;
                this.jogcDatumLabel.Enabled = false;
                this.jogcDatumLabel.Visible = false;
            }
        }

        private void jogcDatumTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The KellEMutatni gate used throughout: for a control it rejects, the handler does
            // nothing and leaves any error text as it was.
            if (!KellEMutatni(jogcDatumTextBox))
                return;

            OsForm.DatumValidalas(jogcDatumTextBox, errorProviderAll, true);
        }

        private void GYEDMelletiMunkavegzesTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYEDMelletiMunkavegzesTextBox))
                return;

            // "X" switches on the two date boxes. Any other value hides them and empties their
            // text and error marks, so AdatokVisszairasa stores null for both dates.
            if (GYEDMelletiMunkavegzesTextBox.Text == "X")
            {
                GYEDMelletiMunkavegzesDatumIgLabel.Enabled = true;
                GYEDMelletiMunkavegzesDatumIgTextBox.Enabled = true;
                GYEDMelletiMunkavegzesDatumTolLabel.Enabled = true;
                GYEDMelletiMunkavegzesDatumTolTextBox.Enabled = true;
                GYEDMelletiMunkavegzesDatumIgLabel.Visible = true;
                GYEDMelletiMunkavegzesDatumIgTextBox.Visible = true;
                GYEDMelletiMunkavegzesDatumTolLabel.Visible = true;
                GYEDMelletiMunkavegzesDatumTolTextBox.Visible = true;
            }
            else
            {
                GYEDMelletiMunkavegzesDatumIgLabel.Enabled = false;
                GYEDMelletiMunkavegzesDatumIgTextBox.Enabled = false;
                GYEDMelletiMunkavegzesDatumTolLabel.Enabled = false;
                GYEDMelletiMunkavegzesDatumTolTextBox.Enabled = false;
                GYEDMelletiMunkavegzesDatumIgLabel.Visible = false;
                GYEDMelletiMunkavegzesDatumIgTextBox.Visible = false;
                GYEDMelletiMunkavegzesDatumTolLabel.Visible = false;
                GYEDMelletiMunkavegzesDatumTolTextBox.Visible = false;
                GYEDMelletiMunkavegzesDatumIgTextBox.Text = "";
                GYEDMelletiMunkavegzesDatumTolTextBox.Text = "";
                errorProviderAll.SetError(GYEDMelletiMunkavegzesDatumTolTextBox, "");
                errorProviderAll.SetError(GYEDMelletiMunkavegzesDatumIgTextBox, "");
            }
        }

        private void GYESMelletiMunkavegzesTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYESMelletiMunkavegzesTextBox))
                return;

            // Same rule as the GYED switch above, applied to the GYES date pair.
            if (GYESMelletiMunkavegzesTextBox.Text == "X")
            {
                GYESMelletiMunkavegzesDatumIgLabel.Enabled = true;
                GYESMelletiMunkavegzesDatumIgTextBox.Enabled = true;
                GYESMelletiMunkavegzesDatumTolLabel.Enabled = true;
                GYESMelletiMunkavegzesDatumTolTextBox.Enabled = true;
                GYESMelletiMunkavegzesDatumIgLabel.Visible = true;
                GYESMelletiMunkavegzesDatumIgTextBox.Visible = true;
                GYESMelletiMunkavegzesDatumTolLabel.Visible = true;
                GYESMelletiMunkavegzesDatumTolTextBox.Visible = true;
            }
            else
            {
                GYESMelletiMunkavegzesDatumIgLabel.Enabled = false;
                GYESMelletiMunkavegzesDatumIgTextBox.Enabled = false;
                GYESMelletiMunkavegzesDatumTolLabel.Enabled = false;
                GYESMelletiMunkavegzesDatumTolTextBox.Enabled = false;
                GYESMelletiMunkavegzesDatumIgLabel.Visible = false;
                GYESMelletiMunkavegzesDatumIgTextBox.Visible = false;
                GYESMelletiMunkavegzesDatumTolLabel.Visible = false;
                GYESMelletiMunkavegzesDatumTolTextBox.Visible = false;
                GYESMelletiMunkavegzesDatumIgTextBox.Text = "";
                GYESMelletiMunkavegzesDatumTolTextBox.Text = "";
                errorProviderAll.SetError(GYESMelletiMunkavegzesDatumTolTextBox, "");
                errorProviderAll.SetError(GYESMelletiMunkavegzesDatumIgTextBox, "");
            }
        }

        private void GYEDMelletiMunkavegzesDatumTolTextBox_Validating(object sender,  System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYEDMelletiMunkavegzesDatumTolTextBox))
                return; 
            // Each box of a from/until pair first checks its own format, then the order of the
            // pair. Both call TolIgDatumEllenorzes with the same two boxes; the flag is true from
            // the from-box and false from the until-box.
            OsForm.DatumValidalas(GYEDMelletiMunkavegzesDatumTolTextBox, errorProviderAll, true);
            OsForm.TolIgDatumEllenorzes(GYEDMelletiMunkavegzesDatumTolTextBox, GYEDMelletiMunkavegzesDatumIgTextBox, true, errorProviderAll);
        }

        private void GYEDMelletiMunkavegzesDatumIgTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYEDMelletiMunkavegzesDatumIgTextBox))
                return;

            OsForm.DatumValidalas(GYEDMelletiMunkavegzesDatumIgTextBox, errorProviderAll, true);
            // Until-box of the GYED pair: the same pair is passed with the flag false.
            OsForm.TolIgDatumEllenorzes(GYEDMelletiMunkavegzesDatumTolTextBox, GYEDMelletiMunkavegzesDatumIgTextBox, false, errorProviderAll);
        }

        private void GYESMelletiMunkavegzesDatumTolTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYESMelletiMunkavegzesDatumTolTextBox))
                return;

            OsForm.DatumValidalas(GYESMelletiMunkavegzesDatumTolTextBox, errorProviderAll, true);
            // From-box of the GYES pair, with the flag true.
            OsForm.TolIgDatumEllenorzes(GYESMelletiMunkavegzesDatumTolTextBox, GYESMelletiMunkavegzesDatumIgTextBox, true, errorProviderAll);
        }

        private void GYESMelletiMunkavegzesDatumIgTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(GYESMelletiMunkavegzesDatumIgTextBox))
                return;

            OsForm.DatumValidalas(GYESMelletiMunkavegzesDatumIgTextBox, errorProviderAll, true);
            // Until-box of the GYES pair, with the flag false.
            OsForm.TolIgDatumEllenorzes(GYESMelletiMunkavegzesDatumTolTextBox, GYESMelletiMunkavegzesDatumIgTextBox, false, errorProviderAll);
        }

        private void fEORListaControl_Validated(object sender, System.EventArgs e)
        {
            // This runs on Validated and without the KellEMutatni gate. FEOR may be empty unless
            // the job type is Alkalmazott2; every other case clears the mark.
            if(fEORListaControl.KivalasztottAzon.NullOrEmpty() && foglJellListaControl.KivalasztottAzon == Allando.FoglalkoztatasJellege.Alkalmazott2)
            {
                errorProviderAll.SetError(fEORListaControl, "Nem lehet üres!");
            }
            else {
                errorProviderAll.SetError(fEORListaControl, "");
            }
        }

        private void regiFEORListaControl_Enter(object sender, System.EventArgs e)
        {
             // The tooltip is placed just below the control: x 0, y equal to its height.
             toolTip.Show("2010.12.31-ig hatályos, a T1041-hez kell 2011 elötti jogviszony változásakor.", regiFEORListaControl, 0, regiFEORListaControl.Height);
        }

        private void fEORListaControl_Enter(object sender, System.EventArgs e)
        {
            // This tooltip is placed to the right of the control: x equal to its width, y 0.
            toolTip.Show("2011.01.01-től hatályos.", fEORListaControl, fEORListaControl.Width, 0);
        }

        private void jogcDatumTextBox_Enter(object sender, System.EventArgs e)
        {
            // Shown at the tooltip's default position for the date box.
            toolTip.Show("Csak akkor kell kitölteni, ha nem egyezik meg a belépés dátumával.", jogcDatumTextBox);
        }

        private void onTevKltsgTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(onTevKltsgTextBox))
                return;
            // The text is parsed as an integer before comparing. Example: 50 passes and 51 is
            // rejected.
            if (int.Parse(onTevKltsgTextBox.Value) > 50)
            {
                errorProviderAll.SetError(onTevKltsgTextBox, "Az SZJA-tv. 47 (2) szerint a maximális költséghányad nem lehet több 50%-nál!");
            }
            else
            {
                errorProviderAll.SetError(onTevKltsgTextBox, "");
            }

        }
        private void mashol_36oras_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Handler shared by both switches. A null sender skips the gate, and the error mark
            // then goes to masholTagTextBox.
            if (sender != null && !KellEMutatni(sender as Control))
                return;

            // Hiding the other-company name and tax number leaves their text in place, and
            // AdatokVisszairasa writes it back either way.
            if (masholTagTextBox.Text == "I")
            {
                masikVallAdoLabel.Enabled = true;
                masikVallAdoLabel.Visible = true;
                masikVallNevTextBox.Enabled = true;
                masikVallNevTextBox.Visible = true;
                masikVallNevLabel.Enabled = true;
                masikVallNevLabel.Visible = true;
                masikVallAdoTextBox.Enabled = true;
                masikVallAdoTextBox.Visible = true;
            }
            else
            {
                masikVallAdoLabel.Enabled = false;
                masikVallAdoLabel.Visible = false;
                masikVallNevTextBox.Enabled = false;
                masikVallNevTextBox.Visible = false;
                masikVallNevLabel.Enabled = false;
                masikVallNevLabel.Visible = false;
                masikVallAdoTextBox.Enabled = false;
                masikVallAdoTextBox.Visible = false;
            }

            // For MellekFoglalkozas2 exactly one switch must be "I": both "N" and both "I" get an
            // error, and any other case clears it. The mark goes on the sender when it is a
            // TextBox, otherwise on masholTagTextBox.
            if (masholTagTextBox.Text == "N" && mas36TextBox.Text == "N"
                && foglModListaControl.KivalasztottAzon == Allando.FoglalkoztatasModja.MellekFoglalkozas2)
            {
                errorProviderAll.SetError(sender as TextBox ?? masholTagTextBox, "Mellékfoglalkozású társas vállalkozó vagy tag másik vállakozásban, " +
                    "vagy van 36 órát elérő más jogviszonya!");
            }
            else if (masholTagTextBox.Text == "I" && mas36TextBox.Text == "I"
                    && foglModListaControl.KivalasztottAzon == Allando.FoglalkoztatasModja.MellekFoglalkozas2)
            {
                errorProviderAll.SetError(sender as TextBox ?? masholTagTextBox, "A tag másik vállakozásban és a van 36 órát elérő "+
                    "más jogviszonya lehetőségek közül csak az egyiket lehet jelölni!");
            }
            else
            {
                errorProviderAll.SetError(sender as TextBox ?? masholTagTextBox, "");
            }

            // Recomputed after the check so the minimum-base code follows the switches' current
            // values.
            AlapertAlkMinKodokBeallitasa();
        }

        private void masikVallAdoTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(masikVallAdoTextBox))
                return;

            // AdatoszamEllenorzes is called with true; a false result marks the box.
            if (!Segedeszkoz.AdoszamEllenorzes(masikVallAdoTextBox.Text, true))
            {
                errorProviderAll.SetError(masikVallAdoTextBox, "Hibás adószám!");
            }
            else 
            {
                errorProviderAll.SetError(masikVallAdoTextBox, "");
            }
        }

        private void egyeniSZJAListaControl_Validated(object sender, System.EventArgs e)
        {
            if (!KellEMutatni(egyeniSZJAListaControl))
                return;

            // The EVA base is shown only for EVA3. Hiding it keeps its value, which is still
            // written back.
            if (egyeniSZJAListaControl.KivalasztottAzon == Allando.EgyeniSZJAFizetesModja.EVA3)
            {
                evaEgyTBAlapLabel.Enabled = true;
                evaEgyTBAlapLabel.Visible = true;
                evaEgyTBAlapTextBox.Enabled = true;
                evaEgyTBAlapTextBox.Visible = true;
            }
            else
            {
                evaEgyTBAlapLabel.Enabled = false;
                evaEgyTBAlapLabel.Visible = false;
                evaEgyTBAlapTextBox.Enabled = false;
                evaEgyTBAlapTextBox.Visible = false;
            }

            // KATA4 together with FoFoglalkozas1 shows the higher-tax switch; otherwise it is
            // hidden and reset to "N". KATAValasztasaChBox_Validated sets the same fields, so
            // whichever handler runs later decides.
            if (egyeniSZJAListaControl.KivalasztottAzon == Allando.EgyeniSZJAFizetesModja.KATA4
                && foglModListaControl.KivalasztottAzon == Allando.FoglalkoztatasModja.FoFoglalkozas1)
            {
                KATAMagasabbAdoLabel.Enabled = true;
                KATAMagasabbAdoLabel.Visible = true;
                KATAMagasabbAdoChBox.Enabled = true;
                KATAMagasabbAdoChBox.Visible = true;
            }
            else
            {
                KATAMagasabbAdoLabel.Enabled = false;
                KATAMagasabbAdoLabel.Visible = false;
                KATAMagasabbAdoChBox.Enabled = false;
                KATAMagasabbAdoChBox.Visible = false;
                KATAMagasabbAdoChBox.Text = "N";
            }

            // The emptiness test uses KivalasztottElem, not KivalasztottAzon. The field is
            // mandatory only for company type Egyeni2 or Ostermelo3 combined with job type
            // Ostermelo_Vallakozo1.
            if (egyeniSZJAListaControl.KivalasztottElem == "")
            {
                if (Adatbazis.DB.vallalat.VTIPUS == Allando.VallalkozasTipusa.Egyeni2
                    || Adatbazis.DB.vallalat.VTIPUS == Allando.VallalkozasTipusa.Ostermelo3)
                {
                    if (foglJellListaControl.KivalasztottAzon == Allando.FoglalkoztatasJellege.Ostermelo_Vallakozo1)
                    {
                        errorProviderAll.SetError(egyeniSZJAListaControl, "Egyéni vállalkozó esetén a mező kötelező!");
                        // Returning keeps the final line from clearing the error just set.
                        return;
                    }
                }
            }
            errorProviderAll.SetError(egyeniSZJAListaControl, "");
        }

        private void KATAValasztasaChBox_Validated(object sender, System.EventArgs e)
        {
            // This runs on Validated without the gate. It shows the higher-tax switch for KATA "I"
            // with FoFoglalkozas1, otherwise hides it and forces "N".
            if (KATAValasztasaChBox.Text == "I" && foglModListaControl.KivalasztottAzon == Allando.FoglalkoztatasModja.FoFoglalkozas1)
            {
                KATAMagasabbAdoLabel.Enabled = true;
                KATAMagasabbAdoLabel.Visible = true;
                KATAMagasabbAdoChBox.Enabled = true;
                KATAMagasabbAdoChBox.Visible = true;
            }
            else
            {
                KATAMagasabbAdoLabel.Enabled = false;
                KATAMagasabbAdoLabel.Visible = false;
                KATAMagasabbAdoChBox.Enabled = false;
                KATAMagasabbAdoChBox.Visible = false;
                KATAMagasabbAdoChBox.Text = "N";
            }
        }

        private void fogyatKedvTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(fogyatKedvTextBox))
                return;

            // "I" shows both dates. Any other value hides them and empties their text and error
            // marks.
            if (fogyatKedvTextBox.Text == "I")
            {
                fogyKedvKezdTextBox.Enabled = fogyKedvKezdTextBox.Visible = true;
                fogyKedvKezdLabel.Enabled = fogyKedvKezdLabel.Visible = true;
                fogyKedvVegTextBox.Enabled = fogyKedvVegTextBox.Visible = true;
                fogyKedvVegLabel.Enabled = fogyKedvVegLabel.Visible = true;
            }
            else
            {
                fogyKedvKezdTextBox.Enabled = fogyKedvKezdTextBox.Visible = false;
                fogyKedvKezdLabel.Enabled = fogyKedvKezdLabel.Visible = false;
                fogyKedvVegTextBox.Enabled = fogyKedvVegTextBox.Visible = false;
                fogyKedvVegLabel.Enabled = fogyKedvVegLabel.Visible = false;
                fogyKedvKezdTextBox.Text = "";
                errorProviderAll.SetError(fogyKedvKezdTextBox, "");
                fogyKedvVegTextBox.Text = "";
                errorProviderAll.SetError(fogyKedvVegTextBox, "");
            }
        }

        private void fogyKedvKezdTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(fogyKedvKezdTextBox))
                return;

            // This checks only the date's format; the start-before-end rule is enforced from the
            // end box.
            OsForm.DatumValidalas(fogyKedvKezdTextBox, errorProviderAll, true);
        }

        private void fogyKedvVegTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(fogyKedvVegTextBox))
                return;
            // The end date is checked and marked first. DateTime.MinValue here skips the order
            // check and leaves that mark in place.
            DateTime dtVeg = OsForm.DatumValidalas(fogyKedvVegTextBox, errorProviderAll, true);
            if (dtVeg == DateTime.MinValue) //ha errorral tért vissza
                return;

            // The start date is read without a provider so its own mark is not touched. An empty
            // or invalid start also fails the end date. Example: start and end on the same day
            // give an error; an end one day later clears it.
            DateTime dtKezd = OsForm.DatumValidalas(fogyKedvKezdTextBox, null, true);
            if (dtKezd >= dtVeg || dtKezd == DateTime.MinValue)
            {
                errorProviderAll.SetError(fogyKedvVegTextBox, "A vége dátum az érvényes kezdődatumnál későbbinek kell lennie!");
            }
            else
            {
                errorProviderAll.SetError(fogyKedvVegTextBox, "");
            }
        }

        private void hazasKedvTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(hazasKedvTextBox))
                return;

            if (hazasKedvTextBox.Text == "I")
            {
                hazasKedvKezdTextBox.Enabled = hazasKedvKezdTextBox.Visible = true;
                hazasKedvKezdLabel.Enabled = hazasKedvKezdLabel.Visible = true;
                hazasKedvVegTextBox.Enabled = hazasKedvVegTextBox.Visible = true;
                hazasKedvVegLabel.Enabled = hazasKedvVegLabel.Visible = true;
                hazasOsszegKedvTextBox.Enabled = hazasOsszegKedvTextBox.Visible = true;
                // The default is applied only to a zero amount, so a stored non-zero maximum
                // survives reloading. The constant goes through Kerekit before it is used.
                if (hazasOsszegKedvTextBox.ValueDecimal == decimal.Zero)
                {
                    hazasOsszegKedvTextBox.ValueDecimal = (16667.5M).Kerekit();
                }
            }
            else
            {
                hazasKedvKezdTextBox.Enabled = hazasKedvKezdTextBox.Visible = false;
                hazasKedvKezdLabel.Enabled = hazasKedvKezdLabel.Visible = false;
                hazasKedvVegTextBox.Enabled = hazasKedvVegTextBox.Visible = false;
                hazasKedvVegLabel.Enabled = hazasKedvVegLabel.Visible = false;
                hazasKedvKezdTextBox.Text = "";
                errorProviderAll.SetError(hazasKedvKezdTextBox, "");
                hazasKedvVegTextBox.Text = "";
                errorProviderAll.SetError(hazasKedvVegTextBox, "");
                hazasOsszegKedvTextBox.Enabled = hazasOsszegKedvTextBox.Visible = false;
                // Zeroing the hidden amount stores 0 and keeps the limit check in
                // hazasOsszegKedvTextBox_Validating quiet.
                hazasOsszegKedvTextBox.ValueDecimal = decimal.Zero;
                errorProviderAll.SetError(hazasOsszegKedvTextBox, "");


            }
        }

        private void hazasKedvKezdTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(hazasKedvKezdTextBox))
                return;

            // Unlike fogyKedvKezdTextBox, this passes false as the third argument.
            OsForm.DatumValidalas(hazasKedvKezdTextBox, errorProviderAll, false);
        }

        private void hazasKedvVegTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(hazasKedvVegTextBox))
                return;
            // Same flow as fogyKedvVegTextBox_Validating: the end is checked with the provider,
            // and the start is read silently before the order test.
            DateTime dtVeg = OsForm.DatumValidalas(hazasKedvVegTextBox, errorProviderAll, false);
            if (dtVeg == DateTime.MinValue) //ha errorral tért vissza
                return;
            DateTime dtKezd = OsForm.DatumValidalas(hazasKedvKezdTextBox, null, true);
            if (dtKezd >= dtVeg || dtKezd == DateTime.MinValue)
            {
                errorProviderAll.SetError(hazasKedvVegTextBox, "A vége dátum az érvényes kezdődátumnál későbbinek kell lennie!");
            }
            else
            {
                errorProviderAll.SetError(hazasKedvVegTextBox, "");
            }
        }

        private void hazasOsszegKedvTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This check has no gate. Example: 33335 passes and 33336 is rejected. The limit in
            // the message is formatted with toStringHu.
            if (hazasOsszegKedvTextBox.ValueDecimal > 33335M)
            {
                errorProviderAll.SetError(hazasOsszegKedvTextBox, "A kedvezmény maximum értéke " + 33335M.toStringHu(0, 0) + "!");
            }
            else 
            {
                errorProviderAll.SetError(hazasOsszegKedvTextBox, "");
            }
        }



        private void EKHOValasztasaChBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(EKHOValasztasaChBox))
                return;

            // "I" shows three dependent fields with their labels. Hiding leaves their values,
            // which AdatokVisszairasa still writes back.
            if (EKHOValasztasaChBox.Text == "I")
            {
                nemEKHOSzerintAdozoCalcBox.Visible = true;
                nemEKHOSzerintAdozoCalcBox.Enabled = true;
                nemEKHOSzerintAdozoLabel.Visible = true;
                nemEKHOSzerintAdozoLabel.Enabled = true;
                EKHOsKozteherTeljTextBox.Visible = true;
                EKHOsKozteherTeljTextBox.Enabled = true;
                EKHOsKozteherTeljTextBoxLabel.Visible = true;
                EKHOsKozteherTeljTextBoxLabel.Enabled = true;
                EKHOSportoloLabel.Visible = EKHOSportoloChBox.Visible = true;
                EKHOSportoloLabel.Enabled = EKHOSportoloChBox.Enabled = true;
            }
            else
            {
                nemEKHOSzerintAdozoCalcBox.Visible = false;
                nemEKHOSzerintAdozoCalcBox.Enabled = false;
                nemEKHOSzerintAdozoLabel.Visible = false;
                nemEKHOSzerintAdozoLabel.Enabled = false;
                EKHOsKozteherTeljTextBox.Visible = false;
                EKHOsKozteherTeljTextBox.Enabled = false;
                EKHOsKozteherTeljTextBoxLabel.Visible = false;
                EKHOsKozteherTeljTextBoxLabel.Enabled = false;
                EKHOSportoloLabel.Visible = EKHOSportoloChBox.Visible = false;
                EKHOSportoloLabel.Enabled = EKHOSportoloChBox.Enabled = false;
            }
        }

        private void nemEKHOSzerintAdozoCalcBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(nemEKHOSzerintAdozoCalcBox))
                return;

            // Example: a wage of 300000 with a non-EKHO part of 300001 is rejected; equal values
            // pass.
            if (haviberTextBox.ValueDecimal < nemEKHOSzerintAdozoCalcBox.ValueDecimal)
            {
                errorProviderAll.SetError(nemEKHOSzerintAdozoCalcBox, "Nem lehet több a havibérnél!");
            }
            else
            {
                errorProviderAll.SetError(nemEKHOSzerintAdozoCalcBox, "");
            }
        }

        //#Feleves
        private void szakmTanJarFizModListaControl_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!KellEMutatni(szakmTanJarFizModListaControl))
                return;

            // ElsoFelevtol1 shows the training-period list. Every other choice hides it and forces
            // Mentes_13_1, so a fixed code is saved.
            if (szakmTanJarFizModListaControl.KivalasztottAzon == Allando.SzakmunkasTanJarulekFiz.ElsoFelevtol1)
            {
                szakmTanKepzesiIdoListaControl.Enabled = true;
                szakmTanKepzesiIdoListaControl.Visible = true;
                szakmTanKepzesiIdoLabel.Enabled = true;
                szakmTanKepzesiIdoLabel.Visible = true;
            }
            else
            {
                szakmTanKepzesiIdoListaControl.Enabled = false;
                szakmTanKepzesiIdoListaControl.Visible = false;
                szakmTanKepzesiIdoLabel.Enabled = false;
                szakmTanKepzesiIdoLabel.Visible = false;
                szakmTanKepzesiIdoListaControl.KivalasztottAzon = Allando.SzakmunkasTanKikepIdeje.Mentes_13_1;
            }
        }

        private void onTevKltsgTextBox_Enter(object sender, System.EventArgs e)
        {
            // Placed below the control, as with the old FEOR tooltip.
            toolTip.Show("Nyilatkozat szükséges!", onTevKltsgTextBox, 0, onTevKltsgTextBox.Height);
        }


        private void minJarAlapTagSzochoLista_Enter(object sender, System.EventArgs e)
        {
            // The long statutory text is placed under the list at a fixed vertical offset of 90,
            // not at the control's height.
            toolTip.Show("2011. évi CLVI. törvény" + 
                         "\n457. § (1) A közkereseti társaságot, a betéti társaságot, a korlátolt felelősségű társaságot, a közös vállalatot, az egyesülést, " +
                         "\naz európai gazdasági egyesülést, a szabadalmi ügyvivői irodát, a szabadalmi ügyvivői társaságot, az ügyvédi irodát, " +
                         "\na közjegyzői irodát, a végrehajtói irodát, az egyéni céget a TAGJÁVAL FENNÁLLÓ ADÓFIZETÉSI KÖTELEZETTSÉGET " +
                         "\nEREDMÉNYEZŐ JOGVISZONYÁRA tekintettel havonta terhelő adó alapja legalább a minimálbér 112,5 százaléka. " +
                         "\nAz adó alapja legalább az adófizetési kötelezettséget eredményező jogviszony fennállása minden napjára számítva a"+
                         "\n minimálbér 112,5 százalékának harmincad része, ha a jogviszony nem áll fenn a hónap minden napján.", minJarAlapTagSzochoLista, 0, 90);
        }

        private void belepKilepTextBox_Enter(object sender, System.EventArgs e)
        {
            // The boxes are read-only when the record already has payroll (see the constructor).
            // The hint appears only when the stored job type, not the list's current choice, is
            // EgyszerusitettFoglalkoztatas6. The handler expects a MaskedTextBox sender.
            if ((sender as MaskedTextBox).ReadOnly && jogviszony.FoglalkozasJellege == Allando.FoglalkoztatasJellege.EgyszerusitettFoglalkoztatas6)
            {
                toolTip.Show("A be és kilépés nem változtatható meg ha már van számfejtés a jogviszonyhoz!", (sender as MaskedTextBox));
            }
        }
        #endregion

        #region GridTáblázat betöltése/mentése

        private void LevGridBetoltese()
        {
            // A failure is logged and reported, but the form still opens, and rows added before
            // the failure stay in the grid.
            try
            {
                // Clearing the rows first keeps a reload from duplicating them.
                LevGridView.Rows.Clear();
                LevonGridComboBetoltese();
                // Ordering by Sorrend reproduces the saved order, which AdatokVisszairasa
                // renumbers on the next save.
                foreach (var b in jogviszony.JOGLEVON.OrderBy(l => l.Sorrend))
                {
                    string ford = b.LEVAZON.ToString();
                    // The amounts are formatted with the Hungarian helpers. Szam later strips
                    // spaces and turns commas into dots, so this text has to stay readable that
                    // way when saved unchanged.
                    string ft = b.LEVFT.toStringOsszegUres(0, true);
                    string sz = b.LEVSZAZ.toStringHu(0, 2);
                    string szmin = b.LEVSZMIN.toStringOsszegUres(0, true);
                    string szazmax = b.SZAZMAX.toStringHu(0, 0);
                    string max = b.LEVMAX.toStringHu(0, 0);
                    string hmertek = b.LEVTILTMER.toStringHu(0, 0);

                    // The row values are the deduction id as text and as a number, then the six
                    // amounts, in the grid's column order.
                    int i = LevGridView.Rows.Add(new object[] { ford, b.LEVAZON, ft, sz, szmin, szazmax, max, hmertek });
                    // The Tag ties the row to its stored entity for updating on save or queuing on
                    // deletion.
                    LevGridView.Rows[i].Tag = b;

                    // The lock state is set for each row from its loaded amounts.
                    SorUjraszamolas(i);
                }
            }
            catch(Exception ex)
            {
                log.Error(ex);
                MsgBox.Show("Hiba a levonások táblázat feltöltése közben!", "Hiba!", MsgButtons.OK, MsgBoxIcon.Information, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
            }
        }

        private void LevGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The grid has already removed the row, so only the stored entity is queued.
            LevonasTorlese(e.Row, false);
        }

        private void LevGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // This runs for every cell, but only the NEV column triggers any action.
            string oszlopNev = LevGridView.Columns[e.ColumnIndex].Name;

            DataGridViewCell cell = LevGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // regi is the cell's formatted value before the edit is committed, compared with the
            // proposed e.FormattedValue.
            string regi = cell.FormattedValue != null ? cell.FormattedValue.ToString() : "";

            if (oszlopNev == "NEV")
            {
                // Only a change away from a non-empty choice clears the row. Picking the first
                // deduction on a new row keeps the typed amounts; switching from one deduction to
                // another wipes them. The row's Tag is kept, so OK updates the same JOGLEVON with
                // the new LEVAZON.
                if (regi != "" && regi != Convert.ToString(e.FormattedValue))
                {
                    foreach (DataGridViewCell c in LevGridView.Rows[e.RowIndex].Cells)
                    {
                        if (c.OwningColumn.Name != "NEV")
                        {
                            // Cleared cells are read back as null through Szam, and their error
                            // texts are reset along with them.
                            c.Value = null;
                            c.ErrorText = "";
                        }
                    }
                }
            }
        }

        #endregion
    }
}
