/// <summary>
/// Binds LuaFramework.LuaUIEventListener into Lua as a class deriving from Base, so Lua code can
/// initialise a listener, attach or detach Lua callbacks on GameObjects, and read two properties.
/// The method callbacks take the listener itself in stack slot 1, as a Lua colon call supplies it,
/// check the remaining slots, and forward to the instance. The getters instead read slot 1 without
/// a type check and report a nil receiver with their own message. Each callback returns the number
/// of values pushed, and exceptions become Lua errors.
/// </summary>
public class LuaFramework_LuaUIEventListenerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(LuaFramework.LuaUIEventListener), typeof(Base), null);
		L.RegFunction("Init", Init);
		L.RegFunction("AddEventListener", AddEventListener);
		L.RegFunction("RemoveEventListener", RemoveEventListener);
		L.RegFunction("RemoveAllListeners", RemoveAllListeners);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		// No setter is passed, so LuaCtrl and ModuleName are read-only from Lua.
		L.RegVar("LuaCtrl", get_LuaCtrl, null);
		L.RegVar("ModuleName", get_ModuleName, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		try
		{
			// Three slots are required: the listener, an arbitrary Lua value taken with
			// ToVarObject, and a string; CheckObject raises a Lua error if slot 1 is not a
			// LuaUIEventListener.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.LuaUIEventListener));
			System.Object arg0 = LuaInterface.ToLua.ToVarObject(L, 2);
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.Init(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddEventListener(System.IntPtr L)
	{
		try
		{
			// The four slots are listener, GameObject, Lua function and string, as in
			// listener:AddEventListener(go, fn, name); RemoveEventListener takes the GameObject
			// and string without the function.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.LuaUIEventListener));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			LuaInterface.LuaFunction arg1 = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			System.String arg2 = LuaInterface.ToLua.CheckString(L, 4);
			obj.AddEventListener(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveEventListener(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.LuaUIEventListener));
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			System.String arg1 = LuaInterface.ToLua.CheckString(L, 3);
			obj.RemoveEventListener(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveAllListeners(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.LuaUIEventListener));
			obj.RemoveAllListeners();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both operands go through UnityEngine.Object's == operator, which Unity overloads so
			// that a destroyed object compares equal to null; a slot holding a non-Unity value
			// makes the cast throw, which is reported as a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L)
	{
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

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_LuaCtrl(System.IntPtr L)
	{
		// Declared outside the try so the catch can tell a nil receiver from other failures: a
		// null from ToObject passes the cast, reading LuaCtrl then throws, and that is reported as
		// indexing a nil value.
		object arg0 = null;

		try
		{
			arg0 = LuaInterface.ToLua.ToObject(L, 1);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)arg0;
			System.Object ret = obj.LuaCtrl;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, arg0 == null ? "attempt to index LuaCtrl on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_ModuleName(System.IntPtr L)
	{
		object arg0 = null;

		try
		{
			arg0 = LuaInterface.ToLua.ToObject(L, 1);
			LuaFramework.LuaUIEventListener obj = (LuaFramework.LuaUIEventListener)arg0;
			System.String ret = obj.ModuleName;
			// Pushes ModuleName as a Lua string; a nil receiver is handled the same way as in
			// get_LuaCtrl.
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, arg0 == null ? "attempt to index ModuleName on a nil value" : e.Message);
		}
	}
}
