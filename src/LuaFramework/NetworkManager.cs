using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
	// The game's sockets and HTTP requests, and the bridge that hands their events to the Lua table Network.
	public class NetworkManager : Manager
	{
		// Protocol ids of the manager's own events and frames.
		public const int Connect = 101;
		public const int Exception = 102;
		public const int Disconnect = 103;
		public const int HeartBeat = 104;
		public const int Ask = 105;
		public const int Voice = 106;
		// Seconds of game time between heartbeats and between ask frames, and the unanswered beats in a row that lose a socket.
		public const float HeartBeatInterval = 5f;
		public const float AskInterval = 10f;
		public const int MaxUnansweredHeartBeats = 3;

		// Functions of Network to call with their arguments, in the order they came, from any thread.
		static readonly ConcurrentQueue<(string, object[])> events = new ConcurrentQueue<(string, object[])>();
		// By socket id: the game time of the next heartbeat, and the beats sent since the last answer.
		static readonly Dictionary<int, (float next, int unanswered)> hearts = new Dictionary<int, (float, int)>();
		static readonly HttpClient http = new HttpClient();
		readonly Dictionary<int, SocketClient> sockets = new Dictionary<int, SocketClient>();
		readonly Dictionary<int, float> asks = new Dictionary<int, float>();
		readonly HashSet<int> reconnects = new HashSet<int>();

		public void OnInit() => CallMethod("Start");

		public void Unload()
		{
			CallMethod("Unload");
			foreach (int id in sockets.Keys.ToArray()) CloseSocket(id);
		}

		// Network[func](...)'s results, or null when there is no such function.
		public object[] CallMethod(string func, params object[] args) => LuaState.Main?.Call("Network." + func, args);

		public static void AddEvent(int socketId, int protocol, object data) => events.Enqueue(("OnSocket", new object[] { socketId, protocol, data }));

		public static void AddEventForJava(int socketId, int protocol, object data) => events.Enqueue(("OnJavaSocket", new object[] { socketId, protocol, data }));

		void Update()
		{
			while (events.TryDequeue(out (string func, object[] args) e))
			{
				CallMethod(e.func, e.args);
				if (e.func == "OnSocket" && Disconnect.Equals(e.args[1]) && reconnects.Contains((int)e.args[0]) && sockets.TryGetValue((int)e.args[0], out SocketClient lost))
				{
					SendConnect(lost.id, lost.host, lost.port);
				}
			}
			foreach (int id in hearts.Keys.ToArray())
			{
				(float next, int unanswered) = hearts[id];
				if (Time.time < next || !CheckConnected(id)) continue;
				if (unanswered < MaxUnansweredHeartBeats)
				{
					Send(id, HeartBeat, new byte[0]);
					unanswered++;
				}
				else
				{
					sockets[id].Close();
					AddEvent(id, Disconnect, null);
					unanswered = 0;
				}
				hearts[id] = (Time.time + HeartBeatInterval, unanswered);
			}
			foreach (int id in asks.Keys.ToArray())
			{
				if (Time.time < asks[id] || !CheckConnected(id)) continue;
				Send(id, Ask, new byte[0]);
				asks[id] = Time.time + AskInterval;
			}
		}

		public void SendConnect(int id, string host, int port)
		{
			CloseSocket(id);
			sockets[id] = new SocketClient(id, host, port);
		}

		public SocketClient GetSocketById(int id) => sockets.TryGetValue(id, out SocketClient socket) ? socket : null;

		public bool CheckConnected(int id) => GetSocketById(id)?.IsConnected == true;

		public void CloseSocket(int id)
		{
			GetSocketById(id)?.Close();
			sockets.Remove(id);
		}

		void Send(int id, int protocol, byte[] body)
		{
			ByteBufferForJava message = new ByteBufferForJava();
			message.WriteInt(protocol);
			message.WriteBytes(body);
			sockets[id].Send(message.ToBytes());
		}

		public void SendMyMessage(int id, int protocol, LuaByteBuffer buffer) => Send(id, protocol, buffer.buffer);

		public void SendMessageToJava(int id, ByteBufferForJava buffer)
		{
			sockets[id].isJava = true;
			sockets[id].Send(buffer.ToBytes());
		}

		// The body: the target's UTF-8 bytes behind their length, the frequency, the channels, then the samples as 16-bit PCM.
		public void SendVoiceMessage(SoundManager.AudioClipData clip, string target, int id)
		{
			ByteBufferForJava body = new ByteBufferForJava();
			byte[] name = Encoding.UTF8.GetBytes(target);
			body.WriteInt(name.Length);
			body.WriteBytes(name);
			body.WriteInt(clip.frequency);
			body.WriteInt(clip.channels);
			foreach (float sample in clip.samples) body.WriteShort((short)(System.Math.Clamp(sample, -1f, 1f) * short.MaxValue));
			Send(id, Voice, body.ToBytes());
		}

		public void NeedSendAndRecieveHeartPackage(int id) => hearts[id] = (Time.time + HeartBeatInterval, 0);

		public static void ReceiveResponseHeartPackage(int id)
		{
			if (hearts.TryGetValue(id, out (float next, int unanswered) heart)) hearts[id] = (heart.next, 0);
		}

		public void StopHeartPackage(int id) => hearts.Remove(id);

		public void StopAllHeartPackage() => hearts.Clear();

		public void NeedSendAskMessage(int id) => asks[id] = Time.time + AskInterval;

		public void StopAskMessage(int id) => asks.Remove(id);

		public void NeedReconnect(int id) => reconnects.Add(id);

		// POSTs postData when there is any, else GETs; Network.OnWWW(param, text, error) gets the outcome.
		public void WWW(string url, object param, byte[] postData)
		{
			Task.Run(async () =>
			{
				string text = null, error = null;
				try
				{
					HttpResponseMessage response = postData == null || postData.Length == 0 ? await http.GetAsync(url) : await http.PostAsync(url, new ByteArrayContent(postData));
					text = await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
				}
				catch (System.Exception e)
				{
					error = e.Message;
				}
				events.Enqueue(("OnWWW", new object[] { param, text, error }));
			});
		}
	}
}
