// Stand-in for the agent framework (AgentSystem): the registry of agents, the agent with its Lua table,
// and the base of the components that the framework creates for an agent.
using System.Collections.Generic;
using System.Linq;
using NLua;
using UnityEngine;

namespace AgentSystem
{
    public class AgentSystem
    {
        public static readonly AgentSystem singleton = new AgentSystem();
        public readonly AgentManager manager = new AgentManager();
    }

    public class AgentManager
    {
        readonly Dictionary<int, Agent> agents = new Dictionary<int, Agent>();

        /// <summary>Registers an agent under its id, in place of any agent registered there before.</summary>
        public void Register(Agent agent) => agents[agent.id] = agent;

        public Agent GetAgentById(int id) => agents.TryGetValue(id, out var agent) ? agent : null;

        /// <summary>The agent whose object is obj or one of its parents.</summary>
        public Agent GetAgentByObj(GameObject obj)
        {
            for (var tran = obj?.transform; tran != null; tran = tran.parent)
            {
                var agent = agents.Values.FirstOrDefault(a => a.agentObj == tran.gameObject);
                if (agent != null) return agent;
            }
            return null;
        }
    }

    public class Agent
    {
        public int id;
        public GameObject agentObj;
        public LuaTable insTable;

        /// <summary>Calls the function stored under name in insTable, with insTable first, then args.</summary>
        public object[] CallLuaFunc(string name, List<object> args)
        {
            var function = insTable[name] as LuaFunction;
            return function?.Call(args.Prepend(insTable).ToArray());
        }
    }

    public class AgentComponentBase
    {
        public Agent Owner { get; set; }
        public virtual void OnUpdate(double DeltaTime) { }
        public virtual void OnDestroy() { }
    }
}
