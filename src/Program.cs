using System;
using System.Runtime.CompilerServices;
using System.Text;
using cn.jallelio.netpay.util.crypto;

namespace cn.jallelio.netpay.util
{
    public static class Program
    {
        // The GBK encoding that HttpUtil and RSASignTool ask for, registered once when the assembly loads.
        [ModuleInitializer]
        internal static void RegisterEncodings() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        // As "java CLASS ARGS...": the first argument names the class whose main gets the rest.
        public static int Main(string[] args)
        {
            switch (args.Length > 0 ? args[0] : null)
            {
                case "RSAUtil": RSAUtil.main(args[1..]); return 0;
                case "HttpUtil": HttpUtil.main(args[1..]); return 0;
                default: Console.Error.WriteLine("Usage: Security RSAUtil|HttpUtil [ARGS...]"); return 1;
            }
        }
    }
}
