using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// The player's custom data: sent whole by the server after the token check, and by the client
    /// with only the keys to merge into the server's copy.
    /// </summary>
    [Serializable, ProtoContract(Name=@"AppPlayer_CustomData")]
    internal class AppPlayer_CustomData : global::ProtoBuf.IExtensible
    {
        private readonly Dictionary<string, byte[]> _custom_data = new Dictionary<string, byte[]>();
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// A protobuf map: one entry per key, a repeated key keeps the last value.
        /// </summary>
        [ProtoMember(1, Name=@"custom_data", DataFormat = DataFormat.Default)]
        internal Dictionary<string, byte[]> custom_data
        {
            get { return _custom_data; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
