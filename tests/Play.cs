using UnityEngine;

/// <summary>
/// What the tests share: one frame, a level with its player, and objects placed along the z axis.
/// </summary>
static class Play
{
    public static GameOverEvent Level(params Enemy[] enemies)
    {
        Scenes.Ground();
        GameOverEvent level = Scenes.Level(Scenes.Player(Vector3.zero).GetComponent<PlayerAmmo>(), enemies);
        level.gameOverPanel = Off("GameOver");
        return level;
    }

    public static void Frame() { Engine.Step(0.02f); }

    public static GameObject Make(string name, float z = 0) { return Scenes.Make(name, new Vector3(0, 0, z)); }

    public static GameObject Off(string name)
    {
        GameObject go = Make(name);
        go.SetActive(false);
        return go;
    }

    public static T Trigger<T>(string name, float z) where T : MonoBehaviour, new()
    {
        return Scenes.Trigger<T>(name, new Vector3(0, 1, z), new Vector3(1, 1, 1));
    }
}
