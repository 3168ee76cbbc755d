/*
 * Describes a Lua callback either by a function name plus arguments, or by a direct LuaFunction
 * that may be marked one-shot. Each constructor fills only the fields for its kind and sets the
 * matching type, which tells a reader of EventData which fields to use.
 */
using NLua;
using UnityEngine;
using SRInputPerformanceLib;
using SRInputInteractiveLib;
using AgentSystem;

namespace AgentSystemExtension
{
    public enum EventCallBackType
    {
        FunctionName = 0,//lua table 里面的function 名字
        LuaFunction,//lua方法
        OnceFunction,//一次性lua方法
    }

    public class EventData
    {
        // 记录回调类型
        public EventCallBackType type;
        // 对应table函数名字
        public string LuaFuncName;
        // 对应参数
        public object[] Args;
        // 回调函数参数
        public LuaFunction Function;

        public EventData(string funcName, params object[] args)
        {
            // This form leaves Function null, so callers have to look the function up by name.
            LuaFuncName = funcName;
            Args = args;
            type = EventCallBackType.FunctionName;
        }
        public EventData(LuaFunction function, bool isOnce)
        {
            Function = function;
            // isOnce only picks the type. LuaFuncName and Args stay null in this form.
            if (isOnce)
            {
                type = EventCallBackType.OnceFunction;
            }
            else
            { 
                type = EventCallBackType.LuaFunction;
            }       
        }
    }
}
