using System;
using System.IO;
using RenteNex.Model;

namespace RenteNex.Tests
{
    /// <summary>
    /// Points the program at a new SQLite file made by DbUpdater, as start-up does.
    /// </summary>
    public static class TestDatabase
    {
        public static string Create()
        {
            string file = Path.Combine(Path.GetTempPath(), "rentenex-" + Guid.NewGuid().ToString("N") + ".db");
            Configuration.Instance.ConnString = "data source=" + file + ";foreign keys=True";
            Configuration.Instance.CurrentUser = null;
            var updater = new DbUpdater();
            updater.Open();
            updater.DoUpdate();
            updater.Close();
            return Configuration.Instance.ConnString;
        }

        public static DataEntities Context()
        {
            return new DataEntities(Configuration.Instance.ConnString);
        }
    }
}
