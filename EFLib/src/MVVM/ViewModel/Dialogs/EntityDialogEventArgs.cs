using System;

namespace EFLib.MVVM.ViewModel.Dialogs
{
    /// <summary>
    /// Carries the saved entity and the operation, as set by the dialog view model, to SavedDialog
    /// handlers.
    /// </summary>
    public class EntityDialogEventArgs<T> : EventArgs
    {
        public T Entity { get; set; }
        public CRUD Action { get; set; }

        public EntityDialogEventArgs(T entity, CRUD action)
        {
            Entity = entity;
            Action = action;
        }
    }
}
