/*
 * Carries a purchase check in both directions: the client fills purchase_data and signature, and
 * the reply sets is_valid. All three fields are required, so a request still writes is_valid as
 * false.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// A Google Play purchase to check, and the server's answer in is_valid.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Payment_CheckGooglePlayBilling")]
    internal class Payment_CheckGooglePlayBilling : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both strings go out unchanged as length-prefixed UTF-8; nothing here parses or checks
        /// them.
        /// </summary>
        private string _purchase_data = string.Empty;
        private string _signature = string.Empty;
        private bool _is_valid;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"purchase_data", DataFormat = DataFormat.Default)]
        internal string purchase_data
        {
            get { return _purchase_data; }
            set { _purchase_data = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"signature", DataFormat = DataFormat.Default)]
        internal string signature
        {
            get { return _signature; }
            set { _signature = value; }
        }

        /// <summary>
        /// DataFormat.Default writes the bool as a one-byte varint, 0 or 1.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"is_valid", DataFormat = DataFormat.Default)]
        internal bool is_valid
        {
            get { return _is_valid; }
            set { _is_valid = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
