/*
 * Turns a flat XML document into a map from each top-level child element's name to its text, using
 * LINQ to XML for parsing.
 */
using java.lang;
using java.io;
using java.util;
using System.Xml.Linq;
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
            // Each child element of the root, its name to its text.
            Map map = new HashMap();
            // Only direct children of the root are read, keyed by local name, so namespaces are
            // dropped; a repeated name keeps the last element's text, and Value joins the text of
            // all nested descendants.
            foreach (XElement element in XDocument.Parse(xmlStr).Root.Elements())
            {
                map.put(element.Name.LocalName, element.Value);
            }
            return map;
        }
    }
}
