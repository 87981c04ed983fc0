/*
 * Runs the end of a level. Awake takes the monster total from the SaveManager on the same object.
 * Enemy deaths raise enemyCounter, and Update shows how many remain and starts GameOverIE once all
 * are dead. Finish plays the pickup cutscene in FinishIE, then shows either the game-over panel or
 * a choice panel. Yes, through YesIE, puts the player back at newSave with weapons, camera and
 * music restored.
 */
using System.Collections;
using System.Collections.Generic;
using CoverShooter;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Analytics;

public class GameOverEvent : MonoBehaviour
{
    public static GameOverEvent inst;
    public GameObject blackPanel;
    public GameObject finalCamera;
    public ThirdPersonCamera tpCam;
    public GameObject player;
    public GameObject[] weapons;
    public GameObject barrel;
    public Transform hand;
    public Transform diamond;
    public Transform stayPoint;
    public Transform stayPoint2;
    public Transform newSave;
    public Text enemiesText;
    public GameObject TPS;
    public GameObject gameOverPanel;
    public GameObject choisePanel;
    /// <summary>
    /// Raised by Enemy on each death and compared with enemies.
    /// </summary>
    public int enemyCounter;
    public int enemies;
    private bool gameOverStarted;
    void Awake()
    {
        inst = this;
        enemies = GetComponent<SaveManager>().enemies.Count;
    }
    /// <summary>
    /// The text updates only while it is visible. With 12 enemies and 9 killed, it shows 3.
    /// gameOverStarted keeps the game-over coroutine from starting twice.
    /// </summary>
    void Update()
    {
        if (enemiesText.isActiveAndEnabled && !gameOverStarted)
        {
            enemiesText.text = "Monsters  remain: " + (enemies - enemyCounter).ToString();
            if (enemyCounter == enemies)
            {
                StartCoroutine(GameOverIE());
                gameOverStarted = true;
            }
        }
    }
    public void Finish()
    {
        StartCoroutine(FinishIE());

    }
    /// <summary>
    /// The player is frozen and the crosshair hidden before the one-second wait, so the move to
    /// stayPoint happens behind the black panel.
    /// </summary>
    IEnumerator FinishIE()
    {
        AudioManager.instance.PlayMenuMusic();
        blackPanel.SetActive(true);
        tpCam.IsCrosshairEnabled = false;
        player.GetComponent<CharacterMotor>().enabled = false;
        player.GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(1);
        player.GetComponent<Animator>().SetTrigger("Take");
        TPS.SetActive(false);
        foreach (var obj in weapons)
        {
            obj.SetActive(false);
        }
        player.transform.position = stayPoint.position;
        player.transform.rotation = stayPoint.rotation;
        finalCamera.SetActive(true);

        while ((player.transform.position - stayPoint2.position).magnitude > 0.5f)
        {
            // Each frame covers Time.deltaTime * 2 of the remaining distance, about 3.3 percent at
            // 60 frames per second. The walk slows as it nears stayPoint2 and stops within 0.5
            // units.
            player.transform.position = Vector3.Lerp(player.transform.position, stayPoint2.position, Time.deltaTime * 2);
            yield return null;
        }
        yield return new WaitForSeconds(0.6f);
        diamond.transform.parent = hand.transform;
        // The diamond is reparented to the hand at a fixed local offset.
        diamond.transform.localPosition = new Vector3(-0.24f, 0.21f, 0.05f);
        yield return new WaitForSeconds(2f);
        // If every monster is dead the game ends; otherwise the player chooses whether to go on.
        if (enemyCounter == enemies)
            gameOverPanel.SetActive(true);
        else
            choisePanel.SetActive(true);
    }
    public void Yes()
    {
        StartCoroutine(YesIE());
    }
    IEnumerator YesIE()
    {
        choisePanel.SetActive(false);
        // Plays the panel's animation; after the one-second wait the player is moved while the
        // screen is covered.
        blackPanel.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1);
        player.transform.position = newSave.position;
        player.transform.rotation = newSave.rotation;
        foreach (var obj in weapons)
        {
            obj.SetActive(true);
        }
        player.GetComponent<CharacterMotor>().enabled = true;
        player.GetComponent<Rigidbody>().isKinematic = false;
        // Switches animator layer 7 at once to its state named New State.
        player.GetComponent<Animator>().CrossFade("New State", 0, 7);

        finalCamera.SetActive(false);
        tpCam.IsCrosshairEnabled = true;
        TPS.SetActive(true);
        diamond.gameObject.SetActive(false);
        // Showing the counter text again makes Update resume counting.
        enemiesText.gameObject.SetActive(true);
        barrel.SetActive(false);

        newSave.gameObject.SetActive(true);
        // Reverses the PlayMenuMusic call made in FinishIE.
        AudioManager.instance.ExitMenu();

        yield return new WaitForSeconds(0.4f);
        blackPanel.SetActive(false);
    }
    IEnumerator GameOverIE()
    {
        // Waits three seconds after the last kill before showing the panel.
        yield return new WaitForSeconds(3);
        gameOverPanel.SetActive(true);
        Analytics.CustomEvent("full_completed");


    }
}
