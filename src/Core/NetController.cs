using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/*
 * Dispatcher (B) exchange, client side (same 24-byte frame as Z and W: six little-endian uint
 * {uMessageSize = whole frame length, dwMainID, dwAssistantID, dwHandleCode, 0, 0}, then the body):
 *
 *   1. The client connects to the first address of ConfigInfo.BServerAddressList that answers.
 *   2. client -> B : head {24, MDM_B_DISPATCH = 1, ASS_B_GET_ZSERVER = 1, handle 0}, no body.
 *   3. B -> client : head {24 + n, MDM_B_DISPATCH = 1, ASS_B_ZSERVER_ADDRESS = 2, handle},
 *                    handle 0 = a lobby is named; any other value = no lobby (the client waits
 *                    for its time-out and offers a retry);
 *                    body = uint lobby port (4 bytes) + the lobby IP or host name as UTF-8
 *                    bytes (n - 4 bytes; trailing zero bytes are ignored).
 *   4. The client closes the B link, puts the address into NetZServer.ZServerIP/ZServerPort and
 *      calls HallManager.ConnectBServerSuccess(). Other frames on B are ignored.
 */

/// <summary>
/// Owns the sockets: B here, Z in NetZServer, W in NetWServer. Moves the frames the sockets
/// receive into the owners' message lists on the main thread and raises the owners'
/// IsCloseServerSocket flags when a link drops.
/// </summary>
public class NetController : MonoBehaviour
{
    public const uint MDM_B_DISPATCH = 1;
    public const uint ASS_B_GET_ZSERVER = 1;
    public const uint ASS_B_ZSERVER_ADDRESS = 2;

    static NetController myInstance;
    public static NetController Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = FindObjectOfType(typeof(NetController)) as NetController;
            }
            return myInstance;
        }
    }

    [NonSerialized]
    public NetZServer ZServerManager;
    [NonSerialized]
    public NetWServer WServerManager;

    NetSocket BServerSocket;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        InitServers();
    }

    void Start()
    {
        InitServers();
    }

    /// <summary>
    /// Gives NetZServer and NetWServer their sockets (must run before HallManager.Awake).
    /// </summary>
    void InitServers()
    {
        if (BServerSocket == null)
        {
            BServerSocket = new NetSocket(this, ServerTypes.B_SERVER);
        }
        if (ZServerManager == null && NetZServer.Instance != null)
        {
            ZServerManager = NetZServer.Instance;
            ZServerManager.Init(this);
        }
        if (WServerManager == null && NetWServer.Instance != null)
        {
            WServerManager = NetWServer.Instance;
            WServerManager.Init(this);
        }
    }

    /// <summary>
    /// Tries the addresses in order; B runs the dispatcher exchange, Z and W connect their owner's
    /// socket.
    /// </summary>
    public void Test_ConnectServer(List<ServerAddress> addressList, ServerTypes serverType)
    {
        InitServers();
        NetSocket socket = GetSocket(serverType);
        if (socket == null)
        {
            Debug.LogError("Test_ConnectServer: no socket for " + serverType);
            return;
        }
        socket.Async_Connect(addressList);
    }

    public void SendData(MessageID messageID, int assistantID, ServerTypes serverType)
    {
        NetSocket socket = GetSocket(serverType);
        if (socket != null)
        {
            socket.SendData((int)messageID, assistantID, 0u);
        }
    }

    /// <summary>
    /// Closes the Z and W links (on purpose: no reconnect follows).
    /// </summary>
    public void Disconnect()
    {
        if (ZServerManager != null && ZServerManager.ZServerSocket != null)
        {
            ZServerManager.StopZHeartBeat();
            ZServerManager.ZServerSocket.CloseSocket(true);
        }
        if (WServerManager != null && WServerManager.WServerSocket != null)
        {
            WServerManager.WServerSocket.CloseSocket(true);
        }
    }

    NetSocket GetSocket(ServerTypes serverType)
    {
        switch (serverType)
        {
            case ServerTypes.B_SERVER:
                return BServerSocket;
            case ServerTypes.Z_SERVER:
                return ZServerManager != null ? ZServerManager.ZServerSocket : null;
            case ServerTypes.W_SERVER:
                return WServerManager != null ? WServerManager.WServerSocket : null;
        }
        return null;
    }

    void Update()
    {
        string ip;
        int port;
        byte[] frame;

        if (BServerSocket != null)
        {
            if (BServerSocket.TakeConnected(out ip, out port))
            {
                BServerSocket.SendData((int)MDM_B_DISPATCH, (int)ASS_B_GET_ZSERVER, 0u);
            }
            while (BServerSocket.TryGetFrame(out frame))
            {
                if (HandleBServerData(frame))
                {
                    break;
                }
            }
            if (BServerSocket.TakeDropped())
            {
                Debug.LogWarning("B服务器连接断开");
            }
        }

        if (ZServerManager != null && ZServerManager.ZServerSocket != null)
        {
            NetSocket socket = ZServerManager.ZServerSocket;
            socket.TakeConnected(out ip, out port);
            while (socket.TryGetFrame(out frame))
            {
                ZServerManager.ZServerMessageList.Add(frame);
            }
            if (socket.TakeDropped())
            {
                NetZServer.IsCloseServerSocket = true;
            }
        }

        if (WServerManager != null && WServerManager.WServerSocket != null)
        {
            NetSocket socket = WServerManager.WServerSocket;
            if (socket.TakeConnected(out ip, out port))
            {
                // Remembered for NetWServer.ConnnectWServer (reconnect).
                WServerManager.WServerIP = ip;
                WServerManager.WServerPort = port;
            }
            while (socket.TryGetFrame(out frame))
            {
                WServerManager.WServerMessageList.Add(frame);
            }
            if (socket.TakeDropped())
            {
                NetWServer.IsCloseServerSocket = true;
            }
        }
    }

    /// <summary>
    /// Returns true once the exchange is over (the B link is then closed).
    /// </summary>
    bool HandleBServerData(byte[] frame)
    {
        uint mainID = BitConverter.ToUInt32(frame, 4);
        uint assistantID = BitConverter.ToUInt32(frame, 8);
        uint handleCode = BitConverter.ToUInt32(frame, 12);
        if (mainID != MDM_B_DISPATCH || assistantID != ASS_B_ZSERVER_ADDRESS)
        {
            return false;
        }
        BServerSocket.CloseSocket(true);
        int bodyLength = frame.Length - NetSocket.HeadLength;
        if (handleCode != 0 || bodyLength <= 4)
        {
            Debug.LogError("B服务器没有分配大厅服务器 handle:" + handleCode);
            return true;
        }
        int zPort = (int)BitConverter.ToUInt32(frame, NetSocket.HeadLength);
        string zIP = Encoding.UTF8.GetString(frame, NetSocket.HeadLength + 4, bodyLength - 4).TrimEnd('\0').Trim();
        Debug.Log("B服务器分配的大厅服务器 " + zIP + ":" + zPort);
        InitServers();
        if (ZServerManager != null)
        {
            ZServerManager.ZServerIP = zIP;
            ZServerManager.ZServerPort = zPort;
        }
        if (HallManager.Instance != null)
        {
            HallManager.Instance.ConnectBServerSuccess();
        }
        return true;
    }

    void OnApplicationQuit()
    {
        if (BServerSocket != null)
        {
            BServerSocket.CloseSocket(true);
        }
        Disconnect();
    }
}
