/*
 * Lets Lua attach cursor interaction to an agent's object and query it afterwards. Bind builds an
 * interactive info from the container, points it at the agent's object and a child path, and wraps
 * the Lua callback as its OnClick. It then registers the info with an interactive manager and
 * returns the id that manager issues. Set, GetHandIndex and GetViewModel take that id and forward
 * to an IInteractiveMgr resolved from the container on every call, so Lua needs the id from Bind
 * before it can use them.
 */
using SolvaDor;
using AgentAttributeInCSharp;
using AgentSystem;
using UnityEngine;
using Autofac;
using NLua;
using SRInputInteractiveLib;
using SRInputPerformanceLib;


namespace AgentSystemExtension
{
    public class AgentComponent_CursorRegister : AgentComponentBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public int Bind(ulong id, string objpath,LuaFunction callback)
        {
            // The ulong id is cast to int before the lookup, so it only matches agents whose id
            // fits in the int range.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);

            ILuaInteractiveInfo interactiveInfo = Autofac.DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            interactiveInfo.root = agent.agentObj;
            interactiveInfo.objPath = objpath;

            // The lambda captures callback and Owner, so later clicks reach this component's owner
            // instance.
            interactiveInfo.OnClick = (string objPath, string eventType, Vector3 ScreenPos, Vector3 WorldPos, string strParam) =>
            {
                // A null callback is allowed; clicks are then dropped. Otherwise the Lua function
                // gets the owner's instance table first, as self, then the click data.
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, eventType, ScreenPos, WorldPos, strParam);
            };
            IInteractiveMgr interactiveMgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            int interactiveId = interactiveMgr.AddPerformanceInteractive<ISRCursorComponent>(interactiveInfo);
            // Must follow AddPerformanceInteractive, because it needs the id that registration
            // returns.
            interactiveMgr.SetCallBack<ISRCursorComponent>(interactiveId, interactiveInfo);
            return interactiveId;
        }



        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void Set(int id,string type,string name)
        {
            IInteractiveMgr interactiveMgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactiveMgr.RegisterComponentCursor(id,type,name);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public int GetHandIndex(int id)
        {
            IInteractiveMgr interactiveMgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return interactiveMgr.GetHandIndex(id);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public SRPerformanceCursorViewModel GetViewModel(int id)
        {
            IInteractiveMgr interactiveMgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return interactiveMgr.GetViewModel(id);
        }
    }
}
