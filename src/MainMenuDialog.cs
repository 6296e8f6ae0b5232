/*
 * Builds the main menu from its panel. Init looks up the title, the four buttons and their labels
 * once, and sends every click to OnBtnClick with the button that was clicked. AfterShow fills the
 * labels from LanguageManager each time the menu is shown. OnBtnClick compares that button by
 * reference to pick which dialog to open.
 */
using UnityEngine.UI;

/// <summary>
/// Main menu, the hub of the game: the level select replaces it; the weapon room, the random
/// store and the options open over it.
/// </summary>
public class MainMenuDialog : BaseDialog<MainMenuDialog>
{
    private Text _txtTitle;
    private MultiImageButton _btnStart;
    private Text _txtBtnStart;
    private MultiImageButton _btnRoom;
    private Text _txtBtnRoom;
    private MultiImageButton _btnStore;
    private Text _txtBtnStore;
    private MultiImageButton _btnOptions;
    private Text _txtBtnOptions;

    public override void Init()
    {
        base.Init();
        // Paths are relative to PanelTran; a renamed child makes Find return null, and the
        // GetComponent call on it then throws.
        _txtTitle = PanelTran.Find("TxtTitle").GetComponent<Text>();
        _btnStart = PanelTran.Find("BtnStart").GetComponent<MultiImageButton>();
        _txtBtnStart = PanelTran.Find("BtnStart/TxtBth").GetComponent<Text>();
        _btnRoom = PanelTran.Find("BtnRoom").GetComponent<MultiImageButton>();
        _txtBtnRoom = PanelTran.Find("BtnRoom/TxtBth").GetComponent<Text>();
        _btnStore = PanelTran.Find("BtnStore").GetComponent<MultiImageButton>();
        _txtBtnStore = PanelTran.Find("BtnStore/TxtBth").GetComponent<Text>();
        _btnOptions = PanelTran.Find("BtnOptions").GetComponent<MultiImageButton>();
        _txtBtnOptions = PanelTran.Find("BtnOptions/TxtBth").GetComponent<Text>();

        //绑定点击事件
        _btnStart.onClick.AddListener(() => { OnBtnClick(_btnStart); });
        _btnRoom.onClick.AddListener(() => { OnBtnClick(_btnRoom); });
        _btnStore.onClick.AddListener(() => { OnBtnClick(_btnStore); });
        _btnOptions.onClick.AddListener(() => { OnBtnClick(_btnOptions); });
    }

    public override void AfterShow()
    {
        base.AfterShow();
        // The texts are set on every show, not in Init, so they follow a language change. An id
        // missing from Language.json throws KeyNotFoundException.
        _txtTitle.text = LanguageManager.Instance.GetValue(1020001);
        _txtBtnStart.text = LanguageManager.Instance.GetValue(1020002);
        _txtBtnRoom.text = LanguageManager.Instance.GetValue(1020003);
        _txtBtnStore.text = LanguageManager.Instance.GetValue(1020004);
        _txtBtnOptions.text = LanguageManager.Instance.GetValue(1020005);
    }

    protected override void OnBtnClick(Button btn)
    {
        base.OnBtnClick(btn);
        if (btn == _btnStart)
        {
            // The level select's close shows the menu again.
            Hide();
            // Only the start button hides the menu; the room, store and option dialogs open while
            // the menu stays shown.
            BaseDialog<SelectLevelDialog>.Instance.Show();
        }
        else if (btn == _btnRoom)
        {
            BaseDialog<RoomDialog>.Instance.Show();
        }
        else if (btn == _btnStore)
        {
            BaseDialog<RandomStoreDialog>.Instance.Show();
        }
        else if (btn == _btnOptions)
        {
            BaseDialog<OptionDialog>.Instance.Show();
        }
    }
}
