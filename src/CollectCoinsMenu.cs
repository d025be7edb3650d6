/*
 * Collect refreshes the menu's coin text, then calls EnableLastMenu.
 */
using UnityEngine;

public class CollectCoinsMenu : MonoBehaviour
{
    public int coins;
    public bool silver;

    public void Collect()
    {
        MenuSceneUICTR.instance.UpdateCoinsText();
        MenuSceneUICTR.instance.EnableLastMenu();
    }
}
