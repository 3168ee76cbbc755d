// The start: does the agent framework's part and no more. It opens a Lua state with the CLR package,
// registers agent 1 with its object, gives the agent one of each AgentComponent_* class under its name
// less "AgentComponent_", sets the globals agent and self, and runs the Lua file named on the command line.
using System;
using System.Linq;
using AgentSystem;
using AgentSystemExtension;
using NLua;
using UnityEngine;

public static class AgentHost
{
    public static (Lua lua, Agent agent) Start()
    {
        var lua = new Lua();
        lua.LoadCLRPackage();
        var agent = new Agent { id = 1, agentObj = new GameObject("Agent1") };
        AgentSystem.AgentSystem.singleton.manager.Register(agent);
        lua.NewTable("self");
        agent.insTable = (LuaTable)lua["self"];
        var componentTypes = typeof(AgentComponent_Event).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(AgentComponentBase)) && !t.IsAbstract);
        foreach (var type in componentTypes)
        {
            var component = (AgentComponentBase)Activator.CreateInstance(type);
            component.Owner = agent;
            agent.insTable[type.Name.Replace("AgentComponent_", "")] = component;
        }
        lua["agent"] = agent;
        return (lua, agent);
    }

    static void Main(string[] args)
    {
        var (lua, _) = Start();
        lua.DoFile(args[0]);
    }
}
