// The start: builds the scenes, then runs the game on touches read from standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Boot must come before the first command. It registers and loads the menu scene, so the
        // first line read can already find the menu's objects.
        Scenes.Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets repeated spaces separate words, and a blank line gives no
            // words at all. Any exception, such as an unknown verb, a missing number or a name not
            // found, is printed, and the loop reads the next line.
            try { Touch.Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
    }
}

// The engine's input and screen: a touch goes to the active object of that name, then a frame runs.
public static class Touch
{
    public static void Command(string[] words)
    {
        if (words.Length == 0) return;
        // Every word after the verb is joined back with single spaces. So "tap  Play" still
        // targets "Play", but a name that itself contains two spaces can never be matched.
        string name = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "tap": Tap(name); break;
            case "press": Press(name); break;
            case "release": Release(name); break;
            // The numbers are read at fixed positions, so "stick 1" with no second number throws
            // and Main prints the error. Stick only sets the axes and runs no frame. "wait 1" runs
            // 1 / 0.02 = 50 frames.
            case "stick": Stick(Number(words[1]), Number(words[2])); break;
            case "wait": Engine.Run(Number(words[1])); break;
            case "show": Show(); break;
            default: throw new ArgumentException("unknown command: " + words[0]);
        }
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "0.5" reads the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// A tap sends down and up to one object before a single frame. Press and release split these
    /// across commands, so a "wait" in between runs frames with the control held.
    /// </summary>
    public static void Tap(string name) => Pointer(name, true, true);
    public static void Press(string name) => Pointer(name, true, false);
    public static void Release(string name) => Pointer(name, false, true);

    static void Pointer(string name, bool down, bool up)
    {
        // Find only returns active objects, so a hidden panel or hidden car button cannot be
        // touched until something shows it.
        GameObject target = GameObject.Find(name) ?? throw new ArgumentException("nothing active is named " + name);
        if (down) foreach (var handler in target.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
        if (up) foreach (var handler in target.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
        Button button = target.GetComponent<Button>();
        // A click needs both halves in one call and an interactable Button. A press followed by a
        // release sends both pointer events but never invokes onClick.
        if (down && up && button != null && button.interactable) button.onClick?.Invoke();
        // One frame runs after every touch, so the touch's effects are already applied when the
        // next command reads state.
        Engine.Step();
    }

    public static void Stick(float horizontal, float vertical)
    {
        CnInputManager.SetAxis("Horizontal", horizontal);
        CnInputManager.SetAxis("Vertical", vertical);
    }

    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
            Console.WriteLine($"text {text.gameObject.name}: {text.text}");
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
            Console.WriteLine($"button {button.gameObject.name}: " + (button.interactable ? "can be pressed" : "can't be pressed"));
        // Objects left with the "Untagged" tag, which is Make's default in Scenes, are not listed.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.tag != "Untagged"))
            Console.WriteLine($"{t.gameObject.tag} {t.gameObject.name} at {t.position}");
    }
}
