using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace WPFLib.Utils
{
    public class Utility
    {
        /// <summary>
        /// The application's window that has the focus, or null when none has.
        /// </summary>
        public static Window GetActiveWindow()
        {
            return Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);
        }

        /// <summary>
        /// The bytes of a resource embedded in the assembly under its full name.
        /// </summary>
        public static byte[] GetStreamResource(string name, Assembly assembly)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
