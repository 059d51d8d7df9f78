// Stand-in for iTween (the tweening plugin by Bob Berkebile): MoveTo/MoveFrom/ScaleTo/ColorTo add an iTween
// component to the target that advances with the frame time, ends exactly at its target value and then sends
// "oncomplete" to "oncompletetarget" (default the target) with "oncompleteparams"; Stop removes the tweens.
// Hash keys are case-insensitive. Only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutExpo,
        easeOutBounce,
        easeOutBack,
        easeInBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Kind
    {
        Move,
        Scale,
        Color
    }

    private Kind kind;
    private Hashtable args;
    private float duration;
    private float delay;
    private EaseType easeType;
    private LoopType loopType;
    private bool isLocal;
    private bool ignoreTimeScale;
    private bool isFrom;
    private bool isStarted;
    private bool isStopped;
    private bool isReverse;
    private float elapsed;

    private Vector3 fromVector;
    private Vector3 toVector;
    private Vector3[] pathPoints;
    private float[] pathLengths;
    private readonly List<ColorTarget> colorTargets = new List<ColorTarget>();

    private class ColorTarget
    {
        public Component Holder;
        public Color From;
        public Color To;
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[(string)args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, false);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args, true);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args, false);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Color, args, false);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            tween.Dispose();
    }

    public static void Stop(GameObject target, bool includeChildren)
    {
        Stop(target);
        if (!includeChildren)
            return;
        foreach (Transform child in target.transform)
            Stop(child.gameObject, true);
    }

    private static void Launch(GameObject target, Kind kind, Hashtable args, bool isFrom)
    {
        // A new tween of the same kind replaces the running one, as in iTween.
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.kind == kind && !running.isStopped)
                running.Dispose();
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.isFrom = isFrom;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.duration = tween.Has("time") ? ToFloat(tween.args["time"]) : 1f;
        tween.delay = tween.Has("delay") ? ToFloat(tween.args["delay"]) : 0f;
        tween.easeType = tween.Has("easetype") ? ToEaseType(tween.args["easetype"]) : EaseType.easeOutExpo;
        tween.loopType = tween.Has("looptype") ? ToLoopType(tween.args["looptype"]) : LoopType.none;
        tween.isLocal = tween.Has("islocal") && Convert.ToBoolean(tween.args["islocal"]);
        tween.ignoreTimeScale = tween.Has("ignoretimescale") && Convert.ToBoolean(tween.args["ignoretimescale"]);
        if (tween.delay <= 0f)
            tween.Begin();
    }

    private bool Has(string key)
    {
        return args.ContainsKey(key) && args[key] != null;
    }

    // Captures the start and end values once the delay is over.
    private void Begin()
    {
        isStarted = true;
        switch (kind)
        {
            case Kind.Move:
                BeginMove();
                break;
            case Kind.Scale:
                fromVector = transform.localScale;
                toVector = Override(fromVector);
                break;
            case Kind.Color:
                BeginColor();
                break;
        }
        Apply(0f);
    }

    private void BeginMove()
    {
        Vector3 current = isLocal ? transform.localPosition : transform.position;
        if (Has("path"))
        {
            List<Vector3> points = new List<Vector3> { current };
            foreach (object point in (IEnumerable)args["path"])
                points.Add(point is Transform ? (isLocal ? ((Transform)point).localPosition : ((Transform)point).position) : (Vector3)point);
            pathPoints = points.ToArray();
            pathLengths = new float[pathPoints.Length];
            for (int i = 1; i < pathPoints.Length; i++)
                pathLengths[i] = pathLengths[i - 1] + Vector3.Distance(pathPoints[i - 1], pathPoints[i]);
            fromVector = current;
            toVector = pathPoints[pathPoints.Length - 1];
            if (Has("speed"))
                duration = pathLengths[pathLengths.Length - 1] / ToFloat(args["speed"]);
            return;
        }

        Vector3 given = current;
        if (Has("position"))
        {
            object position = args["position"];
            given = position is Transform ? (isLocal ? ((Transform)position).localPosition : ((Transform)position).position) : (Vector3)position;
        }
        given = Override(given);
        fromVector = isFrom ? given : current;
        toVector = isFrom ? current : given;
        if (Has("speed"))
            duration = Vector3.Distance(fromVector, toVector) / ToFloat(args["speed"]);
    }

    private Vector3 Override(Vector3 value)
    {
        if (Has("x")) value.x = ToFloat(args["x"]);
        if (Has("y")) value.y = ToFloat(args["y"]);
        if (Has("z")) value.z = ToFloat(args["z"]);
        return value;
    }

    private void BeginColor()
    {
        colorTargets.Clear();
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            Component holder = (Component)t.GetComponent<SpriteRenderer>() ?? (Component)t.GetComponent<TextMesh>() ?? t.GetComponent<Renderer>();
            if (holder == null)
                continue;
            Color current = GetColor(holder);
            Color target = Has("color") ? (Color)args["color"] : current;
            if (Has("a"))
                target.a = ToFloat(args["a"]);
            colorTargets.Add(new ColorTarget { Holder = holder, From = current, To = target });
        }
    }

    private static Color GetColor(Component holder)
    {
        if (holder is SpriteRenderer) return ((SpriteRenderer)holder).color;
        if (holder is TextMesh) return ((TextMesh)holder).color;
        return ((Renderer)holder).material.color;
    }

    private static void SetColor(Component holder, Color color)
    {
        if (holder is SpriteRenderer) ((SpriteRenderer)holder).color = color;
        else if (holder is TextMesh) ((TextMesh)holder).color = color;
        else ((Renderer)holder).material.color = color;
    }

    private void Update()
    {
        if (isStopped)
            return;

        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!isStarted)
        {
            delay -= dt;
            if (delay > 0f)
                return;
            Begin();
            return;
        }

        elapsed += dt;
        if (elapsed < duration)
        {
            float t = elapsed / duration;
            Apply(Ease(isReverse ? 1f - t : t));
            return;
        }

        // The end of a leg: exactly at the end value (or back at the start after a ping-pong return).
        Apply(isReverse ? 0f : 1f);
        if (loopType == LoopType.none)
            Dispose();
        else
        {
            elapsed = 0f;
            if (loopType == LoopType.pingPong)
                isReverse = !isReverse;
        }
        CallOnComplete();
    }

    private void Apply(float value)
    {
        switch (kind)
        {
            case Kind.Move:
                Vector3 position = pathPoints != null ? PathPoint(value) : Vector3.LerpUnclamped(fromVector, toVector, value);
                if (isLocal)
                    transform.localPosition = position;
                else
                    transform.position = position;
                break;
            case Kind.Scale:
                transform.localScale = Vector3.LerpUnclamped(fromVector, toVector, value);
                break;
            case Kind.Color:
                foreach (ColorTarget target in colorTargets)
                {
                    if (target.Holder == null)
                        continue;
                    SetColor(target.Holder, Color.LerpUnclamped(target.From, target.To, value));
                }
                break;
        }
    }

    // The point at that fraction of the path's length.
    private Vector3 PathPoint(float value)
    {
        float total = pathLengths[pathLengths.Length - 1];
        if (total <= 0f)
            return pathPoints[pathPoints.Length - 1];
        float distance = Mathf.Clamp(value, 0f, 1f) * total;
        for (int i = 1; i < pathPoints.Length; i++)
        {
            if (distance <= pathLengths[i])
            {
                float segment = pathLengths[i] - pathLengths[i - 1];
                float t = segment > 0f ? (distance - pathLengths[i - 1]) / segment : 1f;
                return Vector3.Lerp(pathPoints[i - 1], pathPoints[i], t);
            }
        }
        return pathPoints[pathPoints.Length - 1];
    }

    private float Ease(float t)
    {
        const float s = 1.70158f;
        switch (easeType)
        {
            case EaseType.linear:
                return t;
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeOutBounce:
                if (t < 1f / 2.75f) return 7.5625f * t * t;
                if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInBack:
                return t * t * ((s + 1f) * t - s);
        }
        return t;
    }

    private void CallOnComplete()
    {
        if (!Has("oncomplete"))
            return;
        GameObject receiver = Has("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        if (receiver == null)
            return;
        receiver.SendMessage((string)args["oncomplete"], Has("oncompleteparams") ? args["oncompleteparams"] : null, SendMessageOptions.DontRequireReceiver);
    }

    private void Dispose()
    {
        isStopped = true;
        Destroy(this);
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    private static EaseType ToEaseType(object value)
    {
        return value is EaseType ? (EaseType)value : (EaseType)Enum.Parse(typeof(EaseType), value.ToString(), true);
    }

    private static LoopType ToLoopType(object value)
    {
        return value is LoopType ? (LoopType)value : (LoopType)Enum.Parse(typeof(LoopType), value.ToString(), true);
    }
}
