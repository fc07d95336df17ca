/*
 * Lists program users with non-admins first, since false sorts before true, then by last name and
 * first name. CanRemove extends the base rule: the selected user must have no RepairUsers entries
 * and must not be an admin whose login is "admin" in any letter case.
 */
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel;
using RenteNex.Model;
using RenteNex.View;
using System;
using System.Linq;
using System.Windows;
using WPFLib.MVVM;

namespace RenteNex.ViewModel
{
    public class UserMasterViewModel : EntityMasterDetailViewModel<User, UserWindowViewModel, UserWindow>
    {
        public UserMasterViewModel(DataEntities context) : base(context, true) { }

        protected override void FetchItems()
        {
            Items = new EntityObservableCollection<User>(Repository.GetAll().OrderBy(x => x.IsAdmin)
                .ThenBy(x=>x.LastName).ThenBy(x=> x.FirstName), Context);
        }

        protected override bool CanRemove
        {
            get
            {
                // Example: an admin with login "Admin" cannot be removed, while an admin "boss"
                // with no repairs can.
                return base.CanRemove && Selected.RepairUsers.Count == 0 && 
                    (!Selected.IsAdmin || (Selected.IsAdmin && Selected.Login.ToLower() != "admin"));
            }
        }
    }
}
