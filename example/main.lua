-- Calls the game's jobs from Lua and prints what they give.
local port = 9000 -- the game server: socat echoing on loopback (see README)
local LocalData = LuaFramework.LocalData
LocalData.SetDataKey("player1")
print("gold before:", LocalData.Get_Item("gold"))
LocalData.Set_Item("gold", 100)
LocalData.SaveData()
print("gold saved:", LocalData.Get_Item("gold"))
LocalData.CleanLocalData()
print("gold after CleanLocalData:", LocalData.Get_Item("gold"))
print("LocalData.New(1):", pcall(LocalData.New, 1))

local panel = gameObjManager:CreateGameObjFromShareBundle("Panel", uiRoot)
local button = gameObjManager:CreateGameObjFromShareBundle("Button", uiRoot)
print("share bundle:", panel, button)
local Ctrl = {name = "MainPanel"}
function Ctrl:OnClick(go)
	print("onClick:", self.name, go)
end
uiListener:Init(Ctrl, "MainPanel")
uiListener:AddEventListener(button, Ctrl.OnClick, "onClick")
gameObjManager:CreateGameObjFromBundle("Hero", uiRoot, "hero param", function(param, go)
	print("CreateGameObjFromBundle:", param, go)
end)
gameObjManager:LoadPrefab("Hero", 42, function(param, prefab)
	print("LoadPrefab:", param, prefab)
end)

-- Socket 1 to the server: heartbeats, answered when they echo back, and one message.
local Connect, HeartBeat, Hello = 101, 104, 1000
local gotHeartBeat, gotHello = false, false
Network = {}
function Network.Start()
	networkManager:SendConnect(1, "127.0.0.1", port)
end
function Network.OnSocket(id, protocol, data)
	print("OnSocket:", id, protocol, data)
	if protocol == Connect then
		networkManager:NeedSendAndRecieveHeartPackage(id)
		networkManager:SendMyMessage(id, Hello, "hello")
	elseif protocol == HeartBeat then
		LuaFramework.NetworkManager.ReceiveResponseHeartPackage(id)
		gotHeartBeat = true
	elseif protocol == Hello then
		gotHello = true
	else -- Exception or Disconnect
		quit = true
	end
	if gotHeartBeat and gotHello then
		networkManager:Unload()
		quit = true
	end
end
networkManager:OnInit()
