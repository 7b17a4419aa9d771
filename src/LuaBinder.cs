// Registers the wraps' classes in a Lua state.
public static class LuaBinder
{
	public static void Bind(LuaInterface.LuaState L)
	{
		LuaFramework_GameObjManagerWrap.Register(L);
		LuaFramework_LocalDataWrap.Register(L);
		LuaFramework_LuaUIEventListenerWrap.Register(L);
		LuaFramework_NetworkManagerWrap.Register(L);
		UISliderWrap.Register(L);
	}
}
