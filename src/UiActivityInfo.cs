/*
 * Finds the title and the fill bar under the root and gives the bar to the tip helper, which moves
 * it. AfterShow and AfterHide must come in pairs, since the helper hooks a per-frame update
 * between them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level select's activeness bar: on each show it fills from empty to the player's
/// activeness.
/// </summary>
public class UiActivityInfo
{
    private Text _txtTitle;
    private FilledHorizontalImgBar _bar;
    private UiFullActivenessBarTips _barTips;

    public UiActivityInfo(Transform root)
    {
        _txtTitle = root.Find("TxtTitle").GetComponent<Text>();
        Image imgValue = root.Find("UIProgress/Value").GetComponent<Image>();
        _bar = new FilledHorizontalImgBar(imgValue, imgValue.rectTransform.sizeDelta.x, 22);
        _barTips = new UiFullActivenessBarTips(_bar, root.GetComponent<Animation>());
    }

    public void AfterShow()
    {
        _txtTitle.text = LanguageManager.Instance.GetValue(1012005);
        // The helper's move starts from the bar's current fill, so zeroing it first makes each
        // show fill from empty.
        _bar.SetFillAmount(0);
        _barTips.AfterShow();
        _barTips.PlayEffect(SaveDataManager.Instance.GetActivenessPercent());
    }

    public void AfterHide()
    {
        _barTips.AfterHide();
    }
}
