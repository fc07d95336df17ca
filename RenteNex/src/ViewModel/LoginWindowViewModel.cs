/*
 * Backs the login dialog. The Login command is enabled once a user name is entered. On login it
 * reads the stored licence record and finds an active user by case-insensitive login and password
 * check, then validates the stored key with LicenseManager. Only a valid key leads on: a usage
 * record is posted, the user is stored in Configuration, MainWindow opens as the application's
 * main window, and true is reported through DialogResult. The License command opens the activation
 * window on its own DataEntities context.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using RenteNex.View;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// View model ekranu logowania użytkownika. Ekran pozwala na aktywację produktu po uruchomieniu oprogramowania
    /// </summary>
    public class LoginWindowViewModel : EntityViewModelBase, IDialogable
    {
        /// <summary>
        /// Set in InitRepositories; login searches it for the matching active user.
        /// </summary>
        private EntityRepository<User> userRepo; //repozytorium użytkowników

        private string user; //nazwa użytkownika
        private string key; //klucz programu

        #region Properties

        /// <summary>
        /// Delegat do zmiany rezultatu okna aktywacji/logowania
        /// </summary>
        public Action<bool?> DialogResult { get; set; }

        /// <summary>
        /// Flaga informująca czy pokazać przycisk licencji
        /// </summary>
        public bool IsLicenseVisible
        {
            // The getter returns true unconditionally, so the licence button is shown in every
            // case.
            get { return true;}
        }

        /// <summary>
        /// Klucz programu
        /// </summary>
        public string Key
        {
            get { return key; }
            set
            {
                key = value;
                OnPropertyChanged(() => Key);
            }
        }

        /// <summary>
        /// Flaga informująca czy wszystko jest poprawnie
        /// </summary>
        public bool IsValid
        {
            // Only the user name is checked here because the password lives in a PasswordBox that
            // is not bound. This is the Login command's can-execute test.
            get { return !string.IsNullOrWhiteSpace(Username); }
        }

        /// <summary>
        /// Nazwa użytkownika
        /// </summary>
        public string Username
        {
            get { return user; }
            set
            {
                user = value;
                // Raises IsValid rather than Username, so bindings to IsValid refresh as the name
                // is typed.
                OnPropertyChanged(() => IsValid);
            }
        }

        #region Commands

        /// <summary>
        /// Polecenie logowania
        /// </summary>
        public ICommand Login { get; private set; }

        public ICommand License { get; private set; }

        #endregion

        #endregion

        public LoginWindowViewModel(DataEntities context) : base(context)
        {
            // The command parameter must be the PasswordBox; the licence command has no
            // can-execute test and is always available.
            Login = new RelayCommand(o => IsValid, o => login(o));
            License = new RelayCommand(o => showLicenseDialog());
        }

        /// <summary>
        /// Tworzenie repozytoriów
        /// </summary>
        protected override void InitRepositories()
        {
            userRepo = new EntityRepository<User>(Context);
        }

        /// <summary>
        /// Obsługa logowania
        /// </summary>
        /// <param name="parameter">Parametr: obiekt logowania (PasswordBox)</param>
        private void login(object parameter)
        {
            // Read afresh: the licence dialog stores a new key through another context.
            License l = Context.Set<License>().AsNoTracking().FirstOrDefault();

            // A missing licence row or a blank key stops here, before any credentials are checked.
            if (l == null || string.IsNullOrWhiteSpace(l.Key))
            {
                Popup("Proszę najpierw aktywować program", "Licencja");
                return;
            }
                
            // Precondition: the parameter must be a PasswordBox, otherwise passwordBox is null and
            // reading Password throws.
            PasswordBox passwordBox = parameter as PasswordBox;
            string password = passwordBox.Password;

            // The database filter matches active users whose login equals Username ignoring case,
            // so "Admin" finds "admin". ToList loads them so CheckPassword runs in memory, and the
            // first user whose password matches wins.
            User current = userRepo.Query(x => x.IsActive && x.Login.ToLower() == Username.ToLower()).ToList().FirstOrDefault(x => x.CheckPassword(password));

            if (current != null)
            {
                LicenseStatus status = LicenseStatus.KeyOK;
                string mac = string.Empty;

                // The initial KeyOK is overwritten by CheckLicense; MAC is read only after the
                // check has run.
                LicenseManager licenseMgr = new LicenseManager();
                licenseMgr.Key = l.Key;
                status = licenseMgr.CheckLicense();
                mac = licenseMgr.MAC;

                // Any status other than KeyOK shows its description and leaves the user on the
                // login dialog.
                if (status == LicenseStatus.KeyOK)
                {
                    saveLog(mac);

                    Configuration.Instance.CurrentUser = current;

                    MainWindow mw = new MainWindow();
                    MainWindowViewModel mwvm = new MainWindowViewModel();
                    mw.DataContext = mwvm;
                    mw.Show();
                    // From here on the application ends when MainWindow closes, not when the login
                    // dialog closes.
                    Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
                    Application.Current.MainWindow = mw;
                    DialogResult(true);
                }
                else
                {
                    Popup(LicenseManager.GetStatusDescription(status), "Licencja");
                }
            }
            else
            {
                // Both an unknown login and a wrong password give the same message.
                Popup("Nieprawidłowy użytkownik i/lub hasło", "Logowanie");
            }
        }

        /// <summary>
        /// Posts a form body such as "licensed=1&amp;mac=" followed by the MAC. Proxy is set to
        /// null, so the system proxy is not used. Every exception is swallowed, so a network
        /// failure never stops a valid login.
        /// </summary>
        private void saveLog(string mac)
        {
            int licensed = 1;

            string post = string.Format("licensed={0}&mac={1}", licensed, mac);

            try
            {
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    wc.Proxy = null;
                    wc.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    wc.UploadString("http://license-log.example/log.php", post);
                }
            }
            catch { }
        }

        /// <summary>
        /// Wyświetlanie okna aktywacji
        /// </summary>
        private void showLicenseDialog()
        {
            // licId stays null when no licence row exists yet. Otherwise the id of the first row
            // is passed to the activation dialog.
            int? licId = null;
            License lic = Context.Set<License>().FirstOrDefault();

            if (lic != null)
                licId = lic.LicenseId;
            LicenseWindow window = new LicenseWindow();

            // The dialog gets a new DataEntities built from the configured connection string, so
            // its changes are saved apart from this view model's Context.
            LicenseWindowViewModel wvm = new LicenseWindowViewModel(new DataEntities(Configuration.Instance.ConnString), licId);
            window.DataContext = wvm;

            // The delegate lets the view model close its window. Setting Owner keeps the modal
            // window above the active one, and ShowDialog blocks until it closes.
            wvm.DialogResult = Ext.DialogResultDelegate(window);
            window.Owner = Utility.GetActiveWindow();


            window.ShowDialog();
        }
    }
}
