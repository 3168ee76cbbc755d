/*
 * Exposes to Lua the creation, handler binding and removal of a click interaction on an agent's
 * object. Creation fills a fresh ILuaInteractiveInfo and registers it with the container's
 * IInteractiveMgr, while the handler and removal methods work on an interactive id instead of the
 * agent id.
 */
using AgentAttributeInCSharp;
using AgentSystem;
using SolvaDor;
using Autofac;
using NLua;
using UnityEngine;

namespace AgentSystemExtension
{
	public class AgentComponent_InteractiveClickEx : AgentComponent_InteractiveBase
	{
		// 添加点击组件
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public int AddClickComponent(ulong id, string objpath, string strParam)
		{
			// The ulong agent id is cast to int for the lookup, and the agent's agentObj becomes
			// the info's root, paired with objpath.
			Agent agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
			ILuaInteractiveInfo info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
			info.root = agent.agentObj;
			info.objPath = objpath;
			info.strParam = strParam;
			return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<SRInputInteractiveLib.ISRClickComponent>(info);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void OnClick(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
		{
			var info = GetInteractiveInfo(nInterativeObjId);
			// Assigning here replaces any earlier click handler on this info, and Owner.insTable
			// is passed first so the Lua function receives the instance table before the event
			// data.
			info.OnClick = delegate (string objPath, string eventType, Vector3 ScreenPos, Vector3 WorldPos, string strParam)
			{
				if (callback != null)
				{
					callback.Call(Owner.insTable, objPath, eventType, ScreenPos, WorldPos, strParam);
				}
			};
			var mgr = GetInteractiveMgr(nInterativeObjId);
			mgr.SetCallBack<SRInputInteractiveLib.ISRClickComponent>(nInterativeObjId, info, strAxisKeyName);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void DeleteClickComponent(int nInterativeObjId)
		{
			RemoveComponent<SRInputInteractiveLib.ISRClickComponent>(nInterativeObjId);
		}
	}
}
