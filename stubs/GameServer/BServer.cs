// Server stand-in: the dispatcher (B), handing out the lobby (Z) address.
using System;
using System.Text;

namespace GameServer
{
    /*
     * The exchange NetController documents (same 24-byte frame as Z and W):
     *   client -> B : {MDM_B_DISPATCH = 1, ASS_B_GET_ZSERVER = 1, handle 0}, no body
     *   B -> client : {MDM_B_DISPATCH = 1, ASS_B_ZSERVER_ADDRESS = 2, handle 0}
     *                 body = uint lobby port + the lobby IP as UTF-8 bytes
     *                 (handle != 0 = no lobby; not used here, the lobby runs in this process)
     * Other frames are ignored. The client closes the link after the reply.
     */
    public class BServer
    {
        public const uint MDM_B_DISPATCH = 1;
        public const uint ASS_B_GET_ZSERVER = 1;
        public const uint ASS_B_ZSERVER_ADDRESS = 2;

        readonly Server server;
        FrameListener listener;

        public BServer(Server server)
        {
            this.server = server;
        }

        public int Start(int port)
        {
            listener = new FrameListener("B", Accept);
            return listener.Start(port);
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept(Connection c)
        {
            c.OnFrame = HandleFrame;
            c.Start();
        }

        void HandleFrame(Connection c, NetMessageHead head, byte[] body)
        {
            if (head.dwMainID != MDM_B_DISPATCH || head.dwAssistantID != ASS_B_GET_ZSERVER)
            {
                Log.Write("B ignores (" + head.dwMainID + "," + head.dwAssistantID + ")");
                return;
            }
            byte[] ip = Encoding.UTF8.GetBytes(Server.Host.ToString());
            byte[] reply = new byte[4 + ip.Length];
            BitConverter.GetBytes((uint)server.Options.ZPort).CopyTo(reply, 0);
            ip.CopyTo(reply, 4);
            c.Send(MDM_B_DISPATCH, ASS_B_ZSERVER_ADDRESS, 0, reply);
            Log.Write("B hands out Z " + Server.Host + ":" + server.Options.ZPort);
        }
    }
}
