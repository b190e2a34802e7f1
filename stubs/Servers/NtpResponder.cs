// Stand-in for the internet time servers that CsConst.NTP_HOST_LIST names (SNTP over UDP, port
// CsConst.NTP_PORT): answers each client request on 127.0.0.1 with this machine's clock.
// Started by the tests; Answered counts the answers sent.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class NtpResponder : IDisposable
{
	static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	readonly UdpClient udp;
	public int Answered;

	public NtpResponder(int port)
	{
		udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				IPEndPoint from = null;
				byte[] q = udp.Receive(ref from);
				if (q.Length < 48 || (q[0] & 7) != 3)   // mode 3: client
					continue;
				byte[] a = new byte[48];
				a[0] = (byte)((q[0] & 0x38) | 4);       // leap 0, the client's version, mode 4: server
				a[1] = 1;                               // stratum 1: a reference clock
				Array.Copy(q, 40, a, 24, 8);            // originate = the client's transmit time
				Stamp(a, 32);                           // receive
				Stamp(a, 40);                           // transmit
				Interlocked.Increment(ref Answered);   // counted before the client can read the answer
				udp.Send(a, a.Length, from);
			}
		}
		catch (ObjectDisposedException) { }
		catch (SocketException) { }
	}

	// seconds since 1900 and the fraction of a second, big-endian
	static void Stamp(byte[] a, int at)
	{
		TimeSpan t = DateTime.UtcNow - Epoch;
		ulong v = ((ulong)(t.Ticks / TimeSpan.TicksPerSecond) << 32) | (ulong)((t.Ticks % TimeSpan.TicksPerSecond << 32) / TimeSpan.TicksPerSecond);
		for (int i = 0; i < 8; i++)
			a[at + i] = (byte)(v >> (56 - 8 * i));
	}

	public void Dispose()
	{
		udp.Close();
	}
}
