/*
 * Drives global input features through an agent's Lua state and checks what reaches Lua or the
 * performance facade: key combinations, blank clicks and double clicks under a key,
 * interactive-work reports, mouse positions and global settings. Most tests bind a Lua callback
 * that writes into the got table, raise the event through SRPerformanceFacade statics or on a
 * child object, and read got back. They then remove the binding and raise again to show the
 * callback is no longer reached. The last class checks container lifetimes without an agent.
 */
using System;
using System.IO;
using Autofac;
using SolvaDor;
using SRInputDeviceLib;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using UnityEngine;
using Xunit;

public class GlobalTests : AgentTest
{
    [Fact]
    public void Key_combination_calls_back_with_type_and_time_until_removed()
    {
        // The keys are bound as LeftControl then C but raised as C then LeftControl, so the
        // combination matches whatever the key order. The bind call is expected to return 1001.
        Assert.Equal(1001L, Lua(@"keys = {'LeftControl', 'C'}
            function f(s, type, time) got.type, got.time, got.count = type, time, (got.count or 0) + 1 end
            return self.InteractiveKeyClick:BindKeysClick(keys, f)"));

        SRPerformanceFacade.RaiseKeysClick(new SRInteractiveData { m_strType = "Down", m_fContinueTime = 0.5f }, VLKeyCode.C, VLKeyCode.LeftControl);
        Assert.Equal("Down", Got("type"));
        Assert.Equal(0.5, Got("time"));

        // Removal also lists the keys in another order. The count stays at 1 after the next raise,
        // so only the first raise reached f.
        Lua("self.InteractiveKeyClick:RemoveKeysClick({'C', 'LeftControl'}, f)");
        SRPerformanceFacade.RaiseKeysClick(new SRInteractiveData(), VLKeyCode.C, VLKeyCode.LeftControl);
        Assert.Equal(1.0, Got("count"));
    }

    [Fact]
    public void Key_combination_with_a_name_that_is_no_key_logs_an_error_and_binds_nothing()
    {
        // 'Ctrl' is not a key name, so the bind is expected to return 0 and write an error.
        // Console.Error is swapped for this writer to capture it, and the finally block restores
        // it so a failing assert cannot leave later tests writing into it.
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            Assert.Equal(0L, Lua("return self.InteractiveKeyClick:BindKeysClick({'LeftControl', 'Ctrl'}, function() got.called = true end)"));
        }
        finally { Console.SetError(stderr); }

        Assert.NotEqual("", errors.ToString());
        // Raising LeftControl alone would match a combination bound with only the valid name, so
        // got.called staying nil shows nothing was bound.
        SRPerformanceFacade.RaiseKeysClick(new SRInteractiveData(), VLKeyCode.LeftControl);
        Assert.Null(Got("called"));
    }

    [Fact]
    public void Blank_click_and_blank_double_click_call_back_until_removed()
    {
        Assert.Equal(1000L, Lua(@"c = self.InteractiveCommon
            function click() got.clicks = (got.clicks or 0) + 1 end
            function double() got.doubles = (got.doubles or 0) + 1 end
            c:BindDoubleClickBlank('mastercontrol0', double)
            return c:BindClickBlank('mastercontrol0', click)"));

        // another agent binds under another key; each key calls its own, also after the other removes its own
        var other = AgentHost.Start().lua;
        // The other agent's state defines its own c, click and double, so its removal below names
        // only its own functions under mastercontrol1.
        other.DoString(@"got = {} c = self.InteractiveCommon
            function click() got.clicks = (got.clicks or 0) + 1 end
            function double() got.doubles = (got.doubles or 0) + 1 end
            c:BindClickBlank('mastercontrol1', click) c:BindDoubleClickBlank('mastercontrol1', double)");
        RaiseBlanks("mastercontrol0");
        RaiseBlanks("mastercontrol1");
        other.DoString("c:RemoveClickBlank('mastercontrol1', click) c:RemoveDoubleClickBlank('mastercontrol1', double)");
        RaiseBlanks("mastercontrol0");
        RaiseBlanks("mastercontrol1");
        // mastercontrol1 was raised twice but removed after the first pair, so it counts 1 click
        // and 1 double click.
        Assert.Equal((1.0, 1.0), (other["got.clicks"], other["got.doubles"]));

        Lua("c:RemoveClickBlank('mastercontrol0', click) c:RemoveDoubleClickBlank('mastercontrol0', double)");
        RaiseBlanks("mastercontrol0");

        // mastercontrol0 was raised twice before its own removal and once after, giving 2 of each,
        // unaffected by the other agent's earlier removal.
        Assert.Equal(2.0, Got("clicks"));
        Assert.Equal(2.0, Got("doubles"));
    }

    static void RaiseBlanks(string key)
    {
        SRPerformanceFacade.RaiseClickBlank(key, new SRInteractiveData());
        SRPerformanceFacade.RaiseDoubleClickBlank(key, new SRInteractiveData());
    }

    [Fact]
    public void Interactive_work_reports_agent_path_type_and_param_until_removed()
    {
        var handle = Child("Handle");
        Lua(@"self.InteractiveClickEx:AddClickComponent(agent.id, 'Handle', 'door')
              function work(s, id, path, type, param) got.id, got.path, got.type, got.param = id, path, type, param end
              self.InteractiveCommon:BindInteractiveWork(work)");

        // Raising the child reports id 1, the child's path, the component interface name as type
        // and the parameter given to AddClickComponent.
        Raise(handle);
        Assert.Equal(1.0, Got("id"));
        Assert.Equal("Handle", Got("path"));
        Assert.Equal(nameof(ISRClickComponent), Got("type"));
        Assert.Equal("door", Got("param"));

        // A second work callback is bound before the first is removed and got is reset. Path
        // staying nil while path2 is set shows that removal drops only the given function.
        Lua(@"self.InteractiveCommon:BindInteractiveWork(function(s, id, path) got.path2 = path end)
              self.InteractiveCommon:RemoveInteractiveWork(work) got = {}");
        Raise(handle);
        Assert.Null(Got("path"));
        Assert.Equal("Handle", Got("path2"));
    }

    [Fact]
    public void Mouse_positions_come_from_the_point_under_the_mouse_and_the_device()
    {
        SRInteractiveUtils.mouseWorldPoint = new Vector3(1, 2, 3);
        SRVLInputManager.mousePosition = new Vector3(5, 6, 0);
        // GetPointWorldPosition fills t.worldPos from SRInteractiveUtils.mouseWorldPoint and
        // returns true, while the screen position comes from SRVLInputManager.mousePosition.
        Assert.Equal(true, Lua("t = {} return self.InteractiveCommon:GetPointWorldPosition(t)"));
        Assert.Equal(3f, ((Vector3)lua["t.worldPos"]).z);
        Assert.Equal(6f, ((Vector3)Lua("return self.InteractiveCommon:GetMouseScreenPosition()")).y);

        SRInteractiveUtils.mouseWorldPoint = null;
        // With no point under the mouse, GetPointWorldPosition returns false.
        Assert.Equal(false, Lua("return self.InteractiveCommon:GetPointWorldPosition(t)"));

        var utils = DependencyInjection.Container.Resolve<ILuaInteractiveUtilcs>();
        Assert.True(utils.GetMousePointWorldPosition(new Vector3(9, 9, 9), new Vector3(1, 1, 1), new Vector3(4, 3, 2), out var offset));
        // The expected offset (3,2,1) equals the third vector minus the second, (4-1, 3-1, 2-1).
        // The first vector, (9,9,9), does not appear in it.
        Assert.Equal((3f, 2f, 1f), (offset.x, offset.y, offset.z));
    }

    [Fact]
    public void Global_settings_reach_the_performance_facade()
    {
        Lua(@"self.InteractiveConfig:SetGlobalClimbEnable(true)
              self.InteractiveConfig:TransformPerformanceMode('VR')
              self.InteractiveConfig:SetGlobalIgnoreTagName('IgnoreRaycast')");

        Assert.True(SRPerformanceFacade.PerformanceFactoryMgr.GlobalEnableClimb);
        Assert.Equal("VR", SRPerformanceFacade.PlatformMode);
        Assert.Equal("IgnoreRaycast", SRPerformanceFacade.PerformanceFactoryMgr.GlobalIgnoreTagName);
    }
}

public class ContainerTests
{
    [Fact]
    public void Container_shares_one_manager_and_gives_a_new_interaction_info_at_each_resolve()
    {
        // Two resolves of IInteractiveMgr give the same instance, while ILuaInteractiveInfo gives
        // a new instance at each resolve.
        Assert.Same(DependencyInjection.Container.Resolve<IInteractiveMgr>(), DependencyInjection.Container.Resolve<IInteractiveMgr>());
        Assert.NotSame(DependencyInjection.Container.Resolve<ILuaInteractiveInfo>(), DependencyInjection.Container.Resolve<ILuaInteractiveInfo>());
    }
}
