/*
 * A leaderboard page request as a protobuf-net message with four required fields. The caller fills
 * id, spatial_dimension, offset and length before serialising, and each one is written even when
 * it holds its default.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// Asks for one page of a leaderboard; offset and length -1 ask for the whole list.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Leaderboard_GetList_Request")]
    internal class Leaderboard_GetList_Request : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the required id can be written before the
        /// caller sets one.
        /// </summary>
        private string _id = string.Empty;
        private int _spatial_dimension;
        private int _offset;
        private int _length;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
        internal string id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// A Leaderboards.SpatialDimension value.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"spatial_dimension", DataFormat = DataFormat.TwosComplement)]
        internal int spatial_dimension
        {
            get { return _spatial_dimension; }
            set { _spatial_dimension = value; }
        }

        /// <summary>
        /// With TwosComplement, the -1 of a whole-list request goes out as a ten-byte varint. An
        /// offset of 0 is still written because the field is required.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"offset", DataFormat = DataFormat.TwosComplement)]
        internal int offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"length", DataFormat = DataFormat.TwosComplement)]
        internal int length
        {
            get { return _length; }
            set { _length = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
