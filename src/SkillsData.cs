using UnityEngine;

public class SkillsData : MonoBehaviour
{
    /// <summary>
    /// Skill levels from 0 to 100; higher ones bring the pickups sooner.
    /// </summary>
    public float freezePerc;
    public float bombPerc;

    /// <summary>
    /// Percent chance that a killed mob drops coins.
    /// </summary>
    public float coinsChance;

    public static SkillsData instance;

    private void Awake()
    {
        instance = this;
    }
}
