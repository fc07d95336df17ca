/*
 * Determines the licence status by posting this machine's MAC address and the stored key to a
 * licensing endpoint, then turning the digits of the reply into a LicenseStatus. The constructor
 * captures a MAC from the first interface that is up, and Key must be set before CheckLicense for
 * a key to be sent. A separate local path decrypts Key into a MAC and an expiry date and checks
 * them against every interface and today's date. GetStatusDescription turns a status into a Polish
 * user message.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Text.RegularExpressions;
using NETLib;

namespace RenteNex
{
    public class LicenseManager
    {
        public LicenseManager()
        {
            this.MAC = GetMACAddress();
        }

        public string MAC { get; set; }
        public string Key { get; set; }

        public LicenseStatus CheckLicense()
        {
            try
            {
                return CheckInternetLicense();
            }
            catch
            {
                // Any exception that escapes the check is reported as an invalid key instead of
                // being passed to the caller.
                return LicenseStatus.KeyInvalid;
            }
        }

        private LicenseStatus CheckLocalLicense()
        {
            if (string.IsNullOrEmpty(this.Key))
            {
                // With no key, the server is still contacted with an empty key, but its reply is
                // ignored and RequestPending is returned.
                CheckInternetLicense();

                return LicenseStatus.RequestPending;
            }

            string decrypt = Encryption.Decrypt(Key, LicenseKey);
            // The decrypted text must hold 12 MAC characters followed by a yyyy-MM-dd date, so
            // shorter text makes Substring throw.
            string MAC = decrypt.Substring(0, 12);
            string dateTime = decrypt.Substring(12);
            DateTime expoiration = DateTime.ParseExact(dateTime, "yyyy-MM-dd", null);

            var macA = GetMACAddresses();

            // This matches only if the decrypted MAC is uppercase hex with no separators, as
            // GetMACAddresses produces.
            if (!macA.Contains(MAC))
            {
                return LicenseStatus.KeyInvalid;
            }

            // The comparison is strictly later-than on dates, so the key still counts as valid on
            // its expiry day.
            if (DateTime.Now.Date > expoiration)
            {
                return LicenseStatus.KeyExpired;
            }

            return LicenseStatus.KeyOK;
        }

        private LicenseStatus CheckInternetLicense()
        {
            string request = $"mac={this.MAC}&key={this.Key}";
            string result = string.Empty;

            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Proxy = null;
                    wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    result = wc.UploadString("http://licensing.example/license.php", request);
                }
            }
            catch { }

            int status = 0;

            // Every non-digit is stripped and the rest is parsed, so a reply "status: 3" gives 3.
            // An empty or overflowing digit string leaves status at 0.
            int.TryParse(Regex.Replace(result, "[^0-9]", string.Empty), out status);

            return (LicenseStatus)status;
        }

        public static string GetStatusDescription(LicenseStatus status)
        {
            switch (status)
            {
                case LicenseStatus.KeyExpired:
                    return "Licencja wygasła";

                case LicenseStatus.KeyInvalid:
                    return "Nieprawidłowy klucz licencyjny";

                case LicenseStatus.Error:
                    return "Wystąpił błąd weryfikacji licencji";

                case LicenseStatus.KeyOK:
                    return "Klucz licencyjny aktywny";

                case LicenseStatus.KeyActivated:
                    return "Klucz licencyjny aktywowano";

                case LicenseStatus.RequestPending:
                    return "Nadanie klucza licencyjnego w trakcie";

                case LicenseStatus.RequestFail:
                    return "Błąd nadania klucza licencyjnego";

                case LicenseStatus.Request:
                    return "Nadanie klucza licencyjnego w trakcie";
            }

            // Statuses that no case handles yield an empty string.
            return string.Empty;
        }

        public static string[] GetMACAddresses()
        {
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            // All interfaces are included whatever their state, and the addresses are uppercased
            // for comparison.
            return interfaces.Select(x => x.GetPhysicalAddress().ToString().ToUpper()).ToArray();
        }

        public static string GetMACAddress()
        {
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();

            NetworkInterface ethernet = interfaces.FirstOrDefault(x => x.OperationalStatus == OperationalStatus.Up);

            if (ethernet == null)
            {
                // If no interface is up, the first one is used, and First throws when the machine
                // has no interfaces. Unlike GetMACAddresses, this value is not uppercased.
                ethernet = interfaces.First();
            }

            string MAC = ethernet.GetPhysicalAddress().ToString();

            return MAC;
        }

        private static string LicenseKey = "LICENSE_KEY_PLACEHOLDER";
    }
}
