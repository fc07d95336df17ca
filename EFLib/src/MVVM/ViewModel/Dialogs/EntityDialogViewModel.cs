/*
 * Backs a dialog that creates or edits one entity of type T in its own context. A null key builds
 * a new entity, lets it initialise itself and stages it as added; a key loads the existing entity.
 * The Save command runs the pre-save steps, then saves the context, raises SavedDialog and closes
 * the dialog through DialogResult, which the caller must set first.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using System.Windows.Input;
using EFLib.MVVM.Model;
using WPFLib.MVVM;
namespace EFLib.MVVM.ViewModel.Dialogs
{
    public class EntityDialogViewModel<T> : EntityViewModelBase, IDialogable where T : class
    {
        public EntityRepository<T> Repository { get; set; }
        public CRUD CRUD { get; set; }
        public Action<bool?> DialogResult { get; set; }

        public event EventHandler PreSaveDialog;
        public event EventHandler<EntityDialogEventArgs<T>> SavedDialog;

        public virtual ICommand Save { get; protected set; }
        public T Entity { get; set; }

        protected virtual bool IsValid
        {
            get { return true; }
        }

        public EntityDialogViewModel(DbContext context) : this(context, null) { }

        public EntityDialogViewModel(DbContext context, int? key) : base(context)
        {
            // Repository is already set here, because the base constructor calls InitRepositories
            // before this body runs.
            if (key != null)
            {
                CRUD = CRUD.Update;
                Entity = Repository.GetById(key);
            }
            else
            {
                CRUD = CRUD.Create;
                // T needs a public parameterless constructor for this call.
                Entity = (T)Activator.CreateInstance(typeof(T));
                InitEntity();
                Repository.Add(Entity);
            }
            init();
        }

        protected override void InitRepositories()
        {
            Repository = new EntityRepository<T>(Context);
        }

        protected virtual bool OnExtValid()
        {
            return true;
        }

        protected virtual void InitEntity()
        {
            if (Entity is IInitable) ((IInitable)Entity).Init();
        }

        protected virtual void FinishEntity()
        {
            if (Entity is IFinishable) ((IFinishable)Entity).Finish();
        }

        protected virtual void OnSavedDialog()
        {
            // When the extra check fails, nothing is saved and the dialog stays open, although
            // FinishEntity has already run.
            if (OnExtValid())
            {
                Context.SaveChanges();
                if (SavedDialog != null) SavedDialog(this, new EntityDialogEventArgs<T>(Entity, CRUD));
                DialogResult(true);
            }
        }

        protected virtual void OnPreSaveDialog()
        {
            FinishEntity();
            if (PreSaveDialog != null) PreSaveDialog(this, EventArgs.Empty);
        }

        private void init()
        {
            // The command is enabled only while IsValid is true, and the pre-save steps always run
            // before the save.
            Save = new RelayCommand(o => IsValid, o => { OnPreSaveDialog(); OnSavedDialog(); });
        }
    }
}
