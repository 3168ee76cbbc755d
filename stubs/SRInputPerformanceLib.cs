// Stand-in for the maker's SRInput performance library (SRInputPerformanceLib), which in the game
// picks objects and reads devices. Here the performances are kept in a list, and the device side
// (Raise, RaiseClickBlank, RaiseDoubleClickBlank, RaiseKeysClick) lets a host or test act as the user.
using System;
using System.Collections.Generic;
using System.Linq;
using SRInputDeviceLib;
using SRInputInteractiveLib;
using UnityEngine;

namespace SRInputPerformanceLib
{
    public interface ISRPerformance
    {
        void SetEnableCtrl(bool bEnable);
        /// <summary>One callback per key, replaced when set again.</summary>
        void SetCallBack(string key, Action<SRInteractiveData> callback);
        void SetMutilHandleControlSupport(bool isSupport);
    }

    public class SRPerformanceCursorViewModel
    {
        public string type;
        public string name;
    }

    public class PerformanceFactory
    {
        public bool GlobalEnableClimb;
        public string GlobalIgnoreTagName;
    }

    public static class SRPerformanceFacade
    {
        static readonly List<SRInteractivePerformance> performances = new List<SRInteractivePerformance>();
        static int lastId;
        static readonly Dictionary<string, Action<SRInteractiveData>> clickBlanks = new Dictionary<string, Action<SRInteractiveData>>();
        static readonly Dictionary<string, Action<SRInteractiveData>> doubleClickBlanks = new Dictionary<string, Action<SRInteractiveData>>();
        static readonly List<(HashSet<VLKeyCode> keys, Action<SRInteractiveData> action)> keysClicks = new List<(HashSet<VLKeyCode>, Action<SRInteractiveData>)>();
        static Action<SRInteractiveData> interactiveOnWork;

        public static readonly PerformanceFactory PerformanceFactoryMgr = new PerformanceFactory();
        public static string PlatformMode { get; private set; }

        public static T CreatePerformance<T>(GameObject obj, string path, string param, out int id) where T : ISRPerformance
        {
            id = ++lastId;
            var performance = new SRInteractivePerformance(id, obj, typeof(T), path, param);
            performances.Add(performance);
            return (T)(object)performance;
        }

        public static T CreatePerformance<T>(GameObject obj, string path, out int id) where T : ISRPerformance
            => CreatePerformance<T>(obj, path, null, out id);

        public static T GetPerformance<T>(int id) where T : ISRPerformance
            => (T)(object)performances.FirstOrDefault(p => p.id == id && p.kind == typeof(T));

        public static T GetPerformance<T>(GameObject obj) where T : ISRPerformance
            => (T)(object)performances.FirstOrDefault(p => p.obj == obj && p.kind == typeof(T));

        public static void DelPerformance<T>(int id) where T : ISRPerformance
            => performances.RemoveAll(p => p.id == id && p.kind == typeof(T));

        public static void DelPerformance<T>(GameObject obj) where T : ISRPerformance
            => performances.RemoveAll(p => p.obj == obj && p.kind == typeof(T));

        public static void RemoveAllInteractives(GameObject obj) => performances.RemoveAll(p => p.obj == obj);

        internal static bool HasPerformance(GameObject obj) => performances.Any(p => p.obj == obj);

        public static void AddClickBlank(string key, Action<SRInteractiveData> action) => AddListener(clickBlanks, key, action);
        public static void DelClickBlank(string key, Action<SRInteractiveData> action) => DelListener(clickBlanks, key, action);
        public static void AddDoubleClickBlank(string key, Action<SRInteractiveData> action) => AddListener(doubleClickBlanks, key, action);
        public static void DelDoublicClickBlank(string key, Action<SRInteractiveData> action) => DelListener(doubleClickBlanks, key, action);

        static void AddListener(Dictionary<string, Action<SRInteractiveData>> listeners, string key, Action<SRInteractiveData> action)
        {
            listeners.TryGetValue(key, out var old);
            listeners[key] = old - action + action;
        }

        static void DelListener(Dictionary<string, Action<SRInteractiveData>> listeners, string key, Action<SRInteractiveData> action)
        {
            if (listeners.TryGetValue(key, out var old)) listeners[key] = old - action;
        }

        public static void AddKeysClick(HashSet<VLKeyCode> keys, Action<SRInteractiveData> action, float continueTime)
            => keysClicks.Add((keys, action));

        /// <summary>Removes the listeners of that key set, or all of them when action is null.</summary>
        public static void DelKeysClick(HashSet<VLKeyCode> keys, Action<SRInteractiveData> action)
            => keysClicks.RemoveAll(k => k.keys.SetEquals(keys) && (action == null || k.action == action));

        public static void AddInteractiveOnWork(Action<SRInteractiveData> action) => interactiveOnWork += action;
        public static void RemoveInteractiveOnWork(Action<SRInteractiveData> action) => interactiveOnWork -= action;

        public static void TransformPlatform(string mode) => PlatformMode = mode;

        // ---- the device side: a host or test acts as the user ----

        /// <summary>The user acts on obj: each enabled performance on it gets data under key, then the interactive-on-work listeners do.</summary>
        public static void Raise(GameObject obj, string key, SRInteractiveData data)
        {
            foreach (var performance in performances.Where(p => p.obj == obj && p.enabled).ToList())
            {
                data.m_goInteractiveObj = obj;
                data.m_strPath = performance.path;
                data.m_strParam = performance.param;
                data.m_strInteractiveType = performance.kind.Name;
                if (performance.callbacks.TryGetValue(key, out var callback)) callback?.Invoke(data);
                interactiveOnWork?.Invoke(data);
            }
        }

        public static void RaiseClickBlank(string key, SRInteractiveData data) => clickBlanks.GetValueOrDefault(key)?.Invoke(data);

        public static void RaiseDoubleClickBlank(string key, SRInteractiveData data) => doubleClickBlanks.GetValueOrDefault(key)?.Invoke(data);

        public static void RaiseKeysClick(SRInteractiveData data, params VLKeyCode[] keys)
        {
            foreach (var keysClick in keysClicks.Where(k => k.keys.SetEquals(keys)).ToList())
                keysClick.action(data);
        }
    }
}
