// Stand-in for java.math.BigInteger of the Java class library, on System.Numerics.BigInteger.
using System;
using Numerics = System.Numerics;

namespace java.math
{
    public class BigInteger
    {
        internal readonly Numerics.BigInteger value;

        private BigInteger(Numerics.BigInteger value)
        {
            this.value = value;
        }

        public BigInteger(string val, int radix)
        {
            foreach (char c in val)
            {
                int digit = "0123456789abcdefghijklmnopqrstuvwxyz".IndexOf(char.ToLowerInvariant(c));
                if (digit < 0 || digit >= radix)
                {
                    throw new FormatException("For input string: \"" + val + "\"");
                }
                value = value * radix + digit;
            }
        }

        // signum -1, 0 or 1 and the big-endian magnitude.
        public BigInteger(int signum, byte[] magnitude)
        {
            value = signum * new Numerics.BigInteger(magnitude, isUnsigned: true, isBigEndian: true);
        }

        public BigInteger modPow(BigInteger exponent, BigInteger m) => new BigInteger(Numerics.BigInteger.ModPow(value, exponent.value, m.value));

        // Two's complement, big-endian, in the fewest bytes that hold the sign bit.
        public byte[] toByteArray() => value.ToByteArray(isUnsigned: false, isBigEndian: true);
    }
}
