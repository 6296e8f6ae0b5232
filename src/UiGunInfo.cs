/*
 * Fills the weapon room's name bar: each Preview call writes the gun's localized name from its
 * content's NameId, then sets the part line, which is blank for a bare gun or holds the localized
 * name of the sight or muzzle part.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon room's name bar: the previewed gun's name and the name of the part tried on it.
/// </summary>
public class UiGunInfo
{
    private Transform _root;
    private Text _txtName;
    private Text _txtPartsName;

    public UiGunInfo(Transform root)
    {
        _root = root;
        Init();
    }

    private void Init()
    {
        // TxtName and TxtPartsName must be direct children of root; Find gives null otherwise, and
        // GetComponent then throws.
        _txtName = _root.Find("TxtName").GetComponent<Text>();
        _txtPartsName = _root.Find("TxtPartsName").GetComponent<Text>();
    }

    public void PreviewGun(GunData gunData)
    {
        SetGunName(gunData);
        _txtPartsName.text = string.Empty;
    }

    public void PreviewSight(GunData gunData, int sightId)
    {
        SetGunName(gunData);
        _txtPartsName.text = LanguageManager.Instance.GetValue(UtilsTools.FindSightingContent(sightId).NameId);
    }

    public void PreviewMuzzleParts(GunData gunData, int muzzlePartsId)
    {
        SetGunName(gunData);
        _txtPartsName.text = LanguageManager.Instance.GetValue(UtilsTools.FindMuzzlePartsContent(muzzlePartsId).NameId);
    }

    private void SetGunName(GunData gunData)
    {
        _txtName.text = LanguageManager.Instance.GetValue(gunData.GetGunContent().NameId);
    }
}
