/*
 * Tests that Lua scripts using the agent's drag, rotate, shake and slider components create
 * performances on the agent's child objects, pass each phase of a raised interaction to the Lua
 * callback registered for it, and hand their settings on to the performance. Each test makes
 * children under the agent object and runs Lua that records into the global table got. It then
 * raises interactions with fixed data through RaisePhases and checks got and the fields of the
 * performance behind the Lua global id.
 */
using System.Linq;
using AgentSystem;
using SRInputInteractiveLib;
using UnityEngine;
using Xunit;

public class DragRotateTests : AgentTest
{
    // rec(name) makes a callback that logs which callback got which type, and keeps its arguments
    const string Recorder = @"function rec(name) return function(s, path, type, a, b, c, d)
                                  got.log = (got.log or '') .. name .. ':' .. type .. ' '
                                  got.path, got.a, got.b, got.c, got.d = path, a, b, c, d end end ";

    /// <summary>
    /// Raises one interaction per type, in the given order, under the default key mastercontrol0.
    /// Every raise carries the same distinct values (position (1,2,3), offset (0,1,0), angles
    /// (0,90,0), process 0.25, focus true), so an assertion shows which data field reached which
    /// callback argument.
    /// </summary>
    void RaisePhases(GameObject obj, params string[] types)
    {
        foreach (var type in types)
            Raise(obj, new SRInteractiveData { m_strType = type, m_v3WorldPosition = new Vector3(1, 2, 3), m_v3Offset = new Vector3(0, 1, 0),
                m_v3EulerAngles = new Vector3(0, 90, 0), m_fProcess = 0.25f, m_bFocus = true });
    }

