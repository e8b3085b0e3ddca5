namespace Unity.IO.Compression
{
    // The bytes still to be compressed: Count bytes of Buffer from StartIndex.
    internal class DeflateInput
    {
        internal byte[] Buffer;
        internal int StartIndex;
        internal int Count;

        internal void ConsumeBytes(int n)
        {
            StartIndex += n;
            Count -= n;
        }
    }
}
