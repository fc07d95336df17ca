/*
 * Downloads a text from a fixed address once, during construction, and exposes it through the
 * bindable Offer property.
 */
using WPFLib.MVVM;
using System.Net;

namespace RenteNex.ViewModel
{
    public class OfferViewModel : BaseNotify
    {
        string offer;
        public OfferViewModel()
        {
            RetrieveOffer();
        }

        public string Offer
        {
            get { return offer; }
            private set
            {
                offer = value;
                OnPropertyChanged(() => Offer);
            }
        }

        private void RetrieveOffer()
        {
            string result = string.Empty;
            try
            {
                // The download is synchronous, so construction waits for it; any exception is
                // swallowed and leaves Offer as an empty string.
                using (WebClient wc = new WebClient())
                {
                    result = wc.DownloadString("http://offers.example/ad.php");
                }
            }
            catch
            {

            }
            Offer = result;
        }
    }
}
