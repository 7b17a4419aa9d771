// The start: the host's part of the engine. It makes the GameObjects and globals that the Lua scripts expect,
// runs a script, clicks the GameObjects named after it, then runs frames until the script sets quit.
using System;
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string dir = AppContext.BaseDirectory;
		Application.streamingAssetsPath = Path.Combine(dir, "StreamingAssets");
		Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dir, "PersistentData")).FullName;
		GameObject gameManager = new GameObject("GameManager");
		GameObject uiRoot = new GameObject("UIRoot");
		using LuaState lua = new LuaState();
		LuaBinder.Bind(lua);
		lua["networkManager"] = gameManager.AddComponent<NetworkManager>();
		lua["gameObjManager"] = gameManager.AddComponent<GameObjManager>();
		lua["uiListener"] = uiRoot.AddComponent<LuaUIEventListener>();
		lua["uiRoot"] = uiRoot.transform;
		lua.DoFile(args.Length > 0 ? args[0] : Path.Combine(dir, "main.lua"));
		for (int i = 1; i < args.Length; i++)
		{
			GameObject go = GameObject.Find(args[i]);
			UIEventListener.Get(go).onClick?.Invoke(go);
		}
		while (!true.Equals(lua["quit"]))
		{
			MonoBehaviour.RunFrame(1f / 60);
			System.Threading.Thread.Sleep(16);
		}
	}
}
