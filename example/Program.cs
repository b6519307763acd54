// The start program: does the Unity host's part for the game's scripts. It loads MainMenu, then
// reads commands from standard input, one a line, and plays frames and input through the engine
// stand-in until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Scenes are registered before the load so the name MainMenu can be found, and one frame is
    /// played so the menu's objects are built and started before the first command is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Host.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line);
                // A null result prints as an empty line, so every command gets exactly one echo
                // and one reply.
                Console.WriteLine(Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ?? "");
            }
        }
    }

    // Carries out one command; returns what to report, or null.
    public static string Execute(string[] words)
    {
        // Every word after the command becomes a number, with NaN for any word that is not one in
        // invariant form, so "wait 1.5" gives [1.5] and "wait x" gives [NaN]; the numeric cases
        // below reject NaN.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
        // words has at least one entry here, since the line held non-blank text; a command whose
        // guard fails falls through to the unknown-command reply.
        switch (words[0])
        {
            case "wait" when numbers.Length == 1 && !float.IsNaN(numbers[0]):
                Host.Run(numbers[0]);
                return null;
            case "send" when words.Length == 3 || words.Length == 4:
                return Host.Send(words[1], words[2], words.Length == 4 ? words[3] : null);
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                // The key is queued and one frame played, because Host.Frame clears queued keys at
                // its end, so scripts see the release during that frame only.
                Host.KeyUp(key);
                Host.Frame();
                return null;
            case "touch" when (numbers.Length == 4 || numbers.Length == 8) && !numbers.Any(float.IsNaN):
                // Each group of four numbers is one touch: position x and y, then movement dx and
                // dy; "touch 100 200 5 0" makes one touch at (100, 200) that moved 5 right, and
                // eight numbers make two.
                Host.Touch(Enumerable.Range(0, numbers.Length / 4).Select(i => new Touch
                {
                    position = new Vector2(numbers[4 * i], numbers[4 * i + 1]),
                    deltaPosition = new Vector2(numbers[4 * i + 2], numbers[4 * i + 3]),
                    phase = TouchPhase.Moved,
                }).ToArray());
                Host.Frame();
                return null;
            case "show" when words.Length == 1:
                return string.Format(CultureInfo.InvariantCulture, "Money {0}  Lives {1}  Rounds {2}  timeScale {3}  screen {4}x{5}\nactive: {6}",
                    PlayerStats.Money, PlayerStats.Lives, PlayerStats.Rounds, Time.timeScale, Screen.width, Screen.height,
                    string.Join(", ", Host.Objects.Select(o => o.name)));
            case "show" when words.Length == 2:
                GameObject target = Host.Find(words[1]);
                return target == null ? "no active object named " + words[1] : string.Join("\n", target.GetComponents<Component>().Select(Describe));
        }
        return "unknown command: " + string.Join(" ", words);
    }

    // A component's type and public fields.
    static string Describe(Component component)
    {
        if (component is Transform)
        {
            return "Transform: position=" + component.transform.position;
        }
        return component.GetType().Name + ": " + string.Join("  ", component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
            .Select(f => f.Name + "=" + Value(f.GetValue(component))));
    }

    static string Value(object value)
    {
        if (value is UnityEngine.Object)
        {
            // A destroyed or missing Unity object tests false and shows as null; a live one shows
            // its name.
            return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
        }
        if (value is Array)
        {
            // Arrays show only their length, so the three music clips read [3].
            return "[" + ((Array)value).Length + "]";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "null";
    }
}
