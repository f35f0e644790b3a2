using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects as the engine's scene would and joins the scripts. The table's long side
/// runs along x: the head cushion at x 11 with baulk beside it, the foot cushion at x -39 with
/// the rack, the centre string at x -14; the sides at z -5.5 and 19.5; ball centres at y -40.
/// </summary>
public static class TableScene
{
    public static readonly Vector3 Centre = new Vector3(-14, -40, 7);
    public const float CentreString = -14;

    /// <summary>A new scene, with the saved preferences of prefsFile (none when null); EngineHost.Load starts it.</summary>
    public static void Build(string prefsFile)
    {
        EngineHost.Reset(prefsFile);
        GameObject control = new GameObject("GameControl");
        GameObject statoP = new GameObject("StatoP");
        statoP.SetActive(false);

        // The balls: 15 racked with the black on the foot spot, the cue ball in baulk.
        AudioClip breakSnd = new AudioClip("breakSnd"), cushSnd = new AudioClip("cushSnd"), bucaSnd = new AudioClip("bucaSnd");
        AudioClip click = new AudioClip("ballClick");
        int[] rack = { 1, 9, 2, 10, 8, 3, 11, 4, 12, 5, 13, 6, 14, 7, 15 };
        GameObject[] balls = new GameObject[16];
        for (int slot = -1; slot < 15; slot++)
        {
            int n = slot < 0 ? 0 : rack[slot];
            int row = slot < 0 ? 0 : (int)((Math.Sqrt(8 * slot + 1) - 1) / 2), place = slot - row * (row + 1) / 2;
            string colour = n == 0 ? "white" : n == 8 ? "black" : n < 8 ? "red" : "yellow";
            GameObject ball = new GameObject(n == 0 ? "CueBall" : "Ball" + n);
            ball.transform.position = slot < 0 ? new Vector3(5, -40, 7)
                : new Vector3(-24.68f - row * 0.91f, -40, 7 + (place - row / 2f) * 1.05f);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<AudioSource>().clip = click;
            ball.AddComponent<MeshRenderer>().material = new Material(n.ToString("00") + colour);
            ball.AddComponent<SphereCollider>().radius = 0.5f;
            Wire(ball.AddComponent<Ball>(), ("GControl", control), ("breakSnd", breakSnd), ("cushSnd", cushSnd), ("bucaSnd", bucaSnd));
            balls[n] = ball;
        }

        // The table: bed, cushions and pockets. The cushions are solid boxes one ball high, their
        // inner faces on the head (x 11), the foot (x -39) and the sides (z -5.5 and 19.5).
        GameObject bed = Thing("Bed", Centre - new Vector3(0, 0.5f, 0));
        GameObject cushion1 = Cushion("Cushion1", new Vector3(-14, -40, -6), new Vector3(11.5f, -40, 7));
        GameObject cushion2 = Cushion("Cushion2", new Vector3(-14, -40, 20), new Vector3(-39.5f, -40, 7));
        int pocket = 0;
        foreach (float x in new[] { 11f, -14f, -39f })
            foreach (float z in new[] { -5.5f, 19.5f })
                new GameObject("Pocket" + ++pocket).transform.position = new Vector3(x, -41, z);

        // The cameras, each turned toward the table's centre once; the viewfinder follows the cue.
        Camera cam0 = Look(NewCamera("Main Camera", new Vector3(24, -26, -38), 38.5f));
        cam0.gameObject.tag = "MainCamera";
        Camera cam1 = Look(NewCamera("Camera1", new Vector3(6.6f, -40, 7), 60));
        Camera cam2 = Look(NewCamera("Camera2", new Vector3(-52, -36, 40), 35.5f));
        Camera cam3 = Look(NewCamera("Camera3", new Vector3(-16.5f, -1, 4.8f), 37.5f));

        // The cue, its aiming lines and its menu-bar join.
        GameObject cue = Thing("Cue", new Vector3(6.6f, -40, 7));
        cue.GetComponent<MeshRenderer>().enabled = false;
        GameObject rayA = Line("RayA"), rayB = Line("RayB"), rayC = Thing("RayC", Vector3.zero);
        rayC.GetComponent<MeshRenderer>().enabled = false;
        GameObject menuBar = new GameObject("MenuBar");
        menuBar.SetActive(false);
        Image impatto = Make<Image>("impatto");
        impatto.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Slider power = Make<Slider>("Power");
        power.value = 0.5f;
        Slider zoom = Make<Slider>("Zoom");
        zoom.value = 1;
        Wire(cue.AddComponent<Tiro>(), ("GControl", control), ("menuBar", menuBar), ("dosa", power), ("impatto", impatto),
            ("circle", rayC), ("raggio", rayB), ("rd", rayA), ("r1", Line("Path")), ("r2", Line("r2")), ("boccino", balls[0]),
            ("stecca", cue), ("camera1", cam1.gameObject), ("camera2", cam2.gameObject), ("camera3", cam3.gameObject),
            ("viewcam", cam1), ("cam2", cam2), ("cam3", cam3), ("rb", balls[0].GetComponent<Rigidbody>()));

        Wire(new GameObject("Views").AddComponent<BallCamera>(), ("luce", new GameObject("Light")), ("zoom", zoom),
            ("camera0", cam0.gameObject), ("camera1", cam1.gameObject), ("camera2", cam2.gameObject), ("camera3", cam3.gameObject),
            ("cam0", cam0), ("cam1", cam1), ("cam2", cam2), ("cam3", cam3));
        new GameObject("CamControl").AddComponent<CamControl>();

        // The menu: bars, dialogs, texts, toggles, sliders and images; blank sprites and materials.
        MenuScript menu = new GameObject("Menu").AddComponent<MenuScript>();
        Wire(menu, ("StatoP", statoP), ("Gcontrol", control), ("MenuBar", menuBar), ("rayA", rayA), ("rayB", rayB), ("rayC", rayC),
            ("bed", bed), ("cushion1", cushion1), ("cushion2", cushion2),
            ("LicenseText", new[] { new GameObject("EULAText"), new GameObject("PrivacyText") }));
        foreach (string hidden in new[] { "EULADialog", "questionDialog", "MenuExit", "MenuStop" })
            EngineHost.Named(hidden).SetActive(false);
        menu.Dialog.enabled = false;
        Wire(control.AddComponent<GameControl>(), ("balls", balls), ("stecca", cue), ("StatoP", statoP), ("centerString", CentreString));
    }

