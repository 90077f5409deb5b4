// Stand-in for the old FlatBuffers C# runtime's FlatBufferBuilder (namespace FlatBuffers): an adapter
// over NuGet Google.FlatBuffers' builder with the old names StartObject/EndObject and an int EndVector.
namespace FlatBuffers
{
	public class FlatBufferBuilder : Google.FlatBuffers.FlatBufferBuilder
	{
		public FlatBufferBuilder(int initialSize) : base(initialSize) { }

		public void StartObject(int numfields) { StartTable(numfields); }

		public int EndObject() { return EndTable(); }

		public new int EndVector() { return base.EndVector().Value; }
	}
}
