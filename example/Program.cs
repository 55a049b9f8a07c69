using System;
using SelveTra.Config;
using SelveTra.Helper;

namespace Example
{
    /// <summary>
    /// Prints two settings, then uploads each file: Example.exe ip port repertory file...
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            Console.WriteLine("SenderMaxNumber: " + Config.GetSetting("SenderMaxNumber"));
            Console.WriteLine("gamma_max: " + GammaConfig.GetSetting("gamma_max"));
            for (int i = 3; i < args.Length; i++)
            {
                Console.WriteLine(args[i] + ": " + HttpRequestHelper.HttpRequestByFile(args[0], args[1], args[2], args[i]));
            }
        }
    }
}
