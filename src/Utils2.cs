/*
 * Single-argument wrappers for scene loading, links, analytics, quitting and ad requests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Utils2 : MonoBehaviour
{

    public void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void Analytics(string name)
    {
        // Sends the named custom event with no parameters.
        UnityEngine.Analytics.Analytics.CustomEvent(name);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void ShowAds()
    {
        if (AdsManager.Instance)
        {
            // Subject to AdsManager's shared cooldown.
            AdsManager.Instance.ShowAds((int)AdsType.Inter);
        }
    }

    /// <summary>
    /// Shows a rewarded video if one is loaded, ignoring the cooldown; without an AdsManager both
    /// ad methods do nothing.
    /// </summary>
    public void ShowRewardedAds()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAdsReward();
        }
    }
}
