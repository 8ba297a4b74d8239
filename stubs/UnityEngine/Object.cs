// Stand-in for the engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and the attributes the game's scripts use. Lifetime and messages are driven by Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int mNextId;
        internal int mId = ++mNextId;
        internal bool mDestroyed;
        string mName = "";

        public virtual string name { get { return mName; } set { mName = value; } }
        public int GetInstanceID() { return mId; }

        static bool alive(Object o) { return (object)o != null && !o.mDestroyed; }
        public static implicit operator bool(Object o) { return alive(o); }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!alive(a) && !alive(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return this == o as Object; }
        public override int GetHashCode() { return mId; }

        public static Object Instantiate(Object original) { return Engine.instantiate((GameObject)original); }
        public static void Destroy(Object obj) { Engine.destroy(obj); }
        public static void DontDestroyOnLoad(Object obj) { Engine.keep(obj); }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.mObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.mComponents)
                        if (type.IsInstanceOfType(c))
                            found.Add(c);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; ++i)
                result.SetValue(found[i], i);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true, mAsset, mKept;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.register(this);
            mComponents.Add(new Transform { mGameObject = this });
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy { get { return mActive && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == mActive)
                return;
            bool was = activeInHierarchy;
            if (was)
                Engine.sendAll(this, "OnDisable");
            mActive = value;
            if (!was && activeInHierarchy)
                Engine.wake(Engine.componentsOf(this));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.mGameObject = this;
            mComponents.Add(c);
            Engine.added(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Active objects only, this one first, then its children depth first.
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            if (activeInHierarchy)
                collect(found);
            return found.ToArray();
        }

        void collect<T>(List<T> found) where T : class
        {
            if (!mActive)
                return;
            foreach (Component c in mComponents)
                if (c is T)
                    found.Add(c as T);
            foreach (Transform child in transform.mChildren)
                child.gameObject.collect(found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in mComponents.ToArray())
                Engine.send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mEnabled = true, mAwoken, mStarted;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public T GetComponent<T>() where T : class { return mGameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return mGameObject.GetComponentsInChildren<T>(); }

        // Size of what the component draws, in its own space; Renderer.bounds asks for it.
        internal virtual bool localBounds(out Bounds bounds) { bounds = new Bounds(); return false; }
    }

    public class Behaviour : Component
    {
        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StopAllCoroutines() { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
