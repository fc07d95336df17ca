using System;
using System.Data.Entity;
using WPFLib.MVVM;
namespace EFLib.MVVM.ViewModel
{
    /// <summary>
    /// Base for view models that own a DbContext. The constructor stores it and calls the
    /// InitRepositories hook, and ReloadContext replaces it with a new context of the same type and
    /// runs the hook again so repositories point at the new one.
    /// </summary>
    public abstract class EntityViewModelBase : BaseViewModel, IDisposable
    {
        public DbContext Context { get; set; }
        public string ConnectionString { get; set; }

        public EntityViewModelBase(DbContext context)
        {
            Context = context;
            InitRepositories();
        }

        public void Dispose()
        {
            clean();
        }

        public void ReloadContext()
        {
            // The type is read before clean disposes the context and sets Context to null.
            Type ctx = Context.GetType();
            clean();
            // With no ConnectionString, the context type must have a parameterless constructor.
            if (!string.IsNullOrEmpty(ConnectionString))
                Context = (DbContext)Activator.CreateInstance(ctx, ConnectionString);
            else
                Context = (DbContext)Activator.CreateInstance(ctx);
            InitRepositories();
        }

        protected virtual void InitRepositories() {}

        private void clean()
        {
            if (Context != null)
            {
                Context.Dispose();
                Context = null;
            }
        }
    }
}
