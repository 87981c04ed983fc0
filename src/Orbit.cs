/*
 * Circles this object around the world origin about the vertical axis.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{

    public float degreesPerSecond = 10f;

    void Update()
    {
        // At 10 degrees per second one full circle takes 36 seconds.
        transform.RotateAround(Vector3.zero, Vector3.up, degreesPerSecond * Time.deltaTime);
    }
}
