/*
 * Registers pointer enter and exit listeners on an agent's child object and forwards both events
 * to Lua callbacks. AddPointEnter registers an ISRPointEnterComponent, records the object path
 * under the returned id and hands that id back. OnMoveEnter and OnMoveExit attach callbacks to
 * that id, and DeleteDrop removes the component.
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
    public class AgentComponent_InteractivePointMoveEx : AgentComponent_InteractiveBase
    {
        /// <summary>
        /// Resolved once, when the component is constructed. The per-listener infos come from
        /// separate Resolve calls in AddPointEnter.
        /// </summary>
        private ILuaInteractiveInfo InteractiveInfoPointEnter = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public int AddPointEnter(UInt64 id, string objpath, string strParam)
        {
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

            interactiveInfo.root = target.agentObj;
            interactiveInfo.objPath = objpath;
            interactiveInfo.strParam = strParam;

            var interactiveId = DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRPointEnterComponent>(interactiveInfo);
            // Stores objpath under the new id, so the enter and exit callbacks can report which
            // path fired without the event supplying it.
            AddInteractivePath(interactiveId, objpath);
            return interactiveId;
        }



        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnMoveEnter(int nInterativeObjId, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            interactiveInfo.OnMoveEnter = (enter) =>
            {
                // The path is looked up by id when the event fires, not captured at registration.
                callback?.Call(Owner.insTable, enter, GetInteractivePath(nInterativeObjId));
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRPointEnterComponent>(nInterativeObjId, interactiveInfo);

        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnMoveExit(int nInterativeObjId, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            interactiveInfo.OnMoveExit = (enter) =>
            {
                callback?.Call(Owner.insTable, enter, GetInteractivePath(nInterativeObjId));
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            // Exit uses the same component type as enter; only the delegate field set above
            // differs.
            interactiveMgr.SetCallBack<ISRPointEnterComponent>(nInterativeObjId, interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void DeleteDrop(int nInterativeObjId)
        {
            RemoveComponent<ISRPointEnterComponent>(nInterativeObjId);

        }
    }
}
