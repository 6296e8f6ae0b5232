// Stand-in for the Unity engine: Resources, read from the Resources folder beside the running program,
// and the loader of its plain-text layouts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; private set; }
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            isDone = true;
            completed?.Invoke(this);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Loads Resources/&lt;path&gt;.* beside the running program: a .prefab layout gives a
    /// template GameObject (outside the scene until instantiated), .json / .txt a TextAsset, and a
    /// texture or sprite path a blank one named after the path.</summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> _cache = new Dictionary<(Type, string), Object>();
        static readonly List<(ResourceRequest request, string path, Type type)> _loads = new List<(ResourceRequest, string, Type)>();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (!_cache.TryGetValue((type, path), out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
                if (type == typeof(Sprite))
                {
                    asset = new Sprite { name = path };
                }
                else if (typeof(Texture).IsAssignableFrom(type))
                {
                    asset = new Texture2D(1, 1) { name = path };
                }
                else if (type == typeof(GameObject) && File.Exists(file + ".prefab"))
                {
                    asset = LayoutLoader.Load(file + ".prefab", Path.GetFileName(path));
                }
                else if (type == typeof(TextAsset))
                {
                    string text = new[] { ".json", ".txt" }.Select(e => file + e).FirstOrDefault(File.Exists);
                    asset = text == null ? null : new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
                }
                _cache[(type, path)] = asset;
            }
            return asset;
        }

        /// <summary>The asset comes on the next frame (StandInPlayer.Tick).</summary>
        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var request = new ResourceRequest();
            _loads.Add((request, path, typeof(T)));
            return request;
        }

        internal static int PendingLoads => _loads.Count;

        /// <summary>Finishes the first count loads (those asked for before the frame began).</summary>
        internal static void FinishLoads(int count)
        {
            var loads = _loads.Take(count).ToArray();
            _loads.RemoveRange(0, count);
            foreach ((ResourceRequest request, string path, Type type) in loads)
            {
                request.asset = Load(path, type);
                request.Finish();
            }
        }

        /// <summary>Forgets loaded assets other than layouts; a later load makes them anew.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            foreach (var key in _cache.Keys.Where(k => k.Item1 != typeof(GameObject)).ToArray())
            {
                _cache.Remove(key);
            }
            var done = new AsyncOperation();
            done.Finish();
            return done;
        }
    }

    /// <summary>
    /// Reads a layout (.prefab). One node a line; blank lines and lines starting with '#' are skipped:
    ///   [-]PATH [COMPONENT ...]
    /// PATH: names joined by '/', relative to the root; '.' is the root, named after the file. Missing
    /// parents are made as empty nodes. A leading '-' makes the node start inactive. Nodes keep the
    /// order of their lines among their siblings.
    /// COMPONENT, separated by spaces (none inside brackets but after commas):
    ///   layer=N                          the node's layer
    ///   RectTransform(w, h)              the node's transform is a RectTransform of that sizeDelta
    ///                                    (else every node has a plain Transform)
    ///   Transform(x, y, z)               local position
    ///   SphereCollider(radius)
    ///   Animation(CLIP, ...)             CLIP = Name[:seconds][>alpha], 0.5 s by default; while a clip
    ///                                    with >alpha plays, every CanvasGroup on the node and under it
    ///                                    gets that alpha (each frame and at the end)
    ///   Animator(Trigger>CLIP, ...)      CLIP = Name[:seconds] or nothing (that trigger stops play)
    ///   ClassName                        any other component, by class name, from UnityEngine or any
    ///                                    loaded assembly (such as the game's), without arguments
    /// </summary>
    internal static class LayoutLoader
    {
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string rootName)
        {
            var nodes = new Dictionary<string, GameObject>();
            GameObject Node(string path, bool rect)
            {
                if (!nodes.TryGetValue(path, out GameObject g))
                {
                    int slash = path.LastIndexOf('/');
                    g = nodes[path] = new GameObject(path == "" ? rootName : path.Substring(slash + 1), rect);
                    if (path == "")
                    {
                        g._template = true;
                        Transform._roots.Remove(g.transform);
                    }
                    else
                    {
                        g.transform.SetParent(Node(slash < 0 ? "" : path.Substring(0, slash), false).transform, false);
                    }
                }
                return g;
            }
            var lines = File.ReadAllLines(file).Select((text, i) => (text: text.Trim(), no: i + 1))
                .Where(l => l.text.Length > 0 && l.text[0] != '#')
                .Select(l => (l.no, tokens: Regex.Split(l.text, @" +(?![^(]*\))")))
                .Select(l => (l.no, l.tokens, path: l.tokens[0].TrimStart('-')))
                .OrderBy(l => l.path == "." ? 0 : l.path.Split('/').Length);
            foreach (var (no, tokens, path) in lines)
            {
                try
                {
                    GameObject g = Node(path == "." ? "" : path, tokens.Any(t => t.StartsWith("RectTransform(")));
                    g.SetActive(tokens[0][0] != '-');
                    foreach (string token in tokens.Skip(1))
                    {
                        Add(g, token);
                    }
                }
                catch (Exception e)
                {
                    throw new InvalidDataException($"{file}:{no}: {e.Message}", e);
                }
            }
            return Node("", false);
        }

        static float Number(string s) => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>A clip from Name[:seconds][>alpha].</summary>
        static AnimationClip Clip(string spec)
        {
            string[] alpha = spec.Split('>'), length = alpha[0].Split(':');
            return new AnimationClip
            {
                name = length[0],
                length = length.Length > 1 ? Number(length[1]) : 0.5f,
                _alpha = alpha.Length > 1 ? Number(alpha[1]) : float.NaN,
            };
        }

        static void Add(GameObject g, string token)
        {
            if (token.StartsWith("layer="))
            {
                g.layer = int.Parse(token.Substring(6), CultureInfo.InvariantCulture);
                return;
            }
            Match m = Regex.Match(token, @"^(\w+)(?:\((.*)\))?$");
            string name = m.Groups[1].Value;
            string[] args = m.Groups[2].Value.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
            if (!m.Success)
            {
                throw new FormatException("not a component: " + token);
            }
            switch (name)
            {
                case "RectTransform":
                    ((RectTransform)g.transform).sizeDelta = new Vector2(Number(args[0]), Number(args[1]));
                    break;
                case "Transform":
                    g.transform.localPosition = new Vector3(Number(args[0]), Number(args[1]), Number(args[2]));
                    break;
                case "SphereCollider":
                    g.AddComponent<SphereCollider>().radius = Number(args[0]);
                    break;
                case "Animation":
                    g.AddComponent<Animation>()._clips.AddRange(args.Select(Clip));
                    break;
                case "Animator":
                    var controller = new RuntimeAnimatorController { name = g.name };
                    foreach (string[] pair in args.Select(a => a.Split('>', 2)))
                    {
                        AnimationClip clip = pair[1] == "" ? null
                            : controller.animationClips.FirstOrDefault(c => c.name == pair[1].Split(':')[0]) ?? Clip(pair[1]);
                        controller._map.Add((pair[0], clip));
                    }
                    g.AddComponent<Animator>().runtimeAnimatorController = controller;
                    break;
                default:
                    if (m.Groups[2].Success)
                    {
                        throw new FormatException(name + " takes no arguments");
                    }
                    g.AddComponent(Resolve(name));
                    break;
            }
        }

        /// <summary>A component class by its name, from UnityEngine or any loaded assembly.</summary>
        static Type Resolve(string name)
        {
            if (!_types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => new[] { "", "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems." }.Select(ns => a.GetType(ns + name)))
                    .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    ?? throw new FormatException("unknown component " + name);
                _types[name] = type;
            }
            return type;
        }
    }
}
