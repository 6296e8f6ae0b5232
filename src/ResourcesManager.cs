using System;
using UnityEngine;

/// <summary>
/// 资源加载管理
/// </summary>
public class ResourcesManager : BaseSinglton<ResourcesManager>
{
    /// <summary>
    /// Loads the prefab asynchronously and hands its clone to the callback, unless the returned
    /// state is stopped first.
    /// </summary>
    public AsyncInstantiateGameObjectState AsyncInstantiateGameObject(string path, Action<GameObject> callback)
    {
        AsyncInstantiateGameObjectState state = new AsyncInstantiateGameObjectState(callback);
        Resources.LoadAsync<GameObject>(path).completed += state.OnLoadCompleted;
        return state;
    }
}
