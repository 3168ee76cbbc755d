/*
 * Polls input once per update and hands the results to subscribers registered from Lua. OnUpdate
 * runs four passes in a fixed order: the WASD direction, key down and up, axes, then buttons. Each
 * pass walks per-key, per-button or per-axis lists held in dictionaries. Each pass loops over
 * copies of the dictionary and of each list, so a subscriber can bind or unbind during its own
 * callback without breaking the loop. Key and axis subscribers are C# delegates. Button
 * subscribers are Lua functions, called with the owner's instance table.
 */
using System;
using AgentAttributeInCSharp;
using AgentSystem;
using NLua;
using System.Collections.Generic;
using System.Linq;
using SRInputDeviceLib;
using UnityEngine;

namespace AgentSystemExtension
{
    internal class AgentComponent_Input : AgentComponentBase
    {
        /// <summary>
        /// Keys are VLKeyCode values parsed from names in AddActionBinding; each key maps to its
        /// delegates in the order they were bound.
        /// </summary>
        private Dictionary<VLKeyCode, List<InputKeyDelegate>> keyDownDelegateDict = new Dictionary<VLKeyCode, List<InputKeyDelegate>>();
        private Dictionary<VLKeyCode, List<InputKeyDelegate>> keyUpDelegateDict = new Dictionary<VLKeyCode, List<InputKeyDelegate>>();

        /// <summary>
        /// Button names are used as given, with no parsing. The down, up and hold dictionaries are
        /// polled separately, so one function can sit in several of them.
        /// </summary>
        private Dictionary<string, List<LuaFunction>> buttonDownDelegateDict = new Dictionary<string, List<LuaFunction>>();
        private Dictionary<string, List<LuaFunction>> buttonUpDelegateDict = new Dictionary<string, List<LuaFunction>>();
        private Dictionary<string, List<LuaFunction>> buttonHoldDelegateDict = new Dictionary<string, List<LuaFunction>>();

        private Dictionary<string, List<InputAxisDelegate>> axesDict = new Dictionary<string, List<InputAxisDelegate>>();

        /// <summary>
        /// Recomputed every frame from W, A, S and D. Each component ends up as -1, 0 or 1, and the
        /// vector is not normalized, so a diagonal has length about 1.41.
        /// </summary>
        public Vector2 dir = new Vector2(0f,0f);
        public delegate void InputAxisDelegate(string name, float value);

        public delegate void InputKeyDelegate(VLKeyCode key);

        /// <summary>
        /// Receives the owner's instance table and the current direction.
        /// </summary>
        public delegate void delGetDir(LuaTable tb,Vector2 dir);

        public delGetDir cb_delGetDir;

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public override void OnUpdate(double DeltaTime)
        {
            HookKeyInput();
            ActionInput();
            AxisInput();
            ButtonInput();
        }
        public void HookKeyInput()
        {
            // Zeroed first so that keys released since the last frame contribute nothing. For
            // example, W and D held gives (1,1), while W and S held together cancel to y = 0.
            dir.x = 0;
            dir.y = 0;
            if (Input.GetKey(KeyCode.W))
            {
                dir.y++;
            }
            if (Input.GetKey(KeyCode.S))
            {
                dir.y--;
            }
            if (Input.GetKey(KeyCode.A))
            {
                dir.x--;
            }
            if (Input.GetKey(KeyCode.D))
            {
                dir.x++;
            }
            // The callback fires only on frames where some direction is held; when no key is held,
            // or opposite keys cancel, it is skipped.
            if(dir != Vector2.zero)
                cb_delGetDir?.Invoke(Owner.insTable,dir);
        }

        public void ActionInput()
        {
            // Iterates copies of both the dictionary and each list, so callbacks may add or remove
            // bindings.
            foreach (var keyCodeAndDelegate in keyDownDelegateDict.ToList())
            {
                if (SRVLInputManager.GetKeyDown(keyCodeAndDelegate.Key,-1))
                {
                    foreach (var inputKeyDelegate in keyCodeAndDelegate.Value.ToList())
                    {
                        inputKeyDelegate.Invoke(keyCodeAndDelegate.Key); 
                    }
                }
            }

            foreach (var keyCodeAndDelegate in keyUpDelegateDict.ToList())
            {
                if (SRVLInputManager.GetKeyUp(keyCodeAndDelegate.Key,-1))
                {
                    foreach (var inputKeyDelegate in keyCodeAndDelegate.Value.ToList())
                    {
                        inputKeyDelegate.Invoke(keyCodeAndDelegate.Key);
                    }
                }
            }
        }

