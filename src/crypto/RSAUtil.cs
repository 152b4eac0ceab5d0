/*
 * Wraps Java RSA and MD5 for byte arrays. Keys come from generateKeyPair or from a hex modulus and
 * exponent; encrypt and decrypt use PKCS#1 padding, and sign and verify run an MD5 digest through
 * that cipher. simpleCrypt does bare modular exponentiation with no padding. main prints a fresh
 * 1024-bit key pair as hex, in the form the load methods read back, and no state is kept between
 * calls.
 */
using java.lang;
using java.math;
using java.security;
using java.security.interfaces;
using java.security.spec;
using java.util;
using javax.crypto;
namespace cn.jallelio.netpay.util.crypto
{

    public class RSAUtil
    {
        /// <summary>
        /// Electronic-codebook mode with PKCS#1 v1.5 padding; for a 1024-bit key, one doFinal call
        /// takes at most 117 bytes of plain input and exactly 128 bytes of cipher input.
        /// </summary>
        private const string CIPHER_INSTANCE_KEY = "RSA/ECB/PKCS1Padding";
        /// <summary>
        /// Hex for 65537, usable as exponentHex in loadPublicKey.
        /// </summary>
        public const string PUBLIC_EXPONENT_1024_HEX = "010001";

        [IKVM.Attributes.LineNumberTable(new byte[] { 102, 107, 103 }), IKVM.Attributes.Throws(new string[] { "java.security.NoSuchAlgorithmException" })]
        public static byte[] md5(byte[] data)
        {
            // A new digest is made per call, so calls share no state; the result is always 16
            // bytes.
            MessageDigest messageDigest = MessageDigest.getInstance("MD5");
            messageDigest.update(data);
            return messageDigest.digest();
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 41, 107, 104 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static byte[] encrypt(Key key, byte[] data)
        {
            Cipher cipher = Cipher.getInstance(CIPHER_INSTANCE_KEY);
            cipher.init(Cipher.ENCRYPT_MODE, key);
            return cipher.doFinal(data);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 57, 107, 104 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static byte[] decrypt(Key key, byte[] data)
        {
            Cipher cipher = Cipher.getInstance(CIPHER_INSTANCE_KEY);
            cipher.init(Cipher.DECRYPT_MODE, key);
            return cipher.doFinal(data);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 185, 107, 103 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static KeyPair generateKeyPair(int keylen)
        {
            KeyPairGenerator keyPairGenerator = KeyPairGenerator.getInstance("RSA");
            keyPairGenerator.initialize(keylen);
            return keyPairGenerator.generateKeyPair();
        }

        [IKVM.Attributes.LineNumberTable(25)]
        public RSAUtil()
        {
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 7, 107, 105, 105, 104 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static RSAPublicKey loadPublicKey(string modulusHex, string exponentHex)
        {
            KeyFactory keyFactory = KeyFactory.getInstance("RSA");
            // The radix constructor reads the hex as a non-negative number, so the leading "00"
            // that main prints is harmless, and "010001" gives 65537.
            BigInteger modulus = new BigInteger(modulusHex, 16);
            BigInteger publicExponent = new BigInteger(exponentHex, 16);
            RSAPublicKeySpec keySpec = new RSAPublicKeySpec(modulus, publicExponent);
            return (RSAPublicKey)keyFactory.generatePublic(keySpec);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 23, 107, 105, 105, 104 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static RSAPrivateKey loadPrivateKey(string modulusHex, string exponentHex)
        {
            KeyFactory keyFactory = KeyFactory.getInstance("RSA");
            BigInteger modulus = new BigInteger(modulusHex, 16);
            BigInteger privateExponent = new BigInteger(exponentHex, 16);
            RSAPrivateKeySpec keySpec = new RSAPrivateKeySpec(modulus, privateExponent);
            return (RSAPrivateKey)keyFactory.generatePrivate(keySpec);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 72, 103 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static byte[] sign(PrivateKey key, byte[] data)
        {
            // The signature is the bare 16-byte MD5 digest run through the cipher with the private
            // key, with no algorithm identifier around it; verify undoes this with the matching
            // public key.
            byte[] digest = md5(data);
            return encrypt(key, digest);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 89, 104, 103 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static bool verify(PublicKey key, byte[] data, byte[] sign)
        {
            // Decrypting a signature made with a different key normally fails the padding check
            // and throws, so callers see an exception rather than false.
            byte[] signData = decrypt(key, sign);
            byte[] digest = md5(data);
            return Arrays.equals(signData, digest);
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 119, 104, 108, 142, 108, 172, 104, 105 })]
        public static byte[] simpleCrypt(Key key, byte[] data)
        {
            BigInteger exponent;
            BigInteger modulus;
            // Any key that is not an RSA public key is cast to an RSA private key, so other key
            // types throw an invalid cast.
            if (key is RSAPublicKey)
            {
                exponent = ((RSAPublicKey)key).getPublicExponent();
                modulus = ((RSAPublicKey)key).getModulus();
            }
            else
            {
                exponent = ((RSAPrivateKey)key).getPrivateExponent();
                modulus = ((RSAPrivateKey)key).getModulus();
            }
            // Signum 1 reads the bytes as an unsigned big-endian number, so {0xC8} is 200, not
            // -56; an input not below the modulus is reduced by it and cannot be recovered, as
            // there is no padding.
            BigInteger input = new BigInteger(1, data);
            // With modulus 3233 and exponent 17, input 65 gives 2790, returned as {0x0A, 0xE6};
            // leading zero bytes of the result are not kept, so the output can be shorter than the
            // modulus.
            BigInteger value = input.modPow(exponent, modulus);
            byte[] result = value.toByteArray();
            // toByteArray puts a sign byte of 0 before a value whose top bit is set; it is not data.
            return (result.Length > 1 && result[0] == 0) ? ByteUtil.sub(result, 1, result.Length - 1) : result;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 160, 69, 104, 111, 163, 114, 107, 123, 127, 0, 123, 127, 0, 123, 127, 0, 124, 159, 1 }), IKVM.Attributes.Throws(new string[] { "java.lang.Exception" })]
        public static void main(string[] args)
        {
            // Only the genkey argument does anything; any other value prints nothing.
            if (args == null || args.Length < 1)
            {
                java.lang.System.@out.println("Please input argument [genkey]");
                return;
            }
            if (String.instancehelper_equals("genkey", args[0]))
            {
                KeyPair keyPair = generateKeyPair(1024);
                // A 1024-bit modulus has its top bit set, so toByteArray adds a zero sign byte,
                // and the printed hex is 258 characters starting with "00".
                string publicModulus = ByteUtil.byteToHex(((RSAKey)keyPair.getPublic()).getModulus().toByteArray());
                java.lang.System.@out.println(new StringBuilder().append("public_key_modules = ").append(publicModulus).toString());
                string publicExponent = ByteUtil.byteToHex(((RSAPublicKey)keyPair.getPublic()).getPublicExponent().toByteArray());
                java.lang.System.@out.println(new StringBuilder().append("public_key_exponent = ").append(publicExponent).toString());
                string privateModulus = ByteUtil.byteToHex(((RSAKey)keyPair.getPrivate()).getModulus().toByteArray());
                java.lang.System.@out.println(new StringBuilder().append("private_key_modules = ").append(privateModulus).toString());
                string privateExponent = ByteUtil.byteToHex(((RSAPrivateKey)keyPair.getPrivate()).getPrivateExponent().toByteArray());
                java.lang.System.@out.println(new StringBuilder().append("private_key_exponent = ").append(privateExponent).toString());
            }
        }
    }
}
