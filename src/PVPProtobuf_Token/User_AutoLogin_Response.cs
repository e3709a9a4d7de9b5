/*
 * Holds the reply to an automatic login as a protobuf-net message. It carries the player id, a
 * session token, a login type, an address and port, profile fields, a country code and a key
 * string, plus an optional server time, a country-change flag and a second host, port and token.
 * Tags 1 to 9 are marked required, so they are written even when they hold zero-like values. The
 * other fields are left out when they equal their declared defaults. Tag numbers jump from 11 to
 * 14, and the second endpoint uses tags 14 to 16, the same tags as in the login-or-register reply.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

namespace PVPProtobuf_Token
{
    [Serializable, ProtoContract(Name="User_AutoLogin_Response")]
    internal class User_AutoLogin_Response : IExtensible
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
        private double _server_time;
        private bool _is_country_code_changeable;
        /// <summary>
        /// Initialized to string.Empty to match DefaultValue(""). A message that lacks tag 14
        /// therefore leaves online_host as "" rather than null, and an empty value is not written
        /// on serialize.
        /// </summary>
        private string _online_host = string.Empty;
        private int _online_port;
        /// <summary>
        /// Uses the same "" initializer as online_host, so an absent tag 16 also reads as an empty
        /// string.
        /// </summary>
        private string _online_token = string.Empty;
        private IExtension extensionObject;

        internal User_AutoLogin_Response()
        {
        }

        /// <summary>
        /// Tags 1 to 9 here match the login-or-register reply tag for tag, in both name and type.
        /// </summary>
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
        /// server_time sits at tag 10 here but at tag 12 in the login-or-register reply, where tag
        /// 10 is a required string. A message of one type cannot be read with the other contract
        /// past tag 9. A value of 0 is not written.
        /// </summary>
        [DefaultValue(0d), ProtoMember(10, IsRequired=false, Name="server_time", DataFormat=DataFormat.TwosComplement)]
        internal double server_time
        {
            get { return this._server_time; }
            set { this._server_time = value; }
        }

        /// <summary>
        /// The default is false, so false is not written, and a reply without tag 11 reads as
        /// false.
        /// </summary>
        [DefaultValue(false), ProtoMember(11, IsRequired=false, Name="is_country_code_changeable", DataFormat=DataFormat.Default)]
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
        /// Together with online_host and online_token, a reply that omits tags 14 to 16 yields "",
        /// 0 and "" for the second endpoint.
        /// </summary>
        [DefaultValue(0), ProtoMember(15, IsRequired=false, Name="online_port", DataFormat=DataFormat.TwosComplement)]
        internal int online_port
        {
            get { return this._online_port; }
            set { this._online_port = value; }
        }

        /// <summary>
        /// 0x10 is tag 16, the last of the three second-endpoint fields.
        /// </summary>
        [DefaultValue(""), ProtoMember(0x10, IsRequired=false, Name="online_token", DataFormat=DataFormat.Default)]
        internal string online_token
        {
            get { return this._online_token; }
            set { this._online_token = value; }
        }

        /// <summary>
        /// This is an explicit interface implementation used by the serializer to keep unknown
        /// fields. The store is created on first use only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
