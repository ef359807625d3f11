// Server stand-in: one TCP link carrying the project's frames (NetMessageHead + body), and a listener.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// A client link: reads whole frames on a thread of its own and hands them to the owner;
    /// sends are serialised. Frame = 24-byte NetMessageHead (uMessageSize = whole frame length) + body.
    /// </summary>
    public class Connection
    {
        public const int HeadLength = 24;
        const int MaxFrameLength = 1024 * 1024;

        static int nextID = 0;

        public readonly int ID;
        public readonly string Name;
        readonly Socket socket;
        readonly object sendLock = new object();
        volatile bool closed;
        public DateTime LastReceive = DateTime.UtcNow;

        public Action<Connection, NetMessageHead, byte[]> OnFrame;
        public Action<Connection> OnClosed;

        public Connection(Socket socket, string name)
        {
            this.socket = socket;
            socket.NoDelay = true;
            ID = Interlocked.Increment(ref nextID);
            Name = name + "#" + ID;
        }

        public bool IsClosed
        {
            get { return closed; }
        }

        public void Start()
        {
            Thread t = new Thread(ReadLoop);
            t.IsBackground = true;
            t.Name = Name;
            t.Start();
        }

        void ReadLoop()
        {
            try
            {
                byte[] head = new byte[HeadLength];
                while (!closed)
                {
                    if (!ReadExactly(head, 0, HeadLength))
                    {
                        break;
                    }
                    NetMessageHead h = DataParse.BytesToStruct<NetMessageHead>(head);
                    if (h.uMessageSize < HeadLength || h.uMessageSize > MaxFrameLength)
                    {
                        Log.Write(Name + " bad frame length " + h.uMessageSize);
                        break;
                    }
                    byte[] body = new byte[h.uMessageSize - HeadLength];
                    if (body.Length > 0 && !ReadExactly(body, 0, body.Length))
                    {
                        break;
                    }
                    LastReceive = DateTime.UtcNow;
                    try
                    {
                        if (OnFrame != null)
                        {
                            OnFrame(this, h, body);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Write(Name + " error handling (" + h.dwMainID + "," + h.dwAssistantID + "): " + ex);
                    }
                }
            }
            catch (Exception)
            {
            }
            Close();
        }

        bool ReadExactly(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n;
                try
                {
                    n = socket.Receive(buffer, offset, count, SocketFlags.None);
                }
                catch (Exception)
                {
                    return false;
                }
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        public void Send(uint mainID, uint assistantID, uint handleCode, byte[] body = null)
        {
            int bodyLength = body == null ? 0 : body.Length;
            NetMessageHead h = new NetMessageHead();
            h.uMessageSize = (uint)(HeadLength + bodyLength);
            h.dwMainID = mainID;
            h.dwAssistantID = assistantID;
            h.dwHandleCode = handleCode;
            byte[] frame = new byte[HeadLength + bodyLength];
            DataParse.StructToBytes(h).CopyTo(frame, 0);
            if (bodyLength > 0)
            {
                Buffer.BlockCopy(body, 0, frame, HeadLength, bodyLength);
            }
            lock (sendLock)
            {
                if (closed)
                {
                    return;
                }
                try
                {
                    socket.Send(frame);
                }
                catch (Exception)
                {
                    closed = true;
                }
            }
        }

        public void Send<T>(uint mainID, uint assistantID, uint handleCode, T body)
        {
            Send(mainID, assistantID, handleCode, DataParse.StructToBytes(body));
        }

        public void Close()
        {
            Action<Connection> cb;
            lock (sendLock)
            {
                closed = true;
                cb = OnClosed;
                OnClosed = null;
            }
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            try
            {
                socket.Close();
            }
            catch (Exception)
            {
            }
            if (cb != null)
            {
                cb(this);
            }
        }
    }

    /// <summary>
    /// Accepts links on the loopback address and gives each to the owner.
    /// </summary>
    public class FrameListener
    {
        readonly string name;
        readonly Action<Connection> onAccept;
        TcpListener listener;

        public FrameListener(string name, Action<Connection> onAccept)
        {
            this.name = name;
            this.onAccept = onAccept;
        }

        /// <summary>
        /// Starts listening; returns the port (a free one when 0 is given).
        /// </summary>
        public int Start(int port)
        {
            listener = new TcpListener(Server.Host, port);
            listener.Start();
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Name = name + " accept";
            t.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
            }
            catch (Exception)
            {
            }
        }

        void AcceptLoop()
        {
            while (true)
            {
                Socket s;
                try
                {
                    s = listener.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                Connection c = new Connection(s, name);
                try
                {
                    onAccept(c);
                }
                catch (Exception ex)
                {
                    Log.Write(name + " accept error: " + ex);
                    c.Close();
                }
            }
        }
    }
}
