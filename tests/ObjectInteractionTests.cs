using SRInputInteractiveLib;
using UnityEngine;
using Xunit;

public class ObjectInteractionTests : AgentTest
{
    [Fact]
    public void Click_reaches_the_callback_with_path_param_and_world_position_until_deleted()
    {
        var handle = Child("Handle");
        Lua(@"id = self.InteractiveClickEx:AddClickComponent(agent.id, 'Handle', 'door')
              self.InteractiveClickEx:OnClick(id, 'mastercontrol0', function(s, path, type, screen, world, param)
                  got.path, got.param, got.world, got.count = path, param, world, (got.count or 0) + 1 end)");

        Raise(handle, new SRInteractiveData { m_v3WorldPosition = new Vector3(1, 2, 3) });
        Assert.Equal("Handle", Got("path"));
        Assert.Equal("door", Got("param"));
        Assert.Equal(3f, ((Vector3)Got("world")).z);

        Lua("self.InteractiveClickEx:DeleteClickComponent(id)");
        Raise(handle);
        Assert.Equal(1.0, Got("count"));
    }
}
