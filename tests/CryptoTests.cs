/*
 * Checks RSAUtil's MD5, key generation, hex key loading, encryption, signing and simpleCrypt, and
 * RSASignTool's signing, through keys built in memory or printed by the RSAUtil start. Generated
 * keys are turned into hex and loaded back, so each round trip also covers the hex form of a key.
 * The keys that `genkey` prints are fed to RSASignTool, which links the start's output to the
 * tool's input format.
 */
using System;
using System.Linq;
using System.Text;
using cn.jallelio.netpay.util;
using cn.jallelio.netpay.util.crypto;
using cn.jallelio.netpay.util.spring;
using java.security.interfaces;
using Xunit;

public class CryptoTests
{
    /// <summary>
    /// 22 ASCII bytes, well inside the 117 that one PKCS#1 v1.5 block of a 1024-bit key can hold.
    /// </summary>
    private static readonly byte[] Text = Encoding.ASCII.GetBytes("order=1001&amount=9.99");

    [Fact]
    public void Md5GivesTheKnownDigest()
    {
        // The expected value is the well-known MD5 of "abc" in upper case, so byteToHex must give
        // upper-case digits.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", ByteUtil.byteToHex(RSAUtil.md5(Encoding.ASCII.GetBytes("abc"))));
    }

    [Fact]
    public void KeysLoadedFromHexEncryptSignAndSimpleCryptBothWays()
    {
        var pair = RSAUtil.generateKeyPair(1024);
        var generatedPublic = (RSAPublicKey)pair.getPublic();
        var generatedPrivate = (RSAPrivateKey)pair.getPrivate();
        // toByteArray is two's complement, so a 1024-bit modulus with its top bit set gives 129
        // bytes starting with 00, that is 258 hex digits. The loaders must accept that leading
        // zero byte.
        var publicKey = RSAUtil.loadPublicKey(Hex(generatedPublic.getModulus()), Hex(generatedPublic.getPublicExponent()));
        var privateKey = RSAUtil.loadPrivateKey(Hex(generatedPrivate.getModulus()), Hex(generatedPrivate.getPrivateExponent()));

        Assert.Equal(Text, RSAUtil.decrypt(privateKey, RSAUtil.encrypt(publicKey, Text)));
        // Encrypting with the private key and decrypting with the public one covers the
        // signature-block direction of the cipher.
        Assert.Equal(Text, RSAUtil.decrypt(publicKey, RSAUtil.encrypt(privateKey, Text)));
        byte[] sign = RSAUtil.sign(privateKey, Text);
        Assert.True(RSAUtil.verify(publicKey, Text, sign));
        Assert.False(RSAUtil.verify(publicKey, Encoding.ASCII.GetBytes("order=1001&amount=99.9"), sign));
        Assert.Equal(Text, RSAUtil.simpleCrypt(privateKey, RSAUtil.simpleCrypt(publicKey, Text)));
        Assert.Equal(Text, RSAUtil.simpleCrypt(publicKey, RSAUtil.simpleCrypt(privateKey, Text)));
        // The UTF-8 bytes of these characters are 0x80 and up, so this round trip covers bytes
        // that are negative as Java's signed bytes.
        byte[] topBitSet = Encoding.UTF8.GetBytes("订单号=1001");
        Assert.Equal(topBitSet, RSAUtil.simpleCrypt(privateKey, RSAUtil.simpleCrypt(publicKey, topBitSet)));
    }

    [Fact]
    public void GenkeyPrintsKeysThatRsaSignToolSignsAndVerifiesWith()
    {
        Assert.Equal("Please input argument [genkey]", Helpers.Start("RSAUtil").Trim());
        // Each printed line is "name = hex". Trim drops a trailing carriage return where lines end
        // in CRLF.
        var keys = Helpers.Start("RSAUtil", "genkey").Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split(" = ")).ToDictionary(parts => parts[0], parts => parts[1].Trim());
        // Checks both the four names and the order they were printed in.
        Assert.Equal(new[] { "public_key_modules", "public_key_exponent", "private_key_modules", "private_key_exponent" }, keys.Keys);

        var tool = new RSASignTool();
        tool.setPublicKeyModulusHex(keys["public_key_modules"]);
        tool.setPublicKeyExponentHex(keys["public_key_exponent"]);
        tool.setPrivateKeyModulusHex(keys["private_key_modules"]);
        tool.setPrivateKeyExponentHex(keys["private_key_exponent"]);
        tool.init();
        string sign = tool.sign("订单号=1001&金额=9.99");
        Assert.True(tool.verify("订单号=1001&金额=9.99", sign));
        Assert.False(tool.verify("订单号=1002&金额=9.99", sign));
        // A signature that is not hex must give false, not an exception.
        Assert.False(tool.verify("订单号=1001&金额=9.99", "not hex"));
    }

    [Fact]
    public void RsaSignToolInitRefusesKeysThatAreNotHex()
    {
        var tool = new RSASignTool();
        tool.setPublicKeyModulusHex("xyz");
        tool.setPublicKeyExponentHex("010001");
        Assert.Throws<java.lang.IllegalArgumentException>(() => tool.init());
    }

    private static string Hex(java.math.BigInteger value) => ByteUtil.byteToHex(value.toByteArray());}
