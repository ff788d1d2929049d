using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a named clip for ClipLength seconds of game time, then calls onComplete.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    static List<SpriteAnimator> all = new List<SpriteAnimator>();

    public float ClipLength = 0.5f;
    public Action onComplete;

    string clip;
    float time;

    void Awake()
    {
        all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    public static void SendAnimatorMessage(string name, SpriteAnimator target)
    {
        if (target != null)
        {
            target.Play(name);
            return;
        }
        foreach (SpriteAnimator sa in all)
        {
            sa.Play(name);
        }
    }

    void Play(string name)
    {
        clip = name;
        time = 0;
    }

    void Update()
    {
        if (clip == null)
            return;
        time += Time.deltaTime;
        if (time >= ClipLength)
        {
            clip = null;
            if (onComplete != null)
                onComplete();
        }
    }
}
