/*
 * Connects script-side interaction requests to SRPerformanceFacade. Components are created on a
 * GameObject found under a root by an optional child path, and each gets an integer id. Later
 * calls look the component up by id and type to configure move, rotate, shake, slider and cursor
 * behaviour, and most of them do nothing when the lookup returns null. Script handlers are wrapped
 * in Action<SRInteractiveData> delegates, which write the incoming event to the shared data
 * property before the handler runs. Wrappers for blank clicks and work events are kept in
 * dictionaries keyed by the handler, so removal can give the facade the same delegate instance.
 */
using Autofac;
using SRInputDeviceLib;
using SRInputEventSystemLib;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using System;
using System.Collections.Generic;
using UnityEngine;
using AgentSystem;

namespace SolvaDor
{
    [Register(Singleton = true)]
    class CInteractiveMgr : IInteractiveMgr
    {
        /// <summary>
        /// Maps a key made of the component id and the component type name to the delegate from the
        /// latest SetCallBack call for that pair; a repeat call for the same pair replaces the
        /// entry.
        /// </summary>
        Dictionary<string, Action<SRInteractiveData>> dataDict = new Dictionary<string, Action<SRInteractiveData>>();

        /// <summary>
        /// Holds the delegate built by the most recent SetCallBack call, whatever its id, and is
        /// overwritten by each call.
        /// </summary>
        public Action<SRInteractiveData> Callback;
        /// <summary>
        /// Keeps one wrapper per click-blank handler, so adding the same handler again reuses its
        /// wrapper and DelClickBlank can pass the facade the exact instance that was added.
        /// </summary>
        Dictionary<Action, Action<SRInteractiveData>> ClickBlankAction = new Dictionary<Action, Action<SRInteractiveData>>();
        /// <summary>
        /// Same role as ClickBlankAction, for double-click-blank handlers.
        /// </summary>
        Dictionary<Action, Action<SRInteractiveData>> DBClickBlankAction = new Dictionary<Action, Action<SRInteractiveData>>();
        /// <summary>
        /// Maps each work handler to its wrapper so RemoveInteractiveWork can unregister the
        /// delegate the facade was given.
        /// </summary>
        Dictionary<Action<ulong, string, string, string>, Action<SRInteractiveData>> InteractiveWorkAction = new Dictionary<Action<ulong, string, string, string>, Action<SRInteractiveData>>();
        /// <summary>
        /// Event being dispatched, set by the wrappers just before a script handler runs, so the
        /// handler can read fields that are not passed as arguments.
        /// </summary>
        public SRInteractiveData data { get; set; }
        /// <summary>
        /// Enables or disables the component of type T with this id; an id with no such component
        /// is ignored.
        /// </summary>
        public void SetInteractiveComponentControl<T>(int id, bool bEnable) where T : ISRPerformance
        {
            var component = SRPerformanceFacade.GetPerformance<T>(id);
            if (component != null) component.SetEnableCtrl(bEnable);
        }

        public int AddPerformanceInteractive<T>(ILuaInteractiveInfo info) where T : ISRPerformance
        {
            // A null or empty objPath targets the root itself; otherwise the child is found by
            // path under root. If FindChild finds no child, tran is null and the next line throws.
            var tran = (info.objPath != null && info.objPath != "") ? info.root.transform.FindChild(info.objPath) : info.root.transform;
            var obj = tran.gameObject;
            int id;
            // The facade returns the new component's id through the out argument, and that id is
            // the handle for every later call on this component.
            SRPerformanceFacade.CreatePerformance<T>(obj, info.objPath, info.strParam, out id);

            return id;
        }

        public int AddAutoReleaseDrag<T>(ILuaInteractiveInfo info) where T : ISRPerformance
        {
            // Resolves the target object the same way as AddPerformanceInteractive, but the
            // creation call below uses the overload without info.strParam.
            var tran = (info.objPath != null && info.objPath != "") ? info.root.transform.FindChild(info.objPath) : info.root.transform;
            var obj = tran.gameObject;
            int id = 0;
            SRPerformanceFacade.CreatePerformance<T>(obj, info.objPath, out id);

            return id;
        }

