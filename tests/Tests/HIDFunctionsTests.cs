using ObraTra.BelsaNixAccessManager;
using Xunit;

namespace Tests
{
    public class HIDFunctionsTests
    {
        [Fact]
        public void FacilityAndCardNumbersBecomeTheTerminalHexNumber()
        {
            // 26-bit Wiegand: facility 123, card 45678, parity bits added, then the checksum byte.
            Assert.Equal("000006F764DD3E", HIDFunctions.Decimal_To_BelsaNix_HexNo("123", "45678", 0));
            Assert.Equal("000006F764DD3E", HIDFunctions.BinNo_To_BelsaNix_HexNo("10111101110110010011011101"));
        }

        [Fact]
        public void BitStringsOfOtherLengthsAreRefused()
        {
            Assert.Equal("", HIDFunctions.BinNo_To_BelsaNix_HexNo("1011"));
            Assert.Equal("", HIDFunctions.BinNo_To_BelsaNix_HexNo(null));
            Assert.Equal("", HIDFunctions.HexNo_To_BelsaNix_HexNo("not hex"));
        }
    }
}
