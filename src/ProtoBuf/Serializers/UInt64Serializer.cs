/*
 * Handles ulong protobuf fields by passing through to ProtoReader.ReadUInt64 and
 * ProtoWriter.WriteUInt64. The prior value is ignored, so every read replaces it with a newly read
 * one.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ulong);
        public UInt64Serializer(TypeModel model){}
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public Type ExpectedType => expectedType;

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // The cast unboxes, so only a boxed ulong works; anything else throws.
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
