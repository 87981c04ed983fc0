/*
 * Fades an Image from clear toward opaque for showLogoDelay seconds, then back toward clear. Once
 * alpha falls to 0.01 or less, it loads nextLevelName if a name is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {
	public string nextLevelName;

	public float fadeSpeed = 1.5f;

	public float showLogoDelay = 5f;

	private UnityEngine.UI.Image image;

	Color32 colorClear = new Color32(255, 255, 255, 0);
	Color32 colorOpaque = new Color32(255, 255, 255, 255);

	bool up = true;	

	void Awake() {
		image = GetComponent<UnityEngine.UI.Image>();
		image.color = colorClear;

		Invoke("ShowLogo", showLogoDelay);
	}

	void ShowLogo() {
		up = false;
	}

	void Update() {
		if(up) {
			// Each frame the color moves fadeSpeed times deltaTime of the remaining gap, so the
			// fade slows as it nears its target.
			image.color = Color32.Lerp(image.color, colorOpaque, fadeSpeed * Time.deltaTime);
		} else {
			image.color = Color32.Lerp(image.color, colorClear, fadeSpeed * Time.deltaTime);
			if(image.color.a <= 0.01f && nextLevelName != null && !nextLevelName.Equals(string.Empty)) {
				Application.LoadLevel(nextLevelName); // Переход на другую сцену
			}
		}
	}
}
