namespace LuaFramework
{
	public class SoundManager : Manager
	{
		// A recorded clip: samples from -1 to 1, interleaved by channel, and the frequency in Hz.
		public class AudioClipData
		{
			public float[] samples;
			public int channels;
			public int frequency;
		}
	}
}
