using UnityEngine;

public class ClickableButton : MonoBehaviour
{
    /// <summary>
    /// True while a button press is being handled; back navigation waits for it.
    /// </summary>
    public static bool pressed;
}
