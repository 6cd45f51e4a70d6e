/*
 * Writes a Uri as its AbsoluteUri string through the tail serializer and rebuilds the Uri from
 * that string on read.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	/// <summary>
	/// Since Uri is not inheritable, we can always encode as an string.
	/// </summary>
	sealed class UriDecorator : ProtoDecoratorBase
	{
		private static readonly System.Type expectedType = typeof(System.Uri);
		public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail) { }

		public override System.Type ExpectedType { get { return expectedType; } }
		public override bool RequiresOldValue {
			get { return false; }
		}
		public override bool ReturnsValue {
			get { return true; }
		}

		public override void Write(object value, ProtoWriter dest)
		{
			Tail.Write(((Uri)value).AbsoluteUri, dest);
		}

		public override object Read(object value, ProtoReader source)
		{
			string s = (string)Tail.Read(null, source);
			// Empty text reads back as null; other text goes to new Uri, which throws
			// UriFormatException on malformed input.
			return s.Length == 0 ? null : new Uri(s);
		}
	}
}
