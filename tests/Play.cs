using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Plays the start's own scenes through its typed commands, as a player would.
public class Play
{
    public readonly StringWriter printed = new StringWriter();

    // A new program: the start's scenes with Random seeded, a best score of 0, the scene open.
    public Play(int scene, int seed)
    {
        // Count reads this capture, so sounds have to be printed as "sound Name" lines.
        Console.SetOut(printed);
        // The seed is set before the scene is built, so each test's spawns come out the same every
        // run.
        UnityEngine.Random.InitState(seed);
        PlayerPrefs.SetInt("Highscore", 0);
        // Statics outlive a scene, so each test resets them here.
        PlayerBehaviour.tempInt = 0;
        GameController.storedTimeToSpawn = 0;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // This first frame makes the first hazard and pickup exist before a test looks for them.
        Engine.Frame();
    }

    public void Do(string command) => Program.Run(command);

    public int Count(string text) => printed.ToString().Split('\n').Count(line => line.Trim() == text);

    public static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static Color32 ColourOf(GameObject obj) => obj.GetComponent<Renderer>().material.color;

    /// <summary>
    /// This gives -1 unless the position equals an entry of pathNum exactly, so it is read only
    /// after a move ends.
    /// </summary>
    public static int PathOf(GameObject obj) => Array.IndexOf(PlayerBehaviour.pathNum, obj.transform.position);

    public static int DarkPath() => Enumerable.Range(0, 9).FirstOrDefault(i => GameObject.Find("Path" + (i + 1)) is GameObject path && ColourOf(path).r == 54, -1);

    public void Swipe(int dx, int dy)
    {
        Do($"drag 300 300 {300 + dx} {300 + dy}");
        Do("wait 0.4");
    }

    // Swipes across, then up or down, to path index `to`.
    public void Walk(int to)
    {
        int from = PathOf(GameObject.Find("Player"));
        // From 4 to 0: dx = 0 - 1 = -1 gives one left swipe. dy = 1 - 0 = 1 gives one up swipe,
        // because a positive dy goes to the far row.
        for (int dx = to % 3 - from % 3; dx != 0; dx -= Math.Sign(dx)) Swipe(100 * Math.Sign(dx), 0);
        for (int dy = from / 3 - to / 3; dy != 0; dy -= Math.Sign(dy)) Swipe(0, 100 * Math.Sign(dy));
    }

    // Runs frames until the condition holds, for at most the given seconds.
    public bool Until(Func<bool> condition, float seconds)
    {
        for (int frames = (int)(seconds / Time.deltaTime); frames > 0 && !condition(); frames--) Engine.Frame();
        return condition();
    }

    // Waits for the darkened path, then steps onto it.
    public void TakePowerUp()
    {
        // 41 s covers the 40 s darkening. If the round ends first, there is no walk.
        if (Until(() => Engine.Scene != 1 || DarkPath() >= 0, 41) && Engine.Scene == 1) Walk(DarkPath());
    }

    // How far a hazard flies along its heading in the given seconds (negative when it flies back).
    public float Flown(Transform hazard, float seconds)
    {
        var from = hazard.position;
        Do("wait " + seconds);
        var heading = hazard.right;
        var flown = hazard.position - from;
        // This is the flight dotted with the unit heading in x and z, so the result is a signed
        // distance.
        return flown.x * heading.x + flown.z * heading.z;
    }
}
