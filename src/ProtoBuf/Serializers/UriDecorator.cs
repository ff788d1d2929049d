/*
 * Serializes a System.Uri as a string by delegating to the wrapped tail serializer. Write passes
 * AbsoluteUri, so only absolute URIs can be written. Read turns an empty string into null and
 * otherwise builds a new Uri, which throws on text that isn't a valid absolute URI.
 */
using System;

namespace ProtoBuf.Serializers
{
    sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly System.Type expectedType = typeof(System.Uri);
        public override Type ExpectedType
        {
            get { return expectedType; }
        }
        public UriDecorator(ProtoBuf.Meta.TypeModel model, IProtoSerializer tail) : base(tail)
        {
        }
        public override bool RequiresOldValue
        {
            get { return false; }
        }
        public override bool ReturnsValue
        {
            get { return true; }
        }
        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            return s.Length == 0 ? null : new Uri(s);
        }
    }
}
