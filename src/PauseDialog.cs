/*
 * Pause overlay that freezes the game when shown and offers resume, restart and give-up. AfterShow
 * calls UtilsTools.PauseGame, sets the labels, enables restart only when
 * LevelManager.CanRestartLevel allows it, and requests a "pause" interstitial. An Animator driven
 * by triggers in unscaled time plays the transitions, and Hide is bound to the out clip found by
 * name in _dicAnimClips. Every exit path plays the out transition and calls UtilsTools.ResumeGame;
 * give-up and restart first go through a MakeSureDialog confirmation.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PauseDialog : BaseDialog<PauseDialog>
{
    public PauseDialog()
    {

    }

    private const string ANIM_NAME_IN = "UI_Pause_In";
    private const string ANIM_NAME_OUT = "UI_Pause_Out";

    private const string ANIM_TRIGGER_IN = "Trigger_In";
    private const string ANIM_TRIGGER_OUT = "Trigger_Out";
    private const string ANIM_TRIGGER_STOP = "Stop";



    private Text _txtTitle;
    private MultiImageButton _btnResume;
    private Text _txtBtnResume;
    private MultiImageButton _btnReStart;
    private Text _txtBtnRestart;
    private MultiImageButton _btnGiveUp;
    private Text _txtBtnGiveUp;

    /// <summary>
    /// Transitions are requested by trigger names, and clips are reached through _dicAnimClips.
    /// </summary>
    private Animator _anim;

    public override void Init()
    {
        base.Init();

        _txtTitle = PanelTran.Find("TxtTitle").GetComponent<Text>();
        _btnResume = PanelTran.Find("BottomMenu/BtnNext").GetComponent<MultiImageButton>();
        _txtBtnResume = PanelTran.Find("BottomMenu/BtnNext/TxtBth").GetComponent<Text>();

        _btnReStart = PanelTran.Find("BottomMenu/BtnRestart").GetComponent<MultiImageButton>();
        _txtBtnRestart = PanelTran.Find("BottomMenu/BtnRestart/TxtBth").GetComponent<Text>();
        _btnGiveUp = PanelTran.Find("BottomMenu/BtnExit").GetComponent<MultiImageButton>();
        _txtBtnGiveUp = PanelTran.Find("BottomMenu/BtnExit/TxtBth").GetComponent<Text>();

        _anim = PanelTran.GetComponent<Animator>();
        _btnGiveUp.onClick.AddListener(() =>
        {
            OnBtnClick(_btnGiveUp);

        });
        _btnReStart.onClick.AddListener(() => { OnBtnClick(_btnReStart); });
        _btnResume.onClick.AddListener(() => { OnBtnClick(_btnResume); });

        AnimatorEventLoader eventLoader = AnimatorEventLoader.BuildBind(_anim, true);
        // The dictionary must be filled before GetClip runs on the next line; it starts empty, so
        // the lookup would otherwise throw KeyNotFoundException.
        _dicAnimClips = UtilsTools.GetAnimatorClipsToDic(_anim);
        eventLoader.AddEvent(GetClip(ANIM_NAME_OUT), 1, Hide);
        // Unscaled time makes the transitions independent of Time.timeScale, so they can play
        // while the game is paused.
        _anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    /// <summary>
    /// Maps clip name to clip, built from the Animator in Init; GetClip indexes it directly.
    /// </summary>
    Dictionary<string, AnimationClip> _dicAnimClips = new Dictionary<string, AnimationClip>();

    public override void CanvasShowLogic()
    {
        base.CanvasShowLogic();
        PlayIn();
    }

    public override void CanvasHideLogic()
    {
        base.CanvasHideLogic();
        Stop();
    }
    public override void AfterShow()
    {
        base.AfterShow();
        UtilsTools.PauseGame();

        _txtTitle.text = LanguageManager.Instance.GetValue(1019001);
        _txtBtnGiveUp.text = LanguageManager.Instance.GetValue(1019002);
        _txtBtnRestart.text = LanguageManager.Instance.GetValue(1019003);
        _txtBtnResume.text = LanguageManager.Instance.GetValue(1019004);
        int restartTimes;
        // The count is used only in OnBtnClick; here the boolean alone decides whether restart is
        // clickable.
        if(LevelManager.Instance.CanRestartLevel(out restartTimes))
        {
            _btnReStart.interactable = true;
        }
        else
        {
            _btnReStart.interactable = false;
        }

        YunBuAdManager.Instance.ShowInterstitial("pause");
    }

    public override void AfterHide()
    {
        base.AfterHide();
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnGiveUp)
        {
            string text = LanguageManager.Instance.GetValue(1017003);
            //弹出确定框弹出二次确认
            MakeSureDialog.Instance.ShowTips(text, () =>
            {
                // Runs only from the confirmation callback, so until the player confirms, the game
                // stays paused and the dialog stays up.
                LevelManager.Instance.GiveUpLevel();
                PlayOut();
                UtilsTools.ResumeGame();
            });
        }
        else if (btn == _btnReStart)
        {
            int restartTime;
            // Checked again at click time, and the allowed count is formatted into the
            // confirmation text.
            if (LevelManager.Instance.CanRestartLevel(out restartTime))
            {
                string text = LanguageManager.Instance.GetValueToFormat(1017004, restartTime.ToString());
                MakeSureDialog.Instance.ShowTips(text, () =>
                {
                    // Unlike give-up, the out transition starts before the level action.
                    PlayOut();
                    LevelManager.Instance
                        .RestartLevel();
                    UtilsTools.ResumeGame();
                });
            }
        }
        else if (btn == _btnResume)
        {
            PlayOut();
            UtilsTools.ResumeGame();
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException if the Animator has no clip with that name.
    /// </summary>
    AnimationClip GetClip(string name)
    {
        return _dicAnimClips[name];
    }

    #region 动画相关

    void PlayIn()
    {
        // Each play method clears all three triggers before setting one, so a trigger left pending
        // from an earlier request cannot fire a second transition.
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        _anim.SetTrigger(ANIM_TRIGGER_IN);
    }

    void PlayOut()
    {
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        _anim.SetTrigger(ANIM_TRIGGER_OUT);
    }

    void Stop()
    {
        _anim.ResetTrigger(ANIM_TRIGGER_IN);
        _anim.ResetTrigger(ANIM_TRIGGER_OUT);
        _anim.ResetTrigger(ANIM_TRIGGER_STOP);
        // Set from CanvasHideLogic when the canvas is hidden.
        _anim.SetTrigger(ANIM_TRIGGER_STOP);
    }




    #endregion
}
