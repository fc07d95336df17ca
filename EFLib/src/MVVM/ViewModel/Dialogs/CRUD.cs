namespace EFLib.MVVM.ViewModel.Dialogs
{
    /// <summary>
    /// Which operation an entity dialog performs; it is handed to listeners together with the saved
    /// entity.
    /// </summary>
    public enum CRUD { Create, Update, Delete };
}
