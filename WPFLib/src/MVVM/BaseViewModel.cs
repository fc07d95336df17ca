using System.Windows;

namespace WPFLib.MVVM
{
    /// <summary>
    /// View model base that can tell the user something or ask a yes/no question in a message box.
    /// </summary>
    public class BaseViewModel : BaseNotify
    {
        public void Popup(string message, string title)
        {
            MessageBox.Show(message, title, MessageBoxButton.OK);
        }

        public bool? Confirm(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
    }
}
