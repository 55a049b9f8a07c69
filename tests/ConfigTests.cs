/*
 * Tests Config and GammaConfig against the XML files under LctConfig, reading each file back with
 * XmlDocument to compare what is on disk with what the getters return. Each test that changes a
 * setting saves the prior value first and writes it back in finally, so the shared Config.xml and
 * TBSGammaConfig.xml end with their earlier values whether the test passes or fails.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SelveTra.Config;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        private static string s_configFile = Path.Combine(Application.StartupPath, "LctConfig", "Config.xml");

        /// <summary>
        /// Loads the file fresh on each call and returns the text of the element settings/key;
        /// SelectSingleNode gives null for an absent key, so InnerText would then throw
        /// NullReferenceException.
        /// </summary>
        private static string ReadFromFile(string file, string key)
        {
            XmlDocument document = new XmlDocument();
            document.Load(file);
            return document.SelectSingleNode("settings/" + key).InnerText;
        }

        [Fact]
        public void SetSettingIsReadBackAndSaved()
        {
            string old = Config.GetSetting("SenderMaxNumber");
            try
            {
                Config.SetSetting("SenderMaxNumber", "77");
                Assert.Equal("77", Config.GetSetting("SenderMaxNumber"));
                Assert.Equal("77", ReadFromFile(s_configFile, "SenderMaxNumber"));
            }
            finally
            {
                Config.SetSetting("SenderMaxNumber", old);
            }
        }

        [Fact]
        public void OutsideEditIsSeenOnlyAfterRefresh()
        {
            string old = Config.GetSetting("NetPortMaxNumber");
            try
            {
                XmlDocument document = new XmlDocument();
                document.Load(s_configFile);
                document.SelectSingleNode("settings/NetPortMaxNumber").InnerText = "99";
                document.Save(s_configFile);
                // The test expects the getter to still return the old value after the file changes
                // on disk, and to return 99 only after RefreshConifgs.
                Assert.Equal(old, Config.GetSetting("NetPortMaxNumber"));
                Config.RefreshConifgs();
                Assert.Equal("99", Config.GetSetting("NetPortMaxNumber"));
            }
            finally
            {
                // SetSetting is also shown by the first test to write the file, so this puts the
                // old value back on disk as well as in memory.
                Config.SetSetting("NetPortMaxNumber", old);
            }
        }

        [Fact]
        public void UnknownKeyReadsEmpty()
        {
            Assert.Equal(string.Empty, Config.GetSetting("NoSuchKey"));
        }

        [Fact]
        public void GammaSettingStaysInItsOwnFile()
        {
            string old = GammaConfig.GetSetting("gamma_max");
            try
            {
                GammaConfig.SetSetting("gamma_max", "4096");
                Assert.Equal("4096", GammaConfig.GetSetting("gamma_max"));
                Assert.Equal("4096", ReadFromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LctConfig", "TBSGammaConfig.xml"), "gamma_max"));
                // Expects the key to be absent from the main Config, which reads it as empty, the
                // same as NoSuchKey above.
                Assert.Equal(string.Empty, Config.GetSetting("gamma_max"));
            }
            finally
            {
                GammaConfig.SetSetting("gamma_max", old);
            }
        }

        [Fact]
        public void MissingFileIsCreatedWithDefaults()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "LctConfig", "Config.xml");
            Config config = new Config(file);
            Assert.Equal("20", config.GetValue("SenderMaxNumber"));
            Assert.Equal("15", config.GetValue("MonitorCallbackTime"));
            Assert.Equal("15", ReadFromFile(file, "MonitorCallbackTime"));
            // Deleting the GUID folder two levels above the file also removes LctConfig and
            // Config.xml inside it.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(file)), true);
        }
    }
}
