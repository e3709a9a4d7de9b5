/*
 * Holds the saved settings and credentials for signing in automatically, as a protobuf-net message
 * with eight optional fields numbered 1 to 8. Each field is a private backing value behind a plain
 * internal property, so values are read and written without checks. The ProtoMember numbers, not
 * the property names, fix the wire layout. Unknown fields met while reading are kept in the
 * extension object and written back out.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace PVPClient
{
	[ProtoContract(Name = @"AutoLoginInfo")]
    [global::System.Serializable]
    internal class AutoLoginInfo : ProtoBuf.IExtensible
	{

		/// <summary>
		/// Field 1 starts as an empty string, matching its DefaultValue, so protobuf-net leaves an
		/// unset uid off the wire.
		/// </summary>
		private string _facebook_fb_uid = string.Empty;
		[ProtoMember(1, IsRequired = false, Name = @"facebook_fb_uid", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		internal string facebook_fb_uid
		{
			get { return _facebook_fb_uid; }
			set { _facebook_fb_uid = value; }
		}

		private bool _auto_login = false;
		[ProtoMember(2, IsRequired = false, Name = @"auto_login", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue(false)]
		internal bool auto_login
		{
			get { return _auto_login; }
			set { _auto_login = value; }
		}

		/// <summary>
		/// TwosComplement encodes the int as a plain varint, so a negative login_type takes ten
		/// bytes, while zero equals the default and is omitted.
		/// </summary>
		private int _login_type = default(int);
		[ProtoMember(3, IsRequired = false, Name = @"login_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		internal int login_type
		{
			get { return _login_type; }
			set { _login_type = value; }
		}

		private ulong _guest_player_id = default(ulong);
		[ProtoMember(4, IsRequired = false, Name = @"guest_player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(ulong))]
		internal ulong guest_player_id
		{
			get { return _guest_player_id; }
			set { _guest_player_id = value; }
		}

		private ulong _facebook_player_id = default(ulong);
		[ProtoMember(5, IsRequired = false, Name = @"facebook_player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(ulong))]
		internal ulong facebook_player_id
		{
			get { return _facebook_player_id; }
			set { _facebook_player_id = value; }
		}

		/// <summary>
		/// Stored as a signed long with no unit or range check; zero is the default and is not
		/// serialized.
		/// </summary>
		private long _facebook_expires = default(long);
		[ProtoMember(6, IsRequired = false, Name = @"facebook_expires", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[DefaultValue(default(long))]
		internal long facebook_expires
		{
			get { return _facebook_expires; }
			set { _facebook_expires = value; }
		}

		private string _facebook_access_token = string.Empty;
		[ProtoMember(7, IsRequired = false, Name = @"facebook_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		internal string facebook_access_token
		{
			get { return _facebook_access_token; }
			set { _facebook_access_token = value; }
		}

		private string _guest_access_token = string.Empty;
		[ProtoMember(8, IsRequired = false, Name = @"guest_access_token", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[DefaultValue("")]
		internal string guest_access_token
		{
			get { return _guest_access_token; }
			set { _guest_access_token = value; }
		}

		/// <summary>
		/// Extensible.GetExtensionObject creates this lazily when createIfMissing is true, so it
		/// stays null until unknown fields are read or one is requested.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
