// A stand-in for the ad service (Appodeal): no network; a shown ad is only logged.
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool isPrecache);
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(double amount, string name);
        void onRewardedVideoClosed(bool finished);
        void onRewardedVideoExpired();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        static int loaded;
        static IRewardedVideoAdListener rewardedListener;

        /// <summary>
        /// The given ad types count as loaded from now on.
        /// </summary>
        public static void initialize(string appKey, int adTypes) { loaded |= adTypes; }

        public static bool isLoaded(int adTypes) { return (loaded & adTypes) == adTypes; }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedListener = listener; }

        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            Engine.Log.Add(adTypes == REWARDED_VIDEO ? "ad rewarded_video" : "ad interstitial");
            // Here a rewarded video is shown, finished with amount 1 and closed within this one
            // call, where the real ad service calls back as the ad plays.
            if (adTypes == REWARDED_VIDEO && rewardedListener != null)
            {
                rewardedListener.onRewardedVideoShown();
                rewardedListener.onRewardedVideoFinished(1, "reward");
                rewardedListener.onRewardedVideoClosed(true);
            }
            return true;
        }

        internal static void Reset()
        {
            loaded = 0;
            rewardedListener = null;
        }
    }
}
