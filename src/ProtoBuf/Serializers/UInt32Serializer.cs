/*
 * Handles uint protobuf fields by passing through to ProtoReader.ReadUInt32 and
 * ProtoWriter.WriteUInt32. It never consults the prior value, and the model argument is not
 * stored.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    sealed class UInt32Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(uint);
        public UInt32Serializer(TypeModel model){}
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public Type ExpectedType => expectedType;
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Unboxing demands an exact boxed uint; other numeric types or null throw.
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
