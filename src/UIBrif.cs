/*
 * At SavePoint 0, plays menu music, shows brifPanel and hides the crosshair when the scene starts.
 */
using UnityEngine;
using CoverShooter;

public class UIBrif : MonoBehaviour {
	public GameObject brifPanel;

	void Start () {
		if(PlayerPrefs.GetInt("SavePoint", 0) == 0) {
			AudioManager.instance.PlayMenuMusic();
			brifPanel.SetActive(true);
			FindObjectOfType<CoverShooter.ThirdPersonCamera>().IsCrosshairEnabled = false;
		}
	}
}
