using UnityEngine.UI;

/// <summary>
/// 多图片切换按钮
/// </summary>
public class MultiImageButton : Button
{
}
