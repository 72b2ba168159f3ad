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
            // The even parity bit covers the first 12 of the 24 bits and the odd one the last 12.
            Assert.Equal("00000600400147", HIDFunctions.Decimal_To_BelsaNix_HexNo("0", "8192", 0));
            // A shorter card number is padded to 26 bits and gets the same prefix and checksum.
            Assert.Equal("0000040000015", HIDFunctions.HexNo_To_BelsaNix_HexNo("1"));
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
