/*
 * Holds one or more IP addresses and a port. Host names are resolved through DNS, and "*" maps to
 * the any address. GetEP and GetIpv6EP build an endpoint from the first IPv4 or IPv6 address
 * found.
 */
using System;
using System.Net.Sockets;
using System.Net;

namespace Melvolin
{
    // ip address, endpoint
    public class WitIpAddress
    {
        protected IPAddress[] m_sIpAddr = new IPAddress[0];
        protected int m_iPort;

        public WitIpAddress(string sAddr)	// 127.0.0.1:8080, *:8080
        {
            string[] sAddrs = sAddr.Split(':');
            if (2 == sAddrs.Length)
            {
                Init(sAddrs[0], Int32.Parse(sAddrs[1]));
            }
        }
        public WitIpAddress(string sIp, int iPort)
        {
            Init(sIp, iPort);
        }
        public WitIpAddress(IPAddress sIp, int iPort)
        {
            Init(sIp.ToString(), iPort);
        }
        public WitIpAddress(EndPoint sEP)
        {
            // sEP must be an IPEndPoint.
            IPEndPoint pEndPoint = sEP as IPEndPoint;
            m_sIpAddr = new IPAddress[1];
            m_sIpAddr[0] = pEndPoint.Address;
            m_iPort = pEndPoint.Port;
        }

        public string Ip
        {
            get
            {
                if (m_sIpAddr.Length > 0)
                {
                    return m_sIpAddr[0].ToString();
                }
                return String.Empty;
            }
        }

        public int Port
        {
            get
            {
                return m_iPort;
            }
            set
            {
                m_iPort = value;
            }
        }

        public override string ToString()
        {
            return Ip + ":" + m_iPort;
        }
        public IPEndPoint GetEP()
        {
            if (this.IsValid())
            {
                // Returns the first IPv4 address in resolution order, or null when there is none.
                // A host resolving to an IPv6 and then an IPv4 address yields the IPv4 one.
                foreach (IPAddress sAddr in m_sIpAddr)
                {
                    if (sAddr.AddressFamily == AddressFamily.InterNetwork)
                    {
                        return new IPEndPoint(sAddr, m_iPort);
                    }
                }
            }
            return null;
        }

        public IPEndPoint GetIpv6EP()
        {
            if (this.IsValid())
            {
                foreach (IPAddress sAddr in m_sIpAddr)
                {
                    if (sAddr.AddressFamily == AddressFamily.InterNetworkV6)
                    {
                        return new IPEndPoint(sAddr, m_iPort);
                    }
                }
            }
            return null;
        }

        protected bool Init(string sHost, int iPort)
        {
            if (sHost.Length > 0)
            {
                // Only the first character is checked, so any host starting with '*' means
                // IPAddress.Any. An empty host sets nothing but still returns true.
                if (sHost[0] == '*')
                {
                    m_sIpAddr = new IPAddress[1];
                    m_sIpAddr[0] = IPAddress.Any;
                    m_iPort = iPort;
                }
                else
                {
                    // Dns.GetHostAddresses blocks until resolution finishes and throws if the name
                    // cannot be resolved.
                    m_sIpAddr = Dns.GetHostAddresses(sHost);
                    m_iPort = iPort;
                }
            }
            return true;
        }

        public bool IsValid()
        {
            return m_sIpAddr.Length > 0;
        }
    }
}
