/*
 * Stores a Uri as text by wrapping a string serializer: writing hands AbsoluteUri to the tail, and
 * reading asks the tail for a string and rebuilds a Uri from it.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly System.Type expectedType = typeof(Uri);
        public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail)
        {
        }

        public override Type ExpectedType => expectedType;
        public override bool RequiresOldValue => false;
        public override bool ReturnsValue => true;

        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // Empty text comes back as null instead of a Uri; other text goes to the Uri
            // constructor, which throws on a string it cannot parse as an absolute URI.
            return ((s.Length == 0) ? null : new Uri(s));
        }
    }
}
