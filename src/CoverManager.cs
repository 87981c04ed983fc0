/*
 * Collects every active CoverShooter.Cover in the scene once, in Awake, and exposes the array
 * through the static Instance.
 */
using UnityEngine;

public class CoverManager : MonoBehaviour {
    public static CoverManager Instance;
    public CoverShooter.Cover[] cover;
    void Awake()
    {
        Instance = this;
        cover = FindObjectsOfType(typeof(CoverShooter.Cover)) as CoverShooter.Cover[];
    }
    void Update()
    {
        
    }
}
