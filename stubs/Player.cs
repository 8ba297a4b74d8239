// The player's side of the engine stand-in, shared by the host and the tests: frames, taps on
// buttons by name, swipes and the back key.
using UnityEngine;

public static class Player
{
    public static void Run(float seconds)
    {
        for (int i = Mathf.FloorToInt(seconds * 30f + 0.5f); i > 0 && !Engine.quit; --i)
            Engine.Frame();
    }

    /// <summary>Taps the newest active button of that name; false when there is none to tap.</summary>
    public static bool Tap(string name)
    {
        GameObject[] all = Engine.objects;
        for (int i = all.Length - 1; i >= 0; --i)
        {
            tk2dUIItem item = all[i].GetComponent<tk2dUIItem>();
            if (item != null && all[i].name == name && all[i].activeInHierarchy)
                return item.tap();
        }
        return false;
    }

    /// <summary>Screen pixels, y up: press, ten frames moving, one held at the end, release.</summary>
    public static void Swipe(float x1, float y1, float x2, float y2)
    {
        for (int i = 0; i <= 11; ++i)
        {
            float t = Mathf.Min(i, 10) / 10f;
            Input.SetTouch(new Vector3(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, 0), true);
            Engine.Frame();
        }
        Input.SetTouch(new Vector3(x2, y2, 0), false);
        Engine.Frame();
    }

    public static void Back()
    {
        Input.PressBack();
        Engine.Frame();
    }
}
