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

quit = true
