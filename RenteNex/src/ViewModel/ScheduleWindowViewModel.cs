/*
 * Edit dialog model for an Appointment built on EntityDialogViewModel. The one-argument
 * constructor forwards a null key, and IsValid accepts the entry only when Subject and Client are
 * both non-blank.
 */
using EFLib.MVVM.ViewModel;
using EFLib.MVVM.ViewModel.Dialogs;
using RenteNex.Model;
using RenteNex.View;

namespace RenteNex.ViewModel
{
    public class ScheduleWindowViewModel : EntityDialogViewModel<Appointment>
    {
        public ScheduleWindowViewModel(DataEntities context) : this(context, null)
        { }

        public ScheduleWindowViewModel(DataEntities context, int? key) : base(context,key) { }

        protected override bool IsValid
        {
            get { return !string.IsNullOrWhiteSpace(Entity.Subject) &&  !string.IsNullOrWhiteSpace(Entity.Client); }
        }
    }
}
