/*
 * Describes one friend entry as a protobuf-net message: a numeric player id, an external account
 * uid, a display name, an avatar, a source code, and an optional level and online flag. The
 * serializer reads and writes the properties by their tag numbers. Fields it does not recognize on
 * input are kept in the extension object, so they are written back out if the object is serialized
 * again.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace PVPProtobuf_Token
{
    [Serializable, ProtoContract(Name="Social_Friend")]
    internal class Social_Friend : IExtensible
    {
        private ulong _player_id;
        private string _facebook_uid;
        private string _name;
        private string _avatar;
        private int _source_from;
        private int _player_level;
        private int _is_online;
        private IExtension extensionObject;

        internal Social_Friend()
        {
        }

        /// <summary>
        /// Tag numbers, not property names, identify fields on the wire, so renumbering tags 1 to 7
        /// breaks exchange with any peer using this contract. TwosComplement writes the value as a
        /// plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="player_id", DataFormat=DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return this._player_id; }
            set { this._player_id = value; }
        }

        [ProtoMember(2, IsRequired=true, Name="facebook_uid", DataFormat=DataFormat.Default)]
        internal string facebook_uid
        {
            get { return this._facebook_uid; }
            set { this._facebook_uid = value; }
        }

        [ProtoMember(3, IsRequired=true, Name="name", DataFormat=DataFormat.Default)]
        internal string name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        [ProtoMember(4, IsRequired=true, Name="avatar", DataFormat=DataFormat.Default)]
        internal string avatar
        {
            get { return this._avatar; }
            set { this._avatar = value; }
        }

        [ProtoMember(5, IsRequired=true, Name="source_from", DataFormat=DataFormat.TwosComplement)]
        internal int source_from
        {
            get { return this._source_from; }
            set { this._source_from = value; }
        }

        /// <summary>
        /// This field is optional with a default of 0. protobuf-net skips writing it when the value
        /// is 0, and a message without tag 6 leaves the field at 0.
        /// </summary>
        [DefaultValue(0), ProtoMember(6, IsRequired=false, Name="player_level", DataFormat=DataFormat.TwosComplement)]
        internal int player_level
        {
            get { return this._player_level; }
            set { this._player_level = value; }
        }

        [DefaultValue(0), ProtoMember(7, IsRequired=false, Name="is_online", DataFormat=DataFormat.TwosComplement)]
        internal int is_online
        {
            get { return this._is_online; }
            set { this._is_online = value; }
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can be reached only through
        /// IExtensible. The helper creates the extension store on first use when createIfMissing is
        /// true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
