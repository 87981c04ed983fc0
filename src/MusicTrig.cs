using UnityEngine;

public class MusicTrig : MonoBehaviour {
	public int ID;

	/// <summary>
	/// Any collider ends the trigger, because the component is removed even when the tag doesn't
	/// match.
	/// </summary>
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player"){
			AudioManager.instance.PlayLoopMusic(ID);
		}
		Destroy(this);
	}
}
