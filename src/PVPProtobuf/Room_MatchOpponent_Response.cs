using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Reply to a match request, and body of the match-finished broadcast. random_sequence holds
    /// the room's player ids in the order the server drew; it is empty while the request waits.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Room_MatchOpponent_Response")]
    internal class Room_MatchOpponent_Response : global::ProtoBuf.IExtensible
    {
        private bool _is_match_finished;
        private readonly List<ulong> _random_sequence = new List<ulong>();
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"is_match_finished", DataFormat = DataFormat.Default)]
        internal bool is_match_finished
        {
            get { return _is_match_finished; }
            set { _is_match_finished = value; }
        }

        [ProtoMember(2, Name=@"random_sequence", DataFormat = DataFormat.TwosComplement)]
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
