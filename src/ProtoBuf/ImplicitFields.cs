namespace ProtoBuf
{
    /// <summary>
    /// Specifies the implicit behavior to apply to fields (member serialization not disabled)
    /// </summary>
    public enum ImplicitFields
    {
        /// <summary>
        /// Fields must be explicitly declared as data-members
        /// </summary>
        None = 0,

        /// <summary>
        /// Public fields or properties are treated as data-members
        /// </summary>
        AllPublic = 1,

        /// <summary>
        /// All fields or properties are treated as data-members
        /// </summary>
        AllFields = 2
    }
}
