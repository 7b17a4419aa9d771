// Replacement of tolua's small runtime types: references to Lua values, byte buffers, the callback delegate and its attribute.
namespace LuaInterface
{
	public delegate int LuaCSFunction(System.IntPtr L);

	[System.AttributeUsage(System.AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : System.Attribute
	{
		public MonoPInvokeCallbackAttribute(System.Type type)
		{
		}
	}

	public class LuaException : System.Exception
	{
		public LuaException(string message) : base(message)
		{
		}
	}

	public class LuaByteBuffer
	{
		public byte[] buffer;

		public LuaByteBuffer(byte[] buffer)
		{
			this.buffer = buffer;
		}
	}

	// A Lua value kept in the registry of its state.
	public abstract class LuaBaseRef
	{
		internal readonly LuaState state;
		internal readonly int reference;

		internal LuaBaseRef(LuaState state, int reference)
		{
			this.state = state;
			this.reference = reference;
		}
	}

	public class LuaTable : LuaBaseRef
	{
		internal LuaTable(LuaState state, int reference) : base(state, reference)
		{
		}
	}

	public class LuaFunction : LuaBaseRef
	{
		internal LuaFunction(LuaState state, int reference) : base(state, reference)
		{
		}

		public object[] Call(params object[] args)
		{
			state.lua.RawGetInteger(KeraLua.LuaRegistry.Index, reference);
			return state.Run(KeraLua.LuaStatus.OK, args);
		}
	}
}
