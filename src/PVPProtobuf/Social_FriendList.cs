/*
 * Holds the entries of a friend list reply; protobuf-net appends each decoded Social_Friend to the
 * list returned by the getter.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Reply to the friend list request.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Social_FriendList")]
    internal class Social_FriendList : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Not required: an empty list writes no field, and a reply without field 1 reads as an
        /// empty list, never as null.
        /// </summary>
        private readonly List<Social_Friend> _friends = new List<Social_Friend>();
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, Name=@"friends", DataFormat = DataFormat.Default)]
        internal List<Social_Friend> friends
        {
            get { return _friends; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
