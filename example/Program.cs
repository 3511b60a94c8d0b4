// The host's part of the engine: registers the scenes, loads "Start" and runs frames on the
// commands typed on standard input, one a line, until the end of input or Application.Quit.
using System;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    private const string usage = "usage: frames N | load NAME | axis Horizontal|Vertical VALUE | press space | release space | touch ID X Y | lift ID";

    public static void Main()
    {
        // The invariant culture makes float.TryParse accept a point as the decimal mark, so "axis
        // Vertical 0.5" parses on any machine, and Status prints points too.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        // LoadLevel only records the name, and EndFrame carries out the load, building Start and
        // waking its scripts, so the scene is live before the first command is read.
        Application.LoadLevel("Start");
        Engine.EndFrame();
        string line;
        // QuitRequested is tested before each read, so a quit during a command ends the loop
        // without waiting for another line.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces do no harm; a blank line yields no words
            // and prints the usage.
            if (!Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine(usage);
        }
    }

    private static bool Run(string[] words)
    {
        int n, id;
        float value, x, y;
        string command = words.Length > 0 ? words[0] : "";
        if (command == "frames" && words.Length == 2 && int.TryParse(words[1], out n) && n > 0)
            Frames(n);
        else if (command == "load" && words.Length == 2)
        {
            Application.LoadLevel(words[1]);
            // The load happens here without running a frame; for an unknown name EndFrame logs it
            // and the current scene stays.
            Engine.EndFrame();
        }
        else if (command == "axis" && words.Length == 3 && (words[1] == "Horizontal" || words[1] == "Vertical") && float.TryParse(words[2], out value))
            Input.SetAxis(words[1], value);
        else if (command == "press" && words.Length == 2 && words[1] == "space")
            Input.Press(KeyCode.Space);
        else if (command == "release" && words.Length == 2 && words[1] == "space")
            Input.Release(KeyCode.Space);
        else if (command == "touch" && words.Length == 4 && int.TryParse(words[1], out id) && float.TryParse(words[2], out x) && float.TryParse(words[3], out y))
            Input.SetTouch(id, new Vector2(x, y));
        else if (command == "lift" && words.Length == 2 && int.TryParse(words[1], out id))
            Input.Lift(id);
        else
            return false;
        return true;
    }

    // Runs the frames, then prints what the screen would show.
    private static void Frames(int n)
    {
        Transform before = null;
        Vector3 from = Vector3.zero;
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            // Taken before each frame, so after the loop these hold the root and its position from
            // just before the last frame.
            before = Root();
            from = before ? before.position : Vector3.zero;
            Engine.Frame();
        }
        Console.WriteLine(Status(before, from));
    }

    private static Transform Root()
    {
        return Camera.main ? Camera.main.transform.root : null;
    }

    // Scene, the camera root's position and its speed over the last frame (from before, at from),
    // the stick, the rope, the death overlay and the tiles; "-" where the scene has no such thing.
    private static string Status(Transform before, Vector3 from)
    {
        string status = Application.loadedLevelName;
        Transform root = Root();
        if (root)
            status += string.Format(" | root ({0:F1}, {1:F1}, {2:F1}) speed {3:F1}", root.position.x, root.position.y, root.position.z, root == before ? (root.position - from).magnitude / Time.deltaTime : 0);
        DzJoystick stick = Object.FindObjectOfType<DzJoystick>();
        // The stick shows "-" until its script has had Start.
        status += stick && Engine.Started(stick) ? string.Format(" | stick {0:F2} {1:F2}", stick.GetHorizontalAxis(), stick.GetVerticalAxis()) : " | stick -";
        PlayerControl player = Object.FindObjectOfType<PlayerControl>();
        if (player)
            status += string.Format(" | rope {0:F1} | death {1}", player.transform.GetChild(1).localScale.z, player.death_red.gameObject.activeSelf ? "shows" : "hidden");
        int count = 0;
        string under = "none";
        foreach (Transform tile in Object.FindObjectsOfType<Transform>())
        {
            if (!tile.gameObject.name.StartsWith("Tile"))
                continue;
            count++;
            // Only x and z are compared; of the tiles within 500 of the root the last one found is
            // shown, divided by 1000, so a tile at (2000, y, -1000) prints (2, -1).
            if (root && Mathf.Abs(tile.position.x - root.position.x) <= 500 && Mathf.Abs(tile.position.z - root.position.z) <= 500)
                under = string.Format("({0}, {1})", tile.position.x / 1000, tile.position.z / 1000);
        }
        return status + " | tiles " + count + " under " + under;
    }
}
