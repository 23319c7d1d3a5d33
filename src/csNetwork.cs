// csNetwork: the game's own TCP client to the game server, written from its callers.
// One connection; frames are an int32 length then a body (int32 kind + fields, little-endian, strings as int32 length + UTF-8).
// A receive thread hands relayed game messages to csGame.netMsgs / netVoice / cbOnTextMessage, request replies (csTextFile)
// and server pushes to the main thread through csGame.theGame.RunOnUIThread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class csNetwork
{
	public enum ContentsType { Text = 0, Voice = 1 }

	/// <summary>A game message relayed from the opponent (csBoard.MSG_TYPE and its parameters).</summary>
	public class typeNotify
	{
		public int nNotifyType, nParam1, nParam2, nParam3;
		public int nFrom;
		public byte[] data;
	}

	public const int PUSH_MATCHED = 1, PUSH_OPPONENT_LEFT = 2;
	const int K_REQ = 1, K_REPLY = 2, K_TALK = 3, K_CONTENT = 4, K_PING = 5, K_PONG = 6, K_PUSH = 7;
	const int PING_PERIOD_MS = 2000;

	string strAddress;
	TcpClient client;
	NetworkStream stream;
	Thread thRecv;
	Timer timerPing;
	volatile bool bConnected, bClosing;
	CriticalSection csSend = new CriticalSection();		// one frame at a time on the stream
	CriticalSection csState = new CriticalSection();	// pending requests and ping figures
	Dictionary<int, Action<csTextFile>> pending = new Dictionary<int, Action<csTextFile>>();
	int nLastReq;
	Stopwatch watch = Stopwatch.StartNew();
	long tPingSent = -1;
	float fLastPing;
	float[] pings = new float[8];
	int nPings;
	byte[] msg;			// current pushed message, read on the main thread by ReadInt/ReadString
	int nPos;

	public csNetwork(string strAddress)
	{
		this.strAddress = strAddress;
	}

	/// <summary>TCP connect to "host:port" (or "port" on loopback) and start the receive thread.</summary>
	public bool Connect()
	{
		if (bConnected)
			return true;
		string host = "127.0.0.1";
		string s = strAddress ?? string.Empty;
		int i = s.IndexOf("://");
		if (i >= 0)
			s = s.Substring(i + 3);
		s = s.TrimEnd('/');
		i = s.LastIndexOf(':');
		if (i >= 0) {
			host = s.Substring(0, i);
			s = s.Substring(i + 1);
		}
		int port;
		if (!int.TryParse(s, out port))
			return false;
		try {
			client = new TcpClient();
			client.NoDelay = true;
			client.Connect(host, port);
			stream = client.GetStream();
		} catch (Exception) {
			client = null;
			return false;
		}
		bClosing = false;
		bConnected = true;
		thRecv = new Thread(ReceiveLoop);
		thRecv.IsBackground = true;
		thRecv.Start();
		timerPing = new Timer(delegate(object o) { SendPing(); }, null, 0, PING_PERIOD_MS);
		return true;
	}

	public void Close()
	{
		bClosing = true;
		Drop();
	}

	void Drop()
	{
		bConnected = false;
		Timer t = Interlocked.Exchange(ref timerPing, null);
		if (t != null)
			t.Dispose();
		try { if (client != null) client.Close(); } catch (Exception) { }
	}

	public bool isConnected()
	{
		return bConnected;
	}

	/// <summary>Average of the last round trips, in seconds.</summary>
	public float getAvgPing()
	{
		csState.Enter();
		try {
			int n = Math.Min(nPings, pings.Length);
			float sum = 0;
			for (int i = 0; i < n; i++)
				sum += pings[i];
			return n == 0 ? 0 : sum / n;
		} finally { csState.Leave(); }
	}

	/// <summary>The last round trip in seconds, or the wait of the unanswered ping when that is longer.</summary>
	public float getCurPingTime()
	{
		csState.Enter();
		try {
			float f = fLastPing;
			if (tPingSent >= 0)
				f = Math.Max(f, (float)(watch.ElapsedTicks - tPingSent) / Stopwatch.Frequency);
			return f;
		} finally { csState.Leave(); }
	}

	//------------------------------------------------ sending

	/// <summary>A game message for the opponent; bForce also echoes it back to this client.</summary>
	public void Talk(int nType, int p1 = 0, int p2 = 0, int p3 = 0, byte[] data = null, bool bForce = false)
	{
		Frame w = new Frame(K_TALK);
		w.Int(nType); w.Int(p1); w.Int(p2); w.Int(p3); w.Bytes(data); w.Int(bForce ? 1 : 0);
		Send(w);
	}

	/// <summary>Chat text or voice for the opponent.</summary>
	public void Talk(int nType, int rid, ContentsType ct, byte[] data)
	{
		Frame w = new Frame(K_CONTENT);
		w.Int(nType); w.Int(rid); w.Int((int)ct); w.Bytes(data);
		Send(w);
	}

	/// <summary>Sends a command with int/long/string arguments; the reply text comes to cb as a csTextFile on
	/// the main thread (an empty one when the connection is lost first).</summary>
	public void Request(string strCommand, Action<csTextFile> cb, params object[] args)
	{
		Frame w = new Frame(K_REQ);
		csState.Enter();
		int id = ++nLastReq;
		pending[id] = cb;
		csState.Leave();
		w.Int(id);
		w.Str(strCommand);
		w.Int(args == null ? 0 : args.Length);
		if (args != null)
			foreach (object a in args) {
				if (a is long) { w.Byte('L'); w.Long((long)a); }
				else if (a is int || a is Enum || a is short || a is byte) { w.Byte('I'); w.Int(Convert.ToInt32(a)); }
				else if (a is bool) { w.Byte('I'); w.Int((bool)a ? 1 : 0); }
				else { w.Byte('S'); w.Str(a == null ? string.Empty : a.ToString()); }
			}
		if (!Send(w))
			Complete(id, null);
	}

	void SendPing()
	{
		csState.Enter();
		long now = watch.ElapsedTicks;
		bool bDue = tPingSent < 0 || now - tPingSent > Stopwatch.Frequency * 10;
		if (bDue)
			tPingSent = now;
		csState.Leave();
		if (bDue) {
			Frame w = new Frame(K_PING);
			w.Long(now);
			Send(w);
		}
	}

	bool Send(Frame w)
	{
		if (!bConnected)
			return false;
		byte[] buf = w.ToArray();
		csSend.Enter();
		try {
			stream.Write(buf, 0, buf.Length);
			return true;
		} catch (Exception) {
			Drop();		// the receive thread notices and reports the loss
			return false;
		} finally { csSend.Leave(); }
	}

	//------------------------------------------------ receiving

	void ReceiveLoop()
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
				Dispatch(body);
			}
		} catch (Exception) {
		}
		Drop();
		List<int> ids;
		csState.Enter();
		ids = new List<int>(pending.Keys);
		csState.Leave();
		foreach (int id in ids)
			Complete(id, null);
		if (!bClosing)
			UI(delegate() { csGame.theGame.OnDisconnected(); });
	}

	bool ReadFully(byte[] buf)
	{
		int n = 0;
		while (n < buf.Length) {
			int r = stream.Read(buf, n, buf.Length - n);
			if (r <= 0)
				return false;
			n += r;
		}
		return true;
	}

	void Dispatch(byte[] body)
	{
		int pos = 4;
		switch (BitConverter.ToInt32(body, 0)) {
		case K_REPLY:
			int id = GetInt(body, ref pos);
			Complete(id, GetStr(body, ref pos));
			break;
		case K_TALK:
			typeNotify notify = new typeNotify();
			notify.nFrom = GetInt(body, ref pos);
			notify.nNotifyType = GetInt(body, ref pos);
			notify.nParam1 = GetInt(body, ref pos);
			notify.nParam2 = GetInt(body, ref pos);
			notify.nParam3 = GetInt(body, ref pos);
			notify.data = GetBytes(body, ref pos);
			csGame.netMsgs.Enqueue(notify);
			break;
		case K_CONTENT:
			GetInt(body, ref pos);
			int rid = GetInt(body, ref pos);
			ContentsType ct = (ContentsType)GetInt(body, ref pos);
			byte[] data = GetBytes(body, ref pos);
			if (ct == ContentsType.Voice)
				csGame.netVoice.Enqueue(new VoiceMessage(rid, data));
			else
				UI(delegate() {
					OnTextMessage cb = csGame.cbOnTextMessage;
					if (cb != null)
						cb(rid, data);
				});
			break;
		case K_PONG:
			long t = BitConverter.ToInt64(body, pos);
			csState.Enter();
			fLastPing = (float)(watch.ElapsedTicks - t) / Stopwatch.Frequency;
			pings[nPings++ % pings.Length] = fLastPing;
			tPingSent = -1;
			csState.Leave();
			break;
		case K_PUSH:
			int nType = GetInt(body, ref pos);
			int nAt = pos;
			UI(delegate() {
				msg = body;
				nPos = nAt;
				csGame.theGame.OnServerMessage(nType, this);
			});
			break;
		}
	}

	void Complete(int id, string text)
	{
		Action<csTextFile> cb;
		csState.Enter();
		if (pending.TryGetValue(id, out cb))
			pending.Remove(id);
		csState.Leave();
		if (cb == null)
			return;
		csTextFile f = new csTextFile();
		f.Parse(text);
		UI(delegate() { cb(f); });
	}

	static void UI(csGameHelper._runOnUIthread proc)
	{
		if (csGame.theGame != null)
			csGame.theGame.RunOnUIThread(proc);
	}

	//------------------------------------------------ reading the current pushed message

	public int ReadInt()
	{
		return msg == null ? 0 : GetInt(msg, ref nPos);
	}

	public long ReadLong()
	{
		if (msg == null || nPos + 8 > msg.Length)
			return 0;
		nPos += 8;
		return BitConverter.ToInt64(msg, nPos - 8);
	}

	public string ReadString()
	{
		return msg == null ? string.Empty : GetStr(msg, ref nPos);
	}

	static int GetInt(byte[] b, ref int pos)
	{
		if (pos + 4 > b.Length)
			return 0;
		pos += 4;
		return BitConverter.ToInt32(b, pos - 4);
	}

	static byte[] GetBytes(byte[] b, ref int pos)
	{
		int n = GetInt(b, ref pos);
		if (n < 0 || pos + n > b.Length)
			return null;
		byte[] r = new byte[n];
		Buffer.BlockCopy(b, pos, r, 0, n);
		pos += n;
		return r;
	}

	static string GetStr(byte[] b, ref int pos)
	{
		byte[] r = GetBytes(b, ref pos);
		return r == null ? string.Empty : Encoding.UTF8.GetString(r);
	}

	/// <summary>Builds one frame: length, kind, fields.</summary>
	class Frame
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw;
		public Frame(int kind) { bw = new BinaryWriter(ms); bw.Write(0); bw.Write(kind); }
		public void Int(int v) { bw.Write(v); }
		public void Long(long v) { bw.Write(v); }
		public void Byte(char c) { bw.Write((byte)c); }
		public void Bytes(byte[] b) { bw.Write(b == null ? -1 : b.Length); if (b != null) bw.Write(b); }
		public void Str(string s) { Bytes(Encoding.UTF8.GetBytes(s ?? string.Empty)); }
		public byte[] ToArray()
		{
			bw.Flush();
			byte[] r = ms.ToArray();
			BitConverter.GetBytes(r.Length - 4).CopyTo(r, 0);
			return r;
		}
	}

	//------------------------------------------------ CRC-32

	static uint[] crcTable;

	/// <summary>CRC-32 (IEEE, reflected 0xEDB88320) of len bytes from offset; seed is the starting register
	/// (0xFFFFFFFF for the standard value), the result is inverted as usual.</summary>
	public static int crc(byte[] buf, int offset, int len, uint seed)
	{
		if (crcTable == null) {
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++) {
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				t[n] = c;
			}
			crcTable = t;
		}
		uint r = seed;
		for (int i = offset; i < offset + len; i++)
			r = crcTable[(r ^ buf[i]) & 0xFF] ^ (r >> 8);
		return unchecked((int)(r ^ 0xFFFFFFFF));
	}
}
