using System;
using PVPProtobuf;

namespace PVPSdk.PVP{

    /// <summary>
    /// One frame received from the game server.
    /// </summary>
    internal class ReceivedProtoEventArgs : EventArgs{

        internal readonly MessageFrame frame;

        internal ReceivedProtoEventArgs(MessageFrame frame){
            this.frame = frame;
        }
    }
}
