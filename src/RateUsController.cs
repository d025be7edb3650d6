/*
 * Decides at scene start whether to show a rate-us popup, keeping a play counter and a
 * "rateAccepts" pref with states 0 (not answered), 1 (answered once) and 2 (done). The first popup
 * appears once timesPlayed reaches timesPlayedDelay. Dismiss or remind on that first popup saves
 * the time, and on a later calendar day Start shows it once more and moves the state to 2; after
 * that Start does not show it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RateUsController : MonoBehaviour {

    public string appleId = "itms-apps://itunes.apple.com/idYOUR_APP_ID?mt=8";
    public string androidAppUrl = "market://details?id=YOUR_PACKAGE_NAME";
    public string title;
    public string message;
    public string rateus;
    public string decline;
    public string remind;

    public int timesPlayedDelay;
    /// <summary>
    /// Read from prefs here and reset to 0 once the popup is due.
    /// </summary>
    int timesPlayed;

    public bool shown = false;
    public bool nextDayShow = false;

    public static RateUsController instance;

    void Awake()
    {
        instance = this;
    }
    
    void Start () {
        timesPlayed = PlayerPrefs.GetInt("timesPlayed", 0);
        shown = false;
        
        nextDayShow = false;
        if (PlayerPrefs.GetInt("rateAccepts", 0) == 1)
        {
            shown = true;

            if(PlayerPrefs.HasKey("lastRateUsDate"))
            {
                // Compares date parts only, so saving at 23:59 and starting at 00:01 the next day
                // qualifies.
                if (DateTime.Now.Date > DateTime.Parse(PlayerPrefs.GetString("lastRateUsDate")).Date)
                {
                    PlayerPrefs.SetInt("rateAccepts", 2);
                    nextDayShow = true;
                }
            }
        }
        else if (PlayerPrefs.GetInt("rateAccepts", 0) == 2)
        {
            shown = true;
        }


        if(shown == false)
        {
            if(checkRateUsForShow() == true)
            {
                ShowRateUsPopUp();
            }
        }
        else if(nextDayShow == true)
        {
            ShowRateUsPopUp();
        }
    }

    public bool checkRateUsForShow()
    {
        if(timesPlayed >= timesPlayedDelay)
        {
            // The counter restarts from zero after each due check.
            timesPlayed = 0;
            PlayerPrefs.SetInt("timesPlayed", timesPlayed);
            return true;
        }
       
        return false;
    }

    public void ShowRateUsPopUp()
    {
        MNRateUsPopup rateUsPopUp = new MNRateUsPopup(title, message, rateus, decline, remind);

        rateUsPopUp.SetAppleId(appleId);
        rateUsPopUp.SetAndroidAppUrl(androidAppUrl);

        rateUsPopUp.AddRateUsListener(() =>
        {
            // Rate and decline move state 0 to 1 and anything else to 2 without saving a date, so
            // no next-day popup follows them.
            PlayerPrefs.SetInt("rateAccepts", PlayerPrefs.GetInt("rateAccepts", 0) == 0 ? 1 : 2);
        });

        rateUsPopUp.AddDeclineListener(() =>
        {
            PlayerPrefs.SetInt("rateAccepts", PlayerPrefs.GetInt("rateAccepts", 0) == 0 ? 1 : 2);
        });

        rateUsPopUp.AddDismissListener(() =>
        {
            // Only a first dismiss saves the date that enables the next-day popup.
            if (PlayerPrefs.GetInt("rateAccepts", 0) == 0)
            {
                PlayerPrefs.SetInt("rateAccepts", 1);
                SetNextDay();
            }
            else
            {
                PlayerPrefs.SetInt("rateAccepts", 2);
            }
        });

        rateUsPopUp.AddRemindListener(() =>
        {
            if (PlayerPrefs.GetInt("rateAccepts", 0) == 0)
            {
                PlayerPrefs.SetInt("rateAccepts", 1);
                SetNextDay();
            }
            else
            {
                PlayerPrefs.SetInt("rateAccepts", 2);
            }
        });

        rateUsPopUp.Show();
    }

    void SetNextDay()
    {
        DateTime nowtime = DateTime.Now;
        PlayerPrefs.SetString("lastRateUsDate", nowtime.ToString());
    }
}
