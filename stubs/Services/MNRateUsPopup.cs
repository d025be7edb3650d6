// Stand-in for the native rate-us dialog plug-in: Show writes the dialog and keeps it open; the
// player's answer (example/'s "popup" command) calls the listener for that button.
using System;
using System.Collections.Generic;

public class MNRateUsPopup
{
    public static MNRateUsPopup current;
    readonly string title, message;
    readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public MNRateUsPopup(string title, string message, string rate, string decline, string remind)
    {
        this.title = title;
        this.message = message + " [" + rate + " | " + decline + " | " + remind + "]";
    }

    public void SetAppleId(string appleId)
    {
    }

    public void SetAndroidAppUrl(string androidAppUrl)
    {
    }

    public void AddRateUsListener(Action callback) => listeners["rate"] = callback;
    public void AddDeclineListener(Action callback) => listeners["decline"] = callback;
    public void AddRemindListener(Action callback) => listeners["remind"] = callback;
    public void AddDismissListener(Action callback) => listeners["dismiss"] = callback;

    public void Show()
    {
        current = this;
        Console.WriteLine("dialog: " + title + ": " + message);
    }

    /// <summary>The player presses "rate", "decline", "remind" or "dismiss"; the dialog closes.</summary>
    public static void Answer(string button)
    {
        MNRateUsPopup popup = current;
        current = null;
        popup?.listeners[button]();
    }
}
