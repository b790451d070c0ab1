// Stand-in for the ad service: it shows no ad and prints that an interstitial was shown.
namespace AppAdvisory.Ads
{
    public class AdsManager
    {
        public static AdsManager instance = new AdsManager();

        public void ShowInterstitial()
        {
            UnityEngine.EngineLoop.Print("ad: interstitial shown");
        }
    }
}
