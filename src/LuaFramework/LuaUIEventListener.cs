/*
 * Routes NGUI UIEventListener events to Lua functions, called with LuaCtrl and the GameObject,
 * plus the press state for onPress. The added set records each hooked pair so that
 * RemoveAllListeners can clear them.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	// Hands NGUI's events on a UI's GameObjects to the Lua controller of that UI: func(LuaCtrl, go).
	public class LuaUIEventListener : Base
	{
		readonly HashSet<(GameObject, string)> added = new HashSet<(GameObject, string)>();

		public object LuaCtrl { get; private set; }

		public string ModuleName { get; private set; }

		public void Init(object ctrl, string moduleName)
		{
			LuaCtrl = ctrl;
			ModuleName = moduleName;
		}

		public void AddEventListener(GameObject go, LuaFunction func, string eventName)
		{
			// The lambdas read LuaCtrl when the event fires, so a later Init changes the first
			// argument for listeners already added.
			Set(go, eventName, g => func.Call(LuaCtrl, g), (g, state) => func.Call(LuaCtrl, g, state));
			added.Add((go, eventName));
		}

		public void RemoveEventListener(GameObject go, string eventName)
		{
			Set(go, eventName, null, null);
			added.Remove((go, eventName));
		}

		public void RemoveAllListeners()
		{
			foreach ((GameObject go, string eventName) in added) Set(go, eventName, null, null);
			added.Clear();
		}

		/// <summary>
		/// Assigning replaces any earlier handler, so adding twice for one event keeps only the
		/// last func. An unknown name throws before added changes.
		/// </summary>
		static void Set(GameObject go, string eventName, UIEventListener.VoidDelegate onVoid, UIEventListener.BoolDelegate onBool)
		{
			UIEventListener listener = UIEventListener.Get(go);
			switch (eventName)
			{
				case "onClick": listener.onClick = onVoid; break;
				case "onDoubleClick": listener.onDoubleClick = onVoid; break;
				case "onPress": listener.onPress = onBool; break;
				default: throw new System.ArgumentException("unknown event name: " + eventName);
			}
		}
	}
}
