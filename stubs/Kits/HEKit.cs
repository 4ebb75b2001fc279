// Stand-in for the maker's platform kit (HESingleton, HEPlatform, HEGameKit, HEShareKit, HEGspKit,
// HEGameLibEventArgs): no device behind it. Every call is written as a plain line to HEKitLog.Entries;
// a dialog stays open until the host answers it with HEPlatform.Answer; the store never takes money.
using System;
using System.Collections.Generic;

public static class HESingleton<T> where T : new()
{
    private static T instance;
    private static bool made;

    public static T Instance
    {
        get
        {
            if (!made)
            {
                instance = new T();
                made = true;
            }
            return instance;
        }
    }
}

// Stand-in only: what the kits were asked, in order.
public static class HEKitLog
{
    public static List<string> Entries = new List<string>();

    public static void Add(string line)
    {
        Entries.Add(line);
    }

    // Forgets the entries, the open dialog and a pending ad result.
    public static void Clear()
    {
        Entries.Clear();
        HEPlatform.CloseDialog();
        AdManager.Instance.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
    }
}

public static class HEPlatform
{
    // Stand-in only: the dialog on screen (DialogButtons null when none is open).
    public static string DialogTitle;
    public static string DialogMessage;
    public static string[] DialogButtons;
    private static Action<int> dialogCallback;

    public static bool IsDialogOpen
    {
        get { return DialogButtons != null; }
    }

    public static void CleanNotification()
    {
        HEKitLog.Add("clean notifications");
    }

    public static void NotificationMessage(string msg, int id, bool alert)
    {
        HEKitLog.Add("notification: " + msg + " | " + id + " | " + alert);
    }

    public static void ShowDialog(Action<int> callback, string title, string message, params string[] buttons)
    {
        HEKitLog.Add("dialog: " + title + " | " + message + " | " + string.Join(" | ", buttons));
        DialogTitle = title;
        DialogMessage = message;
        DialogButtons = buttons;
        dialogCallback = callback;
    }

    // Stand-in only: the player presses button index of the open dialog; it closes, then the callback runs.
    public static void Answer(int index)
    {
        if (!IsDialogOpen)
        {
            return;
        }
        Action<int> callback = dialogCallback;
        CloseDialog();
        HEKitLog.Add("dialog answer: " + index);
        if (callback != null)
        {
            callback(index);
        }
    }

    internal static void CloseDialog()
    {
        DialogTitle = null;
        DialogMessage = null;
        DialogButtons = null;
        dialogCallback = null;
    }

    public static void ShareWithScreenshot(string message, string url)
    {
        HEKitLog.Add("share: " + message + " | " + url);
    }
}

public static class HEGameKit
{
    public static void ReportScore(long score, string leaderboardId)
    {
        HEKitLog.Add("leaderboard report: " + score + " " + leaderboardId);
    }

    public static void ShowLeaderboard()
    {
        HEKitLog.Add("show leaderboard");
    }

    public static void ShowAchievements()
    {
        HEKitLog.Add("show achievements");
    }

    public static void ReportAchievement(string achievementId, double percent)
    {
        HEKitLog.Add("achievement: " + achievementId);
    }
}

public static class HEShareKit
{
    public static void WXShareImage(string path, int scene)
    {
        HEKitLog.Add("wxshare image: " + path + " | " + scene);
    }

    public static void WXShareAppContent(string title, string description, string imagePath, string url, int scene)
    {
        HEKitLog.Add("wxshare: " + title + " | " + description + " | " + imagePath + " | " + url + " | " + scene);
    }
}

public class HEGameLibEventArgs : EventArgs
{
    // "transaction,result"
    public string Message;

    public HEGameLibEventArgs(string message)
    {
        Message = message;
    }
}

public static class HEGspKit
{
    public static EventHandler<HEGameLibEventArgs> PaymentComplete;

    // The stand-in store answers every request unpaid.
    public static void RequestPayment(string productId)
    {
        HEKitLog.Add("purchase request: " + productId);
        CompletePayment(productId + ",Failed");
    }

    public static void RestoreIAP()
    {
        HEKitLog.Add("restore purchases");
    }

    // Stand-in only: the store reports a result ("transaction,result") to PaymentComplete.
    public static void CompletePayment(string message)
    {
        HEKitLog.Add("purchase result: " + message);
        if (PaymentComplete != null)
        {
            PaymentComplete(null, new HEGameLibEventArgs(message));
        }
    }
}
