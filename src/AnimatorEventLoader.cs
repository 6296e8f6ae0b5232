using UnityEngine;

/// <summary>
/// The event loader for an Animator's clips.
/// </summary>
public class AnimatorEventLoader : AnimationEventLoader
{
    /// <summary>
    /// isUnique reuses the loader already on the object instead of adding another one.
    /// </summary>
    public static AnimatorEventLoader BuildBind(Animator anim, bool isUnique = false)
    {
        return Bind<AnimatorEventLoader>(anim.gameObject, isUnique);
    }
}
