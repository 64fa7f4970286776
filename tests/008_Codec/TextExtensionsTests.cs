using System;
using Codec;
using Xunit;

namespace Tests
{
    public class TextExtensionsTests
    {
        [Fact]
        public void ParseDateTime_EmptyIsNullAndTextMustMatchFormat()
        {
            Assert.Null(ReadOnlySpan<char>.Empty.ParseDateTime("yyyyMMdd"));
            Assert.Equal(new DateTime(2024, 2, 29), "20240229".AsSpan().ParseDateTime("yyyyMMdd"));
            Assert.Throws<FormatException>(() => "2024-02-29".AsSpan().ParseDateTime("yyyyMMdd"));
        }
    }
}
