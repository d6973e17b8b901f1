using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Ber
{
    /// <summary>A program űrlapjainak őse: közös hibajelző, súgó és dátum ellenőrzések.</summary>
    public class OsForm : Form
    {
        protected ErrorProvider errorProviderAll;
        protected ToolTip toolTip;

        public OsForm()
        {
            errorProviderAll = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
            toolTip = new ToolTip();
        }

        /// <summary>A mező látszik és használható, tehát ellenőrizni kell.</summary>
        protected bool KellEMutatni(Control control)
        {
            return control.Visible && control.Enabled;
        }

        /// <summary>
        /// A dátum (éééé.hh.nn), vagy DateTime.MinValue, ha üres vagy hibás. Üres mezőre csak akkor
        /// nincs hiba, ha uresLehet; null hibajelzőnél hibát sem jelez.
        /// </summary>
        public static DateTime DatumValidalas(MaskedTextBox textBox, ErrorProvider errorProvider, bool uresLehet)
        {
            DateTime datum;
            string hiba = "";
            if (textBox.Text.Trim() == "")
            {
                datum = DateTime.MinValue;
                if (!uresLehet) hiba = "A dátum nem lehet üres!";
            }
            else if (!DateTime.TryParseExact(textBox.Text.Trim(), "yyyy.MM.dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out datum))
            {
                datum = DateTime.MinValue;
                hiba = "Hibás dátum! (éééé.hh.nn)";
            }
            errorProvider?.SetError(textBox, hiba);
            return datum;
        }

        /// <summary>
        /// Ha mindkét dátum érvényes és a tól későbbi az ignál, a hiba a tól (tolraHiba) vagy az ig
        /// mezőre kerül; sorrendben levő dátumoknál a sorrend hiba törlődik.
        /// </summary>
        public static void TolIgDatumEllenorzes(MaskedTextBox tolTextBox, MaskedTextBox igTextBox, bool tolraHiba, ErrorProvider errorProvider)
        {
            DateTime tol = DatumValidalas(tolTextBox, null, true);
            DateTime ig = DatumValidalas(igTextBox, null, true);
            if (tol == DateTime.MinValue || ig == DateTime.MinValue)
                return;
            if (tol > ig)
            {
                errorProvider.SetError(tolraHiba ? tolTextBox : igTextBox, "A kezdő dátum nem lehet későbbi a záró dátumnál!");
            }
            else
            {
                errorProvider.SetError(tolTextBox, "");
                errorProvider.SetError(igTextBox, "");
            }
        }
    }

    /// <summary>Kódlista: legördülő "kód - megnevezés" elemekkel, az első elem üres.</summary>
    public class ListaUserControl : ComboBox
    {
        public ListaUserControl()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Items.Add("");
        }

        public string KivalasztottAzon
        {
            get { return KivalasztottElem.Split(new[] { " - " }, StringSplitOptions.None)[0]; }
            set
            {
                SelectedIndex = -1;
                foreach (string elem in Items)
                {
                    if (elem != "" && elem.Split(new[] { " - " }, StringSplitOptions.None)[0] == value) SelectedItem = elem;
                }
            }
        }

        public string KivalasztottElem
        {
            get { return SelectedItem as string ?? ""; }
        }
    }

    /// <summary>Számmező: magyar formátumú szám a megadott tizedesjegyekkel.</summary>
    public class CalcBox : TextBox
    {
        public int TizedesJegyek { get; set; }

        public CalcBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>Az érték szövegként a tizedesjegyeivel, üres mezőnél "0".</summary>
        public string Value
        {
            get { return ValueDecimal.ToString("F" + TizedesJegyek, CultureInfo.InvariantCulture); }
        }

        public decimal ValueDecimal
        {
            get
            {
                decimal ertek;
                decimal.TryParse(Text.Replace(" ", "").Replace("\u00a0", "").Replace(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture, out ertek);
                return ertek;
            }
            set { Text = value.toStringHu(TizedesJegyek, TizedesJegyek); }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || e.KeyChar == ',' || e.KeyChar == '-' || e.KeyChar == ' ');
            base.OnKeyPress(e);
        }
    }

    /// <summary>Egybetűs választó mező: csak a Betuk közül fogad el (pl. "IN", vagy "X" és üres).</summary>
    public class ChooseBox : TextBox
    {
        public string Betuk { get; set; } = "IN";

        public ChooseBox()
        {
            MaxLength = 1;
            CharacterCasing = CharacterCasing.Upper;
            TextAlign = HorizontalAlignment.Center;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = !char.IsControl(e.KeyChar) && Betuk.IndexOf(char.ToUpper(e.KeyChar)) < 0;
            if (!e.Handled && !char.IsControl(e.KeyChar)) SelectAll();
            base.OnKeyPress(e);
        }
    }

    public class GridViewControl : DataGridView
    {
        /// <summary>
        /// The selected rows are removed here, each between UserDeletingRow and UserDeletedRow, as
        /// Windows does: Mono removes them on Delete without raising either event.
        /// </summary>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete || !AllowUserToDeleteRows || IsCurrentCellInEditMode)
                return base.ProcessDataGridViewKey(e);
            foreach (DataGridViewRow sor in SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList())
            {
                DataGridViewRowCancelEventArgs torles = new DataGridViewRowCancelEventArgs(sor);
                OnUserDeletingRow(torles);
                if (torles.Cancel)
                    continue;
                Rows.Remove(sor);
                OnUserDeletedRow(new DataGridViewRowEventArgs(sor));
            }
            return true;
        }
    }

    /// <summary>
    /// Levonás választó cella: a tárolt LEVAZON kódhoz a levonás nevét mutatja, a választott névből
    /// a kódot veszi vissza.
    /// </summary>
    public class LevonComboCell : DataGridViewComboBoxCell
    {
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return Convert.ToString(Items.OfType<LEVON>().FirstOrDefault(l => Equals(l.LEVAZON, value)));
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            return Items.OfType<LEVON>().FirstOrDefault(l => l.NEV == Convert.ToString(formattedValue))?.LEVAZON;
        }
    }
}
