using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// First frame on a game server connection: the player id and token of the sign-in reply.
    /// The reply carries the player's custom data (AppPlayer_CustomData).
    /// </summary>
    [Serializable, ProtoContract(Name=@"Socket_CheckToken_Request")]
    internal class Socket_CheckToken_Request : global::ProtoBuf.IExtensible
    {
        private ulong _player_id;
        private string _token = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"player_id", DataFormat = DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"token", DataFormat = DataFormat.Default)]
        internal string token
        {
            get { return _token; }
            set { _token = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
