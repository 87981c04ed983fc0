/*
 * When the player enters, tells enemy to run or walk, depending on run.
 */
using UnityEngine;

public class WalkInToxic : MonoBehaviour {
	public Enemy enemy;
	public bool run;

	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player") && enemy != null) {
			if(run) {
				enemy.InRun();
			} else {
				enemy.InWalk();
			}
		}
	}
}
