using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	// Hands NGUI's events on a UI's GameObjects to the Lua controller of that UI.
	public class LuaUIEventListener : Base
	{
		public object LuaCtrl { get; private set; }

		public string ModuleName { get; private set; }

		public void Init(object ctrl, string moduleName)
		{
		}

		public void AddEventListener(GameObject go, LuaFunction func, string eventName)
		{
		}

		public void RemoveEventListener(GameObject go, string eventName)
		{
		}

		public void RemoveAllListeners()
		{
		}
	}
}
