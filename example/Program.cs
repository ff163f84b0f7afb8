/*
 * Drives the game from standard input. Load registers both scene builders and flushes at once, so
 * the splash exists before the first report. After that, each line either runs frames or, on the
 * game scene, calls the ClockController method of that name through reflection. After every line
 * that did something, Show prints the scene, Time.time, the visible panels, the game scene's
 * score, holes, hands and players, and any sounds recorded since the last report.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: runs the game from its splash, one line of standard input at a time, and prints what
/// a player would see after each line.
/// </summary>
public static class Program
{
    static readonly string[] Buttons = { "OpenTutorial", "OpenClock", "GoToMenuSkin", "GotoCreditsPanel",
        "GotoSecondPageCredits", "GoBackCreditsPanel", "QuitGame" };

    public static int Main(string[] args)
    {
        string keyboardPlayer = args.FirstOrDefault();
        // Only the first argument is read. Any value other than the two movement script names
        // exits with code 2 before a scene is built.
        if (keyboardPlayer != null && keyboardPlayer != "moveWASD" && keyboardPlayer != "moveWasdAnimatori")
        {
            Console.Error.WriteLine("usage: example [moveWASD | moveWasdAnimatori] < input");
            return 2;
        }
        Load("Splash", keyboardPlayer);
        Show();
        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // A leading number always wins: "50 W Horizontal=1" runs 50 frames with W held and the
            // Horizontal axis at 1, and a bare "0" just prints the state again.
            if (int.TryParse(words[0], out int frames))
                Run(frames, words.Skip(1).ToArray());
            else if (Host.Scene == "GameScene" && Buttons.Contains(words[0]))
                typeof(ClockController).GetMethod(words[0]).Invoke(Scenes.Clock, null);
            else
            {
                // An unrecognised line prints this hint and skips Show, so the state is not
                // printed again.
                Console.WriteLine("unknown: " + line + " (N [inputs] to run frames, or one of: " + string.Join(" ", Buttons) + ")");
                continue;
            }
            Show();
        }
        if (Application.HasQuit)
            Console.WriteLine("the game quit");
        return 0;
    }

    // Registers the scenes and loads the first one, as the host does when the game starts.
    public static void Load(string scene, string keyboardPlayer = null)
    {
        Scenes.Register(keyboardPlayer);
        SceneManager.LoadScene(scene);
        Host.Flush();
    }

    // Runs frames holding the inputs named: a key, Mouse0, a button, or an axis as Name=value.
    public static void Run(int frames, params string[] inputs)
    {
        foreach (string input in inputs)
        {
            string[] axis = input.Split('=');
            // A token sets an axis only when it has exactly one '=' and an invariant-culture float
            // after it. Anything else, even "X=abc", is held as a name.
            if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                Input.Axes[axis[0]] = value;
            else
                Input.Held.Add(input);
        }
        for (int i = 0; i < frames && !Application.HasQuit; i++)
            Host.Frame();
        // The last frame recorded these names as held. So, in the next line's first frame, a name
        // not held again reads as released, and one held again does not read as newly pressed.
        Input.Held.Clear();
        Input.Axes.Clear();
    }

    static void Show()
    {
        string time = Time.time.ToString("F2", CultureInfo.InvariantCulture);
        if (Host.Scene == "Splash")
            Console.WriteLine($"[{Host.Scene} {time} s] fade alpha {Scenes.Fade.GetComponent<Image>().color.a.ToString("F3", CultureInfo.InvariantCulture)}");
        else
            Console.WriteLine($"[{Host.Scene} {time} s] camera at {Scenes.Clock.Camera.position}");
        Console.WriteLine("  shown: " + string.Join(" ", Scenes.Panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        if (Host.Scene == "GameScene")
        {
            Console.WriteLine("  score: " + Scenes.Score.text);
            // Child 0 of a hole is its mesh, so a second child means its gear is still there.
            foreach (Transform hole in Scenes.Spawn.transform)
            {
                if (hole.gameObject.activeSelf)
                    Console.WriteLine("  hole at " + hole.position + (hole.childCount > 1 ? ", gear at " + hole.GetChild(1).position : ", gear taken"));
            }
            Console.WriteLine($"  hands: corta {Hand(Scenes.Corta)}, lunga {Hand(Scenes.Lunga)}");
            Console.WriteLine("  players: " + string.Join(", ", new[] { Scenes.Red, Scenes.Blue, Scenes.Keyboard }.Where(p => p != null)
                .Select(p => p.name + " at " + p.transform.position + (p.GetComponent<PickUp>()?.IsDragging == true ? " carrying a gear" : ""))));
        }
        if (AudioSource.Played.Count > 0)
            Console.WriteLine("  sounds: " + string.Join("; ", AudioSource.Played));
        AudioSource.Played.Clear();
    }

    static string Hand(ClockHandBehaviour hand)
    {
        Vector3 f = hand.transform.forward;
        // Heading about the vertical axis, from +z toward +x. Forward (1, 0, 0) gives 90, and (-1,
        // 0, 0) gives -90, which the +360 and % 360 turn into 270.
        double angle = (Math.Atan2(f.x, f.z) * 180 / Math.PI + 360) % 360;
        return angle.ToString("F1", CultureInfo.InvariantCulture) + " deg" + (hand.IsTooNear ? " (too near)" : "");
    }
}
