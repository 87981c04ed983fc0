/*
 * Handles the pause and end-of-level menu buttons. Each handler restores Time.timeScale to 1 and
 * re-enables the crosshair, then reloads the active scene, loads mainMenuSceneName, or hides
 * pauseGui. Escape in Update switches between pause and continue, using the current time scale as
 * the paused flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class GameMenu : MonoBehaviour {

	public string mainMenuSceneName;
	public GameObject pauseGui;
	public string accName;
	public CoverShooter.ThirdPersonCamera TPC;
	public PlayerAmmo player;
	
	public void OnBtnNewGame() {
		Time.timeScale = 1;
		TPC.IsCrosshairEnabled = true;
		// Setting SavePoint to 0 makes the reloaded scene start from the beginning rather than
		// from a stored checkpoint.
		PlayerPrefs.SetInt("SavePoint", 0);
		player.ResetAmmo();
		if(AdsManager.Instance)
			AdsManager.Instance.ShowAds();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnBtnContinueWithAds() {
		Time.timeScale = 1;
		TPC.IsCrosshairEnabled = true;
		Analytics.CustomEvent("continue");
		if(AdsManager.Instance)
			AdsManager.Instance.ShowAds();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnBtnContinueWithoutAds() {
		Time.timeScale = 1;
		TPC.IsCrosshairEnabled = true;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnBtnMainMenu() {
		Time.timeScale = 1;
		TPC.IsCrosshairEnabled = true;
		player.ResetAmmo();
		SceneManager.LoadScene(mainMenuSceneName);
	}

	public void OnBtnContinue() {
		Time.timeScale = 1;
		TPC.IsCrosshairEnabled = true;
		AudioManager.instance.ExitMenu();
		pauseGui.SetActive(false);
	}

	public void OnBtnPause() {
		// Pause uses a tiny non-zero scale, and Update treats any scale below 0.1 as paused, so
		// the two values must change together.
		Time.timeScale = 0.000000001f;
		TPC.IsCrosshairEnabled = false;
		AudioManager.instance.PlayMenuMusic();
		pauseGui.SetActive(true);
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(Time.timeScale < 0.1f) {
				OnBtnContinue();
			} else {
				OnBtnPause();
			}
		}
	}

	public void OnBtnMore() {
		Analytics.CustomEvent("more_games");
		Application.OpenURL("https://play.google.com/store/apps/developer?id=" + accName);
	}
}
