/*
 * Holds one leaderboard page as the server sends it: protobuf-net fills the two required integers
 * and appends each decoded member to the list that the getter returns. Fields the contract does
 * not declare go into the extension object, so they are kept through a read and a later write.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// One page of a leaderboard. next_offset is where the next page starts, -1 after the last.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Leaderboard_GetList_Response")]
    internal class Leaderboard_GetList_Response : global::ProtoBuf.IExtensible
    {
        private int _spatial_dimension;
        private int _next_offset;
        /// <summary>
        /// Readonly and without a setter, so protobuf-net adds members into this same list. An
        /// empty list writes no field 3.
        /// </summary>
        private readonly List<Leaderboard_Member> _list = new List<Leaderboard_Member>();
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"spatial_dimension", DataFormat = DataFormat.TwosComplement)]
        internal int spatial_dimension
        {
            get { return _spatial_dimension; }
            set { _spatial_dimension = value; }
        }

        /// <summary>
        /// Under TwosComplement, the last-page value -1 is written as a ten-byte varint.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"next_offset", DataFormat = DataFormat.TwosComplement)]
        internal int next_offset
        {
            get { return _next_offset; }
            set { _next_offset = value; }
        }

        [ProtoMember(3, Name=@"list", DataFormat = DataFormat.Default)]
        internal List<Leaderboard_Member> list
        {
            get { return _list; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
