/*
 * Exposes GameObjManager to Lua through tolua bindings. Register opens a class table for
 * GameObjManager under its Manager base, binds three instance methods plus the equality and
 * tostring metamethods, and then closes the class. The three method bindings first check the exact
 * argument count and treat stack slot 1 as the manager. They then read the remaining slots in
 * order, call the managed method, and return how many values they pushed. Exceptions are turned
 * into Lua errors by toluaL_exception, so Register must run on a LuaState before Lua code calls
 * these functions.
 */
using System;
using LuaFramework;

public class LuaFramework_GameObjManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass and EndClass bracket the registrations, so every function registered between
		// them attaches to the GameObjManager table.
		L.BeginClass(typeof(GameObjManager), typeof(Manager));
		L.RegFunction("CreateGameObjFromShareBundle", CreateGameObjFromShareBundle);
		L.RegFunction("CreateGameObjFromBundle", CreateGameObjFromBundle);
	    L.RegFunction("LoadPrefab", LoadPrefab);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", Lua_ToString);
		L.EndClass();
	}

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CreateGameObjFromShareBundle(IntPtr L)
    {
        try
        {
            // Expects three slots: the manager, a name string and a parent Transform. The created
            // GameObject is pushed as the single return value.
            LuaInterface.ToLua.CheckArgsCount(L, 3);
            GameObjManager obj = (GameObjManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(GameObjManager));
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.Transform));
            UnityEngine.GameObject o = obj.CreateGameObjFromShareBundle(arg0, arg1);
            LuaInterface.ToLua.Push(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int CreateGameObjFromBundle(IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 5);
            GameObjManager obj = (GameObjManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(GameObjManager));
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.Transform));
            // ToVarObject accepts any Lua value in slot 4, unlike the checked slots, so it reaches
            // the manager untyped.
            object arg2 = LuaInterface.ToLua.ToVarObject(L, 4);
            LuaInterface.LuaFunction arg3 = LuaInterface.ToLua.CheckLuaFunction(L, 5);
            obj.CreateGameObjFromBundle(arg0, arg1, arg2, arg3);
            // Nothing is pushed, so Lua gets no return value here; the Lua function from slot 5 is
            // handed to the manager instead.
            return 0;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int LoadPrefab(IntPtr L)
    {
        try
        {
            // Expects four slots: the manager, a name string, an untyped value and a Lua function.
            // Like CreateGameObjFromBundle, it returns nothing.
            LuaInterface.ToLua.CheckArgsCount(L, 4);
            GameObjManager obj = (GameObjManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(GameObjManager));
            string arg0 = LuaInterface.ToLua.CheckString(L, 2);
            object arg1 = LuaInterface.ToLua.ToVarObject(L, 3);
            LuaInterface.LuaFunction arg2 = LuaInterface.ToLua.CheckLuaFunction(L, 4);
            obj.LoadPrefab(arg0, arg1, arg2);
            return 0;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            LuaInterface.ToLua.CheckArgsCount(L, 2);
            // ToObject is used rather than CheckObject, so either operand may be nil. A value that
            // is not a UnityEngine.Object fails the cast, and the catch reports it as a Lua error.
            UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
            UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
            // Uses UnityEngine.Object's == operator, which also treats a destroyed object as equal
            // to null.
            bool o = arg0 == arg1;
            LuaInterface.LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch (Exception e)
        {
            return LuaInterface.LuaDLL.toluaL_exception(L, e);
        }
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int Lua_ToString(IntPtr L)
    {
        // There is no count check or try/catch here. If slot 1 maps to no object, nil is pushed
        // instead of a string; either way one value is returned.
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
