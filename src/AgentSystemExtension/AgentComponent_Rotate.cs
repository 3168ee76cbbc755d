/*
 * Gives an agent a rotate performance through SRPerformanceFacade, found by the owner's GameObject
 * rather than by an interactive id. OnRotate creates it on the default "mastercontrol0" key with
 * both axes enabled. The callback, range, axis, enable and plane setters then fetch it with
 * GetPerformance, so they need OnRotate to have run first. RemoveRotate and OnDestroy both delete
 * the performance for the owner's GameObject.
 */
using AgentAttributeInCSharp;
using AgentSystem;
using NLua;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using UnityEngine;

namespace AgentSystemExtension
{
    public class AgentComponent_Rotate : AgentComponentBase
    {
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void OnRotate()
        {
            int iId;
            // The empty string is passed as the path, and the id written to iId is not used
            // afterwards.
            var p = SRPerformanceFacade.CreatePerformance<ISRRotateComponent>(Owner.agentObj, "", out iId);
            // Registers the default key with no callback. SetRotateCallBack can later attach a Lua
            // function to this or another key.
            p.SetCallBack("mastercontrol0", null);
            p.SetRotateAxies(RotateType.Both);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetRotateCallBack(string strAxisKeyName, LuaFunction callback)
        {
            var p = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(Owner.agentObj);
            // The rotate argument t1 is ignored, so the Lua function receives only the owner's
            // instance table.
            p.SetCallBack(strAxisKeyName,
                (t1) =>
                {
                    callback.Call(Owner.insTable);
                });
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetRotateRange(int RotatePlane, float min, float max)
        {
            var p = SRPerformanceFacade.GetPerformance<ISRRotateComponent>(Owner.agentObj);
            // RotatePlane and SetRotateAxies' rotateAxies are cast straight to RotateType. C#
            // allows any int in such a cast, even one with no named member.
            p.SetAngleRange((RotateType)RotatePlane, min, max);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void RemoveRotate()
        {
            SRPerformanceFacade.DelPerformance<ISRRotateComponent>(Owner.agentObj);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetEnable(bool bEnable)
        {
            SRPerformanceFacade.GetPerformance<ISRRotateComponent>(Owner.agentObj).SetEnableCtrl(bEnable);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetRotateAxies(int rotateAxies)
        {
            SRPerformanceFacade.GetPerformance<ISRRotateComponent>(Owner.agentObj).SetRotateAxies((RotateType)rotateAxies);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE._Self, FuncNetPro = FUNCNETPRO.CLIENT)]
        public void SetPlaneRotateEnable()
        {
            SRPerformanceFacade.GetPerformance<ISRRotateComponent>(Owner.agentObj).SetPlaneRotateEnable();
        }
        public override void OnDestroy()
        {
            // Base cleanup runs first, then the rotate performance attached to the owner's
            // GameObject is deleted.
            base.OnDestroy();
            SRPerformanceFacade.DelPerformance<ISRRotateComponent>(Owner.agentObj);
        }
    }

}
