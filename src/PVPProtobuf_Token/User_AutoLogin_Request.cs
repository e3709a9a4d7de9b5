using System;
using ProtoBuf;

namespace PVPProtobuf_Token
{
    /// <summary>
    /// Body of the sign-in POST to User/AutoLogin: the player id and access token saved in
    /// AutoLoginInfo after an earlier sign-in (the guest token, or the Facebook access token).
    /// </summary>
    [Serializable, ProtoContract(Name=@"User_AutoLogin_Request")]
    internal class User_AutoLogin_Request : global::ProtoBuf.IExtensible
    {
        private int _login_type;
        private ulong _player_id;
        private string _access_token = string.Empty;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"login_type", DataFormat = DataFormat.TwosComplement)]
        internal int login_type
        {
            get { return _login_type; }
            set { _login_type = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"player_id", DataFormat = DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"access_token", DataFormat = DataFormat.Default)]
        internal string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
