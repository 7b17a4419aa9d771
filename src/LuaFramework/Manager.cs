namespace LuaFramework
{
	// The base of the game's managers, components of the "GameManager" GameObject.
	public class Manager : Base
	{
	}
}
