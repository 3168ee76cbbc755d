/*
 * Tests components that act on the agent's own object: Event click handlers, Rotate and Scale, and
 * the CursorRegister binding, plus the cursor manager loaded from a file. Event, Rotate and Scale
 * are driven from Lua and checked through the performance components SRPerformanceFacade finds on
 * agent.agentObj, which are gone after removal. The cursor manager test writes a two-line cursor
 * table to a temp file. It then checks which cursor is current as cursors are activated,
 * deactivated and removed.
 */
using System.Collections.Generic;
using System.IO;
using Autofac;
using SolvaDor;
using SRInputInteractiveLib;
using SRInputPerformanceLib;
using Xunit;

public class OwnObjectCursorTests : AgentTest
{
    [Fact]
    public void Event_calls_named_functions_and_lua_functions_on_a_click_of_the_agents_object()
    {
        // OnClick names a method on self plus its arguments, so two clicks call Open(2, 'wide')
        // twice and open reaches 4. each runs on every click and once only on the first.
        Lua(@"function self:Open(n, word) got.open = (got.open or 0) + n; got.word = word end
              function each() got.each = (got.each or 0) + 1 end
              function once() got.once = (got.once or 0) + 1 end
              self.Event:OnClick('Open', 2, 'wide')
              self.Event:OnClickFunc('each', each)
              self.Event:OnceClickFunc(once)");

        Raise(agent.agentObj);
        Raise(agent.agentObj);
        Assert.Equal(4.0, Got("open"));
        Assert.Equal("wide", Got("word"));
        Assert.Equal(2.0, Got("each"));
        Assert.Equal(1.0, Got("once"));

        // Disabling Open leaves each running: open stays 4 and each goes to 3.
        Lua("self.Event:DisableClick('Open')");
        Raise(agent.agentObj);
        Assert.Equal(4.0, Got("open"));
        Assert.Equal(3.0, Got("each"));

        Lua("self.Event:DisableClickFunc('each')");
        // Open is disabled and once is used up, so after each is disabled no handler is left and
        // the click component is gone from the object.
        Assert.Null(SRPerformanceFacade.GetPerformance<ISRClickComponent>(agent.agentObj));
        Lua("self.Event:OnClickFunc('each', each)");
        Raise(agent.agentObj);
        Assert.Equal(4.0, Got("each"));

        // after RemoveClickComponent a new handler brings the click back; a handler may register another one
        Lua(@"self.Event:RemoveClickComponent()
              self.Event:OnClickFunc('more', function() got.more = true; self.Event:OnceClickFunc(once) end)");
        Raise(agent.agentObj);
        Assert.Equal(true, Got("more"));
        Assert.Equal(5.0, Got("each"));
        Raise(agent.agentObj);
        Assert.Equal(2.0, Got("once"));
    }

    [Fact]
    public void Rotate_and_scale_of_the_agents_object_call_back_under_their_key_until_disabled_and_removed()
    {
        Lua(@"self.Rotate:OnRotate()
              self.Rotate:SetRotateCallBack('hand1', function() got.rotated = (got.rotated or 0) + 1 end)
              self.Rotate:SetRotateRange(2, -45, 45)
              self.Rotate:SetRotateAxies(1)
              self.Scale:OnScale()
              self.Scale:SetScaleCallBack('hand1', function() got.scaled = (got.scaled or 0) + 1 end)
              self.Scale:SetScaleRange(Vector3(1, 1, 1), Vector3(3, 3, 3))
              self.Scale:SetScaleSpeed(0.5)");

        var rotate = (SRInteractivePerformance)SRPerformanceFacade.GetPerformance<ISRRotateComponent>(agent.agentObj);
        var scale = (SRInteractivePerformance)SRPerformanceFacade.GetPerformance<ISRScaleComponent>(agent.agentObj);
        // A range type of 2 is expected as RotateType.Z and an axis of 1 as RotateType.Y.
        Assert.Equal((RotateType.Z, -45f, 45f, RotateType.Y), (rotate.rangeType, rotate.rangeMin, rotate.rangeMax, rotate.rotateAxies));
        Assert.Equal((1f, 3f, 0.5f), (scale.scaleMin.x, scale.scaleMax.z, scale.scaleSpeed));

        // One raise under 'hand1' reaches both callbacks. After SetEnable(false) the second raise
        // reaches neither, so each count stays 1.
        Raise(agent.agentObj, null, "hand1");
        Lua("self.Rotate:SetEnable(false) self.Scale:SetEnable(false)");
        Raise(agent.agentObj, null, "hand1");
        Assert.Equal(1.0, Got("rotated"));
        Assert.Equal(1.0, Got("scaled"));

        Lua("self.Rotate:RemoveRotate() self.Scale:RemoveScale()");
        Assert.Null(SRPerformanceFacade.GetPerformance<ISRRotateComponent>(agent.agentObj));
        Assert.Null(SRPerformanceFacade.GetPerformance<ISRScaleComponent>(agent.agentObj));
    }

    [Fact]
    public void Cursor_binding_calls_back_on_a_click_and_reaches_its_component()
    {
        var pointer = Child("Pointer");
        Lua(@"id = self.CursorRegister:Bind(agent.id, 'Pointer', function(s, path) got.path = path end)
              self.CursorRegister:Set(id, 'PC', 'hand')");

        Raise(pointer, null, "");
        Assert.Equal("Pointer", Got("path"));

        var cursor = Performance<ISRCursorComponent>();
        // The handIndex set on the component is what GetHandIndex returns for the id, and the view
        // model carries the type and name given to Set.
        cursor.handIndex = 1;
        Assert.Equal(1L, Lua("return self.CursorRegister:GetHandIndex(id)"));
        var viewModel = (SRPerformanceCursorViewModel)Lua("return self.CursorRegister:GetViewModel(id)");
        Assert.Equal(("PC", "hand"), (viewModel.type, viewModel.name));
    }

    [Fact]
    public void Cursor_registry_shows_the_highest_level_and_reports_changes()
    {
        var file = Path.GetTempFileName();
        // Each line is comma-separated, and the third field is the hotspot x read back below (16
        // for grab).
        File.WriteAllLines(file, new[] {
            "arrow,cursors/arrow.png,0,0,LeftArrow,RightArrow,0,0,0.1,1",
            "grab,cursors/grab.png,16,16,LeftGrab,RightGrab,0,0,0.1,5" });
        var cursors = DependencyInjection.Container.Resolve<ICursorMgr>();
        var changes = new List<(string, string)>();
        cursors.Init(file);
        cursors.OnChangeAction((old, now) => changes.Add((old, now)));

        cursors.SetActiveCursor("grab");
        cursors.SetActiveCursor("arrow");
        // grab stays current after arrow is activated later, so activation order does not decide
        // which cursor is shown.
        Assert.Equal("grab", cursors.currentCursor());
        Assert.Equal(16f, cursors.GetCursorInfo("grab").pc.hotspot.x);

        cursors.DisactiveCursor("grab");
        Assert.Equal("arrow", cursors.currentCursor());
        // The change handler receives (old, now), here from grab to arrow.
        Assert.Equal(("grab", "arrow"), changes[^1]);

        cursors.RemoveCursor("arrow");
        Assert.Equal(1, cursors.GetCount());
        Assert.Equal(-1, cursors.GetCursorLevel("arrow"));
        // Removing arrow leaves one entry and gives it level -1. With grab deactivated no cursor
        // is current, so the result is an empty string.
        Assert.Equal("", cursors.currentCursor());
    }
}
