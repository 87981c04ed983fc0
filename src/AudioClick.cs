/*
 * Plays the attached AudioSource on demand.
 */
using UnityEngine;

public class AudioClick : MonoBehaviour
{

    AudioSource source;
    // Use this for initialization
    void Start()
    {
        // Click depends on this lookup having run.
        source = GetComponent<AudioSource>();
    }

    public void Click()
    {
        source.Play();
    }
}
