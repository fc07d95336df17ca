using RenteNex.Model;

namespace RenteNex
{
    /// <summary>
    /// Program-wide settings: the database connection string and the signed-in user.
    /// </summary>
    public class Configuration
    {
        private static readonly Configuration instance = new Configuration();

        public static Configuration Instance
        {
            get { return instance; }
        }

        public string ConnString { get; set; }

        public User CurrentUser { get; set; }
    }
}
