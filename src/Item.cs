/*
 * Pickup that acts when a Player-tagged collider enters. Heal adds effect to health, capped at
 * MaxHealth. Ammo adds effect to every gun whose Name equals the name of the ammo value. Grenade
 * adds effect to the grenade's ammo. The clip then plays at the pickup's position.
 */
using UnityEngine;

public class Item : MonoBehaviour
{

    public ItemObject item;
    public Ammo ammo;
    public int effect;
    public AudioClip clip;
    public enum ItemObject { Ammo, Heal, Grenade }
    public enum Ammo { Rifle, Sniper}
	void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (item == ItemObject.Heal)
            {
                var health = other.GetComponent<CoverShooter.CharacterHealth>();

                // At full health the pickup stays in place and no sound plays.
                if (health.Health == health.MaxHealth)
                    return;
                else
                {
                    health.Health += effect;
                    // Example: Health 90, MaxHealth 100 and effect 25 give 115, which is clamped
                    // to 100.
                    if (health.Health > health.MaxHealth)
                        health.Health = health.MaxHealth;
                    Destroy(gameObject);
                }
            }
            else if (item == ItemObject.Ammo)
            {
                var weapons = other.GetComponent<CoverShooter.CharacterMotor>().Weapons;
                foreach (var weapon in weapons)
                {
                    var gun = weapon.Item.GetComponent<CoverShooter.Gun>();
                    // Matches the gun's Name against Rifle or Sniper.
                    if (gun.Name == ammo.ToString())
                    {
                        gun.Ammo += effect;
                        // Destroy takes effect at the end of the frame, so the loop goes on and
                        // any other matching gun also gets ammo.
                        Destroy(gameObject);

                    }
                }
            }
            else
            {
                var grenade = other.GetComponent<CoverShooter.CharacterMotor>().Grenade;
                grenade.Ammo += effect;
                Destroy(gameObject);
            }
           
			AudioSource.PlayClipAtPoint(clip, transform.position);
		}

    }
}
