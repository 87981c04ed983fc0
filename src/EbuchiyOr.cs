/*
 * Plays random clips while Fire is held, and on BitchCall plays one of two clips and sends this
 * position to nearby enemies.
 */
using UnityEngine;

public class EbuchiyOr : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] or;

    public AudioClip zov1;
    public AudioClip zov2;

    float yellDelay;
    float yellTime;

    /// <summary>
    /// Starts at 3 so the first BitchCall passes the cooldown at once.
    /// </summary>
    float callTime=3;
    // Update is called once per frame
    void Update()
    {
        if (CnControls.CnInputManager.GetButtonDown("Fire"))
        {
            // Integer Random.Range excludes the upper bound, so the first clip comes after 1 to 4
            // seconds of holding.
            yellDelay = Random.Range(1, 5); 
            yellTime = 0;

        }
        if (CnControls.CnInputManager.GetButton("Fire"))
        {
            if (yellTime > yellDelay)
            {
                source.PlayOneShot(or[Random.Range(0, or.Length)]);
                // Later clips are spaced 1 to 9 seconds apart.
                yellDelay = Random.Range(1, 10);
                yellTime = 0;
            }
            yellTime += Time.deltaTime;

        }
        callTime+= Time.deltaTime;
    }

    public void BitchCall()
    {
        // Limits calls to one per 3 seconds.
        if (callTime >= 3)
        {
            callTime = 0;
            // Returns 0 or 1, so each clip plays half the time.
            if(Random.Range(0,2) == 1)
            {
                source.PlayOneShot(zov1);
            }
            else
            {
                source.PlayOneShot(zov2);
            }
                // Every collider on layer 9 within 30 units must carry an Enemy component.
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, 30, 1<<9);
                foreach (Collider hit in hitColliders)
                {
                    hit.GetComponent<Enemy>().Calling(transform.position);
                }
        }


    }
}
