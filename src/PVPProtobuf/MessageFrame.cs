using System;
using System.Buffers.Binary;
using System.IO;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Message ids of the game server's TCP frames. A request and its reply share an id; each
    /// broadcast has its own. The comment names the body; "none" is an empty body.
    /// </summary>
    internal enum MessageId
    {
        CheckToken = 1,             // Socket_CheckToken_Request, reply AppPlayer_CustomData
        UpdateCustomData = 2,       // AppPlayer_CustomData, no reply
        UpdateUserInfo = 3,         // AppPlayer_UserInfo, no reply
        LeaderboardSubmitScore = 4, // Leaderboard_SubmitScore_Request, no reply
        LeaderboardGetList = 5,     // Leaderboard_GetList_Request, reply Leaderboard_GetList_Response
        MatchOpponent = 6,          // Room_MatchOpponent_Request, reply Room_MatchOpponent_Response
        CancelMatchOpponent = 7,    // none, no reply
        MatchOpponentFinished = 8,  // broadcast Room_MatchOpponent_Response
        LeaveRoom = 9,              // none, reply none
        OtherMemberLeaveRoom = 10,  // broadcast Room_OtherMember_Broadcast
        OtherConnectionLosed = 11,  // broadcast Room_OtherMember_Broadcast
        RoomNewMessage = 12,        // Room_NewMessage, relayed as a broadcast
        GetFriendList = 13,         // none, reply Social_FriendList
        GetAppPlayerInfo = 14,      // Social_GetAppPlayerInfo_Request, reply Social_Friend
        SubmitChallenge = 15,       // Social_Challenge, no reply
        ReceivedChallenge = 16,     // broadcast Social_Challenge
        TakeUpChallenge = 17,       // Social_Challenge, no reply
        CancelChallenge = 18,       // Social_Challenge, no reply
        OtherCancelChallenge = 19,  // broadcast Social_Challenge
        TakeUpChallengeFinished = 20, // broadcast Social_Challenge
        CheckGooglePlayBilling = 21 // Payment_CheckGooglePlayBilling both ways
    }

    /// <summary>
    /// One TCP frame: a 4-byte length of what follows, the 4-byte message id, the 4-byte error
    /// code (0 in requests), then the protobuf body. The integers are big-endian.
    /// </summary>
    internal class MessageFrame
    {
        internal MessageId id;
        internal int errorCode;
        internal byte[] body;

        /// <summary>
        /// Writes the frame in one call, so frames written under a lock never interleave.
        /// </summary>
        internal static void Write(Stream stream, MessageId id, int errorCode, IExtensible body)
        {
            MemoryStream ms = new MemoryStream();
            ms.SetLength(12);
            ms.Position = 12;
            if (body != null)
            {
                Serializer.NonGeneric.Serialize(ms, body);
            }
            byte[] frame = ms.ToArray();
            BinaryPrimitives.WriteInt32BigEndian(frame, frame.Length - 4);
            BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(frame, 4, 4), (int)id);
            BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(frame, 8, 4), errorCode);
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// Blocks until a whole frame has arrived; throws when the connection ends.
        /// </summary>
        internal static MessageFrame Read(Stream stream)
        {
            byte[] head = new byte[4];
            stream.ReadExactly(head);
            byte[] rest = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
            stream.ReadExactly(rest);
            MessageFrame frame = new MessageFrame();
            frame.id = (MessageId)BinaryPrimitives.ReadInt32BigEndian(rest);
            frame.errorCode = BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(rest, 4, 4));
            frame.body = new byte[rest.Length - 8];
            Buffer.BlockCopy(rest, 8, frame.body, 0, frame.body.Length);
            return frame;
        }

        internal T Parse<T>()
        {
            return Serializer.Deserialize<T>(new MemoryStream(body));
        }
    }
}
