/*
 * Forwards cursor management to the CursorUtility singleton. AddCursor and the two Set...Info
 * methods build the library's VRInfo and PCInfo objects from plain strings, vectors and numbers,
 * so callers never construct them. DisactiveCursor and SetActiveCursor always pass 0 as the second
 * argument, while currentCursor and RemoveCursor let the caller choose it and default to 0.
 */
using Autofac;
using SRInputInteractiveLib;
using System;
using UnityEngine;

namespace SolvaDor
{
    [Register(Singleton = true)]
    public class CursorManager : ICursorMgr
    {
        /// <summary>
        /// Combines a VR part (left and right models with an offset), a PC part (texture path and
        /// hotspot) and the level into one CursorInfo, then registers it under name.
        /// </summary>
        public void AddCursor(string name, string texPath, Vector2 hotspot, string leftModel, string rightModel, Vector3 offset, uint level)
        {
            var vr = new SRInputInteractiveLib.VRInfo(leftModel, rightModel, offset);
            var pc = new SRInputInteractiveLib.PCInfo(texPath, hotspot);
            var cur = new SRInputInteractiveLib.CursorInfo(vr, pc, level);
            CursorUtility.Instance.AddCursor(name, cur);

        }

        public string currentCursor(int type = 0)
        {
            return CursorUtility.Instance.currentCursor(type);
        }


        public void DisactiveCursor(string name)
        {
            CursorUtility.Instance.DisactiveCursor(name, 0);
        }

        public int GetCount()
        {
            return CursorUtility.Instance.GetCount();
        }

        public CursorInfo GetCursorInfo(string name)
        {
            return CursorUtility.Instance.GetCursorInfo(name);
        }

        /// <summary>
        /// Returns an int, while SetCursorLevel takes the level as a uint.
        /// </summary>
        public int GetCursorLevel(string name)
        {
            return CursorUtility.Instance.GetCursorLevel(name);
        }

        public void SetCursorLevel(string name, uint nLevel)
        {
            CursorUtility.Instance.SetCursorLevel(name, nLevel);
        }

        public void Init(string cursorConfigPath)
        {
            CursorUtility.Instance.InitData(cursorConfigPath);
        }
        
        /// <summary>
        /// The action is passed straight to CursorUtility; this class stores nothing itself.
        /// </summary>
        public void OnChangeAction(Action<string, string> action)
        {
            CursorUtility.Instance.OnChangeAction(action);
        }

        public void RemoveCursor(string name, int type = 0)
        {
            CursorUtility.Instance.RemoveCursor(name, type);
        }

        public void SetActiveCursor(string name)
        {
            CursorUtility.Instance.SetActiveCursor(name, 0);
        }

        public void SetPCCursorInfo(string name, string texPath, Vector2 hotspot)
        {
            CursorUtility.Instance.SetPCCursorInfo(name, new SRInputInteractiveLib.PCInfo(texPath, hotspot));
        }

        public void SetVRCursorInfo(string name, string leftModel, string rightmodel, Vector3 offset)
        {
            CursorUtility.Instance.SetVRCursorInfo(name, new SRInputInteractiveLib.VRInfo(leftModel, rightmodel, offset));
        }
    }
}
