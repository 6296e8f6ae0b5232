// Stand-in for the Unity engine: the player loop and input, driven by the host (the example, tests).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Runs frames and delivers clicks and drags in place of Unity's player.</summary>
    public static class StandInPlayer
    {
        /// <summary>The scene's live root objects, those kept by DontDestroyOnLoad too.</summary>
        public static IEnumerable<GameObject> RootObjects => Transform._roots.Select(t => t.gameObject).ToArray();

        /// <summary>One frame: runs Start of new scripts and Update of the active and enabled ones,
        /// finishes the async loads asked for before the frame, then moves Animations (scaled time)
        /// and Animators on.</summary>
        public static void Tick(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            int loads = Resources.PendingLoads;
            Component[] components = Transform._roots.ToArray().SelectMany(r => r.Tree(false)).SelectMany(g => g._components).ToArray();
            MonoBehaviour[] scripts = components.OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour m in scripts)
            {
                if (m.IsLive && !m._started)
                {
                    m._started = true;
                    m.Send("Start");
                }
            }
            foreach (MonoBehaviour m in scripts)
            {
                if (m.IsLive)
                {
                    m.Send("Update");
                }
            }
            Resources.FinishLoads(loads);
            foreach (Behaviour b in components.OfType<Behaviour>())
            {
                if (b.isActiveAndEnabled && !b._destroyed)
                {
                    (b as Animation)?._play.Advance(b, Time.deltaTime);
                    (b as Animator)?.Advance();
                }
            }
        }

        /// <summary>Clicks the Button or Toggle on t (a Toggle flips) when t is active in the scene and
        /// the control interactable; false when nothing was clicked.</summary>
        public static bool Click(Transform t)
        {
            Selectable s = t.GetComponent<Selectable>();
            if (s == null || !s.isActiveAndEnabled || !s.interactable)
            {
                return false;
            }
            try
            {
                if (s is Button b)
                {
                    b.onClick.Invoke();
                }
                else if (s is Toggle g)
                {
                    g.isOn = !g.isOn;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>Calls OnDrag of each active and enabled IDragHandler script on t; false when there is none.</summary>
        public static bool Drag(Transform t, Vector2 delta)
        {
            IDragHandler[] handlers = t.GetComponents<MonoBehaviour>().Where(m => m.IsLive).OfType<IDragHandler>().ToArray();
            foreach (IDragHandler h in handlers)
            {
                try
                {
                    h.OnDrag(new PointerEventData { delta = delta });
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Length > 0;
        }
    }
}
