using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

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
    }
}
