/*
 * Checks from Lua that the bound wrap types exist and behave: argument errors from wrapped methods
 * can be caught with pcall, sliders compare and print like Unity objects, and LocalData keeps
 * items per key, persists them across Lua states and can be wiped.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BindingTests : LuaTest
{
	[Fact]
	public void WrapsAreReachableAndTheirErrorsArePcallable()
	{
		Assert.Equal(true, Eval("return LuaFramework.NetworkManager ~= nil and LuaFramework.GameObjManager ~= nil and LuaFramework.LocalData ~= nil and LuaFramework.LuaUIEventListener ~= nil and UISlider ~= nil"));
		lua["nm"] = new GameObject("GameManager").AddComponent<LuaFramework.NetworkManager>();
		// Passing only self gives a one-argument call that no overload accepts; the error text is
		// the second value pcall returns.
		Assert.Contains("no overload for method takes '1' arguments", (string)Eval("return select(2, pcall(nm.CheckConnected, nm))"));
		Assert.Contains("number expected, got string", (string)Eval("return select(2, pcall(nm.CheckConnected, nm, 'x'))"));
		// A LocalData passed as self to a NetworkManager method fails the type check on argument
		// one.
		Assert.Contains("bad argument #1", (string)Eval("return select(2, pcall(nm.OnInit, LuaFramework.LocalData.New()))"));
		Assert.Equal(false, Eval("return nm:CheckConnected(1)"));
	}

	[Fact]
	public void SliderComparesAndPrintsAsAUnityObject()
	{
		lua["a"] = new GameObject("a").AddComponent<UISlider>();
		lua["b"] = new GameObject("b").AddComponent<UISlider>();
		Assert.Equal(new object[] { false, true, "a (UISlider)" }, lua.DoString("return a == b, a == a, tostring(a)"));
	}

	[Fact]
	public void LocalDataKeepsItemsUnderTheirKey()
	{
		lua.DoString(@"local D = LuaFramework.LocalData
			D.SetDataKey('player1')
			D.Set_Item('gold', 100)
			D.Set_Item('name', 'x')
			D.Set_Item('name', nil)
			D.SaveData()");
		// Stored numbers come back as strings, and setting nil removes the item, so it reads the
		// same as a key that was never set.
		Assert.Equal(new object[] { "100", null, null }, lua.DoString("local D = LuaFramework.LocalData return D.Get_Item('gold'), D.Get_Item('name'), D.Get_Item('never')"));
		using (LuaInterface.LuaState fresh = new LuaInterface.LuaState())
		{
			// A separately bound state sees the saved data: player2 has no gold, and switching
			// back to player1 finds it.
			LuaBinder.Bind(fresh);
			Assert.Equal(new object[] { null, "100" }, fresh.DoString(@"local D = LuaFramework.LocalData
				D.SetDataKey('player2')
				local other = D.Get_Item('gold')
				D.SetDataKey('player1')
				return other, D.Get_Item('gold')"));
		}
		lua.DoString("LuaFramework.LocalData.CleanLocalData()");
		Assert.Null(Eval("return LuaFramework.LocalData.Get_Item('gold')"));
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath));
	}

	[Fact]
	public void LocalDataNewTakesNoArguments()
	{
		Assert.Equal(true, Eval("return getmetatable(LuaFramework.LocalData.New()) == LuaFramework.LocalData"));
		Assert.Contains("invalid arguments to ctor method", (string)Eval("return select(2, pcall(LuaFramework.LocalData.New, 1))"));
	}
}
