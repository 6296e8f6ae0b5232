// Stand-in for the Unity engine: Animation and Animator playing clips that have a length and events
// (no curves, except a layout's CanvasGroup alpha).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A call that a clip makes when play passes its time.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
        public Object objectReferenceParameter;

        internal object Argument(Type type) => type == typeof(int) ? intParameter : type == typeof(float) ? floatParameter
            : type == typeof(string) ? stringParameter : type == typeof(AnimationEvent) ? this : (object)objectReferenceParameter;
    }

    /// <summary>A clip: a length and events; a layout may give it the CanvasGroup alpha it sets.</summary>
    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> _events = new List<AnimationEvent>();
        internal float _alpha = float.NaN;

        public float length { get; internal set; }
        public AnimationEvent[] events => _events.ToArray();
        public void AddEvent(AnimationEvent evt) => _events.Add(evt);
    }

    /// <summary>The clip that an Animation or Animator plays, and how far it is.</summary>
    internal sealed class ClipPlay
    {
        internal AnimationClip clip;
        float _time;
        int _play;

        internal void Start(AnimationClip c)
        {
            clip = c;
            _time = -1;
            _play++;
        }

        internal void Stop()
        {
            clip = null;
            _play++;
        }

        /// <summary>Moves play on by dt: sets the clip's alpha on every CanvasGroup of the owner's
        /// subtree, calls the events passed (one at the clip's length too), and ends at the length.</summary>
        internal void Advance(Component owner, float dt)
        {
            AnimationClip c = clip;
            if (c == null)
            {
                return;
            }
            int play = _play;
            float from = _time;
            _time = Math.Min(Math.Max(from, 0) + dt, c.length);
            if (!float.IsNaN(c._alpha))
            {
                foreach (CanvasGroup g in owner.GetComponentsInChildren<CanvasGroup>(true))
                {
                    g.alpha = c._alpha;
                }
            }
            foreach (AnimationEvent e in c.events.OrderBy(e => e.time))
            {
                if (play == _play && e.time > from && e.time <= _time)
                {
                    bool heard = false;
                    foreach (MonoBehaviour m in owner.GetComponents<MonoBehaviour>())
                    {
                        heard |= m.Send(e.functionName, e);
                    }
                    if (!heard)
                    {
                        Debug.LogError($"AnimationEvent '{e.functionName}' on '{owner.name}' has no receiver");
                    }
                }
            }
            if (play == _play && _time >= c.length)
            {
                Stop();
            }
        }
    }

    /// <summary>Plays its clips one at a time on scaled time.</summary>
    public class Animation : Behaviour
    {
        internal List<AnimationClip> _clips = new List<AnimationClip>();
        [NonSerialized] internal readonly ClipPlay _play = new ClipPlay();

        public bool isPlaying => _play.clip != null;
        public AnimationClip GetClip(string name) => _clips.Find(c => c.name == name);
        public void Stop() => _play.Stop();

        public bool Play(string animation)
        {
            AnimationClip c = GetClip(animation);
            if (c == null)
            {
                Debug.LogError($"The animation state {animation} could not be played because it couldn't be found");
                return false;
            }
            _play.Start(c);
            return true;
        }
    }

    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime,
    }

    /// <summary>An Animator's states: the clip each trigger plays (none: stop).</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<(string trigger, AnimationClip clip)> _map = new List<(string, AnimationClip)>();

        public AnimationClip[] animationClips => _map.Where(p => p.clip != null).Select(p => p.clip).Distinct().ToArray();
    }

    /// <summary>On its next frame, a set trigger plays the clip it maps to; it runs on unscaled time
    /// when updateMode says so.</summary>
    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly HashSet<string> _triggers = new HashSet<string>();
        [NonSerialized] readonly ClipPlay _play = new ClipPlay();

        public void SetTrigger(string name) => _triggers.Add(name);
        public void ResetTrigger(string name) => _triggers.Remove(name);

        internal void Advance()
        {
            foreach ((string trigger, AnimationClip clip) in runtimeAnimatorController?._map ?? new List<(string, AnimationClip)>())
            {
                if (_triggers.Remove(trigger))
                {
                    if (clip == null)
                    {
                        _play.Stop();
                    }
                    else
                    {
                        _play.Start(clip);
                    }
                    break;
                }
            }
            _play.Advance(this, updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}
