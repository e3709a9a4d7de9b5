/*
 * Holds four int counters as a protobuf-net message with tags 1 to 4. Each field is marked
 * required, so serialising writes all four, a zero included.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// The player's level, score, wins and losses, replacing the server's copy.
    /// </summary>
    [Serializable, ProtoContract(Name=@"AppPlayer_UserInfo")]
    internal class AppPlayer_UserInfo : global::ProtoBuf.IExtensible
    {
        private int _level;
        private int _score;
        private int _win_times;
        private int _lose_times;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// TwosComplement writes a plain varint: a small positive value takes one byte, but any
        /// negative value takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        internal int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        internal int score
        {
            get { return _score; }
            set { _score = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"win_times", DataFormat = DataFormat.TwosComplement)]
        internal int win_times
        {
            get { return _win_times; }
            set { _win_times = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"lose_times", DataFormat = DataFormat.TwosComplement)]
        internal int lose_times
        {
            get { return _lose_times; }
            set { _lose_times = value; }
        }

        /// <summary>
        /// Fields with tags this class does not know are kept in extensionObject when reading and
        /// written back when serialising, so they survive a round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
