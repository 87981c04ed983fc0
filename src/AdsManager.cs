/*
 * Wraps the Appodeal SDK in one persistent object that other scripts reach through Instance. Start
 * initialises interstitial and rewarded video with the key for the chosen market and registers
 * this object for rewarded video callbacks. Interstitials and the no-argument rewarded call share
 * one cooldown timer, which Update counts down to zero. A finished rewarded video gives the player
 * 50 health.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public enum AdsType
{
    Inter,
    Rewarded,
    Banner,
    InterstitialNoSkipable
}

public enum Market
{
    Amazon,
    GooglePlay
}

public class AdsManager : MonoBehaviour, IRewardedVideoAdListener
{
    public static AdsManager Instance { get; private set; }

    public Market market;

    [Space(5)]
    [Header("Appodeal")]
    [Space(5)]

    public string appKeyAm;

    public string appKeyGP;

    [Space(5)]
    [Header("Show Options")]
    [Space(5)]
    public float delayBetweenAds;

    /// <summary>
    /// Seconds left before a cooldown-gated ad may show; zero means ready.
    /// </summary>
    float timeToShowAdsDelay;

    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its GameObject at once,
        // so its Start never runs.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        if (market == Market.Amazon)
        {

            Appodeal.initialize(appKeyAm, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);

        }
        else if (market == Market.GooglePlay)
        {
            Appodeal.initialize(appKeyGP, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
        }

        Appodeal.setRewardedVideoCallbacks(this);
        // Blocks ads for the first second, e.g. a ShowAds call 0.5 s after start returns without
        // showing.
        timeToShowAdsDelay = 1;

    }


    public void ShowAds(int ads)
    {
        if (timeToShowAdsDelay > 0)
        {
            return;
        }

        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
            // With delayBetweenAds at 30, further gated ads are refused for the next 30 seconds.
            timeToShowAdsDelay = delayBetweenAds;
        }
    }

    public void ShowAds()
    {
        if (timeToShowAdsDelay > 0)
        {
            return;
        }

        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            timeToShowAdsDelay = delayBetweenAds;
        }
    }

    public bool ShowAdsReward()
    {
        return ShowAdsReward(-1);
    }

    /// <summary>
    /// Shows a rewarded video whenever one is loaded, neither checking nor setting the cooldown,
    /// and reports whether it was shown.
    /// </summary>
    public bool ShowAdsReward(int type)
    {
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            Appodeal.show(Appodeal.REWARDED_VIDEO);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void onRewardedVideoLoaded(bool isPrecache)
    {
        print("Video loaded");
    }

    public void onRewardedVideoFailedToLoad()
    {
        print("Video failed");
    }

    public void onRewardedVideoShown()
    {
        print("Video shown");
    }

    public void onRewardedVideoClosed(bool finished)
    {
        print("Video closed");
    }

    public void onRewardedVideoFinished(double amount, string name)
    {
        Reward();
    }

    public void onRewardedVideoExpired()
    {
        print("Video expired");
    }

    void Reward()
    {
        // Needs an active object tagged Player with a CharacterHealth component when the reward
        // arrives.
        CoverShooter.CharacterHealth health = GameObject.FindGameObjectWithTag("Player").GetComponent<CoverShooter.CharacterHealth>();
        health.Health += 50;
    }

    void Update()
    {
        // Stopping at exactly zero skips idle work; the clamp below turns an overshoot, e.g. 0.01
        // left minus a 0.02 frame, into 0.
        if (timeToShowAdsDelay == 0)
        {
            return;
        }

        timeToShowAdsDelay -= Time.deltaTime;
        if (timeToShowAdsDelay < 0)
        {
            timeToShowAdsDelay = 0;
        }
    }
}
