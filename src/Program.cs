/*
 * Starts the Windows Forms application and prepares its shared state before the main window opens.
 * It reads one command-line switch into static flags, installs a message filter and UI exception
 * handling, and migrates user settings. It then picks a license, loads or creates the shared
 * application data in Globalis, builds FoForm and runs the message loop. Static fields here are
 * read by other code, so each must be set before the form that reads it is built. UI-thread
 * exceptions go to UIThreadException, which logs them and shows them to the user, or exits the
 * process.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows.Forms;
using Ber.Properties;
using log4net;

namespace Ber
{
    static class Program
    {
        /// <summary>
        /// The logger is named after the Program type, obtained through reflection on the running
        /// method.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static bool TestMod = false;
        public static bool NOUAC = false;
        /// <summary>
        /// Stays 0 unless the FRISSIT switch is given; a non-numeric value also leaves it 0,
        /// because TryParse writes 0 on failure.
        /// </summary>
        public static int FrissitTestModVerzio = 0;
        public static int ElfelejtettJelszoSzam = -1;

        public static FoForm foForm;

        /// <summary>A program belépési pontja. Inicializálásra szolgáló kód</summary>
        [STAThread][SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        private static void Main(string[] args)
        {
            // Each switch is compared only against args[0], so one run honours one switch; TEST
            // and NOUAC accept any further arguments.
            if ((args.GetLength(0) != 0) && (String.Compare(args[0], "TEST", StringComparison.OrdinalIgnoreCase) == 0))
            {
                TestMod = true;
            }

            // FRISSIT needs exactly two arguments, e.g. "FRISSIT 5" sets FrissitTestModVerzio to
            // 5; with three arguments it is ignored.
            if ((args.GetLength(0) == 2) && (String.Compare(args[0], "FRISSIT", StringComparison.OrdinalIgnoreCase) == 0))
            {
                int.TryParse(args[1], out FrissitTestModVerzio);
            }

            if ((args.GetLength(0) != 0) && (String.Compare(args[0], "NOUAC", StringComparison.OrdinalIgnoreCase) == 0))
            {
                NOUAC = true;
            }


            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The filter and handler are installed before any window exists, so exceptions raised
            // while FoForm is built also reach UIThreadException.
            Application.AddMessageFilter(new MessageFilter());
            Application.ThreadException += UIThreadException;
            // CatchException sends exceptions from the UI thread to the ThreadException event
            // instead of terminating the application.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            try
            {
                // Upgrade copies user settings from the previous application version; clearing the
                // flag and saving keeps this from running on later starts.
                if (Settings.Default.UpgradeRequired)
                {
                    Settings.Default.Upgrade();
                    Settings.Default.UpgradeRequired = false;
                    Settings.Default.Save();
                }
            }
            catch (ConfigurationErrorsException ex)
            {
                MessageBox.Show("A program nem találja a konfigurációs állományt vagy a konfigurációs állomány sérült! Indítsa újra a programot, az újraindítás során a program megpróbálja kijavítani a hibát.");
                log.Error(ex);
                // The config error caught here wraps the one that names the broken file (under Mono
                // it names the file itself); deleting that file lets the next start rebuild it from
                // defaults, which is why the user is told to restart.
                string configFile = ((ex.InnerException as ConfigurationErrorsException) ?? ex).Filename;
                try
                {
                    File.Delete(configFile);
                }
                catch (Exception deleteEx)
                {
                    log.Error(deleteEx);
                }
                // The process ends here with -2, so nothing below runs with a broken
                // configuration.
                Environment.Exit(-2);
            }

            Globalis.Tulajdonos = new Tulajdonos();

            // With zero or one license no choice is shown; with none, LicenszSorszam keeps its
            // current value.
            if (Globalis.Tulajdonos.LicenszekSzama() <= 1)
            {
                // The false argument is passed as is; the first returned license supplies the
                // number used.
                var lics = Globalis.Tulajdonos.Licenszek(false);
                if (lics.Count > 0)
                {
                    Globalis.LicenszSorszam = lics[0].Sorszam;
                }
            }
            else
            {
                var lvf = new LicenszValasztoForm();
                lvf.TopMost = true;
                if (lvf.ShowDialog() == DialogResult.Cancel)
                {
                    // Cancelling the license choice returns from Main, so the application ends
                    // without opening the main window.
                    return;
                }
               
                
                // The form's Index is taken as the license number, not looked up in a list here.
                Globalis.LicenszSorszam = lvf.Index;
            }

            Globalis.kozosApplikaciosAdatok = new KozosApplikaciosAdatok();
            // The check of the shared data area runs before Letezik, so the existence test sees
            // its result.
            Globalis.kozosApplikaciosAdatok.KozosAdatTeruletFileokEllenorzese();
            if (Globalis.kozosApplikaciosAdatok.Letezik())
            {
                // On a load failure the program continues with defaults, using a local database at
                // the default path, as the message tells the user.
                if (!Globalis.kozosApplikaciosAdatok.AdatokBetoltese())
                {
                    MsgBox.Show("A program nem tudja olvasni a közös applikációs adatokat, az alapértelmezett értéket használja: lokális adatbázis az alapértelmezett elérési úton!", "Hiba", MsgButtons.OK, MsgBoxIcon.Error, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
                }
            }
            else
            {
                if (!Globalis.kozosApplikaciosAdatok.FileesMappaLetrehozas())
                {
                    MsgBox.Show("A program nem tudja létrehozni a közös applikációs adatokat, az alapértelmezett értéket használja: lokális adatbázis az alapértelmezett elérési úton!", "Hiba", MsgButtons.OK, MsgBoxIcon.Error, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
                }
                else
                {
                    // Saving right after creating the folder and file writes the current values,
                    // so the next start takes the load branch.
                    Globalis.kozosApplikaciosAdatok.AdatokMentese();
                }
            }

            // This must run after the shared data is loaded and before the main window is built,
            // so the window can read ElfelejtettJelszoSzam; it stays -1 when the switch is absent.
            if ((args.GetLength(0) != 0) && (String.Compare(args[0], "JELSZO", StringComparison.OrdinalIgnoreCase) == 0))
            {
                // Next excludes its upper bound, so the number shown is between 100 and 118.
                ElfelejtettJelszoSzam = new Random().Next(100, 119);
                MsgBox.Show(String.Format("A {0} számú jelszót írja be!", ElfelejtettJelszoSzam), "Elfelejtett jelszó", MsgButtons.OK, MsgBoxIcon.Shield, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "", "", "");
            }

            foForm = new FoForm();

            try
            {
                // Application.Run blocks until the main form closes.
                Application.Run(foForm);
            }
            catch (Exception ex)
            {
                log.Error("Nem kezelt kivétel.", ex);
                // The message depends on the mode: in local use a generic error, otherwise a
                // warning that another running instance may have deleted or changed the object.
                if (Globalis.kozosApplikaciosAdatok.LokalisHasznalat)
                {
                    MsgBox.Hiba("Hiba !", "Hiba!");
                }
                else
                {
                    MsgBox.Figyelmeztetes("Lehetséges hogy a kezelt objektumot a program egy párhuzamosan futó példányából törölték vagy megváltoztatták!", "Figyelem");
                }
            }
            // Clearing the reference makes UIThreadException skip re-enabling a control on a form
            // that has closed.
            foForm = null;
        }

                
        private static bool Ell()//Digitális aláírás ellenőrzése
        {
            X509Certificate2 certificate;
            try
            {
                certificate = new X509Certificate2(X509Certificate.CreateFromSignedFile(Assembly.GetExecutingAssembly().Location));
            }
            catch 
            {
                MsgBox.Hiba("A program állomány digitális aláírása hiányzik, így nem használható", "Hiba!");            
                return false;
            }
          
            X509Chain chain = new X509Chain();

            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

            if ((!chain.Build(certificate)) || (certificate.SubjectName.Name.IndexOf("CN=Sample Vendor Ltd.") == -1))
            {
                MsgBox.Hiba("A program állomány digitális aláírása nem hiteles, így nem használható", "Hiba!");            
                return false;
            }
            return true;
        }

        private static void UIThreadException(object sender, System.Threading.ThreadExceptionEventArgs t)
        {
            log.Error("Nem kezelt UI kivétel.", t.Exception);
            // The flag is set before any dialog so that other code reading it sees it while the
            // error is being handled.
            Globalis.HibaMiattKozvetlenulKiLehetLepni = true;

            // A message containing "txkernel" is taken as a missing C++ runtime needed for
            // reports.
            if (t.Exception.Message.Contains("txkernel"))// C++ Redist hiány
            {
                if (MsgBox.Show("Az ön gépén nincs telepítve egy olyan Windows komponens, ami szükséges a riportok elkészítéséhez! Ha a letölt gombra kattint, a program a Microsoft honlapjára irányítja, ahonnan le tudja tölteni és telepíteni a 'Microsoft Visual C++ 2008 Redistributable Package' komponenst.", "Hiba!", MsgButtons.Custom2Buttons, MsgBoxIcon.Error, MessageBoxDefaultButton.Button1, MsgBoxAnimateStyle.FadeIn, "Letölt", "Kilép", "") == MsgBoxDialogResult.CustomButton1)
                {
                    System.Diagnostics.Process.Start("http://www.microsoft.com/en-us/download/details.aspx?id=29");
                }
                // The process exits with -1 whichever button is chosen; only the download button
                // opens the download page first.
                Environment.Exit(-1);                
            }
            // The cursor is shown again in case it was hidden when the exception was raised.
            Cursor.Show();
            MsgBox.Hiba("Hiba: " + t.Exception.Message, "Hiba!");
            // The failed control is enabled again so the user can retry; before the main form
            // exists there is none.
            if (foForm?.ActiveControl != null)
            {
                foForm.ActiveControl.Enabled = true;
            }
        }
    }
}
