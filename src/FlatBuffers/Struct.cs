namespace FlatBuffers
{
    /// <summary>
    /// All structs in the generated code derive from this class, and add their own accessor methods.
    /// </summary>
    public abstract class Struct
    {
        /// <summary>
        /// Offset of this struct's data inside bb; accessors read relative to it.
        /// </summary>
        protected int bb_pos;
        protected ByteBuffer bb;
    }
}
