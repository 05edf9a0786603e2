/*
 * Drives the level from standard input. Each line is parsed into a duration, held axes, held keys
 * and an optional socket click. The line is then played for that many seconds and followed by one
 * status line. The ship is built once with seed 1, so state carries over from line to line. A line
 * that cannot be parsed goes to standard error and advances no time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the level from lines of "SECONDS [Axis=VALUE ...] [Key ...] [click=N]" and prints a status line after each.
/// </summary>
public static class Program
{
    static readonly string[] axisNames = { "Horizontal", "Vertical", "SlowVertical", "HoriArrows", "VertiArrows" };

    public static void Main()
    {
        Ship ship = Level.Build(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "")
            {
                continue;
            }
            if (!Parse(line, out float seconds, out Dictionary<string, float> axes, out List<KeyCode> keys, out int click))
            {
                Console.Error.WriteLine("cannot read: " + line);
                continue;
            }
            Play(ship, seconds, axes, keys, click);
            Console.WriteLine(Status(ship));
        }
    }

    /// <summary>
    /// Any word it cannot place makes it return false, so one bad word rejects the whole line.
    /// Example: 1.5 Horizontal=-1 Space click=2 gives seconds 1.5, axes {Horizontal: -1}, keys
    /// [Space] and click 2.
    /// </summary>
    public static bool Parse(string line, out float seconds, out Dictionary<string, float> axes, out List<KeyCode> keys, out int click)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        axes = new Dictionary<string, float>();
        keys = new List<KeyCode>();
        click = -1;
        // Main skips blank lines, so words always holds at least the seconds field.
        if (!float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
        {
            return false;
        }
        foreach (string word in words.Skip(1))
        {
            string[] pair = word.Split('=');
            // A click such as click=3 fails the range test and then matches neither an axis nor a
            // key, so the whole line is rejected.
            if (pair.Length == 2 && pair[0] == "click" && int.TryParse(pair[1], out click) && click >= 0 && click < 3)
            {
                continue;
            }
            if (pair.Length == 2 && axisNames.Contains(pair[0]) && float.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                axes[pair[0]] = value;
            }
            else if (Enum.TryParse(word, out KeyCode key) && Enum.IsDefined(key))
            {
                keys.Add(key);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Clicks the socket button as its onClick would, holds the axes and keys for the time, then lets go.
    /// </summary>
    public static void Play(Ship ship, float seconds, Dictionary<string, float> axes, List<KeyCode> keys, int click)
    {
        // The click is applied before any input is set or any frame runs.
        if (click >= 0 && ship.socketCanvas.activeInHierarchy)
        {
            ship.SelectSocket(click);
        }
        else if (click >= 0)
        {
            Console.Error.WriteLine("the socket canvas is hidden: click ignored");
        }
        foreach (KeyValuePair<string, float> axis in axes)
        {
            Input.SetAxis(axis.Key, axis.Value);
        }
        keys.ForEach(k => Input.SetKey(k, true));
        Engine.Run(seconds);
        // All five axes are zeroed, not only the ones this line set, because an axis keeps its
        // value until it is set again.
        axisNames.ToList().ForEach(a => Input.SetAxis(a, 0));
        keys.ForEach(k => Input.SetKey(k, false));
    }

    public static string Status(Ship ship)
    {
        Transform cam = Camera.main.transform;
        // A socket counts as mounted when it has any child. The first child's name is shown,
        // otherwise a dash.
        string mounted = string.Join(",", ship.socket.Select(s => s.childCount > 0 ? s.GetChild(0).gameObject.name : "-"));
        string texts = string.Join(",", ship.bubbleUI.Where(u => u.gameObject.activeSelf).Select(u => u.transform.FindChild("Text").GetComponent<Text>().text));
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} ship={1} vel={2} air={3} slider={4:0.0} cam={5:0.00} at {6} sockets={7} mounted=[{8}] bubbles={9} fish={10} waves={11} texts=[{12}]",
            Time.time, (Vector2)ship.transform.position, ship.rigi.velocity, ship.airUI.text, ship.healthUI.value,
            Camera.main.orthographicSize, (Vector2)cam.position, ship.socketCanvas.activeSelf ? "shown" : "hidden", mounted,
            Object.FindObjectsOfType<BubbleCode>().Length, Object.FindObjectsOfType<DarkCivilian>().Length,
            Object.FindObjectsOfType<WaveWeapon>().Length, texts);
    }
}
