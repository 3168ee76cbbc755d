/*
 * Binds a Lua callback to clicks on a set of keys. BindKeysClick parses a Lua table's values into
 * VLKeyCode members and registers the set with one callback on the manager for the fixed id 1001,
 * returning 1001 on success and 0 on failure. RemoveKeysClick parses a table the same way and
 * unregisters that set.
 */
using Autofac;
using System;
using System.Collections.Generic;
using SRInputDeviceLib;
using SRInputEventSystemLib;
using UnityEngine;
using SolvaDor;
namespace AgentSystemExtension
{
    public class AgentComponent_InteractiveKeyClick : AgentComponent_InteractiveBase
    {
        #region  ==========================继承自父类的函数集合=========
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public int BindKeysClick(NLua.LuaTable keyNames, NLua.LuaFunction callback)
        {
            if (keyNames == null)
            {
                UnityEngine.Debug.Log("RecalculatePoint data error");
                return 0;
            }
            // A key listed twice ends up once in the set. An empty table still registers an empty
            // set and returns 1001.
            HashSet<VLKeyCode> keys = new HashSet<VLKeyCode>();
            foreach (object keyName in keyNames.Values)
            {
                VLKeyCode key;
                try
                {
                    // The cast needs a string value, and Enum.Parse as called here is
                    // case-sensitive. A failed cast and an unknown name both land in the catch, so
                    // one bad entry ends the call with 0 before anything is registered.
                    key = (VLKeyCode)System.Enum.Parse(typeof(VLKeyCode), (string)keyName);
                }
                catch (System.Exception)
                {
                    Debug.LogError("未找到匹配类型");
                    return 0;
                }
                keys.Add(key);
            }
            // 1001 is both the manager id and the return value, so every binding made here shares
            // that id.
            var mgr = GetInteractiveMgr(1001);
            mgr.AddKeysClick(keys, (string type, float time)=>
            {
                if (callback != null)
                    callback.Call(Owner.insTable, type, time);
            });
            return 1001;
        }
        [AgentAttributeInCSharp.AgentAttriInFunction(LuaAccess = AgentAttributeInCSharp.LUAACCESSTYPE.Enable, FuncNetPro = AgentAttributeInCSharp.FUNCNETPRO.NO)]
        public void RemoveKeysClick(NLua.LuaTable keyNames, NLua.LuaFunction callback)
        {
            // Parsing mirrors BindKeysClick, and a null table or a bad entry returns before
            // DelKeysClick is called.
            if (keyNames == null)
            {
                UnityEngine.Debug.Log("RecalculatePoint data error");
                return;
            }
            HashSet<VLKeyCode> keys = new HashSet<VLKeyCode>();
            foreach (object keyName in keyNames.Values)
            {
                VLKeyCode key;
                try
                {
                    key = (VLKeyCode)System.Enum.Parse(typeof(VLKeyCode), (string)keyName);
                }
                catch (System.Exception)
                {
                    Debug.LogError("未找到匹配类型");
                    return;
                }
                keys.Add(key);
            }
            var mgr = GetInteractiveMgr(1001);
            mgr.DelKeysClick(keys);
        }
        #endregion

    }
}
