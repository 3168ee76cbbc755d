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
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);

            ILuaInteractiveInfo m_data = Autofac.DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            m_data.root = agent.agentObj;
            m_data.objPath = objpath;

            m_data.OnClick = (string objPath, string eventType, Vector3 ScreenPos, Vector3 WorldPos, string strParam) =>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, eventType, ScreenPos, WorldPos, strParam);
            };
            IInteractiveMgr interactive_mgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            int interactiveId = interactive_mgr.AddPerformanceInteractive<ISRCursorComponent>(m_data);
            interactive_mgr.SetCallBack<ISRCursorComponent>(interactiveId, m_data);
            return interactiveId;
        }



        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void Set(int id,string type,string name)
        {
            IInteractiveMgr interactive_mgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            interactive_mgr.RegisterComponentCursor(id,type,name);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public int GetHandIndex(int id)
        {
            IInteractiveMgr interactive_mgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return interactive_mgr.GetHandIndex(id);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public SRPerformanceCursorViewModel GetViewModel(int id)
        {
            IInteractiveMgr interactive_mgr = Autofac.DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return interactive_mgr.GetViewModel(id);
        }
    }
}
