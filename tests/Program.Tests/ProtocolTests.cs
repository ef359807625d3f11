// Rules the hall's network jobs rest on: whole frames out of a TCP stream however it is cut, and wire structs with
// fixed-size arrays read back the way the handlers read them.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class ProtocolTests
{
    [Fact]
    public void SocketHandsOnWholeFramesWhateverTheReadsCut()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var socket = new NetSocket(null, ServerTypes.Z_SERVER);
        socket.Async_Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        using Socket peer = listener.AcceptSocket();

        byte[] a = NetSocket.MakeFrame(100, 2, 0, new byte[300]);
        byte[] b = NetSocket.MakeFrame(1, 4, 7, null);
        byte[] c = NetSocket.MakeFrame(102, 2, 0, new byte[] { 9, 8, 7 });
        peer.Send(a, 0, 10, SocketFlags.None);          // a header cut in two
        Thread.Sleep(100);
        peer.Send(a, 10, a.Length - 10, SocketFlags.None);
        var bc = new byte[b.Length + c.Length];          // two frames in one read
        b.CopyTo(bc, 0);
        c.CopyTo(bc, b.Length);
        peer.Send(bc);

        var frames = new List<byte[]>();
        for (int i = 0; i < 100 && frames.Count < 3; i++)
        {
            if (socket.TryGetFrame(out byte[] f)) frames.Add(f); else Thread.Sleep(20);
        }
        Assert.Equal(3, frames.Count);
        Assert.Equal(a, frames[0]);
        byte[] body;
        NetMessageHead head = DataParse.BytesToStruct<NetMessageHead>(DataParse.ReceiveData(frames[1], out body, 24));
        Assert.Equal(new uint[] { 24, 1, 4, 7 }, new[] { head.uMessageSize, head.dwMainID, head.dwAssistantID, head.dwHandleCode });
        DataParse.ReceiveData(frames[2], out body, 24);
        Assert.Equal(new byte[] { 9, 8, 7 }, body);

        peer.Close();                                    // a drop is reported once
        bool dropped = false;
        for (int i = 0; i < 100 && !dropped; i++) { dropped = socket.TakeDropped(); Thread.Sleep(20); }
        Assert.True(dropped);
        Assert.False(socket.TakeDropped());
        socket.SendData(1, 4, 0);                        // sending on a closed link is harmless
        listener.Stop();
    }

    [Fact]
    public void StructListsWithFixedArraysReadBackAsHandlersReadThem()
    {
        var d = new MSG_GR_DeskStation2 { bDeskNo = 3, bHavePass = 1, szDeskName = CommonManager.StringToByteArray("擂主", 70), nMoney = 5000, uOwnerUserID = 10001 };
        var e = new MSG_GR_DeskStation2 { bDeskNo = 4 };   // null array: zeros on the wire
        int size = DataParse.GetStructLength<MSG_GR_DeskStation2>();
        Assert.Equal(1 + 1 + 61 + 4 + 4 + 4 + 4, size);
        byte[] bytes = new byte[2 * size];
        DataParse.MemCpy(bytes, DataParse.StructToBytes(d), 0, 0, size);
        DataParse.MemCpy(bytes, DataParse.StructToBytes(e), size, 0, size);
        List<MSG_GR_DeskStation2> list = DataParse.ByteListToStructList<MSG_GR_DeskStation2>(bytes);
        Assert.Equal(2, list.Count);
        Assert.Equal("擂主", CommonManager.ByteArrayToString(list[0].szDeskName));
        Assert.Equal(61, list[0].szDeskName.Length);
        Assert.Equal(5000, list[0].nMoney);
        Assert.Equal(10001u, list[0].uOwnerUserID);
        Assert.Equal(4, list[1].bDeskNo);
        Assert.Equal("", CommonManager.ByteArrayToString(list[1].szDeskName));
        // a short body reads as zeros past its end
        MSG_GR_DeskStation2 shortOne = DataParse.BytesToStruct<MSG_GR_DeskStation2>(new byte[] { 7, 1 });
        Assert.Equal(7, shortOne.bDeskNo);
        Assert.Equal(0, shortOne.nMoney);
    }
}
