/*
 * Dialog view model for one client, built from a context and an optional key. It switches its
 * identifier and name labels between firm and person wording when IsFirm changes, and reports
 * valid only with a non-empty name, a valid identifier and a valid email.
 */
using RenteNex.Model;
using System.Data.Entity;
using System.Windows;
using EFLib.MVVM.ViewModel.Dialogs;

namespace RenteNex.ViewModel {
    public class ClientWindowViewModel : EntityDialogViewModel<Client> {
        public ClientWindowViewModel(DataEntities context)
            : this(context,null) {

        }
        public ClientWindowViewModel(DataEntities context, int? key)
            : base(context, key) {
        }

        public bool IsFirm {
            get { return Entity.IsFirm; }
            // Both labels depend on IsFirm, so their change notifications are raised alongside the
            // flag's own.
            set { 
                Entity.IsFirm = value; 
                OnPropertyChanged(() => IsFirm);
                OnPropertyChanged(() => IdentifierLabel);
                OnPropertyChanged(() => ClientLabel);
            }
        }

        public string IdentifierLabel {
            get {
                return IsFirm ? "NIP (*)" : "PESEL";
            }
        }

        public string ClientLabel {
            get {
                return IsFirm ? "Nazwa firmy (*)" : "Imię i nazwisko (*)";
            }
        }

        protected override bool IsValid {
            get {
                return !string.IsNullOrEmpty(Entity.Name) && 
                    Entity.IsValidIdentifier() && 
                    Entity.CheckValidEmail();
            }
        }        
    }
}
