// Stand-in for java.security, its interfaces and spec packages, and javax.crypto.Cipher of the Java
// class library: RSA keys and MD5 on .NET's classes, and the RSA cipher on BouncyCastle, since
// .NET's RSA cannot encrypt with a bare private key.
using System;
using System.Security.Cryptography;
using java.math;
using java.security.interfaces;
using java.security.spec;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace java.security
{
    public interface Key
    {
    }

    public interface PublicKey : Key
    {
    }

    public interface PrivateKey : Key
    {
    }

    public class NoSuchAlgorithmException : java.lang.Exception
    {
        public NoSuchAlgorithmException(string message) : base(message) { }

        internal static void Check(string algorithm, string expected)
        {
            if (!string.Equals(algorithm, expected, StringComparison.OrdinalIgnoreCase))
            {
                throw new NoSuchAlgorithmException(algorithm + " not available");
            }
        }
    }

    public class MessageDigest
    {
        private readonly IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.MD5);

        public static MessageDigest getInstance(string algorithm)
        {
            // Only MD5 is offered here; Java's providers also give SHA-1, SHA-256 and others.
            NoSuchAlgorithmException.Check(algorithm, "MD5");
            return new MessageDigest();
        }

        public void update(byte[] input) => hash.AppendData(input);

        // The digest of all that was updated; the digest starts again empty.
        public byte[] digest() => hash.GetHashAndReset();
    }

    public class KeyPair
    {
        private readonly PublicKey publicKey;
        private readonly PrivateKey privateKey;

        public KeyPair(PublicKey publicKey, PrivateKey privateKey)
        {
            this.publicKey = publicKey;
            this.privateKey = privateKey;
        }

        public PublicKey getPublic() => publicKey;
        public PrivateKey getPrivate() => privateKey;
    }

    public class KeyPairGenerator
    {
        private int keySize = 2048;

        public static KeyPairGenerator getInstance(string algorithm)
        {
            NoSuchAlgorithmException.Check(algorithm, "RSA");
            return new KeyPairGenerator();
        }

        public void initialize(int keysize) => keySize = keysize;

        // A new RSA key pair of the public exponent 65537.
        public KeyPair generateKeyPair()
        {
            using RSA rsa = RSA.Create(keySize);
            RSAParameters key = rsa.ExportParameters(true);
            BigInteger modulus = new BigInteger(1, key.Modulus);
            // The private key holds only the modulus and exponent. Java's generator gives an
            // RSAPrivateCrtKey that also carries the CRT values.
            return new KeyPair(new RSAKeys.Public(modulus, new BigInteger(1, key.Exponent)), new RSAKeys.Private(modulus, new BigInteger(1, key.D)));
        }
    }

    public class KeyFactory
    {
        public static KeyFactory getInstance(string algorithm)
        {
            NoSuchAlgorithmException.Check(algorithm, "RSA");
            return new KeyFactory();
        }

        public PublicKey generatePublic(RSAPublicKeySpec spec) => new RSAKeys.Public(spec.modulus, spec.exponent);
        public PrivateKey generatePrivate(RSAPrivateKeySpec spec) => new RSAKeys.Private(spec.modulus, spec.exponent);
    }

    internal static class RSAKeys
    {
        internal class Public(BigInteger modulus, BigInteger exponent) : RSAPublicKey
        {
            public BigInteger getModulus() => modulus;
            public BigInteger getPublicExponent() => exponent;
        }

        internal class Private(BigInteger modulus, BigInteger exponent) : RSAPrivateKey
        {
            public BigInteger getModulus() => modulus;
            public BigInteger getPrivateExponent() => exponent;
        }
    }
}

namespace java.security.interfaces
{
    public interface RSAKey
    {
        BigInteger getModulus();
    }

    public interface RSAPublicKey : PublicKey, RSAKey
    {
        BigInteger getPublicExponent();
    }

    public interface RSAPrivateKey : PrivateKey, RSAKey
    {
        BigInteger getPrivateExponent();
    }
}

namespace java.security.spec
{
    public class RSAPublicKeySpec(BigInteger modulus, BigInteger publicExponent)
    {
        internal readonly BigInteger modulus = modulus, exponent = publicExponent;
    }

    public class RSAPrivateKeySpec(BigInteger modulus, BigInteger privateExponent)
    {
        internal readonly BigInteger modulus = modulus, exponent = privateExponent;
    }
}

namespace javax.crypto
{
    public class Cipher
    {
        public const int ENCRYPT_MODE = 1;
        public const int DECRYPT_MODE = 2;

        private bool encrypting;
        private RsaKeyParameters key;

        public static Cipher getInstance(string transformation)
        {
            // Only this transformation is accepted. Java also gives a cipher for plain "RSA",
            // which it pads the same way.
            java.security.NoSuchAlgorithmException.Check(transformation, "RSA/ECB/PKCS1Padding");
            return new Cipher();
        }

        // The key is an RSA public or private key.
        public void init(int mode, java.security.Key key)
        {
            encrypting = mode == ENCRYPT_MODE;
            bool isPrivate = key is RSAPrivateKey;
            BigInteger exponent = isPrivate ? ((RSAPrivateKey)key).getPrivateExponent() : ((RSAPublicKey)key).getPublicExponent();
            this.key = new RsaKeyParameters(isPrivate, ToBouncyCastle(((RSAKey)key).getModulus()), ToBouncyCastle(exponent));
        }

        // PKCS#1 v1.5: a private key encrypts with a signature block (type 1), a public key with a
        // random block (type 2); decrypting strips the block and throws on a bad one.
        public byte[] doFinal(byte[] input)
        {
            Pkcs1Encoding cipher = new Pkcs1Encoding(new RsaEngine());
            cipher.Init(encrypting, key);
            // Failures come as BouncyCastle's exceptions, such as InvalidCipherTextException on a
            // bad block, not as Java's BadPaddingException.
            return cipher.ProcessBlock(input, 0, input.Length);
        }

        private static Org.BouncyCastle.Math.BigInteger ToBouncyCastle(BigInteger value) => new Org.BouncyCastle.Math.BigInteger(value.toByteArray());
    }
}
