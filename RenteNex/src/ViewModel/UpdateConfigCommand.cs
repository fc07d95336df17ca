/*
 * Opens the company settings dialog for admin users. It edits the first Config record found, or
 * opens the dialog without a key when no record exists.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EFLib.MVVM.Model;
using RenteNex.Model;
using RenteNex.View.Config;
using WPFLib.Utils;

namespace RenteNex.ViewModel {
    /// <summary>
    /// Komenda otwierajaca ustawienia firmy
    /// </summary>
    public class UpdateConfigCommand : ICommand {

        public bool CanExecute(object parameter) {
            return Configuration.Instance.CurrentUser != null && Configuration.Instance.CurrentUser.IsAdmin;
        }

        public event EventHandler CanExecuteChanged {
            // Hooked to RequerySuggested so that WPF re-checks the admin condition whenever it
            // requeries commands.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter) {
            var context = new DataEntities(Configuration.Instance.ConnString);

            var config = EntityRepository<Config>.GetAll(context).FirstOrDefault();

            int? configKey = null;
            if (config != null) {
                configKey = config.ConfigurationId;
            }

            var view = new ConfigWindow();
            var model = new ConfigWindowViewModel(context, configKey);
            view.DataContext = model;
            // The view model closes the window through this delegate.
            model.DialogResult = view.DialogResultDelegate();

            view.Owner = Utility.GetActiveWindow();
            view.ShowDialog();
            // The context is disposed only after the modal dialog returns, because the view model
            // works with it while the dialog is open.
            context.Dispose();
        }
    }
}
