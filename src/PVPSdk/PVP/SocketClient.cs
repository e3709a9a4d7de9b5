/*
 * Internal delegates for socket network errors, connection start and received protocol messages.
 */
using System.Net.Sockets;
using PVPSdk.PVP.Handler;

namespace PVPSdk.PVP{
    internal delegate void NetworkErrorEventHandler();
    internal delegate void StartConnectEventHandler();
    internal delegate void ReceivedProtoEventHandler(ReceivedProtoEventArgs e);

}