        public int AddPerformanceAutoReleaseDrag<T>(ILuaInteractiveInfo info) where T : ISRPerformance
        {
            // Same steps as AddPerformanceInteractive, including passing info.strParam to the
            // facade.
            var tran = (info.objPath != null && info.objPath != "") ? info.root.transform.FindChild(info.objPath) : info.root.transform;
            var obj = tran.gameObject;
            int id;
            SRPerformanceFacade.CreatePerformance<T>(obj, info.objPath, info.strParam, out id);

            return id;
        }

        /// <summary>
        /// Builds one delegate that sends each SRInteractiveData event to every handler set on
        /// info, stores it under the id-and-type key, and attaches it to the component under key.
        /// </summary>
        public void SetCallBack<T>(int id, ILuaInteractiveInfo info, string key = "") where T : ISRPerformance
        {
            Action<SRInteractiveData> callback = delegate (SRInteractiveData Info)
            {
                // A null event is skipped entirely, and data keeps its previous value.
                if (Info != null)
                {
                    // Set before any handler runs and not cleared afterwards, so data keeps the
                    // last event once dispatch ends.
                    data = Info;
                    // The click, press, drop and double-click handlers run for every event,
                    // whatever its m_strType.
                    if (info.OnClick != null)
                        info.OnClick(Info.m_strPath, "", Info.m_v2ScreenPosition, Info.m_v3WorldPosition, Info.m_strParam);
                    if (info.OnPress != null)
                        info.OnPress(Info.m_strPath, Info.m_v2ScreenPosition, Info.m_v3WorldPosition);
                    if (info.OnDrop != null)
                        info.OnDrop(Info.m_strPath, Info.m_v2ScreenPosition, Info.m_v3WorldPosition);
                    if (info.OnDbClick != null)
                        info.OnDbClick(Info.m_strPath, Info.m_v2ScreenPosition, Info.m_v3WorldPosition);
                    // One of the two handlers runs for each event: any event with m_bEnter false
                    // reaches OnMoveExit.
                    if (Info.m_bEnter)
                    {
                        if (info.OnMoveEnter != null)
                            info.OnMoveEnter(Info.m_bEnter);
                    }
                    else
                    {
                        if (info.OnMoveExit != null)
                            info.OnMoveExit(Info.m_bEnter);
                    }
                    // m_strType picks at most one handler in each of the drag, shake and rotate
                    // groups. Because the groups test different strings, one event matches at most
                    // one group: for example, "BeginMove" reaches only OnDragBegin.
                    if (Info.m_strType == "BeginMove")
                    {
                        if (info.OnDragBegin != null)
                            info.OnDragBegin(Info.m_strPath, Info.m_strType, Info.m_v3WorldPosition, Info.m_v3Offset, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "Moving")
                    {
                        if (info.OnDrag != null)
                            info.OnDrag(Info.m_strPath, Info.m_strType, Info.m_v3WorldPosition, Info.m_v3Offset, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "EndMove")
                    {
                        if (info.OnDragEnd != null)
                            info.OnDragEnd(Info.m_strPath, Info.m_strType, Info.m_v3WorldPosition, Info.m_v3Offset, Info.m_bFocus, Info.m_strParam);
                    }
                    // Shake handlers receive m_v3EulerAngles and m_fProcess instead of the world
                    // position that the drag handlers get.
                    if (Info.m_strType == "BeginShake")
                    {
                        if (info.OnShakeBegin != null)
                            info.OnShakeBegin(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "Shaking")
                    {
                        if (info.OnShake != null)
                            info.OnShake(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "EndShake")
                    {
                        if (info.OnShakeEnd != null)
                            info.OnShakeEnd(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    // The rotate group passes the same arguments as the shake group, selected by
                    // its own type strings.
                    if (Info.m_strType == "BeginRotate")
                    {
                        if (info.OnRotateBegin != null)
                            info.OnRotateBegin(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "Rotate")
                    {
                        if (info.OnRotate != null)
                            info.OnRotate(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    else if (Info.m_strType == "EndRotate")
                    {
                        if (info.OnRotateEnd != null)
                            info.OnRotateEnd(Info.m_strPath, Info.m_strType, Info.m_v3EulerAngles, Info.m_v3Offset, Info.m_fProcess, Info.m_bFocus, Info.m_strParam);
                    }
                    // The slider, position, key, scroll and hover handlers run for every event,
                    // like the click group above.
                    if (info.OnSlider != null)
                        info.OnSlider(Info.m_strPath, Info.m_v3Offset, Info.m_fProcess, Info.m_strType, Info.m_bFocus, Info.m_strParam);
                    if (info.OnPositionChange != null)
                        info.OnPositionChange(Info.m_strPath, Info.m_v3WorldPosition, Info.m_v3Offset);
                    if (info.OnKeyDown != null)
                        info.OnKeyDown(Info.m_strPath, Info.keyCode);
                    if (info.OnKeyUp != null)
                        info.OnKeyUp(Info.m_strPath, Info.keyCode);
                    if (info.OnScroll != null)
                        info.OnScroll(Info.m_strPath, Info.ScrollDelta);
                    if (info.OnMoveOver != null)
                        info.OnMoveOver(Info.m_strPath, Info.mouseDelta, Info.m_v2ScreenPosition);

                }

            };
            // For id 12, the key is "12" followed by the full name of T, so the same id used with
            // another component type gets its own entry.
            var key2 = id.ToString() + typeof(T).ToString();
            Callback = callback;
            dataDict[key2] = Callback;
            var component = SRPerformanceFacade.GetPerformance<T>(id);
            // The delegate is stored before the lookup, so when no component exists it stays in
            // dataDict and Callback but is attached to nothing.
            if (component != null) component.SetCallBack(key, dataDict[key2]);
        }

        /// <summary>
        /// AddIgnoreObject and RemoveIgnoreObject use this lookup to turn a GameObject into the
        /// event object the event library holds for it.
        /// </summary>
        public ISREventObject GetIObjectbyGameObject(GameObject obj)
        {
            return SREventFacade.eventObjManager.GetEventObjectByGameObject(obj);
        }

        public void RemoveAllInteractives(UnityEngine.GameObject obj)
        {
            SRPerformanceFacade.RemoveAllInteractives(obj);
        }

        /// <summary>
        /// The component call receives Min before Max, the reverse of this method's parameter
        /// order. PlaneType is cast directly to RotateType, so callers pass that enum's integer
        /// value.
        /// </summary>
        public void SetRotateRange(int id, int PlaneType, float Max, float Min)
        {
            var info = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            if (info != null)
                info.SetAngleRange((RotateType)PlaneType, Min, Max);
        }

        /// <summary>
        /// Same reordering as SetRotateRange: min goes before max, and axisIndex is cast to
        /// SliderType.
        /// </summary>
        public void SetPartSliderRange(int id, int axisIndex, float max, float min)
        {
            var info = SRPerformanceFacade.GetPerformance<ISRPartSliderComponent>(id);
            if (info != null)
                info.SetPartSliderRange((SliderType)axisIndex, min, max);
        }

        public void SetMoveBounds(int id, Vector3 Center, Vector3 size)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.SetBounds(Center, size);
        }

        /// <summary>
        /// planeType is cast to PlaneType, so callers pass that enum's integer value; the overload
        /// below takes an explicit normal instead.
        /// </summary>
        public void SetMovePlane(int id, int planeType, Vector3 point)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.SetMovePlane((PlaneType)planeType, point);
        }

        public void SetMovePlane(int id, Vector3 normal, Vector3 point)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.SetMovePlane(normal, point);
        }

        public void SetPrisonLock(int id, bool isLock)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.IsPrisonLock = isLock;
        }

        /// <summary>
        /// center and size are packed into a Unity Bounds box before the lookup; anchor and angle
        /// are passed through unchanged.
        /// </summary>
        public void SetPrisonLimit(int id, Vector3 center, Vector3 size, Vector3 anchor, Vector3 angle)
        {
            var bounds = new Bounds(center, size);
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null)
                com.SetPrisonLimit(bounds, anchor, angle);
        }

        /// <summary>
        /// Calls the same component method as ClearLimitArea further down.
        /// </summary>
        public void ClearPrisonLimit(int id)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null)
                com.ClearLimitArea();
        }

        /// <summary>
        /// Generic over T, so any performance type can switch multi-handle control for the
        /// component with this id.
        /// </summary>
        public void SetMutilHandleControlSupport<T>(int id, bool isSupport) where T : ISRPerformance
        {
            var com = SRPerformanceFacade.GetPerformance<T>(id);
            if (com != null)
                com.SetMutilHandleControlSupport(isSupport);
        }

        public void SetRotateOffset(int id, float angle)
        {

            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            if (com != null) com.SetRotateOffset(angle);
        }

        /// <summary>
        /// rotateAxies is cast to RotateType, so callers pass that enum's integer value.
        /// </summary>
        public void SetRotateAxies(int id, int rotateAxies)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            if (com != null)
                com.SetRotateAxies((RotateType)rotateAxies);
        }

        public void SetCriticalAngle(int id, float angle)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            if (com != null) com.SetCriticalAngle(angle);
        }

