/*
 * Tests the Input component's per-frame dispatch and the Lua-table conversion helpers. Before each
 * frame the test fills the static held-key, key, axis and button sets to choose what that frame
 * sees. Frame() then runs one OnUpdate and returns what the bound callbacks logged. The table test
 * converts Lua tables to arrays and typed dictionaries.
 */
using NLua;
using SolvaDor;
using SRInputDeviceLib;
using UnityEngine;
using Xunit;

public class InputConvertTests : AgentTest
{
    /// <summary>
    /// got.log is reset in the same chunk as OnUpdate, so each call returns only that frame's
    /// words.
    /// </summary>
    string Frame() => (string)Lua("got.log = '' self.Input:OnUpdate(0.02) return got.log");

    [Fact]
    public void Input_calls_its_bindings_for_the_keys_axes_and_buttons_of_each_frame()
    {
        Lua(@"function log(word) got.log = got.log .. word .. ' ' end
              function fire() log('fire') end
              i = self.Input
              i:BindBaseMove(function(s, dir) got.moveSelf = s == self; log(string.format('move(%g,%g)', dir.x, dir.y)) end, true)
              i:BindKeyDown(function(key) log('down:' .. key:ToString()) end, 'Space')
              i:BindKeyUp(function(key) log('up:' .. key:ToString()) end, 'Space')
              i:BindMouseAxis(function(axis, value) log(string.format('%s=%g', axis, value)) end, 'MouseX')
              i:BindButtonDown(fire, 'Fire')
              i:BindButtonUp(function() log('release') end, 'Fire')
              i:BindButtonHold(function() log('hold') end, 'Fire')");
        try
        {
            Input.heldKeys.UnionWith(new[] { KeyCode.W, KeyCode.D });
            SRVLInputManager.keysDown.Add(VLKeyCode.Space);
            SRVLInputManager.axes["MouseX"] = 0.5f;
            SRVLInputManager.buttonsDown.Add("Fire");
            SRVLInputManager.buttonsHeld.Add("Fire");
            // The log order shows dispatch order within a frame: move, key down, axis, button
            // down, hold. Holding W and D gives the direction (1,1).
            Assert.Equal("move(1,1) down:Space MouseX=0.5 fire hold ", Frame());
            Assert.Equal(true, Got("moveSelf"));

            Input.heldKeys.Clear();
            SRVLInputManager.keysDown.Clear();
            SRVLInputManager.keysUp.Add(VLKeyCode.Space);
            SRVLInputManager.axes["MouseX"] = 0f;
            SRVLInputManager.buttonsDown.Clear();
            SRVLInputManager.buttonsHeld.Clear();
            SRVLInputManager.buttonsUp.Add("Fire");
            // With no keys held, no move is logged, and the axis binding still runs at a value of
            // 0.
            Assert.Equal("up:Space MouseX=0 release ", Frame());

            Lua("i:UnBindButtonDown(fire, 'Fire')");
            SRVLInputManager.keysUp.Clear();
            SRVLInputManager.buttonsUp.Clear();
            SRVLInputManager.buttonsDown.Add("Fire");
            // After fire is unbound, Fire being down logs nothing from it.
            Assert.Equal("MouseX=0 ", Frame());

            // a button callback may unbind itself and bind another button
            Lua(@"function once() log('once') i:UnBindButtonDown(once, 'Fire') i:BindButtonDown(fire, 'Jump') end
                  i:BindButtonDown(once, 'Fire')");
            // once runs in the first frame and unbinds itself. The second frame shows it gone, and
            // fire on Jump is not called because Jump is not down.
            Assert.Equal("MouseX=0 once ", Frame());
            Assert.Equal("MouseX=0 ", Frame());

            // a key or axis callback may bind another one
            Lua(@"i:BindKeyDown(function() i:BindKeyDown(fire, 'Space') end, 'Space')
                  i:BindMouseAxis(function() i:BindMouseAxis(log, 'MouseY') end, 'MouseX')");
            SRVLInputManager.keysDown.Add(VLKeyCode.Space);
            // Bindings added inside a callback do not run in that same frame: neither fire on
            // Space nor log on MouseY appears.
            Assert.Equal("down:Space MouseX=0 ", Frame());

            // another agent's input component does not call this agent's axis binding
            Lua("got.log = ''");
            // The other agent's OnUpdate runs with MouseX still set, yet this agent's log stays
            // empty.
            AgentHost.Start().lua.DoString("self.Input:OnUpdate(0.02)");
            Assert.Equal("", Got("log"));
        }
        finally
        {
            // These input sets are static and shared across tests, so they are cleared even when
            // an assert fails.
            Input.heldKeys.Clear();
            SRVLInputManager.keysDown.Clear();
            SRVLInputManager.keysUp.Clear();
            SRVLInputManager.buttonsDown.Clear();
            SRVLInputManager.buttonsUp.Clear();
            SRVLInputManager.buttonsHeld.Clear();
        }
    }

    [Fact]
    public void Lua_tables_convert_to_arrays_and_dictionaries_and_keys_or_values_of_another_type_give_null()
    {
        var table = (LuaTable)Lua("return {'a', 'b'}");
        Assert.Equal(new[] { "a", "b" }, table.LuaTable2Array<string>());
        Assert.Equal(new[] { 1.0, 2.5 }, ((LuaTable)Lua("return {1, 2.5}")).LuaTable2Array<double>());

        // The Lua integer 3 converts to the double 3.0.
        var dictionary = LuaConvertEx.LuaTable2Dictionary<int, double>((LuaTable)Lua("return {[1] = 2.5, [2] = 3}"));
        Assert.Equal(2.5, dictionary[1]);
        Assert.Equal(3.0, dictionary[2]);

        // A key or value of the wrong type makes the whole result null rather than dropping that
        // entry.
        Assert.Null(LuaConvertEx.LuaTable2Dictionary<int, double>((LuaTable)Lua("return {a = 2.5}")));
        Assert.Null(LuaConvertEx.LuaTable2Dictionary<int, double>((LuaTable)Lua("return {[1] = 'x'}")));
    }
}
