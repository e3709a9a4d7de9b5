/*
 * Carries the first sign-in request, in which login_type says which kind of sign-in this is. All
 * five fields are required, so a guest request still writes account, password and the Facebook
 * token as empty strings and the expiry as 0.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf_Token
{
    /// <summary>
    /// Body of the sign-in POST to User/LoginOrRegister. A guest sends only its login type; a
    /// Facebook player adds the Facebook access token and its expiry.
    /// </summary>
    [Serializable, ProtoContract(Name=@"User_LoginOrRegister_Request")]
    internal class User_LoginOrRegister_Request : global::ProtoBuf.IExtensible
    {
        private int _login_type;
        /// <summary>
        /// Written even when empty: a guest request carries two zero-length strings, each costing
        /// only its tag and a length byte of 0.
        /// </summary>
        private string _account = string.Empty;
        private string _password = string.Empty;
        /// <summary>
        /// Starts empty, so a request built with only login_type has no null string to write.
        /// </summary>
        private string _facebook_access_token = string.Empty;
        /// <summary>
        /// Sent exactly as the caller sets it, as a plain varint; the 0 in a guest request takes
        /// one byte after the tag.
        /// </summary>
        private long _facebook_expiration_time;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A LoginType value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"login_type", DataFormat = DataFormat.TwosComplement)]
        internal int login_type
        {
            get { return _login_type; }
            set { _login_type = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"account", DataFormat = DataFormat.Default)]
        internal string account
        {
            get { return _account; }
            set { _account = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"password", DataFormat = DataFormat.Default)]
        internal string password
        {
            get { return _password; }
            set { _password = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"facebook_access_token", DataFormat = DataFormat.Default)]
        internal string facebook_access_token
        {
            get { return _facebook_access_token; }
            set { _facebook_access_token = value; }
        }

        [ProtoMember(5, IsRequired = true, Name=@"facebook_expiration_time", DataFormat = DataFormat.TwosComplement)]
        internal long facebook_expiration_time
        {
            get { return _facebook_expiration_time; }
            set { _facebook_expiration_time = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
