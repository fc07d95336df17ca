using System;
using System.Windows;

namespace WPFLib.Utils
{
    public static class Ext
    {
        /// <summary>
        /// A delegate that closes the dialog window with the given result.
        /// </summary>
        public static Action<bool?> DialogResultDelegate(this Window window)
        {
            return result => window.DialogResult = result;
        }
    }
}
