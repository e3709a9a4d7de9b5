/*
 * Carries one room message: an int type tag and a byte payload that the server passes to the other
 * members without looking inside it.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// A room message: sent by a member, relayed by the server to the other members.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Room_NewMessage")]
    internal class Room_NewMessage : global::ProtoBuf.IExtensible
    {
        private int _type;
        /// <summary>
        /// Unlike the string fields here, this array has no initializer and starts null.
        /// protobuf-net writes byte[] as length-prefixed bytes.
        /// </summary>
        private byte[] _message;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        internal int type
        {
            get { return _type; }
            set { _type = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"message", DataFormat = DataFormat.Default)]
        internal byte[] message
        {
            get { return _message; }
            set { _message = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
