/*
 * Deals the owning Enemy's damage to a player entering this trigger.
 */
using UnityEngine;
using CoverShooter;

public class AttackCollider : MonoBehaviour {

    public Enemy en;

    int damage;

    void Awake()
    {
        // Copied once, so later changes to en.damage are not picked up.
        damage = en.damage;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The Player-tagged collider must carry both CharacterHealth and CharacterEffects.
            other.GetComponent<CharacterHealth>().Deal(damage);
            other.GetComponent<CharacterEffects>().OnHit();
        }
    }
}
