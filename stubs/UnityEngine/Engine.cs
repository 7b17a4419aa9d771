// Stand-in for the Unity engine's clock, paths, log and asset bundles; a placeholder bundle is a text file naming its assets, one a line.
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; }

		public static string streamingAssetsPath { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) => System.Console.WriteLine(message);

		public static void LogError(object message) => System.Console.Error.WriteLine(message);
	}

	public class AssetBundle : Object
	{
		string[] assets;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			return new AssetBundle { name = Path.GetFileName(path), assets = File.ReadAllLines(path) };
		}

		public Object LoadAsset(string name) => System.Array.IndexOf(assets, name) >= 0 ? new GameObject(name, false) : null;

		public void Unload(bool unloadAllLoadedObjects) => assets = new string[0];
	}
}
