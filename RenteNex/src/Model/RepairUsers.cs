/*
 * Links a user to a repair; the user is referenced by UserId alone.
 */
namespace RenteNex.Model
{
    public class RepairUsers
    {
        public int RepairUsersId { get; set; }

        public int RepairId { get; set; }

        public virtual Repair Repair { get; set; }

        public int UserId { get; set; }
    }
}
