/*
 * Applies player settings and saves them through PlayerPrefs: the control scheme under Controls,
 * mixer volume under Volume, and cull distance under Render. Start restores the saved values into
 * the sliders, the mixer and both PerLayerCulling components. Joystick, Keypad, SetVolume and
 * SetDistance each apply a new choice and save it.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UmbraEvolution;
using CoverShooter;

public class Options : MonoBehaviour {
	
	public GameObject joystick;
	public GameObject keypad;
	public ThirdPersonInput TPI;
	public AudioMixer mixer;
	public PerLayerCulling camera;
	public PerLayerCulling cameraFinal;
	public Slider audioSlider;
	public Slider renderSlider;

	void Start () {

		// Any stored value other than 0 selects the keypad.
		if(PlayerPrefs.GetInt("Controls", 0) == 0) {
			Joystick();
		} else {
			Keypad();
		}
		// When nothing has been saved yet, Volume defaults to -5 and Render defaults to 100.
		audioSlider.value = PlayerPrefs.GetFloat("Volume", -5f);
		mixer.SetFloat("Volume", PlayerPrefs.GetFloat("Volume", -5f));

		renderSlider.value = PlayerPrefs.GetFloat("Render", 100f);
		foreach(PerLayerCulling.LayerCullInfo info in camera.layerCullInfos) {
			if(info != null) {
				// Layers named Sky get a fixed cull distance of 1000. Every other non-null entry
				// takes the saved Render distance, the same rule SetDistance applies.
				if(info.layerName == "Sky") {
					info.cullDistance = 1000;
				} else {

					info.cullDistance = PlayerPrefs.GetFloat("Render", 100f);
				}
			}
		}
		foreach(PerLayerCulling.LayerCullInfo info in cameraFinal.layerCullInfos) {
			if(info != null) {
				if(info.layerName == "Sky") {
					info.cullDistance = 1000;
				} else {
					info.cullDistance = PlayerPrefs.GetFloat("Render", 100f);
				}
			}
		}
	}	

	public void Joystick() {
		PlayerPrefs.SetInt("Controls", 0);
		keypad.SetActive(false);
		joystick.SetActive(true);
		TPI.controls = ThirdPersonInput.Controls.Joystick;
	}

	public void Keypad() {
		PlayerPrefs.SetInt("Controls", 1);
		keypad.SetActive(true);
		joystick.SetActive(false);
		TPI.controls = ThirdPersonInput.Controls.Keypad;
	}

	public void SetVolume(float volume) {
		mixer.SetFloat("Volume", volume);
		PlayerPrefs.SetFloat("Volume", volume);
	}
	
	public void SetDistance(float dis) {
        foreach(PerLayerCulling.LayerCullInfo info in camera.layerCullInfos) {
            // Sky is skipped, so the distance slider leaves it at the 1000 set in Start.
            if(info != null && info.layerName != "Sky") {
				info.cullDistance = dis;
			}
		}
        foreach(PerLayerCulling.LayerCullInfo info in cameraFinal.layerCullInfos) {
            if(info != null && info.layerName != "Sky") {
				info.cullDistance = dis;
			}
		}
		PlayerPrefs.SetFloat("Render", dis);
    }
}
