/*
 * Main menu buttons: start the game scene, quit, and open store pages.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public string gameSceneName;

    [Space(5)]
    public GameObject menuGui;
    public GameObject loadingGui;

    public string accName;
    public string gameBundle;

    public void OnBtnPlay()
    {
        menuGui.SetActive(false);
        // The loading panel is switched on before the load call.
        loadingGui.SetActive(true);

        SceneManager.LoadScene(gameSceneName);
    }

    public void OnBtnQuit()
    {
        Application.Quit();
    }

    public void OnBtnMore()
    {
        // Opens the developer's store page built from accName.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=" + accName);
    }

    public void OnBtnRate()
    {
        // Opens this game's store page built from gameBundle.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + gameBundle);
    }
}
