using System.Text.RegularExpressions;

namespace NETLib
{
    public class Utility
    {
        /// <summary>
        /// True for an address of the form name@domain.tld with no spaces.
        /// </summary>
        public static bool ValidEmail(string email)
        {
            return Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
