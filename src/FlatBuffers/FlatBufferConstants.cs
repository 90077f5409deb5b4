/*
 * Holds the four-byte length of a FlatBuffers file identifier.
 */
namespace FlatBuffers
{
    public static class FlatBufferConstants
    {
        public const int FileIdentifierLength = 4;
    }
}
