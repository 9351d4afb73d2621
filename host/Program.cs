/*
 * Turns each input line into a command word, an object name and the rest of the line, and runs it
 * against the live scene between Loop frames. Named finds objects by name in Loop.All order,
 * Active also requires activeInHierarchy, and Part also requires a component, so a bad lookup ends
 * in a message that Main prints before the frame still runs. Pointer, text, dropdown and drag
 * commands change components directly, and show prints an indented tree of names, state, text and
 * layout.
 */
using System.Globalization;
using System.Text;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: loads scene 0, runs frames, and delivers the commands typed on standard input, one
/// a line, as a user's taps. Every command is followed by one frame.
/// </summary>
static class Program
{
    /// <summary>
    /// Seconds per frame, so 40 frames make a second; wait uses it to turn seconds into frames.
    /// </summary>
    const float FrameLength = 0.025f;

    static void Main()
    {
        // Registration order is the build index, so Loading is scene 0 and App is scene 1.
        Loop.Scenes.Add(Scenes.Loading);
        Loop.Scenes.Add(Scenes.App);
        Loop.Load(0);
        // The first frame loads scene 1, the second starts its scripts.
        Loop.Frame(FrameLength);
        Loop.Frame(FrameLength);

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // The limit of 3 keeps spaces in the rest: "type LoginUsernameInputField a b" gives
            // rest "a b". An empty line gives the single word "", which Run ignores.
            string[] words = line.Trim().Split(' ', 3);
            try
            {
                Run(words[0], words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
            }
            catch (Exception e)
            {
                // Parse errors, unknown names and inactive targets land here, and the loop goes on
                // to the command's frame.
                Console.WriteLine("Error: " + e.Message);
            }
            Loop.Frame(FrameLength);
        }
    }

    static void Run(string command, string name, string rest)
    {
        switch (command)
        {
            case "":
                break;
            case "click":
                GameObject target = Active(name);
                PointerDown(target);
                PointerUp(target);
                // onClick is invoked directly after the pointer pair. An object without a Button
                // still gets the pointer calls.
                target.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "press":
                PointerDown(Active(name));
                break;
            case "release":
                PointerUp(Active(name));
                break;
            case "type":
                // A missing rest is "", so "type NAME" alone clears the field.
                Part<InputField>(name).text = rest;
                break;
            case "choose":
                // Takes an option index. For CreateStateDropdown, 0 is the "State" entry and 1 is
                // AL.
                Part<Dropdown>(name).value = int.Parse(rest);
                break;
            case "drag":
                // Invariant culture makes "-200.5" parse with a dot on every locale.
                Drag(Part<ScrollRectSnap>(name), float.Parse(rest, CultureInfo.InvariantCulture));
                break;
            // "wait 1" gives round(1 / 0.025) - 1 = 39 frames here, plus the command's frame for
            // 40. Any time under 0.0375 rounds to 0 or 1 frame and adds none.
            case "wait":
                // The command's own frame ends the wait.
                for (int frames = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / FrameLength) - 1; frames > 0; --frames)
                    Loop.Frame(FrameLength);
                break;
            case "show":
                // Unlike click, show needs no active object, so inactive panels can be listed.
                Show(Named(name), "");
                break;
            default:
                throw new Exception("unknown command " + command + "; use click, press, release, type, choose, drag, wait, show or quit");
        }
    }

    static void PointerDown(GameObject gameObject)
    {
        // Set before the handler runs, so show marks the target "selected" afterwards.
        EventSystem.current.currentSelectedGameObject = gameObject;
        gameObject.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
    }

    static void PointerUp(GameObject gameObject)
    {
        gameObject.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
    }

    /// <summary>Moves the content that snap scrolls by distance along its axis, between a drag's begin and end.</summary>
    static void Drag(ScrollRectSnap snap, float distance)
    {
        snap.OnBeginDrag(new PointerEventData());
        Vector2 position = snap.panel.anchoredPosition;
        // Only one axis moves: y for a vertical snap, else x.
        snap.panel.anchoredPosition = snap.verticalScroll ? new Vector2(position.x, position.y + distance) : new Vector2(position.x + distance, position.y);
        snap.OnEndDrag(new PointerEventData());
    }

    /// <summary>The object called NAME, or with NAME#K the K-th of that name in scene order.</summary>
    static GameObject Named(string name)
    {
        string[] parts = name.Split('#');
        // K counts from 1, so "AdButton#2" is the second of that name. A K that is not a number
        // throws, and the message is printed.
        int k = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // All lists roots in order, each followed by its subtree depth first, so K follows build
        // order.
        GameObject found = Loop.All().Where(o => o.name == parts[0]).Skip(k - 1).FirstOrDefault();
        return found ?? throw new Exception("no object " + name);
    }

    static GameObject Active(string name)
    {
        GameObject found = Named(name);
        // activeInHierarchy is false when any ancestor is inactive, even if the object's own flag
        // is set.
        return found.activeInHierarchy ? found : throw new Exception(name + " is not active");
    }

    static T Part<T>(string name) where T : class
    {
        // The class constraint lets the null result of GetComponent fall through to the exception.
        return Active(name).GetComponent<T>() ?? throw new Exception(name + " has no " + typeof(T).Name);
    }

    static void Show(GameObject gameObject, string indent)
    {
        StringBuilder line = new StringBuilder(indent + gameObject.name);
        if (!gameObject.activeSelf)
            line.Append(" inactive");
        if (EventSystem.current.currentSelectedGameObject == gameObject)
            line.Append(" selected");
        Text text = gameObject.GetComponent<Text>();
        InputField field = gameObject.GetComponent<InputField>();
        if (text != null)
            line.Append(Quote(text.text) + " " + text.color);
        if (field != null)
            line.Append(Quote(field.text));
        RectTransform rect = gameObject.transform;
        line.Append(" at " + rect.anchoredPosition + " size " + rect.sizeDelta);
        // Printed only when it differs from the default centre of (0.5, 0.5), which keeps most
        // lines short.
        if (rect.anchorMax.x != 0.5f || rect.anchorMax.y != 0.5f)
            line.Append(" anchorMax " + rect.anchorMax);
        Console.WriteLine(line);
        for (int i = 0; i < rect.childCount; ++i)
            Show(rect.GetChild(i).gameObject, indent + "  ");
    }

    static string Quote(string text)
    {
        // Newlines are escaped so each object stays on one output line. Null text prints as "".
        return " \"" + (text ?? "").Replace("\n", "\\n") + "\"";
    }
}
