/*
 * Declares cursor management: registering cursors with a texture, hotspot, left and right models,
 * offset and level, switching the active cursor, and reporting changes through an Action of two
 * strings. Separate setters update the PC data (texture and hotspot) and the VR data (models and
 * offset) on their own.
 */
using System;
using UnityEngine;
using AgentSystem;
using NLua;
using SRInputInteractiveLib;
using SRInputPerformanceLib;

namespace SolvaDor
{
    public interface ICursorMgr
    {
        void Init(string cursorConfigPath);
        void AddCursor(string name, string texPath, Vector2 hotspot, string leftModel, string rightModel, Vector3 offset, uint level);
        /// <summary>
        /// currentCursor and RemoveCursor take an int type that defaults to 0 when the caller
        /// leaves it out.
        /// </summary>
        string currentCursor(int type = 0);
        // 只是隐藏不是删除
        void DisactiveCursor(string name);
        int GetCount();
        CursorInfo GetCursorInfo(string name);
        int GetCursorLevel(string name);
        void SetCursorLevel(string name, uint nlevel);
        void SetActiveCursor(string name);
        void OnChangeAction(Action<string, string> action);
        void RemoveCursor(string name, int type = 0);

        void SetPCCursorInfo(string name,string texPath, Vector2 hotspot);

        void SetVRCursorInfo(string name, string leftModel, string rightmodel, Vector3 offset);

    }


}
