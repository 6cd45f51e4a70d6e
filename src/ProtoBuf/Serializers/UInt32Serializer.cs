/*
 * Serializes a boxed uint with ProtoReader.ReadUInt32 and ProtoWriter.WriteUInt32, needing no
 * previous value and returning the one read.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	internal sealed class UInt32Serializer : IProtoSerializer
	{
		public UInt32Serializer(TypeModel model)
		{
		}

		public Type ExpectedType
		{
			get
			{
				return UInt32Serializer.expectedType;
			}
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

		public object Read(object value, ProtoReader source)
		{
			return source.ReadUInt32();
		}

		public void Write(object value, ProtoWriter dest)
		{
			// Unboxing needs an exact uint: a boxed int or long here throws InvalidCastException.
			ProtoWriter.WriteUInt32((uint)value, dest);
		}

		private static readonly Type expectedType = typeof(uint);
	}
}
