// Stand-in for the game's server: a console program on the loopback address that speaks csNetwork's protocol:
// length-prefixed binary frames over TCP; request replies are csTextFile text.
// Usage: ChessServer [host:port | port] [first account number]   (defaults 127.0.0.1:7777, 1001)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Accepts connections and runs each as a Session on its own background thread, all sharing one
/// Lobby. A frame is a 4-byte length, then a body starting with its kind; a length under 4 or over
/// 16 MiB, or a short read, ends the session and calls Lobby.OnLeave. Requests are answered with
/// their id and the Lobby's text, talk and content go through Lobby.Relay, and pings come back as
/// pongs. Writer fills in the length prefix only in ToArray.
/// </summary>
public static class Program
{
	const int K_REQ = 1, K_REPLY = 2, K_TALK = 3, K_CONTENT = 4, K_PING = 5, K_PONG = 6, K_PUSH = 7;

	static int Main(string[] args)
	{
		string host = "127.0.0.1", s = args.Length > 0 ? args[0] : "7777";
		int i = s.LastIndexOf(':');
		if (i >= 0) { host = s.Substring(0, i); s = s.Substring(i + 1); }
		int port, firstRid = 1001;
		if (!int.TryParse(s, out port) || args.Length > 1 && !int.TryParse(args[1], out firstRid)) {
			Console.Error.WriteLine("usage: ChessServer [host:port | port] [first account number]");
			return 2;
		}
		TcpListener listener = new TcpListener(IPAddress.Parse(host == "localhost" ? "127.0.0.1" : host), port);
		listener.Start();
		Console.WriteLine("ChessServer ready on {0}:{1}", host, ((IPEndPoint)listener.LocalEndpoint).Port);
		Lobby lobby = new Lobby(firstRid);
		while (true) {
			Session c = new Session(listener.AcceptTcpClient(), lobby);
			Thread t = new Thread(c.Run);
			t.IsBackground = true;
			t.Start();
		}
	}

	/// <summary>One client connection: reads frames, answers requests, relays talk through the lobby.</summary>
	public class Session
	{
		TcpClient tcp;
		Stream stream;
		Lobby lobby;
		object sendLock = new object();
		public int RID;

		public Session(TcpClient tcp, Lobby lobby) { this.tcp = tcp; this.lobby = lobby; tcp.NoDelay = true; stream = tcp.GetStream(); }

		public void Run()
		{
			try {
				byte[] head = new byte[4];
				while (ReadFully(head)) {
					int len = BitConverter.ToInt32(head, 0);
					if (len < 4 || len > 16 << 20)
						break;
					byte[] body = new byte[len];
					if (!ReadFully(body))
						break;
					Handle(new Reader(body));
				}
			} catch (IOException) {
			} catch (ObjectDisposedException) {
			}
			tcp.Close();
			lobby.OnLeave(this);
		}

		bool ReadFully(byte[] b)
		{
			for (int n = 0, r; n < b.Length; n += r)
				if ((r = stream.Read(b, n, b.Length - n)) <= 0)
					return false;
			return true;
		}

		void Handle(Reader r)
		{
			switch (r.Int()) {
			case K_REQ:
				int id = r.Int();
				string cmd = r.Str();
				object[] a = new object[Math.Max(0, r.Int())];
				for (int i = 0; i < a.Length; i++) {
					char tag = (char)r.Byte();
					a[i] = tag == 'S' ? (object)r.Str() : tag == 'L' ? (object)r.Long() : (object)r.Int();
				}
				string reply = lobby.Request(this, cmd, a);
				Console.WriteLine("[{0}] {1}({2}) -> {3}", RID, cmd, string.Join(",", a), reply.Split('\n')[0]);
				Send(new Writer(K_REPLY).Int(id).Str(reply));
				break;
			case K_TALK:
				int type = r.Int(), p1 = r.Int(), p2 = r.Int(), p3 = r.Int();
				byte[] data = r.Bytes();
				bool bForce = r.Int() != 0;
				Writer w = new Writer(K_TALK).Int(RID).Int(type).Int(p1).Int(p2).Int(p3).Bytes(data);
				lobby.Relay(this, w);
				if (bForce)
					Send(w);
				break;
			case K_CONTENT:
				lobby.Relay(this, new Writer(K_CONTENT).Int(r.Int()).Int(r.Int()).Int(r.Int()).Bytes(r.Bytes()));
				break;
			case K_PING:
				Send(new Writer(K_PONG).Long(r.Long()));
				break;
			}
		}

		public void Send(Writer w)
		{
			byte[] b = w.ToArray();
			lock (sendLock) {
				try { stream.Write(b, 0, b.Length); } catch (Exception) { tcp.Close(); }
			}
		}

		public void Push(int type, Action<Writer> fill)
		{
			Writer w = new Writer(K_PUSH).Int(type);
			fill(w);
			Send(w);
		}
	}

	public class Reader
	{
		byte[] b;
		int pos;
		public Reader(byte[] b) { this.b = b; }
		public int Int() { pos += 4; return pos <= b.Length ? BitConverter.ToInt32(b, pos - 4) : 0; }
		public long Long() { pos += 8; return pos <= b.Length ? BitConverter.ToInt64(b, pos - 8) : 0; }
		public byte Byte() { return pos < b.Length ? b[pos++] : (byte)0; }
		public byte[] Bytes()
		{
			int n = Int();
			if (n < 0 || pos + n > b.Length)
				return null;
			byte[] r = new byte[n];
			Buffer.BlockCopy(b, pos, r, 0, n);
			pos += n;
			return r;
		}
		public string Str() { byte[] r = Bytes(); return r == null ? string.Empty : Encoding.UTF8.GetString(r); }
	}

	public class Writer
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw;
		public Writer(int kind) { bw = new BinaryWriter(ms); bw.Write(0); bw.Write(kind); }
		public Writer Int(int v) { bw.Write(v); return this; }
		public Writer Long(long v) { bw.Write(v); return this; }
		public Writer Bytes(byte[] d) { bw.Write(d == null ? -1 : d.Length); if (d != null) bw.Write(d); return this; }
		public Writer Str(string s) { return Bytes(Encoding.UTF8.GetBytes(s ?? string.Empty)); }
		public byte[] ToArray()
		{
			bw.Flush();
			byte[] r = ms.ToArray();
			BitConverter.GetBytes(r.Length - 4).CopyTo(r, 0);
			return r;
		}
	}
}
