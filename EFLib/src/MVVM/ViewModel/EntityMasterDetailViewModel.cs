/*
 * Adds create, edit and delete commands to a master list. Create and edit open a window of type W
 * whose data context is a view model of type VM built on a fresh context, so the dialog's edits
 * stay apart from the list's context. When the dialog saves, the list's context is reloaded and
 * the items are fetched again. Deleting removes the selection from Items and saves at once.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using EFLib.MVVM.Model;
using EFLib.MVVM.ViewModel.Dialogs;
using EFLib.Utils;
using WPFLib.MVVM;
using WPFLib.Utils;

namespace EFLib.MVVM.ViewModel
{
    public class EntityMasterDetailViewModel<T, VM, W> : EntityMasterViewModel<T>
        where T : class
        where VM : EntityDialogViewModel<T>
        where W : Window
    {
        public ICommand Create { get; protected set; }
        public ICommand Update { get; protected set; }
        public ICommand Delete { get; protected set; }
        public EntityDialogViewModel<T> EntityDialogVM { get; private set; }
        /// <summary>
        /// Context of the open or last dialog; it is disposed and replaced each time a dialog is
        /// shown.
        /// </summary>
        private DbContext dialogContext = null;

        protected virtual bool CanRemove
        {
            get { return IsSelected; }
        }

        protected virtual bool CanEdit
        {
            get { return IsSelected; }
        }

        public EntityMasterDetailViewModel(DbContext context, bool fetch = true) : base(context, fetch)
        {
            initCommands();
        }

        /// <summary>
        /// Raises change notifications for CanRemove and CanEdit so bound controls check them again
        /// after the selection moves.
        /// </summary>
        protected override void OnSelectedChanged()
        {
            base.OnSelectedChanged();
            OnPropertyChanged(() => CanRemove);
            OnPropertyChanged(() => CanEdit);
        }

        protected virtual void OnCreatedDialog(CRUD crud) { }

        protected virtual void ShowDialog(CRUD crud)
        {
            if (dialogContext != null)
            {
                dialogContext.Dispose();
                dialogContext = null;
            }
            Type ctx = Context.GetType();
            // The dialog context has the same runtime type as Context and is built through its
            // constructor that takes ConnectionString.
            dialogContext = (DbContext)Activator.CreateInstance(ctx, ConnectionString);
            int? id = null;
            // For edits, the key is read from Context's tracking of Selected. Its first key value
            // must be an int, as with a single integer primary key.
            if (crud != CRUD.Create) id = (int)EFLib.Utils.Utility.GetEntityKey(Context, Selected).EntityKeyValues.First().Value;
            // VM must have a constructor taking a DbContext and a nullable int; a null id makes it
            // create a new entity.
            EntityDialogVM = (EntityDialogViewModel<T>)Activator.CreateInstance(typeof(VM),
                                                                                dialogContext,
                                                                                id);

            OnCreatedDialog(crud);
            var dialog = (Window)Activator.CreateInstance(typeof(W));
            dialog.Owner = WPFLib.Utils.Utility.GetActiveWindow();
            // Must be set before the window opens, because the dialog's Save calls DialogResult to
            // close it.
            EntityDialogVM.DialogResult = dialog.DialogResultDelegate();
            dialog.DataContext = EntityDialogVM;
            EntityDialogVM.SavedDialog += dialogSaved;
            // Blocks until the window closes; if the user saves, dialogSaved runs during this
            // call.
            dialog.ShowDialog();
        }

        protected virtual void OnSavedEntity(CRUD crud, T entity)
        {
            ReloadContext();
            FetchItems();
        }

        protected virtual void DeleteSelected(bool save = true)
        {
            if (Confirm("Czy na pewno usunąć?", "Usuwanie danych") == true)
            {
                T item = Selected;
                // After FetchItems, Items is an EntityObservableCollection, so removing the item
                // also marks it as deleted in Context; with save set to false, the deletion stays
                // pending.
                Items.Remove(Selected);
                if (save)
                {
                    try
                    {
                        Context.SaveChanges();
                        Selected = null;
                        OnEntityDeleted(item);
                    }
                    catch (Exception ex)
                    {
                        // On failure the error is shown and Selected is kept.
                        Popup(ex.Message, "Błąd");
                    }
                }
            }
        }

        protected virtual void OnEntityDeleted(T entity)
        {
            ReloadContext();
            FetchItems();
        }



        private void dialogSaved(object sender, EntityDialogEventArgs<T> e)
        {
            OnSavedEntity(e.Action, e.Entity);
        }

        private void initCommands()
        {
            Create = new RelayCommand(o => ShowDialog(CRUD.Create));
            Update = new RelayCommand(o => CanEdit, o => ShowDialog(CRUD.Update));
            Delete = new RelayCommand(o => CanRemove, o => DeleteSelected());
        }
    }
}
