using UnityEngine;

/// <summary>
/// Each scene holds one. Keeps the game's paused state, which AdsManager watches to show one
/// interstitial per pause.
/// </summary>
public class MApplication : MonoBehaviour
{
    public static MApplication instance;
    public bool pause;

    void Awake()
    {
        instance = this;
    }
}
