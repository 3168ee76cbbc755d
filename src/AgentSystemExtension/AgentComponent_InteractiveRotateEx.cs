/*
 * Gives Lua scripts control over a rotate interaction on an agent's child object. AddRotate
 * registers an ISRRotateComponent and returns its int id. The three On* methods bind Lua callbacks
 * for the begin, ongoing and end phases. The Set* methods forward settings such as range, axes,
 * mode, device, offsets and ignored paths straight to IInteractiveMgr. Most members are keyed by
 * the interactive id, but SetRotateOffsetAngle and SetRotateObject take an entity id and object
 * path. DeleteRotate removes the component.
 */
using System;
using Autofac;
using UnityEngine;
using NLua;
using SRInputInteractiveLib;
using AgentAttributeInCSharp;
using SolvaDor;

namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveRotateEx : AgentComponent_InteractiveBase
    {
        /// <summary>
        /// Resolved when the component is constructed, separately from the info that each AddRotate
        /// call resolves.
        /// </summary>
        private ILuaInteractiveInfo InteractiveInfoRotate =
            DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public int AddRotate(UInt64 id, string objpath, string strParam)
        {
            // The UInt64 entity id is cast to int because the agent manager looks agents up by
            // int.
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

            interactiveInfo.root = target.agentObj;
            interactiveInfo.objPath = objpath;
            interactiveInfo.strParam = strParam;

            // The returned int is the handle that the other members here expect as
            // nInterativeObjId.
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRRotateComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnRotateBegin(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // The lambda receives seven values but forwards only six. strParam is dropped, and
            // Owner.insTable is prepended as the first Lua argument.
            interactiveInfo.OnRotateBegin = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                callback?.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            // The axis key name is passed to SetCallBack with the info. The begin, rotating and
            // end methods each submit it separately.
            interactiveMgr.SetCallBack<ISRRotateComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnRotating(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // Sets OnRotate, the delegate for the ongoing phase, with the same argument order as
            // the begin and end callbacks.
            interactiveInfo.OnRotate = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                callback?.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRRotateComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnRotateEnd(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // A null callback leaves the delegate installed but makes it do nothing.
            interactiveInfo.OnRotateEnd = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                callback?.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRRotateComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateRange(int nInterativeObjId, int RotatePlane, Single Max, Single min)
        {
            // The setters resolve IInteractiveMgr from the container directly, rather than through
            // GetInteractiveMgr(id) as the On* methods do.
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // RotatePlane is an int code, and Max comes before min; all values are forwarded
            // unchanged.
            interactiveMgr.SetRotateRange(nInterativeObjId, RotatePlane, Max, min);

        }
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void DeleteRotate(int nInterativeObjId)
        {
            RemoveComponent<ISRRotateComponent>(nInterativeObjId);

        }
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetEnable(int nInterativeObjId, bool bEnable)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Unlike DeleteRotate, which calls RemoveComponent, this only passes a flag for the
            // ISRRotateComponent under this id.
            interactiveMgr.SetInteractiveComponentControl<ISRRotateComponent>(nInterativeObjId, bEnable);

        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateAxies(int nInterativeObjId, int rotateAxies)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetRotateAxies(nInterativeObjId, rotateAxies);

        }
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetCriticalAngle(int nInterativeObjId, Single angle)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetCriticalAngle(nInterativeObjId, angle);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetIgnoreGameObjectPaths(int nInterativeObjId, LuaTable pathTable)
        {
            // The Lua table is converted to a string array before it is handed to the manager.
            var paths = pathTable.LuaTable2Array<String>();
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetIgnoreGameObjects(nInterativeObjId, paths);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateOffsetAngle(UInt64 id, string objpath, int rotateAxies, Vector3 v3Offset)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // This setter takes the entity id and object path, not an interactive id. It passes
            // the 64-bit id without the int cast used in AddRotate.
            interactiveMgr.SetRotateOffsetAngle(id, objpath, rotateAxies, v3Offset);

        }
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateObject(UInt64 entityid, int nInterativeObjId, string objpath)
        {
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)entityid);
            // The entity id is resolved to an agent the same way as in AddRotate. That agent's
            // agentObj and objpath are then handed to the manager for this interactive id.
            DependencyInjection.Container.Resolve<IInteractiveMgr>().SetRotateObject(nInterativeObjId, target.agentObj, objpath);
        }
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateMode(int nInterativeObjId, int Mode)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // The int is cast to RotateMode without a range check. C# allows any integer value in
            // an enum cast, so an undefined mode reaches the manager as is.
            interactiveMgr.SetRotateMode(nInterativeObjId, (SRInputInteractiveLib.RotateMode)Mode);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetSupportDevice(int nInterativeObjId, int support)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Same unchecked cast as SetRotateMode, here to SupportDevice.
            interactiveMgr.SetSupport(nInterativeObjId, (SRInputInteractiveLib.SupportDevice)support);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetPlaneRotateEnable(int nInterativeObjId)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Takes only the id; no flag is passed, so this call cannot turn plane rotation back
            // off.
            interactiveMgr.SetPlaneRotateEnable(nInterativeObjId);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetRotateOffset(int nInterativeObjId, Single angle)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.SetRotateOffset(nInterativeObjId, angle);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void SetMutilHandleControlSupport(int nInterativeObjId, bool isSupport)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Generic over ISRRotateComponent, like SetEnable, so the flag applies to the rotate
            // component under this id.
            interactiveMgr.SetMutilHandleControlSupport<ISRRotateComponent>(nInterativeObjId, isSupport);
        }
    }
}
