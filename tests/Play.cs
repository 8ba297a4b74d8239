// Drives the game as the host does: the host's scenes, frames, taps, swipes and the back key,
// from fresh PlayerPrefs and fresh singletons for each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static string mPrefs = Path.Combine(Path.GetTempPath(), "playerprefs-tests.txt");
    // The static fields of the engine stand-in, the game and the host before anything ran.
    static Dictionary<FieldInfo, object> mFirst;
    protected StringWriter output = new StringWriter();

    // Starts the program anew (a new run of the host), with the PlayerPrefs it saved.
    protected void restart()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", mPrefs);
        if (mFirst == null)
        {
            mFirst = new Dictionary<FieldInfo, object>();
            foreach (Assembly a in new[] { typeof(Engine).Assembly, typeof(GameController).Assembly, typeof(Scenes).Assembly })
                foreach (Type t in a.GetTypes())
                    if (!t.IsGenericTypeDefinition && !t.IsDefined(typeof(CompilerGeneratedAttribute)))
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsLiteral && !f.IsInitOnly)
                                mFirst[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> first in mFirst)
        {
            object v = first.Value;
            first.Key.SetValue(null, v == null || v is string || v.GetType().IsValueType ? v : Activator.CreateInstance(v.GetType(), true));
        }
        foreach (string line in File.ReadAllLines(mPrefs))
            PlayerPrefs.SetInt(line.Split('=')[0], int.Parse(line.Split('=')[1]));
        Console.SetOut(output);
        Scenes.Register();
        Engine.LoadScene("splash");
    }

    protected void start(params string[] prefs)
    {
        File.WriteAllLines(mPrefs, prefs);
        restart();
    }

    protected void toMain(params string[] prefs)
    {
        start(prefs);
        run(6);
    }

    // From the main menu to a round that is running, the tutorial already seen.
    protected void toRound(params string[] prefs)
    {
        toMain(prefs);
        tap("playButton");
        run(1);
        if (find("TutorialMessage(Clone)") != null)
            tap("close");
        run(4.5f);
    }

    protected void run(float seconds) { Player.Run(seconds); }
    protected void tap(string name) { Assert.True(Player.Tap(name), "no button " + name); }

    protected static GameObject find(string name)
    {
        GameObject[] all = Engine.objects;
        for (int i = all.Length - 1; i >= 0; --i)
            if (all[i].name == name && all[i].activeInHierarchy)
                return all[i];
        return null;
    }

    // The sum of the percentage labels of the pieces on the pan.
    protected static int percentages()
    {
        return find("pan").GetComponentsInChildren<SpriteMesh>().Where(m => m.transform.Find("percentage") != null)
            .Sum(m => int.Parse(m.transform.Find("percentage").GetComponent<tk2dTextMesh>().text.TrimEnd('%')));
    }

    protected static string text(string name) { return find(name).GetComponent<tk2dTextMesh>().text; }
    protected static T the<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    protected string said()
    {
        string all = output.ToString();
        output.GetStringBuilder().Clear();
        return all;
    }
}
