// Stand-in for the agent framework's attribute that marks the functions a Lua script may call.
using System;

namespace AgentAttributeInCSharp
{
    public enum LUAACCESSTYPE { Write, EXPORT, _Self, Enable, API_READABLE }

    public enum FUNCNETPRO { Server, NONE, CLIENT, NO }

    [AttributeUsage(AttributeTargets.Method)]
    public class AgentAttriInFunction : Attribute
    {
        public LUAACCESSTYPE LuaAccess { get; set; }
        public FUNCNETPRO FuncNetPro { get; set; }
    }
}
