// Stand-in for the maker's SRInput cursor registry (SRInputInteractiveLib.CursorUtility): it keeps the
// cursors and which are shown; there is no screen or hand model to draw them on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SRInputInteractiveLib
{
    public class VRInfo
    {
        public string leftModel, rightModel;
        public Vector3 offset;
        public VRInfo(string leftModel, string rightModel, Vector3 offset) { this.leftModel = leftModel; this.rightModel = rightModel; this.offset = offset; }
    }

    public class PCInfo
    {
        public string texPath;
        public Vector2 hotspot;
        public PCInfo(string texPath, Vector2 hotspot) { this.texPath = texPath; this.hotspot = hotspot; }
    }

    public class CursorInfo
    {
        public VRInfo vr;
        public PCInfo pc;
        public uint level;
        public CursorInfo(VRInfo vr, PCInfo pc, uint level) { this.vr = vr; this.pc = pc; this.level = level; }
    }

    public class CursorUtility
    {
        public static CursorUtility Instance { get; } = new CursorUtility();

        readonly Dictionary<string, CursorInfo> cursors = new Dictionary<string, CursorInfo>();
        readonly Dictionary<int, List<string>> shown = new Dictionary<int, List<string>>(); // by type, in the order shown
        Action<string, string> changeAction;

        public void AddCursor(string name, CursorInfo info) => Change(() => cursors[name] = info);
        public int GetCount() => cursors.Count;
        public CursorInfo GetCursorInfo(string name) => cursors.GetValueOrDefault(name);
        public int GetCursorLevel(string name) => cursors.TryGetValue(name, out var info) ? (int)info.level : -1;
        public void SetCursorLevel(string name, uint level) => Change(() => { if (cursors.TryGetValue(name, out var info)) info.level = level; });
        public void SetPCCursorInfo(string name, PCInfo pc) { if (cursors.TryGetValue(name, out var info)) info.pc = pc; }
        public void SetVRCursorInfo(string name, VRInfo vr) { if (cursors.TryGetValue(name, out var info)) info.vr = vr; }
        public void OnChangeAction(Action<string, string> action) => changeAction = action;

        public void SetActiveCursor(string name, int type) => Change(() =>
        {
            if (!cursors.ContainsKey(name)) return;
            if (!shown.TryGetValue(type, out var list)) shown[type] = list = new List<string>();
            list.Remove(name);
            list.Add(name);
        });

        public void DisactiveCursor(string name, int type) => Change(() => shown.GetValueOrDefault(type)?.Remove(name));

        public void RemoveCursor(string name, int type) => Change(() =>
        {
            cursors.Remove(name);
            foreach (var list in shown.Values) list.Remove(name);
        });

        /// <summary>The shown cursor of the highest level, the latest shown among equals; "" when none.</summary>
        public string currentCursor(int type)
            => shown.GetValueOrDefault(type)?.AsEnumerable().Reverse().OrderByDescending(name => cursors[name].level).FirstOrDefault() ?? "";

        /// <summary>Reads one cursor a line: name,texPath,hotspotX,hotspotY,leftModel,rightModel,offsetX,offsetY,offsetZ,level</summary>
        public void InitData(string path)
        {
            foreach (var line in File.ReadAllLines(path).Where(l => l.Trim() != ""))
            {
                var f = line.Split(',').Select(s => s.Trim()).ToArray();
                float F(int i) => float.Parse(f[i], CultureInfo.InvariantCulture);
                AddCursor(f[0], new CursorInfo(new VRInfo(f[4], f[5], new Vector3(F(6), F(7), F(8))),
                    new PCInfo(f[1], new Vector2(F(2), F(3))), uint.Parse(f[9])));
            }
        }

        void Change(Action change)
        {
            var before = shown.Keys.ToDictionary(type => type, currentCursor);
            change();
            foreach (var type in shown.Keys.ToList())
            {
                var old = before.GetValueOrDefault(type, "");
                var now = currentCursor(type);
                if (old != now) changeAction?.Invoke(old, now);
            }
        }
    }
}
