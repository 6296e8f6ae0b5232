/*
 * Holds the registered dialogs and a pool of reusable UI component objects for each UIComType. The
 * first read of CanvasTran builds the canvas, UI camera, event system and pool parent, all kept
 * across scene loads. Init sets up UIContent, then preloads the dialogs registered so far.
 * Components are popped from their type's stack or instantiated, and they are recycled by
 * deactivating them and moving them under the pool object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the canvas, every dialog and the pool of reusable components.
/// </summary>
public class UIManager : BaseSinglton<UIManager>
{
    private Transform _canvasTran;
    private Transform _comPoolTran;
    private List<BaseDialog> _listDialogs = new List<BaseDialog>();
    private Dictionary<UIComType, Stack<GameObject>> _dicComPool = new Dictionary<UIComType, Stack<GameObject>>();

    /// <summary>
    /// UIContent.Init sets the canvas, camera and event system paths just before it creates the
    /// first dialog, so the three are built on that first use.
    /// </summary>
    public Transform CanvasTran
    {
        get
        {
            if (_canvasTran == null)
            {
                _canvasTran = LoadUIObject(UIContent.Instance.CanvasPath).transform;
                LoadUIObject(UIContent.Instance.UiCameraPath);
                LoadUIObject(UIContent.Instance.EventSystemPath);
                _comPoolTran = new GameObject("UIComponetPool").transform;
                GameObject.DontDestroyOnLoad(_comPoolTran.gameObject);
            }
            return _canvasTran;
        }
    }

    public void Init()
    {
        UIContent.Instance.Init();
        // Only dialogs registered before Init runs are preloaded here.
        for (int i = 0; i < _listDialogs.Count; i++)
        {
            _listDialogs[i].PreLoad();
        }
    }

    public void AddDialogToDic(BaseDialog dialog)
    {
        _listDialogs.Add(dialog);
    }

    public void HideAllDialog()
    {
        for (int i = 0; i < _listDialogs.Count; i++)
        {
            _listDialogs[i].Hide();
        }
    }

    /// <summary>
    /// 预先创建指定数量的组件放入对象池
    /// </summary>
    public void PreloadComponet(UIComType comType, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each new object goes straight to the pool, inactive; for example, count 3 adds three
            // objects to that type's stack.
            RecycleComponetObj(comType, CreateComponetObj(comType));
        }
    }

    public GameObject GetComponetObj(UIComType comType, Transform parent)
    {
        Stack<GameObject> pool;
        GameObject obj;
        // If the type has no pool or its stack is empty, a new object is instantiated. A popped
        // object stays inactive, so the caller must activate it.
        if (_dicComPool.TryGetValue(comType, out pool) && pool.Count > 0)
        {
            obj = pool.Pop();
        }
        else
        {
            obj = CreateComponetObj(comType);
        }
        // Passing false keeps the prefab's local layout under the new parent.
        obj.transform.SetParent(parent, false);
        return obj;
    }

    public void RecycleComponetObj(UIComType comType, GameObject obj)
    {
        Stack<GameObject> pool;
        if (!_dicComPool.TryGetValue(comType, out pool))
        {
            // A type's stack is created by its first recycle, so it may not exist when
            // GetComponetObj is called.
            pool = new Stack<GameObject>();
            _dicComPool.Add(comType, pool);
        }
        obj.SetActive(false);
        // _comPoolTran is created when CanvasTran is first read, and creating any component reads
        // CanvasTran first.
        obj.transform.SetParent(_comPoolTran, false);
        pool.Push(obj);
    }

    private GameObject CreateComponetObj(UIComType comType)
    {
        string path = UIContent.Instance.GetComPath(comType);
        // Instantiating under CanvasTran makes the canvas, camera and event system load before the
        // first component.
        GameObject obj = Object.Instantiate(Resources.Load<GameObject>(path), CanvasTran);
        // The clone is named after the last path segment, which drops Unity's "(Clone)" suffix;
        // for example, "UI/Com/LevelItem" gives "LevelItem".
        obj.name = path.Substring(path.LastIndexOf('/') + 1);
        return obj;
    }

    private GameObject LoadUIObject(string path)
    {
        GameObject obj = UtilsTools.LoadGameObject(path);
        obj.name = path.Substring(path.LastIndexOf('/') + 1);
        // Keeps the canvas, UI camera and event system alive through SceneManager's scene loads.
        GameObject.DontDestroyOnLoad(obj);
        return obj;
    }
}
