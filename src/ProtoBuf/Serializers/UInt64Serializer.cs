/*
 * Reads and writes ulong values through ProtoReader and ProtoWriter. Read ignores the previous
 * value and returns the new one for the caller to assign. Write unboxes, so the value must be a
 * boxed ulong, and any other boxed type throws InvalidCastException.
 */
using System;

namespace ProtoBuf.Serializers
{

    sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly System.Type expectedType = typeof(ulong);

        public UInt64Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }

        bool IProtoSerializer.RequiresOldValue
        {
            get
            {
                return false;
            }
        }

        bool IProtoSerializer.ReturnsValue
        {
            get
            {
                return true;
            }
        }

        public Type ExpectedType
        {
            get { return expectedType; }
        }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            ProtoWriter.WriteUInt64((UInt64)value, dest);
        }
       
    }
}