        /// <summary>
        /// Shared body of the click-blank wrappers: it records the event in data, which stays set
        /// after action returns, then calls the parameterless handler.
        /// </summary>
        void ActionClickBlank(SRInteractiveData data, Action action)
        {
            this.data = data;
            action();
        }
        public void AddClickBlank(string key, Action action)
        {
            Action<SRInteractiveData> act;
            // Only the first registration of a handler creates a wrapper; later calls with any key
            // reuse it, so the facade always receives the same delegate instance for that handler.
            if (!ClickBlankAction.TryGetValue(action, out act))
                ClickBlankAction.Add(action, act = data => ActionClickBlank(data, action));
            SRPerformanceFacade.AddClickBlank(key, act);
        }

        public void DelClickBlank(string key, Action action)
        {
            Action<SRInteractiveData> act;
            // A handler that was never added has no wrapper, and nothing is sent to the facade.
            // The wrapper stays cached after removal, so a later AddClickBlank reuses it.
            if (ClickBlankAction.TryGetValue(action, out act))
                SRPerformanceFacade.DelClickBlank(key, act);
        }

        /// <summary>
        /// Same as ActionClickBlank, used by the double-click wrappers.
        /// </summary>
        void ActionDBClickBlank(SRInteractiveData data, Action action)
        {
            this.data = data;
            action();
        }

