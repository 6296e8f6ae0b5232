using UnityEngine;

/// <summary>
/// 关卡里的动物。Its body parts carry PartsCollider; the level's scene marks the animals the level
/// asks the player to hunt.
/// </summary>
public class AnimalAi : MonoBehaviour
{
    /// <summary> 是否是关卡要猎杀的目标 </summary>
    public bool IsLevelTarget;
}
