/*
 * Holds the control and button objects that other scripts reach through the static Instance set in
 * Awake.
 */
using UnityEngine;

public class GameController : MonoBehaviour {

    public GameObject carControls;
    public GameObject tpsControls;
    public GameObject buttonGetInOutCar;
    public GameObject buttonPause;
    public static GameController Instance;
	void Awake () {
        Instance = this;
	}
}
