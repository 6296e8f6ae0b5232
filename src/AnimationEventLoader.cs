using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds events to animation clips and calls a callback when one fires. It sits on the animated
/// object, where the clip's events call OnAnimationEvent with the callback's index.
/// </summary>
public class AnimationEventLoader : MonoBehaviour
{
    private const string EVENT_FUNCTION_NAME = "OnAnimationEvent";

    private List<OnBtnClickHandle> _listHandles = new List<OnBtnClickHandle>();

    /// <summary>
    /// isUnique reuses the loader already on the object instead of adding another one.
    /// </summary>
    public static AnimationEventLoader BuildBind(Animation anim, bool isUnique = false)
    {
        return Bind<AnimationEventLoader>(anim.gameObject, isUnique);
    }

    protected static T Bind<T>(GameObject obj, bool isUnique) where T : AnimationEventLoader
    {
        T loader = obj.GetComponent<T>();
        if (isUnique && loader != null)
        {
            return loader;
        }
        return obj.AddComponent<T>();
    }

    /// <summary>
    /// normalizedTime 0 is the clip's start, 1 its end.
    /// </summary>
    public void AddEvent(AnimationClip clip, float normalizedTime, OnBtnClickHandle callback)
    {
        AnimationEvent animEvent = new AnimationEvent();
        animEvent.time = clip.length * normalizedTime;
        animEvent.functionName = EVENT_FUNCTION_NAME;
        animEvent.intParameter = _listHandles.Count;
        _listHandles.Add(callback);
        clip.AddEvent(animEvent);
    }

    private void OnAnimationEvent(int index)
    {
        _listHandles[index]();
    }
}
