/*
 * Carries one leaderboard row whose eight fields are all required, so protobuf-net writes each one
 * even when it holds zero or an empty string. LeaderboardMemberinfo copies these fields one for
 * one into the public SDK type.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// One row of a leaderboard; order is the 1-based rank in the whole list, not in the page.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Leaderboard_Member")]
    internal class Leaderboard_Member : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The id is unsigned, so TwosComplement writes it as a plain varint, and ids of 2^63 or
        /// more take the full ten bytes.
        /// </summary>
        private ulong _player_id;
        private long _order;
        /// <summary>
        /// The three strings start as string.Empty, so a new row has text in every required string
        /// field before anything is assigned.
        /// </summary>
        private string _name = string.Empty;
        private string _avatar = string.Empty;
        private string _country_code = string.Empty;
        private int _level;
        private int _win_times;
        private int _lose_times;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"player_id", DataFormat = DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        /// <summary>
        /// Rank 1 is written as the bytes 0x10 0x01: the tag for field 2 as a varint, then the
        /// value.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"order", DataFormat = DataFormat.TwosComplement)]
        internal long order
        {
            get { return _order; }
            set { _order = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
        internal string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"avatar", DataFormat = DataFormat.Default)]
        internal string avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }

        [ProtoMember(5, IsRequired = true, Name=@"country_code", DataFormat = DataFormat.Default)]
        internal string country_code
        {
            get { return _country_code; }
            set { _country_code = value; }
        }

        [ProtoMember(6, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        internal int level
        {
            get { return _level; }
            set { _level = value; }
        }

        [ProtoMember(7, IsRequired = true, Name=@"win_times", DataFormat = DataFormat.TwosComplement)]
        internal int win_times
        {
            get { return _win_times; }
            set { _win_times = value; }
        }

        [ProtoMember(8, IsRequired = true, Name=@"lose_times", DataFormat = DataFormat.TwosComplement)]
        internal int lose_times
        {
            get { return _lose_times; }
            set { _lose_times = value; }
        }

        /// <summary>
        /// Returns the lazily made store for undeclared fields; with createIfMissing false it
        /// returns null when no such field was read.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
