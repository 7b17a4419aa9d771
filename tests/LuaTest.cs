using System.IO;
using LuaInterface;
using UnityEngine;

// The game's managers keep static state, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A Lua state bound as the start binds it, an empty scene, and a folder of its own for persistent data.
public abstract class LuaTest : System.IDisposable
{
	protected readonly LuaState lua = new LuaState();

	protected LuaTest()
	{
		GameObject.live.Clear();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		LuaBinder.Bind(lua);
	}

	protected object Eval(string chunk) => lua.DoString(chunk)[0];

	public virtual void Dispose() => lua.Dispose();
}