        public void AxisInput()
        {
            foreach (var axesPair in axesDict.ToList())
            {
                // The axis is read once per frame and passed to every delegate bound to that axis,
                // even when the value is zero.
                float axisValue = SRVLInputManager.GetAxis(axesPair.Key,-1);
                foreach (var inputAxisDelegate in axesPair.Value.ToList())
                {
                    inputAxisDelegate.Invoke(axesPair.Key, axisValue);
                }
            }
        }

        public void ButtonInput()
        {
            foreach (var keyCodeAndDelegate in buttonDownDelegateDict.ToList())
            {
                if (SRVLInputManager.GetButtonDown(keyCodeAndDelegate.Key,-1,-1))
                {
                    foreach (var inputKeyDelegate in keyCodeAndDelegate.Value.ToList())
                    {
                        // The Lua function is called with the owner's instance table as its only
                        // argument.
                        inputKeyDelegate.Call(this.Owner.insTable);
                    }
                }
            }

            foreach (var keyCodeAndDelegate in buttonUpDelegateDict.ToList())
            {
                if (SRVLInputManager.GetButtonUp(keyCodeAndDelegate.Key,-1,-1))
                {
                    foreach (var inputKeyDelegate in keyCodeAndDelegate.Value.ToList())
                    {
                        inputKeyDelegate.Call(this.Owner.insTable);
                    }
                }
            }

            // Hold bindings fire on every frame while the button stays down, not just on the
            // transition.
            foreach (var keyCodeAndDelegate in buttonHoldDelegateDict.ToList())
            {
                if (SRVLInputManager.GetButton(keyCodeAndDelegate.Key,-1,-1))
                {
                    foreach (var inputKeyDelegate in keyCodeAndDelegate.Value.ToList())
                    {
                        inputKeyDelegate.Call(this.Owner.insTable);
                    }
                }
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindBaseMove(delGetDir getDir,bool bAdd=true)
        {
            // These are multicast delegate operations. Removing a delegate that was never added
            // leaves the callback unchanged.
            if (bAdd)
            {
                this.cb_delGetDir += getDir;
            }
            else
            {
                this.cb_delGetDir -= getDir;
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindKeyDown(InputKeyDelegate luaFunc, string KeyName)
        {
            AddActionBinding(keyDownDelegateDict, luaFunc, KeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindKeyUp(InputKeyDelegate luaFunc, string KeyName)
        {
            AddActionBinding(keyUpDelegateDict, luaFunc, KeyName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindButtonDown(LuaFunction luaFunc, string ButtonName)
        {
            AddButtonBinding(buttonDownDelegateDict, luaFunc, ButtonName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindButtonUp(LuaFunction luaFunc, string ButtonName)
        {
            AddButtonBinding(buttonUpDelegateDict, luaFunc, ButtonName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindButtonHold(LuaFunction luaFunc, string ButtonName)
        {
            AddButtonBinding(buttonHoldDelegateDict, luaFunc, ButtonName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void UnBindButtonDown(LuaFunction luaFunc, string ButtonName)
        {
            RemoveButtonBinding(buttonDownDelegateDict, luaFunc, ButtonName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void UnBindButtonUp(LuaFunction luaFunc, string ButtonName)
        {
            RemoveButtonBinding(buttonUpDelegateDict, luaFunc, ButtonName);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void UnBindButtonHold(LuaFunction luaFunc, string ButtonName)
        {
            RemoveButtonBinding(buttonHoldDelegateDict, luaFunc, ButtonName);
        }

        public void AddActionBinding(Dictionary<VLKeyCode, List<InputKeyDelegate>> keyDelegateDict, InputKeyDelegate luaFunc, string KeyName)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
            // VLKeyCode member. A numeric string also parses.
            VLKeyCode key = (VLKeyCode)Enum.Parse(typeof(VLKeyCode), KeyName);
            List<InputKeyDelegate> actionBindings = null;
            // TryGetValue sets actionBindings to null when the key is missing, which triggers
            // creating the list.
            keyDelegateDict.TryGetValue(key, out actionBindings);

            if (actionBindings == null)
            {
                actionBindings = new List<InputKeyDelegate>();
                keyDelegateDict.Add(key, actionBindings);
            }

            // No check for duplicates: binding the same delegate twice makes it fire twice on each
            // press.
            actionBindings.Add(luaFunc);
        }

        public void AddButtonBinding(Dictionary<string, List<LuaFunction>> keyDelegateDict, LuaFunction luaFunc, string KeyName)
        {
            List<LuaFunction> actionBindings = null;
            // A null KeyName makes TryGetValue throw ArgumentNullException.
            keyDelegateDict.TryGetValue(KeyName, out actionBindings);

            if (actionBindings == null)
            {
                actionBindings = new List<LuaFunction>();
                keyDelegateDict.Add(KeyName, actionBindings);
            }

            actionBindings.Add(luaFunc);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void BindMouseAxis(InputAxisDelegate luaFunc, string axis)
        {
            AddMouseAxisBinding(axesDict, luaFunc, axis);
        }

        
        /// <summary>
        /// Uses the same create-on-first-use pattern as the key and button bindings; each frame
        /// AxisInput polls every axis name added here.
        /// </summary>
        public void AddMouseAxisBinding(Dictionary<string, List<InputAxisDelegate>> _axesDict, InputAxisDelegate luaFunc, string axis)
        {
            List<InputAxisDelegate> axisBindings = null;
            _axesDict.TryGetValue(axis, out axisBindings);

            if (axisBindings == null)
            {
                axisBindings = new List<InputAxisDelegate>();
                _axesDict.Add(axis, axisBindings);
            }

            axisBindings.Add(luaFunc);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        static void RemoveActionBinding(Dictionary<KeyCode, List<InputKeyDelegate>> keyDelegateDict, InputKeyDelegate luaFunc, params string[] KeyNames)
        {
            // Takes several key names, so one call can remove the delegate from many keys. It
            // removes every matching occurrence.
            foreach (string name in KeyNames)
            {
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name);
                List<InputKeyDelegate> actionBindings = null;

                keyDelegateDict.TryGetValue(key, out actionBindings);

                if (actionBindings != null)
                {
                    for (int i = 0; i < actionBindings.Count; i++)
                    {
                        if (actionBindings[i] == luaFunc)
                        {
                            // Stepping i back after RemoveAt re-checks the element that shifted
                            // into slot i. For example, with [f, f, g], both copies of f are
                            // removed instead of the second one being skipped.
                            actionBindings.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        static void RemoveButtonBinding(Dictionary<string, List<LuaFunction>> keyDelegateDict, LuaFunction luaFunc, params string[] KeyNames)
        {
            // The exported UnBind methods pass a single button name into this params array. Names
            // with no list are ignored.
            foreach (string name in KeyNames)
            {
                List<LuaFunction> actionBindings = null;
                keyDelegateDict.TryGetValue(name, out actionBindings);
                if (actionBindings != null)
                {
                    for (int i = 0; i < actionBindings.Count; i++)
                    {
                        // Matches with Equals rather than reference ==. A list emptied this way
                        // stays in the dictionary as an empty entry.
                        if (actionBindings[i].Equals(luaFunc))
                        {
                            actionBindings.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void RemoveMouseAxisBinding(InputAxisDelegate luaFunc, params string[] axes)
        {
            // Axis names that were never bound are skipped. Each name has every matching delegate
            // removed, using the same back-step as the other removals.
            foreach (string axe in axes)
            {
                List<InputAxisDelegate> axisBindings = null;
                axesDict.TryGetValue(axe, out axisBindings);

                if (axisBindings != null)
                {
                    for (int i = 0; i < axisBindings.Count; i++)
                    {
                        if (axisBindings[i] == luaFunc)
                        {
                            axisBindings.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }
    }
}
