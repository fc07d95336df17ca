using System;
using System.IO;
using EFLib.MVVM.ViewModel.Dialogs;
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

        /// <summary>
        /// Stores an entity, with what it references, in a context of its own.
        /// </summary>
        public static T Add<T>(T entity) where T : class
        {
            using (var context = Context())
            {
                context.Set<T>().Add(entity);
                context.SaveChanges();
            }
            return entity;
        }

        /// <summary>
        /// Runs a dialog's Save as its button does: only when it can run; true once the dialog
        /// closed with true.
        /// </summary>
        public static bool Save<T>(EntityDialogViewModel<T> dialog) where T : class
        {
            bool? closed = null;
            dialog.DialogResult = r => closed = r;
            if (!dialog.Save.CanExecute(null)) return false;
            dialog.Save.Execute(null);
            return closed == true;
        }
    }
}
