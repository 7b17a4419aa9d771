/*
 * Exercises GameObjManager and LuaUIEventListener from Lua in a scene with a UI root and a button.
 * Each test gets a new streaming-assets folder with two bundle files that list asset names one per
 * line: a shared bundle with Panel and Button, and a Hero bundle. Loaders return or pass an
 * instance or prefab when the name is listed, and nil otherwise. Event tests call the button's
 * UIEventListener delegates directly and check their effect on a Lua controller.
 */
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;

public class UiTests : LuaTest
{
	readonly Transform root = new GameObject("UIRoot").transform;
	readonly GameObject button = new GameObject("Button");

	public UiTests()
	{
		Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "share.unity3d"), "Panel\nButton\n");
		File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "Hero.unity3d"), "Hero\n");
		lua["gameObjManager"] = new GameObject("GameManager").AddComponent<GameObjManager>();
		lua["uiListener"] = root.gameObject.AddComponent<LuaUIEventListener>();
		lua["uiRoot"] = root;
		lua["button"] = button;
	}

	[Fact]
	public void ShareBundleInstantiatesUnderTheParent()
	{
		GameObject panel = (GameObject)Eval("return gameObjManager:CreateGameObjFromShareBundle('Panel', uiRoot)");
		Assert.Equal("Panel", panel.name);
		Assert.Same(root, panel.transform.parent);
		// A name that is not in the shared bundle returns nil.
		Assert.Null(Eval("return gameObjManager:CreateGameObjFromShareBundle('Missing', nil)"));
	}

	[Fact]
	public void BundleCallbackGetsItsParamAndTheInstance()
	{
		// The callback still runs for a missing asset, with its param and a nil instance.
		Assert.Equal(new object[] { true, "Hero", true, true }, lua.DoString(@"local got = {}
			local param = {}
			local function f(p, go) got[#got + 1] = {p, go} end
			gameObjManager:CreateGameObjFromBundle('Hero', uiRoot, param, f)
			gameObjManager:CreateGameObjFromBundle('Missing', uiRoot, 7, f)
			return got[1][1] == param, tostring(got[1][2]):match('^%a+'), got[2][1] == 7, got[2][2] == nil"));
		Assert.Same(root, GameObject.Find("Hero").transform.parent);
	}

	[Fact]
	public void LoadPrefabGivesThePrefabOrNil()
	{
		// tostring of the prefab ends in the UnityEngine.GameObject type, and a missing prefab
		// passes nil as the second callback argument.
		Assert.Equal(new object[] { "x", "Hero (UnityEngine.GameObject)", true }, lua.DoString(@"local p, prefab, missing
			gameObjManager:LoadPrefab('Hero', 'x', function(a, b) p, prefab = a, b end)
			gameObjManager:LoadPrefab('Missing', 'y', function(a, b) missing = b end)
			return p, tostring(prefab), missing == nil"));
	}

	[Fact]
	public void EventsReachTheControllerUntilRemoved()
	{
		// Ctrl's methods use self, so the listener has to call them with the controller given to
		// Init as the first argument.
		lua.DoString(@"Ctrl = {clicks = 0}
			function Ctrl:OnClick(go) self.clicks = self.clicks + 1; self.go = go end
			function Ctrl:OnPress(go, state) self.pressed = state end
			uiListener:Init(Ctrl, 'Main')
			uiListener:AddEventListener(button, Ctrl.OnClick, 'onClick')
			uiListener:AddEventListener(button, Ctrl.OnPress, 'onPress')");
		UIEventListener events = UIEventListener.Get(button);
		events.onClick(button);
		events.onPress(button, true);
		Assert.Equal(new object[] { 1.0, true, true, "Main" }, lua.DoString("return Ctrl.clicks, Ctrl.go == button, Ctrl.pressed, uiListener.ModuleName"));
		// LuaCtrl can be read, but assigning to it raises an error.
		Assert.Equal(true, Eval("return uiListener.LuaCtrl == Ctrl and not pcall(function() uiListener.LuaCtrl = 1 end)"));
		lua.DoString("uiListener:RemoveEventListener(button, 'onClick')");
		// Removing by name clears only that delegate; RemoveAllListeners clears the rest.
		Assert.Null(events.onClick);
		Assert.NotNull(events.onPress);
		lua.DoString("uiListener:RemoveAllListeners()");
		Assert.Null(events.onPress);
		Assert.Contains("unknown event name: onHover", (string)Eval("return select(2, pcall(uiListener.AddEventListener, uiListener, button, print, 'onHover'))"));
	}
}
