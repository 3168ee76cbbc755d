/*
 * Lets Lua listen for scroll input on an object inside an agent. AddScrollListener registers an
 * ISRScrollComponent rooted at the agent's agentObj and returns an int id. OnScroll binds a Lua
 * function to that id, and DeleteScrollListener removes the component.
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
    public class AgentComponent_InteractiveScroll : AgentComponent_InteractiveBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public int AddScrollListener(UInt64 id, string objpath)
        {
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);

            var interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

            interactiveInfo.root = target.agentObj;
            interactiveInfo.objPath = objpath;

            // No strParam is set and no path is recorded here, so the callback gets the path from
            // the event itself.
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRScrollComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnScroll(int nInterativeObjId, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            interactiveInfo.OnScroll = (strPath, scrollDelta) =>
            {
                // Arguments reach Lua as the owner's instance table, the path and the scroll
                // delta. With a null callback the event is dropped.
                callback?.Call(Owner.insTable, strPath, scrollDelta);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRScrollComponent>(nInterativeObjId, interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void DeleteScrollListener(int nInterativeObjId)
        {
            RemoveComponent<ISRScrollComponent>(nInterativeObjId);
        }
    }
}
