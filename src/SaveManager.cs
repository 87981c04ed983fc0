/*
 * Tracks whether each listed enemy and scene object is active and persists that through
 * PlayerPrefs, along with an enemy counter and enemy positions. Awake sets the static instance,
 * builds one slot per enemy and then per object with consecutive IDs, and loads. When "SavePoint"
 * is 0 it keeps the scene's current state and resets the counter and stored positions. Otherwise
 * it applies the saved flags. Because IDs come from list order, both lists must keep the same
 * order between saving and loading for the keys to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour {

	public static SaveManager instance;
	public List<Saving> saveObjs;
	public List<Enemy> enemies;
	public List<GameObject> objects;
	public List<SavePosition> enemyPos;

	/// <summary>
	/// A slot's alive flag marks it as an enemy slot (true) or object slot (false). Active holds
	/// whether it should be enabled.
	/// </summary>
	[System.Serializable]
	public class Saving
	{
		public int ID;
		public GameObject obj;
		public Enemy motor;
		public bool active = true;
		public bool alive = true;

		public Saving (int _id, bool _active, bool _alive, GameObject _obj, Enemy _motor)
		{
			ID = _id;
			active = _active;
			alive = _alive;
			obj = _obj;
			motor = _motor;
		}
	}

	void Awake () {
		instance = this;

		CreateSaveList ();

		if (PlayerPrefs.GetInt ("SavePoint", 0) == 0) {
			Load (true);
		}
		else {
			Load (false);
		}
	}

	public void CreateSaveList () {
		int ID = 0;

		//Enemies
		foreach (Enemy i in enemies) {
			// For enemies, active starts from the enemy's alive state, and alive is true to mark
			// an enemy slot.
			Saving me = new Saving (ID, i.isAlive, true, i.gameObject, i);

			saveObjs.Add (me);

			ID++;
		}

		//Objects
		foreach (GameObject i in objects) {
			bool active = false;
			if (i != null && i.activeInHierarchy == true)
				active = true;
			else
				active = false;

			// Null entries get an object slot with active false. LoadObj skips them.
			Saving me = new Saving (ID, active, false, i, null);

			saveObjs.Add (me);

			ID++;
		}
	}

	private void SaveObj () {
		foreach (Saving i in saveObjs) {
			//CHECKER ENEMIES
			if (i.alive == true) {
				if (i != null && i.motor.isAlive) {
					i.active = true;
				}
				else {
					i.active = false;
				}
			}
			//CHECKER OBJECTS
			else {
				if (i.obj == null)
					i.active = false;
				else {
					if (i.obj.activeInHierarchy)
						i.active = true;
					else
						i.active = false;
				}
			}
		}

		foreach (Saving i in saveObjs) {
			// Slot 3 is stored under "ID3".
			PlayerPrefsX.SetBool ("ID" + i.ID.ToString (), i.active);
		}
	}

	private void LoadObj (bool def) {
		if (def == false) {
			foreach (Saving i in saveObjs) {
				// The slot's current active value is the fallback when no key is stored.
				i.active = PlayerPrefsX.GetBool ("ID" + i.ID.ToString (), i.active);
			}
		}

		foreach (Saving i in saveObjs) {
			// An empty or destroyed slot has nothing to restore.
			if (i.obj == null)
				continue;
			if (i.active) {
				i.obj.SetActive (true);
			}
			else {
				// An inactive enemy slot also marks its Enemy as dead before the object is
				// disabled.
				if (i.alive) {
					i.motor.isAlive = false;
				}
				i.obj.SetActive (false);
			}
		}
	}

	public void Save () {
		SaveObj ();

		PlayerPrefs.SetInt ("Enemies", GameOverEvent.inst.enemyCounter);

		foreach (SavePosition i in enemyPos) {
			i.SavePos ();
		}
	}

	public void Load (bool def) {
		LoadObj (def);

		// A fresh start zeroes the counter and "Car" and stores the enemies' current positions
		// under their id plus "x", "y" and "z".
		if (def == true) {
			GameOverEvent.inst.enemyCounter = 0;
			PlayerPrefs.SetInt ("Car", 0);

			foreach (SavePosition i in enemyPos) {
				PlayerPrefs.SetFloat (i.id + "x", i.transform.position.x);
				PlayerPrefs.SetFloat (i.id + "y", i.transform.position.y);
				PlayerPrefs.SetFloat (i.id + "z", i.transform.position.z);
			}
		}
		else {
			// With no stored "Enemies" key the counter becomes 0.
			GameOverEvent.inst.enemyCounter = PlayerPrefs.GetInt ("Enemies");
		}

	}
}
