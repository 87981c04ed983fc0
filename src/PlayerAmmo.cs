/*
 * Restores the player's rifle, sniper and grenade ammo and health from PlayerPrefs at start, using
 * the inspector values when nothing is stored, and shows only the ammo bar whose target is the
 * equipped gun. ChangeWeapon moves to the next bar in weaponBars and equips its gun. SaveAmmo
 * writes current values under the same keys, and ResetAmmo writes the defaults so the next Start
 * begins fresh.
 */
using UnityEngine;
using CoverShooter;

public class PlayerAmmo : MonoBehaviour {

	public AmmoBar[] weaponBars;
	public int startAmmoRifle = 90;
	public int startAmmoSniper = 5;
	public int startAmmoGrenade = 5;
	public int startHealth = 100;

	[HideInInspector] public Gun rifle;
	[HideInInspector] public Gun sniper;

	private CharacterMotor motor;
	private CharacterHealth health;

	void Start () {
		motor = GetComponent<CharacterMotor> ();
		health = GetComponent<CharacterHealth> ();

		foreach (WeaponDescription wDesc in motor.Weapons) {
			// Guns are found by their Name, so only weapons named exactly "Rifle" or "Sniper" get
			// stored ammo.
			if (wDesc.Gun.Name == "Rifle") {
				rifle = wDesc.Gun;
			}
			else if (wDesc.Gun.Name == "Sniper") {
				sniper = wDesc.Gun;
			}
		}

		rifle.Ammo = PlayerPrefs.GetInt ("Rifle", startAmmoRifle);
		sniper.Ammo = PlayerPrefs.GetInt ("Sniper", startAmmoSniper);
		motor.Grenade.Ammo = PlayerPrefs.GetInt ("Grenade", startAmmoGrenade);
		health.Health = PlayerPrefs.GetFloat ("Health", startHealth);

		for (int i = 0; i < weaponBars.Length; i++) {
			if (weaponBars [i].Target == motor.Gun)
				continue;
			else
				weaponBars [i].gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// With three bars and nowBar at index 2, the wrap picks index 0. If nowBar is not in
	/// weaponBars, every bar is hidden and the gun is unchanged.
	/// </summary>
	public void ChangeWeapon (AmmoBar nowBar) {
		AmmoBar nextBar = null;
		for (int i = 0; i < weaponBars.Length; i++) {
			if (weaponBars [i] == nowBar) {
				if (i+1 == weaponBars.Length)
					nextBar = weaponBars [0];
				else
					nextBar = weaponBars [i+1];
			}
			else
				weaponBars [i].gameObject.SetActive (false);
		}
		if (nextBar != null) {
			// Any pending grenade input is cancelled before the gun is swapped.
			motor.InputCancelGrenade ();
			motor.Gun = nextBar.Target;
			nextBar.gameObject.SetActive (true);
			nowBar.gameObject.SetActive (false);
		}
	}

	public void SaveAmmo () {
		// Rounds in the clip are added to the reserve, so on the next Start the whole total lands
		// in Ammo.
		PlayerPrefs.SetInt ("Rifle", rifle.Ammo + rifle.Clip);
		PlayerPrefs.SetInt ("Sniper", sniper.Ammo + sniper.Clip);
		PlayerPrefs.SetInt ("Grenade", motor.Grenade.Ammo);
		PlayerPrefs.SetFloat ("Health", health.Health);
	}

	public void ResetAmmo () {
		PlayerPrefs.SetInt ("Rifle", startAmmoRifle);
		PlayerPrefs.SetInt ("Sniper", startAmmoSniper);
		PlayerPrefs.SetInt ("Grenade", startAmmoGrenade);
		PlayerPrefs.SetFloat ("Health", startHealth);
	}
}
