using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Asks for a player's info by the friend entry's player_info_access_token; the reply body is
    /// that player's Social_Friend.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Social_GetAppPlayerInfo_Request")]
    internal class Social_GetAppPlayerInfo_Request : global::ProtoBuf.IExtensible
    {
        private string _player_info_access_token = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"player_info_access_token", DataFormat = DataFormat.Default)]
        internal string player_info_access_token
        {
            get { return _player_info_access_token; }
            set { _player_info_access_token = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
