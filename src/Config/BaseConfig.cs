/*
 * Backs a flat key/value settings store with an XML file whose root element is settings and whose
 * child elements each hold one value. Construction runs Init, which writes a default file from the
 * subclass's name/value table when none exists, then loads the file into a dictionary. Reads come
 * from that cached dictionary, and each SetValue rewrites the whole file from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace SelveTra.Config
{
    public abstract class BaseConfig
    {
        protected string m_xmlPath = string.Empty;
        protected Dictionary<string, string> m_settingsDic = null;
        /// <summary>
        /// Rows of { name, default text }; only read when the file is missing, so an existing file
        /// that lacks a key keeps lacking it.
        /// </summary>
        protected string[,] m_configArray = null;
        protected BaseConfig(string _xmlPath, string[,] _configArray)
        {
            this.m_xmlPath = _xmlPath;
            this.m_configArray = _configArray;
            this.Init();
        }

        private void Init()
        {
            if (File.Exists(this.m_xmlPath))
            {
                this.m_settingsDic = this.LoadSettings(this.m_xmlPath);
            }
            else
            {
                string directoryName = Path.GetDirectoryName(this.m_xmlPath);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                using (XmlWriter w = new XmlTextWriter(this.m_xmlPath, Encoding.UTF8))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("settings");
                    w.WriteString(Environment.NewLine);
                    // GetUpperBound(0) is the last row index, so a three-row table runs i = 0, 1,
                    // 2.
                    for (int i = 0; i <= this.m_configArray.GetUpperBound(0); i++)
                    {
                        this.WriteElement(this.m_configArray[i, 0], this.m_configArray[i, 1], w);
                    }
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
                // Reloads from disk rather than reusing the table, so the cache holds what the
                // writer actually produced.
                this.m_settingsDic = this.LoadSettings(this.m_xmlPath);
            }
        }

        protected void _RefreshConifgs()
        {
            // Replaces the cache wholesale; if the file has since been removed this sets null,
            // after which GetValue yields empty strings and SetValue does nothing.
            this.m_settingsDic = this.LoadSettings(this.m_xmlPath);
        }

        public string GetValue(string key)
        {
            if ((this.m_settingsDic != null) && this.m_settingsDic.ContainsKey(key))
            {
                return this.m_settingsDic[key];
            }
            // Missing keys and an unloaded store both come back as an empty string, never null.
            return string.Empty;
        }

        private Dictionary<string, string> LoadSettings(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(filePath);
            // Each child element of the root becomes one entry, keyed by element name with its
            // inner text as value; two elements with the same name make Add throw.
            foreach (XmlNode node in document.SelectSingleNode("settings").ChildNodes)
            {
                dictionary.Add(node.Name, node.InnerText);
            }
            return dictionary;
        }

        public void SetValue(string key, string value)
        {
            if (this.m_settingsDic != null)
            {
                // An unknown key is added, and the full dictionary is written back at once, so
                // every call rewrites the file.
                this.m_settingsDic[key] = value;
                this.SaveSettings(this.m_settingsDic);
            }
        }

        private void SaveSettings(Dictionary<string, string> settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(this.m_xmlPath, writerSettings))
            {
                writer.WriteStartElement("settings");
                foreach (string key in settings.Keys)
                {
                    writer.WriteElementString(key, settings[key]);
                }
                writer.WriteEndElement();
            }
        }

        private void WriteElement(string nodeName, string innerText, XmlWriter writer)
        {
            writer.WriteStartElement(nodeName);
            writer.WriteString(innerText);
            writer.WriteEndElement();
            writer.WriteString(Environment.NewLine);
        }
    }
}
