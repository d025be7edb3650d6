// Stand-in for the ad network's controller: turning ads off is all the game asks of it.
using UnityEngine;

public class TapdaqController : MonoBehaviour
{
    public static TapdaqController instance;

    private void Awake()
    {
        instance = this;
    }

    public void disableAds()
    {
        PlayerPrefs.SetInt("noAds", 1);
    }
}
