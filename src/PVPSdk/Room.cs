using System.Collections.Generic;
using PVPProtobuf;
using PVPSdk.PVP;

namespace PVPSdk
{
    /// <summary>
    /// The room of a match or a friend challenge.
    /// </summary>
    public class Room
    {
        /// <summary>
        /// The members' player ids in the order the server drew; both members get the same order.
        /// </summary>
        public List<ulong> randomSequence { get; private set; }

        internal Room(List<ulong> randomSequence)
        {
            this.randomSequence = randomSequence;
        }

        /// <summary>
        /// The answer goes to leaveRoomResponseHandler, after PVPGlobal.room is cleared; the other
        /// member gets otherMemberLeaveRoomBroadcastHandler.
        /// </summary>
        public bool OpLeaveRoom(int timeout)
        {
            return ICM.gameServerClient.Send(MessageId.LeaveRoom, null);
        }

        /// <summary>
        /// The other member gets the message through roomNewMessageBroadcastHandler.
        /// </summary>
        public bool OpSendNewMessage(int type, byte[] message, int timeout)
        {
            Room_NewMessage req = new Room_NewMessage();
            req.type = type;
            req.message = message;
            return ICM.gameServerClient.Send(MessageId.RoomNewMessage, req);
        }

        /// <summary>
        /// A member named by OtherMemberEnterRoomBroadcastHandler, which this game does not use.
        /// </summary>
        public class MemberInfo
        {
        }
    }
}
