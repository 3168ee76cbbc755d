-- The example agent script: a door whose handle answers a click.
import('Stubs', 'UnityEngine')
import('Stubs', 'SRInputPerformanceLib')
import('Stubs', 'SRInputInteractiveLib')

local handle = GameObject('Handle')
handle.transform.parent = agent.agentObj.transform

local click = self.InteractiveClickEx:AddClickComponent(agent.id, 'Handle', 'door')
self.InteractiveClickEx:OnClick(click, 'mastercontrol0', function(self, path, type, screenPos, worldPos, param)
    print('clicked ' .. path .. ' (' .. param .. ') at ' .. worldPos:ToString())
end)

-- act as the user: one click on the handle, through the stand-in's device side
local data = SRInteractiveData()
data.m_v3WorldPosition = Vector3(1, 2, 3)
SRPerformanceFacade.Raise(handle, 'mastercontrol0', data)
