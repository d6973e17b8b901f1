using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Ber
{
    /// <summary>Base of the program's forms: shared error provider, tooltip and date checks.</summary>
    public class OsForm : Form
    {
        protected ErrorProvider errorProviderAll;
        protected ToolTip toolTip;

        public OsForm()
        {
            errorProviderAll = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
            toolTip = new ToolTip();
        }

        /// <summary>The control is shown and enabled, so it is checked.</summary>
        protected bool KellEMutatni(Control control)
        {
            return control.Visible && control.Enabled;
        }

        /// <summary>
        /// The date (yyyy.MM.dd), or DateTime.MinValue when empty or invalid. Empty is no error only
        /// when uresLehet; a null provider sets no error.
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
        /// When both dates are valid and the start is later than the end, the error goes on the start
        /// (tolraHiba) or the end box; dates in order clear it.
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

    /// <summary>Code list: a drop-down of "code - name" items, the first one empty.</summary>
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

    /// <summary>Number box: a number in Hungarian format with the given decimals.</summary>
    public class CalcBox : TextBox
    {
        public int TizedesJegyek { get; set; }

        public CalcBox()
        {
            TextAlign = HorizontalAlignment.Right;
        }

        /// <summary>The value as text with its decimals, "0" when empty.</summary>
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

    /// <summary>One-letter choice box: takes only the letters in Betuk ("IN", or "X" and empty).</summary>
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
    /// Deduction choice cell: shows the deduction's name for the stored LEVAZON code and takes the
    /// code back from the chosen name (Mono's cell shows neither DisplayMember nor ValueMember).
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
