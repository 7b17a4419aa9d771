/// <summary>
/// Registers UISlider with a ToLua LuaState as a class deriving from UIProgressBar, adding only the
/// Lua equality and tostring metamethods between BeginClass and EndClass. Equality compares both
/// arguments as UnityEngine.Object, and tostring pushes the object's ToString text or nil.
/// </summary>
public class UISliderWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(UISlider), typeof(UIProgressBar));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		L.EndClass();
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
            LuaInterface.ToLua.CheckArgsCount(L, 2);
		    UnityEngine.Object obj1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
		    // Uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal to a
		    // null one.
		    bool o = obj1 == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch(System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Lua_ToString(System.IntPtr L)
	{
        object obj = LuaInterface.ToLua.ToObject(L, 1);

        if (obj != null)
        {
            LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
        }
        else
        {
            // A null object pushes nil, so tostring still returns exactly one value.
            LuaInterface.LuaDLL.lua_pushnil(L);
        }

        return 1;
	}
}
