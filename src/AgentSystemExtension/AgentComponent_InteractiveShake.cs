/*
 * Lets client-side Lua scripts attach a shake interaction to an agent and listen to its begin,
 * ongoing and end phases. AddShake binds an interactive info to the agent's GameObject, registers
 * it with the interactive manager as an ISRShakeComponent and returns an int id. The other methods
 * take that id to fetch the info again and fill one of its shake handlers. Each filled info is
 * then passed back to the manager with an axis key, so AddShake has to run before any of them.
 * Every Lua callback gets the owner's instance table as its first argument, so it runs like a
 * method on that table.
 */
using SRInputPerformanceLib;
using SRInputInteractiveLib;
using AgentSystem;
using NLua;
using UnityEngine;
using SRInputDeviceLib;
using SolvaDor;
using AgentSystemExtension;
using Autofac;
using AgentAttributeInCSharp;

namespace AgentSystemExtension
{
    internal class AgentComponent_InteractiveShake : AgentComponent_InteractiveBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public int AddShake(ulong id, string objpath, string strParam)
        {
            // The ulong id is narrowed with a plain cast, so in an unchecked context ids above
            // int.MaxValue wrap instead of throwing.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            ILuaInteractiveInfo interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            // All three fields are set before registration because AddPerformanceInteractive
            // receives nothing but this info object.
            interactiveInfo.root = agent.agentObj;
            interactiveInfo.objPath = objpath;
            interactiveInfo.strParam = strParam;

            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // The returned int is the id that the handler setters, the angle limit and the delete
            // method below take as nInterativeObjId.
            return interactiveMgr.AddPerformanceInteractive<ISRShakeComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnShakeBegin(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // The wrapper calls Lua with insTable, then path, event type, value, offset, process
            // and focus flag. It drops strParam, and a null callback makes it a no-op.
            interactiveInfo.OnShakeBegin = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };
            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            // The info, now holding the new begin handler, goes back to the manager under the
            // given axis key name.
            interactiveMgr.SetCallBack<ISRShakeComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnShake(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // Same wrapping as the begin handler, but stored in OnShake for the ongoing phase.
            interactiveInfo.OnShake = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };
            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRShakeComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnShakeEnd(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // Fills OnShakeEnd. Each phase lives in its own property, so registering one phase
            // leaves the others unchanged.
            interactiveInfo.OnShakeEnd = (objPath, eventType, value, offset, process, isFocus, strParam) =>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, eventType, value, offset, process, isFocus);
            };
            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRShakeComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        /// <summary>
        /// 设置限制角度
        /// </summary>
        /// <param name="nInterativeObjId"></param>
        /// <param name="angle"></param>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetShakeAngleLimit(int nInterativeObjId, float angle)
        {
            // The angle is passed on unchanged. Its unit and range are left to the manager.
            DependencyInjection.Container.Resolve<IInteractiveMgr>().SetShakeAngleLimit(nInterativeObjId, angle);
        }

        /// <summary>
        /// 删除交互组件
        /// </summary>
        /// <param name="nInterativeObjId"></param>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void DeleteShakeListener(int nInterativeObjId)
        {
            // The base helper is asked to remove the ISRShakeComponent registered under this id.
            RemoveComponent<ISRShakeComponent>(nInterativeObjId);
        }
    }
}
