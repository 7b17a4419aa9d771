-- Calls the game's jobs from Lua and prints what they give.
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

quit = true
