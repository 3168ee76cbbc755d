/*
 * Lets Lua scripts attach a move-over listener to an object inside an agent and route its events
 * back to a Lua function. AddMoveOverListener registers an ISRMoveOverComponent and returns an int
 * id. OnMoveOver and DeleteMoveOverListener take that id, so registration has to come first.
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
    public class AgentComponent_InteractiveMoveOver : AgentComponent_InteractiveBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public int AddMoveOverListener(UInt64 id, string objpath)
        {
            // The 64-bit id is cast to int for the agent lookup. The agent's agentObj is then
            // stored as root, alongside objpath.
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

            interactiveInfo.root = target.agentObj;
            interactiveInfo.objPath = objpath;

            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRMoveOverComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnMoveOver(int nInterativeObjId, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            interactiveInfo.OnMoveOver = (strPath, mouseDelta, screenPosition) =>
            {
                // Owner.insTable is passed first, so the Lua function receives its instance table.
                // A null callback turns the event into a no-op.
                callback?.Call(Owner.insTable, strPath, mouseDelta, screenPosition);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            interactiveMgr.SetCallBack<ISRMoveOverComponent>(nInterativeObjId, interactiveInfo);
           
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void DeleteMoveOverListener(int nInterativeObjId)
        {
            RemoveComponent<ISRMoveOverComponent>(nInterativeObjId);
        }
    }
}
