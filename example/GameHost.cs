// The host's part: starts the scene, runs the player loop and turns the player's input, one command
// a line, into what the engine would send: clicks, taps, drags, focus changes and quitting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
    public static bool HasQuit;

    public static void Start()
    {
        HasQuit = false;
        GameScene.Build();
        Engine.Step();
        // On a device the game gets the focus once its first frame has run.
        Engine.Broadcast("OnApplicationFocus", true);
    }

    /// <summary>
    /// Runs one command and returns what it prints, if anything.
    /// </summary>
    public static string Execute(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return null;
        }
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return null;
            case "click":
                Find(words[1]).GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
                break;
            case "tap":
                var tapped = Find(words[1]);
                Input.mousePosition = CameraCache.Main.WorldToScreenPoint(tapped.transform.position);
                tapped.SendMessage("OnMouseDown");
                tapped.SendMessage("OnMouseUp");
                break;
            case "drag":
                Drag(Find(words[1]).transform.position, Find(words[2]).transform.position);
                return null;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", words[1] == "on");
                break;
            case "show":
                return Show();
            case "quit":
                Engine.Broadcast("OnApplicationQuit");
                HasQuit = true;
                return null;
            default:
                return "unknown command: " + words[0] + "\n";
        }
        Engine.Step();
        return null;
    }

    // A finger pressed where one object is, moved to where the other is, and lifted.
    static void Drag(Vector3 from, Vector3 to)
    {
        var pressed = HitAt(from);
        if (pressed == null)
        {
            return;
        }
        Input.mousePosition = CameraCache.Main.WorldToScreenPoint(from);
        pressed.SendMessage("OnMouseDown");
        Engine.Step();
        Input.mousePosition = CameraCache.Main.WorldToScreenPoint(to);
        pressed.SendMessage("OnMouseDrag");
        Engine.Step();
        pressed.SendMessage("OnMouseUp");
        Engine.Step();
    }

    // The object whose collider is under the pointer: the nearest one that takes mouse messages,
    // the one drawn last when two are as near.
    static GameObject HitAt(Vector3 point)
    {
        GameObject hit = null;
        float best = 0.6f;
        foreach (var go in All())
        {
            if (!go.activeInHierarchy || !go.GetComponents<MonoBehaviour>().Any(x => Handles(x, "OnMouseDown") || Handles(x, "OnMouseUp")))
            {
                continue;
            }
            float distance = Vector2.Distance(go.transform.position, point);
            if (distance <= best)
            {
                best = distance;
                hit = go;
            }
        }
        return hit;
    }

    static bool Handles(MonoBehaviour behaviour, string message)
    {
        return behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null;
    }

    static string Show()
    {
        var screen = new StringBuilder();
        foreach (var go in All().Where(x => x.activeInHierarchy))
        {
            var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshPro>()?.text;
            if (!string.IsNullOrEmpty(text))
            {
                screen.Append(PathOf(go)).Append(": ").Append(text.Replace("\n", " ")).Append('\n');
            }
        }
        return screen.ToString();
    }

    public static IEnumerable<GameObject> All()
    {
        var stack = new Stack<Transform>(Engine.Roots.Select(x => x.transform).Reverse());
        while (stack.Count > 0)
        {
            var transform = stack.Pop();
            yield return transform.gameObject;
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                stack.Push(transform.GetChild(i));
            }
        }
    }

    static string PathOf(GameObject go)
    {
        var path = go.name;
        for (var parent = go.transform.parent; parent != null; parent = parent.parent)
        {
            path = parent.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// Finds an object by name or by a path of names; "Name#2" is the second of that name.
    /// The first segment may name an object at any depth.
    /// </summary>
    public static GameObject Find(string path)
    {
        var segments = path.Split('/');
        var found = Pick(All(), segments[0]);
        for (int i = 1; i < segments.Length && found != null; i++)
        {
            var children = Enumerable.Range(0, found.transform.childCount).Select(x => found.transform.GetChild(x).gameObject);
            found = Pick(children, segments[i]);
        }
        if (found == null)
        {
            throw new ArgumentException("no object " + path);
        }
        return found;
    }

    static GameObject Pick(IEnumerable<GameObject> candidates, string segment)
    {
        var parts = segment.Split('#');
        var named = candidates.Where(x => x.name == parts[0]).ToList();
        if (parts.Length > 1)
        {
            return named.ElementAtOrDefault(int.Parse(parts[1]) - 1);
        }
        return named.FirstOrDefault(x => x.activeInHierarchy) ?? named.FirstOrDefault();
    }
}
