/*
 * Finds other devices on the local network over UDP. Every message is a short ASCII string whose
 * first space-separated field is a protocol number, sent from port 11001 to port 11000 either as a
 * broadcast or to one address. Initial opens both sockets, starts an asynchronous receive loop and
 * broadcasts an address request. The replies give the device its own address, which CreateRoom,
 * CloseRoom and answers to host queries then put in their messages. Received room announcements
 * and closures keep hostIPName up to date.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class LobbyClient
{
    //监听端口号
    private UdpClient listener;
    //发送端口号
    private UdpClient sender;

    /// <summary>
    /// Set only from the first type 1 reply while still null; until then LocalIP reports a
    /// placeholder text.
    /// </summary>
    private IPAddress localIP;

    public bool HasGotLocalIP
    {
        get { return localIP != null; }
    }

    public string LocalIP
    {
        get 
        {
            if (localIP == null)
            {
                return "No IP Detected";
            }
            return localIP.ToString();
        }
    }

    private IPAddress groupIP;

    /// <summary>
    /// Room list keyed by host address text, with the room name as value; it is written from the
    /// receive callback, which runs on a thread-pool thread.
    /// </summary>
    public Dictionary<string, string> hostIPName = new Dictionary<string, string>();

    public string roomName = string.Empty;

    private int listenPort = 11000;
    private int sendPort = 11001;

    // Use this for initialization
    public void Initial()
    {
        try
        {
            // groupIP must be set before the first send, and the listener must exist before
            // StartListening; if any step throws, the remaining steps are skipped and the
            // exception is logged.
            GetIP();
            listener = new UdpClient(listenPort);
            sender = new UdpClient(sendPort);

            StartListening();

            RequestLocalIP();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

    }

    public void Close()
    {
        if (listener != null)
            listener.Close();

        if (sender != null)
            sender.Close();
    }

    // 三个阶段
    // 1. 握手，获取本机IP， 0
    // 2. 获取房间列表      2
    // 3. 创建房间          3

    /// <summary>
    /// 请求本机IP
    /// </summary>
    public void RequestLocalIP()
    {
        var msg = "" + 0;
        var msgByte = Encoding.ASCII.GetBytes(msg);
        SendMsg(msgByte);
    }

    /// <summary>
    /// 请求主机信息
    /// </summary>
    public void RequestHosts()
    {
        var msg = "" + 2;
        var msgByte = Encoding.ASCII.GetBytes(msg);
        SendMsg(msgByte);
    }

    public void CreateRoom(string hostName)
    {
        if (roomName != string.Empty)
        {
            // 该设备上的主机已经开房间了
            return;
        }

        roomName = hostName;
        if (roomName == string.Empty)
        {
            // 房间名为空
            return;
        }

        // Sent as protocol 3, e.g. "3 <address> My Room"; receivers split into at most three
        // fields, so a room name containing spaces stays whole.
        var msg = 3 + " " + localIP + " " + roomName;
        SendMsg(Encoding.ASCII.GetBytes(msg));
    }

    public void CloseRoom()
    {
        if (roomName == string.Empty)
        {
            return;
        }

        var msg = 4 + " " + localIP;
        Debug.Log("Close Room " + msg);
        SendMsg(Encoding.ASCII.GetBytes(msg));
        // Cleared after sending, which lets CreateRoom open a new room and stops SendHostInfo from
        // answering queries.
        roomName = string.Empty;
    }

    /******* 被动发送的消息 *******/
    /// <summary>
    /// 接收到协议2后发送的
    /// </summary>
    /// <param name="e"></param>
    private void SendHostInfo(IPEndPoint e)
    {
        if (roomName == string.Empty)
        {
            return;
        }

        var msg = 3 + " " + localIP + " " + roomName;
        var msgByte = Encoding.ASCII.GetBytes(msg);
        SendMsg(msgByte, e.Address);
    }

    /// <summary>
    /// 解析消息是数据
    /// </summary>
    /// <param name="receivedMsg"></param>
    /// <param name="ipe"></param>
    private void Decoding(string receivedMsg, IPEndPoint ipe)
    {
        var data = receivedMsg.Split(new char[] { ' ' }, 3);
        // A datagram whose first field is not a number makes Int32.Parse throw; OnReceiveMsg
        // catches it and keeps listening.
        var protoId = Int32.Parse(data[0]);
        if (protoId == 0)
        {
            // 某IP询问本机IP的协议，回应
            var msg = "" + 1 + " " + ipe.Address.ToString();
            SendMsg(Encoding.ASCII.GetBytes(msg), ipe.Address);

            if (localIP == null)
            {
                RequestLocalIP();
            }
        }

        if (protoId == 1 && localIP == null)
        {
            // 收到询问本机IP的回应
            localIP = IPAddress.Parse(data[1]);
        }

        if (protoId == 2)
        {
            // 某个IP请求房间或在开房间
            // 发送本机房间信息
            SendHostInfo(ipe);
        }
        else if (protoId == 3)
        {
            // 记录有哪些房间可以加入
            if (!hostIPName.ContainsKey(data[1]))
            {
                // Only the first name seen for an address is kept; repeat announcements are
                // ignored until a type 4 message removes the entry.
                hostIPName.Add(data[1], data[2]);
            }
        }
        else if (protoId == 4)
        {
            // 关闭房间
            if (hostIPName.ContainsKey(data[1]))
            {
                hostIPName.Remove(data[1]);
            }
        }
    }

    private void OnReceiveMsg(IAsyncResult ar)
    {
        try
        {
            IPEndPoint ipeTemp = null;
            byte[] data = listener.EndReceive(ar, ref ipeTemp);
            string receivedMsg = Encoding.ASCII.GetString(data);

            Decoding(receivedMsg, ipeTemp);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
        // Re-armed after every datagram, even one that failed; after Close, both EndReceive and
        // BeginReceive throw and are caught, which ends the loop.
        StartListening();
    }

    private void StartListening()
    {
        try
        {
            listener.BeginReceive(OnReceiveMsg, null);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.ToString());
        }
    }

    private void SendMsg(byte[] msg)
    {
        try
        {
            sender.Send(msg, msg.Length, new IPEndPoint(groupIP, listenPort));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    private void SendMsg(byte[] msg, IPAddress addr)
    {
        try
        {
            sender.Send(msg, msg.Length, new IPEndPoint(addr, listenPort));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    private void GetIP()
    {
        groupIP = IPAddress.Parse("255.255.255.255");
    }
}
