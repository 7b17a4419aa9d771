/*
 * Drives NetworkManager against a loopback TCP server on a port the system picks, with Lua's
 * Network table replaced by stubs that log each callback as one string. Each frame on the wire is
 * a four-byte big-endian length and then a body that starts with a four-byte big-endian protocol
 * id. Read and Echo handle that framing on the server side. Next runs zero-length frames until a
 * new log line appears, and tests move the timers forward by passing interval lengths to RunFrame.
 */
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LuaFramework;
using UnityEngine;
using Xunit;

public class NetTests : LuaTest
{
	readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);
	readonly NetworkManager network;
	int seen;

	public NetTests()
	{
		server.Start();
		network = new GameObject("GameManager").AddComponent<NetworkManager>();
		lua["networkManager"] = network;
		lua["port"] = ((IPEndPoint)server.LocalEndpoint).Port;
		// Each stub joins its name and arguments with spaces through tostring; table.pack counts
		// trailing nils, so an absent payload shows as 'nil'.
		lua.DoString(@"log = {}
			local function add(...)
				local t = table.pack(...)
				for i = 1, t.n do t[i] = tostring(t[i]) end
				log[#log + 1] = table.concat(t, ' ')
			end
			Network = {}
			for _, name in ipairs({'Start', 'Unload', 'OnSocket', 'OnJavaSocket', 'OnWWW'}) do
				Network[name] = function(...) add(name, ...) end
			end");
	}

	public override void Dispose()
	{
		// Network is shut down before the server stops and before the base disposes the Lua state
		// its callbacks log into.
		network.Unload();
		network.StopAllHeartPackage();
		server.Stop();
		base.Dispose();
	}

	// The next call that reached Network, running frames until it comes.
	string Next()
	{
		// Polls at most 500 times, 10 ms apart, and Lua numbers come back as double. On timeout
		// the index points past the log, so the result is null and the caller's assertion fails.
		for (int i = 0; i < 500 && (double)Eval("return #log") <= seen; i++)
		{
			MonoBehaviour.RunFrame(0);
			Thread.Sleep(10);
		}
		return (string)Eval("return log[" + ++seen + "]");
	}

	NetworkStream Connect()
	{
		lua.DoString("networkManager:SendConnect(1, '127.0.0.1', port)");
		NetworkStream stream = server.AcceptTcpClient().GetStream();
		stream.ReadTimeout = 5000;
		// An accepted connection is reported as protocol 101 with no payload.
		Assert.Equal("OnSocket 1 101 nil", Next());
		return stream;
	}

	// A frame as the server reads it: protocol id and body.
	static byte[] Read(NetworkStream stream)
	{
		byte[] head = new byte[4];
		stream.ReadExactly(head);
		byte[] message = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
		stream.ReadExactly(message);
		return message;
	}

	static void Echo(NetworkStream stream, byte[] message)
	{
		byte[] head = new byte[4];
		BinaryPrimitives.WriteInt32BigEndian(head, message.Length);
		stream.Write(head);
		stream.Write(message);
	}

	[Fact]
	public void MessageRoundTripAndDisconnect()
	{
		NetworkStream stream = Connect();
		Assert.Equal(true, Eval("return networkManager:CheckConnected(1)"));
		lua.DoString("networkManager:SendMyMessage(1, 7, 'hi')");
		byte[] message = Read(stream);
		// The body is the id 7 as four big-endian bytes followed by the raw text, with no separate
		// length for the text.
		Assert.Equal(new byte[] { 0, 0, 0, 7, (byte)'h', (byte)'i' }, message);
		Echo(stream, message);
		Assert.Equal("OnSocket 1 7 hi", Next());
		stream.Socket.Close();
		// Closing the server side gives event 103, and after that the id no longer counts as
		// connected.
		Assert.Equal("OnSocket 1 103 nil", Next());
		Assert.Equal(false, Eval("return networkManager:CheckConnected(1)"));
	}

	[Fact]
	public void JavaMessageRoundTrip()
	{
		NetworkStream stream = Connect();
		ByteBufferForJava buffer = new ByteBufferForJava();
		buffer.WriteInt(9);
		buffer.WriteBytes(Encoding.UTF8.GetBytes("java"));
		lua["buffer"] = buffer;
		lua.DoString("networkManager:SendMessageToJava(1, buffer)");
		Echo(stream, Read(stream));
		Assert.Equal("OnJavaSocket 1 9 java", Next());
	}

	[Fact]
	public void VoiceFrameHoldsTargetFormatAndPcm()
	{
		NetworkStream stream = Connect();
		lua["clip"] = new SoundManager.AudioClipData { samples = new float[] { 0f, 1f, -1f }, channels = 1, frequency = 8000 };
		lua.DoString("networkManager:SendVoiceMessage(clip, 'room', 1)");
		// Expected frame traced: id 106, length 4 and 'room', 8000 as 0x1f40, a 32-bit 1, then one
		// big-endian 16-bit value per sample, with 0f as 0, 1f as 0x7fff and -1f as 0x8001, so
		// samples are scaled by 32767.
		Assert.Equal(new byte[] { 0, 0, 0, 106, 0, 0, 0, 4, (byte)'r', (byte)'o', (byte)'o', (byte)'m', 0, 0, 0x1f, 0x40, 0, 0, 0, 1, 0, 0, 0x7f, 0xff, 0x80, 0x01 }, Read(stream));
	}

	[Fact]
	public void UnansweredHeartbeatsLoseTheSocketAndItReconnects()
	{
		NetworkStream stream = Connect();
		lua.DoString("networkManager:NeedSendAndRecieveHeartPackage(1) networkManager:NeedReconnect(1)");
		MonoBehaviour.RunFrame(NetworkManager.HeartBeatInterval);
		// MaxUnansweredHeartBeats + 1 heartbeats of id 104 go out, and only the first gets an
		// answer. The frame after the loop drops the socket (103), and NeedReconnect makes it
		// connect again (101).
		for (int beat = 0; beat <= NetworkManager.MaxUnansweredHeartBeats; beat++)
		{
			MonoBehaviour.RunFrame(NetworkManager.HeartBeatInterval);
			Assert.Equal(new byte[] { 0, 0, 0, 104 }, Read(stream));
			if (beat == 0) lua.DoString("LuaFramework.NetworkManager.ReceiveResponseHeartPackage(1)");
		}
		MonoBehaviour.RunFrame(NetworkManager.HeartBeatInterval);
		Assert.Equal("OnSocket 1 103 nil", Next());
		server.AcceptTcpClient();
		Assert.Equal("OnSocket 1 101 nil", Next());
	}

	[Fact]
	public void AskFramesGoOutUntilStopped()
	{
		NetworkStream stream = Connect();
		lua.DoString("networkManager:NeedSendAskMessage(1)");
		MonoBehaviour.RunFrame(NetworkManager.AskInterval);
		MonoBehaviour.RunFrame(NetworkManager.AskInterval);
		Assert.Equal(new byte[] { 0, 0, 0, 105 }, Read(stream));
		lua.DoString("networkManager:StopAskMessage(1)");
		MonoBehaviour.RunFrame(NetworkManager.AskInterval);
		MonoBehaviour.RunFrame(NetworkManager.AskInterval);
		lua.DoString("networkManager:SendMyMessage(1, 1, '')");
		// Getting the id 1 frame next shows that only one ask frame went out before StopAskMessage
		// and none after it.
		Assert.Equal(new byte[] { 0, 0, 0, 1 }, Read(stream));
	}

	[Fact]
	public void ClosedSocketIsForgottenWithoutAnEvent()
	{
		NetworkStream stream = Connect();
		Assert.Equal(new object[] { true, false, true }, lua.DoString(@"local before = networkManager:GetSocketById(1) ~= nil
			networkManager:NeedReconnect(1)
			networkManager:CloseSocket(1)
			LuaFramework.NetworkManager.AddEvent(9, 1, 'after')
			return before, networkManager:CheckConnected(1), networkManager:GetSocketById(1) == nil"));
		// Reading zero bytes means the client closed the connection. The injected AddEvent line
		// coming next shows CloseSocket queued neither a disconnect nor a reconnect.
		Assert.Equal(0, stream.Read(new byte[1]));
		Assert.Equal("OnSocket 9 1 after", Next());
	}

	[Fact]
	public void RefusedConnectGivesException()
	{
		server.Stop();
		lua.DoString("networkManager:SendConnect(1, '127.0.0.1', port)");
		// With no listener the connect fails, and event 102 carries the exception message.
		Assert.StartsWith("OnSocket 1 102 Connection refused", Next());
	}

	[Fact]
	public void WwwGetsPostsAndReportsErrors()
	{
		int port = ((IPEndPoint)server.LocalEndpoint).Port;
		// The TCP listener is stopped so the HTTP listener can take its port. The background loop
		// answers each request with its method and body.
		server.Stop();
		HttpListener http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		Task.Run(() =>
		{
			while (true)
			{
				HttpListenerContext context = http.GetContext();
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + ":" + body);
				context.Response.OutputStream.Write(answer);
				context.Response.Close();
			}
		});
		lua.DoString("url = 'http://127.0.0.1:' .. port .. '/' networkManager:WWW(url, 'g', nil)");
		Assert.Equal("OnWWW g GET: nil", Next());
		lua.DoString("networkManager:WWW(url, {}, 'data')");
		// A table param prints as its address, the POST body echoes back, and the error slot is
		// nil.
		Assert.Matches("^OnWWW table: \\w+ POST:data nil$", Next());
		http.Stop();
		lua.DoString("networkManager:WWW(url, 'r', '')");
		// Once HTTP has stopped, the callback gets nil text and the error message instead.
		Assert.StartsWith("OnWWW r nil Connection refused", Next());
	}

	[Fact]
	public void CallMethodOnInitAndUnload()
	{
		// CallMethod returns the Lua function's results as an array, with the number 3 as a
		// double, and nil when Network has no such function.
		Assert.Equal(new object[] { 3.0, "x", true }, lua.DoString(@"function Network.Sum(a, b) return a + b, 'x' end
			local r = networkManager:CallMethod('Sum', 1, 2)
			return r[1], r[2], networkManager:CallMethod('Missing') == nil"));
		Connect();
		lua.DoString("networkManager:OnInit() networkManager:Unload()");
		// Connect already used up the 101 line, so Start and Unload are the next two lines; after
		// Unload the socket no longer counts as connected.
		Assert.Equal(new List<string> { "Start", "Unload" }, new List<string> { Next(), Next() });
		Assert.Equal(false, Eval("return networkManager:CheckConnected(1)"));
	}
}
