using UnityEngine;

/// <summary>
/// Loads the clone of the previewed gun and, through the sight and muzzle part exhibitions, the
/// parts tried on it, then puts the parts on the gun's anchors.
/// </summary>
public class UiGunExhibition
{
    private const string SIGHT_POS_PATH = "SightPos";
    private const string MUZZLE_PARTS_POS_PATH = "MuzzlePartsPos";

    private UiSightExhibition _sightExhibition = new UiSightExhibition();
    private UiMuzzlePartsExhibition _muzzlePartsExhibition = new UiMuzzlePartsExhibition();
    private AsyncInstantiateGameObjectState _gunLoadState;
    private GameObject _gunClone;
    private int _gunId = -1;
    private bool _haveSight;
    private bool _haveMuzzleParts;
    private Transform _sightPos;
    private Transform _muzzlePartsPos;

    /// <summary>
    /// The gun is loaded and each part the combination wants is ready.
    /// </summary>
    public bool AllReady
    {
        get
        {
            return _gunClone != null
                && (!_haveSight || _sightExhibition.IsReadyToShow)
                && (!_haveMuzzleParts || _muzzlePartsExhibition.IsReadyToShow);
        }
    }

    public Transform SightPos
    {
        get { return _sightPos; }
    }

    public Transform MuzzlePartsPos
    {
        get { return _muzzlePartsPos; }
    }

    /// <summary>
    /// Puts the shown parts back in their pools, then loads the new combination; the clone of the
    /// same gun is kept.
    /// </summary>
    public void AsyncLoadGun(int gunId, bool haveSight, bool haveMuzzleParts, int sightId, int muzzlePartsId)
    {
        _sightExhibition.Recycle();
        _muzzlePartsExhibition.Recycle();

        _haveSight = haveSight;
        _haveMuzzleParts = haveMuzzleParts;
        if (haveSight)
        {
            _sightExhibition.LoadSight(sightId);
        }
        if (haveMuzzleParts)
        {
            _muzzlePartsExhibition.LoadMuzzleParts(muzzlePartsId);
        }

        if (gunId == _gunId)
        {
            return;
        }
        ClearGun();
        _gunId = gunId;
        GunContent gunContent = UtilsTools.FindGunContent(gunId);
        _gunLoadState = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(gunContent.PrefabPath, OnGunLoadComplete);
    }

    private void OnGunLoadComplete(GameObject clone)
    {
        _gunLoadState = null;
        _gunClone = clone;
        _gunClone.SetActive(false);
        UtilsTools.SetLayer(_gunClone, (int)GameLayer.UIModel);
        _sightPos = _gunClone.transform.Find(SIGHT_POS_PATH);
        _muzzlePartsPos = _gunClone.transform.Find(MUZZLE_PARTS_POS_PATH);
    }

    /// <summary>
    /// Call once AllReady: the gun goes under the position, the wanted parts onto its anchors.
    /// </summary>
    public void CombineDisplay(Transform gunModelPos)
    {
        _gunClone.transform.SetParent(gunModelPos);
        _gunClone.transform.localPosition = Vector3.zero;
        _gunClone.SetActive(true);
        if (_haveSight)
        {
            PutOnAnchor(_sightExhibition.GetCurExhibitionClone(), _sightPos);
        }
        if (_haveMuzzleParts)
        {
            PutOnAnchor(_muzzlePartsExhibition.GetCurExhibitionClone(), _muzzlePartsPos);
        }
    }

    private void PutOnAnchor(GameObject clone, Transform anchor)
    {
        clone.transform.SetParent(anchor);
        clone.transform.localPosition = Vector3.zero;
        clone.SetActive(true);
    }

    /// <summary>
    /// Stops the loads and destroys every clone, so the next combination loads everything again.
    /// </summary>
    public void ClearCloneAndInfo()
    {
        _sightExhibition.ClearAllCloneAndInfo();
        _muzzlePartsExhibition.ClearAllCloneAndInfo();
        ClearGun();
        _haveSight = false;
        _haveMuzzleParts = false;
    }

    private void ClearGun()
    {
        if (_gunLoadState != null)
        {
            _gunLoadState.StopLoad();
            _gunLoadState = null;
        }
        if (_gunClone != null)
        {
            GameObject.Destroy(_gunClone);
            _gunClone = null;
        }
        _gunId = -1;
        _sightPos = null;
        _muzzlePartsPos = null;
    }
}
