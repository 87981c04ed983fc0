/*
 * Keeps an Enemy's position across sessions in PlayerPrefs under the id plus x, y and z. SavePos
 * writes it, and Start restores it, falling back to the scene position for any missing key.
 */
using UnityEngine;

public class SavePosition : MonoBehaviour
{

    public string id;
    Enemy self;
    Vector3 scenePosition;
    void Awake()
    {
        self = GetComponent<Enemy>();
    }

    void Start()
    {
        LoadPos();
    }
    public void SavePos()
    {
        // Nothing is written for dead enemies or for objects without an Enemy.
        if (self != null && self.aiState != AIStates.dead)
        {
            PlayerPrefs.SetFloat(id + "x", transform.position.x);
            PlayerPrefs.SetFloat(id + "y", transform.position.y);
            PlayerPrefs.SetFloat(id + "z", transform.position.z);


        }
    }
    public void LoadPos()
    {
        scenePosition = transform.position;
        // The agent is switched off for the move and back on after it, so it takes up the restored
        // position.
        self.agent.enabled = false;
        transform.position = new Vector3(PlayerPrefs.GetFloat(id + "x", scenePosition.x), PlayerPrefs.GetFloat(id + "y", scenePosition.y), PlayerPrefs.GetFloat(id + "z", scenePosition.z));

        self.agent.enabled = true;
    }
}
