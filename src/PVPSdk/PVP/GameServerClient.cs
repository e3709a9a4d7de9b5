using System;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using PVPProtobuf;

namespace PVPSdk.PVP{

    /// <summary>
    /// The TCP connection to the game server (frames as MessageFrame writes them). Connecting
    /// and reading run on a thread of their own, which raises startConnectEvent,
    /// receivedProtoEvent and networkErrorEvent; ICM queues them for the main thread. Ops send on
    /// the caller's thread and return false when nothing was sent.
    /// </summary>
    internal class GameServerClient{

        internal StartConnectEventHandler startConnectEvent;
        internal ReceivedProtoEventHandler receivedProtoEvent;
        internal NetworkErrorEventHandler networkErrorEvent;

        internal SocketClientState state = SocketClientState.None;

        private readonly object gate = new object();

        /// <summary>
        /// The running or standing connection, null when there is none. Close sets it to null, and
        /// a thread whose client is no longer this one raises nothing more, so a connection closed
        /// on purpose never reports a network error or a late frame.
        /// </summary>
        private TcpClient tcp;

        /// <summary>
        /// Ignored while an attempt runs or a connection stands, so a reconnect asked for twice
        /// opens one connection.
        /// </summary>
        internal void Connect(string ip, int port, ulong playerId, string token){
            TcpClient client;
            lock (gate){
                if (tcp != null){
                    return;
                }
                client = tcp = new TcpClient();
                state = SocketClientState.WaitForConnectThread;
            }
            Socket_CheckToken_Request check = new Socket_CheckToken_Request();
            check.player_id = playerId;
            check.token = token;
            Thread thread = new Thread(() => Run(client, ip, port, check));
            thread.IsBackground = true;
            thread.Start();
        }

        private void Run(TcpClient client, string ip, int port, Socket_CheckToken_Request check){
            try{
                lock (gate){
                    if (tcp != client){
                        return;
                    }
                    state = SocketClientState.StartConnect;
                    startConnectEvent();
                }
                client.Connect(ip, port);
                NetworkStream stream = client.GetStream();
                lock (gate){
                    if (tcp != client){
                        return;
                    }
                    state = SocketClientState.Connected;
                    MessageFrame.Write(stream, MessageId.CheckToken, 0, check);
                }
                while (true){
                    MessageFrame frame = MessageFrame.Read(stream);
                    bool refused = frame.id == MessageId.CheckToken && frame.errorCode != 0;
                    lock (gate){
                        if (tcp != client){
                            return;
                        }
                        if (frame.id == MessageId.CheckToken && !refused){
                            state = SocketClientState.CheckTokened;
                        }
                        receivedProtoEvent(new ReceivedProtoEventArgs(frame));
                    }
                    // A refused token is answered by ConnectedToGameServer with its error code;
                    // the connection is closed here so that no network error follows it.
                    if (refused){
                        Close();
                        return;
                    }
                }
            }
            catch (Exception){
                lock (gate){
                    if (tcp != client){
                        return;
                    }
                    tcp = null;
                    state = SocketClientState.Closed;
                    networkErrorEvent();
                }
                client.Close();
            }
        }

        internal void Close(){
            lock (gate){
                if (tcp != null){
                    tcp.Close();
                }
                tcp = null;
                state = SocketClientState.Closed;
            }
        }

        /// <summary>
        /// Sends only once the token was accepted. A failed write is reported by the reading
        /// thread, which meets the same broken connection.
        /// </summary>
        internal bool Send(MessageId id, IExtensible body){
            lock (gate){
                if (state != SocketClientState.CheckTokened){
                    return false;
                }
                try{
                    MessageFrame.Write(tcp.GetStream(), id, 0, body);
                    return true;
                }
                catch (Exception){
                    return false;
                }
            }
        }

        internal bool LeaderboardSubmitScore(string id, uint score, Leaderboards.UpdateType updateType, int submitMark, int timeout){
            Leaderboard_SubmitScore_Request req = new Leaderboard_SubmitScore_Request();
            req.id = id;
            req.score = score;
            req.update_type = (int)updateType;
            return Send(MessageId.LeaderboardSubmitScore, req);
        }

        /// <summary>
        /// The server keeps all-time lists only, so timeDimension is not sent.
        /// </summary>
        internal bool LeaderboardGetList(string id, Leaderboards.SpatialDimension spatialDimension, Leaderboards.TimeDimension timeDimension, int offset, int length, int connectTimeout, int timeout){
            Leaderboard_GetList_Request req = new Leaderboard_GetList_Request();
            req.id = id;
            req.spatial_dimension = (int)spatialDimension;
            req.offset = offset;
            req.length = length;
            return Send(MessageId.LeaderboardGetList, req);
        }

        internal bool OpPaymentCheckGooglePlayBilling(string inAppPurchaseData, string inAppDataSignature, int connectTimeout, int timeout){
            Payment_CheckGooglePlayBilling req = new Payment_CheckGooglePlayBilling();
            req.purchase_data = inAppPurchaseData;
            req.signature = inAppDataSignature;
            return Send(MessageId.CheckGooglePlayBilling, req);
        }
    }
}
