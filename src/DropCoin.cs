/*
 * Shows a collected-coin count on a UI text with a plus prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropCoin : MonoBehaviour
{
    public Text countText;

    public void UpdateCountText(int count)
    {
        countText.text = "+"+ count;
    }
}
