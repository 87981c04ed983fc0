/*
 * When enabled past the starting checkpoint, counts down from 50 seconds on a text label, then
 * hides timerPanel and shows gameOverText. At SavePoint 0 the panel stays hidden and no countdown
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	public GameObject timerPanel;
	public GameObject gameOverText;
	private UnityEngine.UI.Text text;
	private bool started;
	private float time;

	void Start () {
		text = GetComponent<Text>();
	}
	

	void OnEnable () {
		if(PlayerPrefs.GetInt("SavePoint", 0) == 0) {
			timerPanel.SetActive(false);
		} else {
			started = true;
			time = 50;
			timerPanel.SetActive(true);
			gameOverText.SetActive(false);
		}	
	}

	void Update () {
		if(started) {
			time -= Time.deltaTime;
			text.text = time.ToString("##") + " ...";
			if(time <= 0) {
				started = false;
				time = 0;
				timerPanel.SetActive(false);
				gameOverText.SetActive(true);
			}
		}
	}
}
