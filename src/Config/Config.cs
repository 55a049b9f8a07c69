/*
 * Holds the application's main settings in LctConfig\Config.xml under the startup folder, exposed
 * through static accessors that all route to one shared instance.
 */
using System.Windows.Forms;

namespace SelveTra.Config
{
    public sealed class Config : BaseConfig
    {
        /// <summary>
        /// Default rows written only when the file is first created; all values are stored as text,
        /// with flags as "0" or "1".
        /// </summary>
        private static string[,] configArray = new string[,] { 
            { "IsNeedSendGammaToScanner", "0" }, { "IsShowDebugLog", "0" }, { "IsShowSmartBrightLog", "0" }, { "IsShowMonitorRefreshLog", "0" }, { "IsShowMarsProxyDebugLog", "0" }, { "IsShowAutoSetDebugLog", "0" }, { "SenderMaxNumber", "20" }, { "NetPortMaxNumber", "32" }, { "ScanBdMaxNumber", "1024" }, { "CoefUploadMaxByte", "524288" }, 
            { "SaveCoefWaitTime", "3" }, { "NeedShowContinueRunExMessage", "Nova.Net.Tcp.ActiveConnectInfo.SavePartialFileInfo" }, { "ReserveMemoryForCoefUpload", "2000" }, { "CoefUploadMaxWaitTime", "14400" }, { "TemperatureRed", "768" }, { "TemperatureGreen", "768" }, { "TemperatureBlue", "768" }, { "TemperatureDivisorRed", "1024" }, { "TemperatureDivisorGreen", "1024" }, 
            { "TemperatureDivisorBlue", "1024" }, { "UserDefinedMaxCount", "10" }, { "OneConnectAbility", "512" }, { "EveryScanBdCount", "10" }, { "MaxPollTimeSender", "600" }, { "IsDeleteTemCoefFile", "1" }, { "DormancyMode", "0" }, { "LEDScreenConfigNum", "20" }, { "MonitorCallbackTime", "15" }
         };
        /// <summary>
        /// Declared after configArray so the static initializers run in that order and the base
        /// constructor receives the filled table rather than null.
        /// </summary>
        private static Config s_configs = new Config(string.Format("{0}\\{1}", Application.StartupPath, "LctConfig\\Config.xml"));

        public Config(string _xmlpath) : base(_xmlpath, configArray)
        {
        }

        /// <summary>
        /// Returns an empty string for keys absent from the loaded file.
        /// </summary>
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
