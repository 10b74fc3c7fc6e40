// Stand-in for the iTween animation plug-in: Hash and a linear MoveTo.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MoveTo adds this component to the target (or reuses it), which moves it in a straight line at
/// constant speed and disables itself on arrival. Only "position" and "time" are read; other keys
/// such as "easetype" are ignored.
/// </summary>
public class iTween : MonoBehaviour
{
    private Vector3 mFrom;
    private Vector3 mTo;
    private float mDuration;
    private float mElapsed;

    /// <summary>
    /// Pairs of key and value, e.g. Hash("position", p, "time", 1f).
    /// </summary>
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
        Vector3 position = (Vector3)args["position"];
        float time = Convert.ToSingle(args["time"]);
        if (time <= 0f)
        {
            target.transform.position = position;
            return;
        }
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.mFrom = target.transform.position;
        tween.mTo = position;
        tween.mDuration = time;
        tween.mElapsed = 0f;
        tween.enabled = true;
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        if (mElapsed >= mDuration)
        {
            transform.position = mTo;
            enabled = false;
            return;
        }
        transform.position = Vector3.Lerp(mFrom, mTo, mElapsed / mDuration);
    }
}
