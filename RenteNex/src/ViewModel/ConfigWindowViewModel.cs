/*
 * Edit dialog model for a Config record, opened either with its key or without one.
 */
using System;
using RenteNex.Model;
using System.Data.Entity;
using WPFLib.MVVM;
using EFLib.MVVM.ViewModel.Dialogs;

namespace RenteNex.ViewModel {
    public class ConfigWindowViewModel : EntityDialogViewModel<Config> {
        public ConfigWindowViewModel(DataEntities context) : this(context, null) { }
        public ConfigWindowViewModel(DataEntities context, int? key)
            : base(context, key) {
           
        }

        protected override bool IsValid {
            get {
                // The entity is valid only when Workshop, City, Postal and Street are all
                // non-blank and the NIP passes Client.ValidNIP. Any one failing makes the whole
                // check false.
                return !String.IsNullOrWhiteSpace(this.Entity.Workshop) &&
                    Client.ValidNIP(this.Entity.NIP) &&
                    !String.IsNullOrWhiteSpace(this.Entity.City) &&
                    !String.IsNullOrWhiteSpace(this.Entity.Postal) &&
                    !String.IsNullOrWhiteSpace(this.Entity.Street);
            }
        }
    }
}
