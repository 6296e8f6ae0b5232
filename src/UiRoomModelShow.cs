/*
 * Drives an off-screen camera that renders a gun model, with an optional sight and muzzle
 * attachment, into a RenderTexture for the room UI. BuildBind attaches the component once and
 * leaves it hidden. AfterShow points the camera at a texture and snaps it to the gun view,
 * ShowModel starts an asynchronous load, and Update waits for the load, assembles the model under
 * the gun anchor and then eases the camera toward the view chosen with SetExhibitType. AfterHide
 * disables the camera, deactivates the object and clears the loaded models. Call ShowModel after
 * AfterShow, because AfterShow resets the loading state to None and Update does not run while the
 * object is inactive.
 */
using UnityEngine;

public class UiRoomModelShow : MonoBehaviour
{
    /// <summary>
    /// Returns the existing component if one is already on the object. Only a newly added component
    /// gets Init, so a second call never repeats setup or hides the object again.
    /// </summary>
    public static UiRoomModelShow BuildBind(GameObject obj)
    {
        UiRoomModelShow script = obj.GetComponent<UiRoomModelShow>();

        if (script != null)
        {
            return script;
        }
        script = obj.AddComponent<UiRoomModelShow>();
        script.Init();

        return script;

    }

    private const float LERP_SPEED = 2f;
    private const float LERP_ROTA_SPEED = 10f;
    /// <summary>
    /// These are the orthographic sizes the camera eases to for each view; the smaller sight and
    /// muzzle values zoom in on the attachment.
    /// </summary>
    private const float GUN_EXHIBITION_VIEW_SIZE = 0.66f;
    private const float SIGHT_EXHIBITION_VIEW_SIZE = 0.25f;
    private const float MUZZLE_EXHIBITION_VIEW_SIZE = 0.25f;

    private UiGunExhibition _gunExhibition;
    private Transform _gunModelPos;
    private Camera _camera;
    private ModelLoadingState _loadState;
    private GameObject _tipsLoading;
    private ExhibitionType _curExhibitionType;
    private Transform _sightExhibitionCameraPos;
    private Transform _muzzlePartsExhibitionCameraPos;
    private Transform _gunExhibitionCameraPos;
    private Transform _gunCenterPos;



    public enum ExhibitionType
    {
        Gun,
        Sight,
        MuzzleParts,
    }

    public enum ModelLoadingState
    {
        IsLoding,
        IsDone,
        None,
    }

    private void Init()
    {
        DontDestroyOnLoad(transform);
        _gunExhibition = new UiGunExhibition();
        _camera = transform.GetComponentInChildren<Camera>();
        _gunModelPos = transform.Find("GunModelPos");

        _sightExhibitionCameraPos = transform.Find("SightExhibitionCameraPos");
        _muzzlePartsExhibitionCameraPos = transform.Find("MuzzlePartsExhibitionCameraPos");
        _gunExhibitionCameraPos = transform.Find("GunExhibitionCameraPos");
        _gunCenterPos = transform.Find("GunCenterPos");

        // Runs last because AfterHide uses the camera and exhibition set up above. It leaves the
        // rig disabled until AfterShow.
        AfterHide();
    }

    private const float LERP_CAMERA_TIME = 0.3f;
    /// <summary>
    /// Holds the lerp state, written by OpenCameraLerpEffect and advanced by CameraLerpEffectLogic.
    /// SerializeField also exposes these fields in the Unity inspector.
    /// </summary>
    [SerializeField] private float _lerpCameraTime;
    [SerializeField] private Vector3 _cameraLerpStartPos;
    [SerializeField] private Vector3 _cameraLerpEndPos;
    [SerializeField] private Quaternion _cameraLerpStartRotation;
    [SerializeField] private Quaternion _cameraLerpEndRotation;
    [SerializeField] private float _cameraLerpStartViewSize;
    [SerializeField] private float _cameraLerpEndViewSize;
    [SerializeField] private bool _openCameraLerpEffect;
    [SerializeField] private Vector3 _cameraLookAtPos;


    public void SetLoadingTips(GameObject tipsLoading)
    {
        _tipsLoading = tipsLoading;

        // A newly assigned tip starts hidden; Update shows it only while a load is pending.
        CloseLoadingTips();
    }

    public void ShowModel(int gunId, bool haveSight = false, bool haveMuzzleParts = false, int sightId = -1, int muzzlePartsId = -1)
    {
        // Only the state changes here. Update combines the model later, once every requested part
        // reports ready.
        _gunExhibition.AsyncLoadGun(gunId, haveSight, haveMuzzleParts, sightId, muzzlePartsId);
        _loadState = ModelLoadingState.IsLoding;
    }


    void Update()
    {
        switch (_loadState)
        {
            case ModelLoadingState.None:
                break;
            case ModelLoadingState.IsDone:
                break;
            case ModelLoadingState.IsLoding:
                OpenLoadingTip();
                if (_gunExhibition.AllReady)
                {
                    // The state moves to IsDone before the lerp starts, so CombineDisplay and the
                    // camera move run once per ShowModel.
                    _gunExhibition.CombineDisplay(_gunModelPos);
                    _loadState = ModelLoadingState.IsDone;
                    CloseLoadingTips();
                    OpenCameraLerpEffect();
                }
                break;
        }

        if (_gunExhibition.AllReady)
        {
            CameraLerpEffectLogic();
        }
    }

