// Stand-in for protobuf-net's internal serializer base types (ProtoBuf.Serializers), which src/ProtoBuf/Serializers implement.
using System;

namespace ProtoBuf.Serializers
{
    public interface IProtoSerializer
    {
        Type ExpectedType { get; }
        bool RequiresOldValue { get; }
        bool ReturnsValue { get; }
        void Write(object value, ProtoWriter dest);
        object Read(object value, ProtoReader source);
    }

    public abstract class ProtoDecoratorBase : IProtoSerializer
    {
        protected readonly IProtoSerializer Tail;
        protected ProtoDecoratorBase(IProtoSerializer tail)
        {
            Tail = tail;
        }
        public abstract Type ExpectedType { get; }
        public abstract bool RequiresOldValue { get; }
        public abstract bool ReturnsValue { get; }
        public abstract void Write(object value, ProtoWriter dest);
        public abstract object Read(object value, ProtoReader source);
    }
}
