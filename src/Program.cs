// The game's start: registers the scenes and Resources, opens the menu, then plays by
// typed commands from standard input until its end.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string usage = "commands: click NAME | drag X1 Y1 X2 Y2 | wait SECONDS | look";

    public static void Main()
    {
        Scenes.Register();
        // LoadScene only records the index, and the menu is built by the Frame that follows, so
        // its objects exist before the first command is read.
        SceneManager.LoadScene(0);
        Engine.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    public static void Run(string line)
    {
        // A blank line yields no words and falls through the empty case to the usage text.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Invariant culture reads "0.5" the same under any locale. A bad number throws
        // FormatException and a missing word throws IndexOutOfRangeException, and both are caught
        // below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "click":
                    // What the event system does for a click on a UI Button.
                    var button = GameObject.Find(words[1])?.GetComponent<Button>();
                    if (button == null) Console.WriteLine("no button " + words[1]);
                    else { button.onClick.Invoke(); Engine.Frame(); }
                    break;
                case "drag":
                    // Press and release go in separate frames because Frame clears both mouse
                    // flags at its end, so scripts see the press at X1 Y1 and then the release at
                    // X2 Y2.
                    Engine.Mouse(new Vector3(Number(1), Number(2), 0), true);
                    Engine.Frame();
                    Engine.Mouse(new Vector3(Number(3), Number(4), 0), false);
                    Engine.Frame();
                    break;
                case "wait":
                    // Seconds become whole frames at the fixed step: wait 1 gives 1 / 0.02 = 50
                    // frames, and zero or negative seconds run none.
                    for (int frames = (int)Math.Round(Number(1) / Time.deltaTime); frames > 0; frames--)
                        Engine.Frame();
                    break;
                case "look":
                    Look();
                    break;
                default:
                    Console.WriteLine(usage);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(usage);
        }
    }

    static void Look()
    {
        Console.WriteLine("scene " + Engine.Scene);
        foreach (var obj in Engine.Objects)
        {
            // The first of renderer, camera or text decides the last field, and colours go through
            // Color32 so they print as 0 to 255.
            var shown = obj.GetComponent<Renderer>() is Renderer renderer ? renderer.material.name + " " + (Color32)renderer.material.color
                : obj.GetComponent<Camera>() is Camera camera ? "background " + (Color32)camera.backgroundColor
                : obj.GetComponent<Text>() is Text text ? "text \"" + text.text + "\""
                : "";
            Console.WriteLine($"{obj.name} {obj.tag} {obj.transform.position} {obj.transform.rotation} {shown}");
        }
    }
}
