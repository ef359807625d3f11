using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// One TCP link (B, Z, W or the family server). Connecting and receiving run on a worker thread of
/// their own; every whole frame (24-byte NetMessageHead + body, the head's first uint being the size
/// of the whole frame) is put into a thread-safe queue, which NetController.Update (main thread)
/// moves into the owner's message list. Sending on a closed socket does nothing.
/// </summary>
public class NetSocket
{
    public const int HeadLength = 24;
    const int MaxFrameLength = 4 * 1024 * 1024;

    /// <summary>
    /// The connected socket; null while not connected (the heartbeats stop on null).
    /// </summary>
    public Socket ClientSocket;

    public bool IsConnect
    {
        get { return isConnect; }
    }

    public ServerTypes ServerType;
    public NetController Controller;

    volatile bool isConnect = false;
    bool isReportDrop;
    int connectTimeOut;
    volatile int generation = 0;
    readonly object syncObj = new object();
    readonly object sendObj = new object();
    readonly ConcurrentQueue<byte[]> frameQueue = new ConcurrentQueue<byte[]>();
    bool hasDropped = false;
    bool hasConnected = false;
    string connectedIP = string.Empty;
    int connectedPort = 0;

    /// <param name="isReportDrop">a drop (remote close or error) is reported to the owner (TakeDropped)</param>
    /// <param name="connectTimeOut">connect time-out of one address in ms; 0 = 3000</param>
    public NetSocket(NetController controller, ServerTypes serverType, bool isReportDrop = true, int connectTimeOut = 0)
    {
        Controller = controller;
        ServerType = serverType;
        this.isReportDrop = isReportDrop;
        this.connectTimeOut = connectTimeOut > 0 ? connectTimeOut : 3000;
    }

    /// <summary>
    /// Connects to ip:port (an IP literal or a host name). isCloseOld: an open connection is closed
    /// first; when false, an open connection is kept and nothing is done.
    /// </summary>
    public void Async_Connect(string ip, int port, bool isCloseOld = true)
    {
        ServerAddress address = new ServerAddress();
        address.ServerPort = port;
        if (!IPAddress.TryParse(ip, out address.ServerIPAddress))
        {
            try
            {
                IPAddress[] hostAddresses = Dns.GetHostAddresses(ip);
                address.ServerIPAddress = hostAddresses.Length > 0 ? hostAddresses[0] : null;
            }
            catch (Exception ex)
            {
                Debug.LogError(ServerType + " 解析地址出错 ip:" + ip + " ex:" + ex.Message);
                address.ServerIPAddress = null;
            }
        }
        Async_Connect(new List<ServerAddress>() { address }, isCloseOld);
    }

    /// <summary>
    /// Tries the addresses in order until one connects.
    /// </summary>
    public void Async_Connect(List<ServerAddress> addressList, bool isCloseOld = true)
    {
        if (IsConnect)
        {
            if (!isCloseOld)
            {
                return;
            }
            CloseSocket(true);
        }
        List<IPEndPoint> endPoints = new List<IPEndPoint>();
        if (addressList != null)
        {
            for (int i = 0; i < addressList.Count; i++)
            {
                ServerAddress address = addressList[i];
                if (address != null && address.ServerIPAddress != null && address.ServerPort > 0 && address.ServerPort <= 65535)
                {
                    endPoints.Add(new IPEndPoint(address.ServerIPAddress, address.ServerPort));
                }
            }
        }
        if (endPoints.Count == 0)
        {
            Debug.LogError(ServerType + " 没有可连接的地址");
            return;
        }
        int gen;
        lock (syncObj)
        {
            generation++;
            gen = generation;
        }
        Thread thread = new Thread(() => ConnectAndReceive(endPoints, gen));
        thread.IsBackground = true;
        thread.Name = "NetSocket " + ServerType;
        thread.Start();
    }

