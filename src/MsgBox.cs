/*
 * Builds and shows a modal message box with an icon, a text and one or two buttons, and returns
 * which button closed it. Show creates the window and adds the buttons for the chosen layout
 * through Gomb. It then presets the result returned when the window is closed without a button,
 * picks the default button and can fade the window in. The wrapper methods call Show with fixed
 * settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ber
{
    public enum MsgButtons { OK, YesNo, Custom2Buttons }

    public enum MsgBoxIcon { Error, Warning, Information, Question, Shield }

    public enum MsgBoxAnimateStyle { FadeIn }

    public enum MsgBoxDialogResult { OK, Yes, No, CustomButton1, CustomButton2 }

    /// <summary>The program's own message box.</summary>
    public class MsgBox : Form
    {
        private MsgBoxDialogResult eredmeny;

        private MsgBox(string szoveg, string cim, MsgBoxIcon ikon)
        {
            Text = cim;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(420, 150);
            // Any value other than Error, Warning, Question or Shield falls back to the
            // information icon.
            Icon kep = ikon == MsgBoxIcon.Error ? SystemIcons.Error : ikon == MsgBoxIcon.Warning ? SystemIcons.Warning
                : ikon == MsgBoxIcon.Question ? SystemIcons.Question : ikon == MsgBoxIcon.Shield ? SystemIcons.Shield : SystemIcons.Information;
            Controls.Add(new PictureBox { Image = kep.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) });
            Controls.Add(new Label { Text = szoveg, Location = new Point(56, 12), Size = new Size(352, 90) });
        }

        private Button Gomb(string szoveg, MsgBoxDialogResult gombEredmeny, int sorszam, int darab)
        {
            // Buttons are right-aligned, 96 pixels apart. With two buttons in the 420-wide window
            // the first sits at 420 - 2*96 - 6 = 222 and the second at 318, whose right edge at
            // 408 leaves a 12-pixel margin. A single button also lands at 318.
            Button gomb = new Button { Text = szoveg, Size = new Size(90, 26), Location = new Point(ClientSize.Width - (darab - sorszam) * 96 - 6, 112) };
            // The click stores this button's result before closing, so Show reads it after
            // ShowDialog returns.
            gomb.Click += (s, e) => { eredmeny = gombEredmeny; Close(); };
            Controls.Add(gomb);
            return gomb;
        }

        public static MsgBoxDialogResult Show(string text, string caption, MsgButtons buttons, MsgBoxIcon icon, MessageBoxDefaultButton defaultButton,
            MsgBoxAnimateStyle animateStyle, string button1, string button2, string button3)
        {
            using (MsgBox ablak = new MsgBox(text, caption, icon))
            {
                Button[] gombok;
                if (buttons == MsgButtons.YesNo)
                {
                    gombok = new[] { ablak.Gomb("Igen", MsgBoxDialogResult.Yes, 0, 2), ablak.Gomb("Nem", MsgBoxDialogResult.No, 1, 2) };
                    // Result if the window is closed without a button, for example from the title
                    // bar.
                    ablak.eredmeny = MsgBoxDialogResult.No;
                }
                else if (buttons == MsgButtons.Custom2Buttons)
                {
                    gombok = new[] { ablak.Gomb(button1, MsgBoxDialogResult.CustomButton1, 0, 2), ablak.Gomb(button2, MsgBoxDialogResult.CustomButton2, 1, 2) };
                    ablak.eredmeny = MsgBoxDialogResult.CustomButton2;
                }
                else
                {
                    gombok = new[] { ablak.Gomb("OK", MsgBoxDialogResult.OK, 0, 1) };
                    ablak.eredmeny = MsgBoxDialogResult.OK;
                }
                // Button2 picks index 1 and anything else picks index 0, clamped to the last
                // button: with only OK, Button2 still selects OK.
                Button alapGomb = gombok[Math.Min(defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0, gombok.Length - 1)];
                ablak.AcceptButton = alapGomb;
                ablak.Shown += (s, e) => alapGomb.Focus();
                if (animateStyle == MsgBoxAnimateStyle.FadeIn)
                {
                    ablak.Opacity = 0;
                    Timer idozito = new Timer { Interval = 20 };
                    // Opacity rises by 0.1 every 20 ms, so the window is fully shown after about
                    // ten ticks (some 200 ms). The timer is disposed then or when the window
                    // closes, whichever comes first.
                    idozito.Tick += (s, e) => { ablak.Opacity = Math.Min(1, ablak.Opacity + 0.1); if (ablak.Opacity >= 1) idozito.Dispose(); };
                    ablak.Shown += (s, e) => idozito.Start();
                    ablak.FormClosed += (s, e) => idozito.Dispose();
                }
                ablak.ShowDialog();
                return ablak.eredmeny;
            }
        }

        public static void Hiba(string text, string caption)
        {
            Show(text, caption, MsgButtons.OK, MsgBoxIcon.Error, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
        }

        public static void Figyelmeztetes(string text, string caption)
        {
            Show(text, caption, MsgButtons.OK, MsgBoxIcon.Warning, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
        }

        public static void Informacio(string text, string caption)
        {
            Show(text, caption, MsgButtons.OK, MsgBoxIcon.Information, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
        }

        public static MsgBoxDialogResult Kerdes(string text, string caption, MessageBoxDefaultButton defaultButton)
        {
            return Show(text, caption, MsgButtons.YesNo, MsgBoxIcon.Question, defaultButton, MsgBoxAnimateStyle.FadeIn, "", "", "");
        }
    }
}
