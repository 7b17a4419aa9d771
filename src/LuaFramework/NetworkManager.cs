using LuaInterface;

namespace LuaFramework
{
	// The game's sockets and HTTP requests, and the bridge that hands their events to the Lua table Network.
	public class NetworkManager : Manager
	{
		public void OnInit()
		{
		}

		public void Unload()
		{
		}

		public object[] CallMethod(string func, params object[] args)
		{
			return null;
		}

		public static void AddEvent(int socketId, int protocol, object data)
		{
		}

		public static void AddEventForJava(int socketId, int protocol, object data)
		{
		}

		public void SendConnect(int id, string host, int port)
		{
		}

		public SocketClient GetSocketById(int id)
		{
			return null;
		}

		public bool CheckConnected(int id)
		{
			return false;
		}

		public void CloseSocket(int id)
		{
		}

		public void SendMyMessage(int id, int protocol, LuaByteBuffer buffer)
		{
		}

		public void SendMessageToJava(int id, ByteBufferForJava buffer)
		{
		}

		public void SendVoiceMessage(SoundManager.AudioClipData clip, string target, int id)
		{
		}

		public void NeedSendAndRecieveHeartPackage(int id)
		{
		}

		public static void ReceiveResponseHeartPackage(int id)
		{
		}

		public void StopHeartPackage(int id)
		{
		}

		public void StopAllHeartPackage()
		{
		}

		public void NeedSendAskMessage(int id)
		{
		}

		public void StopAskMessage(int id)
		{
		}

		public void NeedReconnect(int id)
		{
		}

		public void WWW(string url, object param, byte[] postData)
		{
		}
	}
}
