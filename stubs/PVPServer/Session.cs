// Stand-in for the game's server: one game server connection.
using System;
using System.Net.Sockets;
using PVPProtobuf;

namespace PVPServer
{
    internal class Session
    {
        private readonly GameServer server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;

        /// <summary>Set once the sign-in token was accepted.</summary>
        internal PlayerRecord player;

        internal Session(GameServer server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>
        /// Reads frames until the connection ends, handling each under the server's lock.
        /// </summary>
        internal void Run()
        {
            try
            {
                while (true)
                {
                    MessageFrame frame = MessageFrame.Read(stream);
                    lock (server.gate)
                    {
                        server.Handle(this, frame);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (server.gate)
            {
                server.Dropped(this);
            }
            client.Close();
        }

        /// <summary>
        /// Called under the server's lock, so frames never interleave. A failed write is left to
        /// the reading thread, which meets the same broken connection.
        /// </summary>
        internal void Send(MessageId id, int errorCode, ProtoBuf.IExtensible body)
        {
            try
            {
                MessageFrame.Write(stream, id, errorCode, body);
            }
            catch (Exception)
            {
            }
        }

        internal void Close()
        {
            client.Close();
        }
    }
}
