/*
 * Shows a hint over the aim point when the shot ray hits an animal that is a level target. While
 * the ray is enabled, Update takes the screen position of whichever sight the player is using and
 * casts a ray from the shoot camera through it. TrySetCacheTarget then compares the hit with the
 * cached transform, so the hint animation restarts only when the target changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiShootTarget : MonoBehaviour
{
    public static UiShootTarget BuildBind(GameObject obj)
    {
        UiShootTarget script = obj.GetComponent<UiShootTarget>();

        if (script != null)
        {
            return script;
        }
        script = obj.AddComponent<UiShootTarget>();
        script.Init();

        return script;
    }

    private const float MAX_RAY_DIS = 1000f;
    private const string ANIM_NAME_TOUCH_TARGET = "UI_TouchTarget";
    public Transform CacheTarget;
    private Text _txtTarget;
    private Animation _anim;
    private CanvasGroup _canvasGroup;
    private bool _openRay;

    private void Init()
    {
        _anim = transform.GetComponent<Animation>();
        _txtTarget = transform.GetComponent<Text>();
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        CacheTarget = null;
    }


    public void AfterShow()
    {
        _txtTarget.text = LanguageManager.Instance.GetValue(1001003);
        OpenHitRay();
    }

    public void AfterHide()
    {
        CloseHitRay();
    }

    private void OpenHitRay()
    {
        HideEffect();
        CacheTarget = null;
        _openRay = true;
        gameObject.SetActive(true);
    }

    private void CloseHitRay()
    {
        CacheTarget = null;
        _openRay = false;
        gameObject.SetActive(false);
        HideEffect();
    }


    private void Update()
    {        
        if (_openRay)
        {
            // Nothing is cast while the current sight is not visible, so the cached target and the
            // hint keep their last state.
            switch (BaseSinglton<PlayerData>.Instance.CurGunViewType)
            {
                case GunViewType.FrontSight:
                    if (BaseDialog<GameDialog>.Instance.FrontSight.SightIsVisible)
                    {
                        RefreshHitTarget(BaseDialog<GameDialog>.Instance.FrontSight.ShootCenterScreenPos);
                    }
                    break;
                case GunViewType.Sighting:
                    if (BaseDialog<GameDialog>.Instance.Sighting.SightIsVisible)
                    {
                        RefreshHitTarget(BaseDialog<GameDialog>.Instance.Sighting.ShootCenterScreenPos);
                    }
                    break;
            }

        }

    }

    private void RefreshHitTarget(Vector3 sightPos)
    {
        Ray ray = BaseSinglton<CameraManageer>.Instance.CameraShoot.Camera.ScreenPointToRay(sightPos);
        RaycastHit hit;
        // The mask sets one bit per layer, so only PlayerBody, DefaultOne and AnimalBody colliders
        // within MAX_RAY_DIS can be hit.
        if (Physics.Raycast(ray,out hit, MAX_RAY_DIS,
            1 << (int)GameLayer.PlayerBody |
            1 << (int)GameLayer.DefaultOne |
            1 << (int)GameLayer.AnimalBody))
        {
            TrySetCacheTarget(hit.transform);
        }
        else
        {
            // A miss clears the cache, so aiming back at the same target later counts as a new
            // target and replays the hint.
            HideEffect();
            CacheTarget = null;
        }

    }

    private void TrySetCacheTarget(Transform target)
    {
        // The early return keeps the animation from restarting every frame while the aim stays on
        // one transform.
        if (target == CacheTarget)
        {
            return;
        }

        // Each new target hides the hint first. The hint is replayed only for an AnimalBody hit
        // that carries a PartsCollider whose AnimalAi is a level target. Other hits are still
        // cached so they are not rechecked every frame.
        if (target.gameObject.layer == (int)GameLayer.AnimalBody)
        {
            HideEffect();
            PartsCollider collider = target.GetComponent<PartsCollider>();
            if (collider != null)
            {
                if (collider.AnimalAi.IsLevelTarget)
                {
                    ShowTouchTargetEffect();
                }
            }
            CacheTarget = target;
        }
        else
        {
            HideEffect();
            CacheTarget = target;
        }
    }

    private void ShowTouchTargetEffect()
    {
        _anim.Stop();
        _anim.Play(ANIM_NAME_TOUCH_TARGET);
    }

    private void HideEffect()
    {
        _anim.Stop();
        _canvasGroup.alpha = 0;
    }

}
