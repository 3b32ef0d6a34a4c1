/*
 * Handles ushort protobuf fields by passing straight through to ProtoReader.ReadUInt16 and
 * ProtoWriter.WriteUInt16. It ignores the prior value, so each read returns a new boxed ushort.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    class UInt16Serializer : IProtoSerializer
    {
        private static readonly System.Type expectedType = typeof(ushort);
        public UInt16Serializer(TypeModel model){}
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public virtual System.Type ExpectedType => expectedType;
        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            // The cast unboxes, so value must be a boxed ushort; a boxed int or null throws.
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