    public void AfterShow(RenderTexture renderTex)
    {
        _loadState = ModelLoadingState.None;
        _camera.targetTexture = renderTex;
        _camera.enabled = true;
        gameObject.SetActive(true);

        // Snaps the camera to the gun station without easing, so each new showing starts from the
        // gun view whatever view the previous one ended on.
        ResetExhibitionCameraPos();
    }

    public void AfterHide()
    {
        _camera.enabled = false;
        this.gameObject.SetActive(false);

        ClearAllModelAndInfo();
        _loadState = ModelLoadingState.None;
        CloseCameraLerpEffect();
    }

    public void ClearAllModelAndInfo()
    {
        _gunExhibition.ClearCloneAndInfo();
    }
    private void OpenLoadingTip()
    {
        if (_tipsLoading != null && !_tipsLoading.activeSelf)
        {
            _tipsLoading.SetActive(true);
        }
    }
    private void CloseLoadingTips()
    {
        if (_tipsLoading != null && _tipsLoading.activeSelf)
        {
            _tipsLoading.SetActive(false);
        }
    }

    /// <summary>
    /// The new type takes effect at the next OpenCameraLerpEffect, which runs only when a ShowModel
    /// load completes. Calling this method alone does not move the camera.
    /// </summary>
    public void SetExhibitType(ExhibitionType exhibitionType)
    {
        _curExhibitionType = exhibitionType;
    }

    private void ResetExhibitionCameraPos()
    {
        SetExhibitType(ExhibitionType.Gun);
        _camera.transform.position = _gunExhibitionCameraPos.position;
        _camera.transform.LookAt(_gunCenterPos.position);
        _camera.orthographicSize = GUN_EXHIBITION_VIEW_SIZE;
    }

    /// <summary>
    /// Captures the camera's current position, rotation and size as the start, and the chosen
    /// view's station, look-at point and size as the end. The sight and muzzle targets come from
    /// the loaded model, so those cases need the exhibition to be ready, which Update ensures
    /// before calling this.
    /// </summary>
    private void OpenCameraLerpEffect()
    {
        switch (_curExhibitionType)
        {
            case ExhibitionType.Gun:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _gunExhibitionCameraPos.position;
                _cameraLerpStartRotation = _camera.transform.rotation;
                _cameraLerpEndRotation = Quaternion.LookRotation((_gunCenterPos.position - _camera.transform.position).normalized);
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = GUN_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunCenterPos.position;
                break;
            case ExhibitionType.MuzzleParts:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _muzzlePartsExhibitionCameraPos.position;
                _cameraLerpStartRotation = _camera.transform.rotation;
                _cameraLerpEndRotation = Quaternion.LookRotation((_gunExhibition.MuzzlePartsPos.position - _camera.transform.position).normalized);
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = MUZZLE_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunExhibition.MuzzlePartsPos.position;
                break;
            case ExhibitionType.Sight:
                _cameraLerpStartPos = _camera.transform.position;
                _cameraLerpEndPos = _sightExhibitionCameraPos.position;
                _cameraLerpStartRotation = _camera.transform.rotation;
                _cameraLerpEndRotation = Quaternion.LookRotation((_gunExhibition.SightPos.position - _camera.transform.position).normalized);
                _cameraLerpStartViewSize = _camera.orthographicSize;
                _cameraLerpEndViewSize = SIGHT_EXHIBITION_VIEW_SIZE;
                _cameraLookAtPos = _gunExhibition.SightPos.position;
                break;
        }

        _lerpCameraTime = 0;
        _openCameraLerpEffect = true;
    }

    private void CloseCameraLerpEffect()
    {
        _openCameraLerpEffect = false;
    }

    private void CameraLerpEffectLogic()
    {
        if (!_openCameraLerpEffect) { return; }

        // Progress is elapsed time divided by LERP_CAMERA_TIME. For example, after 0.15 s val is
        // 0.5. From 0.3 s on, val is clamped to 1, the end pose is applied once more and the lerp
        // closes.
        _lerpCameraTime += Time.deltaTime;
        float val = _lerpCameraTime / LERP_CAMERA_TIME;

        if (val >= 1f) { val = 1f; }

        _camera.transform.position = Vector3.Slerp(_cameraLerpStartPos, _cameraLerpEndPos, val);
        _camera.transform.rotation = Quaternion.Slerp(_cameraLerpStartRotation, _cameraLerpEndRotation, val);
        _camera.orthographicSize = Mathf.Lerp(_cameraLerpStartViewSize, _cameraLerpEndViewSize, val);

        // LookAt runs after the rotation slerp and sets the final rotation each frame, so the
        // target stays centred while the position moves.
        _camera.transform.LookAt(_cameraLookAtPos);

        if (val >= 1f) { CloseCameraLerpEffect(); }
    }
}
