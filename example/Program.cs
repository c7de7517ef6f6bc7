// The start of the game: this program does the host's part, what Unity and the scene files would
// do. It puts the scenes in the build list (Scenes.cs builds them), loads RoomScene, runs frames,
// and turns typed commands into touches over frames for FingersScript, as a player's fingers would.
// After each command it prints one status line. Everything the game does, its own classes do.
using System;
using System.Globalization;
using System.Text;
using Calsaza;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private const string Usage =
        "commands: tap NAME | tap X Y | swipe left|right | pinch F | pan DX DY | slot N | wait S";

    private static readonly Vector2 Center = new Vector2(Screen.width / 2f, Screen.height / 2f);

    public static int Main()
    {
        Scenes.AddToBuildList();
        SceneManager.LoadScene("RoomScene");
        EngineHost.Run(1f);
        Console.WriteLine(Status());

        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            if (echo)
            {
                Console.WriteLine("> " + line);
            }
            string error = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Console.WriteLine(error ?? Status());
        }
        return 0;
    }

    // Runs one command; returns null when done, else what to print instead of the status.
    private static string Command(string[] words)
    {
        float a = 0f, b = 0f;
        bool one = words.Length == 2 && Number(words[1], out a);
        bool two = words.Length == 3 && Number(words[1], out a) && Number(words[2], out b);
        switch (words[0])
        {
            case "tap" when two:
                Gesture(0, t => new[] { new Vector2(a, b) });
                return null;
            case "tap" when words.Length == 2:
                GameObject target = Find(words[1]);
                if (target == null)
                {
                    return "no object named " + words[1];
                }
                Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
                Gesture(0, t => new[] { new Vector2(point.x, point.y) });
                return null;
            case "swipe" when words.Length == 2 && (words[1] == "left" || words[1] == "right"):
                // One finger moving 1.5 inches sideways.
                float length = (words[1] == "right" ? 1.5f : -1.5f) * Screen.dpi;
                Gesture(6, t => new[] { Center + new Vector2(length * t, 0f) });
                return null;
            case "pinch" when one && a > 0f:
                // Two fingers whose spacing goes from 200 pixels to 200 * F.
                Gesture(6, t =>
                {
                    float half = 100f * (1f + (a - 1f) * t);
                    return new[] { Center - new Vector2(half, 0f), Center + new Vector2(half, 0f) };
                });
                return null;
            case "pan" when two:
                Gesture(6, t =>
                {
                    Vector2 move = new Vector2(a * t, b * t);
                    return new[] { Center + move - new Vector2(100f, 0f), Center + move + new Vector2(100f, 0f) };
                });
                return null;
            case "slot" when one && a >= 0f && a < Scenes.InventoryDisplay.inventoryPanel.childCount:
                // What the slot's button does when clicked.
                Scenes.InventoryDisplay.InventoryItemClick((int)a);
                EngineHost.Frame();
                return null;
            case "wait" when one:
                EngineHost.Run(a);
                return null;
            default:
                return Usage;
        }
    }

    private static bool Number(string text, out float value)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    // Fingers down at at(0), moved over the steps to at(1), one frame each, then lifted.
    private static void Gesture(int steps, Func<float, Vector2[]> at)
    {
        Vector2[] points = null;
        for (int i = 0; i <= steps; i++)
        {
            points = at(steps == 0 ? 0f : (float)i / steps);
            EngineHost.SetTouches(Touches(points, i == 0 ? TouchPhase.Began : TouchPhase.Moved));
            EngineHost.Frame();
        }
        EngineHost.SetTouches(Touches(points, TouchPhase.Ended));
        EngineHost.Frame();
        EngineHost.SetTouches();
        EngineHost.Frame();
    }

    private static Touch[] Touches(Vector2[] points, TouchPhase phase)
    {
        var touches = new Touch[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            touches[i] = new Touch { fingerId = i, position = points[i], phase = phase };
        }
        return touches;
    }

    // An object of the active scene by name, active or not.
    private static GameObject Find(string name)
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name)
                {
                    return t.gameObject;
                }
            }
        }
        return null;
    }

    private static string Status()
    {
        string room = "none";
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.activeSelf && root.GetComponent<Room>() != null)
            {
                room = root.name;
            }
        }
        RoomViewManager view = RoomViewManager.Instance;
        string size = Camera.main.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture);
        Vector3 p = Camera.main.transform.position;
        string camera = string.Format(CultureInfo.InvariantCulture, "({0:0.00},{1:0.00},{2:0.00})", p.x, p.y, p.z);
        TMPro.TextMeshProUGUI text = RoomMenuProxy.Instance?.messageText;
        bool shown = text != null && text.transform.parent.gameObject.activeSelf;
        StatefulObject door = Find("Door")?.GetComponent<StatefulObject>();
        string closeup = view.closeupCamera.IsCloseup ? "yes" : "no";
        return $"room={room} view={view.rotationScheduler.CurRotation} closeup={closeup} size={size}"
            + $" camera={camera}"
            + $" inventory=[{Inventory()}] message={(shown ? "\"" + text.text + "\"" : "none")}"
            + $" door={(door != null ? door.CurrentState.ToString() : "none")}";
    }

    // The inventory as its slots show it: the item's sprite name, * on the selected slot.
    private static string Inventory()
    {
        InventoryDisplay display = Scenes.InventoryDisplay;
        var items = new StringBuilder();
        for (int i = 0; display != null && i < display.inventoryPanel.childCount; i++)
        {
            Transform slot = display.inventoryPanel.GetChild(i);
            Image item = slot.GetChild(0).GetComponent<Image>();
            if (item.enabled)
            {
                items.Append(items.Length > 0 ? " " : "").Append(item.sprite != null ? item.sprite.name : "?");
                items.Append(slot.GetComponent<Image>().sprite == display.onBorder ? "*" : "");
            }
        }
        return items.ToString();
    }
}
