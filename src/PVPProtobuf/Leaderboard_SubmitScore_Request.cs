/*
 * Holds one score submission. Each of the three fields is required, so a score of 0 and an
 * update_type of 0 are still written rather than left out.
 */
using System;
using ProtoBuf;

namespace PVPProtobuf
{
    /// <summary>
    /// A score for one leaderboard; update_type is a Leaderboards.UpdateType value.
    /// </summary>
    [Serializable, ProtoContract(Name=@"Leaderboard_SubmitScore_Request")]
    internal class Leaderboard_SubmitScore_Request : global::ProtoBuf.IExtensible
    {
        private string _id = string.Empty;
        /// <summary>
        /// Unsigned, so a negative score cannot be carried, and a uint takes up to five varint
        /// bytes.
        /// </summary>
        private uint _score;
        /// <summary>
        /// Stored as a plain int, so any integer fits here, not only the defined UpdateType values.
        /// </summary>
        private int _update_type;
        private global::ProtoBuf.IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.Default)]
        internal string id
        {
            get { return _id; }
            set { _id = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        internal uint score
        {
            get { return _score; }
            set { _score = value; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"update_type", DataFormat = DataFormat.TwosComplement)]
        internal int update_type
        {
            get { return _update_type; }
            set { _update_type = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