    /// <summary>Sets the script's public fields: the joins given, and a blank placeholder named after each other field.</summary>
    static void Wire(MonoBehaviour script, params (string field, object value)[] joins)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object v = joins.FirstOrDefault(j => j.field == f.Name).value;
            if (v == null && f.FieldType == typeof(GameObject)) v = new GameObject(f.Name);
            else if (v == null && typeof(Component).IsAssignableFrom(f.FieldType))
                v = typeof(TableScene).GetMethod("Make").MakeGenericMethod(f.FieldType).Invoke(null, new object[] { f.Name });
            else if (v == null && (f.FieldType == typeof(Sprite) || f.FieldType == typeof(Material) || f.FieldType == typeof(AudioClip)))
                v = Activator.CreateInstance(f.FieldType, f.Name);
            if (v != null) f.SetValue(script, v);
        }
    }

    public static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Thing(string name, Vector3 position)
    {
        MeshRenderer r = Make<MeshRenderer>(name);
        r.transform.position = position;
        return r.gameObject;
    }

    /// <summary>A cushion object holding a side box (along x) and an end box (along z).</summary>
    static GameObject Cushion(string name, Vector3 side, Vector3 end)
    {
        GameObject g = Thing(name, side);
        BoxCollider s = g.AddComponent<BoxCollider>(), e = g.AddComponent<BoxCollider>();
        s.center = side;
        s.size = new Vector3(52, 1, 1);
        e.center = end;
        e.size = new Vector3(1, 1, 27);
        return g;
    }

    static GameObject Line(string name) => Make<LineRenderer>(name).gameObject;

    static Camera NewCamera(string name, Vector3 position, float fieldOfView)
    {
        Camera c = Make<Camera>(name);
        c.transform.position = position;
        c.fieldOfView = fieldOfView;
        return c;
    }

    static Camera Look(Camera c)
    {
        c.transform.LookAt(Centre);
        return c;
    }
}
