/*
 * Lists services for the master-detail view, with ServiceWindowViewModel and ServiceWindow used to
 * edit one entry. FetchItems reloads every service, sorted by Name, into a collection tied to the
 * shared context.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using RenteNex.View;
using System.Linq;
using System.Windows;

namespace RenteNex.ViewModel
{
    public class ServiceMasterViewModel : EntityMasterDetailViewModel<Service, ServiceWindowViewModel, ServiceWindow>
    {
        public ServiceMasterViewModel(DataEntities context) : base(context, true) { }

        protected override void FetchItems()
        {
            Items = new EntityObservableCollection<Service>(Repository.GetAll().OrderBy(x => x.Name), Context);
        }


    }
}
