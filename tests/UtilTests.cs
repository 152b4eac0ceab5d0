/*
 * Checks the static utility helpers (hex and byte arrays, current date, URL encoding, query
 * strings, the HTTP method enum, flat XML parsing) against exact expected outputs, including how
 * each treats null, empty or out-of-range input.
 */
using System;
using System.Text;
using cn.jallelio.netpay.util;
using Xunit;

// Tests that capture the console or open listeners must not overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilTests
{
    [Fact]
    public void HexConvertsBothWays()
    {
        Assert.Equal("00FF7F10", ByteUtil.byteToHex(new byte[] { 0, 255, 127, 16 }));
        Assert.Equal(new byte[] { 0, 255, 127, 16 }, ByteUtil.hexToByte("00ff7f10"));
        // An odd-length string is read as if a leading zero were added, so "ABC" gives 0x0A then
        // 0xBC.
        Assert.Equal(new byte[] { 0x0A, 0xBC }, ByteUtil.hexToByte("ABC"));
        Assert.Equal("", ByteUtil.byteToHex(null));
    }

    [Fact]
    public void UnionSkipsNullsAndSubRefusesARangePastTheEnd()
    {
        Assert.Equal(new byte[] { 1, 2, 3 }, ByteUtil.union(new byte[] { 1 }, null, new byte[0], new byte[] { 2, 3 }));
        Assert.Equal(new byte[] { 2, 3 }, ByteUtil.sub(new byte[] { 1, 2, 3 }, 1, 2));
        // Start 2 plus length 2 reaches index 4, past the 3-byte array, so it throws with a
        // message echoing the inputs.
        var e = Assert.Throws<java.lang.RuntimeException>(() => ByteUtil.sub(new byte[] { 1, 2, 3 }, 2, 2));
        Assert.Equal("Out of byte[], bs.length=3, first=2, length=2", e.Message);
    }

    [Fact]
    public void CurrentDateIsToday()
    {
        // The date is taken before and after the call, so a midnight rollover between them still
        // passes.
        string before = DateTime.Now.ToString("yyyyMMdd");
        string date = DateUtil.getCurrentDate();
        Assert.Contains(date, new[] { before, DateTime.Now.ToString("yyyyMMdd") });
    }

    [Fact]
    public void UrlEncodeAndUnionSignString()
    {
        // A space becomes '+', '&' is escaped, and the Chinese character becomes its three UTF-8
        // bytes, while ".-*_" stay as they are.
        Assert.Equal("a+b%26c%E4%B8%AD.-*_", StringUtil.urlEncode("a b&c中.-*_"));
        Assert.Equal("", StringUtil.urlEncode(null));
        // Unlike union for bytes, a null part is written as the text "null" rather than skipped.
        Assert.Equal("a&null&b", StringUtil.unionSignString("a", null, "b"));
        Assert.Equal("", StringUtil.unionSignString());
    }

    [Fact]
    public void QueryStringIsEncodedInTheGivenCharsetWithEmptySidesForNulls()
    {
        // Under GBK each of the two characters takes two bytes, giving four escapes.
        Assert.Equal("name=%D6%D0%CE%C4", HttpUtil.toQueryString(Helpers.Map("name", "中文"), "GBK"));
        Assert.Equal("k=", HttpUtil.toQueryString(Helpers.Map("k", null), "GBK"));
        Assert.Equal("=v", HttpUtil.toQueryString(Helpers.Map(null, "v"), "UTF-8"));
        Assert.Equal("", HttpUtil.toQueryString(null, "GBK"));
    }

    [Fact]
    public void HttpMethodValueOfIsCaseSensitive()
    {
        Assert.Equal(new[] { HttpUtil.HttpMethod.POST, HttpUtil.HttpMethod.GET }, HttpUtil.HttpMethod.values());
        Assert.Same(HttpUtil.HttpMethod.POST, HttpUtil.HttpMethod.valueOf("POST"));
        // Names are matched exactly, so lowercase throws.
        Assert.Throws<java.lang.IllegalArgumentException>(() => HttpUtil.HttpMethod.valueOf("post"));
    }

    [Fact]
    public void ParseMapsEachChildOfTheRootToItsTextAndRefusesMalformedXml()
    {
        java.util.Map map = SimpleXmlUtil.parse("<?xml version=\"1.0\" encoding=\"GBK\"?><gateway><is_success>F</is_success><error>服务不存在</error><timestamp>1797167457949</timestamp></gateway>");
        Assert.Equal(3, map.size());
        Assert.Equal(("F", "服务不存在", "1797167457949"), (map.get("is_success"), map.get("error"), map.get("timestamp")));
        // The unclosed root makes the XML malformed.
        Assert.ThrowsAny<System.Xml.XmlException>(() => SimpleXmlUtil.parse("<gateway><is_success>T</gateway>"));
    }
}
