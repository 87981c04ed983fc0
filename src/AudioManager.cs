/*
 * Plays the game's music and interface sounds through one static instance. In-game music cycles
 * through the five tema clips: Update advances curMusic whenever inGameMusic is silent and canPlay
 * is set, and PlayLoopMusic starts the chosen clip through a fade coroutine. PlayMenuMusic,
 * ExitMenu and CanPlay each stop the other source and set canPlay, so menu and in-game music don't
 * overlap. Fades change volume by 0.02 per frame, so how long they take depends on the frame rate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager instance;
    public AudioClip tema1;
    public AudioClip tema2;
    public AudioClip tema3;
    public AudioClip tema4;
    public AudioClip tema5;
    public AudioSource menuMusic, inGameMusic, reload, click;
    /// <summary>
    /// Index of the current tema clip, 1 to 5. It starts at 0, so the first advance in Update picks
    /// tema1.
    /// </summary>
    int curMusic;
    bool canPlay;

    void Awake()
    {
        instance = this;
        // A stored nonzero SavePoint means a resumed game, so in-game music starts cycling without
        // waiting for a menu call.
        if (PlayerPrefs.GetInt("SavePoint", 0) != 0)
        {
            canPlay = true;
        }
    }
    public void Click()
    {
        click.Play();
    }
    public void PlayReload()
    {
        // A reload sound that is already playing is not restarted.
        if (!reload.isPlaying)
            reload.Play();

    }

    public void PlayMenuMusic()
    {

        inGameMusic.Stop();
        // Clearing canPlay keeps Update from starting the next track while the menu plays.
        canPlay = false;
        StartCoroutine(SmoothVolumeStart(menuMusic));

    }
    public void ExitMenu()
    {
        menuMusic.Stop();
        canPlay = true;
        // No clip is passed, so inGameMusic fades back in with the clip it last held. Update then
        // sees it playing and does not advance.
        StartCoroutine(SmoothVolumeStart(inGameMusic));
    }
    public void CanPlay()
    {
        // Unlike ExitMenu, nothing starts here. The next Update finds inGameMusic silent and moves
        // on to the following tema.
        menuMusic.Stop();
        canPlay = true;

    }

    void Update()
    {
        if (!inGameMusic.isPlaying && canPlay)
        {
            curMusic++;

            // Wraps after the fifth track: 5 becomes 6 and then 1.
            curMusic = curMusic == 6 ? 1 : curMusic;
            PlayLoopMusic(curMusic);


        }
    }
    public void PlayLoopMusic(int ID)
    {
        // Each case does the same for its clip: it fades out the playing track and swaps in the
        // new clip, or fades in from silence. IDs outside 1 to 5 do nothing.
        switch (ID)
        {
            case 1:
                {
                    if (inGameMusic.isPlaying)
                    {

                        StartCoroutine(SmoothVolume(inGameMusic, inGameMusic, tema1));
                    }
                    else
                    {
                        StartCoroutine(SmoothVolumeStart(inGameMusic, tema1));
                    }
                    break;
                }
            case 2:
                {
                    if (inGameMusic.isPlaying)
                    {
                        StartCoroutine(SmoothVolume(inGameMusic, inGameMusic, tema2));

                    }
                    else
                    {
                        StartCoroutine(SmoothVolumeStart(inGameMusic, tema2));
                    }
                    break;
                }
            case 3:
                {

                    if (inGameMusic.isPlaying)
                    {
                        StartCoroutine(SmoothVolume(inGameMusic, inGameMusic, tema3));
                    }
                    else
                    {
                        StartCoroutine(SmoothVolumeStart(inGameMusic, tema3));
                    }
                    break;
                }
            case 4:
                {
                    if (inGameMusic.isPlaying)
                    {
                        StartCoroutine(SmoothVolume(inGameMusic, inGameMusic, tema4));
                    }
                    else
                    {
                        StartCoroutine(SmoothVolumeStart(inGameMusic, tema4));
                    }
                    break;
                }
            case 5:
                {
                    if (inGameMusic.isPlaying)
                    {
                        StartCoroutine(SmoothVolume(inGameMusic, inGameMusic, tema5));
                    }
                    else
                    {
                        StartCoroutine(SmoothVolumeStart(inGameMusic, tema5));
                    }
                    break;
                }


        }
    }
    /// <summary>
    /// Starts the source at volume 0 and adds 0.02 each frame until the volume passes 0.9, then
    /// sets it to 1, which takes about 46 frames. A null clip keeps the source's current clip.
    /// </summary>
    IEnumerator SmoothVolumeStart(AudioSource source, AudioClip clip = null)
    {

        if (clip != null)
            source.clip = clip;

        source.volume = 0;
        source.Play();

        while (source.volume <= 0.9f)
        {
            source.volume += 0.02f;
            yield return null;
        }
        source.volume = 1;
    }
    /// <summary>
    /// With two different sources, first is played at full volume, faded out and stopped, then
    /// second is played and faded in; clip is not used in that branch. With one source, the volume
    /// fades out, clip replaces the current one, and Play restarts the source for the fade-in.
    /// </summary>
    IEnumerator SmoothVolume(AudioSource first, AudioSource second, AudioClip clip)
    {

        if (first != second)
        {
            first.volume = 1;
            second.volume = 0;
            first.Play();

            while (first.volume >= 0.1f)
            {
                first.volume -= 0.02f;
                yield return null;
            }
            first.volume = 0;
            first.Stop();

            second.Play();
            while (second.volume <= 0.9f)
            {
                second.volume += 0.02f;
                yield return null;
            }
            second.volume = 1;
        }
        else
        {
            first.volume = 1;


            while (first.volume >= 0.1f)
            {
                first.volume -= 0.02f;
                yield return null;
            }
            first.volume = 0;

            first.clip = clip;

            first.Play();
            while (first.volume <= 0.9f)
            {
                first.volume += 0.02f;
                yield return null;
            }
            first.volume = 1;
        }
    }
}
