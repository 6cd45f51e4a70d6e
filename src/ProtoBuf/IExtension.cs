using System.IO;

namespace ProtoBuf
{
	/// <summary>
	/// Reads and appends extension data through streams handed out by Begin and returned to End.
	/// </summary>
	public interface IExtension
	{
		Stream BeginAppend();

		void EndAppend(Stream stream, bool commit);

		Stream BeginQuery();

		void EndQuery(Stream stream);

		int GetLength();
	}
}
