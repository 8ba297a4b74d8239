// Stand-in for the engine's static services: Time, Input, Screen, Application, PlayerPrefs,
// Resources, SceneManager and the Android bridge. Outward effects print one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum RuntimePlatform { Android }
    public enum SystemLanguage { English }
    public enum ScreenOrientation { Portrait }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Time
    {
        /// <summary>
        /// A fixed frame of 1/30 s in this stub; in Unity deltaTime is the measured time of the
        /// last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 30f; } }
    }

    public static class Input
    {
        static bool mHeld, mDown, mUp, mBack;

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// The button argument is ignored here, as is the key in GetKeyUp, while Unity answers for
        /// each button and key.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return mDown; }
        public static bool GetMouseButtonUp(int button) { return mUp; }
        public static bool GetKeyUp(KeyCode key) { return mBack; }

        /// <summary>The touch for the next frame: where it is and whether it is held.</summary>
        public static void SetTouch(Vector3 position, bool held)
        {
            mousePosition = position;
            mDown = held && !mHeld;
            mUp = !held && mHeld;
            mHeld = held;
        }

        /// <summary>The back key comes up in the next frame.</summary>
        public static void PressBack() { mBack = true; }

        internal static void endFrame() { mDown = mUp = mBack = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 640 by 960 in this stub, while Unity reports the real screen size.
        /// </summary>
        public static int width { get { return 640; } }
        public static int height { get { return 960; } }
        public static ScreenOrientation orientation { get; set; }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url) { Console.WriteLine("url: " + url); }

        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    // Kept in memory; Save writes them to playerprefs.txt, or to the file PLAYERPREFS names.
    public static class PlayerPrefs
    {
        static string mPath = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, int> mValues = load();

        static Dictionary<string, int> load()
        {
            Dictionary<string, int> values = new Dictionary<string, int>();
            if (File.Exists(mPath))
                foreach (string line in File.ReadAllLines(mPath))
                {
                    int pos = line.LastIndexOf('=');
                    values[line.Substring(0, pos)] = int.Parse(line.Substring(pos + 1));
                }
            return values;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return mValues.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { mValues[key] = value; }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in mValues)
                lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(mPath, lines);
        }
    }

    public static class Resources
    {
        // A registered asset, else a text file under the program's Resources folder.
        public static Object Load(string path)
        {
            Object found = Engine.asset(path);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (found == null && File.Exists(file))
                found = new TextAsset(File.ReadAllText(file));
            return found;
        }
    }

    // The Java class is the stand-in class of the same full name; calls go to its methods by name.
    public class AndroidJavaObject
    {
        object mTarget;

        public AndroidJavaObject(string className, params object[] args)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (assembly.GetType(className) != null)
                    mTarget = Activator.CreateInstance(assembly.GetType(className), args);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            // Unlike Unity, which calls a Java method through JNI, the call goes to a .NET method
            // by reflection and picks it by name alone.
            return (T)mTarget.GetType().GetMethod(methodName).Invoke(mTarget, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.loadLater(sceneName); }
    }
}
