using UnityEngine.UI;

/// <summary>
/// 多图片切换开关
/// </summary>
public class MultiImageToggle : Toggle
{
}
