using System;

namespace WPFLib.MVVM
{
    /// <summary>
    /// A view model shown in a dialog window; calling DialogResult closes the window with that result.
    /// </summary>
    public interface IDialogable
    {
        Action<bool?> DialogResult { get; set; }
    }
}
