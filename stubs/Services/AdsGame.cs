// Stand-in for the interstitial ad service: shows (writes) an interstitial unless ads were turned
// off. No ad network is reached.
using UnityEngine;

public class AdsGame : MonoBehaviour
{
    public int interstitialsShown;

    public static AdsGame instance;

    private void Awake()
    {
        instance = this;
    }

    public void UpdateInterstitial()
    {
        if (PlayerPrefs.GetInt("noAds", 0) != 1)
        {
            interstitialsShown++;
            System.Console.WriteLine("ad: interstitial");
        }
    }
}
