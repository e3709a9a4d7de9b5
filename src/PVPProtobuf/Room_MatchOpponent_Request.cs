/*
 * Carries one match request: the lobby, the player's score and two signed offsets that bound the
 * opponent scores it accepts. Every field is required and is written even when it is zero.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Asks for an opponent in a lobby whose score lies in score + min_delta .. score + max_delta,
    /// and in whose own window this score lies.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Room_MatchOpponent_Request")]
    internal class Room_MatchOpponent_Request : global::ProtoBuf.IExtensible
    {
        private int _lobby_id;
        private int _score;
        /// <summary>
        /// These are offsets, not bounds: score 1000 with min_delta -50 and max_delta 100 asks for
        /// opponents scoring 950 to 1100. A negative min_delta is written as a ten-byte varint.
        /// </summary>
        private int _min_delta;
        /// <summary>
        /// If max_delta is below min_delta the window is empty: score 1000 with -10 and -20 gives
        /// 990 down to 980.
        /// </summary>
        private int _max_delta;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"lobby_id", DataFormat = DataFormat.TwosComplement)]
        internal int lobby_id
        {
            get { return _lobby_id; }
            set { _lobby_id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        internal int score
        {
            get { return _score; }
            set { _score = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"min_delta", DataFormat = DataFormat.TwosComplement)]
        internal int min_delta
        {
            get { return _min_delta; }
            set { _min_delta = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"max_delta", DataFormat = DataFormat.TwosComplement)]
        internal int max_delta
        {
            get { return _max_delta; }
            set { _max_delta = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
