namespace ProtoBuf
{
    /// <summary>
    /// Indicates the style of length-prefixed message to expect or write when deserializing or serializing
    /// </summary>
    public enum PrefixStyle
    {
        /// <summary>
        /// No length prefix; message data extends to all available bytes
        /// </summary>
        None = 0,
        /// <summary>
        /// Protocol-buffers default format; base-128 with the continuation in the most significant bit,
        /// little-endian.
        /// </summary>
        Base128 = 1,
        /// <summary>
        /// 32-bit signed integer, fixed-length, little-endian encoding
        /// </summary>
        Fixed32 = 2,
        /// <summary>
        /// 32-bit signed integer, fixed-length, big-endian encoding
        /// </summary>
        Fixed32BigEndian = 3
    }
}
