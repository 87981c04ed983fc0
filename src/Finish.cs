/*
 * While the player stays in the trigger and no collider on layer 9 overlaps a 13 by 6 by 13 box at
 * checkBox, this calls finishEvent.Finish, logs analytics, then destroys itself so it fires once.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class Finish : MonoBehaviour
{

    public GameOverEvent finishEvent;
    public Transform checkBox;

    void OnTriggerStay(Collider other)
    {

        if (other.transform.root.CompareTag("Player") && !Physics.CheckBox(checkBox.position, new Vector3(6.5f, 3f, 6.5f), Quaternion.identity, 1 << 9))
        {
            finishEvent.Finish();
            Analytics.CustomEvent("game_completed");

            Destroy(this.gameObject);

        }

    }
}
