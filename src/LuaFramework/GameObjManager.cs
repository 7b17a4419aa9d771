/*
 * Loads asset bundles from Application.streamingAssetsPath and clones their prefabs under a
 * parent. The clone is either returned or passed to a Lua callback after the caller's param. The
 * share bundle is kept once loaded; any other bundle is unloaded after its call.
 */
using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	// Makes game objects from the asset bundles under Application.streamingAssetsPath.
	public class GameObjManager : Manager
	{
		const string ShareBundle = "share";
		const string BundleExtension = ".unity3d";

		AssetBundle share;

		static AssetBundle LoadBundle(string name) => AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, name + BundleExtension));

		// The share bundle is loaded on first use and kept.
		public GameObject CreateGameObjFromShareBundle(string name, Transform parent)
		{
			// A failed load leaves share null, so the next call tries again.
			if (share == null) share = LoadBundle(ShareBundle);
			return Instantiate(share, name, parent);
		}

		public void CreateGameObjFromBundle(string name, Transform parent, object param, LuaFunction func)
		{
			AssetBundle bundle = LoadBundle(name);
			GameObject go = Instantiate(bundle, name, parent);
			// Unload(false) keeps the clone alive. A missing bundle or prefab still reaches func,
			// with null.
			bundle?.Unload(false);
			func.Call(param, go);
		}

		public void LoadPrefab(string name, object param, LuaFunction func)
		{
			AssetBundle bundle = LoadBundle(name);
			Object prefab = bundle?.LoadAsset(name);
			bundle?.Unload(false);
			func.Call(param, prefab);
		}

		static GameObject Instantiate(AssetBundle bundle, string name, Transform parent)
		{
			GameObject prefab = bundle?.LoadAsset(name) as GameObject;
			if (prefab == null)
			{
				Debug.LogError("no prefab " + name + " in bundle " + bundle?.name);
				return null;
			}
			// With one argument this resolves to UnityEngine.Object.Instantiate, not the
			// three-argument method above.
			GameObject go = Instantiate(prefab);
			// Drops the "(Clone)" suffix that Instantiate adds, so GameObject.Find by the asset
			// name matches.
			go.name = name;
			go.transform.SetParent(parent);
			return go;
		}
	}
}
