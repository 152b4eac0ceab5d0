using java.lang;
using java.io;
using java.util;
namespace cn.jallelio.netpay.util
{

    public class SimpleXmlUtil
    {

        [IKVM.Attributes.LineNumberTable(13)]
        public SimpleXmlUtil()
        {
        }

        [IKVM.Attributes.LineNumberTable(23), IKVM.Attributes.Throws(new string[] { "org.dom4j.DocumentException" }), IKVM.Attributes.Signature("(Ljava/lang/String;)Ljava/util/Map<Ljava/lang/String;Ljava/lang/String;>;")]
        public static Map parse(string xmlStr)
        {
            throw new NoClassDefFoundError("org.dom4j.io.SAXReader");
        }
    }
}
