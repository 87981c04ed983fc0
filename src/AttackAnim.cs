/*
 * Slides this object back to its parent's origin and toggles two attack colliders.
 */
using UnityEngine;

public class AttackAnim : MonoBehaviour {

    public GameObject[] colliders;

    [HideInInspector]
    public bool dead = false;

    void Update()
    {
        if (!dead)
        {
            // Moves at one unit per second until dead is set.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, Vector3.zero, Time.deltaTime);
        }
    }

    /// <summary>
    /// 0 enables the first collider, 1 the second, any other value disables both; enabling one
    /// leaves the other as it was.
    /// </summary>
    public void ActiveCol(int i)
    {
        if (i == 0)
        {
            colliders[0].SetActive(true);
        }
        else if (i == 1)
        {
            colliders[1].SetActive(true);
        }
        else
        {
            colliders[0].SetActive(false);
            colliders[1].SetActive(false);
        }
    }
}
