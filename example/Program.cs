// The start: does Unity's part for the main scene. It builds the scene, runs 60 frames a second of
// game time and reads player input from standard input, one command a line; after each command it
// prints what the screen shows and what the stand-ins were asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Session
{
    /// <summary>
    /// tap uses this point, which is in the canvas's coordinate space: the middle of its 1080 width
    /// and 700 up.
    /// </summary>
    public static readonly Vector3 PlayArea = new Vector3(540, 700, 0);
    /// <summary>
    /// This counts the Application.OpenedURLs entries already printed. Screen prints only the newer
    /// ones and moves it forward, and Start resets it.
    /// </summary>
    static int urlsShown;

    /// <summary>Language and save folder from the environment, then the scene and its first frame.</summary>
    public static void Start(string language, string saveFolder)
    {
        // Any language starting with "zh" gives Chinese Simplified. Anything else gives English,
        // including an unset LANG, which Main turns into "".
        Application.systemLanguage = language.StartsWith("zh") ? SystemLanguage.ChineseSimplified : SystemLanguage.English;
        Application.persistentDataPath = saveFolder;
        urlsShown = 0;
        MainScene.Build();
        // Start ends with one frame, so the screen that Main prints first already shows the scene
        // after it has run.
        Host.Frame();
    }

    /// <summary>Runs one command and returns what the screen shows after it.</summary>
    public static string Do(string line)
    {
        // Leading spaces are dropped, but trailing ones stay in rest. "wait 1.5" splits into
        // "wait" and "1.5".
        string[] parts = line.TrimStart().Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "tap":
                // A tap is a press frame followed by a release frame at PlayArea, never over UI.
                Pointer(true, false, PlayArea, false);
                Pointer(false, true, PlayArea, false);
                break;
            case "down":
                Pointer(true, false, Point(rest), false);
                break;
            case "move":
                // Unlike Pointer, this sets only the second flag, so it is neither a press nor a
                // release.
                Host.SetPointer(false, true, false, Point(rest), false);
                Host.Frame();
                break;
            case "up":
                Pointer(false, true, Point(rest), false);
                break;
            case "click":
                string refused = Click(rest);
                // A refused click runs no frame, and the reason is printed above the screen.
                if (refused != null) return refused + "\n" + Screen();
                break;
            case "answer":
                // A non-number throws here, and since Main catches nothing, the run ends. The same
                // holds for wait.
                HEPlatform.Answer(int.Parse(rest));
                Host.Frame();
                break;
            case "wait":
                Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            case "key":
                // The key is always Escape, whatever follows the command.
                Host.SetKeyDown(KeyCode.Escape);
                Host.Frame();
                break;
            case "app":
                // Only "pause" pauses; any other text resumes.
                Host.ApplicationPause(rest == "pause");
                Host.Frame();
                break;
            default:
                // An unknown command runs no frame and prints no screen.
                return "unknown command: " + line;
        }
        return Screen();
    }

    static void Pointer(bool down, bool up, Vector3 point, bool overUI)
    {
        // Down is passed for both of the first two flags, so a press is also held; a release sets
        // neither.
        Host.SetPointer(down, down, up, point, overUI);
        Host.Frame();
    }

    static Vector3 Point(string text)
    {
        string[] xy = text.Split(' ');
        // The coordinates are "x y" separated by one space. With fewer than two parts this throws.
        return new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
    }

    /// <summary>Presses the active button of that name: pointer down over it, the click, pointer up.</summary>
    static string Click(string name)
    {
        // Find returns only active objects, so a button that is hidden or inside a hidden panel
        // counts as absent.
        GameObject obj = GameObject.Find(name);
        Button button = obj == null ? null : obj.GetComponent<Button>();
        if (button == null) return "no active button " + name;
        string refused = "button " + name + " does not take input";
        if (!button.interactable) return refused;
        // Every CanvasGroup from the button up to the root is checked, and any one that is not
        // interactable refuses the click.
        for (Transform t = obj.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return refused;
        }
        Vector3 point = obj.transform.position;
        Pointer(true, false, point, true);
        // The onClick handler runs between the press frame and the release frame, with the pointer
        // over UI in both.
        button.onClick.Invoke();
        Pointer(false, true, point, true);
        return null;
    }

    /// <summary>The active panels with their texts, the player, and what the stand-ins were asked.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Transform panel in MainScene.Canvas.transform)
        {
            if (!panel.gameObject.activeSelf) continue;
            List<string> texts = new List<string>();
            Texts(panel, texts);
            // At most eight texts are printed; with eleven, eight are shown and then "…3 more".
            int shown = Math.Min(texts.Count, 8);
            screen.Append("[" + panel.name + "] " + string.Join(" | ", texts.GetRange(0, shown)) + (shown < texts.Count ? " | …" + (texts.Count - shown) + " more" : "") + "\n");
        }
        // Find skips inactive objects, so no player line appears while the player or InitObj is
        // hidden.
        GameObject player = GameObject.Find("Player");
        if (player != null)
            screen.Append(string.Format(CultureInfo.InvariantCulture, "player y={0:0.00}{1}\n", player.transform.position.y, Time.timeScale == 0 ? " (time stopped)" : ""));
        foreach (string asked in HEKitLog.Entries) screen.Append("asked: " + asked + "\n");
        // Log entries are printed once and then cleared, while quit is printed on every screen
        // after the first quit.
        HEKitLog.Entries.Clear();
        for (; urlsShown < Application.OpenedURLs.Count; urlsShown++) screen.Append("opened: " + Application.OpenedURLs[urlsShown] + "\n");
        if (Application.QuitCount > 0) screen.Append("quit\n");
        return screen.ToString().TrimEnd('\n');
    }

    static void Texts(Transform parent, List<string> texts)
    {
        foreach (Transform child in parent)
        {
            // The check comes before the recursion, so an inactive object hides its whole subtree.
            // A disabled Text still lets its children through.
            if (!child.gameObject.activeSelf) continue;
            Text text = child.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) texts.Add(child.name + ": " + text.text);
            Texts(child, texts);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        string saveFolder = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        // GAME_SAVE_DIR wins when it is set and not empty; otherwise the save folder goes under
        // local application data.
        if (string.IsNullOrEmpty(saveFolder))
            saveFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-example-save");
        Session.Start(Environment.GetEnvironmentVariable("LANG") ?? "", saveFolder);
        Console.WriteLine(Session.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines are skipped without an echo. The echo is trimmed, but Do gets the line
            // as read.
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            Console.WriteLine(Session.Do(line));
        }
    }
}
