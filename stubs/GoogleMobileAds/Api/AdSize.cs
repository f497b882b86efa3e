// Stand-in for the Google Mobile Ads plug-in (not the real SDK): banner sizes; only the standard
// banner is used.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();

        private AdSize()
        {
        }
    }
}
