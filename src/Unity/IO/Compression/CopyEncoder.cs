/*
 * Writes one Deflate stored block. It emits a 3-bit header, aligns to a byte, writes LEN and its
 * complement NLEN, and then copies raw bytes from the input and consumes them. The length is
 * capped by the input count, the output's free space, and the stored-block limit.
 */
namespace Unity.IO.Compression
{
    using System;

    internal class CopyEncoder
    {
        const int PaddingSize = 5;
        const int MaxUncompressedBlockSize = 65536;

        public CopyEncoder()
        {
        }

        public void GetBlock(DeflateInput input, OutputBuffer output, bool isFinal)
        {
            int len = 0;

            if (input != null)
            {
                // Leaves room for header padding; with 100 free bytes, no buffered bits and 500
                // input bytes, len is 95.
                len = Math.Min(input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);

                if (len > MaxUncompressedBlockSize - PaddingSize)
                {
                    len = MaxUncompressedBlockSize - PaddingSize;
                }
            }

            if (isFinal)
            {
                output.WriteBits(3, 1);   // Final block, stored
            }
            else
            {
                output.WriteBits(3, 0);   // Not final block, stored
            }

            // A stored block's length fields must start on a byte boundary.
            output.FlushBits();
            // A null input gives len 0, which writes an empty stored block.
            WriteLenNLen((ushort)len, output);

            if (input != null && len > 0)
            {
                output.WriteBytes(input.Buffer, input.StartIndex, len);
                input.ConsumeBytes(len);
            }
        }

        void WriteLenNLen(ushort len, OutputBuffer output)
        {
            output.WriteUInt16(len);
            // The ones' complement lets a reader check the length; 0x0005 gives 0xFFFA.
            ushort nlen = (ushort)~len;
            output.WriteUInt16(nlen);
        }
    }
}
