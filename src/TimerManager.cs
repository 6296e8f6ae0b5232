/*
 * Runs one persistent MonoBehaviour that raises UpdateEvent from Unity's per-frame Update. Plain
 * classes subscribe to get a tick. Nothing ticks until Instance is first read.
 */
using UnityEngine;

/// <summary>
/// Raises UpdateEvent every frame for the classes that are not MonoBehaviours.
/// </summary>
public class TimerManager : MonoBehaviour
{
    public delegate void OnUpdateEventHandle();
    public event OnUpdateEventHandle UpdateEvent;

    private static TimerManager _instance;

    public static TimerManager Instance
    {
        get
        {
            // The object is created on first read and survives scene loads, so later reads return
            // the same component.
            if (_instance == null)
            {
                GameObject obj = new GameObject("TimerManager");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<TimerManager>();
            }
            return _instance;
        }
    }

    private void Update()
    {
        if (UpdateEvent != null)
        {
            // Each handler added stays called every frame until it is removed.
            UpdateEvent();
        }
    }
}
