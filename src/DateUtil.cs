/*
 * Gives today's date as eight digits, year then month then day, in the default time zone; a new
 * formatter is made on each call, so no formatter is shared between threads.
 */
using java.lang;
using java.text;
using java.util;
namespace cn.jallelio.netpay.util
{

    public class DateUtil
    {

        [IKVM.Attributes.LineNumberTable(6)]
        public DateUtil()
        {
        }

        [IKVM.Attributes.LineNumberTable(14)]
        public static string getCurrentDate()
        {
            SimpleDateFormat dateFormat = new SimpleDateFormat("yyyyMMdd");
            return dateFormat.format(new Date());
        }
    }
}
