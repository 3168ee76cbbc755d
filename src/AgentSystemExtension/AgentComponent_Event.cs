/*
 * Keeps string-keyed click handlers for the owner's agent object, and keeps a click performance on
 * that object only while at least one handler exists. A handler is one of three kinds: a Lua
 * function name with stored args, called through the agent; a Lua function; or a Lua function that
 * is removed after it fires once. Every add or remove calls RefreshClickState, which creates the
 * performance when the table gains its first entry and deletes it when the table empties. On a
 * click, CallBack runs every handler from a snapshot, then removes the one-shot entries, which can
 * delete the performance.
 */
using AgentAttributeInCSharp;
using AgentSystem;
using System.Linq;
using SRInputInteractiveLib;
using System.Collections.Generic;
using SRInputPerformanceLib;

namespace AgentSystemExtension
{
    public class AgentComponent_Event : AgentComponentBase
    {
        /// <summary>
        /// A shared empty argument list, used so a handler registered without args does not
        /// allocate a new list on each click.
        /// </summary>
        List<object> emptyList = new List<object>();

        private Dictionary<string, EventData> _eventDict = new Dictionary<string, EventData>();

        protected Agent _agent;
        /// <summary>
        /// The agent is looked up lazily and cached. While the lookup keeps returning null it is
        /// retried on every access.
        /// </summary>
        protected virtual Agent agent {
            get
            {
                if (_agent == null)
                    GetAgentByObj();
                return _agent;
            }
        }
        protected void GetAgentByObj()
        {
            _agent = AgentSystem.AgentSystem.singleton.manager.GetAgentByObj(this.Owner.agentObj);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void OnClick(string funcName,params object[] args)
        {
            var eventData = new EventData(funcName, args);
            AddDict(funcName, eventData);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void DisableClick(string funcName)
        {
            RemoveDict(funcName);
        }


        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void OnClickFunc(string funckey, NLua.LuaFunction func)
        {
            var eventData = new EventData(func,false);
            AddDict(funckey, eventData);
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void DisableClickFunc(string funckey)
        {
            RemoveDict(funckey);
        }

        //只能触发一次的click
        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void OnceClickFunc(NLua.LuaFunction func)
        {
            var eventData = new EventData(func, true);
            // The key is the function object's hash code, so a later one-shot registration whose
            // hash matches replaces this entry rather than adding another.
            var key = func.GetHashCode().ToString();
            AddDict(key, eventData);
        }

        private void CallBack(SRInteractiveData interactiveData)
        {
            uselessList.Clear();
            // Iterates a copy, because handlers may call the exported methods and change
            // _eventDict during the loop.
            foreach (var pair in _eventDict.ToList())
            {
                if (pair.Value == null)
                    continue;
                switch (pair.Value.type)
                {
                    case EventCallBackType.FunctionName:
                        OnEventCallback(pair.Value);
                        break;
                    case EventCallBackType.LuaFunction:
                        pair.Value.Function.Call(this.Owner.insTable);
                        break;
                    case EventCallBackType.OnceFunction:
                        pair.Value.Function.Call(this.Owner.insTable);
                        // Recorded here rather than removed in the loop; CheckUseless removes the
                        // entry once the loop is done.
                        uselessList.Add(pair.Key);
                        break;
                }
            }
            CheckUseless();
        }

        [AgentAttriInFunction(LuaAccess = LUAACCESSTYPE.EXPORT, FuncNetPro = FUNCNETPRO.NONE)]
        public void RemoveClickComponent()
        {
            // Resetting clickId lets the next add recreate the performance. Registered handlers
            // stay in the table.
            SRPerformanceFacade.DelPerformance<ISRClickComponent>(this.Owner.agentObj);
            clickId = 0;
        }

        private void OnEventCallback(EventData data)
        {
            if (this.agent != null)
            {
                var args = data.Args != null ? data.Args.ToList() : emptyList;
                this.agent.CallLuaFunc(data.LuaFuncName, args);
            }
        }

        private void AddDict(string key, EventData data)
        {
            if (key != null)
            {
                // An existing key is overwritten, so each key holds at most one handler.
                if (_eventDict.ContainsKey(key))
                {
                    _eventDict[key] = data;
                }
                else
                {
                    _eventDict.Add(key, data);
                }
                RefreshClickState();
            }
        }

        private void RemoveDict(string key)
        {
            if (key != null)
            {
                if (_eventDict.ContainsKey(key))
                {
                    _eventDict.Remove(key);
                }
                RefreshClickState();
            }
        }
        private List<string> uselessList = new List<string>();
        private void CheckUseless()
        {
            foreach (var key in uselessList)
            {
                RemoveDict(key);
            }
        }
        /// <summary>
        /// 0 means no click performance exists; any other value is the id that CreatePerformance
        /// wrote out.
        /// </summary>
        private int clickId;

        private void RefreshClickState()
        {
            if (this._eventDict.Count == 0 && clickId != 0)
            {
                SRPerformanceFacade.DelPerformance<ISRClickComponent>(this.Owner.agentObj);
                clickId = 0;
            }
            else if (this._eventDict.Count > 0 && clickId == 0)
            {
                // CreatePerformance stores the new id straight into clickId through its out
                // parameter, and CallBack is then registered on the performance under the name
                // mastercontrol0.
                var performance = SRPerformanceFacade.CreatePerformance<ISRClickComponent>(this.Owner.agentObj, "", out clickId);
                performance.SetCallBack("mastercontrol0", CallBack);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Runs whether or not clickId is set.
            SRPerformanceFacade.DelPerformance<ISRClickComponent>(this.Owner.agentObj);
        }
    }
}
