// Stand-in for the old FlatBuffers C# runtime's Table base class (namespace FlatBuffers): generated
// record classes derive from it and set bb/bb_pos themselves; the lookups hand on to NuGet
// Google.FlatBuffers' Table, which reads the same wire format.
namespace FlatBuffers
{
	public abstract class Table
	{
		protected int bb_pos;
		protected ByteBuffer bb;

		private Google.FlatBuffers.Table Inner { get { return new Google.FlatBuffers.Table(bb_pos, bb); } }

		/// <summary>Offset of a field relative to bb_pos from the vtable slot, or 0 when the field is absent.</summary>
		protected int __offset(int vtableOffset) { return Inner.__offset(vtableOffset); }

		/// <summary>Follows the relative offset stored at the absolute position.</summary>
		protected int __indirect(int offset) { return Inner.__indirect(offset); }

		/// <summary>The UTF-8 string whose offset is stored at the absolute position.</summary>
		protected string __string(int offset) { return Inner.__string(offset); }

		/// <summary>Element count of the vector referenced by the field at offset (relative to bb_pos).</summary>
		protected int __vector_len(int offset) { return Inner.__vector_len(offset); }

		/// <summary>Absolute position of the first element of the vector referenced by the field at offset.</summary>
		protected int __vector(int offset) { return Inner.__vector(offset); }
	}
}
