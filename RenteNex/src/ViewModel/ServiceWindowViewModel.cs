/*
 * Edit dialog model for a service that keeps net and gross prices in step. Setting either one
 * stores it on the entity and recomputes the other through Accounting with a fixed rate of 23.
 * Change notifications are raised for both, so the form updates the pair together. Saving is
 * allowed only when Name is non-blank.
 */
using AccountingLib.Base;
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;
using System.Windows;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    public class ServiceWindowViewModel : EntityDialogViewModel<Service>
    {

        public ServiceWindowViewModel(DataEntities context) : this(context, null){}

        public ServiceWindowViewModel(DataEntities context, int? key) : base(context, key) 
        {
            
        }

        protected override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(Entity.Name); }
        }

        public decimal Net
        {
            get { return Entity.Net; }

            set
            {
                Entity.Net = value;
                OnPropertyChanged(() => Net);
                // The setters write Entity.Gross and Entity.Net directly rather than through each
                // other's property, so setting one never triggers the other's setter in a loop.
                Entity.Gross = Accounting.GrossFromNet(Entity.Net, 23);
                OnPropertyChanged(() => Gross);
            }
        }

        public decimal Gross
        {
            get { return Entity.Gross; }
            set
            {
                Entity.Gross = value;
                OnPropertyChanged(() => Gross);
                Entity.Net = Accounting.NetFromGross(Entity.Gross, 23);
                OnPropertyChanged(() => Net);
            }
        }
    }
}
