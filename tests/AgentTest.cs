using AgentSystem;
using NLua;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using UnityEngine;
using Xunit;

// The stand-ins keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets the example host's wiring: agent 1 with its components, and a Lua state.</summary>
public abstract class AgentTest
{
    protected readonly Lua lua;
    protected readonly Agent agent;

    /// <summary>
    /// Lets the Lua chunks build UnityEngine types such as Vector3 and Vector2, and gives each test
    /// an empty got table for its callbacks to write into.
    /// </summary>
    protected AgentTest()
    {
        (lua, agent) = AgentHost.Start();
        lua.DoString("import('Stubs', 'UnityEngine') got = {}");
    }

    /// <summary>
    /// Parents the object to agent 1's object; the Lua scripts then pass this name as the path.
    /// </summary>
    protected GameObject Child(string name)
    {
        var child = new GameObject(name);
        child.transform.parent = agent.agentObj.transform;
        return child;
    }

    /// <summary>
    /// Returns the chunk's first result, or null when the chunk returns nothing.
    /// </summary>
    protected object Lua(string code) => lua.DoString(code) is { Length: > 0 } results ? results[0] : null;

    /// <summary>
    /// NLua gives null for a field the Lua side never set, so a null here shows that a callback
    /// never ran.
    /// </summary>
    protected object Got(string name) => lua["got." + name];

    /// <summary>The performance behind the interactive id that the Lua global id holds.</summary>
    protected SRInteractivePerformance Performance<T>() where T : ISRPerformance
        => (SRInteractivePerformance)(object)SRPerformanceFacade.GetPerformance<T>(System.Convert.ToInt32(lua["id"]));

    /// <summary>
    /// The default key matches the 'mastercontrol0' key that every test registers its callbacks
    /// under.
    /// </summary>
    protected static void Raise(GameObject obj, SRInteractiveData data = null, string key = "mastercontrol0")
        => SRPerformanceFacade.Raise(obj, key, data ?? new SRInteractiveData());
}
