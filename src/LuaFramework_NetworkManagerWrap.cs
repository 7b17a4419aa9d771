/// <summary>
/// Exposes a LuaFramework.NetworkManager to Lua scripts through ToLua. Register is called once
/// against a LuaState to build a Lua class whose functions are the static callbacks below. Each
/// callback reads its arguments from the Lua stack and checks their count and types. It then
/// forwards the call to the managed NetworkManager, pushes any result back, and returns how many
/// values it pushed. Instance callbacks expect the manager itself at stack index 1, matching Lua
/// colon-call syntax. ReceiveResponseHeartPackage, AddEvent and AddEventForJava call static
/// members, so their arguments start at index 1.
/// </summary>
public class LuaFramework_NetworkManagerWrap
{
	/// <summary>
	/// Must run while the LuaState is open. BeginClass and EndClass bracket the registrations, and
	/// every RegFunction call has to fall between them.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing LuaFramework.Manager as the base type lets Lua lookups fall back to members
		// registered for the base class when NetworkManager has no entry of that name.
		L.BeginClass(typeof(LuaFramework.NetworkManager), typeof(LuaFramework.Manager));
		// The string is the name Lua code uses. It is bound to the delegate for the matching
		// static method, so renaming one side without the other breaks the Lua lookup.
		L.RegFunction("OnInit", new LuaInterface.LuaCSFunction(OnInit));
		L.RegFunction("WWW", new LuaInterface.LuaCSFunction(WWW));
		L.RegFunction("GetSocketById", new LuaInterface.LuaCSFunction(GetSocketById));
		L.RegFunction("NeedReconnect", new LuaInterface.LuaCSFunction(NeedReconnect));
		L.RegFunction("CheckConnected", new LuaInterface.LuaCSFunction(CheckConnected));
		L.RegFunction("NeedSendAskMessage", new LuaInterface.LuaCSFunction(NeedSendAskMessage));
		L.RegFunction("StopAskMessage", new LuaInterface.LuaCSFunction(StopAskMessage));
		L.RegFunction("NeedSendAndRecieveHeartPackage", new LuaInterface.LuaCSFunction(NeedSendAndRecieveHeartPackage));
		L.RegFunction("StopHeartPackage", new LuaInterface.LuaCSFunction(StopHeartPackage));
		L.RegFunction("StopAllHeartPackage", new LuaInterface.LuaCSFunction(StopAllHeartPackage));
		L.RegFunction("ReceiveResponseHeartPackage", new LuaInterface.LuaCSFunction(ReceiveResponseHeartPackage));
		L.RegFunction("Unload", new LuaInterface.LuaCSFunction(Unload));
		L.RegFunction("CallMethod", new LuaInterface.LuaCSFunction(CallMethod));
		L.RegFunction("AddEvent", new LuaInterface.LuaCSFunction(AddEvent));
		L.RegFunction("AddEventForJava", new LuaInterface.LuaCSFunction(AddEventForJava));
		L.RegFunction("SendConnect", new LuaInterface.LuaCSFunction(SendConnect));
		L.RegFunction("SendVoiceMessage", new LuaInterface.LuaCSFunction(SendVoiceMessage));
		L.RegFunction("SendMyMessage", new LuaInterface.LuaCSFunction(SendMyMessage));
		L.RegFunction("SendMessageToJava", new LuaInterface.LuaCSFunction(SendMessageToJava));
		L.RegFunction("CloseSocket", new LuaInterface.LuaCSFunction(CloseSocket));
		// __eq is the Lua equality metamethod, so Lua's == on two wrapped managers runs
		// op_Equality instead of comparing userdata identity.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		// __tostring is used by Lua's tostring and print on a wrapped manager.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		L.EndClass();
	}

	/// <summary>
	/// Native Lua calls this method through a function pointer, and the attribute lets
	/// ahead-of-time compiled builds generate that reverse-callback entry.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int OnInit(System.IntPtr L)
	{
		try
		{
			// The count includes the self argument. A call like manager:OnInit() has exactly one
			// stack value, and any other count raises a Lua error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// Throws if index 1 is not a NetworkManager, for example when Lua uses a dot call and
			// omits self. The catch turns that into a Lua error.
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			obj.OnInit();
			// Returning 0 tells Lua that this function produced no results.
			return 0;
		}
		catch (System.Exception e)
		{
			// Converts the managed exception into a Lua error so it does not cross the native
			// boundary as a C# exception.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int WWW(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// ToVarObject accepts any Lua value, including nil, and converts it to a managed
			// object without a type check.
			object arg1 = LuaInterface.ToLua.ToVarObject(L, 3);
			// Reads the fourth argument as a Lua string and returns its raw bytes as a byte array.
			byte[] arg2 = LuaInterface.ToLua.CheckByteBuffer(L, 4);
			obj.WWW(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetSocketById(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			// luaL_checknumber returns a double, and the cast truncates toward zero, so 3.9
			// becomes socket id 3. A numeric string such as "5" is also accepted by the Lua check.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			SocketClient o = obj.GetSocketById(arg0);
			// PushObject wraps the SocketClient as userdata, and a null result reaches Lua as nil.
			LuaInterface.ToLua.PushObject(L, o);
			// One result is on the stack, the pushed socket.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int NeedReconnect(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.NeedReconnect(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CheckConnected(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			bool o = obj.CheckConnected(arg0);
			// The C# bool becomes a Lua boolean, so Lua can test the result directly.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int NeedSendAskMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.NeedSendAskMessage(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StopAskMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.StopAskMessage(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int NeedSendAndRecieveHeartPackage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.NeedSendAndRecieveHeartPackage(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StopHeartPackage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.StopHeartPackage(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StopAllHeartPackage(System.IntPtr L)
	{
		try
		{
			// Takes only self and stops heartbeats for all sockets, not just one id.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			obj.StopAllHeartPackage();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ReceiveResponseHeartPackage(System.IntPtr L)
	{
		try
		{
			// This call is static, so the single argument is the id itself at index 1, with no
			// manager object before it.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			LuaFramework.NetworkManager.ReceiveResponseHeartPackage(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Unload(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			obj.Unload();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CallMethod(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the total number of stack values, self included. CallMethod accepts
			// any number of trailing arguments, so it does not call CheckArgsCount.
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The variadic arguments start at index 3, so their count is count - 2. For
			// manager:CallMethod("F", a, b), the top is 4 and two values are collected. With only
			// self and the name, the count is 0 and the array is empty.
			object[] arg1 = LuaInterface.ToLua.ToParamsObject(L, 3, count - 2);
			System.Object[] o = obj.CallMethod(arg0,arg1);
			// The returned object array is pushed as a single value, so Lua receives one result.
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddEvent(System.IntPtr L)
	{
		try
		{
			// Static registration: index 1 and 2 are numeric keys and index 3 is an arbitrary
			// payload, so the call is made with dot syntax.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			object arg2 = LuaInterface.ToLua.ToVarObject(L, 3);
			LuaFramework.NetworkManager.AddEvent(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddEventForJava(System.IntPtr L)
	{
		try
		{
			// Same argument layout as AddEvent, but it forwards to the separate static
			// AddEventForJava entry.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			object arg2 = LuaInterface.ToLua.ToVarObject(L, 3);
			LuaFramework.NetworkManager.AddEventForJava(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SendConnect(System.IntPtr L)
	{
		try
		{
			// Order on the stack is self, a numeric id, a string and a second number, and these
			// are passed on in that order.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			obj.SendConnect(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SendVoiceMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			// The second argument must be a wrapped SoundManager.AudioClipData instance, otherwise
			// CheckObject throws and Lua sees an error.
			LuaFramework.SoundManager.AudioClipData arg0 = (LuaFramework.SoundManager.AudioClipData)LuaInterface.ToLua.CheckObject(L, 2, typeof(LuaFramework.SoundManager.AudioClipData));
			string arg1 = LuaInterface.ToLua.CheckString(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			obj.SendVoiceMessage(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SendMyMessage(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			// The byte array read from the Lua string is wrapped in a LuaByteBuffer before being
			// handed to SendMyMessage.
			LuaInterface.LuaByteBuffer arg2 = new LuaInterface.LuaByteBuffer(LuaInterface.ToLua.CheckByteBuffer(L, 4));
			obj.SendMyMessage(arg0, arg1, arg2);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SendMessageToJava(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			// The payload must already be a wrapped ByteBufferForJava object. A plain Lua string
			// is rejected here.
			LuaFramework.ByteBufferForJava arg1 = (LuaFramework.ByteBufferForJava)LuaInterface.ToLua.CheckObject(L, 3, typeof(LuaFramework.ByteBufferForJava));
			obj.SendMessageToJava(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CloseSocket(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			LuaFramework.NetworkManager obj = (LuaFramework.NetworkManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(LuaFramework.NetworkManager));
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.CloseSocket(arg0);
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
			// Both operands are cast to UnityEngine.Object. If either wrapped value is of another
			// type, the cast throws and the comparison becomes a Lua error.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This uses Unity's overloaded ==, so a destroyed Unity object compares equal to null
			// rather than being compared by reference alone.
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
        // Unlike the other callbacks, this one has no try block, and a non-object value at index 1
        // simply yields null.
        object obj = LuaInterface.ToLua.ToObject(L, 1);
        
		// Non-null values are converted with their own ToString override.
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}          
		else
		{
			// Pushing nil keeps the one-result contract even when nothing convertible was passed.
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
        
		// Every path pushes exactly one value, so the reported count is always 1.
		return 1;
	}    
}
