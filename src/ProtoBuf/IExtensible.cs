using System.IO;
namespace ProtoBuf {
    /// <summary>
    /// Extension data for a serializable object
    /// </summary>
    public interface IExtensible
    {
        /// <summary>
        /// Retrieves the existing (if any) extension object.
        /// </summary>
        /// <param name="createIfMissing">If no extension object exists, should one be
        /// created and associated with this object?</param>
        /// <returns>The extension object if it exists (or was created), otherwise null.</returns>
        IExtension GetExtensionObject(bool createIfMissing);
    }

    ///<summary>Stores and serializes unexpected fields for an existing entity.</summary>
    public interface IExtension {
        /// <summary>
        /// Requests a stream into which any unexpected fields can be persisted.
        /// </summary>
        /// <returns>A stream to which unexpected fields should be serialized.</returns>
        Stream BeginAppend();
        /// <summary>
        /// Indicates that all unexpected fields have been persisted, or that there
        /// are no further fields to be had.
        /// </summary>
        /// <param name="stream">The stream into which unexpected fields were asked to be serialized.</param>
        /// <param name="commit">False if the serialization failed part way through. If false, it is possible
        /// that not all unexpected fields were appended. If the implementation is unable to perform
        /// partial commits, then it should simply discard all data written. If true, all data written
        /// to the stream should be commited.</param>
        void EndAppend(Stream stream, bool commit);
        /// <summary>
        /// Requests a stream containing all unexpected fields
        /// </summary>
        /// <returns>The stream containing all unexpected fields</returns>
        Stream BeginQuery();
        /// <summary>
        /// Indicates that all unexpected fields have been read. The stream should be discarded; if the stream
        /// was mapped onto a per-entity store, then any additional data written to a stream not obtained via
        /// BeginAppend may be discarded.
        /// </summary>
        /// <param name="stream">The stream instance corresponding to the unexpected fields.</param>
        void EndQuery(Stream stream);

        ///<summary>Return the total length of the stored data</summary>
        int GetLength();
    }
}
