using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level on the select-level map, placed at its map point's screen position: title, locked,
/// finished and selected state; clicking an unlocked level selects it.
/// </summary>
public class LevelItemComponet : BaseComponet
{
    private const string ANIM_NAME_JUMP_IN = "UI_LevelItem_JumpIn";

    private MultiImageButton _btn;
    private Text _txtTitle;
    private Text _txtLocked;
    private Text _txtFinished;
    private Text _txtSelect;
    private Animation _anim;
    private MapPoint _mapPoint;
    private LevelData _levelData;

    public LevelItemComponet(UIComType comType, Transform parent) : base(comType, parent)
    {
    }

    public MapPoint MapPoint
    {
        get { return _mapPoint; }
    }

    protected override void Init()
    {
        base.Init();
        _btn = _comTran.GetComponent<MultiImageButton>();
        _txtTitle = _comTran.Find("TxtTitle").GetComponent<Text>();
        _txtLocked = _comTran.Find("StateLocked").GetComponent<Text>();
        _txtFinished = _comTran.Find("StateFinished").GetComponent<Text>();
        _txtSelect = _comTran.Find("StateSelect").GetComponent<Text>();
        _anim = _comTran.GetComponent<Animation>();
        _btn.onClick.AddListener(() =>
        {
            BaseDialog<SelectLevelDialog>.Instance.SelectLevel(_levelData);
        });
        // The loader goes on the pooled object once; its event calls the dialog, not this wrapper.
        if (_comTran.GetComponent<AnimationEventLoader>() == null)
        {
            AnimationEventLoader.BuildBind(_anim).AddEvent(_anim.GetClip(ANIM_NAME_JUMP_IN), 1,
                BaseDialog<SelectLevelDialog>.Instance.LevelItemJumpShowDone);
        }
    }

    /// <summary>
    /// The item is named after the level id so each item has its own path. Until the dialog's
    /// items have jumped in once, a new item plays the jump-in animation.
    /// </summary>
    public void SetCom(MapPoint mapPoint, LevelData levelData)
    {
        _mapPoint = mapPoint;
        _levelData = levelData;
        _comTran.name = levelData.LevelId.ToString();
        _txtTitle.text = LanguageManager.Instance.GetValue(levelData.LevelContent.TitleId);
        _txtLocked.text = LanguageManager.Instance.GetValue(1021004);
        _txtFinished.text = LanguageManager.Instance.GetValue(1022003);
        _txtSelect.text = LanguageManager.Instance.GetValue(1022004);
        _txtLocked.gameObject.SetActive(!levelData.Unlock);
        _txtFinished.gameObject.SetActive(levelData.Finished);
        _btn.interactable = levelData.Unlock;
        WhenSelectLevelIdChange();
        Vector3 screenPos;
        SyncPointPos(mapPoint.CheckInCameraView(out screenPos), screenPos);
        if (!BaseDialog<SelectLevelDialog>.Instance.LevelItemHadPlayIn)
        {
            _anim.Play(ANIM_NAME_JUMP_IN);
        }
    }

    /// <summary>
    /// Shows the item at the screen position while its point is in view; the list fills the
    /// screen with its centre at the screen's centre, one unit a pixel.
    /// </summary>
    public void SyncPointPos(bool isInView, Vector3 screenPos)
    {
        SetVisible(isInView);
        _comTran.localPosition = new Vector3(screenPos.x - Screen.width / 2f, screenPos.y - Screen.height / 2f, 0);
    }

    /// <summary>
    /// 隐藏，放入选关面板的未使用栈
    /// </summary>
    public void UnUsed()
    {
        SetVisible(false);
    }

    public void WhenSelectLevelIdChange()
    {
        LevelData curSelect = BaseDialog<SelectLevelDialog>.Instance.CurSelectLevelData;
        _txtSelect.gameObject.SetActive(curSelect.LevelId == _levelData.LevelId);
    }

    /// <summary>
    /// 按地图点 id 排序，后面的关卡显示在上层
    /// </summary>
    public class SortByMapPoint : IComparer<LevelItemComponet>
    {
        public int Compare(LevelItemComponet x, LevelItemComponet y)
        {
            return x.MapPoint.PointId.CompareTo(y.MapPoint.PointId);
        }
    }
}
