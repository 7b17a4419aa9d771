// Replacement of tolua's ToLua and LuaDLL over KeraLua: moves values between the Lua stack and C#, and reports errors without raising them from C#.
using System.Runtime.InteropServices;
using KeraLua;

namespace LuaInterface
{
	public static class ToLua
	{
		public static void CheckArgsCount(System.IntPtr L, int count)
		{
			int n = LuaDLL.lua_gettop(L);
			if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
		}

		// nil gives null; a value of another Lua type or C# class is an error.
		static object Check(System.IntPtr L, int pos, LuaType expected, System.Type type)
		{
			Lua l = Lua.FromIntPtr(L);
			LuaType t = l.Type(pos);
			object o = ToVarObject(l, pos);
			if (t == LuaType.Nil || (t == expected && type.IsInstanceOfType(o))) return o;
			throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, type.FullName, t == expected ? o.GetType().FullName : l.TypeName(t)));
		}

		public static object CheckObject(System.IntPtr L, int pos, System.Type type) => Check(L, pos, LuaType.UserData, type);

		public static object CheckUnityObject(System.IntPtr L, int pos, System.Type type) => Check(L, pos, LuaType.UserData, type);

		public static string CheckString(System.IntPtr L, int pos) => (string)Check(L, pos, LuaType.String, typeof(string));

		public static LuaFunction CheckLuaFunction(System.IntPtr L, int pos) => (LuaFunction)Check(L, pos, LuaType.Function, typeof(LuaFunction));

		public static byte[] CheckByteBuffer(System.IntPtr L, int pos)
		{
			Check(L, pos, LuaType.String, typeof(string));
			return Lua.FromIntPtr(L).ToBuffer(pos, false);
		}

		public static object ToObject(System.IntPtr L, int pos) => ToObject(Lua.FromIntPtr(L), pos);

		static object ToObject(Lua l, int pos)
		{
			if (l.Type(pos) != LuaType.UserData) return null;
			return LuaState.Get(l).objects[Marshal.ReadInt32(l.ToUserData(pos))];
		}

		public static object ToVarObject(System.IntPtr L, int pos) => ToVarObject(Lua.FromIntPtr(L), pos);

		internal static object ToVarObject(Lua l, int pos)
		{
			switch (l.Type(pos))
			{
				case LuaType.Boolean: return l.ToBoolean(pos);
				case LuaType.Number: return l.ToNumber(pos);
				case LuaType.String: return l.ToString(pos, false);
				case LuaType.UserData: return ToObject(l, pos);
				case LuaType.Table:
					l.PushCopy(pos);
					return new LuaTable(LuaState.Get(l), l.Ref(LuaRegistry.Index));
				case LuaType.Function:
					l.PushCopy(pos);
					return new LuaFunction(LuaState.Get(l), l.Ref(LuaRegistry.Index));
				default: return null;
			}
		}

		public static object[] ToParamsObject(System.IntPtr L, int pos, int count) => ToParamsObject(Lua.FromIntPtr(L), pos, count);

		internal static object[] ToParamsObject(Lua l, int pos, int count)
		{
			object[] list = new object[count];
			for (int i = 0; i < count; i++) list[i] = ToVarObject(l, pos + i);
			return list;
		}

		public static void Push(System.IntPtr L, object o) => Push(Lua.FromIntPtr(L), o);

		public static void PushObject(System.IntPtr L, object o) => Push(Lua.FromIntPtr(L), o);

		internal static void Push(Lua l, object o)
		{
			switch (o)
			{
				case null: l.PushNil(); break;
				case bool b: l.PushBoolean(b); break;
				case string s: l.PushString(s); break;
				case byte[] bytes: l.PushBuffer(bytes); break;
				case LuaByteBuffer buffer: l.PushBuffer(buffer.buffer); break;
				case LuaBaseRef r: l.RawGetInteger(LuaRegistry.Index, r.reference); break;
				case double or float or decimal: l.PushNumber(System.Convert.ToDouble(o)); break;
				case System.IConvertible c when c.GetTypeCode() >= System.TypeCode.SByte && c.GetTypeCode() <= System.TypeCode.UInt64: l.PushInteger(System.Convert.ToInt64(o)); break;
				case object[] list:
					l.CreateTable(list.Length, 0);
					for (int i = 0; i < list.Length; i++)
					{
						Push(l, list[i]);
						l.RawSetInteger(-2, i + 1);
					}
					break;
				default: PushUserData(l, o); break;
			}
		}

		// The same object is always the same userdata, kept in the state's cache under its id.
		static void PushUserData(Lua l, object o)
		{
			LuaState state = LuaState.Get(l);
			l.RawGetInteger(LuaRegistry.Index, state.cacheRef);
			if (!state.ids.TryGetValue(o, out int id))
			{
				id = state.objects.Count;
				state.objects.Add(o);
				state.ids[o] = id;
				Marshal.WriteInt32(l.NewUserData(sizeof(int)), id);
				state.PushClass(o.GetType());
				l.SetMetaTable(-2);
				l.RawSetInteger(-2, id);
			}
			l.RawGetInteger(-1, id);
			l.Remove(-2);
		}
	}

	public static class LuaDLL
	{
		public static int lua_gettop(System.IntPtr L) => Lua.FromIntPtr(L).GetTop();

		public static void lua_pushboolean(System.IntPtr L, bool value) => Lua.FromIntPtr(L).PushBoolean(value);

		public static void lua_pushstring(System.IntPtr L, string value) => ToLua.Push(L, value);

		public static void lua_pushnil(System.IntPtr L) => Lua.FromIntPtr(L).PushNil();

		public static double luaL_checknumber(System.IntPtr L, int pos)
		{
			Lua l = Lua.FromIntPtr(L);
			// Here a value that is not a number throws a C# LuaException, whereas Lua's
			// luaL_checknumber raises a Lua error.
			if (!l.IsNumber(pos)) throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", pos, l.TypeName(l.Type(pos))));
			return l.ToNumber(pos);
		}

		// Leaves the sentinel and the message as the function's results; its Lua closure raises them.
		public static int luaL_throw(System.IntPtr L, string message)
		{
			Lua l = Lua.FromIntPtr(L);
			l.GetField(LuaRegistry.Index, "tolua_error");
			l.PushString(message);
			return 2;
		}

		public static int toluaL_exception(System.IntPtr L, System.Exception e, string message = null) => luaL_throw(L, message ?? e.Message);
	}
}
