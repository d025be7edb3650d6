/*
 * Shows one mission slot in the missions panel and stores which mission it holds under keyName +
 * "ID" in PlayerPrefs. UpdateBar loads that mission or claims a free one through getFree, copies
 * its ad requirement, and shows either the ad button or the collect button depending on
 * CheckForOpen. Collect counts a star, marks the mission as collected, claims the next mission
 * with UpdateNewBar and runs the Star animation; UpdateNewData then applies the new mission to the
 * display, and OnDisable runs it as well if the bar is hidden before that happens. The static
 * changing flag is shared by all bars, so one bar that is changing blocks WatchAd and Collect on
 * every bar. Each mission has a flag under index + "mission": getFree claims only value 0 and sets
 * 3 when it claims, Collect sets 2, and 1 counts as open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionBar : MonoBehaviour
{
    public string keyName;

    public Animator animator;

    public Text descriptionText;
    public Image logoImg;
    public GameObject adsButt;
    public GameObject collectButt;
    public Text adsText;
    public Text statusText;
    public GameObject StarImg;
    public RectTransform StarFinishPosTransform;
    public float starTransTime;
    public AnimationCurve starTransCurve;

    Vector3 startStarPos;

    public Animator menuAnims;

    /// <summary>
    /// -1 means no mission is left for this slot.
    /// </summary>
    public int missionID = -1;
    static bool changing = false;
    /// <summary>
    /// Set by Collect and cleared by UpdateNewData; OnDisable checks it to finish a pending
    /// refresh.
    /// </summary>
    bool reset;
    public int adsW;
    public int adsR;

    bool open;
    /// <summary>
    /// Set when getFree finds no free mission; it makes UpdateNewDataLook hide the bar and
    /// CheckForOpen skip its check.
    /// </summary>
    bool last;

    private void Start()
    {
        // Records the star's starting world position once, so each Star run begins from the same
        // place.
        startStarPos = StarImg.transform.position;
    }

    private void OnEnable()
    {
        StarImg.SetActive(false);
        // Puts the star back under the bar, because Star moves it under the parent and a run cut
        // short by disabling would leave it there.
        StarImg.transform.SetParent(transform);
    }

    public void UpdateBar()
    {
        reset = false;
        // Clearing the static flag here re-enables the buttons on every bar.
        changing = false;
        //если нет в PlayerPrefs

        if (!PlayerPrefs.HasKey(keyName + "ID"))
        {
            missionID = getFree();
            //в PlayerPrefs прописать
            PlayerPrefs.SetInt(keyName + "ID", missionID);
        }
        else
        {
            missionID = PlayerPrefs.GetInt(keyName + "ID");
        }

        //если вернул -1, то все выполнились, задачи не осталось
        if (missionID == -1)
        {
            last = true;
            gameObject.SetActive(false);
            return;
        }

        PlayerPrefs.SetInt(keyName + "ID", missionID);
        // The requirement is copied from MissionsData into PlayerPrefs on every refresh, so the
        // stored value follows the current adsRequaired list.
        PlayerPrefs.SetInt(missionID + "adsRequaired", MissionsData.instance.adsRequaired[missionID]);
        
        adsR = PlayerPrefs.GetInt(missionID + "adsRequaired");
        adsW = PlayerPrefs.GetInt(missionID + "adsWatched", 0);

        descriptionText.text = MissionsData.instance.description[missionID];
        //проверить открытое или нет
        CheckForOpen();
        // The sprite is chosen after CheckForOpen because it depends on open.
        logoImg.sprite = open ? MissionsData.instance.activeLogo[missionID] : MissionsData.instance.inactiveLogo[missionID];

        adsText.text = adsW + "/" + adsR;
        UpdateStatus();

        if (open)
        {
            //по открытому или нет: активировать кнопку сбора или прогресса выполнения
            adsButt.SetActive(false);
            collectButt.SetActive(true);
        }
        else
        {
            adsButt.SetActive(true);
            collectButt.SetActive(false);
        }
    }

    /// <summary>
    /// Claims the next free mission and loads its ad counts without touching the UI, which
    /// UpdateNewDataLook updates later. When no mission is free it stores -1 under the slot key, so
    /// a later UpdateBar hides the bar.
    /// </summary>
    public void UpdateNewBar()
    {
        missionID = getFree();
        
        if (missionID == -1)
        {
            last = true;
            PlayerPrefs.SetInt(keyName + "ID", missionID);
            return;
        }

        PlayerPrefs.SetInt(keyName + "ID", missionID);
        PlayerPrefs.SetInt(missionID + "adsRequaired", MissionsData.instance.adsRequaired[missionID]);
        
        adsR = PlayerPrefs.GetInt(missionID + "adsRequaired");
        adsW = PlayerPrefs.GetInt(missionID + "adsWatched", 0);
    }

    public void UpdateNewDataLook()
    {
        if(last)
        {
            gameObject.SetActive(false);
            return;
        }

        adsText.text = adsW + "/" + adsR;
        descriptionText.text = MissionsData.instance.description[missionID];
        // A newly claimed mission is always drawn as inactive with the ad button; its open state
        // is checked afterwards in UpdateNewData.
        logoImg.sprite = MissionsData.instance.inactiveLogo[missionID];

        adsButt.SetActive(true);
        collectButt.SetActive(false);
    }

    /// <summary>
    /// Shows progress such as 3/10 when the mission's counter key holds 3 and amountNeeded is 10;
    /// the text is blank once the mission is open.
    /// </summary>
    public void UpdateStatus()
    {
        int val = PlayerPrefs.GetInt(MissionsData.instance.key[missionID], 0);

        if (!open)
        {
            statusText.text = val.ToString() + "/" + MissionsData.instance.amountNeeded[missionID].ToString();
        }
        else statusText.text = string.Empty;
    }

    public void CheckForOpen()
    {
        open = false;
        if (!last)
        {
            // The mission opens when its flag is 1 or enough ads are watched, for example adsW 2
            // with adsR 2. Opening resets the mission's progress counter to 0 and shows the shared
            // reminder.
            if (PlayerPrefs.GetInt(missionID + "mission", 0) == 1 || adsW >= adsR)
            {
                open = true;
                PlayerPrefs.SetInt(MissionsData.instance.key[missionID], 0);
                MissionsCtr.instance.reminder.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Scans missions in index order and returns the first one whose flag is 0, marking it 3 at
    /// once so that the next bar to scan cannot claim the same index. Returns -1 when every flag is
    /// nonzero.
    /// </summary>
    int getFree()
    {
        for (int i = 0; i < MissionsData.instance.description.Count; i++)
        {
            if(PlayerPrefs.GetInt(i + "mission", 0) == 0)
            {
                //избавление от случайного выбора нескольких одних и тех же (удаление из потенцально активных заданий)
                PlayerPrefs.SetInt(i + "mission", 3);
                return i;
            }
        }

        return -1;
    }

    #region public

    public void WatchAd()
    {
        if (!changing)
        {
            // AddAd adds one watched ad to every slot that holds a mission, not only to this one;
            // UpdateBars then redraws all bars.
            MissionsCtr.instance.AddAd();
            MissionsCtr.instance.UpdateBars();
        }
    }

    public void Collect()
    {
        if (!changing)
        {
            //Get achiviment for google play
            if (MissionsData.instance.googlePlayID[missionID] != string.Empty)
            {
                PlayGamesScript.UnlockAchievement(MissionsData.instance.googlePlayID[missionID]);
            }

            StartCoroutine("Star");

            changing = true;
            reset = true;
            PlayerPrefs.SetInt("starsOpened", PlayerPrefs.GetInt("starsOpened", 0) + 1);
            MissionsCtr.instance.UpdateStarsText();
            // Flag 2 is nonzero, so getFree never hands this mission out again.
            PlayerPrefs.SetInt(missionID + "mission", 2);
            MissionsCtr.instance.reminder.SetActive(false);
            UpdateNewBar();

        }
    }
    #endregion

    /// <summary>
    /// Moves the star from its start position to StarFinishPosTransform over starTransTime seconds
    /// along starTransCurve, with the star placed under the bar's parent while it moves. Once 75%
    /// of the time has passed it fires "getNew" on the bar's animator; with starTransTime 1, that
    /// is the first frame after 0.75 s. At the end it fires "jump" on the menu animator, then hides
    /// the star and returns it under the bar.
    /// </summary>
    IEnumerator Star()
    {
        StarImg.SetActive(true);
        StarImg.transform.SetParent(transform.parent);
        StarImg.transform.position = startStarPos;

        float t = 0;

        bool change = false;
        while (t < starTransTime)
        {
            t += Time.deltaTime;
            if(!change && t / starTransTime > 0.75f)
            {
                change = true;
                animator.SetTrigger("getNew");
            }
            StarImg.transform.position = Vector3.Lerp(startStarPos, StarFinishPosTransform.position, starTransCurve.Evaluate(t / starTransTime));
            yield return null;
        }
        menuAnims.SetTrigger("jump");
        StarImg.SetActive(false);
        StarImg.transform.SetParent(transform);
    }

    /// <summary>
    /// Applies the mission that Collect claimed: it clears both flags, redraws the bar, and unless
    /// no mission is left it rechecks the open state of every bar before writing the status.
    /// </summary>
    public void UpdateNewData()
    {
        reset = false;
        changing = false;
        UpdateNewDataLook();
        if (!last)
        {
            MissionsCtr.instance.CheckOpenMissions();
            UpdateStatus();
        }
    }

    private void OnDisable()
    {
        //если обновление не окончено, то обновить заново
        if (reset)
        {
            UpdateNewData();
        }
    }
}