    [Fact]
    public void Drag_calls_each_callback_for_its_own_phase_and_auto_release_drag_calls_back_the_same_way()
    {
        var lid = Child("Lid");
        // The path 'Lid' names the child just made, and each callback is registered under
        // mastercontrol0, the key Raise uses. The last argument 'lid' comes back as the callback's
        // final argument.
        Lua(Recorder + @"d = self.InteractiveDragEx
              id = d:AddDrag(agent.id, 'Lid', 'lid')
              d:OnBeginDrag(id, 'mastercontrol0', rec('begin'))
              d:OnDrag(id, 'mastercontrol0', rec('drag'))
              d:OnEndDrag(id, 'mastercontrol0', rec('end'))");

        RaisePhases(lid, "BeginMove", "Moving", "EndMove");
        Assert.Equal("begin:BeginMove drag:Moving end:EndMove ", Got("log"));
        Assert.Equal("Lid", Got("path"));
        // The kept arguments are those of the last callback, EndMove: a is the world position (z
        // 3), b the offset (y 1), c the focus flag and d the param given to AddDrag.
        Assert.Equal(3f, ((Vector3)Got("a")).z);
        Assert.Equal(1f, ((Vector3)Got("b")).y);
        Assert.Equal(true, Got("c"));
        Assert.Equal("lid", Got("d"));

        // The second drag has no begin callback, so the BeginMove raise logs nothing and only the
        // Moving call shows up.
        Lua(@"d:DeleteDrag(id) got = {}
              id = d:AddAutoReleaseDrag(agent.id, 'Lid', 'auto')
              d:OnDrag(id, 'mastercontrol0', rec('drag'))");
        RaisePhases(lid, "BeginMove", "Moving");
        Assert.Equal("drag:Moving ", Got("log"));
        Assert.Equal("auto", Got("d"));
    }

    [Fact]
    public void Drag_settings_reach_the_move_component_and_disabling_stops_the_callbacks()
    {
        var lid = Child("Lid");
        // Agent 2 gets a click performance in the script before AddIgnoreObject(id, 2) runs,
        // because the event object manager returns an event object only for an object that carries
        // a performance.
        var other = new Agent { id = 2, agentObj = new GameObject("Other") };
        AgentSystem.AgentSystem.singleton.manager.Register(other);
        Lua(Recorder + @"d = self.InteractiveDragEx
              id = d:AddDrag(agent.id, 'Lid', '')
              d:OnDrag(id, 'mastercontrol0', rec('drag'))
              d:SetBounds(id, Vector3(1, 1, 1), Vector3(2, 2, 2))
              d:SetMovePlane(id, 1, Vector3(0, 5, 0))
              d:SetPrisonLimit(id, Vector3(1, 0, 0), Vector3(4, 4, 4), Vector3(0, 0, 1), Vector3(0, 45, 0))
              d:SetPrisonLock(id, true)
              d:SetMoveIgnorePartsByPath(id, {'Lid/Hinge', 'Lid/Lock'})
              self.InteractiveClickEx:AddClickComponent(2, '', '')
              d:AddIgnoreObject(id, 2)
              d:SetTypeOfGetMoveSpeed(id, 1)
              d:SetTimeLengthToGetSpeed(id, 0.5)
              d:EnableTimespeed(id, true)
              d:SetIsKeepMoveOriginOffset(id, true)
              area = d:AddLimitArea(id, 0, Vector2(0, 0), Vector2(1, 1))
              d:AddLimitArea(id, 1, Vector2(0, 0), Vector2(2, 2))");

        // The interactive id that AddDrag returned finds a move-kind performance, so the drag is
        // backed by the move component.
        var move = Performance<ISRMoveComponent>();
        Assert.Equal(2f, move.boundsSize.x);
        // Plane type 1 from Lua arrives as PlaneType.XZ, the enum's second member.
        Assert.Equal((PlaneType?)PlaneType.XZ, move.planeType);
        Assert.Equal(5f, move.planePoint.y);
        // SetPrisonLimit builds the bounds from its first two vectors as center (1,0,0) and size
        // (4,4,4); the last two become the anchor and the angle.
        Assert.Equal(4f, move.prisonLimit.Value.size.y);
        Assert.Equal(1f, move.prisonLimit.Value.center.x);
        Assert.Equal(1f, move.prisonAnchor.z);
        Assert.Equal(45f, move.prisonAngle.y);
        Assert.True(move.IsPrisonLock);
        Assert.Equal(new[] { "Lid/Hinge", "Lid/Lock" }, move.ignorePaths);
        Assert.Same(other.agentObj, move.climbIgnoreObjects.Single().gameObject);
        Assert.Equal(1, move.typeOfGetMoveSpeed);
        Assert.Equal(0.5f, move.timeLengthToGetSpeed);
        Assert.True(move.timespeedEnabled);
        Assert.True(move.keepOriginalOffset);
        Assert.Equal(2, move.limitAreas.Count);

        // The normal-and-point form of SetMovePlane sets planeType to null, which is how it is
        // told apart from the typed form.
        Lua("d:RemoveLimitArea(id, area) d:SetMovePlane(id, Vector3(0, 1, 0), Vector3(0, 7, 0)) d:ClearIgnoreList(id)");
        Assert.Single(move.limitAreas);
        Assert.Null(move.planeType);
        Assert.Equal(1f, move.planeNormal.y);
        Assert.Empty(move.climbIgnoreObjects);
        Lua("d:ClearLimitArea(id) d:SetEnable(id, false)");
        Assert.Empty(move.limitAreas);

        // The performance is disabled, so Raise skips it, no callback runs and got.log stays nil.
        RaisePhases(lid, "Moving");
        Assert.Null(Got("log"));
    }

    [Fact]
    public void Rotate_calls_each_callback_for_its_phase_and_its_settings_reach_the_component()
    {
        var knob = Child("Knob");
        var pointer = new GameObject("Pointer");
        // The pointer is parented under the knob so that the path 'Knob/Pointer' resolves to it,
        // both for the ignore list and for SetRotateObject.
        pointer.transform.parent = knob.transform;
        // SetRotateRange is given 90 before -90, yet the component receives min -90 and max 90 on
        // RotateType.Y (value 1).
        Lua(Recorder + @"r = self.InteractiveRotateEx
              id = r:AddRotate(agent.id, 'Knob', '')
              r:OnRotateBegin(id, 'mastercontrol0', rec('begin'))
              r:OnRotating(id, 'mastercontrol0', rec('rotate'))
              r:OnRotateEnd(id, 'mastercontrol0', rec('end'))
              r:SetRotateRange(id, 1, 90, -90)
              r:SetIgnoreGameObjectPaths(id, {'Knob/Pointer'})
              r:SetRotateObject(agent.id, id, 'Knob/Pointer')");

        RaisePhases(knob, "BeginRotate", "Rotate", "EndRotate");
        Assert.Equal("begin:BeginRotate rotate:Rotate end:EndRotate ", Got("log"));
        // For rotation, argument a carries the euler angles (y 90) and c the process. Lua hands
        // the float 0.25 back as the double 0.25.
        Assert.Equal(90f, ((Vector3)Got("a")).y);
        Assert.Equal(0.25, Got("c"));

        var rotate = Performance<ISRRotateComponent>();
        Assert.Equal((RotateType.Y, -90f, 90f), (rotate.rangeType, rotate.rangeMin, rotate.rangeMax));
        Assert.Equal(new[] { "Knob/Pointer" }, rotate.ignorePaths);
        Assert.Same(pointer, rotate.rotateObject);
    }

    [Fact]
    public void Rotate_offset_angle_adds_the_offset_on_the_axis_asked_for()
    {
        var knob = Child("Knob");
        knob.transform.eulerAngles = new Vector3(10, 20, 30);
        // Axes 0, 1 and 2 each add only their own component of (1,2,3), so (10,20,30) becomes
        // (11,22,33) after the three calls.
        Lua(@"r = self.InteractiveRotateEx
              r:SetRotateOffsetAngle(agent.id, 'Knob', 0, Vector3(1, 2, 3))
              r:SetRotateOffsetAngle(agent.id, 'Knob', 1, Vector3(1, 2, 3))
              r:SetRotateOffsetAngle(agent.id, 'Knob', 2, Vector3(1, 2, 3))");

        var angles = knob.transform.eulerAngles;
        Assert.Equal((11f, 22f, 33f), (angles.x, angles.y, angles.z));
    }

    [Fact]
    public void Shake_calls_each_callback_for_its_phase_until_deleted()
    {
        var bottle = Child("Bottle");
        Lua(Recorder + @"k = self.InteractiveShake
              id = k:AddShake(agent.id, 'Bottle', '')
              k:OnShakeBegin(id, 'mastercontrol0', rec('begin'))
              k:OnShake(id, 'mastercontrol0', rec('shake'))
              k:OnShakeEnd(id, 'mastercontrol0', rec('end'))
              k:SetShakeAngleLimit(id, 30)");

        Assert.Equal(30f, Performance<ISRShakeComponent>().angleLimit);
        RaisePhases(bottle, "BeginShake", "Shaking", "EndShake");
        Assert.Equal("begin:BeginShake shake:Shaking end:EndShake ", Got("log"));
        Assert.Equal(0.25, Got("c"));

        // After DeleteShakeListener, a Shaking raise reaches no Lua callback, so got.log stays
        // nil.
        Lua("k:DeleteShakeListener(id) got = {}");
        RaisePhases(bottle, "Shaking");
        Assert.Null(Got("log"));
    }

    [Fact]
    public void Slider_gets_path_offset_percent_status_and_focus_until_disabled_and_deleted()
    {
        var bar = Child("Bar");
        Lua(@"l = self.InteractiveSliderEx
              id = l:AddSlider(agent.id, 'Bar', '')
              l:OnSlider(id, 'mastercontrol0', function(s, path, offset, percent, status, focus)
                  got.path, got.offset, got.percent, got.status, got.focus = path, offset, percent, status, focus end)
              l:SetPartSliderRange(id, 0, 1, -1)");

        var slider = Performance<ISRPartSliderComponent>();
        Assert.Equal((SliderType.X, -1f, 1f), (slider.sliderType, slider.rangeMin, slider.rangeMax));
        RaisePhases(bar, "Sliding");
        Assert.Equal("Bar", Got("path"));
        // The offset comes from the data's offset (y 1), percent from its process, and status is
        // the raised type itself.
        Assert.Equal(1f, ((Vector3)Got("offset")).y);
        Assert.Equal(0.25, Got("percent"));
        Assert.Equal("Sliding", Got("status"));
        Assert.Equal(true, Got("focus"));

        // While disabled, the slider callback does not run and got.path stays nil.
        Lua("l:SetEnable(id, false) got = {}");
        RaisePhases(bar, "Sliding");
        Assert.Null(Got("path"));
        // Deleting removes the performance, so looking it up by the same id gives null.
        Lua("l:DeletePartSliderComponent(id)");
        Assert.Null(Performance<ISRPartSliderComponent>());
    }
}
