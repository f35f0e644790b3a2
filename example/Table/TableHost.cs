/*
 * Carries out one typed line against the scene, then advances the engine. Run splits the line into
 * words and picks an action from the first word. Most actions change the scene: a toggle or slider
 * value, a touch, a pair of collision messages, a position, resting velocities or network
 * reachability. A word such as Menu.OpenDialog instead sends a message to the named object. If any
 * step throws, Run returns an error line and runs no frame. Otherwise it calls EngineHost.Frame
 * the requested number of times with a fixed 1/30 s step. Numbers are always parsed with the
 * invariant culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's host: each typed command is carried out and followed by one frame.
/// </summary>
public static class TableHost
{
    public const float FrameSeconds = 1 / 30f;
    public const string Usage =
        "Commands, one a line: OBJECT.METHOD [ARG] (a click, e.g. Menu.OpenDialog 2) | set NAME VALUE (a toggle or slider) |\n" +
        "touch began|moved|stationary|ended X Y [DX DY] | wait N | collide A B IMPULSE | put NAME X Y Z |\n" +
        "rest (every ball stops) | net on|off | show [NAME]\n";

    /// <summary>Carries out one command and runs its frames; returns what the host prints.</summary>
    public static string Run(string line)
    {
        // Null separators split on any whitespace and empty words are dropped, so a blank line
        // gives no words and returns "" without running a frame.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        int frames = 1;
        string said = "";
        try
        {
            switch (w[0])
            {
                case "set":
                    // If the object has neither a Toggle nor a Slider, c is null and the slider
                    // cast below throws, which ends in the catch.
                    Component c = Get(w[1]).GetComponent<Toggle>() ?? (Component)Get(w[1]).GetComponent<Slider>();
                    if (c is Toggle t) t.isOn = bool.Parse(w[2]);
                    else ((Slider)c).value = Number(w[2]);
                    break;
                case "touch":
                    TouchPhase phase = Enum.Parse<TouchPhase>(w[1], true);
                    // The delta is read only when both DX and DY are given, so "touch moved 3 4 1"
                    // keeps a zero delta.
                    Vector2 delta = w.Length > 5 ? new Vector2(Number(w[4]), Number(w[5])) : new Vector2(0, 0);
                    Input.SetTouches(new Touch(phase, new Vector2(Number(w[2]), Number(w[3])), delta));
                    break;
                case "wait":
                    // With "wait 0" or a negative count the frame loop below runs no frame.
                    frames = int.Parse(w[1]);
                    break;
                case "collide":
                    GameObject a = Get(w[1]), b = Get(w[2]);
                    // The impulse lies along x only, and each object is told the other one with
                    // the opposite sign: "collide A B 5" gives A +5 and B -5.
                    Vector3 impulse = new Vector3(Number(w[3]), 0, 0);
                    EngineHost.Raise(a, "OnCollisionEnter", new Collision(b, impulse));
                    EngineHost.Raise(b, "OnCollisionEnter", new Collision(a, -impulse));
                    break;
                case "put":
                    Get(w[1]).transform.position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4]));
                    break;
                case "rest":
                    foreach (Rigidbody body in EngineHost.Objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
                        body.velocity = Vector3.zero;
                    break;
                case "net":
                    Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                    break;
                case "show":
                    StringBuilder sb = new StringBuilder();
                    // Words after "show" are joined with single spaces, so a name that contains
                    // spaces can be given; with no name, every active object is listed.
                    foreach (GameObject g in w.Length > 1 ? new[] { Get(string.Join(" ", w.Skip(1))) } : EngineHost.Objects.Where(g => g.activeSelf))
                        sb.AppendLine(g.Describe());
                    said = sb.ToString();
                    break;
                default:
                    int dot = w[0].LastIndexOf('.');
                    // A dot missing or in first place names no object, so the usage text is
                    // returned and no frame runs. For "Menu.OpenDialog 2", dot is 4, giving object
                    // "Menu" and method "OpenDialog".
                    if (dot < 1) return Usage;
                    Get(w[0].Substring(0, dot)).SendMessage(w[0].Substring(dot + 1), w.Length > 1 ? Argument(w[1]) : null);
                    break;
            }
        }
        catch (Exception e)
        {
            // Returning here skips the frame loop, so a failed command never advances time.
            return "cannot do '" + line.Trim() + "': " + e.Message + "\n";
        }
        for (int i = 0; i < frames; i++) EngineHost.Frame(FrameSeconds);
        // For "show" the text was built before the frames ran, so it describes the state before
        // this command's frame.
        return said;
    }

    static GameObject Get(string name) => EngineHost.Named(name) ?? throw new ArgumentException("no object named " + name);

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static object Argument(string s)
    {
        // The order of tries matters: "2" becomes an int rather than a float, "true" a bool, and
        // "2.5" a float. Any other word makes Number throw a FormatException, which Run catches.
        if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
        if (bool.TryParse(s, out bool b)) return b;
        return Number(s);
    }
}
