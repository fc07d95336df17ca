using System.Data.SQLite;
using System.Text;
using WPFLib.Utils;

namespace RenteNex
{
    /// <summary>
    /// Creates the missing tables from the schema script shipped in the program, and the built-in
    /// administrator while there is no user.
    /// </summary>
    public class DbUpdater
    {
        private SQLiteConnection connection;

        public void Open()
        {
            connection = new SQLiteConnection(Configuration.Instance.ConnString);
            connection.Open();
        }

        public void DoUpdate()
        {
            string script = Encoding.UTF8.GetString(Utility.GetStreamResource("RenteNex.Model.Schema.sql", GetType().Assembly));
            using (var command = new SQLiteCommand(script, connection))
            {
                command.ExecuteNonQuery();
            }
            using (var command = new SQLiteCommand("INSERT INTO \"User\" (Login, Password, FirstName, LastName, IsAdmin, IsActive) " +
                "SELECT @login, @password, @firstName, @lastName, 1, 1 WHERE NOT EXISTS (SELECT 1 FROM \"User\")", connection))
            {
                command.Parameters.AddWithValue("@login", "admin");
                command.Parameters.AddWithValue("@password", "admin");
                command.Parameters.AddWithValue("@firstName", "Administrator");
                command.Parameters.AddWithValue("@lastName", "Systemu");
                command.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            connection.Close();
        }
    }
}
