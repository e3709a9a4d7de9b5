/*
 * Defines a protobuf-net message whose thirteen optional fields, tagged 1 to 13, carry strings and
 * integers between peers. Each property is a plain get/set over a backing field, and strings start
 * empty rather than null. Each DefaultValue attribute matches its field's initial value, so an
 * unset field reads back as "" or 0 and protobuf-net leaves it out of the written message. An
 * extension store keeps any fields whose tags this class does not declare, so they survive
 * deserializing and serializing the message again.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace NetWorkData
{
	/// <summary>
	/// The type carries both the .NET Serializable marker and a protobuf contract, so either
	/// serializer can handle it; the contract name is the one protobuf-net uses for the message.
	/// </summary>
	[Serializable]
	[ProtoContract(Name = @"WordrawEvent")]
	public class WordrawEvent : global::ProtoBuf.IExtensible
	{
		/// <summary>
		/// Deserialization can create the object through this constructor and then assign only the
		/// fields present on the wire; absent fields keep the initializers below.
		/// </summary>
		public WordrawEvent() {}
		
		private string _id = string.Empty;
		/// <summary>
		/// The tag number, not the property name, identifies the field on the wire, so renaming a
		/// property is harmless but changing a number breaks compatibility with existing senders
		/// and receivers.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _name = string.Empty;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		private int _level;
		/// <summary>
		/// TwosComplement writes the value as a plain varint, so small non-negative values are
		/// compact while a negative one such as -1 takes ten bytes; a level of 0 equals the default
		/// and is not written at all.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private string _avatar = string.Empty;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"avatar", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string avatar
		{
			get { return _avatar; }
			set { _avatar = value; }
		}
		private int _seed;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"seed", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int seed
		{
			get { return _seed; }
			set { _seed = value; }
		}
		private string _searchWord = string.Empty;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"searchWord", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string searchWord
		{
			get { return _searchWord; }
			set { _searchWord = value; }
		}
		private int _type;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private string _startName = string.Empty;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"startName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string startName
		{
			get { return _startName; }
			set { _startName = value; }
		}
		private string _endName = string.Empty;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"endName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string endName
		{
			get { return _endName; }
			set { _endName = value; }
		}
		private int _exp;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		private string _country = string.Empty;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"country", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string country
		{
			get { return _country; }
			set { _country = value; }
		}
		private string _battleLevelData = string.Empty;
		/// <summary>
		/// The string is carried as-is; nothing in this class parses or checks its contents.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"battleLevelData", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string battleLevelData
		{
			get { return _battleLevelData; }
			set { _battleLevelData = value; }
		}
		private string _battleLevelDataShow = string.Empty;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"battleLevelDataShow", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string battleLevelDataShow
		{
			get { return _battleLevelDataShow; }
			set { _battleLevelDataShow = value; }
		}
		/// <summary>
		/// Holds fields with tags this class does not declare, for example a tag 14 sent by a newer
		/// peer, so that writing the object again emits them unchanged.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// Implemented explicitly for protobuf-net; the library helper creates the store lazily and
		/// only when createIfMissing is true.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
