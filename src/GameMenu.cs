using UnityEngine;

/// <summary>
/// The Game scene's menu. OnEnd ends the run: it pauses the game and loads the level again.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// PlayerControl calls this on every physics step while the dead body lies still, so it acts
    /// only on the first call; the reloaded scene brings a new, unpaused MApplication.
    /// </summary>
    public void OnEnd(bool win)
    {
        if (MApplication.instance.pause)
            return;
        MApplication.instance.pause = true;
        Application.LoadLevel(Application.loadedLevel);
    }
}
