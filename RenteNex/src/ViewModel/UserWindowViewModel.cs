/*
 * Edit dialog model for a program user. It replaces the base Save command with one that reads the
 * password from the PasswordBox given as command parameter and stores its hash only when something
 * was typed. It then runs the base pre-save and saved steps. Saving is enabled only when first
 * name, last name and login are all non-blank.
 */
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;
using System.Windows;
using System.Windows.Controls;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    /// <summary>
    /// View model okna szczegółów użytkownika programu
    /// </summary>
    public class UserWindowViewModel : EntityDialogViewModel<User>
    {

        #region Constructors

        public UserWindowViewModel(DataEntities context) : this(context, null){}

        public UserWindowViewModel(DataEntities context, int? key) : base(context, key)
        {
            Save = new RelayCommand(o => IsValid, o => SaveDialogWithPassword(o));
        }


        #endregion

        protected override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(Entity.FirstName) && !string.IsNullOrWhiteSpace(Entity.LastName) 
                && !string.IsNullOrWhiteSpace(Entity.Login); }
        }

        /// <summary>
        /// Obsługa zmiany hasła PassWordBox nie jest bindowalny (używane specjalne polecenie do zmiany hasła)
        /// </summary>
        /// <param name="parameter">Parametr polecenia</param>
        private void SaveDialogWithPassword(object parameter)
        {
            // Precondition: the parameter must be the dialog's PasswordBox, otherwise pb is null
            // and reading Password throws.
            PasswordBox pb = parameter as PasswordBox;

            string password = pb.Password;

            // A blank box keeps the existing hash, so an edit without retyping the password leaves
            // the password unchanged.
            if (!string.IsNullOrWhiteSpace(password))
                Entity.Password = User.HashPassword(password);

            // The pre-save hook runs before the saved hook, once the hash is already on the
            // entity.
            OnPreSaveDialog();
            OnSavedDialog();
        }
    }
}
