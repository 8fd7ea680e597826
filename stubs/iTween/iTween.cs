// Stand-in for the iTween tween library: Hash and MoveTo. A MoveTo puts a tween script on the
// target that moves its local or world position to "position" over "time" seconds, frame by frame,
// then sends "onComplete" to "onCompleteTarget" (the target when absent). Keys ignore case, as
// iTween's do. Only linear easing is here, the one the game uses.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    Hashtable args;
    Vector3 from;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    bool IsLocal()
    {
        return args["islocal"] is bool local && local;
    }

    void Start()
    {
        from = IsLocal() ? transform.localPosition : transform.position;
    }

    void Update()
    {
        float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        elapsed += Time.deltaTime;
        float t = time <= 0f || elapsed >= time ? 1f : elapsed / time;
        Vector3 to = (Vector3)args["position"];
        Vector3 p = from + (to - from) * t;
        if (IsLocal())
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
        if (t < 1f)
        {
            return;
        }
        Destroy(this);
        if (args["onComplete"] is string method)
        {
            GameObject receiver = args["onCompleteTarget"] as GameObject;
            (receiver != null ? receiver : gameObject).SendMessage(method);
        }
    }
}