        public void AddDoubleClickBlank(string key, Action action)
        {
            Action<SRInteractiveData> act;
            // Same caching as AddClickBlank, in the separate double-click dictionary.
            if (!DBClickBlankAction.TryGetValue(action, out act))
                DBClickBlankAction.Add(action, act = data => ActionDBClickBlank(data, action));
            SRPerformanceFacade.AddDoubleClickBlank(key, act);
        }

        public void DelDoubleClickBlank(string key, Action action)
        {
            Action<SRInteractiveData> act;
            if (DBClickBlankAction.TryGetValue(action, out act))
                SRPerformanceFacade.DelDoublicClickBlank(key, act);
        }

        /// <summary>
        /// Builds a new wrapper on every call without caching it and registers it with 0f as the
        /// last facade argument. The handler receives the event's m_strType and m_fContinueTime.
        /// </summary>
        public void AddKeysClick(HashSet<VLKeyCode> keycodes, Action<string, float> action)
        {
            Action<SRInteractiveData> act = delegate (SRInteractiveData callback)
            {
                // data is set only while the handler runs and reset to null afterwards, unlike the
                // click-blank wrappers.
                data = callback;
                // A null action still registers a wrapper, which then only sets and clears data.
                if (action != null)
                    action(callback.m_strType, callback.m_fContinueTime);
                data = null;
            };

            SRPerformanceFacade.AddKeysClick(keycodes, act, 0f);
        }

        public void DelKeysClick(HashSet<VLKeyCode> keycodes)
        {
            // Passes null in place of a delegate; AddKeysClick keeps no reference to the wrappers
            // it created.
            SRPerformanceFacade.DelKeysClick(keycodes, null);
        }

        public void RegisterComponentCursor(int id, string Type, string name)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRCursorComponent>(id);
            // Type and name are passed to the cursor component only when one exists for this id.
            if (null != com) com.Set(Type, name);
        }

        /// <summary>
        /// Returns 0 when no cursor component exists for id, so a result of 0 does not tell a
        /// missing component from hand index 0.
        /// </summary>
        public int GetHandIndex(int id)
        {
            var index = 0;

            var com = SRPerformanceFacade.GetPerformance<ISRCursorComponent>(id);
            if (null != com) index = com.GetHandIndex();
            return index;
        }

