/*
 * Exposes press (click-down) detection on an agent's child object to Lua. AddPress registers an
 * ISRClickDownComponent with a string parameter and returns its id. OnPress binds a Lua callback
 * for a given axis key to that id, and DeleteClick removes the component.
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
    public class AgentComponent_InteractivePressEx : AgentComponent_InteractiveBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public int AddPress(UInt64 id, string objpath, string strParam)
        {
            var target = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();

            interactiveInfo.root = target.agentObj;
            interactiveInfo.objPath = objpath;
            interactiveInfo.strParam = strParam;

            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRClickDownComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void OnPress(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // The callback receives the owner's instance table, then the pressed object's path,
            // then the screen position and then the world position.
            interactiveInfo.OnPress = (objPath, ScreenPos, WorldPos) =>
            {
                callback?.Call(Owner.insTable, objPath, ScreenPos, WorldPos);
            };

            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            // strAxisKeyName is passed through to SetCallBack with the info; this component
            // applies no checks to it.
            interactiveMgr.SetCallBack<ISRClickDownComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.Write, FuncNetPro = FUNCNETPRO.Server)]
        public void DeleteClick(int nInterativeObjId)
        {
            RemoveComponent<ISRClickDownComponent>(nInterativeObjId);

        }
    }
}
