/*
 * Runs application startup: registers a handler that logs unhandled UI-thread exceptions, switches
 * the thread and WPF element culture to pl-PL, stores the SQLite connection string in the shared
 * Configuration instance, runs the database updater, then shows the login dialog modally.
 * ResolveAssembly can load an assembly from a DLL embedded as a manifest resource.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Threading;
using RenteNex.View;
using RenteNex.ViewModel;

namespace RenteNex {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
        private void Application_Startup(object sender, StartupEventArgs e) {
            this.Dispatcher.UnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(OnDispatcherUnhandledException);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("pl-PL");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("pl-PL"); 
            // WPF elements default their Language to en-US whatever the thread culture is, so
            // overriding the metadata makes bound numbers and dates format with pl-PL instead.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
                            new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

            // The SQLite file data.db is resolved against the DataDirectory path.
            // Every view model builds its own DataEntities from this string.
            Configuration.Instance.ConnString = @"data source=|DataDirectory|\data.db;foreign keys=True";

            // Close sits in finally so it runs even when DoUpdate throws, and the update completes
            // before the login view model's context is created.
            DbUpdater dbUpdater = new DbUpdater();
            dbUpdater.Open();
            try {
                dbUpdater.DoUpdate();
            } finally {
                dbUpdater.Close();
            }

            LoginWindow loginWindow = new LoginWindow();
            LoginWindowViewModel loginVM = new LoginWindowViewModel(new Model.DataEntities(Configuration.Instance.ConnString));
            loginVM.DialogResult = WPFLib.Utils.Ext.DialogResultDelegate(loginWindow);
            loginWindow.DataContext = loginVM;
            loginWindow.ShowDialog();
        }

         /// <summary>
         /// Writes only the prefixed message to log.txt in the current working directory, replacing
         /// any earlier content; setting Handled keeps the application running instead of ending
         /// it.
         /// </summary>
         void OnDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            string strErrorMsg = string.Format("Błąd: {0}", e.Exception.Message);
            string logPath = Path.Combine(Directory.GetCurrentDirectory(), "log.txt");
            File.WriteAllText(logPath, strErrorMsg);
            e.Handled = true;
        }

        static Assembly ResolveAssembly(object sender, ResolveEventArgs args) {
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            string assemblyName = args.Name.Substring(0,
            args.Name.IndexOf(',')) + ".dll";
            string resourceName = currentAssembly.GetManifestResourceNames()
            .First(s => s.EndsWith(assemblyName));
            var stream = currentAssembly.GetManifestResourceStream(resourceName);
            try {
                var block = new byte[stream.Length];
                stream.Read(block, 0, block.Length);
                return Assembly.Load(block);
            } finally {
                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
