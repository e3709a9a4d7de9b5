/*
 * Carries the id of the room member who left or lost the connection. Both broadcasts use the same
 * body, so only the frame's message id tells which of the two happened.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Tells a room member that the other member left or lost the connection.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Room_OtherMember_Broadcast")]
    internal class Room_OtherMember_Broadcast : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unsigned and written as a plain varint. Because it is required, an id of 0 is still
        /// sent.
        /// </summary>
        private ulong _player_id;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"player_id", DataFormat = DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
