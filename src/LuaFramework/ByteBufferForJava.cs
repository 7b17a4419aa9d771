namespace LuaFramework
{
	// A message for the game's Java server, written in Java's byte order: its protocol id first, then its body.
	public class ByteBufferForJava
	{
	}
}
