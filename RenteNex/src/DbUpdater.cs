/*
 * Brings an SQLite database up to date in three calls. Open connects with the connection string
 * from Configuration. DoUpdate runs the embedded schema script, seeds one administrator while the
 * User table is empty, and then hashes every stored password not yet in hashed form. Close
 * releases the connection. DoUpdate and Close both use the connection that Open creates, so Open
 * has to run first.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using RenteNex.Model;
using System.Text;
using WPFLib.Utils;

namespace RenteNex
{
    /// <summary>
    /// Creates the missing tables from the schema script shipped in the program, and the built-in
    /// administrator while there is no user; stored passwords are kept hashed.
    /// </summary>
    public class DbUpdater
    {
        /// <summary>
        /// Created by Open and used by DoUpdate and Close; it is null until Open runs.
        /// </summary>
        private SQLiteConnection connection;

        public void Open()
        {
            connection = new SQLiteConnection(Configuration.Instance.ConnString);
            connection.Open();
        }

        public void DoUpdate()
        {
            // The script is read from a resource embedded in this assembly and run whole as one
            // command, so every statement in it runs in a single call.
            string script = Encoding.UTF8.GetString(Utility.GetStreamResource("RenteNex.Model.Schema.sql", GetType().Assembly));
            using (var command = new SQLiteCommand(script, connection))
            {
                command.ExecuteNonQuery();
            }
            // INSERT ... SELECT ... WHERE NOT EXISTS adds the administrator only while the table
            // has no rows, so later runs leave existing users alone. The password goes in as plain
            // text and is hashed by the pass below.
            using (var command = new SQLiteCommand("INSERT INTO \"User\" (Login, Password, FirstName, LastName, IsAdmin, IsActive) " +
                "SELECT @login, @password, @firstName, @lastName, 1, 1 WHERE NOT EXISTS (SELECT 1 FROM \"User\")", connection))
            {
                command.Parameters.AddWithValue("@login", "admin");
                command.Parameters.AddWithValue("@password", "admin");
                command.Parameters.AddWithValue("@firstName", "Administrator");
                command.Parameters.AddWithValue("@lastName", "Systemu");
                command.ExecuteNonQuery();
            }
            // Passwords stored before they were hashed, the built-in one included, are hashed in place.
            var plain = new Dictionary<long, string>();
            // Ids and passwords are collected into the dictionary first, and the UPDATEs run only
            // after this reader is closed.
            using (var command = new SQLiteCommand("SELECT UserId, Password FROM \"User\" WHERE Password NOT LIKE @hashed", connection))
            {
                // Selects every stored value that doesn't start with HashPrefix, such as the
                // seeded plain one; values already hashed start with the prefix and are skipped,
                // so none is hashed twice.
                command.Parameters.AddWithValue("@hashed", User.HashPrefix + "%");
                using (var reader = command.ExecuteReader())
                    while (reader.Read()) plain.Add(reader.GetInt64(0), reader.GetString(1));
            }
            foreach (var user in plain)
                using (var command = new SQLiteCommand("UPDATE \"User\" SET Password = @password WHERE UserId = @id", connection))
                {
                    // HashPassword draws a fresh salt for each user, so two equal plain passwords
                    // end up with different stored values.
                    command.Parameters.AddWithValue("@password", User.HashPassword(user.Value));
                    command.Parameters.AddWithValue("@id", user.Key);
                    command.ExecuteNonQuery();
                }
        }

        public void Close()
        {
            connection.Close();
        }
    }
}
