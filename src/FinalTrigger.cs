/*
 * Ends the game when the player enters, provided every listed enemy's CharacterMotor reports it
 * dead. While any enemy is alive, the panel is shown instead, and leaving the trigger hides it.
 * Otherwise the deactive objects are hidden, the crosshair is turned off and a game_completed
 * analytics event is sent. Final then blacks out the screen, waits one second, stops the in-game
 * music, plays clipFlyUp at the camera and activates the active objects.
 */
using Analytics = UnityEngine.Analytics.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CoverShooter;

public class FinalTrigger : MonoBehaviour
{

    public CharacterMotor[] enemies;
    public GameObject[] active;
    public GameObject[] deactive;
    public ThirdPersonCamera cross;
    public GameObject panel;
    public GameObject black;
    public AudioClip clipFlyUp;

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            foreach (var e in enemies)
            {
                // A single living enemy is enough to block the ending.
                if (e.IsAlive)
                {
                    panel.SetActive(true);
                    return;
                }

            }
            foreach (var d in deactive)
            {
                d.SetActive(false);
            }
            cross.IsCrosshairEnabled = false;
            Analytics.CustomEvent("game_completed");
            StartCoroutine(Final());
            return;

        }
        return;
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
            panel.SetActive(false);

    }
    IEnumerator Final()
    {
        black.SetActive(true);
        yield return new WaitForSeconds(1);
        AudioManager.instance.inGameMusic.Stop();
        AudioSource.PlayClipAtPoint(clipFlyUp, FindObjectOfType<ThirdPersonCamera>().transform.position);
        foreach (var a in active)
        {
            a.SetActive(true);
        }


    }
}
