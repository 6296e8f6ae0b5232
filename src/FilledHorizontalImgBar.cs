using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal bar filled by the width of its image: minWidth when empty, fullWidth when full;
/// the height is kept.
/// </summary>
public class FilledHorizontalImgBar
{
    private Image _image;
    private float _fullWidth;
    private float _minWidth;
    private float _fillAmount;

    public FilledHorizontalImgBar(Image image, float fullWidth, float minWidth)
    {
        _image = image;
        _fullWidth = fullWidth;
        _minWidth = minWidth;
    }

    /// <summary>
    /// 当前填充比例 (0..1)
    /// </summary>
    public float FillAmount
    {
        get { return _fillAmount; }
    }

    public void SetFillAmount(float percent)
    {
        _fillAmount = percent;
        RectTransform rectTransform = _image.rectTransform;
        rectTransform.sizeDelta = new Vector2(_minWidth + (_fullWidth - _minWidth) * percent, rectTransform.sizeDelta.y);
    }
}
