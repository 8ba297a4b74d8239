// The player program: starts the splash scene, then reads one command a line until the end of
// input (wait S, tap NAME, swipe X1 Y1 X2 Y2, back, network on|off, screen).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("splash");
        string line;
        // The loop stops when input ends and ReadLine returns null, or once Engine.quit is set,
        // which is checked before the next line is read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Repeated spaces give no empty words, and a blank line yields an empty array, which
            // the switch maps to the empty case and skips.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (a.Length > 0 ? a[0] : "")
            {
            case "wait":
                Player.Run(number(a[1]));
                break;
            case "tap":
                if (!Player.Tap(a[1]))
                    Console.WriteLine("no button to tap: " + a[1]);
                break;
            case "swipe":
                Player.Swipe(number(a[1]), number(a[2]), number(a[3]), number(a[4]));
                break;
            case "back":
                Player.Back();
                break;
            case "network":
                // Only the word off cuts the network; any other word, such as on, makes it
                // reachable.
                Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "screen":
                // Only root objects start a listing, because show walks their children itself.
                foreach (GameObject go in Engine.objects)
                    if (go.transform.parent == null)
                        show(go, 0);
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
            }
        }
    }

    /// <summary>
    /// The invariant culture makes 0.5 parse the same way under any system locale.
    /// </summary>
    static float number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    // One line for each active object that shows a text, a sprite, a button or a sprite mesh.
    static void show(GameObject go, int depth)
    {
        // Returning here also skips the children, so a whole inactive branch is left out.
        if (!go.activeSelf)
            return;
        tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
        TextMesh plainText = go.GetComponent<TextMesh>();
        tk2dUIItem button = go.GetComponent<tk2dUIItem>();
        SpriteMesh mesh = go.GetComponent<SpriteMesh>();
        string line = go.name;
        if (text != null || plainText != null)
            line += " \"" + (text != null ? text.text : plainText.text) + "\"";
        if (button != null)
            line += button.enabled ? " (button)" : " (button off)";
        // The bounds are shifted by half the screen size and rounded to whole numbers; on a 640 by
        // 960 screen, a world x of -100 prints as 220.
        if (mesh != null && go.GetComponent<MeshFilter>().mesh != null)
        {
            Bounds b = go.GetComponent<Renderer>().bounds;
            line += string.Format(CultureInfo.InvariantCulture, " [{0:0},{1:0} {2:0},{3:0}]", b.min.x + Screen.width / 2, b.min.y + Screen.height / 2, b.max.x + Screen.width / 2, b.max.y + Screen.height / 2);
        }
        // An object with nothing appended is printed only when it carries a tk2d sprite, but its
        // children are visited either way.
        if (line != go.name || go.GetComponent<tk2dBaseSprite>() != null)
            Console.WriteLine(new string(' ', depth * 2) + line);
        for (int i = 0; i < go.transform.childCount; ++i)
            show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
