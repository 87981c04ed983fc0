using UnityEngine;

public class MusicTrig : MonoBehaviour {
	public int ID;

	/// <summary>
	/// Only the player ends the trigger; other colliders leave it in place.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			AudioManager.instance.PlayLoopMusic(ID);
			Destroy(this);
		}
	}
}
