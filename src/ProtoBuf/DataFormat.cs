namespace ProtoBuf
{
    /// <summary>
    /// Indicates the encoding used to represent an integer (this is not used for contractless serialization, and does not apply to
    /// ZigZag etc - for that, see SignedAttribute and DataFormat.ZigZag).
    /// </summary>
    public enum DataFormat
    {
        /// <summary>
        /// Variable-length encoding; for signed values, this is not compatible with some other implementations (for example "sint32" under Google's implementation)
        /// </summary>
        Default = 0,
        /// <summary>
        /// Zig-zag variable-length encoding; for signed values, this is compatible with Google's implementation (that's about the only use of ZigZag)
        /// </summary>
        ZigZag = 1,
        /// <summary>
        /// 2's-complement variable-length encoding; for signed values, this is compatible with Google's implementation (that's about the only use of TwosComplement)
        /// </summary>
        TwosComplement = 2,
        /// <summary>
        /// Fixed-length encoding; this is compatible with Google's fixed32/fixed64/sfixed32/sfixed64
        /// </summary>
        FixedSize = 3,
        /// <summary>
        /// When applied to a sub-message, indicates that child objects should be serialized using "group" tokens, rather than length-prefixed
        /// </summary>
        Group = 4
    }
}
