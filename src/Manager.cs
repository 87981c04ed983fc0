/*
 * On scene start, reads the stored SavePoint. At 0 it plays menu music, shows brifPanel and hides
 * the crosshair. At 5 or 12 it starts loop music 1 or 2, and other values do nothing.
 */
using UnityEngine;
using CoverShooter;

public class Manager : MonoBehaviour {
	public GameObject brifPanel;

	void Start () {
		if(PlayerPrefs.GetInt("SavePoint", 0) == 0) {
			AudioManager.instance.PlayMenuMusic();
			brifPanel.SetActive(true);
			FindObjectOfType<CoverShooter.ThirdPersonCamera>().IsCrosshairEnabled = false;
		} else if(PlayerPrefs.GetInt("SavePoint", 0) == 5) {
			AudioManager.instance.PlayLoopMusic(1);
		} else if(PlayerPrefs.GetInt("SavePoint", 0) == 12) {
			AudioManager.instance.PlayLoopMusic(2);
		}
	}
	
	void Update () {
	
	}
}
