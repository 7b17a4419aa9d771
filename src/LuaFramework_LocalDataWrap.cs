/// <summary>
/// Exposes LuaFramework.LocalData to Lua as a class table: Register opens the class with
/// BeginClass, binds each Lua name to a static callback, and closes it with EndClass. Each callback
/// checks the Lua stack, calls the matching C# member and returns how many values it pushed. Apart
/// from New, every callback calls a static LocalData member, so Lua code reaches the same shared
/// data whether or not it holds an instance. Exceptions inside the guarded callbacks are turned
/// into Lua errors by toluaL_exception instead of escaping into native code.
/// </summary>
public class LuaFramework_LocalDataWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LuaFramework.LocalData), typeof(System.Object), null);
		L.RegFunction("SetDataKey", SetDataKey);
		L.RegFunction("CleanLocalData", CleanLocalData);
		L.RegFunction("SaveData", SaveData);
		L.RegFunction("Get_Item", Get_Item);
		L.RegFunction("Set_Item", Set_Item);
		L.RegFunction("New", _CreateLuaFramework_LocalData);
		L.RegFunction("__tostring", Lua_ToString);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLuaFramework_LocalData(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only a call with no arguments is accepted; New(x) with any argument raises a Lua
			// error naming the constructor instead of ignoring the extra value.
			if (count == 0)
			{
				LuaFramework.LocalData obj = new LuaFramework.LocalData();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: LuaFramework.LocalData.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetDataKey(System.IntPtr L)
	{
		try
		{
			// Exactly one stack slot is allowed, and CheckString raises a Lua error if slot 1
			// cannot be read as a string, so the static call never receives a non-string key.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			LuaFramework.LocalData.SetDataKey(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CleanLocalData(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.LocalData.CleanLocalData();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SaveData(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 0);
			LuaFramework.LocalData.SaveData();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Get_Item(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			System.String o = LuaFramework.LocalData.Get_Item(arg0);
			LuaInterface.LuaDLL.lua_pushstring(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Set_Item(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			System.String arg0 = LuaInterface.ToLua.CheckString(L, 1);
			// ToVarObject accepts any Lua value for the stored item, unlike the key in slot 1,
			// which must pass CheckString.
			System.Object arg1 = LuaInterface.ToLua.ToVarObject(L, 2);
			LuaFramework.LocalData.Set_Item(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L)
	{
		// There is no try block here: when slot 1 does not hold a C# object, nil is pushed instead
		// of raising an error, and one result is still returned.
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
}
