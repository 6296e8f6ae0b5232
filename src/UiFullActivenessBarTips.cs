using UnityEngine;

/// <summary>
/// Moves the activeness bar over a short time; a full move plays the tip animation and then calls
/// back. AfterShow and AfterHide must come in pairs, like the dialog's.
/// </summary>
public class UiFullActivenessBarTips
{
    private const string ANIM_NAME_TIP = "UI_ActivenessFull_Tip";
    /// <summary> 进度条移动一次的时间 </summary>
    private const float EFFECT_TIME = 0.5f;

    private FilledHorizontalImgBar _bar;
    private Animation _anim;
    private OnBtnClickHandle _onFullHandle;
    private bool _isMoving;
    private float _fromPercent;
    private float _toPercent;
    private float _moveTime;

    public UiFullActivenessBarTips(FilledHorizontalImgBar bar, Animation animation)
    {
        _bar = bar;
        _anim = animation;
    }

    public void AfterShow()
    {
        TimerManager.Instance.UpdateEvent += Update;
    }

    public void AfterHide()
    {
        TimerManager.Instance.UpdateEvent -= Update;
        _isMoving = false;
        _onFullHandle = null;
        if (_anim.isPlaying)
        {
            _anim.Stop();
        }
    }

    /// <summary>
    /// 进度条从当前位置移动到 percent
    /// </summary>
    public void PlayEffect(float percent)
    {
        _onFullHandle = null;
        MoveTo(percent);
    }

    /// <summary>
    /// 进度条移动到满，播放提示动画，然后回调
    /// </summary>
    public void PlayFullEffect(OnBtnClickHandle onFull)
    {
        _onFullHandle = onFull;
        MoveTo(1);
    }

    private void MoveTo(float percent)
    {
        _fromPercent = _bar.FillAmount;
        _toPercent = percent;
        _moveTime = 0;
        _isMoving = true;
    }

    private void Update()
    {
        if (!_isMoving)
        {
            return;
        }
        _moveTime += Time.deltaTime;
        if (_moveTime < EFFECT_TIME)
        {
            _bar.SetFillAmount(_fromPercent + (_toPercent - _fromPercent) * _moveTime / EFFECT_TIME);
            return;
        }
        _bar.SetFillAmount(_toPercent);
        _isMoving = false;
        if (_onFullHandle != null)
        {
            // The handler may start the next move, which sets a new handler: clear it first.
            OnBtnClickHandle onFull = _onFullHandle;
            _onFullHandle = null;
            _anim.Stop();
            _anim.Play(ANIM_NAME_TIP);
            onFull();
        }
    }
}
