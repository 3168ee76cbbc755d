/*
 * Exposes drag interaction on agent objects to Lua. Each public method carries the attribute that
 * enables Lua access, and most of them resolve IInteractiveMgr from DependencyInjection.Container
 * and forward their arguments for an interactive object id. AddDrag and AddAutoReleaseDrag build
 * an ILuaInteractiveInfo from an agent's object, a path and a parameter string, hand it to the
 * manager as an ISRMoveComponent, and return the manager's int result. OnBeginDrag, OnDrag and
 * OnEndDrag fetch the info for an id with GetInteractiveInfo, set one delegate on it that calls a
 * Lua function, and register the info again with SetCallBack. The rest set bounds, move planes,
 * limit areas, ignore lists, speed sampling and prison limits, or remove the component.
 */
using Autofac;
using AgentSystem;
using SolvaDor;
namespace AgentSystemExtension
{
    class AgentComponent_InteractiveDragEx : AgentComponent_InteractiveBase
    {
        #region  ==========================继承自父类的函数集合=========

        /// <summary>
        /// 为指定的对象添加InteractiveDrag交互对象
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="objpath">对象路径</param>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int AddDrag(ulong id, string objpath, string strParam)
        {
            // The agent id comes from Lua as ulong and is narrowed to int for GetAgentById. The
            // result is used without a check, so a lookup that yields null throws at
            // agent.agentObj before anything is registered.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            // All three fields are filled before AddPerformanceInteractive sees the info: root is
            // the agent's object, objPath names the target under it, and strParam is stored as
            // given.
            var info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            info.root = agent.agentObj;
            info.objPath = objpath;
            info.strParam = strParam;
            // The generic argument picks the component kind, here ISRMoveComponent. The manager's
            // int comes back to Lua unchanged, with no check on its value.
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<SRInputInteractiveLib.ISRMoveComponent>(info);
        }
        /// <summary>
        /// 为指定的对象添加InteractiveDrag交互对象【拖拽松开后自动删除此控件】
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="objpath">对象路径</param>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int AddAutoReleaseDrag(ulong id, string objpath, string strParam)
        {
            // Builds the info exactly as AddDrag does and differs only in calling
            // AddPerformanceAutoReleaseDrag, so a change to the setup has to be made in both
            // methods.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            info.root = agent.agentObj;
            info.objPath = objpath;
            info.strParam = strParam;
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceAutoReleaseDrag<SRInputInteractiveLib.ISRMoveComponent>(info);
        }
        /// <summary>
        /// Sets the Lua function that is called when a drag begins on interactive object
        /// nInterativeObjId. strAxisKeyName goes to SetCallBack untouched.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void OnBeginDrag(int nInterativeObjId, string strAxisKeyName, NLua.LuaFunction callback)
        {
            // The delegate is assigned on the info before SetCallBack runs, so the manager is
            // given an info whose OnDragBegin is already set. Assigning with = replaces any
            // earlier begin callback and leaves OnDrag and OnDragEnd on the info as they were.
            ILuaInteractiveInfo info = GetInteractiveInfo(nInterativeObjId);
            info.OnDragBegin = delegate (string strPath, string eventType, UnityEngine.Vector3 pos,UnityEngine.Vector3 offset, bool isFocus,string strParam)
            {
                // A nil Lua function still installs this delegate, which then does nothing.
                // Owner.insTable goes first, so the Lua function gets the owner's instance table
                // ahead of path, event type, position, offset, focus flag and parameter string.
                if (callback != null)
                    callback.Call(Owner.insTable, strPath, eventType, pos, offset, isFocus, strParam);
            };
            IInteractiveMgr mgr = GetInteractiveMgr(nInterativeObjId);
            mgr.SetCallBack<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId, info, strAxisKeyName);
        }
        /// <summary>
        /// Same steps as OnBeginDrag, but they fill OnDrag with a delegate taking the same six
        /// arguments.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void OnDrag(int nInterativeObjId, string strAxisKeyName, NLua.LuaFunction callback)
        {
            ILuaInteractiveInfo info = GetInteractiveInfo(nInterativeObjId);
            info.OnDrag = delegate (string strPath, string eventType, UnityEngine.Vector3 pos, UnityEngine.Vector3 offset, bool isFocus, string strParam)
            {
                if (callback != null)
                    callback.Call(Owner.insTable, strPath, eventType, pos, offset, isFocus, strParam);
            };
            IInteractiveMgr mgr = GetInteractiveMgr(nInterativeObjId);
            mgr.SetCallBack<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId, info, strAxisKeyName);
        }
        /// <summary>
        /// Same steps again for OnDragEnd. Each of the three methods writes only its own delegate
        /// field, so a script may set any subset of them.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void OnEndDrag(int nInterativeObjId, string strAxisKeyName, NLua.LuaFunction callback)
        {
            ILuaInteractiveInfo info = GetInteractiveInfo(nInterativeObjId);
            info.OnDragEnd = delegate (string strPath, string eventType, UnityEngine.Vector3 pos, UnityEngine.Vector3 offset, bool isFocus, string strParam)
            {
                if (callback != null)
                    callback.Call(Owner.insTable, strPath, eventType, pos, offset, isFocus, strParam);
            };
            IInteractiveMgr mgr = GetInteractiveMgr(nInterativeObjId);
            mgr.SetCallBack<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId, info, strAxisKeyName);
        }
        /// <summary>
        /// Forwards a box given as center and size to SetMoveBounds. Like the other setters here,
        /// it resolves the manager from the container instead of using GetInteractiveMgr with the
        /// id.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetBounds(int nInterativeObjId, UnityEngine.Vector3 center, UnityEngine.Vector3 size)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMoveBounds(nInterativeObjId, center, size);
        }
        /// <summary>
        /// This overload gives the plane as an int code plus a point, and the manager decides how
        /// the code maps to a plane.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetMovePlane(int nInterativeObjId, int planeType, UnityEngine.Vector3 point)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMovePlane(nInterativeObjId, planeType, point);
        }
        /// <summary>
        /// This overload gives the plane as a normal vector plus a point, forwarded to the
        /// manager's matching SetMovePlane.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetMovePlane(int nInterativeObjId, UnityEngine.Vector3 normal, UnityEngine.Vector3 point)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMovePlane(nInterativeObjId, normal, point);
        }
        /// <summary>
        /// Passes bEnable to SetInteractiveComponentControl for the ISRMoveComponent of this id,
        /// whereas DeleteDrag calls RemoveComponent.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetEnable(int nInterativeObjId, bool bEnable)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetInteractiveComponentControl<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId, bEnable);
        }
        /// <summary>
        /// Removal goes through RemoveComponent with ISRMoveComponent, the same type AddDrag and
        /// AddAutoReleaseDrag register under, rather than through the manager.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void DeleteDrag(int nInterativeObjId)
        {
            this.RemoveComponent<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetMoveComponentClimbEnable(int nInterativeObjId, bool enable)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMoveComponentClimbEnable(nInterativeObjId, enable);
        }

        /// <summary>
        /// 添加限制区域
        /// </summary>
        /// <param name="type">0表示以整个屏幕为基础，1表示以交互物体为基础</param>
        /// <returns>表示此区域的ID</returns>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int? AddLimitArea(int nInterativeObjId, int type, UnityEngine.Vector2 min, UnityEngine.Vector2 max)
        {
            // The nullable area id from the manager is returned as is, so a null result reaches
            // Lua without an id. Keep a returned id for RemoveLimitArea, which takes areaId as a
            // plain int.
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return interactiveMgr.AddLimitArea(nInterativeObjId, type, min, max);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void RemoveLimitArea(int nInterativeObjId, int areaId)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.RemoveLimitArea(nInterativeObjId, areaId);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void RefreshLimitArea(int nInterativeObjId)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.RefreshLimitArea(nInterativeObjId);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void ClearLimitArea(int nInterativeObjId)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.ClearLimitArea(nInterativeObjId);
        }
        /// <summary>
        /// targetId is an agent id, not an interactive object id. It is narrowed to int and looked
        /// up, and that agent's agentObj is what the manager receives. A lookup that yields null
        /// throws at agent.agentObj.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void AddIgnoreObject(int nInterativeObjId, ulong targetId)
        {
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)targetId);
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.AddIgnoreObject(nInterativeObjId, agent.agentObj);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void RemoveIgnoreObject(int nInterativeObjId, ulong targetId) {
            // Resolves targetId the same way as AddIgnoreObject before asking the manager to
            // remove it, while ClearIgnoreList takes no target at all.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)targetId);
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.RemoveIgnoreObject(nInterativeObjId, agent.agentObj);
        }

        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void ClearIgnoreList(int nInterativeObjId)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.ClearIgnoreList(nInterativeObjId);
        }

        /// <summary>
        /// 0为获取加速度，1获取速度【速度定义为移动时间段内物体区域的平均速度，如果设置速度则此交互物体会自动移动】
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetTypeOfGetMoveSpeed(int id, int nType)
        {
            // This id is not looked up as an agent. It goes to the manager unchanged, as
            // nInterativeObjId does in the other setters.
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetTypeOfGetMoveSpeed(id, nType);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetMoveIgnorePartsByPath(int id, NLua.LuaTable pathTable)
        {
            // LuaTable2Array<string> converts the table's path strings into an array, so the
            // manager receives a C# string array rather than the Lua table.
            var filterArray = LuaConvertEx.LuaTable2Array<string>(pathTable);
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMoveIgnorePartsByPath(id, filterArray);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetTimeLengthToGetSpeed(int nInterativeObjId, float length)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetTimeLengthToGetSpeed(nInterativeObjId, length);
        }
        /// <summary>
        /// The Lua-facing name EnableTimespeed maps to the manager's EnableDragTimespeed.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void EnableTimespeed(int nInterativeObjId, bool enable)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.EnableDragTimespeed(nInterativeObjId, enable);
        }
        /// <summary>
        /// The four vectors go to the manager unchanged, and nothing here checks size or angle.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetPrisonLimit(int nInterativeObjId, UnityEngine.Vector3 center, UnityEngine.Vector3 size, UnityEngine.Vector3 anchor, UnityEngine.Vector3 angle)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetPrisonLimit(nInterativeObjId, center, size, anchor, angle);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void ClearPrisonLimit(int nInterativeObjId) {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.ClearPrisonLimit(nInterativeObjId);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetPrisonLock(int nInterativeObjId, bool isLock) {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetPrisonLock(nInterativeObjId, isLock);
        }
        /// <summary>
        /// Like SetEnable, this manager call is generic and is given ISRMoveComponent, so the flag
        /// applies to the move component of the id.
        /// </summary>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetMutilHandleControlSupport(int nInterativeObjId, bool isSupport) {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetMutilHandleControlSupport<SRInputInteractiveLib.ISRMoveComponent>(nInterativeObjId, isSupport);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void SetIsKeepMoveOriginOffset(int nInterativeObjId, bool isKeep)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetIsKeepMoveOriginOffset(nInterativeObjId, isKeep);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void ForceRefreshBounds(int nInterativeObjId) {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.ForceRefreshBounds(nInterativeObjId);
        }

        #endregion
    }
}