    void ConnectAndReceive(List<IPEndPoint> endPoints, int gen)
    {
        Socket socket = null;
        IPEndPoint connectedEndPoint = null;
        for (int i = 0; i < endPoints.Count; i++)
        {
            if (gen != generation)
            {
                return;
            }
            Socket s = new Socket(endPoints[i].AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                IAsyncResult ar = s.BeginConnect(endPoints[i], null, null);
                if (ar.AsyncWaitHandle.WaitOne(connectTimeOut))
                {
                    s.EndConnect(ar);
                    s.NoDelay = true;
                    socket = s;
                    connectedEndPoint = endPoints[i];
                    break;
                }
                Debug.LogWarning(ServerType + " 连接超时 " + endPoints[i]);
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ServerType + " 连接失败 " + endPoints[i] + " ex:" + ex.Message);
            }
            s.Close();
        }
        if (socket == null)
        {
            return;
        }
        lock (syncObj)
        {
            if (gen != generation)
            {
                socket.Close();
                return;
            }
            ClientSocket = socket;
            isConnect = true;
            hasDropped = false;
            hasConnected = true;
            connectedIP = connectedEndPoint.Address.ToString();
            connectedPort = connectedEndPoint.Port;
        }
        Debug.Log(ServerType + " 连接成功 " + connectedEndPoint);
        ReceiveLoop(socket, gen);
    }

    void ReceiveLoop(Socket socket, int gen)
    {
        byte[] readBuffer = new byte[8192];
        byte[] pending = new byte[16384];
        int pendingCount = 0;
        bool isBroken = false;
        while (!isBroken)
        {
            int count;
            try
            {
                count = socket.Receive(readBuffer);
            }
            catch (Exception)
            {
                count = -1;
            }
            if (count <= 0)
            {
                break;
            }
            if (pendingCount + count > pending.Length)
            {
                Array.Resize(ref pending, Math.Max(pending.Length * 2, pendingCount + count));
            }
            Buffer.BlockCopy(readBuffer, 0, pending, pendingCount, count);
            pendingCount += count;

            int offset = 0;
            while (pendingCount - offset >= HeadLength)
            {
                int frameLength = (int)BitConverter.ToUInt32(pending, offset);
                if (frameLength < HeadLength || frameLength > MaxFrameLength)
                {
                    Debug.LogError(ServerType + " 收到错误的消息长度:" + (uint)frameLength);
                    isBroken = true;
                    break;
                }
                if (pendingCount - offset < frameLength)
                {
                    break;
                }
                byte[] frame = new byte[frameLength];
                Buffer.BlockCopy(pending, offset, frame, 0, frameLength);
                offset += frameLength;
                lock (syncObj)
                {
                    if (gen == generation)
                    {
                        frameQueue.Enqueue(frame);
                    }
                }
            }
            if (offset > 0)
            {
                Buffer.BlockCopy(pending, offset, pending, 0, pendingCount - offset);
                pendingCount -= offset;
            }
        }
        lock (syncObj)
        {
            if (gen != generation)
            {
                return;     // closed on purpose
            }
            ClientSocket = null;
            isConnect = false;
            hasDropped = true;
        }
        try
        {
            socket.Close();
        }
        catch (Exception)
        {
        }
        Debug.LogWarning(ServerType + " 连接断开");
    }

    /// <summary>
    /// Closes the connection. isClient = true: closed on purpose by the client (no drop is
    /// reported); false: handled like a drop.
    /// </summary>
    public void CloseSocket(bool isClient)
    {
        Socket socket;
        lock (syncObj)
        {
            generation++;
            socket = ClientSocket;
            ClientSocket = null;
            isConnect = false;
            hasConnected = false;
            hasDropped = !isClient && socket != null;
            byte[] stale;
            while (frameQueue.TryDequeue(out stale))
            {
            }
        }
        if (socket != null)
        {
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
        }
    }

    /// <summary>
    /// Main thread: takes the next whole frame received.
    /// </summary>
    public bool TryGetFrame(out byte[] frame)
    {
        return frameQueue.TryDequeue(out frame);
    }

    /// <summary>
    /// Main thread: true once after the link dropped (remote close or error).
    /// </summary>
    public bool TakeDropped()
    {
        lock (syncObj)
        {
            bool dropped = hasDropped && isReportDrop;
            hasDropped = false;
            return dropped;
        }
    }

    /// <summary>
    /// Main thread: true once after a connect succeeded, with the address that answered.
    /// </summary>
    public bool TakeConnected(out string ip, out int port)
    {
        lock (syncObj)
        {
            bool connected = hasConnected;
            hasConnected = false;
            ip = connectedIP;
            port = connectedPort;
            return connected;
        }
    }

    //----发送结构体（byte[] 原样发送）
    public void SendData<T>(T data, int mainID, int assistantID)
    {
        byte[] body = data as byte[];
        if (body == null)
        {
            body = DataParse.StructToBytes<T>(data);
        }
        Send(MakeFrame((uint)mainID, (uint)assistantID, 0, body));
    }

    //----只发送消息头
    public void SendData(int mainID, int assistantID, uint handleCode)
    {
        Send(MakeFrame((uint)mainID, (uint)assistantID, handleCode, null));
    }

    // Without this overload, SendData(main, ass, 0) would bind to SendData<int>.
    public void SendData(int mainID, int assistantID, int handleCode)
    {
        SendData(mainID, assistantID, (uint)handleCode);
    }

    /// <summary>
    /// Header {uMessageSize (whole frame), dwMainID, dwAssistantID, dwHandleCode, 0, 0} + body.
    /// </summary>
    public static byte[] MakeFrame(uint mainID, uint assistantID, uint handleCode, byte[] body)
    {
        int bodyLength = body == null ? 0 : body.Length;
        byte[] frame = new byte[HeadLength + bodyLength];
        BitConverter.GetBytes((uint)frame.Length).CopyTo(frame, 0);
        BitConverter.GetBytes(mainID).CopyTo(frame, 4);
        BitConverter.GetBytes(assistantID).CopyTo(frame, 8);
        BitConverter.GetBytes(handleCode).CopyTo(frame, 12);
        if (bodyLength > 0)
        {
            Buffer.BlockCopy(body, 0, frame, HeadLength, bodyLength);
        }
        return frame;
    }

    void Send(byte[] frame)
    {
        Socket socket = ClientSocket;
        if (socket == null || !IsConnect)
        {
            Debug.LogWarning(ServerType + " 未连接，消息未发送");
            return;
        }
        lock (sendObj)
        {
            try
            {
                int sent = 0;
                while (sent < frame.Length)
                {
                    sent += socket.Send(frame, sent, frame.Length - sent, SocketFlags.None);
                }
            }
            catch (Exception ex)
            {
                // The receive thread reports the drop.
                Debug.LogWarning(ServerType + " 发送失败 ex:" + ex.Message);
            }
        }
    }

    /// <summary>
    /// 4 bytes (as BitConverter.GetBytes gives an IPv4 address held in a uint) → "a.b.c.d".
    /// </summary>
    public string GetIPByBytes(byte[] bytes)
    {
        return bytes[0] + "." + bytes[1] + "." + bytes[2] + "." + bytes[3];
    }
}
