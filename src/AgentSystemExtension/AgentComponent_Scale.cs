/*
 * Gives an agent a scale performance through SRPerformanceFacade, found by the owner's GameObject.
 * OnScale creates it on the default "mastercontrol0" key with no callback. The callback, range,
 * speed and enable setters fetch that instance with GetPerformance, so they depend on OnScale
 * having run. RemoveScale and OnDestroy delete it.
 */
using AgentAttributeInCSharp;
using AgentSystem;
using NLua;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using UnityEngine;

namespace AgentSystemExtension
{
    public class AgentComponent_Scale : AgentComponentBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnScale()
        {
            int iId;
            // The path argument is empty and the id returned through iId is discarded.
            var p = SRPerformanceFacade.CreatePerformance<ISRScaleComponent>(Owner.agentObj, "", out iId);
            p.SetCallBack("mastercontrol0", null);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetScaleCallBack(string strAxisKeyName, LuaFunction callback)
        {
            var p = SRPerformanceFacade.GetPerformance<ISRScaleComponent>(Owner.agentObj);
            // The Lua function is called with only insTable. The scale argument t1 is not passed
            // on.
            p.SetCallBack(strAxisKeyName,
                (t1) =>
                {
                    callback.Call(Owner.insTable);
                });
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetScaleRange(Vector3 min, Vector3 max)
        {
            var p = SRPerformanceFacade.GetPerformance<ISRScaleComponent>(Owner.agentObj);
            // min and max are Vector3 values, so each axis gets its own bounds, e.g. min (1,1,1)
            // and max (2,2,2).
            p.SetScaleRange(min, max);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetScaleSpeed(float speed)
        {
            var p = SRPerformanceFacade.GetPerformance<ISRScaleComponent>(Owner.agentObj);
            p.SetScaleSpeed(speed);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void RemoveScale()
        {
            SRPerformanceFacade.DelPerformance<ISRScaleComponent>(Owner.agentObj);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetEnable(bool bEnable)
        {
            SRPerformanceFacade.GetPerformance<ISRScaleComponent>(Owner.agentObj).SetEnableCtrl(bEnable);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            // Deletes the owner's scale performance after base cleanup, so it does not outlive the
            // component.
            SRPerformanceFacade.DelPerformance<ISRScaleComponent>(Owner.agentObj);
        }
    }
}
