using UnityEngine;

public class Item : MonoBehaviour
{

    public ItemObject item;
    public Ammo ammo;
    public int effect;
    public AudioClip clip;
    public enum ItemObject { Ammo, Heal, Grenade }
    public enum Ammo { Rifle, Sniper}
	/// <summary>
	/// A heal pickup is left in place when health is full. Otherwise health is capped at MaxHealth:
	/// 90 of 100 plus an effect of 25 gives 100.
	/// </summary>
	void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (item == ItemObject.Heal)
            {
                var h = other.GetComponent<CoverShooter.CharacterHealth>();

                if (h.Health == h.MaxHealth)
                    return;
                else
                {
                    h.Health += effect;
                    if (h.Health > h.MaxHealth)
                        h.Health = h.MaxHealth;
                    Destroy(gameObject);
                }
            }
            else if (item == ItemObject.Ammo)
            {
                var clipWeapon = other.GetComponent<CoverShooter.CharacterMotor>().Weapons;
                foreach (var cl in clipWeapon)
                {
                    var gun = cl.Item.GetComponent<CoverShooter.Gun>();
                    // Matches the gun Name to the Ammo enum text, so gun names must be exactly
                    // "Rifle" or "Sniper".
                    if (gun.Name == ammo.ToString())
                    {
                        gun.Ammo += effect;
                        Destroy(gameObject);

                    }
                }
            }
            else
            {
                var g = other.GetComponent<CoverShooter.CharacterMotor>().Grenade;
                g.Ammo += effect;
                Destroy(gameObject);
            }
           
			AudioSource.PlayClipAtPoint(clip, transform.position);
		}

    }
}
