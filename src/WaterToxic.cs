using UnityEngine;
using CoverShooter;

public class WaterToxic : MonoBehaviour {
	/// <summary>
	/// One timer is shared by every collider inside and advances once a step. The player takes 20
	/// at most every 0.1 s, enemies every 1 s, and either hit resets it for both.
	/// </summary>
	float timer = 0.5f;
	float step;

	void OnTriggerStay(Collider other) {
		if(other.CompareTag("Player") && timer > 0.1f)  {
			other.GetComponent<CharacterHealth>().Deal(20, null);
			timer = 0;
		}
		if(other.CompareTag("Enemy") && timer > 1f)  {
			other.GetComponent<CharacterHealth>().Deal(20, null);
			timer = 0;
		}
		if(step != Time.time)
			timer += Time.deltaTime;
		step = Time.time;
	}
}
