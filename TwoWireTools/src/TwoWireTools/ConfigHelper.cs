/*
 * Keeps application settings in an XML appSettings file in the working directory, named after the
 * given assembly plus ".config". Init writes that file from the ConfigEntry defaults when it is
 * absent, reads it through System.Configuration, checks that every required key is present, and
 * copies all settings into an in-memory dictionary. The indexer, Contains and GetConfigDict work
 * on that dictionary only, and changes reach the file only when WriteConfig is called. Init must
 * therefore run first, or these members see an empty dictionary.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Security;


namespace TwoWireTools
{
    /// <summary>
    /// A required setting, together with the value written for it when the config file is
    /// generated.
    /// </summary>
    public class ConfigEntry
    {
        public string Name { get; private set; }
        public string Default { get; private set; }

        public ConfigEntry(string name, string @default)
        {
            Name = name;
            Default = @default;
        }
    }

    public class ConfigHelper
    {
        /// <summary>
        /// Guards Init so that a second call does not add the same keys again, which Dictionary.Add
        /// would reject with an exception.
        /// </summary>
        private bool isInitialized = false;
        private string configFileName;
        private Dictionary<string, string> configDict = new Dictionary<string, string>();
        private ConfigEntry[] configEntries;

        public ConfigHelper(Assembly executingAssembly, ConfigEntry[] configEntries)
        {
            configFileName = executingAssembly.GetName().Name + ".config";
            this.configEntries = configEntries;
        }

        public bool Init()
        {
            if (isInitialized == true)
            {
                return true;
            }
            //check if config exists and is valid
            //if file not exists generate minimal configuration
            if (!File.Exists(configFileName))
            {
                LogHelper.log.Info("Generating " + Path.GetFileName(configFileName));

                String fileData = "";
                fileData += @"<?xml version=""1.0"" encoding=""utf-8"" ?>" + Environment.NewLine;
                fileData += @"<configuration>" + Environment.NewLine;
                fileData += "  <appSettings>" + Environment.NewLine;
                foreach (var entry in configEntries)
                {
                    // SecurityElement.Escape turns XML special characters into entities, so "a &
                    // b" becomes "a &amp; b" and a value cannot break the attribute.
                    fileData += @"    <add key=""" + SecurityElement.Escape(entry.Name) + @""" value=""" + SecurityElement.Escape(entry.Default) + @""" />" +
                                Environment.NewLine;
                }
                fileData += "  </appSettings>" + Environment.NewLine;
                fileData += @"</configuration>" + Environment.NewLine;

                File.WriteAllText(configFileName, fileData);
            }

            ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap { ExeConfigFilename = configFileName };

            Configuration config =
                ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);


            // HasFile is false when the mapped file could not be found at open time.
            if (!config.HasFile)
            {
                LogHelper.log.Error(Path.GetFileName(configFileName) + " is missing");
                return false;
            }

            // Check config for parameters
            foreach (var entry in configEntries)
            {
                // A required key missing from an existing file fails Init before the dictionary is
                // filled. Keys beyond the required ones are allowed and are copied as well.
                if (config.AppSettings.Settings[entry.Name] == null)
                {
                    LogHelper.log.Error("Config parameter " + entry.Name + " is missing");
                    return false;
                }
            }

            foreach (KeyValueConfigurationElement parameter in config.AppSettings.Settings)
            {
                configDict.Add(parameter.Key, parameter.Value);
            }
            isInitialized = true;
            return true;
        }

        public Dictionary<string, string> GetConfigDict()
        {
            return configDict;
        }

        public void WriteConfig()
        {
            LogHelper.log.Info("Writing " + Path.GetFileName(configFileName));
            String fileData = "";
            fileData += @"<?xml version=""1.0"" encoding=""utf-8"" ?>" + Environment.NewLine;
            fileData += @"<configuration>" + Environment.NewLine;
            fileData += "  <appSettings>" + Environment.NewLine;
            foreach (var entry in configDict)
            {
                // Rewrites the whole file from the dictionary, so anything outside appSettings in
                // the old file is dropped.
                fileData += @"    <add key=""" + SecurityElement.Escape(entry.Key) + @""" value=""" + SecurityElement.Escape(entry.Value) + @""" />" + Environment.NewLine;
            }
            fileData += "  </appSettings>" + Environment.NewLine;
            fileData += @"</configuration>" + Environment.NewLine;

            File.WriteAllText(configFileName, fileData);
        }

        public string this[string sKey]
        {
            // The getter throws KeyNotFoundException for an unknown key. The setter adds new keys,
            // which reach disk only through WriteConfig.
            get { return configDict[sKey]; }
            set { configDict[sKey] = value; }
        }

        public bool Contains(string key)
        {
            return configDict.ContainsKey(key);
        }
    }
}
