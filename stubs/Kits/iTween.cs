// Stand-in for the iTween tweening kit: MoveTo, MoveBy and Stop. A tween is an iTween component on
// the moved object that changes transform.position in its Update by the scaled Time.deltaTime; at
// the end it lands on the target, sends "oncomplete" with SendMessage and destroys itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private bool moveTo;
    private Vector3 target;
    private Vector3 offset;
    private Vector3 start;
    private float time = 1f;
    private string easeType = "easeOutExpo";
    private string onComplete;
    private GameObject onCompleteTarget;
    private object onCompleteParams;
    private float elapsed;
    private float applied;
    private bool started;
    private bool stopped;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.moveTo = true;
        // Only a "position" key sets the target here; iTween's MoveTo also accepts "x", "y" and
        // "z", which this stub ignores, so without "position" the object stays where it is.
        object position = Arg(args, "position");
        if (position is Transform)
        {
            tween.target = ((Transform)position).position;
        }
        else if (position is Vector3)
        {
            tween.target = (Vector3)position;
        }
        else
        {
            tween.target = target.transform.position;
        }
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        tween.offset = new Vector3(Number(args, "x", 0f), Number(args, "y", 0f), Number(args, "z", 0f));
    }

    // Stops every tween on the object; no oncomplete is sent.
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (!tween.stopped)
            {
                tween.stopped = true;
                Destroy(tween);
            }
        }
    }

    private static iTween Add(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        // Only time, easetype and the oncomplete keys are read; iTween options such as delay,
        // speed, islocal and looptype have no effect in this stub.
        tween.time = Number(args, "time", 1f);
        object ease = Arg(args, "easetype");
        if (ease != null)
        {
            tween.easeType = ease.ToString();
        }
        object complete = Arg(args, "oncomplete");
        tween.onComplete = complete == null ? null : complete.ToString();
        tween.onCompleteTarget = Arg(args, "oncompletetarget") as GameObject;
        if (tween.onCompleteTarget == null)
        {
            tween.onCompleteTarget = target;
        }
        tween.onCompleteParams = Arg(args, "oncompleteparams");
        return tween;
    }

    // Keys are matched without regard to case ("easeType" and "easetype" are the same).
    private static object Arg(Hashtable args, string key)
    {
        foreach (DictionaryEntry entry in args)
        {
            if (string.Equals(entry.Key as string, key, StringComparison.OrdinalIgnoreCase))
            {
                return entry.Value;
            }
        }
        return null;
    }

    private static float Number(Hashtable args, string key, float defaultValue)
    {
        object value = Arg(args, key);
        return value == null ? defaultValue : Convert.ToSingle(value);
    }

    /// <summary>
    /// Only four curves are modelled; any other ease name, such as easeInQuad, moves linearly here,
    /// unlike iTween.
    /// </summary>
    private static float Ease(string type, float t)
    {
        switch (type)
        {
            case "linear":
                return t;
            case "easeOutCirc":
                return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case "easeOutCubic":
                return (t - 1) * (t - 1) * (t - 1) + 1;
            case "easeOutExpo":
                return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
            default:
                return t;
        }
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        if (!started)
        {
            started = true;
            start = transform.position;
        }
        elapsed += Time.deltaTime;
        float t = time <= 0 ? 1 : Math.Min(1f, elapsed / time);
        float e = t >= 1 ? 1 : Ease(easeType, t);
        if (moveTo)
        {
            transform.position = t >= 1 ? target : start + (target - start) * e;
        }
        else
        {
            transform.position = transform.position + offset * (e - applied);
            applied = e;
        }
        if (t < 1)
        {
            return;
        }
        stopped = true;
        if (onComplete != null && onCompleteTarget != null)
        {
            if (onCompleteParams != null)
            {
                onCompleteTarget.SendMessage(onComplete, onCompleteParams);
            }
            else
            {
                onCompleteTarget.SendMessage(onComplete);
            }
        }
        Destroy(this);
    }
}
