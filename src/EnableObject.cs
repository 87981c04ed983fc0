/*
 * Acts once when a collider whose root is tagged Player enters: it activates the obj objects and
 * deactivates the dis objects. This happens only if the same object has a SavePoint whose id is at
 * least the stored SavePoint value.
 */
using UnityEngine;

public class EnableObject : MonoBehaviour
{
    public GameObject[] obj;
    public GameObject[] dis;
    bool triggered;
    void OnTriggerEnter(Collider other)
    {

        // triggered is set only after a successful run, so entries that were rejected earlier can
        // still fire later.
        if (triggered)
            return;
        if (other.transform.root.CompareTag("Player"))
        {
            // With a stored value of 3, a SavePoint id of 2 is skipped and ids of 3 or more fire.
            // Without a SavePoint, nothing ever fires.
            if (GetComponent<SavePoint>() && this.GetComponent<SavePoint>().id >= PlayerPrefs.GetInt("SavePoint", 0))
            {
                if (obj.Length > 0)
                {
                    foreach (var o in obj)
                    {
                        o.SetActive(true);
                    }

                }
                if (dis.Length > 0)
                {
                    foreach (var d in dis)
                    {
                        d.SetActive(false);
                    }
                }
                triggered = true;
            }

        }
    }
}
