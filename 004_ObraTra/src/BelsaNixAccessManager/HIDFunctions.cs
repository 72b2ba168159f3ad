/*
 * Converts a card number, given as a bit string, a decimal facility and card pair, or a hex value,
 * into 12 hex digits followed by a two-digit additive checksum. The decimal path builds a 26-bit
 * frame with parity bits and passes it to BinNo_To_BelsaNix_HexNo. The hex path turns its value
 * into bits itself. Both then add a sentinel bit, pad to 12 hex digits and call HID_CheckSum. All
 * methods are static and share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ObraTra.BelsaNixAccessManager
{
    public class HIDFunctions
    {
        /// <summary>
        /// Accepts only bit strings of 26, 34, 35 or 37 characters; null or any other length gives
        /// "". Characters other than 0 and 1 make the base-2 conversion throw.
        /// </summary>
        public static string BinNo_To_BelsaNix_HexNo(string ibuf)
        {
            if (ibuf == null)
                return "";
            string bin;
            int bitcount = ibuf.Length;

            switch (bitcount)
            {
                case 26:
                case 34:
                case 35:
                case 37:
                    break;
                default:
                    return "";
            }

            // The leading 1 keeps leading zero bits through the hex conversion and stays in the
            // output. 26 bits plus it give 7 hex digits, padded with five zeros to 12. 34 or 35
            // bits give 9 digits plus three zeros. 37 bits give 10 digits plus two.
            bin = "1" + ibuf;
            bin = Convert.ToString(Convert.ToInt64(bin, 2), 16);
            switch (bitcount)
            {
                case 26: bin = "00000" + bin; break;
                case 34: bin = "000" + bin; break;
                case 35: bin = "000" + bin; break;
                case 37: bin = "00" + bin; break;
                case 36: break;
            }
            // HID_CheckSum appends only to a 12-digit string, which the padding above guarantees.
            HID_CheckSum(ref bin);
            return bin.ToUpper(); 
            
        }
        public static string Decimal_To_BelsaNix_HexNo(string hidsidedec, string hidcarddec, int converttype)
        {
            string binsn = null;
            string hidcardbin = null;
            if (converttype == 0)
            {
                // Only converttype 0 is handled: an 8-bit facility code, then a 16-bit card
                // number. A facility above 255 or a card above 65535 lengthens the bits, so the
                // parity step yields 27 or more and the result is "".
                binsn = Decimal_To_BinNo(Convert.ToInt64(hidsidedec.ToString()), 8);
                hidcardbin = binsn + Decimal_To_BinNo(Convert.ToInt64(hidcarddec.ToString()), 16);
            }
            // The two parity bits turn the 24 bits into the 26 that the binary conversion accepts.
            string hidcardfinalbin = addparity(hidcardbin);
            return BinNo_To_BelsaNix_HexNo(hidcardfinalbin);
        }
        /// <summary>
        /// Prepends an even parity bit over the first 12 bits and appends an odd parity bit over
        /// the rest.
        /// </summary>
        private static string addparity(string hidcardbin)
        {
            string eng = checkforparity(hidcardbin.Substring(0, 12), true);
            string ong = checkforparity(hidcardbin.Substring(12), false);
            return (eng + ong);
        }
        /// <summary>
        /// True prepends a bit that makes the count of ones even; false appends one that makes it
        /// odd. Example: "000000000011" has two ones, so true yields "0000000000011".
        /// </summary>
        private static string checkforparity(string bin, bool parity)
        {
            bool PARITY_ON = true;
            int bitcount = 0;
            string finalbin = null;
            foreach (char bitvalue in bin)
            {
                if (bitvalue.ToString() == "1")
                    bitcount++;
            }
            bitcount = bitcount % 2;
            if (parity == !PARITY_ON)
            {
                if (bitcount == 1)
                    finalbin = bin + "0";
                else
                    finalbin = bin + "1";
            }
            else if (parity == PARITY_ON)
            {
                if (bitcount == 1)
                    finalbin = "1" + bin;
                else
                    finalbin = "0" + bin;
            }
            return finalbin;
        }
        private static string Decimal_To_BinNo(long Decimal, int bits)
        {
            long Remain;
            char[] CharArray;
            string strBinary = "";
            // Digits come out least significant first and are reversed below; zero or a negative
            // value leaves the string empty, giving all zeros at the requested width.
            while (Decimal > 0)
            {
                Remain = Decimal % 2;
                strBinary += Remain;
                Decimal /= 2;
            }
            CharArray = strBinary.ToCharArray();
            Array.Reverse(CharArray);
            strBinary = new string(CharArray);
            // Pads only; a value needing more than bits digits comes back longer, not cut.
            bits -= strBinary.Length;
            for (int i = 0; i < bits; i++)
            {
                strBinary = "0" + strBinary;
            }
            return strBinary;
        }
        public static string HexNo_To_BelsaNix_HexNo(string ibuf)
        {
            string serial = "";
            if (ibuf == null)
                return "";
            serial = ibuf;

            long serialdecimal;

            try
            {
                // Any parse failure, including a value beyond Int64, returns an empty string.
                serialdecimal = Convert.ToInt64(serial, 16);
            }
            catch (Exception)
            {

                return "";
            }

            // Leading zero bits vanish here, so the length follows the highest set bit, not the
            // number of hex digits given.
            serial = Convert.ToString(serialdecimal, 2);
            int bitcount = serial.Length;
            switch (bitcount)
            {
                case 26:
                case 34:
                case 35:
                case 37:
                    break;
                default:
                    {
                        // Values under 26 bits are zero-padded to 26; lengths 27 to 33, 36 and
                        // above 37 return "".
                        if (bitcount < 26)
                        {
                            int diffbitcount = 26 - bitcount;
                            for (int i = 0; i < diffbitcount; i++)
                            {
                                serial = "0" + serial;
                            }
                            bitcount = 26;
                        }
                        else 
                            return "";                      
                    }
                    break;
            }
           
            serial = "1" + serial;
            serial = Convert.ToString(Convert.ToInt64(serial, 2), 16);

            switch (bitcount)
            {
                case 26: serial = "00000" + serial; break;
                case 34: serial = "000" + serial; break;
                case 35: serial = "000" + serial; break;
                case 37: serial = "00" + serial; break;
                case 36: break;
            }

            HID_CheckSum(ref serial);

            return serial.ToUpper();
        }
        /// <summary>
        /// Reads the 12 digits as six bytes, sums them and appends the low two hex digits through
        /// the ref argument; any other length returns -1 and leaves serial unchanged. Example:
        /// "0123456789AB" sums to 516, hex "204", so "04" is appended.
        /// </summary>
        private static int HID_CheckSum(ref string serial)
        {
            int dwSum = 0;
            int dec;
            string crc;
            int i;

            string hex = serial;
            int offset = 0;

            if (serial.Length != 12)
                return -1;

            for (i = 0; i < 6; i++)
            {
                dec = 0;
                crc = hex.Substring(0, 2);
                hex = hex.Remove(0, 2);
                dec = Convert.ToInt32(crc, 16);
                offset += 2;
                dwSum += dec;
            }

            // Six bytes sum to at most 1530 (0x5FA), so only a three-digit sum needs trimming.
            crc = Convert.ToString(dwSum, 16);
            if (crc.Length >= 3)
                crc = crc.Substring(crc.Length - 2, 2);

            serial = serial + crc;
            return 0;
        }
    }
}
