using UnityEngine;

/// <summary>
/// Flags handed from the gameplay scene to the menu scene. The first copy survives scene loads; a
/// copy that a later load of the menu scene brings removes itself, so the flags carry over.
/// </summary>
public class CrossSceneData : MonoBehaviour
{
    public bool missionsMenuLoad;
    public bool upgradeMenuLoad;
    public int minUpgradePrice;

    public static CrossSceneData instance;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
