/*
 * Fills the end-of-game results panel in Start: stops game music, compares PlayerCtr's score with
 * the per-world best in prefs, shows score and earned coins from GameController, and toggles the
 * double-coins bar, new-mission and upgrade buttons. x2CoinsFromGame saves one extra copy of
 * coinsFromGame, doubles the shown amount and hides its bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsMenuCtr : MonoBehaviour {

    public Text resultScoreText;

    public Text earnedCoinsText;

    public GameObject x2CoinsBar;
    public Text x2CoinsCountText;

    public GameObject newRecordBar;

    public GameObject newMissionButt;

    public GameObject newUpgradeButt;

    public static ResultsMenuCtr instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        SoundsCtr.instance.StopGameBGM();

        UpdateBestScore();
        UpdateResultScore();
        UpdateCoinsBar();
        UpdateX2CoinsBar();
        UpdateNewMissionBar();
        GameController.instance.UpdateEarnedCoins();
        GameController.instance.UpdateCoinsText();
        UpdateUpgradeBar();
    }

    void UpdateBestScore()
    {
        // Strictly greater, so tying the best is not a new record.
        if (PlayerCtr.instance.score > PlayerPrefs.GetInt("best" + GameController.instance.currWorld, 0))
        {
            PlayerPrefs.SetInt("best" + GameController.instance.currWorld, PlayerCtr.instance.score);
            newRecordBar.SetActive(true);

            PlayerPrefs.SetInt("newRecord" + (LevelBuilder.instance.currentWorld - 1), 1);
        }
        else
        {
            newRecordBar.SetActive(false);
        }
    }

    void UpdateResultScore()
    {
        resultScoreText.text = PlayerCtr.instance.score.ToString();
    }

    void UpdateCoinsBar()
    {
        earnedCoinsText.text = GameController.instance.coinsFromGame.ToString();
    }

    void UpdateX2CoinsBar()
    {
        // The double offer is only shown when some coins were earned.
        if (GameController.instance.coinsFromGame > 0)
        {
            x2CoinsBar.SetActive(true);
            x2CoinsCountText.text = (GameController.instance.coinsFromGame * 2).ToString();
        }
        else
        {
            x2CoinsBar.SetActive(false);
        }
    }

    void UpdateNewMissionBar()
    {
        newMissionButt.SetActive(GameMissionsCtr.instance.newMissionUnlocked);
    }

    void UpdateUpgradeBar()
    {
        // Visible once saved coins reach the cheapest upgrade price.
        newUpgradeButt.SetActive(PlayerPrefs.GetInt("coins", 0) >= CrossSceneData.instance.minUpgradePrice);
    }

    public void x2CoinsFromGame()
    {
        // Example: coinsFromGame 50 adds 50 to saved coins, then the field becomes 100 and the
        // label shows 100.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + GameController.instance.coinsFromGame);

        GameController.instance.coinsFromGame *= 2;

        UpdateCoinsBar();
        GameController.instance.UpdateCoinsText(true);

        Disablex2CoinsBar();
    }

    public void Disablex2CoinsBar()
    {
        x2CoinsBar.SetActive(false);
    }
}
