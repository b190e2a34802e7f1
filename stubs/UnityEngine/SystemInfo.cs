// Stand-in for UnityEngine.SystemInfo and Ping: a device id that stays the same from run to run
// (derived from the machine name), and a real ICMP ping run on a thread (done only on a reply;
// without one it stays not done, time -1).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public sealed class Ping
    {
        volatile bool done;
        public bool isDone { get { return done; } }
        public int time { get; private set; } = -1;

        public Ping(string address)
        {
            new Thread(() =>
            {
                try
                {
                    var reply = new System.Net.NetworkInformation.Ping().Send(address, 1000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        time = (int)reply.RoundtripTime;
                        done = true;
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }
    }
}
