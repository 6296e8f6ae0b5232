/*
 * Static helpers shared by the UI and game code: they look up config content by id in
 * ContentManager's dictionaries, split seconds into clock parts, load from Resources, pause
 * through Time.timeScale, set a layer down a hierarchy and wrap text in a rich-text colour tag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 通用工具方法
/// </summary>
public static class UtilsTools
{
    public static GunContent FindGunContent(int gunId)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown id, and so do the four
        // lookups below.
        return ContentManager.Instance.DicGunContents[gunId];
    }

    public static SightingContent FindSightingContent(int sightId)
    {
        return ContentManager.Instance.DicSightingContents[sightId];
    }

    public static MuzzlePartsContent FindMuzzlePartsContent(int muzzlePartsId)
    {
        return ContentManager.Instance.DicMuzzlePartsContents[muzzlePartsId];
    }

    public static ItemContent FindItemContent(int itemId)
    {
        return ContentManager.Instance.DicItemContents[itemId];
    }

    public static LevelContent FindLevelContent(int levelId)
    {
        return ContentManager.Instance.DicLevelContents[levelId];
    }

    /// <summary>
    /// 秒数转换为时、分、秒
    /// </summary>
    public static void FormatTimeStrToHMS(int time, out int hour, out int minute, out int second)
    {
        // Uses integer division and remainder: 3725 gives 1 hour (3725 / 3600), 2 minutes (125 /
        // 60) and 5 seconds; a negative time gives negative parts.
        hour = time / 3600;
        minute = time % 3600 / 60;
        second = time % 60;
    }

    /// <summary>
    /// 秒数转换为分、秒
    /// </summary>
    public static void FormatTimeStrToMS(int time, out int minute, out int second)
    {
        minute = time / 60;
        second = time % 60;
    }

    public static Dictionary<string, AnimationClip> GetAnimatorClipsToDic(Animator anim)
    {
        Dictionary<string, AnimationClip> dicClips = new Dictionary<string, AnimationClip>();
        AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
        for (int i = 0; i < clips.Length; i++)
        {
            // If clips share a name, only the last one is kept.
            dicClips[clips[i].name] = clips[i];
        }
        return dicClips;
    }

    /// <summary>
    /// 加载并实例化一个物体
    /// </summary>
    public static GameObject LoadGameObject(string path)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path));
    }

    public static Sprite LoadSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public static Texture LoadTexture(string path)
    {
        return Resources.Load<Texture>(path);
    }

    public static void PauseGame()
    {
        // With scale 0, Time.deltaTime is 0, so updates driven by it, such as the activeness bar's
        // move, stall until ResumeGame.
        Time.timeScale = 0;
    }

    public static void ResumeGame()
    {
        // Sets the scale to 1, not to whatever scale was in force before the pause.
        Time.timeScale = 1;
    }

    /// <summary>
    /// 设置物体及其所有子物体的层级
    /// </summary>
    public static void SetLayer(GameObject obj, int layer)
    {
        obj.layer = layer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            // Recurses depth first, so every descendant gets the layer.
            SetLayer(obj.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// 富文本颜色，例如 SetTxtColor("#ff7f22ff", "text")
    /// </summary>
    public static string SetTxtColor(string hexColor, string text)
    {
        return "<color=" + hexColor + ">" + text + "</color>";
    }
}
