/*
 * When a Player-tagged collider enters, each listed enemy gets fall set and the player as its
 * target, so Fall drops it and then starts the chase.
 */
using UnityEngine;

public class FallingEnemies : MonoBehaviour
{

    public Enemy[] enemies;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            foreach (var e in enemies)
            {
                // Inactive enemies are skipped.
                if (e.gameObject.activeInHierarchy)
                {
                    e.fall = true;
                    e.enemy = other.transform;
                }
            }

        }
    }
}
