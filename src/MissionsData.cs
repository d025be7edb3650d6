/*
 * Holds the mission table, filled in the Inspector and reached through the static instance. The
 * lists are parallel and indexed by the mission ID that MissionBar stores, and description.Count
 * is used as the number of missions.
 */
using System.Collections.Generic;
using UnityEngine;

public class MissionsData : MonoBehaviour
{
    public enum Type
    {
        kill_1_Caterp_One_Run,
        kill_10_Caterps_One_Run,
        kill_30_Caterps_One_Run,
        kill_1_Skeleton_One_Run,
        kill_10_Skeletons_One_Run,
        kill_30_Skeletons_One_Run,
        kill_1_SkelWarrion_One_Run,
        kill_10_SkelWarrions_One_Run,
        kill_30_SkelWarrions_One_Run
    }

    public List<Type> mission;
    public List<Sprite> activeLogo;
    public List<Sprite> inactiveLogo;
    public List<int> adsRequaired;
    [TextArea]
    public List<string> description;
    public List<int> amountNeeded;
    public List<string> key;
    public List<string> googlePlayID;

    public static MissionsData instance;

    private void Awake()
    {
        instance = this;
    }
}
