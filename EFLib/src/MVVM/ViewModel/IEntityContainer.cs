using System.Collections.Generic;
namespace EFLib.MVVM.ViewModel
{
    /// <summary>
    /// Exposes the item list and the selected item of a master view model.
    /// </summary>
    public interface IEntityContainer<T>
    {
        IList<T> Items { get; set; }
        T Selected { get; set; }
    }
}
