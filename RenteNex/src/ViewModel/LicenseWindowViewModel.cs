/*
 * Edit dialog model for License that checks the entered key through a LicenseManager and shows the
 * result in a popup.
 */
using System;
using RenteNex.Model;
using WPFLib.MVVM;
using EFLib.MVVM.ViewModel.Dialogs;
using System.Data.Entity;

namespace RenteNex.ViewModel {
    public class LicenseWindowViewModel : EntityDialogViewModel<License>{

        private LicenseManager manager;

        public LicenseWindowViewModel(DataEntities context) : this(context, null) { }
        public LicenseWindowViewModel(DataEntities context, int? key) :
            base(context, key) {

                manager = new LicenseManager();
                // A null or empty key reaches the manager as an empty string, and the result of
                // this first check is discarded.
                manager.Key = String.IsNullOrEmpty(this.Entity.Key) ? String.Empty : this.Entity.Key;
                manager.CheckLicense();
        }

        protected override bool OnExtValid() {
            manager.Key = this.Entity.Key;
            var result = manager.CheckLicense();
            this.Popup(LicenseManager.GetStatusDescription(result), "Licencja");

            // Only KeyActivated or KeyOK passes; any other status rejects the entity once the
            // popup has been shown.
            return (result == LicenseStatus.KeyActivated || result == LicenseStatus.KeyOK);

        }
    }

}
