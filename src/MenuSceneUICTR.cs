/*
 * Runs the menu scene's panels as a navigation stack. Each Enable method calls SetCurrMenu, which
 * pushes the current panel onto lastMenus and makes the new panel current, and EnLast pops the
 * stack to go back. Full-screen panels call DisableAll before they show themselves, while overlays
 * such as the daily quest, store, coming-soon and reminder panels open on top of whatever is
 * already active. Back requests from Escape or from buttons go through EnableLastMenu, which lets
 * the daily quest and store panels play a hide animation before the pop; canEnableLast and the
 * shared ClickableButton.pressed flag let only one back request through at a time. Start must run
 * before any Enable call because it creates the stack, and LoadFirst reopens the missions or
 * upgrades tab when CrossSceneData flags it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuSceneUICTR : MonoBehaviour
{
    public Text coinsText;
    public Animator coinsAnimator;

    public GameObject mainMenu;
    public GameObject worldsMenu;
    public GameObject upgradeMenu;
    public GameObject missionsMenu;
    public GameObject dailyQuestMenu;
    public GameObject CollectMenu;
    public CollectCoinsMenu collectMenu;
    public Text collectMenuCoinsText;
    public Animator dailyQuestAnims;
    public GameObject storeMenu;
    public Animator storeMenuAnims;
    public GameObject loaderMenu;
    public GameObject comingSoonMenu;
    public GameObject remindSilverChestMenu;
    public GameObject creditsMenu;

    /// <summary>
    /// The panel on top of the stack; ObjectRotator compares it with mainMenu to decide whether
    /// dragging is allowed.
    /// </summary>
    public GameObject currMenu;
    /// <summary>
    /// Previously current panels, pushed by SetCurrMenu and popped from the end by EnLast and
    /// EnableCollectMenu.
    /// </summary>
    List<GameObject> lastMenus;

    public static MenuSceneUICTR instance;
    /// <summary>
    /// Cleared while a delayed back step, the collect panel or a scene load is pending, which
    /// blocks Escape and the EnableLast coroutine; EnLast sets it again.
    /// </summary>
    public bool canEnableLast = true;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        lastMenus = new List<GameObject>();
        currMenu = mainMenu;
        // Passing false fills the coin counter without playing the update animation when the scene
        // starts.
        UpdateCoinsText(false);
        LoadFirst();

        SoundsCtr.instance.PlayMenuBGM();
    }

    private void LoadFirst()
    {

        //если пришло с геймплея, то вкладка с которой перешел
        if (CrossSceneData.instance.missionsMenuLoad)
        {
            CrossSceneData.instance.missionsMenuLoad = false;
            EnableMissionsMenu();
        }
        else if (CrossSceneData.instance.upgradeMenuLoad)
        {
            CrossSceneData.instance.upgradeMenuLoad = false;
            EnableUpgradeMenu();
        }
    }

    public void EnableMainsMenu()
    {
        SetCurrMenu(mainMenu);

        DisableAll();
        mainMenu.SetActive(true);
    }

    public void EnableCreditsMenu()
    {
        SetCurrMenu(creditsMenu);
        DisableAll();
        creditsMenu.SetActive(true);
    }

    public void EnableWorldsMenu()
    {
        SetCurrMenu(worldsMenu);

        DisableAll();
        UpgradesReminderCtr.instance.UpdateReminder();
        worldsMenu.SetActive(true);
    }

    public void EnableMissionsMenu()
    {
        SetCurrMenu(missionsMenu);

        DisableAll();
        missionsMenu.SetActive(true);
    }

    public void EnableUpgradeMenu()
    {
        SetCurrMenu(upgradeMenu);

        DisableAll();
        upgradeMenu.SetActive(true);
    }

    public void EnableDailyQuestMenu()
    {
        // Overlay: DisableAll is not called, so the panel underneath stays visible and becomes
        // current again when this one is popped.
        SetCurrMenu(dailyQuestMenu);
        DailyQuestCtr.instance.UpdateBars();
        dailyQuestMenu.SetActive(true);
    }

    public void EnableStoreMenu()
    {
        SetCurrMenu(storeMenu);
        storeMenu.SetActive(true);
    }

    public void EnableComingSoonMenu()
    {
        SetCurrMenu(comingSoonMenu);
        comingSoonMenu.SetActive(true);
    }

    /// <summary>
    /// If the current panel is an overlay, it is popped first so the collect panel replaces it
    /// instead of stacking on it. For example, when this is called with the daily quest panel open,
    /// that panel closes and the panel beneath it is pushed under the collect panel. canEnableLast
    /// stays false until EnLast closes the collect panel.
    /// </summary>
    public void EnableCollectMenu(int coins, bool silver = false)
    {
        canEnableLast = false;
        if (currMenu != mainMenu && currMenu != worldsMenu && currMenu != upgradeMenu
            && currMenu != missionsMenu && currMenu != creditsMenu)
        {
            currMenu.SetActive(false);
            lastMenus[lastMenus.Count - 1].SetActive(true);
            currMenu = lastMenus[lastMenus.Count - 1];
            lastMenus.RemoveAt(lastMenus.Count - 1);
        }

        SetCurrMenu(CollectMenu);
        collectMenuCoinsText.text = coins.ToString();
        collectMenu.silver = silver;
        CollectMenu.SetActive(true);
    }

    public void EnableRemindSilverChestMenu()
    {
        SetCurrMenu(remindSilverChestMenu);
        remindSilverChestMenu.SetActive(true);
    }

    public void EnableLastMenu()
    {
        // The daily quest and store panels are checked first because they have hide animations;
        // the pop waits 0.6 seconds so the animation can play.
        if (dailyQuestMenu.activeInHierarchy)
        {
            dailyQuestAnims.SetTrigger("hide");
            StartCoroutine("EnableLast", 0.6f);
        }

        else if(storeMenu.activeInHierarchy)
        {
            storeMenuAnims.SetTrigger("hide");
            StartCoroutine("EnableLast", 0.6f);
        }
        else
        {
            EnLast();
        }
    }

    /// <summary>
    /// The pop happens only when no ClickableButton press is in progress and no other back step is
    /// pending; any other request is dropped, not queued.
    /// </summary>
    IEnumerator EnableLast(float delay = 0)
    {
        if (!ClickableButton.pressed && canEnableLast)
        {
            canEnableLast = false;
            yield return new WaitForSeconds(delay);
            EnLast();
        }
        
    }

    private void EnLast()
    {
        // The main menu has no panel to return to, so a back request there quits the application.
        if(currMenu != mainMenu)
        { 
            currMenu.SetActive(false);
            lastMenus[lastMenus.Count - 1].SetActive(true);
            currMenu = lastMenus[lastMenus.Count - 1];
            lastMenus.RemoveAt(lastMenus.Count - 1);
            canEnableLast = true;
            // Resets the shared press flag so that buttons and Escape respond again after the pop.
            ClickableButton.pressed = false;
        }
        else
        {
            Application.Quit();
            canEnableLast = true;
        }
    }

    public void LoadGameScene()
    {
        canEnableLast = false;
        SoundsCtr.instance.StopMenuBGM();
        loaderMenu.SetActive(true);
        // Loads build index 1 in the background while the loader panel covers the menu;
        // canEnableLast is already false, so Escape cannot navigate during the load.
        SceneManager.LoadSceneAsync(1);
    }

    public void UpdateCoinsText(bool anims = true)
    {
        // Reads the "coins" PlayerPrefs key, which defaults to 0 when unset.
        coinsText.text = PlayerPrefs.GetInt("coins", 0).ToString();
        if (anims)
        {
            coinsAnimator.SetTrigger("update");
        }
        UpgradesReminderCtr.instance.UpdateReminder();
        UpgradesReminderCtr.instance.Recheck();
    }

    /// <summary>
    /// Hides only the main, worlds, upgrade and missions panels; overlays are left as they are.
    /// </summary>
    private void DisableAll()
    {
        mainMenu.SetActive(false);
        worldsMenu.SetActive(false);
        upgradeMenu.SetActive(false);
        missionsMenu.SetActive(false);
    }

    private void SetCurrMenu(GameObject menu)
    {
        // The previous panel is pushed even when it is the same panel, so opening a panel twice
        // leaves it on the stack twice.
        lastMenus.Add(currMenu);
        currMenu = menu;
    }

    public void ResetData()
    {
        // Clears every PlayerPrefs key, then reloads build index 0 so that all scripts start again
        // from the defaults.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(0);
    }

    private void Update()
    {
        //если нажата кнопка назад
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (!ClickableButton.pressed && canEnableLast)
            {
                EnableLastMenu();
            }
        }
    }
}
