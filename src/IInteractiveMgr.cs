/*
 * Declares the interactive manager used by the agent components. Add methods register an
 * ILuaInteractiveInfo as a performance type and return an int id. SetCallBack re-registers the
 * info's handlers under an optional key, and most other members take that id to tune movement,
 * rotation, sliders, shake, limit areas or ignore lists. A smaller group works without an id and
 * handles blank clicks, key sets, work actions, global climb, ignore tag and performance mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AgentSystem;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using SRInputDeviceLib;

namespace SolvaDor
{
    public interface IInteractiveMgr
    {
        SRInteractiveData data { get; set; }

        /// <summary>
        /// T is constrained to ISRPerformance, and the returned int is the id passed to the
        /// per-component members.
        /// </summary>
        int AddPerformanceInteractive<T> (ILuaInteractiveInfo info) where T : ISRPerformance;

        int AddAutoReleaseDrag<T>(ILuaInteractiveInfo info) where T : ISRPerformance;

        int AddPerformanceAutoReleaseDrag<T>(ILuaInteractiveInfo info) where T : ISRPerformance;

        /// <summary>
        /// key defaults to the empty string when omitted.
        /// </summary>
        void SetCallBack<T> (int id, ILuaInteractiveInfo info, string key = "") where T : ISRPerformance;

        void SetMoveBounds(int id, Vector3 Center, Vector3 size);

        void SetMoveComponentClimbEnable(int id,bool enable);

        void SetMovePlane(int id, int planeType, Vector3 point);

        /// <summary>
        /// One overload selects the plane by int type, the other by normal vector. Both take a
        /// point on the plane.
        /// </summary>
        void SetMovePlane(int id, Vector3 normal, Vector3 point);

        //设置约束条件
        void SetPrisonLimit(int id, Vector3 center, Vector3 size, Vector3 anchor,Vector3 angle);
        //清除约束条件
        void ClearPrisonLimit(int id);
        //设置锁定约束条件
        void SetPrisonLock(int id,bool isLock);

        void SetMutilHandleControlSupport<T>(int id, bool isSupport) where T : ISRPerformance;

        void SetTypeOfGetMoveSpeed(int id, int nType);

        void SetRotateRange(int id, int PlaneType, float Max, float Min);

        void SetRotateAxies(int id, int rotateAxies);

        void SetCriticalAngle(int nInterativeObjId, float angle);

        void SetRotateMode(int nInteractiveId, RotateMode mode);

        void SetSupport(int nInteractiveId, SupportDevice device);
        void SetPlaneRotateEnable(int nInteractiveId);

        void SetRotateOffset(int nInteractiveId, float angle);

        void RemoveInteractive<T>(int id) where T : ISRPerformance;

        /// <summary>
        /// Max precedes Min here as in SetRotateRange, so callers must pass the upper bound first.
        /// </summary>
        void SetPartSliderRange(int id, int PlaneType, float Max, float Min);

        /// <summary>
        /// Blank click and double-click handlers are added and removed by key and action together.
        /// </summary>
        void AddClickBlank(string key, Action action);
        void DelClickBlank(string key, Action action);
        void AddDoubleClickBlank(string key, Action action);
        void DelDoubleClickBlank(string key, Action action);
        void AddInteractiveWork(Action<ulong, string, string, string> action);

        void RemoveInteractiveWork(Action<ulong, string, string, string> action);

        void AddKeysClick(HashSet<VLKeyCode> keycodes, Action<string, float> action);
        /// <summary>
        /// Removal takes only the key set, with no action.
        /// </summary>
        void DelKeysClick(HashSet<VLKeyCode> keycodes);

        void RegisterComponentCursor(int id, string Type, string name);

        int GetHandIndex(int id);

        SRPerformanceCursorViewModel GetViewModel(int id);

        void SetIgnoreGameObjects(int id, string[] paths);

        void SetMoveIgnorePartsByPath(int id, string[] paths);

        void SetInteractiveComponentControl<T> (int id, bool bEnable) where T : ISRPerformance;

        void SetTimeLengthToGetSpeed(int id,float length);

        void EnableDragTimespeed(int id, bool enable);

        void SetRotateOffsetAngle(ulong id, string objpath, int rotateAxies, Vector3 v3Offset);

        /// <summary>
        /// Returns a nullable int, so a caller has to check for null before using the area id with
        /// RemoveLimitArea.
        /// </summary>
        int? AddLimitArea(int id,int type,Vector2 min,Vector2 max);

        void RefreshLimitArea(int id);
        void RemoveLimitArea(int id, int areaId);
        void ClearLimitArea(int id);
        void SetRotateObject(int id, GameObject vlgo, string objpath);
        void AddIgnoreObject(int id, GameObject target);
        void RemoveIgnoreObject(int id, GameObject target);
        void ClearIgnoreList(int id);
        void SetGlobalClimbEnable(bool enable);
        void SetShakeAngleLimit(int id, float angle);

        void TransformPerformanceMode(string mode);
        void SetIsKeepMoveOriginOffset(int id, bool isKeep);

        void SetGlobalIgnoreTagName(string tagName);
        void ForceRefreshBounds(int interactiveId);
    }
}
