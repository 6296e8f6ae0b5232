/*
 * Loads muzzle-part prefabs asynchronously, caches one clone per prefab path and prepares the most
 * recently requested one for display. LoadMuzzleParts records the wanted id, subscribes CheckReady
 * to the timer update event, and starts a load only for a path that is neither cached nor in
 * flight. Each finished clone is parked hidden in a pool object that survives scene loads.
 * CheckReady polls until the wanted clone exists, textures it, raises IsReadyToShow and
 * unsubscribes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UiMuzzlePartsExhibition
{
    Renderer[] _renderers;
    Transform _clonePool;
    int _waitShowId;
    bool _isReadyToShow;

    //已实例化完毕的Prefab
    Dictionary<string, GameObject> _dicMuzzlePartsClone = new Dictionary<string, GameObject>();

    //正在加载中的Prefab
    Dictionary<string, AsyncInstantiateGameObjectState> _dicLoadStates = new Dictionary<string, AsyncInstantiateGameObjectState>();

    public UiMuzzlePartsExhibition()
    {
        GameObject poolObj = new GameObject("UiMuzzlePartsExhibitionPool");
        GameObject.DontDestroyOnLoad(poolObj);
        _clonePool = poolObj.transform;
        _isReadyToShow = false;
    }

    /// <summary>
    /// 是否已经准备好显示枪口配件
    /// </summary>
    public bool IsReadyToShow { get { return _isReadyToShow; } }


    /// <summary>
    /// 获取当前正展示的枪口配件克隆
    /// </summary>
    /// <returns></returns>
    public GameObject GetCurExhibitionClone()
    {
        MuzzlePartsContent content = UtilsTools.FindMuzzlePartsContent(_waitShowId);
        return _dicMuzzlePartsClone[content.PrefabPath];
    }


    /// <summary>
    /// 加载枪口配件
    /// </summary>
    /// <param name="muzzlepartsId">枪口配件Id</param>
    public void LoadMuzzleParts(int muzzlepartsId)
    {
        // A newer request replaces the waited id, so CheckReady waits for the latest one even
        // while an earlier load is still running.
        _waitShowId = muzzlepartsId;
        _isReadyToShow = false;


        // Removing before adding keeps exactly one subscription, however often this is called.
        TimerManager.Instance.UpdateEvent -= CheckReady;
        TimerManager.Instance.UpdateEvent += CheckReady;

        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(muzzlepartsId);

        // Keys are prefab paths, not ids, so parts that share a prefab share one clone. Returning
        // here leaves CheckReady subscribed, so it picks up the cached clone on the next update.
        if (_dicMuzzlePartsClone.ContainsKey(muzzlePartsContent.PrefabPath) == true)
        {
            return;
        }


        if (_dicLoadStates.ContainsKey(muzzlePartsContent.PrefabPath) == true)
        {
            return;
        }


        AsyncInstantiateGameObjectState state =
         BaseSinglton<ResourcesManager>.Instance.AsyncInstantiateGameObject(muzzlePartsContent.PrefabPath,
         (GameObject obj) =>
         {
             OnAsyncLoadInstantiateComplete(obj, muzzlePartsContent.PrefabPath);
         });

        _dicLoadStates.Add(muzzlePartsContent.PrefabPath, state);
    }


    
    /// <summary>
    /// New clones start hidden in the pool and are moved to the UI model layer before caching. The
    /// entry in _dicLoadStates stays after completion, so the path is never loaded a second time.
    /// </summary>
    void OnAsyncLoadInstantiateComplete(GameObject clone , string prefabPath)
    {
        clone.SetActive(false);
        clone.transform.SetParent(_clonePool);
        UtilsTools.SetLayer(clone, (int)GameLayer.UIModel);
        _dicMuzzlePartsClone.Add(prefabPath, clone);
    }

    /// <summary>
    /// 检测需要展示的枪口配件是否加载完成
    /// </summary>
    void CheckReady()
    {
        MuzzlePartsContent muzzlePartsContent = UtilsTools.FindMuzzlePartsContent(_waitShowId);
        if (_dicMuzzlePartsClone.ContainsKey(muzzlePartsContent.PrefabPath) == true)
        {
            Reinitialize(_dicMuzzlePartsClone[muzzlePartsContent.PrefabPath]);
            Texture tex = UtilsTools.LoadTexture(muzzlePartsContent.TexturePath);
            SetTexture(tex);
            _isReadyToShow = true;

            TimerManager.Instance.UpdateEvent -= CheckReady;
        }
    }


    /// <summary>
    /// 清除所有克隆以及信息
    /// </summary>
    public void ClearAllCloneAndInfo()
    {

        // Calls StopLoad on each pending load and destroys every clone. Clearing both dictionaries
        // lets a later LoadMuzzleParts load the same paths again.
        TimerManager.Instance.UpdateEvent -= CheckReady;

        foreach (AsyncInstantiateGameObjectState items in _dicLoadStates.Values)
        {
            items.StopLoad();
        }
        _dicLoadStates.Clear();

        List<GameObject> clones = _dicMuzzlePartsClone.Values.ToList();

        for (int i = clones.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(clones[i]);
        }

        _dicMuzzlePartsClone.Clear();

        _renderers = null;

        Resources.UnloadUnusedAssets();
    }

    public void Recycle()
    {
        // The cache and IsReadyToShow are kept, so a later request for a cached path completes on
        // the next update without loading.
        foreach (GameObject item in _dicMuzzlePartsClone.Values)
        {
            item.SetActive(false);
            item.transform.SetParent(_clonePool);
        }
    }


    void SetTexture(Texture tex)
    {
        // Renderer.materials returns per-renderer material instances, so the texture change
        // affects only this clone. Reinitialize collects renderers from the clone's root object
        // only, not from its children.
        for (int i = 0; i < _renderers.Length; i++)
        {
            Material[] mats = _renderers[i].materials;

            for (int j = 0; j < mats.Length; j++)
            {
                mats[j].mainTexture = tex;
            }
        }
    }

    void Reinitialize(GameObject clone)
    {
        _renderers = clone.transform.GetComponents<Renderer>();
    }
}
