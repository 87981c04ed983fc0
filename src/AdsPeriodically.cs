/*
 * Requests an interstitial from AdsManager on a repeating timer, optionally starting with a
 * shorter first delay.
 */
using UnityEngine;

public class AdsPeriodically : MonoBehaviour
{

    public bool showImmediate = false;
    public float delayImmediate = 5;
    public float timeToShowAds;
    float initTimeToShowAds;

    void Start()
    {
        initTimeToShowAds = timeToShowAds;
        // With timeToShowAds 60, showImmediate true and delayImmediate 5, the first request comes
        // after about 5 s, then every 60 s.
        if (showImmediate) timeToShowAds = delayImmediate;
    }

    void Update()
    {
        timeToShowAds -= Time.deltaTime;
        if (timeToShowAds < 0)
        {
            // AdsManager may still refuse while its own cooldown runs.
            ShowAds();
            timeToShowAds = initTimeToShowAds;
        }
    }

    public void ShowAds()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowAds((int)AdsType.Inter);


    }
}
