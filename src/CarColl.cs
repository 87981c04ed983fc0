using UnityEngine;

public class CarColl : MonoBehaviour
{
    Transform player;
    AudioSource source;
    public Vector3 pos, rot;
    public AudioClip crashClip;
    bool touch;
    /// <summary>
    /// If the car has already fallen and a save exists, it jumps to its fallen pose and removes
    /// this script, so the crash cannot replay.
    /// </summary>
    void Start()
    {


        source = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("Car", 0) == 1 && PlayerPrefs.GetInt("SavePoint", 0) != 0)
        {
            transform.position = pos;
            transform.eulerAngles = rot;

            GetComponent<Animator>().enabled = false;
            source.playOnAwake = false;
            source.Stop();
            Destroy(this);
        }
    }
    /// <summary>
    /// The first player contact starts the fall and records the player, who is credited as the
    /// source of the 1000 damage. Once falling, the script is removed after the first enemy it hits.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.CompareTag("Player") && !touch)
        {
            GetComponent<Animator>().SetTrigger("Fall");
            player = collision.transform;
            touch = true;
            source.clip = crashClip;
            source.loop = false;
            source.Play();
            PlayerPrefs.SetInt("Car", 1);
        }
        if (collision.transform.CompareTag("Enemy") && touch)
        {
            collision.transform.GetComponent<CoverShooter.CharacterHealth>().Deal(1000, player);
            Destroy(this);

        }
    }
}
