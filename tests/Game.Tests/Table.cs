using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets the example's scene, online, and plays it with the example's typed commands.</summary>
public abstract class Table
{
    protected List<string> heard;

    protected Table()
    {
        TableScene.Build(null);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    protected static void Load() { EngineHost.Load(); }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Assert.Equal("", TableHost.Run(c));
    }

    /// <summary>Starts the scene with a recorder of what the game controller and the cue are sent.</summary>
    protected void LoadListening()
    {
        heard = Find("GameControl").AddComponent<Recorder>().heard;
        Find("Cue").AddComponent<Recorder>().heard = heard;
        Load();
    }

    protected string[] Heard(string message) => heard.Where(h => h.StartsWith(message + " ")).ToArray();

    /// <summary>A shot from the cue as it stands: Shoot, a frame of rolling, the events, every ball at rest, and the judging.</summary>
    protected static void Shot(params string[] events)
    {
        Do("Cue.Shoot", "wait 1");
        Do(events);
        Do("rest", "wait 2");
    }

    protected static GameObject Find(string name) => EngineHost.Named(name);
    protected static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static string Seen(string name) => Find(name).Describe();
    protected static Vector3 Position(string name) => Find(name).transform.position;
    protected static Vector3 Facing(string name) => Find(name).transform.rotation * Vector3.forward;

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
    }
}

/// <summary>Keeps the messages that its object is sent, in order.</summary>
public class Recorder : MonoBehaviour
{
    public List<string> heard = new List<string>();
    void Welcome(int n) { heard.Add("Welcome " + n); }
    void MsgMenu(bool b) { heard.Add("MsgMenu " + b); }
    void MsgNet(bool b) { heard.Add("MsgNet " + b); }
    void Shot(bool b) { heard.Add("Shot " + b); }
    void Collisione(int n) { heard.Add("Collisione " + n); }
    void Sponda(bool b) { heard.Add("Sponda " + b); }
    void PallaInBuca(int n) { heard.Add("PallaInBuca " + n); }
    void EndShot(bool b) { heard.Add("EndShot " + b); }
    void NewAbilitaStecca(int n) { heard.Add("NewAbilitaStecca " + n); }
}
