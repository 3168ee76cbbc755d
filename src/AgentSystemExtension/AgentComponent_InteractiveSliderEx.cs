/*
 * Exposes a part slider interaction to client-side Lua, following the same pattern as the other
 * interactive agent components. AddSlider binds an info to the agent's GameObject, registers an
 * ISRPartSliderComponent and returns its id. OnSlider wraps a Lua function as the slider handler
 * and re-registers the info under an axis key. The range, enable, multi-handle and delete methods
 * forward that id straight to the manager or base class.
 */
using Autofac;
using SRInputPerformanceLib;
using SRInputInteractiveLib;
using AgentSystem;
using NLua;
using UnityEngine;
using SRInputDeviceLib;
using SolvaDor;
using AgentSystemExtension;
using AgentAttributeInCSharp;

namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveSliderEx : AgentComponent_InteractiveBase
    {
        #region Slider
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public int AddSlider(ulong id, string objpath, string strParam)
        {
            // As in the other Add methods, the ulong id is cast to int, so values above
            // int.MaxValue wrap in an unchecked context.
            var agent = AgentSystem.AgentSystem.singleton.manager.GetAgentById((int)id);
            ILuaInteractiveInfo interactiveInfo = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
            interactiveInfo.root = agent.agentObj;
            interactiveInfo.objPath = objpath;
            interactiveInfo.strParam = strParam;

            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // The returned id is the nInterativeObjId that every other method in this class
            // expects.
            return interactiveMgr.AddPerformanceInteractive<ISRPartSliderComponent>(interactiveInfo);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnSlider(int nInterativeObjId, string strAxisKeyName, LuaFunction callback)
        {
            var interactiveInfo = GetInteractiveInfo(nInterativeObjId);
            // Lua receives insTable, path, position offset, percent, slider status string and
            // focus flag. strParam is not forwarded, and a null callback does nothing.
            interactiveInfo.OnSlider = (strPath, pos, percent, sliderStatus, isFocus, strParam) =>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, strPath, pos, percent, sliderStatus, isFocus);
            };
            var interactiveMgr = GetInteractiveMgr(nInterativeObjId);
            // The handler takes effect only through this call, which hands the updated info back
            // together with the axis key name.
            interactiveMgr.SetCallBack<ISRPartSliderComponent>(nInterativeObjId, interactiveInfo, strAxisKeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetPartSliderRange(int nInterativeObjId, int axisIndex, float max, float min)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // The argument order is max before min, matching the manager's SetPartSliderRange(id,
            // PlaneType, Max, Min), and axisIndex fills the PlaneType slot. Swapping the two
            // values here would invert the range.
            interactiveMgr.SetPartSliderRange(nInterativeObjId, axisIndex, max, min);
        }

        /// <summary>
        /// 设置启用
        /// </summary>
        /// <param name="nInterativeObjId">交互点组件</param>
        /// <param name="bEnable">是否可用</param>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetEnable(int nInterativeObjId, bool bEnable)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Only the ISRPartSliderComponent on this id is switched. Other component types
            // sharing the id are left alone.
            interactiveMgr.SetInteractiveComponentControl<ISRPartSliderComponent>(nInterativeObjId, bEnable);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void DeletePartSliderComponent(int nInterativeObjId)
        {
            RemoveComponent<ISRPartSliderComponent>(nInterativeObjId);
        }

        /// <summary>
        /// 设置手柄是否跟随射线
        /// </summary>
        /// <param name="nInterativeObjId"></param>
        /// <param name="isSupport"></param>
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetMutilHandleControlSupport(int nInterativeObjId, bool isSupport)
        {
            var interactiveMgr = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            // Forwards the flag typed to the slider component, so the setting applies to the
            // slider registered under this id.
            interactiveMgr.SetMutilHandleControlSupport<ISRPartSliderComponent>(nInterativeObjId, isSupport);
        }

        #endregion
    }
}
