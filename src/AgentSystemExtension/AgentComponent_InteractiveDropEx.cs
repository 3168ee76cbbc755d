/*
 * Exposes drop handling to Lua with the same steps as the drag component but keyed to
 * ISRClickUpComponent. AddDrop builds an ILuaInteractiveInfo from an agent's object, a path and a
 * parameter string and returns the manager's int result. BindDrop puts a Lua callback on the info
 * for an interactive id and registers it again with SetCallBack, and DeleteDrop removes the
 * click-up component.
 */
using Autofac;
using AgentSystem;
using SolvaDor;
namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveDropEx : AgentComponent_InteractiveBase
    {
        #region  ==========================继承自父类的函数集合=========

        /// <summary>
        /// 为指定的对象添加InteractiveDrop交互对象
        /// </summary>
        /// <param name="id">Id</param>
        /// <param name="objpath">对象路径</param>
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int AddDrop(ulong id, string objpath, string strParam)
        {
            // The ulong agent id is narrowed to int and not checked, so a lookup that yields null
            // throws at agent.agentObj.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            var info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            info.root = agent.agentObj;
            info.objPath = objpath;
            info.strParam = strParam;
            return DependencyInjection.Container.Resolve<IInteractiveMgr>().AddPerformanceInteractive<SRInputInteractiveLib.ISRClickUpComponent>(info);
        }


        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void BindDrop(int nInterativeObjId, string strAxisKeyName, NLua.LuaFunction callback)
        {
            ILuaInteractiveInfo info = GetInteractiveInfo(nInterativeObjId);
            // The callback gets object path, screen position and world position after
            // Owner.insTable. A nil callback leaves a delegate that does nothing, and a later call
            // replaces this OnDrop.
            info.OnDrop = delegate (string objPath, UnityEngine.Vector2 ScreenPos, UnityEngine.Vector3 WorldPos)
            {
                if (callback != null)
                    callback.Call(Owner.insTable, objPath, ScreenPos, WorldPos);
            };
            IInteractiveMgr mgr = GetInteractiveMgr(nInterativeObjId);
            mgr.SetCallBack<SRInputInteractiveLib.ISRClickUpComponent>(nInterativeObjId, info, strAxisKeyName);
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void DeleteDrop(int nInterativeObjId)
        {
            this.RemoveComponent<SRInputInteractiveLib.ISRClickUpComponent>(nInterativeObjId);
        }
        #endregion

    }
}
