using System;

namespace ProtoBuf
{
    /// <summary>
    /// General data-member settings
    /// </summary>
    [Flags]
    public enum MemberSerializationOptions
    {
        /// <summary>
        /// Default
        /// </summary>
        None = 0,

        /// <summary>
        /// Fields are packed: no gaps
        /// </summary>
        Packed = 1,

        /// <summary>
        /// Fields are required
        /// </summary>
        Required = 2,

        /// <summary>
        /// The encoding/decoding of the field should be performed "by reference",
        /// building up complex structures without repeating data
        /// </summary>
        AsReference = 4,

        ///<summary>
        /// The type should be encoded as a dynamic type
        ///</summary>
        DynamicType = 8,

        ///<summary>
        /// A repeated field should be overwritten rather than appended (a single value
        /// treated as the only items when repeated content exists)
        ///</summary>
        OverwriteList = 16,

        ///<summary>
        /// Like AsReference, but the appropriate Serializer* method must be consulted
        /// to decide which object values should be treated as references; this allows
        /// himer-graphs to be serialized (with repeats), but requires additional code
        ///</summary>
        AsReferenceHasValue = 32
    }
}
