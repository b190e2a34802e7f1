/*
 * Carry state through asynchronous socket calls. WitSocket fills EndPoint after an accept, and
 * sets Success and Msg when a connect finishes.
 */
using System.Net;
using System.Net.Sockets;

namespace Melvolin
{
    public class WitAsyncAcceptArgs
    {
        public EndPoint EndPoint;

        public WitAsyncAcceptArgs()
        {
        }

        public WitIpAddress Address
        {
            get
            {
                if (null != EndPoint)
                {
                    return new WitIpAddress(EndPoint);
                }
                return null;
            }
        }
    }

    public class WitAsyncConnectArgs
    {
		public bool Success;
		public string Msg;
    }
}
