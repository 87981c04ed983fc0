/*
 * Marks a checkpoint. When the player first enters its trigger, an id higher than the stored
 * SavePoint is saved together with ammo and SaveManager state, and an analytics event names the
 * sector. On scene start, the checkpoint whose id matches the stored value moves the player to
 * spawnPoint, or to its own transform if spawnPoint is unset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class SavePoint : MonoBehaviour {

	public int id;
	public Transform spawnPoint;
	private bool triggered;

	void OnTriggerEnter(Collider other) {

		if(triggered) return; // для того чтобы несколько раз не срабатывал

		// Any collider whose root is tagged Player counts.
		if(other.transform.root.CompareTag("Player")) {
			// SavePoint only increases. Entering id 3 when 5 is stored skips saving but still
			// sends the analytics event.
			if(PlayerPrefs.GetInt("SavePoint", 0) < id) {
				PlayerPrefs.SetInt("SavePoint", id);
				other.GetComponent<PlayerAmmo>().SaveAmmo();
				SaveManager.instance.Save();
			}
			// The sector number in the event is id plus one. Id 15 reports the extra sector, and
			// any other id sends nothing.
			switch(id) {
				case 0: Analytics.CustomEvent("sector_1_reached"); break;
				case 1: Analytics.CustomEvent("sector_2_reached"); break;
				case 2: Analytics.CustomEvent("sector_3_reached"); break;
				case 3: Analytics.CustomEvent("sector_4_reached"); break;
				case 4: Analytics.CustomEvent("sector_5_reached"); break;
				case 5: Analytics.CustomEvent("sector_6_reached"); break;
				case 6: Analytics.CustomEvent("sector_7_reached"); break;
				case 7: Analytics.CustomEvent("sector_8_reached"); break;
				case 8: Analytics.CustomEvent("sector_9_reached"); break;
				case 9: Analytics.CustomEvent("sector_10_reached"); break;
				case 10: Analytics.CustomEvent("sector_11_reached"); break;
				case 11: Analytics.CustomEvent("sector_12_reached"); break;
				case 12: Analytics.CustomEvent("sector_13_reached"); break;
				case 13: Analytics.CustomEvent("sector_14_reached"); break;
				case 14: Analytics.CustomEvent("sector_15_reached"); break;
				case 15: Analytics.CustomEvent("sector_EXTRA_reached"); break;
			}
			 triggered = true;
		}
	}

	IEnumerator Start() {
		yield return new WaitForEndOfFrame();  // Ждем пока все скрипты будут проинициализированны

		if(PlayerPrefs.GetInt("SavePoint", 0) == id) {
			var player = GameObject.FindGameObjectWithTag("Player");
			if(!spawnPoint) {
				player.transform.position = transform.position;
				player.transform.rotation = transform.rotation;
				// Without a spawnPoint, initAngle takes this transform's yaw and roll, with pitch
				// set to zero.
				Object.FindObjectOfType<CoverShooter.ThirdPersonInput>().initAngle = Quaternion.Euler(0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);	
			} else {
				player.transform.position = spawnPoint.position;
				player.transform.rotation = spawnPoint.rotation;
			}
		}
	}
}
