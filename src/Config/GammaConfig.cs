/*
 * Keeps gamma settings in LctConfig\TBSGammaConfig.xml under the application base directory, with
 * static accessors over one shared instance built during type initialization.
 */
using System;

namespace SelveTra.Config
{
    public sealed class GammaConfig : BaseConfig
    {
        /// <summary>
        /// Unlike Config, the flag default here is stored as the text "false".
        /// </summary>
        private static string[,] configArray = new string[,] { { "gamma_max", "6656" }, { "lowgray_set", "0.0625" }, { "IsPrintGammaTable", "false" } };
        private static GammaConfig s_configs = new GammaConfig(string.Format("{0}\\{1}", AppDomain.CurrentDomain.BaseDirectory, "LctConfig\\TBSGammaConfig.xml"));

        public GammaConfig(string _xmlpath) : base(_xmlpath, configArray)
        {
        }

        public static string GetSetting(string key)
        {
            return s_configs.GetValue(key);
        }

        public static void SetSetting(string key, string value)
        {
            s_configs.SetValue(key, value);
        }

        public static void RefreshConifgs()
        {
            s_configs._RefreshConifgs();
        }
    }
}
