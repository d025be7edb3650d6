/*
 * Drives scene-level flow. Awake loads the selected world number and the coin display; Start
 * counts the play. Scene switches show a loader first. At the end of a run the results step saves
 * mission progress, submits the score and shows results. Coins are stored in PlayerPrefs under
 * "coins". The flags set on CrossSceneData before scene 0 loads mark which menu panel to open.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
	public GameObject resultsMenu;

	public GameObject spawner;

	public int currWorld;

	public int scoreFromGame;

	public int coinsFromGame;

	public Text coinsText;

	public Animator coinsBarAnims;

	public GameObject loaderMenu;

	public static GameController instance;

	private void Awake()
	{
		instance = this;
		currWorld = PlayerPrefs.GetInt("currWorld", 1);
		UpdateCoinsText(anim: false);
	}

	private void Start()
	{
		UpdateTimesPlayed();
		StartGA();
	}

	private void StartGA()
	{
	}

	private void StopGA()
	{
	}

	private void UpdateTimesPlayed()
	{
		// Adds one to the play counter on each scene start, counting from 0 when the key is
		// absent.
		PlayerPrefs.SetInt("timesPlayed", PlayerPrefs.GetInt("timesPlayed", 0) + 1);
	}

	public void UpdateCoinsText(bool anim = true)
	{
		coinsText.text = PlayerPrefs.GetInt("coins", 0).ToString();
		if (anim)
		{
			coinsBarAnims.SetTrigger("update");
		}
	}

	public void GoToMainMenu()
	{
		loaderMenu.SetActive(true);
		SceneManager.LoadSceneAsync(0);
	}

	public void RestartScene()
	{
		loaderMenu.SetActive(true);
		SceneManager.LoadSceneAsync(1);
	}

	/// <summary>
	/// Kill counts are saved before the mission checks, because a completed mission resets its
	/// progress key to 0 and a later save would overwrite that reset.
	/// </summary>
	public void EnableResultsMenu()
	{
		PlayerPrefs.SetInt("firstRun", 1);
		AdsGame.instance.UpdateInterstitial();
		GameMissionsCtr.instance.SaveData();
		GameMissionsCtr.instance.CheckKilledMobs();
		GameMissionsCtr.instance.CheckEarnedCoins();
		GameMissionsCtr.instance.UpdateMissions();
		PlayGamesScript.AddScoreToLeaderboard("LEADERBOARD_ID_PLACEHOLDER", scoreFromGame);
		resultsMenu.SetActive(true);
		StopGA();
	}

	public void DisableResultsMenu()
	{
		resultsMenu.SetActive(false);
	}

	public void GoToMissions()
	{
		CrossSceneData.instance.missionsMenuLoad = true;
		GoToMainMenu();
	}

	public void GoToUpgrades()
	{
		CrossSceneData.instance.upgradeMenuLoad = true;
		GoToMainMenu();
	}

	public void StopSpawn()
	{
		spawner.SetActive(false);
	}

	/// <summary>
	/// Turning the spawner off and then on makes its OnEnable run even when it is already active.
	/// </summary>
	public void BeginSpawn()
	{
		spawner.SetActive(false);
		spawner.SetActive(true);
	}

	public void SetScoreFromGame(int score)
	{
		scoreFromGame = score;
	}

	/// <summary>
	/// Adds this run's coins to the stored total; a second call adds them again.
	/// </summary>
	public void UpdateEarnedCoins()
	{
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + coinsFromGame);
	}
}
