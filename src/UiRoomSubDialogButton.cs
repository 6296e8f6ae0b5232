/*
 * Wraps one room tab button that is bound to a fixed sub-dialog type. Clicking it asks the room
 * dialog to switch to that type. OnSubDialogChange shows the selection marker and white text only
 * when the active type matches this button's type, and AfterShow fills in the localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiRoomSubDialogButton
{
    private Transform _root;
    private MultiImageButton _btn;
    private GameObject _redPoint;
    private Text _txtBtn;
    private RoomSubDialogType _dialogType;
    private GameObject _stateActive;
    public UiRoomSubDialogButton(Transform root, RoomSubDialogType dialogType)
    {
        this._root = root;
        this._dialogType = dialogType;
        Init();
    }
    private void Init()
    {
        // These child names are required: if UITab, TxtName or UISelect is missing, Find returns
        // null and the lookup that follows throws.
        _btn = _root.GetComponent<MultiImageButton>();
        _redPoint = _root.Find("UITab").gameObject;
        _txtBtn = _root.Find("TxtName").GetComponent<Text>();
        _stateActive = _root.Find("UISelect").gameObject;
        _btn.onClick.AddListener(OnBtnClick);
    }

    public void OnSubDialogChange(RoomSubDialogType activeDialogType)
    {
        SetActiveState(activeDialogType == _dialogType);
    }

    private static Color COLOR_GRAY = new Color(0.5254902f, 0.49019608f, 0.4627451f);
    private void SetActiveState(bool isActive)
    {
        _stateActive.SetActive(isActive);
        if (isActive)
        {
            _txtBtn.color = Color.white;
        }
        else
        {
            _txtBtn.color = COLOR_GRAY;
        }
    }

    private void OnBtnClick()
    {
        BaseDialog<RoomDialog>.Instance.SwitchRoomSubDialog(_dialogType);
    }

    public void AfterShow()
    {
        // Only the three listed types get a label; any other type keeps the text it already had.
        switch (_dialogType)
        {
            case RoomSubDialogType.Gun:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007028);
                break;
            case RoomSubDialogType.MuzzleParts:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007030);
                break;
            case RoomSubDialogType.Sight:
                _txtBtn.text = LanguageManager.Instance.GetValue(1007029);
                break;
        }
    }
}
