/*
 * One contract covers every challenge frame, so each frame fills only the fields its step needs
 * and leaves the rest at their defaults. The five scalar fields are required and are written even
 * when empty or zero. random_sequence is repeated and writes nothing while it is empty, as it is
 * in the requests.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Every friend challenge frame: the submit (player_id is the friend), take-up (is_accept) and
    /// cancel requests, and the received, other-cancelled and take-up-finished broadcasts, where
    /// player_id and name are the other player's and random_sequence is the new room's.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Social_Challenge")]
    internal class Social_Challenge : global::ProtoBuf.IExtensible
    {
        private string _key = string.Empty;
        private ulong _player_id;
        private string _name = string.Empty;
        /// <summary>
        /// A plain int; a value of 0 is still written because the field is required.
        /// </summary>
        private int _challenge_type;
        /// <summary>
        /// Carries meaning in the take-up request; when left unset in other frames it is written as
        /// false.
        /// </summary>
        private bool _is_accept;
        /// <summary>
        /// Getter-only and readonly, so protobuf-net appends decoded ids to this list. A merge into
        /// an instance that already holds ids adds to them rather than replacing them.
        /// </summary>
        private readonly List<ulong> _random_sequence = new List<ulong>();
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"key", DataFormat = DataFormat.Default)]
        internal string key
        {
            get { return _key; }
            set { _key = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"player_id", DataFormat = DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = DataFormat.Default)]
        internal string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"challenge_type", DataFormat = DataFormat.TwosComplement)]
        internal int challenge_type
        {
            get { return _challenge_type; }
            set { _challenge_type = value; }
        }

        [ProtoMember(5, IsRequired = true, Name=@"is_accept", DataFormat = DataFormat.Default)]
        internal bool is_accept
        {
            get { return _is_accept; }
            set { _is_accept = value; }
        }

        [ProtoMember(6, Name=@"random_sequence", DataFormat = DataFormat.TwosComplement)]
        internal List<ulong> random_sequence
        {
            get { return _random_sequence; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
