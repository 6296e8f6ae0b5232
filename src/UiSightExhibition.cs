/*
 * Loads and caches sight models for the UI model view, with one clone per prefab path kept
 * inactive under a persistent pool object. LoadSight records which sight is wanted and starts an
 * asynchronous load only when that prefab is neither cached nor already loading. CheckReady,
 * hooked to the timer update event, waits for the clone, applies the sight's texture and then
 * raises IsReadyToShow. Sights that share a prefab reuse one clone and differ only in the texture
 * applied to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UiSightExhibition
{
    public UiSightExhibition()
    {
        GameObject clonePoolObj = new GameObject("UiSightExhibitionPool");
        GameObject.DontDestroyOnLoad(clonePoolObj);
        _clonePool = clonePoolObj.transform;
    }

    public bool IsReadyToShow
    {
        get { return _isReadyToShow; }
    }

    private Dictionary<string, GameObject> _dicSightClone = new Dictionary<string, GameObject>();
    private Renderer[] _renderers;
    private Transform _clonePool;
    private bool _isReadyToShow;
    private int _waitShowId;
    private Dictionary<string, AsyncInstantiateGameObjectState> _dicLoadStates = new Dictionary<string, AsyncInstantiateGameObjectState>();

    public void LoadSight(int sightId)
    {
        _waitShowId = sightId;
        _isReadyToShow = false;

        // Removing the handler before adding it keeps a single CheckReady subscription when
        // LoadSight is called again before the previous wait has finished.
        TimerManager.Instance.UpdateEvent -= CheckReady;
        TimerManager.Instance.UpdateEvent += CheckReady;

        SightingContent content = UtilsTools.FindSightingContent(sightId);

        if (_dicSightClone.ContainsKey(content.PrefabPath))
        {
            return;
        }
        if (_dicLoadStates.ContainsKey(content.PrefabPath))
        {
            return;
        }
        AsyncInstantiateGameObjectState state = BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(content.PrefabPath, (GameObject clone) =>
        {
            OnAsyncLoadInstantiateComplete(clone, content.PrefabPath);
        });
        _dicLoadStates.Add(content.PrefabPath, state);
    }

    private void CheckReady()
    {
        SightingContent content = UtilsTools.FindSightingContent(_waitShowId);
        if (_dicSightClone.ContainsKey(content.PrefabPath))
        {
            // GetComponents reads renderers on the clone's root object only, not on its children.
            Reinitialize(_dicSightClone[content.PrefabPath]);
            Texture texture = UtilsTools.LoadTexture(content.TexturePath);
            SetTexture(texture);
            _isReadyToShow = true;
            TimerManager.Instance.UpdateEvent -= CheckReady;
        }
    }

    private void OnAsyncLoadInstantiateComplete(GameObject clone, string prefabPath)
    {
        clone.SetActive(false);
        clone.transform.SetParent(_clonePool);
        UtilsTools.SetLayer(clone, (int)GameLayer.UIModel);
        _dicSightClone.Add(prefabPath, clone);
    }

    public void ClearAllCloneAndInfo()
    {
        TimerManager.Instance.UpdateEvent -= CheckReady;

        // Pending loads are stopped before the clones are destroyed, and UnloadUnusedAssets then
        // frees assets that are no longer referenced.
        foreach (var item in _dicLoadStates.Values)
        {
            item.StopLoad();
        }
        _dicLoadStates.Clear();

        List<GameObject> deleteList = _dicSightClone.Values.ToList();
        for (int i = deleteList.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(deleteList[i]);
        }
        _dicSightClone.Clear();
        _renderers = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Parks every clone back in the pool, hidden, and keeps it cached for the next LoadSight.
    /// </summary>
    public void Recycle()
    {
        foreach (var item in _dicSightClone.Values)
        {
            item.SetActive(false);
            item.transform.SetParent(_clonePool);
        }
    }

    /// <summary>
    /// Valid only after IsReadyToShow: before the clone exists, the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    public GameObject GetCurExhibitionClone()
    {
        SightingContent content = UtilsTools.FindSightingContent(_waitShowId);
        return _dicSightClone[content.PrefabPath];
    }

    private void SetTexture(Texture tex)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            // Renderer.materials returns this renderer's own material instances, so the texture
            // change does not reach other objects that use the shared material.
            Material[] mats = _renderers[i].materials;
            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].mainTexture = tex;
            }
        }
    }

    private void Reinitialize(GameObject sight)
    {
        _renderers = sight.transform.GetComponents<Renderer>();
    }
}
