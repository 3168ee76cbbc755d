/*
 * Checks per-object listeners that an agent registers on child objects by path: click, double
 * click, press, drop, scroll, move-over, point enter and exit, and key down and up, plus the typed
 * parameter getters. Each test makes a child, adds the listener through the agent's Lua component
 * with agent.id and the child's name, and registers a callback. It then raises an event on the
 * child with chosen SRInteractiveData fields and checks what the callback received. Deleting the
 * listener by the returned id and raising again must leave got empty. The click test also goes to
 * the manager directly to replace a Lua callback with a C# one.
 */
using Autofac;
using SolvaDor;
using SRInputInteractiveLib;
using UnityEngine;
using Xunit;

public class ObjectInteractionTests : AgentTest
{
    [Fact]
    public void Click_reaches_the_callback_with_path_param_and_world_position_until_deleted()
    {
        var handle = Child("Handle");
        // AddClickComponent returns the id used by the later OnClick, SetCallBack and
        // DeleteClickComponent calls. The callback is registered under the key 'mastercontrol0'.
        Lua(@"id = self.InteractiveClickEx:AddClickComponent(agent.id, 'Handle', 'door')
              self.InteractiveClickEx:OnClick(id, 'mastercontrol0', function(s, path, type, screen, world, param)
                  got.path, got.param, got.world, got.count = path, param, world, (got.count or 0) + 1 end)");

        Raise(handle, new SRInteractiveData { m_v3WorldPosition = new Vector3(1, 2, 3) });
        Assert.Equal("Handle", Got("path"));
        Assert.Equal("door", Got("param"));
        // world arrives as the data's m_v3WorldPosition.
        Assert.Equal(3f, ((Vector3)Got("world")).z);

        // a second SetCallBack for the same id and key with a new info replaces the first one's handlers
        var info = DependencyInjection.Container.Resolve<ILuaInteractiveInfo>();
        string path = null;
        info.OnClick = (p, type, screen, world, param) => path = p;
        // lua["id"] returns the Lua number as an object, hence Convert.ToInt32 before passing it
        // as the id.
        DependencyInjection.Container.Resolve<IInteractiveMgr>().SetCallBack<ISRClickComponent>(System.Convert.ToInt32(lua["id"]), info, "mastercontrol0");
        Raise(handle);
        Assert.Equal("Handle", path);

        Lua("self.InteractiveClickEx:DeleteClickComponent(id)");
        Raise(handle);
        // count is 1: the first raise reached the Lua callback, the second went to the replacing
        // C# handler, and the third came after deletion.
        Assert.Equal(1.0, Got("count"));
    }
}

public class ObjectListenerTests : AgentTest
{
    /// <summary>
    /// Press is deleted with DeleteClick, and the other two with the name matching their add. These
    /// callbacks receive (s, path, screen, world), without the type and param a click gets.
    /// </summary>
    [Theory]
    [InlineData("InteractiveDoubleClickEx", "AddDoubleClick", "OnDoubleClick", "DeleteDoubleClick")]
    [InlineData("InteractivePressEx", "AddPress", "OnPress", "DeleteClick")]
    [InlineData("InteractiveDropEx", "AddDrop", "BindDrop", "DeleteDrop")]
    public void Position_listeners_get_path_screen_and_world_position_until_deleted(string component, string add, string on, string delete)
    {
        var part = Child("Part");
        Lua($@"c = self.{component}
               id = c:{add}(agent.id, 'Part', '')
               c:{on}(id, 'mastercontrol0', function(s, path, screen, world) got.path, got.screen, got.world = path, screen, world end)");

        Raise(part, new SRInteractiveData { m_v2ScreenPosition = new Vector2(4, 5), m_v3WorldPosition = new Vector3(1, 2, 3) });
        Assert.Equal("Part", Got("path"));
        // screen is the data's m_v2ScreenPosition.
        Assert.Equal(new Vector2(4, 5), Got("screen"));
        Assert.Equal(2f, ((Vector3)Got("world")).y);

        Lua($"c:{delete}(id) got = {{}}");
        Raise(part);
        Assert.Null(Got("path"));
    }

    [Fact]
    public void Scroll_gets_path_and_delta_until_deleted()
    {
        var wheel = Child("Wheel");
        Lua(@"id = self.InteractiveScroll:AddScrollListener(agent.id, 'Wheel')
              self.InteractiveScroll:OnScroll(id, function(s, path, delta) got.path, got.delta = path, delta end)");

        // Scroll, move-over, point and key listeners take no key at registration, and these raises
        // pass an empty key.
        Raise(wheel, new SRInteractiveData { ScrollDelta = 0.5f }, "");
        Assert.Equal("Wheel", Got("path"));
        Assert.Equal(0.5, Got("delta"));

        Lua("self.InteractiveScroll:DeleteScrollListener(id) got = {}");
        // After deletion the raise passes null data and got must stay empty.
        Raise(wheel, null, "");
        Assert.Null(Got("path"));
    }

    [Fact]
    public void Move_over_gets_path_mouse_delta_and_screen_position_until_deleted()
    {
        var panel = Child("Panel");
        Lua(@"id = self.InteractiveMoveOver:AddMoveOverListener(agent.id, 'Panel')
              self.InteractiveMoveOver:OnMoveOver(id, function(s, path, delta, screen) got.path, got.delta, got.screen = path, delta, screen end)");

        Raise(panel, new SRInteractiveData { mouseDelta = new Vector2(1, -1), m_v2ScreenPosition = new Vector2(9, 8) }, "");
        Assert.Equal("Panel", Got("path"));
        // delta is the data's mouseDelta, passed before the screen position.
        Assert.Equal(new Vector2(1, -1), Got("delta"));
        Assert.Equal(new Vector2(9, 8), Got("screen"));

        Lua("self.InteractiveMoveOver:DeleteMoveOverListener(id) got = {}");
        Raise(panel, null, "");
        Assert.Null(Got("path"));
    }

    [Fact]
    public void Point_enter_and_exit_call_their_own_callback_with_the_path_until_deleted()
    {
        var lamp = Child("Lamp");
        Lua(@"id = self.InteractivePointMoveEx:AddPointEnter(agent.id, 'Lamp', '')
              self.InteractivePointMoveEx:OnMoveEnter(id, function(s, enter, path) got.enter, got.enterPath = enter, path end)
              self.InteractivePointMoveEx:OnMoveExit(id, function(s, enter, path) got.exit, got.exitPath = enter, path end)");

        // m_bEnter picks the callback: true calls only the enter one, so exit stays nil. The flag
        // itself is passed as the second argument.
        Raise(lamp, new SRInteractiveData { m_bEnter = true }, "");
        Assert.Equal(true, Got("enter"));
        Assert.Equal("Lamp", Got("enterPath"));
        Assert.Null(Got("exit"));

        Raise(lamp, new SRInteractiveData { m_bEnter = false }, "");
        Assert.Equal(false, Got("exit"));
        Assert.Equal("Lamp", Got("exitPath"));

        // This component's removal method is named DeleteDrop.
        Lua("self.InteractivePointMoveEx:DeleteDrop(id) got = {}");
        Raise(lamp, new SRInteractiveData { m_bEnter = true }, "");
        Assert.Null(Got("enter"));
    }

    [Theory]
    [InlineData("InteractiveKeyDown", "AddKeyDownListener", "OnKeyDown", "DeleteKeyDownListener")]
    [InlineData("InteractiveKeyUp", "AddKeyUpListener", "OnKeyUp", "DeleteKeyUpListener")]
    public void Key_listeners_get_path_and_key_until_deleted(string component, string add, string on, string delete)
    {
        var box = Child("Box");
        Lua($@"c = self.{component}
               id = c:{add}(agent.id, 'Box')
               c:{on}(id, function(s, path, key) got.path, got.key = path, key end)");

        // keyCode is a string and reaches Lua unchanged.
        Raise(box, new SRInteractiveData { keyCode = "Space" }, "");
        Assert.Equal("Box", Got("path"));
        Assert.Equal("Space", Got("key"));

        Lua($"c:{delete}(id) got = {{}}");
        Raise(box, null, "");
        Assert.Null(Got("path"));
    }

    [Fact]
    public void Parameters_read_the_raised_data_inside_a_callback_and_are_empty_for_an_unbound_id()
    {
        var handle = Child("Handle");
        // The params are read inside the callback, while the raised data is current. id + 1 has no
        // binding and gives an empty string.
        Lua(@"c = self.InteractiveClickEx
              id = c:AddClickComponent(agent.id, 'Handle', '')
              c:OnClick(id, 'mastercontrol0', function()
                  got.s, got.b, got.f = c:GetStringParam(id, 's'), c:GetBoolParam(id, 'b'), c:GetFloatParam(id, 'f')
                  got.i, got.v3, got.v2 = c:GetIntParam(id, 'i'), c:GetVector3Param(id, 'v3'), c:GetVector2Param(id, 'v2')
                  got.unbound = c:GetStringParam(id + 1, 's')
              end)");

        var data = new SRInteractiveData();
        data.m_dicParams["s"] = "open";
        data.m_dicParams["b"] = true;
        data.m_dicParams["f"] = 2.5f;
        data.m_dicParams["i"] = 7;
        data.m_dicParams["v3"] = new Vector3(1, 2, 3);
        data.m_dicParams["v2"] = new Vector2(4, 5);
        Raise(handle, data);

        Assert.Equal("open", Got("s"));
        Assert.Equal(true, Got("b"));
        Assert.Equal(2.5, Got("f"));
        // Lua numbers come back as double: int 7 as 7.0 and float 2.5 as 2.5.
        Assert.Equal(7.0, Got("i"));
        Assert.Equal(3f, ((Vector3)Got("v3")).z);
        Assert.Equal(new Vector2(4, 5), Got("v2"));
        Assert.Equal("", Got("unbound"));
    }
}
