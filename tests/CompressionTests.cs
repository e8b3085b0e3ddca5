/*
 * Checks the copy encoder's stored deflate blocks byte by byte, then inflates them with the
 * framework's DeflateStream to confirm the round trip. A null or empty input must give an empty
 * final block.
 */
using System.IO.Compression;
using System.Text;
using Unity.IO.Compression;
using Xunit;

public class CompressionTests : GameTest
{
    /// <summary>
    /// Encodes one block into a 64-byte buffer and returns only the bytes written. Null data
    /// reaches the encoder as a null input.
    /// </summary>
    static byte[] Block(byte[] data, bool isFinal)
    {
        var buffer = new byte[64];
        var output = new OutputBuffer();
        output.UpdateBuffer(buffer);
        new CopyEncoder().GetBlock(data == null ? null : new DeflateInput { Buffer = data, Count = data.Length }, output, isFinal);
        return buffer[..output.BytesWritten];
    }

    static string Inflate(byte[] data) => new StreamReader(new DeflateStream(new MemoryStream(data), CompressionMode.Decompress)).ReadToEnd();

    [Fact]
    public void CopyEncoderWritesStoredDeflateBlock()
    {
        byte[] block = Block(Encoding.UTF8.GetBytes("hello"), true);
        // Header byte 1 marks a final stored block. It is followed by LEN 5 and NLEN, its
        // complement, both little-endian, and then the raw bytes.
        Assert.Equal(new byte[] { 1, 5, 0, 0xFA, 0xFF, (byte)'h', (byte)'e', (byte)'l', (byte)'l', (byte)'o' }, block);
        Assert.Equal("hello", Inflate(block));
    }

    [Fact]
    public void StoredBlocksCapLenWithNlenItsComplementAndNoInputGivesEmptyBlock()
    {
        string json = new string('a', 70000);
        byte[] data = Convert.FromBase64String(CAAdnetworkUtils.CompressJson(json));
        Assert.Equal(new byte[] { 0, 0xFB, 0xFF, 0x04, 0x00 }, data[..5]);
        // The first block is not final and holds 65531 bytes after its 5-byte header, so the
        // second header starts at 65536. That block is final, with LEN 0x1175 = 70000 - 65531 =
        // 4469 and NLEN its complement.
        Assert.Equal(new byte[] { 1, 0x75, 0x11, 0x8A, 0xEE }, data[65536..65541]);
        Assert.Equal(json, Inflate(data));
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, Block(null, true));
        Assert.Equal(new byte[] { 1, 0, 0, 0xFF, 0xFF }, Block(new byte[0], true));
    }
}
