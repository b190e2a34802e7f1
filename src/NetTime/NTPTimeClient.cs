/*
 * Asks each configured time server in turn over UDP, with one deadline shared by all of them, and
 * returns the first valid server transmit time in local time. A failure or malformed reply moves
 * on to the next host; once the deadline passes or the list runs out, the local clock is returned.
 */
using System;
using System.Net.Sockets;

namespace NetTime
{
	/// <summary>
	/// SNTP 客户端：向 CsConst.NTP_HOST_LIST 的时间服务器（NTP_PORT）取网络时间，
	/// 全部在 TIME_TIMEOUT 秒内；没有服务器应答时用本机时间（调用者不捕获异常）。
	/// </summary>
	public static class NTPTimeClient
	{
		private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <returns>网络时间（本地时区）</returns>
		public static DateTime GetInternetTime()
		{
			DateTime deadline = DateTime.UtcNow.AddSeconds(CsConst.TIME_TIMEOUT);
			foreach (string host in CsConst.NTP_HOST_LIST)
			{
				// Each host gets only the time still left, so a host that times out leaves less
				// for the next.
				int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
				if (left <= 0)
				{
					break;
				}
				try
				{
					using (UdpClient udp = new UdpClient())
					{
						udp.Client.ReceiveTimeout = left;
						udp.Connect(host, CsConst.NTP_PORT);
						// 48 字节请求：LI 0，版本 3，模式 client
						byte[] packet = new byte[48];
						packet[0] = (byte)((3 << 3) | ((int)_Mode.Client + 1));
						udp.Send(packet, packet.Length);
						System.Net.IPEndPoint from = null;
						byte[] answer = udp.Receive(ref from);
						if (answer.Length < 48 || (answer[0] & 7) != (int)_Mode.Server + 1)
						{
							continue;
						}
						// 发送时间戳（第 40 字节起）：1900 年起的秒数与小数部分，大端
						ulong seconds = (ulong)answer[40] << 24 | (ulong)answer[41] << 16 | (ulong)answer[42] << 8 | answer[43];
						ulong fraction = (ulong)answer[44] << 24 | (ulong)answer[45] << 16 | (ulong)answer[46] << 8 | answer[47];
						// The 32-bit fraction is scaled to ticks: 0x80000000 is half a second,
						// giving 5,000,000 ticks.
						return Epoch.AddSeconds(seconds).AddTicks((long)(fraction * TimeSpan.TicksPerSecond >> 32)).ToLocalTime();
					}
				}
				catch (Exception e)
				{
					UnityEngine.Debug.Log("NTP " + host + ": " + e.Message);
				}
			}
			return DateTime.Now;
		}
	}
}
