/*
 * Holds the process-wide configuration and lazily creates a single GdcAdapter, whose concrete
 * class is chosen by the GdcAdapter setting. Creation happens on the first read of Instance under
 * a lock, so concurrent first reads get the same object.
 */
using System;
using System.Reflection;

namespace TwoWireTools
{
    public static class Gdc
    {
        /// <summary>
        /// Must stay declared above config. Static fields initialise in text order, so config would
        /// otherwise receive a null array.
        /// </summary>
        private static readonly ConfigEntry[] configEntries =
        {
            new ConfigEntry("GdcAdapter", "Usb"),
            new ConfigEntry("HartComPort", "/tmp/hart-modem"),
            new ConfigEntry("MqttHost", "localhost"),
            new ConfigEntry("PathAdapterFirmware", "firmware"),
            new ConfigEntry("PathSoftwareDownload", "SoftwareDownload.ini")
        };

        public static ConfigHelper config = new ConfigHelper(Assembly.GetExecutingAssembly(), configEntries);

        private static GdcAdapter instance = null;
        private static readonly object instanceLock = new object();

        public static GdcAdapter Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        if (!config.Init())
                        {
                            throw new Exception("TwoWireTools.config is invalid");
                        }
                        // The setting is appended to the type name, so "Usb" looks up
                        // TwoWireTools.GdcAdapterUsb. That class must derive from GdcAdapter and
                        // have a public parameterless constructor. A throw here leaves instance
                        // null, so the next read tries again.
                        Type adapterType = Type.GetType("TwoWireTools.GdcAdapter" + config["GdcAdapter"]);
                        if (adapterType == null || !adapterType.IsSubclassOf(typeof(GdcAdapter)))
                        {
                            throw new Exception("Unknown GdcAdapter " + config["GdcAdapter"] + " (Usb, Hart, Mqtt, KdnGdc or Binary)");
                        }
                        instance = (GdcAdapter)Activator.CreateInstance(adapterType);
                    }
                    return instance;
                }
            }
        }
    }
}
