/*
 * Holds the callback for an asynchronous resource load; when the load completes, the loaded prefab
 * is cloned and passed on, unless StopLoad came first.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 异步实例化的状态，停止后不再回调
/// </summary>
public class AsyncInstantiateGameObjectState
{
    private Action<GameObject> _callback;
    private bool _isStop;

    public AsyncInstantiateGameObjectState(Action<GameObject> callback)
    {
        _callback = callback;
    }

    public void StopLoad()
    {
        _isStop = true;
    }

    public void OnLoadCompleted(AsyncOperation operation)
    {
        if (_isStop)
        {
            return;
        }
        // Expects a ResourceRequest whose asset is a GameObject; either cast throws otherwise.
        GameObject clone = Object.Instantiate((GameObject)((ResourceRequest)operation).asset);
        _callback(clone);
    }
}
