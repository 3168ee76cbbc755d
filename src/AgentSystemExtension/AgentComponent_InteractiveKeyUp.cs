/*
 * Lets Lua listen for key releases on an object found by path under an agent. AddKeyUpListener
 * registers an ILuaInteractiveInfo holding root and path, without a parameter string, as an
 * ISRKeyUpComponent and returns the manager's int result. OnKeyUp puts a Lua callback on the info
 * for that id and registers it again with SetCallBack, and DeleteKeyUpListener removes the
 * component.
 */
using Autofac;
using AgentSystem;
using SolvaDor;
namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveKeyUp : AgentComponent_InteractiveBase
    {
        #region  ==========================继承自父类的函数集合=========

        /// <summary>
        /// 为指定的对象添加按键抬起监听
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="objpath">对象路径</param>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int AddKeyUpListener(ulong id, string objpath)
        {
            // The narrowed agent id is not checked, so a lookup that yields null throws at
            // agent.agentObj.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            info.root = agent.agentObj;
            info.objPath = objpath;
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<SRInputInteractiveLib.ISRKeyUpComponent>(info);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void OnKeyUp(int nInterativeObjId, NLua.LuaFunction callback)
        {
            ILuaInteractiveInfo info = GetInteractiveInfo(nInterativeObjId);
            // The callback gets the path and the key code as a string after Owner.insTable. A nil
            // callback leaves a no-op delegate, and a later call replaces this one.
            info.OnKeyUp = delegate (string strPath, string keyCode)
            {
                if (callback != null)
                    callback.Call(Owner.insTable, strPath, keyCode);
            };
            IInteractiveMgr mgr = GetInteractiveMgr(nInterativeObjId);
            mgr.SetCallBack<SRInputInteractiveLib.ISRKeyUpComponent>(nInterativeObjId, info, "");
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void DeleteKeyUpListener(int nInterativeObjId)
        {
            this.RemoveComponent<SRInputInteractiveLib.ISRKeyUpComponent>(nInterativeObjId);
        }
        #endregion
    }
}
