/*
 * Holds one device variable reading as a flat record. Its properties are written under fixed XML
 * element names and shown under fixed display names: name, float value, unit, 32-bit timestamp,
 * producer and MCU.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace TwoWireTools
{
    public class DeviceVariableExport
    {
        [XmlElement("Name")]
        [DisplayName("Name")]
        public string sName { get; set; }
        [XmlElement("Value")]
        [DisplayName("Value")]
        public float fValue { get; set; }
        [XmlElement("Unit")]
        [DisplayName("Unit")]
        public string sUnit { get; set; }
        [XmlElement("Timestamp")]
        [DisplayName("Timestamp")]
        public uint u32Timestamp { get; set; }
        [XmlElement("Producer")]
        [DisplayName("Producer")]
        public string sProducer { get; set; }
        [XmlElement("MCU")]
        [DisplayName("Mcu")]
        public string sMcu { get; set; }
    }
}
