using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	// Makes game objects from the asset bundles under Application.streamingAssetsPath.
	public class GameObjManager : Manager
	{
		public GameObject CreateGameObjFromShareBundle(string name, Transform parent)
		{
			return null;
		}

		public void CreateGameObjFromBundle(string name, Transform parent, object param, LuaFunction func)
		{
		}

		public void LoadPrefab(string name, object param, LuaFunction func)
		{
		}
	}
}