        /// <summary>
        /// Returns null when no cursor component exists for id.
        /// </summary>
        public SRPerformanceCursorViewModel GetViewModel(int id)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRCursorComponent>(id);
            if (null != com) return com.ViewModel;
            else return null;
        }

        /// <summary>
        /// Works on the rotate component; SetMoveIgnorePartsByPath below sends the same kind of
        /// path list to the move component.
        /// </summary>
        public void SetIgnoreGameObjects(int id, string[] paths)
        {

            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            com?.SetIgnoreGameObject(paths);
        }

        public void SetMoveIgnorePartsByPath(int id, string[] paths)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            com?.SetIgnoreGameObject(paths);
        }

        public void SetMoveComponentClimbEnable(int id, bool enable)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (null != com)
                com.SetClimbEnable(enable);
        }

        /// <summary>
        /// Nullable return: the component's area id when a move component exists, otherwise null.
        /// type is cast to PlaneType.
        /// </summary>
        public int? AddLimitArea(int id, int type, Vector2 min, Vector2 max)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null)
                return com.AddLimitArea((PlaneType)type, min, max);

            return null;
        }

        public void RefreshLimitArea(int id)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null)
                com.RefreshLimitArea();
        }

        /// <summary>
        /// areaId is the value that AddLimitArea returned.
        /// </summary>
        public void RemoveLimitArea(int id, int areaId)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (null != com)
                com.RemoveLimitArea(areaId);
        }

        public void ClearLimitArea(int id)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            com?.ClearLimitArea();
        }

        /// <summary>
        /// 增加攀爬过滤目标
        /// </summary>
        /// <param name="target">物体上需要有交互组件，否则无法识别</param>
        public void AddIgnoreObject(int id, GameObject target)
        {
            // With the null-conditional call, the GameObject lookup is evaluated only when a move
            // component exists for id.
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            com?.AddClimbIgnoreObject(GetIObjectbyGameObject(target.gameObject));
        }
        /// <summary>
        /// 移除攀爬过滤目标
        /// </summary>
        public void RemoveIgnoreObject(int id, GameObject target)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            com?.RemoveClimbIgnoreObject(GetIObjectbyGameObject(target.gameObject));
        }
        /// <summary>
        /// 清除所有忽略列表
        /// </summary>
        public void ClearIgnoreList(int id)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            com?.ClearClimbIgnoreList();
        }

        /// <summary>
        /// Rotates a child of an agent's object directly, without going through an interaction
        /// component. rotateAxies 0 adds v3Offset.z to Z, 1 adds v3Offset.y to Y, 2 adds v3Offset.x
        /// to X, and any other value changes nothing. For example, axis 1 with angles (0, 30, 0)
        /// and offset y 15 gives (0, 45, 0).
        /// </summary>
        public void SetRotateOffsetAngle(ulong id, string objpath, int rotateAxies, Vector3 v3Offset)
        {
            // The ulong id is narrowed to int for the agent lookup. A missing agent or an
            // unmatched path makes the following lines throw.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var tran = agent.agentObj.transform.FindChild(objpath);
            // Transform.eulerAngles is the world-space rotation, so the offset is added in world
            // space.
            var angles = tran.eulerAngles;
            if (rotateAxies == 0)
            {
                tran.eulerAngles = new Vector3(angles.x, angles.y, angles.z + v3Offset.z);
            }
            else if (rotateAxies == 1)
            {
                tran.eulerAngles = new Vector3(angles.x, angles.y + v3Offset.y, angles.z);
            }
            else if (rotateAxies == 2)
            {
                tran.eulerAngles = new Vector3(angles.x + v3Offset.x, angles.y, angles.z);
            }
        }


        public void SetRotateObject(int id, UnityEngine.GameObject rootgo, string objpath)
        {
            // The child is resolved before the component lookup, so an unmatched path throws even
            // when no rotate component exists.
            var obj = rootgo.transform.FindChild(objpath).gameObject;
            var info = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(id);
            if (info != null)
                info.SetRotateObject(obj);
        }

        public void SetTimeLengthToGetSpeed(int id, float length)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.SetTimeLengthToGetSpeed(length);
        }

        public void EnableDragTimespeed(int id, bool enable)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.EnableTimespeed(enable);

        }

        public void SetTypeOfGetMoveSpeed(int id, int nType)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null) com.SetTypeOfGetMoveSpeed(nType);
        }

        /// <summary>
        /// Wraps the handler so it receives the agent id that owns the interacted GameObject, the
        /// path, the interaction type and the parameter string, then registers the wrapper with the
        /// facade.
        /// </summary>
        public void AddInteractiveWork(Action<ulong, string, string, string> action)
        {
            Action<SRInteractiveData> dele = delegate (SRInteractiveData data)
            {
                var tAgent = AgentSystem.AgentSystem.singleton.manager.GetAgentByObj(data.m_goInteractiveObj);
                // Stays 0 when no agent owns m_goInteractiveObj.
                ulong id = 0;
                if (tAgent != null)
                {
                    id = (ulong)tAgent.id;
                }
                string path = data.m_strPath;
                string type = data.m_strInteractiveType;
                // data is set only for the handler call and cleared afterwards, as in
                // AddKeysClick.
                this.data = data;
                if (action != null)
                {
                    action(id, path, type, data.m_strParam);
                }
                this.data = null;
            };
            // Indexer assignment keeps only the newest wrapper for a handler, so
            // RemoveInteractiveWork can unregister only that one.
            InteractiveWorkAction[action] = dele;
            SRPerformanceFacade.AddInteractiveOnWork(dele);
        }

        public void RemoveInteractiveWork(Action<ulong, string, string, string> action)
        {
            Action<SRInteractiveData> dele;
            // Dictionary.Remove with an out value removes the entry and returns its wrapper in one
            // step; an unknown handler leaves the facade untouched.
            if (InteractiveWorkAction.Remove(action, out dele))
                SRPerformanceFacade.RemoveInteractiveOnWork(dele);
        }

        public void SetSupport(int nInteractiveId, SupportDevice device)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(nInteractiveId);
            com?.SetSupport(device);
        }

        public void SetRotateMode(int nInteractiveId, RotateMode mode)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(nInteractiveId);
            if (null != com) com.SetRotateMode(mode);
        }

        public void SetPlaneRotateEnable(int nInteractiveId)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(nInteractiveId);
            com?.SetPlaneRotateEnable();
        }

        /// <summary>
        /// 是否全局支持攀爬
        /// </summary>
        /// <param name="enable"></param>
        public void SetGlobalClimbEnable(bool enable)
        {
            // Sets a flag on the shared factory manager that applies globally, not to one
            // component id.
            SRPerformanceFacade.PerformanceFactoryMgr.GlobalEnableClimb = enable;
        }


        public void SetShakeAngleLimit(int nInteractiveId, float angle)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRShakeComponent>(nInteractiveId);
            com?.SetAngleLimit(angle);
        }

        /// <summary>
        /// 交互性能模式切换
        /// </summary>
        public void TransformPerformanceMode(string mode)
        {
            // mode is passed unchanged to the facade's platform switch.
            SRInputPerformanceLib.SRPerformanceFacade.TransformPlatform(mode);
        }


        public void RemoveInteractive<T>(int id) where T : ISRPerformance
        {
            // Deletes the component by id and type; any delegate stored for it in dataDict and
            // Callback is left in place.
            SRPerformanceFacade.DelPerformance<T>(id);
        }

        public void SetIsKeepMoveOriginOffset(int id, bool isKeep)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(id);
            if (com != null)
                com.SetIsKeepOriginalOffset(isKeep);
        }

        public void SetGlobalIgnoreTagName(string tagName)
        {
            // Like SetGlobalClimbEnable, this changes a setting on the shared factory manager, not
            // on one component.
            SRPerformanceFacade.PerformanceFactoryMgr.GlobalIgnoreTagName = tagName;
        }

        public void ForceRefreshBounds(int interactiveId)
        {
            var com = SRPerformanceFacade.GetPerformance<ISRMoveComponent>(interactiveId);
            if (null != com)
            {
                com.ForceRefreshBounds();
            }
        }


    }
}
