using System.Linq;
using EFLib.MVVM.Model;
using RenteNex.Model;

namespace RenteNex.ViewModel.Services {
    public class ConfigStatus {
        /// <summary>
        /// Sprawdza czy ktois juz wypelnil konfiguracje i zapisal ja w bazie
        /// </summary>
        public static bool CheckIsEmpty() {
            // True when the Config table has no rows, meaning the workshop settings have never
            // been saved.
            return EntityRepository<Config>.GetAll(new DataEntities(Configuration.Instance.ConnString)).Count() == 0;
        }
    }
}
