namespace Unity.IO.Compression
{
    using System;

    // Writes bits (least significant first, as deflate wants) and bytes into a byte array.
    internal class OutputBuffer
    {
        byte[] byteBuffer;
        int pos;
        uint bitBuf;
        int bitCount;

        internal void UpdateBuffer(byte[] output)
        {
            byteBuffer = output;
            pos = 0;
        }

        internal int BytesWritten
        {
            get { return pos; }
        }

        internal int FreeBytes
        {
            get { return byteBuffer.Length - pos; }
        }

        // The bytes the pending bits will take once flushed, plus one.
        internal int BitsInBuffer
        {
            get { return (bitCount / 8) + 1; }
        }

        internal void WriteBits(int n, uint bits)
        {
            bitBuf |= bits << bitCount;
            bitCount += n;
            if (bitCount >= 16)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                byteBuffer[pos++] = (byte)(bitBuf >> 8);
                bitCount -= 16;
                bitBuf >>= 16;
            }
        }

        // Writes the pending bits, padding the last byte with zeros.
        internal void FlushBits()
        {
            while (bitCount > 0)
            {
                byteBuffer[pos++] = (byte)bitBuf;
                bitBuf >>= 8;
                bitCount = Math.Max(0, bitCount - 8);
            }
            bitBuf = 0;
        }

        internal void WriteUInt16(ushort value)
        {
            byteBuffer[pos++] = (byte)value;
            byteBuffer[pos++] = (byte)(value >> 8);
        }

        // Called on a byte boundary (after FlushBits).
        internal void WriteBytes(byte[] byteArray, int offset, int count)
        {
            Array.Copy(byteArray, offset, byteBuffer, pos, count);
            pos += count;
        }
    }
}
