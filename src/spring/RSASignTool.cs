/*
 * Signs and verifies text with an RSA key pair built from hex modulus and exponent strings. The
 * four setters must be called before init, which builds both keys through RSAUtil and keeps them
 * for sign and verify. Text becomes GBK bytes on both sides, and signatures travel as hex through
 * ByteUtil.
 */
using cn.jallelio.netpay.util.crypto;
using System;
using System.Text;

namespace cn.jallelio.netpay.util.spring
{
    public class RSASignTool
    {
        private string publicKeyModulusHex;

        private string publicKeyExponentHex;

        private java.security.interfaces.RSAPublicKey publicKey;

        private string privateKeyModulusHex;

        private string privateKeyExponentHex;

        private java.security.interfaces.RSAPrivateKey privateKey;

        /// <summary>
        /// Any failure throws IllegalArgumentException wrapping the cause; if only the private key
        /// fails, the public key stays loaded.
        /// </summary>
        public virtual void init()
        {
            try
            {
                publicKey = RSAUtil.loadPublicKey(publicKeyModulusHex, publicKeyExponentHex);

                privateKey = RSAUtil.loadPrivateKey(privateKeyModulusHex, privateKeyExponentHex);
            }
            catch (Exception e)
            {
                throw new java.lang.IllegalArgumentException("Initialize RSA key occurred exception.", e);
            }
        }

        public virtual string sign(string txt)
        {
            try
            {
                // Both sides must use the same GBK bytes, because the same text in another charset
                // gives different bytes and the signature no longer verifies.
                var byteTxt = Encoding.GetEncoding("GBK").GetBytes(txt);
                byte[] signByte = RSAUtil.sign(privateKey, byteTxt);
                return ByteUtil.byteToHex(signByte);
            }
            catch (Exception e)
            {
                throw new java.lang.RuntimeException(e);
            }
        }

        /// <summary>
        /// Returns false both for a mismatched signature and for any error such as malformed hex,
        /// after printing the exception to standard error.
        /// </summary>
        public virtual bool verify(string txt, string signHex)
        {
            try
            {
                var byteTxt = Encoding.GetEncoding("GBK").GetBytes(txt);
                byte[] signByte = ByteUtil.hexToByte(signHex);
                return RSAUtil.verify(publicKey, byteTxt, signByte);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.ToString());
            }
            return false;
        }

        public virtual void setPrivateKeyModulusHex(string privateKeyModulusHex)
        {
            this.privateKeyModulusHex = privateKeyModulusHex;
        }

        public virtual void setPrivateKeyExponentHex(string privateKeyExponentHex)
        {
            this.privateKeyExponentHex = privateKeyExponentHex;
        }

        public virtual void setPublicKeyModulusHex(string publicKeyModulusHex)
        {
            this.publicKeyModulusHex = publicKeyModulusHex;
        }

        public virtual void setPublicKeyExponentHex(string publicKeyExponentHex)
        {
            this.publicKeyExponentHex = publicKeyExponentHex;
        }

        public virtual java.security.interfaces.RSAPublicKey getPublicKey()
        {
            return this.publicKey;
        }

        public virtual java.security.interfaces.RSAPrivateKey getPrivateKey()
        {
            return this.privateKey;
        }
    }
}
