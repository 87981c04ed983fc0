/*
 * Plays a random clip from voices through the attached AudioSource. The first clip plays after 2
 * to 20 seconds and later ones every 5 to 15 seconds, and playback stops once CharacterHealth
 * reaches zero.
 */
using UnityEngine;
using CoverShooter;

public class Voices : MonoBehaviour {
	
	public AudioClip[] voices;
	private float time;
	private CharacterHealth health;
	private FighterBrain brain;
	private AudioSource source;

	void Start () {
		time = UnityEngine.Random.Range(2, 20f);
		health = GetComponent<CharacterHealth>();
		brain = GetComponent<FighterBrain>();
		source = GetComponent<AudioSource>();
	}
	

	void Update () {
		if(health.Health <= 0) return;
		if(time > 0) {
			time -= Time.deltaTime;
			if(time <= 0) {
				time = UnityEngine.Random.Range(5, 15f);
				source.clip = voices[UnityEngine.Random.Range(0, voices.Length)];
				source.Play();
			}
		}		
	}
}
