// Replacement of tolua's LuaState over KeraLua (Lua 5.4): a Lua state, its class tables and the C# objects pushed into it.
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
	public class LuaState : System.IDisposable
	{
		// Run once a state: the error sentinel, the closure that turns it into error(), and the class tables.
		const string Boot = @"
local S = {}
local function check(...)
	if rawequal(..., S) then error((select(2, ...)), 2) end
	return ...
end
local function wrap(f)
	return function(...) return check(f(...)) end
end
local function newclass()
	local cls, get, set = {}, {}, {}
	cls['.get'], cls['.set'] = get, set
	function cls.__index(o, k)
		local v = cls[k]
		if v ~= nil then return v end
		local g = get[k]
		if g then return g(o) end
	end
	function cls.__newindex(o, k, v)
		local s = set[k]
		if not s then error(""field or property '"" .. tostring(k) .. ""' is read-only or missing"", 2) end
		s(o, v)
	end
	return cls
end
local function endclass(cls, base, name)
	if base then
		setmetatable(cls, {__index = base})
		setmetatable(cls['.get'], {__index = base['.get']})
		setmetatable(cls['.set'], {__index = base['.set']})
	end
	local t = _G
	for part, dot in name:gmatch('([^.]+)(%.?)') do
		if dot == '' then t[part] = cls else t[part] = t[part] or {}; t = t[part] end
	end
end
return S, wrap, newclass, endclass";

		// The state that the game's managers call into.
		public static LuaState Main { get; private set; }
		static readonly Dictionary<System.IntPtr, LuaState> states = new Dictionary<System.IntPtr, LuaState>();
		internal readonly Lua lua = new Lua();
		internal readonly List<object> objects = new List<object>();
		internal readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<System.Type, int> classes = new Dictionary<System.Type, int>();
		readonly List<KeraLua.LuaFunction> callbacks = new List<KeraLua.LuaFunction>();
		internal readonly int cacheRef;
		readonly int wrapRef, newClassRef, endClassRef;
		int classRef;
		System.Type baseType;
		string className;

		public LuaState()
		{
			lua.NewTable();
			cacheRef = lua.Ref(LuaRegistry.Index);
			lua.LoadString(Boot, "tolua");
			lua.PCall(0, 4, 0);
			endClassRef = lua.Ref(LuaRegistry.Index);
			newClassRef = lua.Ref(LuaRegistry.Index);
			wrapRef = lua.Ref(LuaRegistry.Index);
			lua.SetField((int)LuaRegistry.Index, "tolua_error");
			states[lua.Handle] = this;
			Main = this;
			BeginClass(typeof(object), null, "System.Object");
			RegFunction("__tostring", ObjectToString);
			EndClass();
		}

		internal static LuaState Get(Lua l) => states[l.MainThread.Handle];

		public void BeginClass(System.Type t, System.Type baseType, string name = null)
		{
			this.baseType = baseType;
			className = name ?? t.FullName;
			lua.RawGetInteger(LuaRegistry.Index, newClassRef);
			lua.PCall(0, 1, 0);
			classRef = lua.Ref(LuaRegistry.Index);
			classes[t] = classRef;
		}

		public void RegFunction(string name, LuaCSFunction func) => SetField(null, name, func);

		public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
		{
			if (get != null) SetField(".get", name, get);
			if (set != null) SetField(".set", name, set);
		}

		public void EndClass()
		{
			lua.RawGetInteger(LuaRegistry.Index, endClassRef);
			lua.RawGetInteger(LuaRegistry.Index, classRef);
			PushClass(baseType);
			lua.PushString(className);
			lua.PCall(3, 0, 0);
		}

		// Pushes the table of the type's nearest registered class, or nil.
		internal void PushClass(System.Type t)
		{
			for (; t != null; t = t.BaseType)
			{
				if (classes.TryGetValue(t, out int r))
				{
					lua.RawGetInteger(LuaRegistry.Index, r);
					return;
				}
			}
			lua.PushNil();
		}

		void SetField(string table, string name, LuaCSFunction func)
		{
			int top = lua.GetTop();
			lua.RawGetInteger(LuaRegistry.Index, classRef);
			if (table != null) lua.GetField(-1, table);
			KeraLua.LuaFunction f = new KeraLua.LuaFunction(func);
			callbacks.Add(f);
			lua.RawGetInteger(LuaRegistry.Index, wrapRef);
			lua.PushCFunction(f);
			lua.PCall(1, 1, 0);
			lua.SetField(-2, name);
			lua.SetTop(top);
		}

		static int ObjectToString(System.IntPtr L)
		{
			LuaDLL.lua_pushstring(L, ToLua.ToObject(L, 1)?.ToString());
			return 1;
		}

		/// <summary>
		/// This reaches only a global; tolua's indexer also follows dotted paths such as "a.b".
		/// </summary>
		public object this[string name]
		{
			get
			{
				lua.GetGlobal(name);
				object o = ToLua.ToVarObject(lua, -1);
				lua.Pop(1);
				return o;
			}
			set
			{
				ToLua.Push(lua, value);
				lua.SetGlobal(name);
			}
		}

		public object[] DoString(string chunk, string chunkName = "chunk") => Run(lua.LoadString(chunk, chunkName), new object[0]);

		/// <summary>
		/// The path is loaded as given; tolua's DoFile instead looks the name up in its search
		/// paths.
		/// </summary>
		public object[] DoFile(string fileName) => Run(lua.LoadFile(fileName), new object[0]);

		// Calls the function under a dotted name, such as "Network.OnSocket"; null when there is none.
		public object[] Call(string name, params object[] args)
		{
			lua.PushGlobalTable();
			foreach (string part in name.Split('.'))
			{
				if (lua.Type(-1) != LuaType.Table)
				{
					lua.Pop(1);
					return null;
				}
				lua.PushString(part);
				lua.RawGet(-2);
				lua.Remove(-2);
			}
			if (lua.Type(-1) != LuaType.Function)
			{
				lua.Pop(1);
				return null;
			}
			return Run(LuaStatus.OK, args);
		}

		// Calls the function on top of the stack, or throws what loading it left there.
		internal object[] Run(LuaStatus loaded, object[] args)
		{
			int top = lua.GetTop() - 1;
			if (loaded == LuaStatus.OK)
			{
				foreach (object a in args) ToLua.Push(lua, a);
				loaded = lua.PCall(args.Length, -1, 0);
			}
			if (loaded != LuaStatus.OK)
			{
				string message = lua.ToString(-1, false);
				lua.SetTop(top);
				throw new LuaException(message);
			}
			object[] results = ToLua.ToParamsObject(lua, top + 1, lua.GetTop() - top);
			lua.SetTop(top);
			return results;
		}

		public void Dispose()
		{
			states.Remove(lua.Handle);
			if (Main == this) Main = null;
			lua.Dispose();
		}
	}
}
