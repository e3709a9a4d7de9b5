/*
 * Defines a protobuf-net message for one social friend entry: the friend's identifiers, display
 * data, how they were sourced, install state and optional game stats. protobuf-net reads and
 * writes the ProtoMember-tagged properties by field number. Fields it does not recognise are kept
 * in the extension object through IExtensible. Fields 1–7 are marked required, so they are written
 * even when they hold default values. Fields 8–13 are optional and carry DefaultValue, so
 * protobuf-net omits them when they equal that default.
 */
using System;   
using ProtoBuf;
namespace PVPProtobuf{		
	[Serializable, ProtoContract(Name=@"Social_Friend")]
    internal class Social_Friend : global::ProtoBuf.IExtensible
    {
        private ulong _player_id = default(ulong);
        /// <summary>
        /// Starts as string.Empty to match DefaultValue("") on field 8, so when field 8 is absent
        /// from the input, the property reads back as empty rather than null.
        /// </summary>
        private string _player_info_access_token = string.Empty;
		/// <summary>
		/// These required fields have no initializer and stay null until they are set or
		/// deserialized.
		/// </summary>
		private string _facebook_uid;
		private string _name;
		private string _avatar;
		private string _country_code;
		private int _source_from;
		private bool _is_installed;
		private int _score = default(int);
		private int _level = default(int);
		private int _win_times = default(int);
		private int _lose_times = default(int);
		private int _is_online = default(int);
		/// <summary>
		/// Holds unknown fields. It is created lazily by Extensible.GetExtensionObject, not in the
		/// constructor.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when
        /// deserializing.
        /// </summary>
        internal Social_Friend()
        {
        }

        /// <summary>
        /// Field numbers define wire identity, so renumbering breaks compatibility with existing
        /// data. This ulong is written as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        internal ulong player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }	

		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"facebook_uid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		internal string facebook_uid
		{
			get { return _facebook_uid; }
			set { _facebook_uid = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		internal string name
		{
			get { return _name; }
			set { _name = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"avatar", DataFormat = global::ProtoBuf.DataFormat.Default)]
		internal string avatar
		{
			get { return _avatar; }
			set { _avatar = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"country_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
		internal string country_code
		{
			get { return _country_code; }
			set { _country_code = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"source_from", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		internal int source_from
		{
			get { return _source_from; }
			set { _source_from = value; }
		}
		/// <summary>
		/// Encoded on the wire as a varint 0 or 1.
		/// </summary>
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"is_installed", DataFormat = global::ProtoBuf.DataFormat.Default)]
		internal bool is_installed
		{
			get { return _is_installed; }
			set { _is_installed = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"player_info_access_token", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
		internal string player_info_access_token
		{
			get { return _player_info_access_token; }
			set { _player_info_access_token = value; }
		}
		/// <summary>
		/// This field and the ones after it are omitted when zero. A negative value under
		/// TwosComplement encodes as a ten-byte varint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		internal int score
		{
			get { return _score; }
			set { _score = value; }
		}
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		internal int level
		{
			get { return _level; }
			set { _level = value; }
		}
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"win_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		internal int win_times
		{
			get { return _win_times; }
			set { _win_times = value; }
		}
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"lose_times", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		internal int lose_times
		{
			get { return _lose_times; }
			set { _lose_times = value; }
		}
		/// <summary>
		/// An int, not a bool, so values other than 0 and 1 survive a round trip.
		/// </summary>
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"is_online", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
		internal int is_online
		{
			get { return _is_online; }
			set { _is_online = value; }
		}

        /// <summary>
        /// Passes the field by ref so the helper can create and store the extension when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }		
}
