// Stand-in for the ad mediation plug-in: no ads are fetched or shown; it prints that an
// interstitial was shown.
using UnityEngine;

public class AdMedManager : MonoBehaviour
{
    public static AdMedManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial()
    {
        print("Interstitial ad shown");
    }
}
