/*
 * Forwards three global interaction settings from Lua to the IInteractiveMgr, which is resolved
 * from the container on each call. The component keeps no state of its own, so each method passes
 * its argument straight through.
 */
using AgentAttributeInCSharp;
using SolvaDor;
using Autofac;
using NLua;

namespace AgentSystemExtension
{
	public class AgentComponent_InteractiveConfig : AgentComponent_InteractiveBase
	{
		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void SetGlobalClimbEnable(bool enable)
		{
			DependencyInjection.Container.Resolve<IInteractiveMgr>().SetGlobalClimbEnable(enable);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void TransformPerformanceMode(string mode)
		{
			DependencyInjection.Container.Resolve<IInteractiveMgr>().TransformPerformanceMode(mode);
		}

		[AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.API_READABLE, FuncNetPro = FUNCNETPRO.NONE)]
		public void SetGlobalIgnoreTagName(string tagName)
		{
			DependencyInjection.Container.Resolve<IInteractiveMgr>().SetGlobalIgnoreTagName(tagName);
		}
	}
}
