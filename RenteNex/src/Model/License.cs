/*
 * Holds one licence key string under its own database id.
 */
namespace RenteNex.Model
{
    public class License
    {
        public int LicenseId { get; set; }

        public string Key { get; set; }
    }
}
