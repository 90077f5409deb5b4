// Stand-in for the old FlatBuffers C# runtime's ByteBuffer (namespace FlatBuffers): an adapter over
// NuGet Google.FlatBuffers' ByteBuffer that adds the old lower-case position() accessor.
namespace FlatBuffers
{
	public class ByteBuffer : Google.FlatBuffers.ByteBuffer
	{
		public ByteBuffer(byte[] buffer) : base(buffer) { }

		public ByteBuffer(byte[] buffer, int pos) : base(buffer, pos) { }

		/// <summary>Where the data starts in the array (the root offset is read here).</summary>
		public int position() { return Position; }
	}
}
