/*
 * Converts between byte arrays and uppercase hex text, and slices or joins byte arrays, all
 * through static methods with no shared state. byteToHex and hexToByte are inverses for
 * even-length text. sub and union copy into new arrays, so callers never get back their input
 * array.
 */
using java.lang;
using IKVM.Runtime;
namespace cn.jallelio.netpay.util
{

    public class ByteUtil
    {

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 171, 99, 102, 102, 103, 117, 108, 255, 9, 61, 236, 69 })]
        public static string byteToHex(byte[] bs)
        {
            // A null array gives empty text, the same as an empty array.
            if (bs == null)
            {
                return "";
            }
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < bs.Length; i++)
            {
                // Each byte is 0 to 255 here, so the hex has one or two digits; for 0x0A it is
                // "a", which is upper-cased to "A" and padded below to "0A".
                string h = String.instancehelper_toUpperCase(Integer.toHexString(bs[i]));
                stringBuilder.append((String.instancehelper_length(h) >= 2) ? h : new StringBuilder().append("0").append(h).toString());
            }
            return stringBuilder.toString();
        }

        [IKVM.Attributes.LineNumberTable(6)]
        public ByteUtil()
        {
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 156, 116, 119, 110, 107, 55, 136 })]
        public static byte[] hexToByte(string hex)
        {
            // Odd-length text gets a leading zero, so "ABC" becomes "0ABC" and yields {0x0A,
            // 0xBC}.
            if (String.instancehelper_length(hex) % 2 == 1)
            {
                hex = new StringBuilder().append("0").append(hex).toString();
            }
            byte[] bytes = new byte[String.instancehelper_length(hex) / 2];
            int i = 0;
            int length = String.instancehelper_length(hex);
            while (i < length)
            {
                // Each pair of characters is read as base 16; a non-hex pair makes parseInt throw
                // NumberFormatException.
                bytes[i / 2] = (byte)Integer.parseInt(String.instancehelper_substring(hex, i, i + 2), 16);
                i += 2;
            }
            return bytes;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 189, 98, 110, 38, 136, 104, 98, 113, 106, 98, 110, 230, 60, 233, 70 })]
        public static byte[] union(params byte[][] bss)
        {
            // Null parts are skipped in both passes, so union({1,2}, null, {3}) gives {1,2,3}, and
            // a call with no parts gives an empty array.
            int total = 0;
            foreach (byte[] part in bss)
            {
                if (part != null)
                {
                    total += part.Length;
                }
            }
            byte[] result = new byte[total];
            total = 0;
            foreach (byte[] part in bss)
            {
                if (part != null && part.Length >= 1)
                {
                    ByteCodeHelper.arraycopy_primitive_1(part, 0, result, total, part.Length);
                    total += part.Length;
                }
            }
            return result;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 20, 103, 127, 12, 43, 139, 112, 103, 106 })]
        public static byte[] sub(byte[] bs, int first, int length)
        {
            // The range must fit: sub({1,2,3}, 2, 2) throws because only one byte is left, while
            // sub({1,2,3,4}, 1, 2) returns {2,3}.
            if (bs.Length - first < length)
            {
                string message = new StringBuilder().append("Out of byte[], bs.length=").append(bs.Length).append(", first=").append(first).append(", length=").append(length).toString();
                throw new RuntimeException(message);
            }
            length = ((first + length <= bs.Length) ? length : (bs.Length - first));
            byte[] result = new byte[length];
            ByteCodeHelper.arraycopy_primitive_1(bs, first, result, 0, length);
            return result;
        }
    }
}
