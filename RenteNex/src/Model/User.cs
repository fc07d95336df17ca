using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;

namespace RenteNex.Model
{
    public class User
    {
        public User()
        {
            this.RepairUsers = new HashSet<RepairUsers>();
        }

        public int UserId { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool IsAdmin { get; set; }

        public bool IsActive { get; set; }

        public virtual ICollection<RepairUsers> RepairUsers { get; set; }

        /// <summary>
        /// Check box state in the repair dialog; not stored.
        /// </summary>
        [NotMapped]
        public bool IsSelected { get; set; }

        public const string HashPrefix = "PBKDF2$";

        /// <summary>
        /// Stored form of a password: "PBKDF2$salt$hash", PBKDF2 with SHA-256 over a random salt,
        /// both in Base64.
        /// </summary>
        public static string HashPassword(string password)
        {
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            return hashPassword(password, salt);
        }

        /// <summary>
        /// True when the password gives the stored hash.
        /// </summary>
        public bool CheckPassword(string password)
        {
            return Password != null && Password.StartsWith(HashPrefix)
                && Password == hashPassword(password, Convert.FromBase64String(Password.Split('$')[1]));
        }

        private static string hashPassword(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
                return HashPrefix + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(pbkdf2.GetBytes(32));
        }
    }
}
