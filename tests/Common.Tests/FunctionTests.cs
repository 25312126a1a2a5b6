using Common;
using Xunit;

namespace Common.Tests
{
    public class FunctionTests
    {
        [Fact]
        public void PlcWordConversionsFollowTheRegisterWidth()
        {
            Function f = Function.GetIns();
            // decimal to hex text, padded to the word (4) or double word (8), negatives as two's complement
            Assert.Equal("001A", f.Convert10To16(26, 4));
            Assert.Equal("000004D2", f.Convert10To16(1234, 8));
            Assert.Equal("FFF3", f.Convert10To16(-13, 4));
            Assert.Equal("FFFFFFF3", f.Convert10To16(-13, 8));
            // or to a device's Byte: 1 a word, 2 a double word
            Assert.Equal("003C", f.Convert10To16(60, 1));
            Assert.Equal("0001E240", f.Convert10To16(123456, 2));
            // hex text back to decimal, signed by its width
            Assert.Equal(1234, f.Convert16To10("04D2"));
            Assert.Equal(-13, f.Convert16To10("FFF3"));
            Assert.Equal(65535, f.Convert16To10("0000FFFF"));
            Assert.Equal(-13, f.Convert16To10(f.Convert10To16(-13, 8)));
            // text over registers: two characters a word, swapped in the word, padded with \0
            string[] words = f.ConvertStringToASCII(new[] { "AB1" }, 4, 3);
            Assert.Equal(new[] { "4241", "0031", "0000" }, words);
            Assert.Equal("AB", f.UpSideDown(f.ConvertASCIIToString(words[0])));
            Assert.Equal("1", f.UpSideDown(f.ConvertASCIIToString(words[1])).Replace("\0", ""));
        }
    }
}
