using System.Buffers.Binary;
using System.Net.Sockets;
using System.Threading;
using LuaFramework;
using LuaInterface;

// One of the game's sockets: it connects and reads frames on a thread of its own, and queues what
// happens through NetworkManager. A frame: int32 length of what follows, int32 protocol id, body.
public class SocketClient
{
	public readonly int id;
	public readonly string host;
	public readonly int port;
	// Once the socket has carried a Java message, the frames it receives go to AddEventForJava.
	public volatile bool isJava;
	readonly TcpClient client = new TcpClient();
	volatile bool connected;
	volatile bool closed;

	public SocketClient(int id, string host, int port)
	{
		this.id = id;
		this.host = host;
		this.port = port;
		new Thread(Run) { IsBackground = true }.Start();
	}

	public bool IsConnected => connected && !closed;

	void Run()
	{
		try
		{
			client.Connect(host, port);
		}
		catch (System.Exception e)
		{
			Report(NetworkManager.Exception, e.Message);
			return;
		}
		connected = true;
		Report(NetworkManager.Connect, null);
		try
		{
			NetworkStream stream = client.GetStream();
			byte[] head = new byte[8];
			while (true)
			{
				stream.ReadExactly(head);
				byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head) - 4];
				stream.ReadExactly(body);
				int protocol = BinaryPrimitives.ReadInt32BigEndian(new System.ReadOnlySpan<byte>(head, 4, 4));
				if (isJava) NetworkManager.AddEventForJava(id, protocol, new LuaByteBuffer(body));
				else NetworkManager.AddEvent(id, protocol, new LuaByteBuffer(body));
			}
		}
		catch (System.Exception)
		{
			connected = false;
			Report(NetworkManager.Disconnect, null);
		}
	}

	// A socket closed on purpose reports nothing.
	void Report(int protocol, object data)
	{
		if (!closed) NetworkManager.AddEvent(id, protocol, data);
	}

	// Sends the message (protocol id and body) in one frame behind its length.
	public void Send(byte[] message)
	{
		ByteBufferForJava frame = new ByteBufferForJava();
		frame.WriteInt(message.Length);
		frame.WriteBytes(message);
		client.GetStream().Write(frame.ToBytes());
	}

	public void Close()
	{
		closed = true;
		connected = false;
		client.Dispose();
	}
}
