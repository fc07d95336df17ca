using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using EFLib.MVVM.Model;
using System.Data.Entity;
using WPFLib.Utils;
using WPFLib.MVVM;
using System.Collections;
using EFLib.Utils;

namespace EFLib.MVVM.ViewModel
{
    /// <summary>
    /// Holds a list of entities of type T loaded from a context and the currently selected one,
    /// with change notifications for both. The base constructor creates Repository on the given
    /// context before FetchItems runs. Each fetch replaces Items with a new collection tied to
    /// Context, so later list edits reach that context.
    /// </summary>
    public class EntityMasterViewModel<T> : EntityViewModelBase, IEntityContainer<T> where T : class
    {
        protected IList<T> items;
        public IList<T> Items 
        {
            get { return items; }
            set { OnPropertyChanging(() => Items);
                  items = value;
                  OnPropertyChanged(() => Items);
                } 
        }

        protected T selected;
        public T Selected 
        {
            get { return selected; }
            set 
            { 
                // IsSelected is derived from Selected, so its notifications are raised alongside;
                // OnSelectedChanged runs last, after the new value is stored.
                OnPropertyChanging(() => Selected); 
                OnPropertyChanging(() => IsSelected);
                selected = value;
                OnPropertyChanged(() => Selected); 
                OnPropertyChanged(() => IsSelected);
                OnSelectedChanged();
            }
        }

        public EntityRepository<T> Repository { get; set; }

        public bool IsSelected
        {
            get { return Selected != null; }
        } 

        protected virtual void OnSelectedChanged()
        {
            if (SelectedChanged != null) SelectedChanged(this, EventArgs.Empty);
        }

        public EntityMasterViewModel(DbContext context, bool fetch = true) : base(context) 
        {
            if(fetch) FetchItems();
        }

        protected override void InitRepositories()
        {
            Repository = new EntityRepository<T>(Context);
        }

        public event EventHandler SelectedChanged;

        protected virtual void FetchItems()
        {
            // Enumerating GetAll copies the current rows into the list. Call it again after
            // ReloadContext, since the old list is tied to the disposed context.
            Items = new EntityObservableCollection<T>(Repository.GetAll(), Context);
        } 
    }
}
