/*
 * Mirrors the click component for double clicks: AddDoubleClick builds an ILuaInteractiveInfo from
 * the agent's object, path and parameter and registers it as an ISRDoubleClickComponent,
 * OnDoubleClick sets its Lua handler, and DeleteDoubleClick removes it by interactive id.
 */
using AgentAttributeInCSharp;
using SRInputDeviceLib;
using SRInputInteractiveLib;
using AgentSystem;
using SolvaDor;
using Autofac;
using NLua;
using UnityEngine;

namespace AgentSystemExtension
{
	public class AgentComponent_InteractiveDoubleClickEx : AgentComponent_InteractiveBase
	{
		//双击
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public int AddDoubleClick(ulong id, string objpath, string strParam)
		{
			Agent agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
			ILuaInteractiveInfo info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
			info.root = agent.agentObj;
			info.objPath = objpath;
			info.strParam = strParam;
			return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<ISRDoubleClickComponent>(info);
		}

		public void OnDoubleClick(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
		{
			var info = GetInteractiveInfo(nInterativeObjId);
			// Unlike the click handler, this one gets a Vector2 screen position and no event type,
			// so the Lua function receives the instance table, the path and both positions.
			info.OnDbClick = delegate (string objPath, Vector2 ScreenPos, Vector3 WorldPos)
			{
				if (callback != null)
				{
					callback.Call(this.Owner.insTable, objPath, ScreenPos, WorldPos);
				}
			};
			var mgr = GetInteractiveMgr(nInterativeObjId);
			mgr.SetCallBack<ISRDoubleClickComponent>(nInterativeObjId, info, strAxisKeyName);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void DeleteDoubleClick(int nInterativeObjId)
		{
			RemoveComponent<ISRDoubleClickComponent>(nInterativeObjId);
		}
	}
}
