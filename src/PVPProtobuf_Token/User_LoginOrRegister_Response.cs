/*
 * Holds the reply to a login or registration as a protobuf-net message. It carries the same
 * player, session, address, profile, country and key fields as the auto-login reply, plus a guest
 * access token and a repeated list of key strings. Tags 1 to 10 are required, tag 11 is repeated,
 * and tags 12 to 16 are optional with defaults. Only tags 1 to 9 and 14 to 16 line up with the
 * auto-login reply. For example, server_time is tag 12 here and tag 10 there. Unknown incoming
 * fields are kept in the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace PVPProtobuf_Token
{
    [Serializable, ProtoContract(Name="User_LoginOrRegister_Response")]
    internal class User_LoginOrRegister_Response : IExtensible
    {
        private ulong _player_id;
        private string _token;
        private int _login_type;
        private string _ip;
        private int _port;
        private string _name;
        private string _avatar;
        private string _country_code;
        private string _secret_key;
        private string _app_guest_access_token;
        /// <summary>
        /// This list is readonly and created up front, so clear_keys never returns null.
        /// protobuf-net fills it by adding each received element to the list returned by the
        /// getter. Deserializing into an instance that is reused therefore appends to any keys
        /// already present.
        /// </summary>
        private readonly List<string> _clear_keys = new List<string>();
        private double _server_time;
        private bool _is_country_code_changeable;
        /// <summary>
        /// Initialized to match DefaultValue(""), so a missing tag 14 gives "" rather than null.
        /// The same holds for online_token below.
        /// </summary>
        private string _online_host = string.Empty;
        private int _online_port;
        private string _online_token = string.Empty;
        private IExtension extensionObject;

        internal User_LoginOrRegister_Response()
        {
        }

        [ProtoMember(1, IsRequired=true, Name="player_id", DataFormat=DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return this._player_id; }
            set { this._player_id = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="token", DataFormat=DataFormat.Default)]
        internal string token
        {
            get { return this._token; }
            set { this._token = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="login_type", DataFormat=DataFormat.TwosComplement)]
        internal int login_type
        {
            get { return this._login_type; }
            set { this._login_type = value; }
        }

        [ProtoMember(4, IsRequired=true, Name="ip", DataFormat=DataFormat.Default)]
        internal string ip
        {
            get { return this._ip; }
            set { this._ip = value; }
        }

        [ProtoMember(5, IsRequired=true, Name="port", DataFormat=DataFormat.TwosComplement)]
        internal int port
        {
            get { return this._port; }
            set { this._port = value; }
        }

        [ProtoMember(6, IsRequired=true, Name="name", DataFormat=DataFormat.Default)]
        internal string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [ProtoMember(7, IsRequired=true, Name="avatar", DataFormat=DataFormat.Default)]
        internal string avatar
        {
            get { return this._avatar; }
            set { this._avatar = value; }
        }

        [ProtoMember(8, IsRequired=true, Name="country_code", DataFormat=DataFormat.Default)]
        internal string country_code
        {
            get { return this._country_code; }
            set { this._country_code = value; }
        }

        [ProtoMember(9, IsRequired=true, Name="secret_key", DataFormat=DataFormat.Default)]
        internal string secret_key
        {
            get { return this._secret_key; }
            set { this._secret_key = value; }
        }

        /// <summary>
        /// This required string uses tag 10, which in the auto-login reply is the optional double
        /// server_time.
        /// </summary>
        [ProtoMember(10, IsRequired=true, Name="app_guest_access_token", DataFormat=DataFormat.Default)]
        internal string app_guest_access_token
        {
            get { return this._app_guest_access_token; }
            set { this._app_guest_access_token = value; }
        }

        /// <summary>
        /// This is a repeated field with no IsRequired or DefaultValue. Each string is written as
        /// its own tag-11 entry, and an empty list writes nothing. There is no setter, so
        /// deserialization depends on the list the getter returns.
        /// </summary>
        [ProtoMember(11, Name="clear_keys", DataFormat=DataFormat.Default)]
        internal List<string> clear_keys
        {
            get
            {
                return this._clear_keys;
            }
        }

        /// <summary>
        /// Same name as the auto-login field at tag 10, but placed at tag 12 here. With a default
        /// of 0d, a value of 0 is left out and an absent field reads as 0.
        /// </summary>
        [DefaultValue(0d), ProtoMember(12, IsRequired=false, Name="server_time", DataFormat=DataFormat.TwosComplement)]
        internal double server_time
        {
            get { return this._server_time; }
            set { this._server_time = value; }
        }

        /// <summary>
        /// The default is false, so false is not written, and a missing tag 13 reads as false.
        /// </summary>
        [DefaultValue(false), ProtoMember(13, IsRequired=false, Name="is_country_code_changeable", DataFormat=DataFormat.Default)]
        internal bool is_country_code_changeable
        {
            get { return this._is_country_code_changeable; }
            set { this._is_country_code_changeable = value; }
        }

        [DefaultValue(""), ProtoMember(14, IsRequired=false, Name="online_host", DataFormat=DataFormat.Default)]
        internal string online_host
        {
            get { return this._online_host; }
            set { this._online_host = value; }
        }

        /// <summary>
        /// With the default 0, a port of 0 is not sent. A reply without tags 14 to 16 leaves "", 0
        /// and "" for the second endpoint.
        /// </summary>
        [DefaultValue(0), ProtoMember(15, IsRequired=false, Name="online_port", DataFormat=DataFormat.TwosComplement)]
        internal int online_port
        {
            get { return this._online_port; }
            set { this._online_port = value; }
        }

        /// <summary>
        /// 0x10 is tag 16, the same tag that online_token uses in the auto-login reply.
        /// </summary>
        [DefaultValue(""), ProtoMember(0x10, IsRequired=false, Name="online_token", DataFormat=DataFormat.Default)]
        internal string online_token
        {
            get { return this._online_token; }
            set { this._online_token = value; }
        }

        /// <summary>
        /// This is an explicit interface implementation, reachable only through IExtensible. The
        /// serializer uses it to keep unknown fields, and the store is created only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
