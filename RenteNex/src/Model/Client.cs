using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using EFLib.MVVM.Model;
using NETLib;

namespace RenteNex.Model
{
    /// <summary>
    /// Reprezentuje klienta zakładu samochodowego.
    /// </summary>
    public class Client : IInitable, IFinishable
    {
        /// <summary>
        /// Inicjalizuje nową instancję <see cref="Client"/>.
        /// </summary>
        public Client()
        {
            this.Invoice = new HashSet<Invoice>();
            this.Vehicle = new HashSet<Vehicle>();
        }

        #region Wlasciwosci

        /// <summary>
        /// Pobiera lub ustawia unikalny identyfikator.
        /// </summary>
        public int ClientId { get; set; }

        /// <summary>
        /// Pobiera lub ustawia imię.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Pobiera lub ustawia ulicę.
        /// </summary>
        public string Street { get; set; }

        /// <summary>
        /// Pobiera lub ustawia miejscowość.
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// Pobiera lub ustawia kod pocztowy.
        /// </summary>
        public string Postal { get; set; }

        /// <summary>
        /// Pobiera lub ustawia numer telefonu.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Pobiera lub ustawia adres e-mail.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Pobiera lub ustawia adnotację.
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Pobiera lub ustawia flagę oznaczającą firmę.
        /// </summary>
        public bool IsFirm { get; set; }

        /// <summary>
        /// Pobiera lub ustawia NIP/PESEL.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Pobiera lub ustawia listę zleceń.
        /// </summary>
        public virtual ICollection<Invoice> Invoice { get; set; }

        /// <summary>
        /// Pobiera lub ustawia listę pojazdów.
        /// </summary>
        public virtual ICollection<Vehicle> Vehicle { get; set; }

        /// <summary>
        /// Pobiera kod pocztowy i miasto.
        /// </summary>
        public string FullCity => string.IsNullOrWhiteSpace(this.Postal) || string.IsNullOrWhiteSpace(this.City) ? string.Empty : $"{this.Postal}, {this.City}";

        #endregion

        #region Metody

        /// <summary>
        /// Inicjalizuje nową instancję.
        /// </summary>
        public void Init()
        {
            this.IsFirm = true;
        }
        
        /// <summary>
        /// Oblicza poprawność numeru identyfikacyjnego NIP.
        /// </summary>
        /// <param name="nip">Numer identyfikacyjny.</param>
        /// <returns>Flaga oznaczająca poprawność numeru.</returns>
        public static bool ValidNIP(string nip)
        {
            if (string.IsNullOrWhiteSpace(nip)) return false;

            var nipValue = nip.Replace("-", "").Trim();

            var countryCode = Regex.IsMatch(nipValue, "^[A-Z]{2}");

            if (countryCode && !nipValue.StartsWith("PL")) return true;

            if(countryCode)
                nipValue = nipValue.Substring(2);

            try
            {
                long.Parse(nipValue);
            }
            catch
            {
                return false;
            }

            if (nipValue.Length != 10) return false;

            var tabWagi = new[] { 6, 5, 7, 2, 3, 4, 5, 6, 7 };
            var suma = 0;

            for (int i = 0; i < tabWagi.Length; i++)
            {
                suma += int.Parse(nipValue.Substring(i, 1)) * tabWagi[i];
            }
            
            return suma % 11 == int.Parse(nipValue.Substring(9, 1));
        }

        /// <summary>
        /// Oblicza poprawność numeru identyfikacyjnego.
        /// </summary>
        /// <returns>Flaga oznaczająca poprawność numeru.</returns>
        public bool IsValidIdentifier()
        {
            return !this.IsFirm || ValidNIP(this.Identifier);
        }

        /// <summary>
        /// Oblicza poprawność adresu e-mail.
        /// </summary>
        /// <returns>Flaga oznaczająca poprawność adresu.</returns>
        public bool CheckValidEmail()
        {
            if (string.IsNullOrEmpty(this.Email)) return true;

            return Utility.ValidEmail(this.Email);
        }

        /// <summary>
        /// Finalizuje obiekt.
        /// </summary>
        public void Finish()
        {
            if (string.IsNullOrWhiteSpace(this.Note))
            {
                this.Note = string.Empty;
            }

            if (this.IsFirm)
            {
                this.Identifier = this.Identifier.Replace("-", "");
            }
        }

        #endregion
    }
}
