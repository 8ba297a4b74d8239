// Stand-in for the iTween tween library, a small working replacement: each tween is a component on
// the tweened object (so it dies with it); it waits "delay", runs "time" seconds (default 1) with
// its ease, ends on the exact target, sends "onupdate" each step and then "oncomplete" to
// "oncompletetarget" (default: the tweened object). Keys are case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCirc, easeOutBounce, easeOutElastic, easeOutExpo }

    enum Kind { Fade, Move, Scale, Rotate }

    Kind mKind;
    Hashtable mArgs;
    float mDelay, mTime = 1f, mElapsed;
    bool mRunning, mDone;
    Vector3 mFrom, mTo;
    Quaternion mFromRotation;
    Renderer[] mRenderers;
    float[] mFromAlpha;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void FadeTo(GameObject target, Hashtable args) { launch(target, Kind.Fade, args); }
    public static void MoveTo(GameObject target, Hashtable args) { launch(target, Kind.Move, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { launch(target, Kind.Scale, args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void RotateBy(GameObject target, Hashtable args) { launch(target, Kind.Rotate, args); }

    public static void Stop(GameObject target) { StopByName(target, null); }

    public static void StopByName(GameObject target, string name)
    {
        foreach (Component c in target.mComponents.ToArray())
        {
            iTween tween = c as iTween;
            if (tween != null && (name == null || name == tween.mArgs["name"] as string))
                tween.finish();
        }
    }

    static void launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mArgs = args;
        // Only delay, time, the kind's target key, easetype, name and the update and complete
        // callbacks are read, while iTween also reads keys such as looptype, islocal and
        // oncompleteparams.
        if (args.Contains("delay"))
            tween.mDelay = Convert.ToSingle(args["delay"]);
        if (args.Contains("time"))
            tween.mTime = Convert.ToSingle(args["time"]);
    }

    void begin()
    {
        mRunning = true;
        switch (mKind)
        {
        case Kind.Fade:
            mRenderers = GetComponentsInChildren<Renderer>();
            mFromAlpha = new float[mRenderers.Length];
            for (int i = 0; i < mRenderers.Length; ++i)
                mFromAlpha[i] = mRenderers[i].material.color.a;
            mTo.x = Convert.ToSingle(mArgs["alpha"]);
            break;
        case Kind.Move:
            mFrom = transform.position;
            mTo = (Vector3)mArgs["position"];
            break;
        case Kind.Scale:
            mFrom = transform.localScale;
            mTo = (Vector3)mArgs["scale"];
            break;
        case Kind.Rotate:
            mFromRotation = transform.localRotation;
            mTo = (Vector3)mArgs["amount"] * 360f;
            break;
        }
    }

    void apply(float v)
    {
        switch (mKind)
        {
        case Kind.Fade:
            for (int i = 0; i < mRenderers.Length; ++i)
            {
                Color c = mRenderers[i].material.color;
                c.a = mFromAlpha[i] + (mTo.x - mFromAlpha[i]) * v;
                mRenderers[i].material.color = c;
            }
            break;
        case Kind.Move:
            transform.position = mFrom + (mTo - mFrom) * v;
            break;
        case Kind.Scale:
            transform.localScale = mFrom + (mTo - mFrom) * v;
            break;
        case Kind.Rotate:
            transform.localRotation = mFromRotation * Quaternion.Euler(mTo * v);
            break;
        }
    }

    float ease(float t)
    {
        switch (mArgs.Contains("easetype") ? (EaseType)mArgs["easetype"] : EaseType.easeOutExpo)
        {
        case EaseType.linear:
            return t;
        case EaseType.easeOutCirc:
            return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
        case EaseType.easeOutElastic:
            return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
        case EaseType.easeOutBounce:
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
                return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f)
                return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        default:
            return 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    void Update()
    {
        if (mDone)
            return;
        if (mDelay > 0f)
        {
            mDelay -= Time.deltaTime;
            return;
        }
        if (!mRunning)
            begin();
        mElapsed += Time.deltaTime;
        float p = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        apply(p < 1f ? ease(p) : 1f);
        notify("onupdate", "onupdatetarget");
        if (p >= 1f)
        {
            finish();
            notify("oncomplete", "oncompletetarget");
        }
    }

    void notify(string message, string target)
    {
        if (mArgs.Contains(message))
            ((mArgs[target] as GameObject) ?? gameObject).SendMessage((string)mArgs[message]);
    }

    void finish()
    {
        mDone = true;
        Destroy(this);
    }
}
